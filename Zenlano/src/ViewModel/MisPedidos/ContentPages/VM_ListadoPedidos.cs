/*
 * Lists the signed-in customer's orders and lets the user refresh them, open a tracking map popup,
 * open a detail page or cancel an order with a reason. The constructor starts LoadPedidos, which
 * asks the delivery service for the orders of App.User.NumRel, replaces CollectionESE_Pedido, and
 * updates the row-count label and the refresh flag. The tracking, detail and cancel commands each
 * receive the tapped order as an object parameter and cast it to ESE_Pedido. Tracking and detail
 * both need location permission on Android before they show a loading dialog. Cancellation checks
 * the order's state, asks for confirmation and a reason, calls the home service and reloads the
 * list on success. A web-service message exception is shown with its code, and any other exception
 * falls back to a generic message.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using CynoZa.XamarinForms.Interfaces;
using Zenlano.Assistant.Utils;
using CynoZa.XamarinForms.Controls;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs.Configurations;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms.GoogleMaps;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using System.Net.Http;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Services;
using Xamarin.Forms.Maps;
using Zenlano.View.MisPedidos.ContentPages;
using Zenlano.View.Delivery.PopupPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using Rg.Plugins.Popup.Services;

namespace Zenlano.ViewModel.MisPedidos.ContentPages
{
    /// <summary>
    /// View model for the customer's order list: loads orders on construction and handles refresh,
    /// tracking, detail navigation and cancellation.
    /// </summary>
    public class VM_ListadoPedidos : CynoZa.XamarinForms.QuadatroNotifyPropertyChanged
    {
        /// <summary>
        /// Loading starts as soon as the view model is built, so the page gets its list without any
        /// separate call from the view.
        /// </summary>
        public VM_ListadoPedidos()
        {
            // LoadPedidos is async void, so construction does not wait for the load and exceptions
            // surface only through its own catch.
            LoadPedidos();
        }
        #region Propiedades

        bool _PropertyIsRefreshItems;
        /// <summary>
        /// Raises change notification on every set, even when the value is the same as before.
        /// </summary>
        public bool PropertyIsRefreshItems
        {
            get { return _PropertyIsRefreshItems; }
            set { _PropertyIsRefreshItems = value; OnPropertyChanged("PropertyIsRefreshItems"); }
        }

        string _PropertyRowCount;
        public string PropertyRowCount
        {
            get
            {
                // An unset or empty count reads as "0 Registros." until the first load that
                // returns a result replaces it.
                if (string.IsNullOrEmpty(_PropertyRowCount))
                {
                    _PropertyRowCount = "0 Registros.";
                }
                return _PropertyRowCount;
            }
            set { _PropertyRowCount = value; OnPropertyChanged("PropertyRowCount"); }
        }

        ObservableCollection<ESE_Pedido> _CollectionESE_Pedido;
        public ObservableCollection<ESE_Pedido> CollectionESE_Pedido
        {
            get
            {
                // The getter never returns null, because it creates an empty collection on first
                // read; LoadPedidos then swaps the whole instance through the setter, which raises
                // the change notification.
                if (_CollectionESE_Pedido == null)
                {
                    _CollectionESE_Pedido = new ObservableCollection<ESE_Pedido>();
                }
                return _CollectionESE_Pedido;
            }
            set { _CollectionESE_Pedido = value; OnPropertyChanged("CollectionESE_Pedido"); }
        }

        #endregion
        #region Command

        /// <summary>
        /// The parameter must be the tapped ESE_Pedido. There is no try in this command, so a
        /// failed cast after the loading dialog has opened leaves that dialog on screen.
        /// </summary>
        public Command CVerTracking
        {
            get
            {
                return new Command<object>(async (t) =>
                {
                    IMaterialDialog Dialogo = MaterialDialog.Instance;
                    var Permiso = false;
                    // The status is read on every platform, but only the Android branch below
                    // makes use of it.
                    var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);

                    // Location permission is checked and requested only on Android; every other
                    // platform is treated as granted.
                    if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                    {
                        if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            // SolicitarPermiso asks the user, and its returned status replaces the
                            // one checked above, so the next test sees the user's answer.
                            status = await Zenlano.Assistant.Utils.Permissions.SolicitarPermiso(Plugin.Permissions.Abstractions.Permission.Location);
                        }

                        if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            Permiso = true;
                        }
                    }
                    else
                    {
                        Permiso = true;
                    }
                    if (Permiso)
                    {
                        string Cargando = "Cargando..";

                        MaterialLoadingDialogConfiguration _Configuracion = new MaterialLoadingDialogConfiguration();
                        _Configuracion.TintColor = (Color)Application.Current.Resources["ColorPrimary"];

                        var loadingDialog = await Dialogo.LoadingDialogAsync(Cargando, _Configuracion);

                        // The order's origin, courier and arrival coordinates are read straight
                        // from Item, with no check that they are set.
                        ESE_Pedido Item = (ESE_Pedido)t;

                        // The three points are pickup, courier and delivery; Rate numbers them 1
                        // to 3 for the map popup.
                        List<CoffeeShop> modelPuntosMapa = new List<CoffeeShop>()
                        {
                            new CoffeeShop { Latitude = Item.LatitudOrigen, Longitude = Item.LongitudOrigen, Name = "Recojo" ,Description="Recojo", Rate = 1 },
                            new CoffeeShop { Latitude = Item.LatitudMoto, Longitude = Item.LongitudMoto, Name = "Motorizado",Description="Motorizado", Rate = 2 },
                            new CoffeeShop { Latitude = Item.LatitudLlegada, Longitude = Item.LongitudLlegada, Name = "Entrega" ,Description="Entrega", Rate = 3 }
                        };

                        // The loading dialog is dismissed only after the popup push completes; if
                        // the push throws, the dialog stays open.
                        await PopupNavigation.Instance.PushAsync(new PP_TrackingPedido(modelPuntosMapa, Item), true);

                        await loadingDialog.DismissAsync();
                    }
                    else
                    {
                        // This branch is reached only on Android, when permission is still not
                        // granted after the request.
                        await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.PermisoDenegadoUbicacion, CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                    }
                });
            }
        }

        /// <summary>
        /// LoadPedidos is not awaited, so the command returns at once; PropertyIsRefreshItems is
        /// what tells the view that the load is still running.
        /// </summary>
        public Command CRefresh
        {
            get
            {
                return new Command(() =>
                {
                    LoadPedidos();
                });
            }
        }

        /// <summary>
        /// Opening detail also requires location permission, because the detail pages can lead to
        /// tracking.
        /// </summary>
        public Command CVerDetalle
        {
            // Unlike CVerTracking, the whole body sits inside one try, so a failed permission
            // call, cast or navigation shows the generic error message instead of escaping.
            get
            {
                return new Command<object>(async (t) =>
                {
                    try
                    {
                        IMaterialDialog Dialogo = MaterialDialog.Instance;
                        var Permiso = false;
                        var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);

                        if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                        {
                            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                status = await Zenlano.Assistant.Utils.Permissions.SolicitarPermiso(Plugin.Permissions.Abstractions.Permission.Location);
                            }

                            if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                Permiso = true;
                            }
                        }
                        else
                        {
                            Permiso = true;
                        }

                        // When permission is granted, the loading dialog is dismissed in both
                        // branches before the page is pushed.
                        if (Permiso==true)
                        {
                            string Cargando = "Cargando..";

                            MaterialLoadingDialogConfiguration _Configuracion = new MaterialLoadingDialogConfiguration();
                            _Configuracion.TintColor = (Color)Application.Current.Resources["ColorPrimary"];

                            var loadingDialog = await Dialogo.LoadingDialogAsync(Cargando, _Configuracion);

                            // The cast is inside the try, so a parameter that is not an ESE_Pedido
                            // ends in the generic error alert.
                            ESE_Pedido Item = (ESE_Pedido)t;

                            // Tipo "1" marks a regular order; any other value opens the parcel
                            // detail page.
                            if (Item.Tipo == "1")
                            {
                                //objeto pedido

                                await loadingDialog.DismissAsync();

                                // Go is not awaited, so the command finishes while the page is
                                // being pushed, and Item is handed over as that page's navigation
                                // parameter.
                                new CynoZa.XamarinForms.Navigation.QuadatroNavigation().Go(new CP_DetallePedido(), Item);
                            }
                            else
                            {
                                //encomienda
                                await loadingDialog.DismissAsync();

                                // Parcel orders receive the same order object, only on a different
                                // page.
                                new CynoZa.XamarinForms.Navigation.QuadatroNavigation().Go(new CP_DetalleEncomienda(), Item);
                            }
                        }
                        else
                        {
                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.PermisoDenegadoUbicacion, CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                        }
                    }
                    catch (Exception e)
                    {
                        await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                    }
                });
            }
        }

        /// <summary>
        /// The checks run in a fixed order: already cancelled (state 9), then the allowed states,
        /// then confirmation, then a non-blank reason. For example, state 3 goes on to
        /// confirmation, while state 5 gets "No puede cancelar este pedido."
        /// </summary>
        public Command CCancelarPedido
        {
            get
            {
                return new Command<object>(async (t) =>
                {
                    // The cast runs before any dialog and has no try around it, so a wrong
                    // parameter type throws out of the command.
                    ESE_Pedido SelectPedido = (ESE_Pedido)t;

                    // State 9 means already cancelled and gets its own message before the
                    // eligibility check.
                    if (SelectPedido.IdEstado == 9)
                    {
                        await Dialog.DisplayAlert(Mensajes.AppTitle, "Este pedido ya esta anulado.", CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                    }
                    else
                    {
                        // Only states 1, 3 and 8 can be cancelled; any other state is refused.
                        if(SelectPedido.IdEstado==1 || SelectPedido.IdEstado==8 || SelectPedido.IdEstado==3)
                        {
                            // The rest of the cancellation flow is written inside the callback
                            // given to this Yes/No dialog.
                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.CancelarPedido, CynoZa.XamarinForms.Enum.TypeButton.SiNo, async () =>
                            {
                                string ResultString = "";

                                IMaterialDialog Dialogo = MaterialDialog.Instance;

                                var title = Mensajes.AppTitle;
                                var message = "¿Porque desea anular el pedido?";
                                var defaultInput = "";
                                var placeholder = "Ingrese Motivo";
                                var positiveButtonText = "Aceptar";
                                var negativeButtonText = "Cerrar";

                                MaterialInputDialogConfiguration configuration = new MaterialInputDialogConfiguration();
                                // The input dialog uses a fixed hex tint, not the ColorPrimary
                                // resource that the loading dialogs use.
                                configuration.TintColor = Color.FromHex("#00325d");
                                configuration.InputPlaceholderColor = Color.FromHex("#00325d");
                                // The reason is limited to 100 characters by the input dialog.
                                configuration.InputMaxLength = 100;

                                ResultString = await Dialogo.InputAsync(title, message, defaultInput, placeholder, positiveButtonText, negativeButtonText, configuration);

                                // Null means the user closed the input dialog, so the cancellation
                                // is dropped silently.
                                if (ResultString == null)
                                {
                                    return;
                                }

                                // A reason made only of whitespace is rejected; the original text,
                                // untrimmed, is what gets sent.
                                if (ResultString.Trim().Length == 0)
                                {
                                    await Dialog.DisplayAlert(Mensajes.AppTitle, "Tiene que ingresar un motivo.", CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                                }
                                else
                                {
                                    // Only the id and the reason are filled in on the cancellation
                                    // request.
                                    ESE_CancelarPedido ESE_CancelarPedido = new ESE_CancelarPedido();
                                    // The concatenation is never null, so the fallback never
                                    // applies.
                                    ESE_CancelarPedido.IdPedido = SelectPedido.IdPedido + "" ?? "";
                                    ESE_CancelarPedido.Motivo = ResultString;

                                    string Cargando = "Procesando...";

                                    MaterialLoadingDialogConfiguration _Configuracion = new MaterialLoadingDialogConfiguration();
                                    _Configuracion.TintColor = (Color)Application.Current.Resources["ColorPrimary"];

                                    var loadingDialog = await Dialogo.LoadingDialogAsync(Cargando, _Configuracion);

                                    try
                                    {
                                        // The result carries Status and Mensaje, and the server's
                                        // message is shown both when the cancellation succeeds and
                                        // when it is refused.
                                        var ResultService = await new Services.Home().SetCancelarPedido(ESE_CancelarPedido);

                                        if (ResultService.Status == true)
                                        {
                                            // The dialog is dismissed in each branch before the
                                            // alert, so no completed call leaves the loading
                                            // dialog open.
                                            await loadingDialog.DismissAsync();

                                            // After this alert, LoadPedidos reloads the whole list
                                            // from the server. It is not awaited, so the callback
                                            // ends while the load runs.
                                            await Dialog.DisplayAlert(Mensajes.AppTitle, ResultService.Mensaje, CynoZa.XamarinForms.Enum.TypeButton.Aceptar);

                                            //refrescar
                                            LoadPedidos();
                                        }
                                        else
                                        {
                                            await loadingDialog.DismissAsync();

                                            await Dialog.DisplayAlert(Mensajes.AppTitle, ResultService.Mensaje, CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                                        }

                                    }
                                    catch (Exception ex)
                                    {

                                        await loadingDialog.DismissAsync();

                                        try
                                        {

                                            // Only web-service message exceptions carry a Codigo.
                                            // For any other exception this cast throws, and the
                                            // handler below shows the generic text instead.
                                            CynoZa.XamarinForms.Model.EMessageWebServices e = (CynoZa.XamarinForms.Model.EMessageWebServices)ex;

                                            // This alert has a single Aceptar button and no
                                            // callback, so a failed cancellation is not retried;
                                            // the user has to start the cancellation again.
                                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(e.Codigo), CynoZa.XamarinForms.Enum.TypeButton.Aceptar);

                                        }
                                        catch (Exception h)
                                        {

                                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), CynoZa.XamarinForms.Enum.TypeButton.Aceptar);

                                        }

                                    }
                                }
                            });
                        }
                        else
                        {
                            await Dialog.DisplayAlert(Mensajes.AppTitle, "No puede cancelar este pedido.", CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                        }
                    }

                });
            }
        }

        #endregion
        #region Method

        /// <summary>
        /// async void: callers cannot await it, so a refresh and the constructor load can run at
        /// once, each with its own loading dialog.
        /// </summary>
        async void LoadPedidos()
        {
            IMaterialDialog Dialogo = MaterialDialog.Instance;

            string Cargando = "Cargando Pedidos..";

            MaterialLoadingDialogConfiguration _Configuracion = new MaterialLoadingDialogConfiguration();
            _Configuracion.TintColor = (Color)Application.Current.Resources["ColorPrimary"];

            var loadingDialog = await Dialogo.LoadingDialogAsync(Cargando, _Configuracion);

            try
            {
                // Keeps the pull-to-refresh indicator on while loading, and it is turned off on
                // both success and failure.
                PropertyIsRefreshItems = true;

                // Only IdCliente is set on the request object; the signed-in user's NumRel selects
                // whose orders are listed.
                ESE_Pedido _ESE_Pedido = new ESE_Pedido();
                _ESE_Pedido.IdCliente = App.User.NumRel;

                // The list comes from the delivery service, not the home service that handles
                // cancellation.
                var Result = await new Deliverys().ListMisPedidos(_ESE_Pedido);

                // A null result leaves the previous list and count unchanged.
                if (Result != null)
                {
                    // The collection is replaced rather than cleared and refilled, so the view
                    // rebinds once.
                    CollectionESE_Pedido = new ObservableCollection<ESE_Pedido>(Result);

                    // For example, 12 orders gives "12 Registros."
                    PropertyRowCount = CollectionESE_Pedido.Count + " Registros.";
                }

                // On success the dialog is dismissed first and the refresh flag is cleared
                // afterwards; the catch below clears the flag first instead.
                await loadingDialog.DismissAsync();
                PropertyIsRefreshItems = false;
            }
            catch (Exception h)
            {
                PropertyIsRefreshItems = false;

                await loadingDialog.DismissAsync();

                try
                {

                    // A non-web-service exception makes this cast throw, and the inner catch then
                    // offers the same retry with the generic message.
                    CynoZa.XamarinForms.Model.EMessageWebServices ex = (CynoZa.XamarinForms.Model.EMessageWebServices)h;

                    // Accepting the error dialog triggers another load, so repeated failures keep
                    // offering retries with no limit.
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(ex.Codigo), CynoZa.XamarinForms.Enum.TypeButton.AceptarCancelar, () =>
                    {
                        // The retry lambda starts a new load without awaiting it, so this handler
                        // finishes while the next attempt runs with its own loading dialog.
                        LoadPedidos();
                    });

                }
                catch (Exception e)
                {

                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), CynoZa.XamarinForms.Enum.TypeButton.AceptarCancelar, () =>
                    {
                        // The generic-error path also passes a retry, so both failure paths can
                        // loop for as long as the user keeps accepting.
                        LoadPedidos();
                    });
                }

            }
        }

        #endregion
    }
}
