/*
 * Shows a popup map where the user picks an origin or destination address and saves it. The
 * constructor centres the map on the given place, reads a style from an embedded JSON resource and
 * sets the titles for the direction type. Each time the camera stops moving after setup, the map
 * centre is reverse-geocoded into the shared location object. Accepting validates the label and
 * address, sends them with the current user's ids to the service, and passes the saved address
 * with its new id back through the communicator.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MenuPrincipal.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_MapaGPS : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Starts false so the first call to Handle_CameraIdled only sets it to true; after that,
        /// camera-idle calls geocode the map centre.
        /// </summary>
        private bool CargaInicial = false;
        public Assistant.Comunicator.IGeneric IComunicador;
        private ViewModel.Delivery.ContentPages.CoffeeShop ubicacion;
        public Assistant.Enum.PlaceDirection TipoDireccion;
        public PP_MapaGPS(ViewModel.Delivery.ContentPages.CoffeeShop parameter, Assistant.Enum.PlaceDirection Direccion, Assistant.Comunicator.IGeneric comunicator)
        {
            InitializeComponent();
            TipoDireccion = Direccion;
            MyMaps.MoveToRegion(MapSpan.FromCenterAndRadius(
                new Position(parameter.Latitude, parameter.Longitude), Distance.FromMeters(500)), true);

            // CargaInicial is still false here, so this call only sets it to true and awaits
            // nothing, without reading ubicacion, which is not assigned yet.
            Handle_CameraIdled(null, null);

            ubicacion = parameter;
            IComunicador = comunicator;
            lblDireccion.Text = ubicacion.Description;
            // Any value other than PlaceStart gets the destination title and heading.
            if (Direccion == Assistant.Enum.PlaceDirection.PlaceStart)
            {
                this.Title = "Dirección Origen";
                lblDetalleDireccion.Text = "DETALLES DE LA DIRECCIÓN DE ORIGEN";
            }
            else
            {
                this.Title = "Dirección Destino";
                lblDetalleDireccion.Text = "DETALLES DE LA DIRECCIÓN DE DESTINO";
            }
            txtDptoOficinaPiso.Text = "";
            txtNombreEtiqueta.Text = "";
            txtNombreNegocioEdificio.Text = "";
            AddMapStyle();
        }
        void AddMapStyle()
        {

            string jsonMapStyle;
            var assembly = typeof(App).GetTypeInfo().Assembly;
            // The style must be embedded under this exact name; a missing resource gives a null
            // stream, which the StreamReader constructor rejects by throwing.
            System.IO.Stream stream = assembly.GetManifestResourceStream("Zenlano.MapStyle.json");
            using (var reader = new System.IO.StreamReader(stream))
            {
                jsonMapStyle = reader.ReadToEnd();
            }
            MyMaps.MapStyle = MapStyle.FromJson(jsonMapStyle);
        }

        /// <summary>
        /// Sends the address only when ValidaCampos returns an empty string; otherwise the joined
        /// validation messages are shown and nothing is sent.
        /// </summary>
        private async void Btn_Aceptar(object sender, EventArgs e)
        {
            string ErrorMessage = ValidaCampos();
            if (ErrorMessage.Length > 0)
                await DisplayAlert("Alerta", ErrorMessage, "Ok");
            else
            {
                XF.Material.Forms.UI.Dialogs.IMaterialDialog materialDialog = XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance;
                XF.Material.Forms.UI.Dialogs.IMaterialModalPage loadingDialog = await materialDialog.LoadingDialogAsync(message: "Cargando..", new XF.Material.Forms.UI.Dialogs.Configurations.MaterialLoadingDialogConfiguration { TintColor = (Color)Application.Current.Resources["ColorPrimary"] });
                try
                {
                    Model.ESE_DireccionCliente parameter = new Model.ESE_DireccionCliente
                    {
                        Direccion = ubicacion.Description,
                        Latitud = ubicacion.Latitude,
                        Longitud = ubicacion.Longitude,
                        IdClienteApp = App.User.NumRel,
                        DptoOficinaPiso = txtDptoOficinaPiso.Text,
                        NombreNegocioEdificio = txtNombreNegocioEdificio.Text,
                        EtiquetaDireccion = txtNombreEtiqueta.Text,
                        CodUsuario = App.User.CodUsuario,
                    };
                    Model.eTransaccion ResultService = await new Services.Home().SetUbicacionClienteApp(parameter);
                    if (ResultService != null)
                    {
                        // A ParameterId of 0 means the service did not save the address, so its
                        // own message is shown instead of closing the popup.
                        if (ResultService.ParameterId == 0)
                        {
                            await loadingDialog.DismissAsync();
                            await CynoZa.XamarinForms.Controls.Dialog.DisplayAlert(Configuration.Mensajes.AppTitle, ResultService.Mensaje, CynoZa.XamarinForms.Enum.TypeButton.Ok);
                            return;
                        }
                        parameter.IdDireccion = ResultService.ParameterId;
                        // The new id is copied onto the request object before it is passed back,
                        // so the receiver gets the saved address with its id, tagged with the
                        // UbicacionEntrega event.
                        IComunicador.RefreshData(parameter, (int)Assistant.Enum.Event.UbicacionEntrega);
                        await PopupNavigation.Instance.PopAllAsync();
                        return;
                    }
                    // A null result only closes the loading dialog and leaves the popup open with
                    // no message.
                    await loadingDialog.DismissAsync();
                }
                catch (Exception ex)
                {
                    await loadingDialog.DismissAsync();
                    try
                    {
                        // If the exception cannot be cast to this type, the cast throws and the
                        // inner catch shows the generic message for code 0.
                        CynoZa.XamarinForms.Model.EMessageWebServices EMessageWebServices = (CynoZa.XamarinForms.Model.EMessageWebServices)ex;
                        await CynoZa.XamarinForms.Controls.Dialog.DisplayAlert(Configuration.Mensajes.AppTitle, Configuration.Mensajes.ErrorException(EMessageWebServices.Codigo), CynoZa.XamarinForms.Enum.TypeButton.Ok);
                    }
                    catch (Exception)
                    {
                        await CynoZa.XamarinForms.Controls.Dialog.DisplayAlert(Configuration.Mensajes.AppTitle, Configuration.Mensajes.ErrorException(0), CynoZa.XamarinForms.Enum.TypeButton.Ok);
                    }
                }
            }
        }

        private async void Handle_CameraIdled(object sender, CameraIdledEventArgs e)
        {
            try
            {
                if (CargaInicial)
                {
                    Position centroMapa = MyMaps.CameraPosition.Target;
                    IEnumerable<Placemark> Placemarks = await Geocoding.GetPlacemarksAsync(centroMapa.Latitude, centroMapa.Longitude);
                    Placemark placemark = Placemarks?.FirstOrDefault();


                    if (placemark != null)
                    {
                        // For example, a street, number, city and country give a label of the form
                        // "Street Number,City,Country". A missing part leaves an empty space
                        // between the separators.
                        lblDireccion.Text = placemark.Thoroughfare + " " + placemark.FeatureName + "," + placemark.Locality + "," + placemark.CountryName;
                        ubicacion.Latitude = centroMapa.Latitude;
                        ubicacion.Longitude = centroMapa.Longitude;
                        // Only a found placemark updates the coordinates and description; with no
                        // placemark, or if geocoding throws, the previous location stays in place.
                        ubicacion.Description = lblDireccion.Text;
                    }
                }
                else
                {
                    CargaInicial = true;
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDisappearing()
        {
            // Clears the communicator reference so the popup stops holding on to its caller once
            // it is no longer shown.
            IComunicador = null;
            base.OnDisappearing();
        }

        /// <summary>
        /// Returns "" when valid. When both checks fail, the two messages are joined by a newline;
        /// when only the label is missing, the result starts with "\n".
        /// </summary>
        private string ValidaCampos()
        {
            string Error = "";
            if (String.IsNullOrEmpty(ubicacion.Description))
                Error = "Tiene que seleccionar una ubicacion en el mapa";
            if (String.IsNullOrEmpty(txtNombreEtiqueta.Text))
                Error += "\nIngrese nombre de etiqueta.";
            return Error;
        }

        private async void closeModal(object sender, EventArgs e)
        {
            // Removes only this popup, whereas a successful save pops every open popup.
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }

}
