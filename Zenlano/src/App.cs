/*
 * Sets up the app's libraries and first page, and holds static state that pages share across the
 * app. The constructor initialises the UI, map and push-notification libraries, then opens the
 * menu or a login page depending on a saved preference. LoadingPage pushes or removes one shared
 * loading popup and uses IsLoadingPage so that a repeated request for the same state does nothing.
 * MethodAwaitingChofer shows the driver-search popup and runs a one-second timer; on some ticks
 * the timer calls VerificaPedido to ask the server whether the order has been assigned, and
 * PararTarea, Verifica and IsOpenBuscadorConductor steer it. LoginSave signs in again with
 * credentials read from secure storage.
 */
using Com.OneSignal;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Services;
using Matcha.BackgroundService;
using Rg.Plugins.Popup.Services;
using Zenlano.Configuration;
using Zenlano.Interfaces;
using Zenlano.Model;
using Zenlano.Model.Delivery;
using Zenlano.Services;
using Zenlano.View.Delivery.PopupPages;
using Zenlano.View.Helps;
using Zenlano.View.Login.ContentPages;
using Zenlano.View.MenuPrincipal.MasterDetailPages;
using Zenlano.ViewModel.Delivery.PopupPages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TK.CustomMap.Api.Google;
using Xamarin.Essentials;
using Xamarin.Forms;
using XF.Material.Forms;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace Zenlano
{
    public partial class App : Application
    {
        public static bool IsCloseApp { get; set; } = true;
        public static NavigationPage Navigator { get; internal set; } = new NavigationPage();
        public static INavigation Navigations;
        public static IOAuth2Service InterfaceFB;
        public static ESE_Usuario User { get; set; }
        public static ESE_NuevoPedido ArticulosPedidos { get; set; } = new ESE_NuevoPedido();
        public static bool _SeleccionoUbicacion { get; set; } = false;
        public static ESE_DireccionCliente DireccionOrigen { get; set; } = new ESE_DireccionCliente();
        /// <summary>
        /// Only LoadingPage changes this, and only after its push or removal has finished.
        /// </summary>
        public static bool IsLoadingPage { get; private set; }
        /// <summary>
        /// One popup instance serves every LoadingPage call, so a removal always targets the same
        /// object that was pushed.
        /// </summary>
        private static LoadingPage MyLoading { get; set; } = new LoadingPage();
        public static ObservableCollection<eMaestroCatalogo> CollectionTipoPago { get; set; } = new ObservableCollection<eMaestroCatalogo>();
        public static ObservableCollection<eMaestroCatalogo> CollectionTipoDocumento { get; set; } = new ObservableCollection<eMaestroCatalogo>();
        public static bool IsOpenBuscadorConductor { get; set; } = false;
        public static PP_BusandoConductor ModalBuscandoConductor { get; set; }
        public static string IdPedidoTmp { get; set; } = "0";
        /// <summary>
        /// Each tick of the search timer returns this value: true keeps the timer running, and it
        /// is set to false on timeout, on assignment or when PararTarea is set.
        /// </summary>
        public static bool Verifica { get; set; } = false;
        /// <summary>
        /// Setting this to true stops the search timer at its next tick that is neither the timeout
        /// tick nor a check tick; each new search sets it back to false.
        /// </summary>
        public static bool PararTarea { get; set; } = false;
        public static ObservableCollection<ESE_Articulo> ArticulosAgregadosCarrito { get; set; } = new ObservableCollection<ESE_Articulo>();

        private string SaveUsuario { get; set; } = "";
        private string SaveClave { get; set; } = "";

        public App(IOAuth2Service oAuth2Service)
        {
            InitializeComponent();
            Material.Init(this);
            // The base URL is set here, before any service call can build a request from it.
            WebServicesRuta.WebServiceUrl = RouteServices.HostNamePublic;
            DLToolkit.Forms.Controls.FlowListView.Init();
            // Kept in a static field so other code can reach the service through App.InterfaceFB.
            InterfaceFB = oAuth2Service;
            GmsPlace.Init("YOUR_GOOGLE_MAPS_API_KEY");
            GmsDirection.Init("YOUR_GOOGLE_MAPS_API_KEY");
            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").EndInit();

            #region Login Save
            // The preference defaults to "0". Only the exact value "1" opens the menu directly;
            // any other value, or no stored value, shows the login page.
            if (Xamarin.Essentials.Preferences.Get("precuerda", "0").Equals("1"))
            {
                MainPage = new GenericMenu(true);
            }
            else
            {
                MainPage = new NavigationPage(new CP_Login(oAuth2Service)) { BarBackgroundColor = Color.FromHex("#062f6e") };
            }
            #endregion
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
            // Both are stopped every time the app goes to sleep, and OnResume does not start them
            // again.
            TK.CustomMap.Api.TKNativePlacesApi.Instance.DisconnectAndRelease();
            BackgroundAggregatorService.StopBackgroundService();
        }

        protected override void OnResume()
        {
        }

        public static async Task LoadingPage(bool load, string message = "Cargando..")
        {
            try
            {
                // When the requested state equals the current one the call does nothing, so two
                // calls with true push the popup only once.
                if (load == IsLoadingPage)
                    return;

                MyLoading.Mensaje = message;
                if (load)
                    await PopupNavigation.Instance.PushAsync(MyLoading);
                else
                {
                    // Removal is attempted only while a LoadingPage is still in the popup stack,
                    // because something else may already have closed it.
                    if (PopupNavigation.Instance.PopupStack.ToList().Where(x => x is LoadingPage).Count() > 0)
                        await PopupNavigation.Instance.RemovePageAsync(MyLoading);
                }
                // If the push or removal throws, the empty catch skips this line, IsLoadingPage
                // keeps its old value, and the next call tries again.
                IsLoadingPage = load;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// StartBackgroundService and StoptBackgroundService only forward to
        /// BackgroundAggregatorService.
        /// </summary>
        public static void StartBackgroundService()
        {
            BackgroundAggregatorService.StartBackgroundService();
        }
        public static void StoptBackgroundService()
        {
            BackgroundAggregatorService.StopBackgroundService();
        }

        /// <summary>
        /// Shows the driver-search popup and starts a one-second timer that runs a 5-minute
        /// countdown and asks the server whether a driver has accepted the order. The timer repeats
        /// only while the tick returns true: the current value of Verifica, or false once a driver is shown.
        /// </summary>
        public static async Task MethodAwaitingChofer(string IdPedido = "0")
        {

            try
            {
                // Cleared first so that a stop request left over from an earlier search cannot end
                // this one.
                PararTarea = false;
                DateTime Tiempo = DateTime.Now;
                TimeSpan MiTiempo = TimeSpan.FromMinutes(5);
                ModalBuscandoConductor = new PP_BusandoConductor();
                PP_BusandoConductor Modal = ModalBuscandoConductor;

                // The popup is pushed only while IsOpenBuscadorConductor is false.
                if (!IsOpenBuscadorConductor)
                    await PopupNavigation.Instance.PushAsync(ModalBuscandoConductor);

                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    // A later search replaces ModalBuscandoConductor; this timer then stops and leaves
                    // the new popup to the new search's timer.
                    if (Modal != ModalBuscandoConductor)
                        return false;
                    // The cast assumes the popup's BindingContext is a VM_BusandoConductor. Any
                    // other type throws inside the timer callback, where no catch handles it.
                    VM_BusandoConductor vm = (VM_BusandoConductor)ModalBuscandoConductor.BindingContext;
                    if (vm.PedidoAceptadoShow)
                        return false;
                    // The order id and PedidoAsignado are written again on every tick until the
                    // timer stops.
                    vm.IdPedido = IdPedido;
                    vm.PedidoAsignado = true;
                    TimeSpan transcurrido = DateTime.Now - Tiempo;

                    // At 300 seconds the timer ends: Verifica goes false, PedidoAsignado is
                    // cleared, and the popup is pushed again if it is not open, so it is on screen
                    // when the timer stops.
                    if (transcurrido.TotalSeconds >= MiTiempo.TotalSeconds)
                    {
                        Verifica = false;
                        vm.PedidoAsignado = false;

                        if (!IsOpenBuscadorConductor)
                            PopupNavigation.Instance.PushAsync(ModalBuscandoConductor);

                        return Verifica;
                    }

                    // Example: with 75 s elapsed the remaining time is 3:45, shown as "03:45". If
                    // the popup is not open, Verifica keeps its previous value; starting from
                    // false, the timer then ends on that tick.
                    if (IsOpenBuscadorConductor)
                    {
                        TimeSpan restante = MiTiempo.Subtract(transcurrido);
                        vm.Time = $"{restante.Minutes:00}:{restante.Seconds:00}";
                        Verifica = true;
                    }

                    // This uses the seconds component (0–59) of the elapsed time, so the server
                    // check runs only on ticks whose component is 0 or 30, for example at 30 s,
                    // 1:00 and 1:30.
                    if (transcurrido.Seconds % 30 == 0 || transcurrido.Seconds == 0)
                    {
                        // The tick does not wait for this check. Once it shows the driver
                        // (PedidoAceptadoShow), the next tick stops the timer at its top.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                // If the request fails, VerificaPedido returns a new
                                // ESE_VerificaAsignado instead of null, so this read of IsAsignado
                                // does not throw.
                                ESE_VerificaAsignado ObtenerPedido = await VerificaPedido(IdPedido);

                                if (ObtenerPedido.IsAsignado)
                                {
                                    vm.DatosConductorAsignado = ObtenerPedido;
                                    vm.PedidoAceptadoShow = true;
                                    Verifica = false;
                                    if (!IsOpenBuscadorConductor)
                                        await PopupNavigation.Instance.PushAsync(ModalBuscandoConductor);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        });

                        // The value returned is the one Verifica holds now, before the server
                        // check started above has finished.
                        return Verifica;
                    }

                    if (PararTarea)
                        Verifica = !PararTarea;

                    return Verifica;
                });

                // This runs right after the timer is registered and before its first tick, so
                // Verifica still holds whatever an earlier search left in it.
                if (Verifica)
                    await PopupNavigation.Instance.PushAsync(ModalBuscandoConductor);

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends the order id to Deliverys.ValidaAsignacionPedido. A null result and an exception
        /// both produce a new empty ESE_VerificaAsignado, so callers never receive null.
        /// </summary>
        private static async Task<ESE_VerificaAsignado> VerificaPedido(string IdPedido = "0")
        {
            ESE_VerificaAsignado Retorno = new ESE_VerificaAsignado();
            try
            {

                ESE_VerificaAsignado ObjPedido = new ESE_VerificaAsignado()
                {
                    IdPedido = IdPedido
                };

                ESE_VerificaAsignado Result = await new Deliverys().ValidaAsignacionPedido(ObjPedido);

                if (Result != null)
                    Retorno = Result;

                return Retorno;
            }
            catch (Exception ex)
            {
                return Retorno;
            }
        }

        /// <summary>
        /// Because this method is async void, callers cannot await it. Its own catch turns any
        /// failure into the login page plus an error alert.
        /// </summary>
        private async void LoginSave(IOAuth2Service oAuth2Service)
        {
            IMaterialDialog materialDialog = MaterialDialog.Instance;
            // The loading dialog is shown before the stored credentials are read, and every path
            // below closes it.
            IMaterialModalPage loadingDialog = await materialDialog.LoadingDialogAsync("Cargando..", new MaterialLoadingDialogConfiguration
            {
                TintColor = (Color)Application.Current.Resources["ColorPrimary"]
            });
            try
            {
                string CodUsuario = await SecureStorage.GetAsync("scuser");
                string Clave = await SecureStorage.GetAsync("scclave");
                ESE_Usuario ObjLogin = new ESE_Usuario
                {
                    CodUsuario = CodUsuario,
                    Clave = Clave
                };
                ESE_Usuario result = await new Seguridad().Login(ObjLogin);

                if (result != null)
                {
                    // An empty Mensaje means the login succeeded. Any text is treated as an error,
                    // shown in an alert over the login page.
                    if (result.Mensaje.Length == 0)
                    {
                        User = result;
                        // Nombre becomes the first space-separated word of Nombres; for example,
                        // "A B" gives "A".
                        User.Nombre = User.Nombres.Split(' ')[0];
                        MainPage = new GenericMenu(false);
                    }
                    else
                    {
                        MainPage = new NavigationPage(new CP_Login(oAuth2Service)) { BarBackgroundColor = Color.FromHex("#062f6e") };
                        await Dialog.DisplayAlert(Mensajes.AppTitle, result.Mensaje, TypeButton.Ok);
                    }
                }
                else
                {
                    MainPage = new NavigationPage(new CP_Login(oAuth2Service)) { BarBackgroundColor = Color.FromHex("#062f6e") };
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Ok);
                }

                // On the failure paths this runs only after the user closes the alert, so the
                // loading dialog stays open beneath the alert until then.
                await loadingDialog.DismissAsync();
            }
            catch (Exception ex)
            {
                // Unlike the branches above, the loading dialog is dismissed here before the alert
                // is shown.
                MainPage = new NavigationPage(new CP_Login(oAuth2Service)) { BarBackgroundColor = Color.FromHex("#062f6e") };
                await loadingDialog.DismissAsync();
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Ok);
            }

        }
    }
}
