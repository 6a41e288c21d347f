/*
 * Drives the side menu and the start of a session. The constructor loads the menu entries behind a
 * loading dialog, and ValidaLogeo signs the user in again from data kept in SecureStorage and
 * Preferences. ValidaLogeo picks Facebook or password login from the "pconfb" preference. On
 * success it stores the user in App.User, starts push registration and then runs LoadDataApp,
 * which checks the app version against the server and loads the payment and document catalogs into
 * App. A non-empty login message sends the user back to CP_Login, as does the close command after
 * it clears the stored session.
 */
using Com.OneSignal;
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Model;
using CynoZa.XamarinForms.Navigation;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Services;
using Zenlano.View.Login.ContentPages;
using Zenlano.View.MenuPrincipal.PopupPages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Zenlano.ViewModel.MenuPrincipal.MasterDetailPages
{
    public class VM_GenericMenu :QuadatroNotifyPropertyChanged
    {
        private ObservableCollection<ESE_MenuApp> _CollectionMenuApp;
        /// <summary>
        /// Written by the Usuario setter but never read, because the getter returns App.User.
        /// </summary>
        private ESE_Usuario _Usuario;
        private ESE_MenuApp _SelectEMenu;
        /// <summary>
        /// LoadMenu is async void and is not awaited, so construction finishes while the menu is
        /// still loading.
        /// </summary>
        public VM_GenericMenu()
        {
            LoadMenu();
        }
        public ObservableCollection<ESE_MenuApp> CollectionMenuApp
        {
            get
            {
                if (this._CollectionMenuApp == null)
                {
                    this._CollectionMenuApp = new ObservableCollection<ESE_MenuApp>();
                }
                return this._CollectionMenuApp;
            }
            set
            {
                this._CollectionMenuApp = value;
                this.OnPropertyChanged("CollectionMenuApp");
            }
        }
        /// <summary>
        /// The getter always reads App.User. Setting this property therefore only tells bindings to
        /// re-read it, which is why ValidaLogeo assigns App.User before it sets Usuario.
        /// </summary>
        public ESE_Usuario Usuario
        {
            get
            {
                return App.User;
            }
            set
            {
                this._Usuario = value;
                this.OnPropertyChanged("Usuario");
            }
        }
        public ESE_MenuApp SelectEMenu
        {
            get
            {
                return this._SelectEMenu;
            }
            set
            {
                this._SelectEMenu = value;
                this.OnPropertyChanged("SelectEMenu");
            }
        }
        /// <summary>
        /// The action given to the dialog clears the stored session. "psecuredata", "precuerda" and
        /// "pconfb" are the keys ValidaLogeo reads. Once they are removed, "pconfb" falls back to
        /// "0" (password login) and the stored credentials deserialize to an empty ESecureData. The
        /// action then replaces the whole navigation stack with the login page.
        /// </summary>
        public Command CCloseapp
        {
            get
            {
                return new Command(async () =>
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.CerrarApp, TypeButton.YesNo, async () =>
                    {
                        await SecureStorage.SetAsync("screcordar", "0");
                        App._SeleccionoUbicacion = false;
                        App.IsCloseApp = true;
                        SecureStorage.Remove("psecuredata");
                        Preferences.Remove("precuerda");
                        Preferences.Remove("pconfb");
                        Application.Current.MainPage = new NavigationPage(new CP_Login(App.InterfaceFB)) { BarBackgroundColor = Color.FromHex("#062f6e") };
                    });
                });
            }
        }
        #region InternalMetod
        /// <summary>
        /// Builds the target page by reflection from "Zenlano.View." plus Layout. For example,
        /// "MisPedidos.ContentPages.CP_ListadoPedidos" becomes
        /// "Zenlano.View.MisPedidos.ContentPages.CP_ListadoPedidos". The type needs a public
        /// parameterless constructor and must derive from Page.
        /// </summary>
        private async void MethodPrepareNodeMenu(ESE_MenuApp MenuSelect)
        {
            try
            {
                if (MenuSelect != null && MenuSelect.Layout != null)
                {
                    try
                    {
                        MenuSelect.Page = (Xamarin.Forms.Page)Activator.CreateInstance(Type.GetType("Zenlano.View." + MenuSelect.Layout));
                        // Choosing the "TARJETAS" entry resets AppConfig.MetodoaPagoRealizado to
                        // false before that page is shown.
                        if (MenuSelect.Abreviatura == "TARJETAS")
                        {
                            Configuration.AppConfig.MetodoaPagoRealizado = false;
                        }
                    }
                    catch (Exception)
                    {
                        // Page stays null on any failure here. If Type.GetType returns null,
                        // CreateInstance throws, and the same happens when the type has no public
                        // parameterless constructor or is not a Page. In each case the user gets
                        // the "not found" alert below.
                        MenuSelect.Page = null;
                    }
                    if (MenuSelect.Page != null)
                    {
                        new QuadatroNavigation().Go(MenuSelect.Page, null, false);
                    }
                    else
                    {
                        await Dialog.DisplayAlert(Mensajes.msjError, "No se encuentra esta pagina o esta en construcción", TypeButton.Ok);
                    }
                }
            }
            catch (Exception ex)
            {
                await Dialog.DisplayAlert(Mensajes.msjError, ex.Message, TypeButton.Ok);
            }
        }
        /// <summary>
        /// Shows the material loading dialog first and dismisses it on both paths. On failure, the
        /// alert's action starts LoadMenu again without awaiting it, so it retries for as long as
        /// loading keeps failing.
        /// </summary>
        private async void LoadMenu()
        {
            var loadingDialog = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync("Cargando..", new XF.Material.Forms.UI.Dialogs.Configurations.MaterialLoadingDialogConfiguration()
            {
                TintColor = (Color)Application.Current.Resources["ColorPrimary"],
            });
            try
            {

                ESE_Menu ClassMenuA = new ESE_Menu();

                List<ESE_Menu> List = await new Seguridad().ListMenuApp(ClassMenuA);

                if (List != null)
                {
                    // When the service returns a non-null list, the menu is set to a single fixed
                    // history entry. Its Layout is the path that MethodPrepareNodeMenu turns into
                    // a page type.
                    this.CollectionMenuApp = new ObservableCollection<ESE_MenuApp>()
                    {
                        new ESE_MenuApp()
                        {
                            Layout = "MisPedidos.ContentPages.CP_ListadoPedidos",
                            Abreviatura = "HISTORIAL DE PEDIDO",
                            Image = "m_historial.png"

                        },
                    };
                }
                await loadingDialog.DismissAsync();
            }
            catch (Exception ex)
            {
                await loadingDialog.DismissAsync();
                try
                {
                    EMessageWebServices EM = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(EM.Codigo), TypeButton.Yes, () =>
                    {
                        LoadMenu();
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Yes, () =>
                    {
                        LoadMenu();
                    });
                }
            }
        }
        /// <summary>
        /// Fetches server data for AppConfig.CodSistema. The server's version for this platform
        /// must match either the current or the previous app version. On a match it loads the
        /// payment and document catalogs into App, keeping the old catalogs when a call returns
        /// null. Otherwise it shows the new-version alert. A null server result skips both
        /// branches. Any exception shows the service message, or the exception's own message, with
        /// an action that runs LoadDataApp again.
        /// </summary>
        private async Task LoadDataApp()
        {
            try
            {
                await App.LoadingPage(true, "Cargando Información..");

                ESE_Usuario ClassServices = new ESE_Usuario()
                {
                    CodSistema = AppConfig.CodSistema
                };
                var dataServicio = await new Seguridad().GetDataApp(ClassServices);

                if (dataServicio != null)
                {

                    string version = Device.RuntimePlatform == Device.Android ? AppConfig.VersionAppANDROID : AppConfig.VersionAppIOS;
                    string versionOld = Device.RuntimePlatform == Device.Android ? AppConfig.VersionAppANDROIDOld : AppConfig.VersionAppIOSOld;
                    string versionServices = Device.RuntimePlatform == Device.Android ? dataServicio.VersionAndroid : dataServicio.VersionIos;

                    // Both sides are trimmed, so "2.1 " from the server still matches "2.1".
                    if (versionServices.Trim() == version.Trim() || versionServices.Trim() == versionOld.Trim())
                    {
                        #region Pago
                        eMaestroCatalogo ClassServicesCatalogoPago = new eMaestroCatalogo()
                        {
                            Op = AppConfig.Catalogo(TipoCatalogo.TipoPago)
                        };

                        List<eMaestroCatalogo> List = await new Seguridad().GetListCatalogo(ClassServicesCatalogoPago);


                        if (List != null)
                        {
                            App.CollectionTipoPago = new ObservableCollection<eMaestroCatalogo>(List);
                        }
                        #endregion
                        #region Documento

                        eMaestroCatalogo ClassServicesCatalogoDocumento = new eMaestroCatalogo()
                        {
                            Op = AppConfig.Catalogo(TipoCatalogo.TipoDocumento)
                        };

                        var Listdocumento = await new Seguridad().GetListCatalogo(ClassServicesCatalogoDocumento);


                        if (Listdocumento != null)
                        {
                            App.CollectionTipoDocumento = new ObservableCollection<eMaestroCatalogo>(Listdocumento);
                        }

                        #endregion
                    }
                    else
                    {
                        await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.msjNuevaVersion, TypeButton.Ok, () =>
                        {
                            // This default URL is used only on platforms other than Android and
                            // iOS. The switch replaces it with the server's download URL for those
                            // two.
                            string url = "http://www.courier.example";
                            switch (Device.RuntimePlatform)
                            {
                                case Device.Android:
                                    url = dataServicio.UrlApk;

                                    break;
                                case Device.iOS:
                                    url = dataServicio.UrlIpa;
                                    break;
                            }
                            Device.OpenUri(new Uri(url));
                        });
                    }
                }

                await App.LoadingPage(false, "Cargando..");

            }
            catch (Exception ex)
            {
                await App.LoadingPage(false, "Cargando..");

                try
                {
                    // Exceptions that are not EMessageWebServices fail this cast, and the inner
                    // catch shows ex.Message instead.
                    EMessageWebServices EM = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, EM.Mensaje, TypeButton.Yes, async () =>
                    {
                        await LoadDataApp();
                    });

                }
                catch (Exception castError)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, ex.Message, TypeButton.Yes, async () =>
                    {
                        await LoadDataApp();
                    });
                }
            }
        }
        /// <summary>
        /// Any exception, including one from a login call or the number conversion, ends the method
        /// with no alert and no navigation.
        /// </summary>
        public async Task ValidaLogeo()
        {

            try
            {
                string TipoLogeo = Preferences.Get("pconfb", "0");
                ESecureData ClassS = new ESecureData();
                // When no credentials are stored, the ?? supplies a serialized empty ESecureData,
                // so DeserializeObject never receives null.
                ESecureData ClassESecure = JsonConvert.DeserializeObject<ESecureData>(await SecureStorage.GetAsync("psecuredata") ?? JsonConvert.SerializeObject(ClassS));

                ESE_Usuario USuario = new ESE_Usuario()
                {
                    CodUsuario = ClassESecure.CodUsuario,
                    Clave = ClassESecure.Clave,
                    TokenFacebook = ClassESecure.TokenFacebook,
                    NumRel = Convert.ToInt32(string.IsNullOrEmpty(ClassESecure.NumRel) ? "0" : ClassESecure.NumRel)
                };

                // "1" marks a Facebook session, the value the Facebook success path stores. Any
                // other value, including the default "0", uses password login.
                if (TipoLogeo.Equals("1"))
                {
                    ESE_Usuario dataServicio = await new Seguridad().ValidaExisteFacebook(USuario);
                    if (dataServicio != null)
                    {
                        // A message of "0" from the existence check means the Facebook account is
                        // not registered. The method sends the user to login and returns without
                        // trying to sign in.
                        if (dataServicio.Mensaje.Equals("0"))
                        {
                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.FacebookNoRegistrado, TypeButton.Ok);

                            Application.Current.MainPage = new NavigationPage(new CP_Login(App.InterfaceFB)) { BarBackgroundColor = Color.FromHex("#062f6e") };
                            return;
                        }

                        ESE_Usuario ResultService = await new Seguridad().LoginFacebook(USuario);
                        if (ResultService != null)
                        {
                            // An empty message means the login succeeded. Any text is shown to the
                            // user as the reason for failure.
                            if (ResultService.Mensaje.Length == 0)
                            {
                                // Nombre is filled from Nombres before the user is published to
                                // App.User and the Usuario binding.
                                ResultService.Nombre = ResultService.Nombres;
                                App.User = ResultService;
                                Usuario = ResultService;
                                // Notificacion is async void and is not awaited, so catalog
                                // loading in LoadDataApp runs while push registration is still
                                // waiting for its id.
                                Notificacion(ResultService.NumRel.ToString());
                                Preferences.Set("precuerda", "1");
                                Preferences.Set("pconfb", "1");
                                await LoadDataApp();
                            }
                            else
                            {
                                await Dialog.DisplayAlert(Mensajes.AppTitle, ResultService.Mensaje, TypeButton.Ok);
                                Application.Current.MainPage = new NavigationPage(new CP_Login(App.InterfaceFB)) { BarBackgroundColor = Color.FromHex("#062f6e") };

                            }
                        }
                    }

                }
                else
                {
                    ESE_Usuario ResultService = await new Seguridad().Login(USuario);
                    if (ResultService != null)
                    {
                        if (ResultService.Mensaje.Length == 0)
                        {

                            ResultService.Nombre = ResultService.Nombres;
                            App.User = ResultService;
                            Usuario = ResultService;
                            Notificacion(ResultService.NumRel.ToString());


                            Preferences.Set("precuerda", "1");
                            Preferences.Set("pconfb", "0");

                            await LoadDataApp();
                        }
                        else
                        {
                            await Dialog.DisplayAlert(Mensajes.AppTitle, ResultService.Mensaje, TypeButton.Ok);
                            Application.Current.MainPage = new NavigationPage(new CP_Login(App.InterfaceFB)) { BarBackgroundColor = Color.FromHex("#062f6e") };

                        }
                    }

                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Picks the OneSignal app id and a platform label; on platforms other than iOS and Android
        /// both stay empty. It then starts OneSignal, waits for the player id and registers it with
        /// the service under App.User.NumRel. Failures are caught and nothing is shown to the user.
        /// </summary>
        private async void Notificacion(string numRel)
        {

            string token = "";
            string appid = "";
            string plataforma = "";
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    appid = "YOUR_ONESIGNAL_APP_ID";
                    plataforma = "IOS";
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    appid = "YOUR_ONESIGNAL_APP_ID";
                    plataforma = "ANDROID";
                }
                OneSignal.Current.StartInit(appid).EndInit();
                TaskCompletionSource<string> idPush = new TaskCompletionSource<string>();
                OneSignal.Current.IdsAvailable(((playerID, pushToken) =>
                {
                    // TrySetResult ignores any callback after the first, where SetResult would
                    // throw.
                    idPush.TrySetResult(playerID);
                }));
                // The id arrives later through the callback, so the registration waits for it.
                token = await idPush.Task;
                // DNI and CodUsuario both carry App.User.NumRel, and Tipo asks for the token to be
                // stored under BDAndFirestore.
                eNotificacion ClassService = new eNotificacion()
                {
                    DNI = App.User.NumRel.ToString(),
                    Token = token,
                    Plataforma = plataforma,
                    CodSistema = AppConfig.CodSistema,
                    CodUsuario = App.User.NumRel.ToString(),
                    Tipo = (int)TipoNotificacion.BDAndFirestore
                };
                await new Seguridad().SetNotificacionMovil(ClassService);

            }
            catch (Exception ex)
            {
                try
                {
                    EMessageWebServices EMessage = (EMessageWebServices)ex;

                }
                catch (Exception)
                {

                }

            }
        }
        #endregion
    }
}
