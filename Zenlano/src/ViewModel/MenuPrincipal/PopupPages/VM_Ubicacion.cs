/*
 * Lets the user pick a delivery location from a popup. On construction it loads the client's saved
 * addresses into a bound collection. Its commands either send a chosen address to the server, open
 * a map at the device's position, or open an address-entry popup. Server calls go through
 * Services.Home with the client id from App.User.NumRel. A successful change updates the owning
 * PP_Ubicacion page and removes it from the popup stack. Failures show a dialog whose button
 * reloads the list, and the popups opened here receive this view model, whose RefreshData(object,
 * int) forwards an address to the page.
 */
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Model;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Zenlano.Assistant.Comunicator;
using Zenlano.Assistant.Enum;
using Zenlano.Assistant.Utils;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Services;
using Zenlano.View.MenuPrincipal.PopupPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace Zenlano.ViewModel.MenuPrincipal.PopupPages
{
    public class VM_Ubicacion : QuadatroNotifyPropertyChanged, IGeneric
    {
        /// <summary>
        /// Page that owns this view model. It is kept so results can be written to it and so it can
        /// be removed from the popup stack after a successful change.
        /// </summary>
        private PP_Ubicacion MyPage;
        public VM_Ubicacion(PP_Ubicacion page)
        {
            MyPage = page;
            // LoadDirections is async void, so the constructor returns before the addresses
            // arrive; the collection fills in later through its change notification.
            LoadDirections();
        }
        bool _PropertyIsRefreshItems = false;
        /// <summary>
        /// True while LoadDirections is fetching; it is cleared on both the success and the failure
        /// path.
        /// </summary>
        public bool PropertyIsRefreshItems
        {
            get { return this._PropertyIsRefreshItems; }
            set { this._PropertyIsRefreshItems = value; OnPropertyChanged("PropertyIsRefreshItems"); }
        }

        private ObservableCollection<ESE_DireccionCliente> _CollectionESE_DireccionCliente;
        /// <summary>
        /// The getter lazily creates an empty collection, so bindings never get null.
        /// LoadDirections replaces the whole collection rather than editing it, so the setter's
        /// notification is what refreshes the list.
        /// </summary>
        public ObservableCollection<ESE_DireccionCliente> CollectionESE_DireccionCliente
        {
            get
            {
                if (this._CollectionESE_DireccionCliente == null)
                {
                    this._CollectionESE_DireccionCliente = new ObservableCollection<ESE_DireccionCliente>();
                }
                return this._CollectionESE_DireccionCliente;
            }
            set
            {
                this._CollectionESE_DireccionCliente = value;
                OnPropertyChanged("CollectionESE_DireccionCliente");
            }
        }
        /// <summary>
        /// Opens the map popup centred on the device position, marked as the origin, and hands it
        /// this view model. Each Xamarin.Essentials failure type maps to its own message.
        /// </summary>
        public Command CSelectedUbicacionActual => new Command(async () =>
        {
            try
            {
                // GetLastKnownLocationAsync returns null when no cached fix exists; the device is then
                // asked for a new one. Without any fix the dereference below ends in the generic
                // Exception branch with ErrorGPSNoConocido.
                var location = await Geolocation.GetLastKnownLocationAsync() ?? await Geolocation.GetLocationAsync();
                var Punto = new CoffeeShop { Latitude = location.Latitude, Longitude = location.Longitude };
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PP_MapaGPS(Punto, PlaceDirection.DireccionOrigen, this));
                if (location != null)
                    Console.WriteLine($"Latitude: {location.Latitude}, Longitude: {location.Longitude}, Altitude: {location.Altitude}");
            }
            catch (FeatureNotSupportedException)
            {
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.NoSoportaGPS, TypeButton.Default);
            }
            catch (FeatureNotEnabledException)
            {
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.NoHabilitadoGPS, TypeButton.Default);
            }
            catch (PermissionException)
            {
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.NoPermisoGPS, TypeButton.Default);
            }
            catch (Exception)
            {
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorGPSNoConocido, TypeButton.Default);
            }
        });
        /// <summary>
        /// The command parameter is the tapped address and must be an ESE_DireccionCliente, or the
        /// cast throws into the catch. The client id is stamped on that same object, so what goes
        /// to the server is what is later written back to the page.
        /// </summary>
        public Command CChangedLocation => new Command(async t =>
        {
            var loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Cargando..", new MaterialLoadingDialogConfiguration { TintColor = (Color)Application.Current.Resources["ColorPrimary"] });
            try
            {
                var datos = (ESE_DireccionCliente)t;
                datos.IdClienteApp = App.User.NumRel;
                var item = await new Services.Home().SetCambioUbicacionClienteApp(datos);
                // A null reply only closes the loading dialog and leaves the popup open. Status
                // false shows the server's message. Only Status true updates the page and closes
                // the popup.
                if (item != null)
                {
                    if (!item.Status)
                    {
                        await Dialog.DisplayAlert(Mensajes.AppTitle, item.Mensaje, TypeButton.Default);
                    }
                    else
                    {
                        MyPage.ActualizarNombreUbicacion(datos,2);
                        await PopupNavigation.Instance.RemovePageAsync(MyPage);
                    }
                }
                // Runs only after the awaited alert or popup removal has returned, so the loading
                // indicator stays up during them.
                await loadingDialog.DismissAsync();
            }
            catch (Exception ex)
            {
                await loadingDialog.DismissAsync();
                // Server errors arrive as EMessageWebServices and show their Codigo. Any other
                // exception makes this cast throw, and the inner catch shows code 0 instead.
                // Either way, the dialog's button reloads the address list.
                try
                {
                    var exception = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(exception.Codigo), TypeButton.OneButton, () =>
                    {
                        LoadDirections();
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.OneButton, () =>
                    {
                        LoadDirections();
                    });
                }
            }
        });
        /// <summary>
        /// On Android, location permission is requested when it isn't already granted. Other
        /// platforms skip the check and go straight on, so the status read here matters only on
        /// Android.
        /// </summary>
        public Command CNuevaDireccion => new Command(async t =>
        {
            bool access_devices = false;
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
            if (Device.RuntimePlatform == "Android")
            {
                if (status != PermissionStatus.Granted)
                {
                    status = await Zenlano.Assistant.Utils.Permissions.SolicitarPermiso(Permission.Location);
                }
                if (status == PermissionStatus.Granted)
                {
                    access_devices = true;
                }
            }
            else
            {
                access_devices = true;
            }
            if (access_devices)
            {
                AppConfig.DireccionOrigenRealizado = false;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new DireccionAuto(PlaceDirection.DireccionOrigen, this));
            }
            else
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.PermisoDenegadoUbicacion, TypeButton.Default);
        });
        /// <summary>
        /// Fetches the client's addresses, sending only IdClienteApp. A null reply keeps the
        /// current collection. On failure the alert's button calls this method again, so the user
        /// can retry each time it fails.
        /// </summary>
        private async void LoadDirections()
        {
            try
            {
                await App.LoadingPage(true, "Cargando..");
                PropertyIsRefreshItems = true;
                var _infoEnviar = new ESE_DireccionCliente()
                {
                    IdClienteApp = App.User.NumRel
                };
                var item = await new Services.Home().ListDireccionClienteApp(_infoEnviar);
                if (item != null)
                {
                    CollectionESE_DireccionCliente = new ObservableCollection<ESE_DireccionCliente>(item);
                }
                await App.LoadingPage(false, "Cargando..");
                PropertyIsRefreshItems = false;
            }
            catch (Exception ex)
            {
                PropertyIsRefreshItems = false;
                await App.LoadingPage(false, "Cargando..");
                try
                {
                    var exception = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(exception.Codigo), TypeButton.OneButton, () =>
                    {
                        LoadDirections();
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.OneButton, () =>
                    {
                        LoadDirections();
                    });
                }
            }
        }
        /// <summary>
        /// Only the two-argument overload below does anything; the other IGeneric members are empty
        /// or return null.
        /// </summary>
        public void RefreshData()
        {
        }

        public void RefreshData(object parameter)
        {
        }

        /// <summary>
        /// Casts the parameter to ESE_DireccionCliente, so any other type throws. Op is ignored,
        /// and the page always receives Event.UbicacionEntrega.
        /// </summary>
        public void RefreshData(object parameter, int Op)
        {
            MyPage.ActualizarNombreUbicacion((ESE_DireccionCliente)parameter,(int)Event.UbicacionEntrega);
        }

        public object RefreshDataReturn()
        {
            return null;
        }
    }
}
