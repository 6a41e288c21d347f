/*
 * Runs a mobile app's login screen: password login, Facebook login and registration, customer
 * registration, and a startup check that the installed version is still supported. The constructor
 * wires the commands and starts LoadDataApp on the main thread. LoadDataApp compares
 * server-supported versions with the app's own and fills the shared payment-type and document-type
 * catalogs on App. Every successful login sets App.User, registers the device for push
 * notifications and replaces MainPage with the main menu. The Facebook flow shares TypeEvento and
 * the pending handler field: TypeEvento is set before the request, and the one-shot handler reads
 * it when the user data arrives.
 */
using Com.OneSignal;
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.FacebookClient;
using Rg.Plugins.Popup.Services;
using Zenlano.Assistant.Utils;
using Zenlano.Configuration;
using Zenlano.Assistant.Enum;
using Zenlano.Interfaces;
using Zenlano.Services;
using System;
using Zenlano.Model;
using Zenlano.Model.Facebook;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Zenlano.ViewModel.Login.ContentPages
{
    /// <summary>
    /// View model shared by the login page and the registration page (CVentanaRegistro passes this
    /// same instance to CP_Registro), so both bind to the same error flags and RegistroESE_Usuario.
    /// </summary>
    public class VM_Login : QuadatroNotifyPropertyChanged
    {
        #region campos

        IOAuth2Service _oAuth2Service;


        /// <summary>
        /// Process-wide Facebook client used by the login flow. LoadData calls
        /// CrossFacebookClient.Current directly instead of this field.
        /// </summary>
        private IFacebookClient _facebookService = CrossFacebookClient.Current;
        // Handler of the last request of user data, removed when a new request starts.
        private EventHandler<FBEventArgs<string>> userDataPendiente;
        /// <summary>
        /// Chosen before each Facebook request by CLogeoFacebook or LoginAsync, and read later
        /// inside the user-data handler to decide between logging in and pre-filling registration.
        /// </summary>
        TypeFacebook TypeEvento;

        #region Login
        /// <summary>
        /// Backing fields for the login form's error flags, set by ValidaLogin each time the login
        /// command runs.
        /// </summary>
        private bool _ErrorUsuarioLogin;
        private bool _ErrorContraseniaLogin;

        #endregion


        #region Regostro
        /// <summary>
        /// Backing fields for the registration form's error flags and messages, all recomputed by
        /// ValidaRegistroCliente on each registration attempt.
        /// </summary>
        private bool _ErrorRCodUsuario;
        private bool _ErrorRClave;
        private bool _ErrorRApellidoPaterno;
        private bool _ErrorRNombres;
        private bool _ErrorRTelefono;
        private bool _ErrorREmail;
        private string _ErrorREmailText;
        private string _ErrorRClaveText;
        #endregion

        /// <summary>
        /// True while the registration page should offer Facebook sign-up. CVentanaRegistro sets
        /// it, and it is cleared once Facebook data has filled the form.
        /// </summary>
        private bool _PropertyIsShowFb;

        /// <summary>
        /// Holds the server's app data, but only after LoadDataApp finds a supported version.
        /// </summary>
        private ESE_Usuario _DataApp;
        private ESE_Usuario _Usuario;
        private ESE_Usuario _RegistroESE_Usuario;
        private eMaestroCatalogo _SelectedTipoDocumento;
        private FacebookProfile _facebookProfile;
        private List<eMaestroCatalogo> _ListeMaestroCatalogo;

        #endregion

        #region constructor
        /// <summary>
        /// The page argument is not stored. The two commands are created here so the view can bind
        /// to them at construction, before the deferred data load runs.
        /// </summary>
        public VM_Login(View.Login.ContentPages.CP_Login page, IOAuth2Service oAuth2Service)
        {
            OnLoginCommand = new Command(async () => await LoginAsync());
            OnLoadDataCommand = new Command(async () => await LoadData());
            _oAuth2Service = oAuth2Service;
            // Startup work is queued on the UI thread because LoadDataApp shows the loading page
            // and alerts. The constructor returns before any of it runs.
            Device.BeginInvokeOnMainThread(async () =>
            {
                LoadDataApp();
                // Resets the login form to empty strings rather than nulls, so later reads such as
                // Usuario.Clave in LogeoUser see "" when nothing was typed.
                Usuario = new Model.ESE_Usuario() { CodUsuario = "", Clave = "" };
            });

        }

        #endregion

        #region Propiedades


        /// <summary>
        /// Plain auto-property with no change notification. Only LoadData writes it, setting false
        /// after logging out.
        /// </summary>
        public bool IsLoggedIn { get; set; }



        public bool ErrorUsuarioLogin { get => _ErrorUsuarioLogin; set { _ErrorUsuarioLogin = value; OnPropertyChanged("ErrorUsuarioLogin"); } }

        public bool ErrorContraseniaLogin { get => _ErrorContraseniaLogin; set { _ErrorContraseniaLogin = value; OnPropertyChanged("ErrorContraseniaLogin"); } }
        public bool ErrorRCodUsuario { get => _ErrorRCodUsuario; set { _ErrorRCodUsuario = value; OnPropertyChanged("ErrorRCodUsuario"); } }
        public bool ErrorRClave { get => _ErrorRClave; set { _ErrorRClave = value; OnPropertyChanged("ErrorRClave"); } }
        public bool ErrorRApellidoPaterno { get => _ErrorRApellidoPaterno; set { _ErrorRApellidoPaterno = value; OnPropertyChanged("ErrorRApellidoPaterno"); } }
        public bool ErrorRNombres { get => _ErrorRNombres; set { _ErrorRNombres = value; OnPropertyChanged("ErrorRNombres"); } }

        public bool ErrorRTelefono { get => _ErrorRTelefono; set { _ErrorRTelefono = value; OnPropertyChanged("ErrorRTelefono"); } }
        public bool ErrorREmail { get => _ErrorREmail; set { _ErrorREmail = value; OnPropertyChanged("ErrorREmail"); } }
        /// <summary>
        /// An empty or null message falls back to the default prompt. A validation message set
        /// earlier stays until something overwrites it.
        /// </summary>
        public string ErrorREmailText { get { if (_ErrorREmailText == null || string.IsNullOrEmpty(_ErrorREmailText)) { _ErrorREmailText = "Ingrese un email"; } return _ErrorREmailText; } set { _ErrorREmailText = value; OnPropertyChanged("ErrorREmailText"); } }
        public string ErrorRClaveText { get { if (string.IsNullOrEmpty(_ErrorRClaveText)) { _ErrorRClaveText = "Ingrese un email"; } return _ErrorRClaveText; } set { _ErrorRClaveText = value; OnPropertyChanged("ErrorRClaveText"); } }

        public bool PropertyIsShowFb { get { return _PropertyIsShowFb; } set { _PropertyIsShowFb = value; OnPropertyChanged("PropertyIsShowFb"); } }

        /// <summary>
        /// These getters create an empty object on first read instead of returning null. The
        /// creation itself raises no PropertyChanged, only the setters do.
        /// </summary>
        public ESE_Usuario DataApp { get { if (_DataApp == null) { _DataApp = new ESE_Usuario(); } return _DataApp; } set { _DataApp = value; OnPropertyChanged("DataApp"); } }
        public ESE_Usuario Usuario { get { if (_Usuario == null) { _Usuario = new ESE_Usuario(); } return _Usuario; } set { _Usuario = value; OnPropertyChanged("Usuario"); } }

        public ESE_Usuario RegistroESE_Usuario { get { if (_RegistroESE_Usuario == null) { _RegistroESE_Usuario = new ESE_Usuario(); } return _RegistroESE_Usuario; } set { _RegistroESE_Usuario = value; OnPropertyChanged("RegistroESE_Usuario"); } }

        public eMaestroCatalogo SelectedTipoDocumento { get { if (_SelectedTipoDocumento == null) { _SelectedTipoDocumento = new eMaestroCatalogo(); } return _SelectedTipoDocumento; } set { _SelectedTipoDocumento = value; OnPropertyChanged("SelectedTipoDocumento"); } }

        /// <summary>
        /// No lazy default: null until a Facebook profile is fetched, so code reading it must run
        /// after SetFacebookUserProfileAsync or the user-data handler has assigned it.
        /// </summary>
        public FacebookProfile FacebookProfile { get { return _facebookProfile; } set { _facebookProfile = value; OnPropertyChanged("FacebookProfile"); } }


        public List<eMaestroCatalogo> ListeMaestroCatalogo { get { if (_ListeMaestroCatalogo == null) { _ListeMaestroCatalogo = new List<eMaestroCatalogo>(); } return _ListeMaestroCatalogo; } set { _ListeMaestroCatalogo = value; OnPropertyChanged("ListeMaestroCatalogo"); } }

        #endregion

        #region comandos

        /// <summary>
        /// Each read of this property builds a new Command. The command validates, calls the login
        /// service, and on success stores the credentials and opens the main menu.
        /// </summary>
        public Command CLogeo
        {
            get
            {
                return new Command(async () =>
                {
                    // An empty string from ValidaLogin means both fields are filled. Otherwise
                    // nothing further happens, and the form shows its error flags.
                    if (ValidaLogin().Length == 0)
                    {
                        try
                        {
                            await App.LoadingPage(true, "Cargando..");

                            // Only the two credential fields are sent, copied into a fresh object
                            // so the bound Usuario is not handed to the service.
                            ESE_Usuario data = new ESE_Usuario { CodUsuario = Usuario.CodUsuario, Clave = Usuario.Clave };
                            ESE_Usuario dataServicio =  await new Zenlano.Services.Seguridad().Login(data);
                            if (dataServicio != null)
                            {
                                // The service signals success with an empty Mensaje. Any text is
                                // an error shown to the user in the else branch.
                                if (dataServicio.Mensaje.Length == 0)
                                {
                                    dataServicio.Nombre = dataServicio.Nombres;

                                    App.User = dataServicio;

                                    // Notificacion is async void, so device registration runs in
                                    // the background while this login continues. Its failures
                                    // never reach this catch block.
                                    Notificacion(dataServicio.NumRel.ToString());
                                    // Saves the typed user and password under the keys that
                                    // CRegistroClientes later blanks after a registration, and
                                    // sets the remember flag.
                                    await SecureStorage.SetAsync("scuser", Usuario.CodUsuario);
                                    await SecureStorage.SetAsync("scclave", Usuario.Clave);
                                    await SecureStorage.GetAsync("scuser");
                                    await SecureStorage.GetAsync("scclave");
                                    await SecureStorage.SetAsync("screcordar", "1");

                                    // Bundles credentials, NumRel and Facebook token as JSON under
                                    // "psecuredata". LogeoUser writes the same key for Facebook
                                    // logins.
                                    string sUserCollection = Newtonsoft.Json.JsonConvert.SerializeObject(new ESecureData() { Clave = Usuario.Clave, CodUsuario = Usuario.CodUsuario, NumRel = dataServicio.NumRel.ToString(), TokenFacebook = Usuario.TokenFacebook });
                                    await SecureStorage.SetAsync("psecuredata", sUserCollection);
                                    // "precuerda" = "1" marks a remembered session. "pconfb" = "0"
                                    // marks it as a password login, whereas LogeoUser writes "1".
                                    Preferences.Set("precuerda", "1");
                                    Preferences.Set("pconfb", "0");
                                    // Replacing MainPage discards the login navigation stack. On
                                    // this path the loading page is not hidden before the switch.
                                    Application.Current.MainPage = new View.MenuPrincipal.MasterDetailPages.GenericMenu();
                                }
                                else
                                {
                                    // On both failure paths the loading page is hidden before the
                                    // alert, so the alert is not covered.
                                    await App.LoadingPage(false, "Cargando..");
                                    await Dialog.DisplayAlert(Mensajes.AppTitle, dataServicio.Mensaje, TypeButton.Cancel);

                                }
                            }
                            else
                            {
                                await App.LoadingPage(false, "Cargando..");
                                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Cancel);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception, including one from the service or secure storage,
                            // ends in the same generic error alert.
                            await App.LoadingPage(false, "Cargando..");
                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Cancel);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Registers a customer from RegistroESE_Usuario once ValidaRegistroCliente reports zero
        /// errors, then returns to the previous page on success.
        /// </summary>
        public Command CRegistroClientes
        {
            get
            {
                return new Command(async () =>
                {
                    if (ValidaRegistroCliente() == 0)
                    {
                        try
                        {
                            await App.LoadingPage(true, "Creando cuenta...");

                            // The account's user code is the email, so a Facebook-prefilled form
                            // and a hand-filled one both log in by email.
                            RegistroESE_Usuario.CodUsuario = RegistroESE_Usuario.Email;
                            Zenlano.Model.eTransaccion resultservices = await new Zenlano.Services.Seguridad().SetCliente(RegistroESE_Usuario);
                            if (resultservices != null)
                            {
                                await App.LoadingPage(false, "Cargando..");
                                // The service message is shown whether Status is true or false.
                                // Only a true Status clears state and leaves the page.
                                await Dialog.DisplayAlert(Mensajes.AppTitle, resultservices.Mensaje, TypeButton.Cancel);
                                if (resultservices.Status)
                                {
                                    // Blanks the stored login credentials so the last saved user
                                    // and password are not kept after a new account is created.
                                    await SecureStorage.SetAsync("scuser", "");
                                    await SecureStorage.SetAsync("scclave", "");
                                    RegistroESE_Usuario = new ESE_Usuario();

                                    // Pops the registration page pushed by CVentanaRegistro, back
                                    // to the login page. The form was reset just before.
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                            }
                            else
                            {
                                await App.LoadingPage(false, "Cargando..");
                                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Cancel);
                            }
                        }
                        catch (Exception ex)
                        {
                            await App.LoadingPage(false, "Cargando..");
                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Cancel);
                        }

                    }
                });
            }
        }

        /// <summary>
        /// Set in the constructor to LoginAsync, which runs the Facebook flow in login mode.
        /// </summary>
        public Command OnLoginCommand { get; set; }

        public Command OnLoadDataCommand { get; set; }


        /// <summary>
        /// The command parameter must not be null, because ToString is called on it. Exactly "L"
        /// selects login, and any other value, for example "R", selects registration.
        /// </summary>
        public Command CLogeoFacebook
        {
            get
            {
                return new Command(async t =>
                {

                    string sEvento = t.ToString();

                    // Stored in the shared TypeEvento field rather than passed along, since the
                    // Facebook handler reads it later when data arrives.
                    TypeEvento = sEvento.Equals("L") ? TypeFacebook.FacebookLogin : TypeFacebook.FacebookRegistro;

                    await LoginFacebookAsync();
                });
            }
        }
        /// <summary>
        /// Opens the registration page with Facebook sign-up visible. The loading page is shown and
        /// hidden around the flag change, before the push.
        /// </summary>
        public Command CVentanaRegistro
        {
            get
            {
                return new Command(async () =>
                {
                    await App.LoadingPage(true, "Cargando..");
                    PropertyIsShowFb = true;
                    await App.LoadingPage(false, "Cargando..");
                    // Passing this view model means the registration page edits the same
                    // RegistroESE_Usuario that CRegistroClientes and the Facebook handler fill.
                    await Application.Current.MainPage.Navigation.PushAsync(new View.Login.ContentPages.CP_Registro(this));

                });
            }
        }
        #endregion

        #region Funciones

        /// <summary>
        /// async void, started from the constructor and from its own retry callbacks. The caller
        /// never sees its result or errors. On a supported version it fills DataApp and the two App
        /// catalogs.
        /// </summary>
        private async void LoadDataApp()
        {
            try
            {
                await App.LoadingPage(true, "Cargando Información..");
                ESE_Usuario dataevaluar = new ESE_Usuario { CodSistema = AppConfig.CodSistema };
                ESE_Usuario resultservices = await new Services.Seguridad().GetDataApp(dataevaluar);
                if (resultservices != null)
                {

                    string sVersionActual = Xamarin.Forms.Device.RuntimePlatform == "Android" ? AppConfig.VersionAppANDROID : AppConfig.VersionAppIOS;
                    string sVersionAnterior = Xamarin.Forms.Device.RuntimePlatform == "Android" ? AppConfig.VersionAppANDROIDOld : AppConfig.VersionAppIOSOld;
                    // Each value picks the Android string on Android and the iOS string on every
                    // other platform, including the server's supported version.
                    string sVersionActualSoporte = Xamarin.Forms.Device.RuntimePlatform == "Android" ? resultservices.VersionAndroid : resultservices.VersionIos;

                    //Validamos versiones
                    if (sVersionActualSoporte.Trim() == sVersionActual.Trim() || sVersionActualSoporte.Trim() == sVersionAnterior.Trim())
                    {
                        // Reached when the trimmed supported version equals either the current or
                        // the previous app version. For example, supported "2.1" with current
                        // "2.1" or previous "2.1" passes, and "2.0" against "2.2"/"2.1" does not.
                        DataApp = resultservices;

                        //Cargamos Combo TIpo de pago
                        eMaestroCatalogo objTipo = new eMaestroCatalogo { Op = AppConfig.Catalogo(TipoCatalogo.TipoPago) };
                        // Both catalogs are requested in sequence. A null reply leaves the
                        // existing App collection untouched instead of clearing it.
                        List<eMaestroCatalogo> ResultDataTipoPago = await new Services.Seguridad().GetListCatalogo(objTipo);
                        if (ResultDataTipoPago != null)
                        {
                            App.CollectionTipoPago = new ObservableCollection<eMaestroCatalogo>(ResultDataTipoPago);
                        }

                        //Cargamos Combo TIpo de documento
                        eMaestroCatalogo objTipoDocumento = new eMaestroCatalogo { Op = AppConfig.Catalogo(TipoCatalogo.TipoDocumento) };
                        List<eMaestroCatalogo> ResultDataTipoDocumento = await new Services.Seguridad().GetListCatalogo(objTipoDocumento);
                        if (ResultDataTipoDocumento != null)
                        {
                            App.CollectionTipoDocumento = new ObservableCollection<eMaestroCatalogo>(ResultDataTipoDocumento);
                        }

                    }
                    else
                    {
                        // On an unsupported version the alert's callback opens the store download
                        // link. DataApp and the catalogs stay unloaded.
                        await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.msjNuevaVersion, TypeButton.Cancel, () =>
                        {
                            string sUrl = "http://downloads.example";
                            // Android uses UrlApk and iOS uses UrlIpa. Any other platform keeps
                            // the default link.
                            switch (Device.RuntimePlatform)
                            {
                                case "Android":
                                    sUrl = resultservices.UrlApk;
                                    break;
                                case "iOS":
                                    sUrl = resultservices.UrlIpa;
                                    break;
                            }

                            Device.OpenUri(new Uri(sUrl));
                        });
                    }

                }

                // Hides the loading page on every non-throwing path, including a null service
                // reply, which shows no message at all.
                await App.LoadingPage(false, "Cargando..");
            }
            catch (Exception ex)
            {
                await App.LoadingPage(false, "Cargando..");

                try
                {
                    // A service error arrives as an EMessageWebServices exception, and its message
                    // is shown. Either way the alert's callback re-runs LoadDataApp.
                    EMessageWebServices data = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, data.Mensaje, TypeButton.OkCancel, () =>
                    {
                        LoadDataApp();
                    });
                }
                catch (Exception exx)
                {
                    // Reached when the exception is some other type: the cast throws, and this
                    // alert shows the message of that second exception, with the same retry
                    // callback.
                    await Dialog.DisplayAlert(Mensajes.AppTitle, exx.Message, TypeButton.OkCancel, () =>
                    {
                        LoadDataApp();
                    });
                }
            }

        }

        /// <summary>
        /// Registers the device for push notifications under the logged-in user. Callers do not
        /// await it, and every exception is caught here.
        /// </summary>
        private async void Notificacion(string numRel)
        {
            string sTokenPush = "";

            string sAppId = "";
            string sPlataforma = "";


            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                {
                    sAppId = "ONESIGNAL_APP_ID";
                    sPlataforma = "IOS";
                }
                else if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                {
                    sAppId = "ONESIGNAL_APP_ID";

                    sPlataforma = "ANDROID";

                }

                // OneSignal is initialized on every call, meaning on each successful login, before
                // asking for the device id.
                OneSignal.Current.StartInit(sAppId).EndInit();
                TaskCompletionSource<string> idPush = new TaskCompletionSource<string>();
                OneSignal.Current.IdsAvailable((playerID, pushToken) =>
                {
                    // TrySetResult keeps only the first id. A later callback does not throw on the
                    // already completed task.
                    idPush.TrySetResult(playerID);
                });
                // The id arrives later through the callback, so the registration waits for it.
                sTokenPush = await idPush.Task;

                // Reads App.User, so callers must set App.User first, as all three login paths do.
                // NumRel fills both the DNI and the user code.
                eNotificacion obj = new eNotificacion { DNI = App.User.NumRel.ToString(), Token = sTokenPush, Plataforma = sPlataforma, CodSistema = AppConfig.CodSistema, CodUsuario = App.User.NumRel.ToString(), Tipo = (int)TipoNotificacion.BDAndFirestore };

                // Sends the device id with the platform label "IOS" or "ANDROID", or an empty
                // label on other platforms.
                await new Services.Seguridad().SetNotificacionMovil(obj);
            }
            catch (Exception ex)
            {
                try
                {
                    // Registration failures are swallowed without any alert, so a failed push
                    // registration never blocks the login that started it.
                    EMessageWebServices data = (EMessageWebServices)ex;

                }
                catch (Exception)
                {
                }

            }
        }
        /// <summary>
        /// Sets both login error flags and returns the last message found, or "" when both fields
        /// are filled.
        /// </summary>
        private string ValidaLogin()
        {
            string error = "";
            if (Usuario != null)
            {

                ErrorUsuarioLogin = Utils.IsNullOrEmpty(Usuario.CodUsuario);
                if (ErrorUsuarioLogin)
                {
                    error = "Ingrese usuario";
                }
                // Checked after the user field, so with both empty the result is "Ingrese
                // contraseña" while both flags are set.
                ErrorContraseniaLogin = Utils.IsNullOrEmpty(Usuario.Clave);
                if (ErrorContraseniaLogin)
                {
                    error = "Ingrese contraseña";
                }
            }
            else
            {
                error = "Ingrese usuario y contraseña";
            }
            return error;

        }
        /// <summary>
        /// Returns how many checks failed, setting each field's error flag along the way. Zero lets
        /// CRegistroClientes proceed.
        /// </summary>
        private int ValidaRegistroCliente()
        {
            int error = 0;
            ErrorRClave = Utils.IsNullOrEmpty(RegistroESE_Usuario.Clave);
            if (ErrorRClave)
            {
                error += 1;
                ErrorRClaveText = "Ingrese su contraseña";
            }
            else
            {
                // Length is measured after trimming, so "  abcd  " counts as 4 characters and
                // fails, while "abcde" passes.
                if (RegistroESE_Usuario.Clave.Trim().Length < 5)
                {
                    error += 1;
                    ErrorRClave = true;
                    ErrorRClaveText = "Su contraseña tiene que ser de almenos 5 caracteres.";
                }

            }

            ErrorRNombres = Utils.IsNullOrEmpty(RegistroESE_Usuario.Nombres);
            if (ErrorRNombres)
            {
                error += 1;
            }
            ErrorRApellidoPaterno = Utils.IsNullOrEmpty(RegistroESE_Usuario.ApellidoPaterno);
            if (ErrorRApellidoPaterno)
            {
                error += 1;
            }
            ErrorRTelefono = Utils.IsNullOrEmpty(RegistroESE_Usuario.Telefono);
            if (ErrorRTelefono)
            {
                error += 1;
            }
            ErrorREmail = Utils.IsNullOrEmpty(RegistroESE_Usuario.Email);
            if (ErrorREmail)
            {
                error += 1;
            }
            else
            {
                //Validar email
                bool emailValido = new EmailAddressAttribute().IsValid(RegistroESE_Usuario.Email);
                // EmailAddressAttribute rejects a value such as "ana" with no "@". That adds one
                // error and replaces the email message.
                if (!emailValido)
                {
                    error += 1;
                    ErrorREmail = true;
                    ErrorREmailText = "Ingrese un email valido";
                }
            }
            // For example, a 3-character password plus an invalid email, with the other fields
            // filled, returns 2.
            return error;
        }


        /// <summary>
        /// Fetches the Facebook profile for an access token, then either pre-fills registration or
        /// logs in, depending on typeEvento.
        /// </summary>
        public async Task SetFacebookUserProfileAsync(string accessToken, TypeFacebook typeEvento)
        {

            FacebookProfile = await new FacebookServices().GetFacebookProfileAsync(accessToken);

            if (typeEvento == TypeFacebook.FacebookRegistro)
            {
                // Hides the Facebook option and pre-fills the form. The phone stays empty, so
                // ValidaRegistroCliente still requires it.
                PropertyIsShowFb = false;
                RegistroESE_Usuario = new ESE_Usuario
                {
                    Email = FacebookProfile.email,
                    Nombres = FacebookProfile.FirstName,
                    ApellidoPaterno = FacebookProfile.LastName,
                    ApellidoMaterno = "",
                    Telefono = "",
                    Clave = ClaveAleatoria(),
                    CodUsuario = FacebookProfile.email,
                    TokenFacebook = FacebookProfile.Id,
                    FotoFacebook = FacebookProfile.Picture.Data.Url == null ? "" : FacebookProfile.Picture.Data.Url,
                };


            }
            else
            {
                try
                {
                    // Looks up an account by the Facebook id alone. A Mensaje of "0" means none
                    // exists, and any other value carries its NumRel and CodUsuario.
                    ESE_Usuario data = new ESE_Usuario { TokenFacebook = FacebookProfile.Id };
                    ESE_Usuario dataServicio = await new Zenlano.Services.Seguridad().ValidaExisteFacebook(data);

                    if (dataServicio != null)
                    {
                        // Not registered: after the alert the current page is popped. A null
                        // service reply ends the branch silently.
                        if (dataServicio.Mensaje.Equals("0"))
                        {
                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.FacebookNoRegistrado, TypeButton.Cancel);
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                        else
                        {
                            ESE_Usuario dataenviar = new ESE_Usuario { TokenFacebook = FacebookProfile.Id, NumRel = dataServicio.NumRel, CodUsuario = dataServicio.CodUsuario };
                            ESE_Usuario dataServicio2 = await new Zenlano.Services.Seguridad().LoginFacebook(dataenviar);
                            if (dataServicio2 != null)
                            {
                                if (dataServicio2.Mensaje.Length == 0)
                                {
                                    // Keeps only the first word of Nombres, for example "Ana
                                    // María" becomes "Ana". LogeoUser and CLogeo copy the full
                                    // string instead.
                                    dataServicio2.Nombre = dataServicio2.Nombres.Split(' ')[0];

                                    App.User = dataServicio2;

                                    Notificacion(dataServicio2.NumRel.ToString());
                                    Application.Current.MainPage = new View.MenuPrincipal.MasterDetailPages.GenericMenu();
                                }
                                else
                                {
                                    await Dialog.DisplayAlert(Mensajes.AppTitle, dataServicio2.Mensaje, TypeButton.Cancel);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Cancel);
                }
            }

        }

        /// <summary>
        /// Entry point of OnLoginCommand: forces login mode before the shared Facebook request.
        /// </summary>
        public async Task LoginAsync()
        {
            TypeEvento = TypeFacebook.FacebookLogin;
            await LoginFacebookAsync();
        }
        /// <summary>
        /// Starts a Facebook user-data request and attaches a one-shot handler. The result arrives
        /// in that handler, not as this method's return value.
        /// </summary>
        private async Task LoginFacebookAsync()
        {
            await App.LoadingPage(true, "Cargando..");
            // Any existing Facebook session is logged out first, so every request starts from a
            // logged-out client.
            try
            {
                //Si el usuario está logeado.
                if (_facebookService.IsLoggedIn)
                    _facebookService.Logout();


                _facebookService.OnUserData -= userDataPendiente;
                EventHandler<FBEventArgs<string>> userDataDelegate = null;
                // Runs when the Facebook client reports the outcome. Only Completed uses the data,
                // and the other three statuses show an alert.
                userDataDelegate = async (object sender, FBEventArgs<string> e) =>
                {
                    switch (e.Status)
                    {
                        case FacebookActionStatus.Completed:
                            // Deserializes the returned JSON into the profile off the UI thread
                            // before storing it in FacebookProfile.
                            var facebookProfile = await Task.Run(() => Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookProfile>(e.Data));
                            this.FacebookProfile = facebookProfile;
                            if (TypeEvento == TypeFacebook.FacebookLogin)
                            {
                                // LogeoUser is async void and is not awaited, so the handler
                                // detaches itself while the login is still running.
                                LogeoUser();
                            }
                            else
                            {
                                // Same pre-fill as SetFacebookUserProfileAsync, except the photo
                                // is left empty instead of taken from the profile picture.
                                PropertyIsShowFb = false;
                                RegistroESE_Usuario = new ESE_Usuario
                                {
                                    Email = FacebookProfile.email,
                                    Nombres = FacebookProfile.FirstName,
                                    ApellidoPaterno = FacebookProfile.LastName,
                                    ApellidoMaterno = "",
                                    Telefono = "",
                                    Clave = ClaveAleatoria(),
                                    CodUsuario = FacebookProfile.email,
                                    TokenFacebook = FacebookProfile.Id,
                                    FotoFacebook = "",
                                };
                            }
                            break;
                        case FacebookActionStatus.Canceled:
                            await Application.Current.MainPage.DisplayAlert("Facebook Auth", "Cancelado", "Ok");
                            break;
                        case FacebookActionStatus.Error:
                            await Application.Current.MainPage.DisplayAlert("Facebook Auth", "Error", "Ok");
                            break;
                        case FacebookActionStatus.Unauthorized:
                            await Application.Current.MainPage.DisplayAlert("Facebook Auth", "Unauthorized", "Ok");
                            break;
                    }

                    // The handler removes itself after any status, so one request triggers at most
                    // one reaction.
                    _facebookService.OnUserData -= userDataDelegate;
                };

                // Remembers the handler so the next call can detach it if this request never
                // reports back.
                _facebookService.OnUserData += userDataPendiente = userDataDelegate;

                string[] fbRequestFields = new string[] { "email", "first_name", "gender", "last_name" };

                string[] fbPermisos = new string[] { "email" };

                // Asks for email, names and gender, with only the email permission.
                await _facebookService.RequestUserDataAsync(fbRequestFields, fbPermisos);

                // Hidden once the request call returns. LogeoUser shows its own loading page
                // during the server login.
                await App.LoadingPage(false, "Cargando..");
            }
            catch (Exception ex)
            {
                // A failure only hides the loading page and shows no message.
                await App.LoadingPage(false, "Cargando..");
            }

        }
        /// <summary>
        /// Filled only by LoadData. It is separate from FacebookProfile, which the login and
        /// registration paths use.
        /// </summary>
        public FacebookProfile Profile { get; set; }

        /// <summary>
        /// Reads a wider Facebook field set into Profile without extra permissions, then logs the
        /// Facebook session out.
        /// </summary>
        public async Task LoadData()
        {
            // - Get data of user from facebook
            var responseData =
                await CrossFacebookClient.Current.RequestUserDataAsync(
                    new[] { "id", "name", "email", "picture", "cover", "friends", "first_name", "last_name" },
                    new string[] { });
            // Each lookup uses ?. so a missing key, for example no "picture", yields null instead
            // of throwing.
            var responseObject = JObject.Parse(responseData.Data);
            this.Profile = new FacebookProfile()
            {
                Name = responseObject["name"]?.ToString(),
                LastName = responseObject["last_name"]?.ToString(),
                Picture = new Picture()
                {
                    Data = new Data()
                    {
                        Url = responseObject["picture"]?["data"]?["url"]?.ToString(),
                    }
                },
                Email = responseObject["email"]?.ToString()
            };


            //- logout user
            if (CrossFacebookClient.Current.IsLoggedIn)
            {
                // Logging out after reading means the next Facebook request starts without a
                // session, as LoginFacebookAsync also ensures.
                CrossFacebookClient.Current.Logout();
                IsLoggedIn = false;
            }
        }

        /// <summary>
        /// Password of an account registered through Facebook: random, since that account signs in
        /// with its Facebook token and its password field is hidden.
        /// </summary>
        private static string ClaveAleatoria()
        {
            // 15 random bytes encode to exactly 20 Base64 characters with no padding, because 15
            // is a multiple of 3. That passes the 5-character minimum in ValidaRegistroCliente.
            byte[] bytes = new byte[15];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// async void, fired from the Facebook handler. It checks that the Facebook account exists,
        /// logs in and stores the session marked as a Facebook login.
        /// </summary>
        private async void LogeoUser()
        {
            await App.LoadingPage(true, "Cargando..");
            try
            {
                ESE_Usuario data = new ESE_Usuario { TokenFacebook = FacebookProfile.Id, Email = FacebookProfile.email };
                ESE_Usuario dataServicio = await new Zenlano.Services.Seguridad().ValidaExisteFacebook(data);

                if (dataServicio != null)
                {
                    // "0" means no account is linked to this Facebook id and email. The user is
                    // told, and the current page is popped.
                    if (dataServicio.Mensaje.Equals("0"))
                    {
                        await App.LoadingPage(false, "Cargando..");
                        await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.FacebookNoRegistrado, TypeButton.Cancel);
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        ESE_Usuario dataenviar = new ESE_Usuario { TokenFacebook = FacebookProfile.Id, NumRel = dataServicio.NumRel, CodUsuario = dataServicio.CodUsuario };
                        ESE_Usuario dataServicio2 = await new Zenlano.Services.Seguridad().LoginFacebook(dataenviar);
                        if (dataServicio2 != null)
                        {
                            if (dataServicio2.Mensaje.Length == 0)
                            {
                                // Copies the full Nombres, unlike SetFacebookUserProfileAsync,
                                // which keeps only the first word.
                                dataServicio2.Nombre = dataServicio2.Nombres;

                                App.User = dataServicio2;

                                Notificacion(dataServicio2.NumRel.ToString());

                                // The password comes from the login form's Usuario, which is ""
                                // unless the user typed one. The ids come from the account lookup.
                                string sUserCollection = Newtonsoft.Json.JsonConvert.SerializeObject(new ESecureData() { Clave = Usuario.Clave, CodUsuario = dataenviar.CodUsuario, NumRel = dataenviar.NumRel.ToString(), TokenFacebook = dataenviar.TokenFacebook });
                                await SecureStorage.SetAsync("psecuredata", sUserCollection);
                                Preferences.Set("precuerda", "1");
                                // "pconfb" = "1" records that the remembered session came from
                                // Facebook, whereas the password login writes "0".
                                Preferences.Set("pconfb", "1");
                                Application.Current.MainPage = new View.MenuPrincipal.MasterDetailPages.GenericMenu();
                            }
                            else
                            {
                                await App.LoadingPage(false, "Cargando..");
                                await Dialog.DisplayAlert(Mensajes.AppTitle, dataServicio2.Mensaje, TypeButton.Cancel);
                            }
                        }
                        else
                        {
                            // A null login reply only hides the loading page, with no message.
                            await App.LoadingPage(false, "Cargando..");
                        }
                    }
                }
                else
                {
                    await App.LoadingPage(false, "Cargando..");
                }
            }
            catch (Exception ex)
            {
                await App.LoadingPage(false, "Cargando..");
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Cancel);
            }
        }

        #endregion
    }
}
