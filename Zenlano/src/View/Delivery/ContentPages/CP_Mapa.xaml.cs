/*
 * Lets the user pick a delivery origin or destination address on a map. The constructor centers
 * the map on the given CoffeeShop, titles the page from the PlaceDirection, and applies an
 * embedded JSON map style. Each time the camera stops (except the first time), the map center is
 * reverse-geocoded and written back into that same CoffeeShop object. Accepting copies the object
 * and the reference text into AppConfig static fields and pops the page.
 */
using Zenlano.Assistant.Enum;
using Zenlano.Configuration;
using Zenlano.ViewModel.Delivery.ContentPages;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Delivery.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_Mapa : ContentPage
    {
        /// <summary>
        /// The first camera-idle event only sets this flag, so the constructor's starting position
        /// is not reverse-geocoded.
        /// </summary>
        bool CargaInicial;
        /// <summary>
        /// Mutated in place by Handle_CameraIdled, so the caller's object also holds the chosen
        /// coordinates and description.
        /// </summary>
        CoffeeShop ubicacion;
        PlaceDirection TipoDireccion;
        public CP_Mapa(CoffeeShop parameter, PlaceDirection Direccion)
        {
            InitializeComponent();
            TipoDireccion = Direccion;
            MyMaps.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(parameter.Latitude, parameter.Longitude), Distance.FromMeters(80)));
            this.ubicacion = parameter;
            lblDireccion.Text = ubicacion.Description;

            if(Direccion == PlaceDirection.DireccionOrigen)
            {
                Title = "Dirección Origen";
                lblDetalleDireccion.Text = "DETALLES DE LA DIRECCIÓN DE ORIGEN";
            }
            else
            {
                Title = "Dirección Destino";
                lblDetalleDireccion.Text = "DETALLES DE LA DIRECCIÓN DE DESTINO";
            }
            AddMapStyle();
        }

        private void AddMapStyle()
        {
            string strMapStyle;
            var assembly = typeof(App).GetTypeInfo().Assembly;
            // If no resource has this exact name the stream is null, and the StreamReader
            // constructor throws, failing page construction.
            using (Stream styleStream = assembly.GetManifestResourceStream($"Zenlano.MapStyle.json"))
            using (StreamReader reader = new StreamReader(styleStream))
            {
                strMapStyle = reader.ReadToEnd();
            }

            MyMaps.MapStyle = MapStyle.FromJson(strMapStyle);
        }

        async void Btn_Aceptar(object sender, EventArgs e)
        {
            // An empty description means no address has been chosen yet.
            if (string.IsNullOrEmpty(ubicacion.Description))
            {
                await DisplayAlert("Alerta", "Tiene que seleccionar una ubicacion en el mapa", "Ok");
            }
            else
            {
                if (this.TipoDireccion == PlaceDirection.DireccionOrigen)
                {
                    AppConfig.ReferenciaOrigen = this.txtReferencia.Text;
                    AppConfig.DireccionOrigen = this.ubicacion;
                    AppConfig.DireccionOrigenRealizado = true;
                    // The distance flag turns true only when both addresses are confirmed; for
                    // example, confirming origin after destination is already done sets it true.
                    AppConfig.IndicaCalculaDistancia = AppConfig.DireccionDestinoRealizado;
                }
                else
                {
                    AppConfig.ReferenciaDestino = this.txtReferencia.Text;
                    AppConfig.DireccionDestino = this.ubicacion;
                    AppConfig.DireccionDestinoRealizado = true;
                    AppConfig.IndicaCalculaDistancia = AppConfig.DireccionOrigenRealizado;
                }
                await Navigation.PopAsync();
            }
        }

        async void Handle_CameraIdled(object sender, CameraIdledEventArgs e)
        {
            try
            {
                if (CargaInicial)
                {
                    var Centro = MyMaps.CameraPosition.Target;
                    // Any exception from geocoding is swallowed by the empty catch, leaving the
                    // previous address unchanged.
                    var Placemarks = await Xamarin.Essentials.Geocoding.GetPlacemarksAsync(Centro.Latitude, Centro.Longitude);
                    var placemark = Placemarks?.FirstOrDefault();
                    if (placemark != null)
                    {
                        // Builds "street number,locality,country"; null parts concatenate as empty
                        // text.
                        lblDireccion.Text = placemark.Thoroughfare + " " + placemark.FeatureName + "," + placemark.Locality + "," + placemark.CountryName;
                        ubicacion.Latitude = Centro.Latitude;
                        ubicacion.Longitude = Centro.Longitude;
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
    }
}
