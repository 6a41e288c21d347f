/*
 * Delivery service calls. Each method creates a RestClient typed to the response and passes the
 * request object to a route from RouteServices. The methods that also pass BaseUrlZenlanoApi use
 * the Route overloads. GetDistance instead builds a Google Directions URL from two points and
 * deserializes the JSON into Geocoding.
 */
using CynoZa.XamarinForms.Services;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Model.Culqi;
using Zenlano.Model.Delivery;
using Zenlano.ViewModel.Delivery.ContentPages;

namespace Zenlano.Services
{
    public class Deliverys
    {
        public async Task<ESE_VerificaAsignado> ValidaAsignacionPedido(ESE_VerificaAsignado obj) => await new RestClient<ESE_VerificaAsignado>().StarAsync(RouteServices.ValidaAsignacionPedido, obj);
        /// <summary>
        /// The List variants return every element the route answers with, not a single object.
        /// </summary>
        public async Task<List<ESE_Pedido>> ListMisPedidos(ESE_Pedido obj) => await new RestClient<ESE_Pedido>().StarAsyncList(RouteServices.ListMisPedidos, obj);
        public async Task<List<ENClienteTarjeta>> ListClienteTarjetas(ENClienteTarjeta obj) => await new RestClient<ENClienteTarjeta>().StarAsyncListRoute(RouteServices.BaseUrlZenlanoApi, RouteServices.ListaTarjetaCliente, obj);
        public async Task<ESE_TarifaServicio> GetTarifaServicio(ESE_TarifaServicio obj) => await new RestClient<ESE_TarifaServicio>().StarAsync(RouteServices.GetTarifaServicio, obj);
        public async Task<eTransaccion> SetPedido(ESE_Pedido obj) => await new RestClient<eTransaccion>().StarAsyncRoute(RouteServices.BaseUrlZenlanoApi, RouteServices.SetPedido, obj);
        public async Task<eTransaccion> SetClienteTarjeta(ESE_ClienteTarjeta obj) => await new RestClient<eTransaccion>().StarAsyncRoute(RouteServices.BaseUrlZenlanoApi, RouteServices.SetClienteTarjeta, obj);

        //GOOGLE DIRECTIONS: distancia en metros en routes[0].legs[0].distance.value
        public async Task<Geocoding> GetDistance(CoffeeShop Origen, CoffeeShop Destino) => JsonConvert.DeserializeObject<Geocoding>(await new RestClient<string>().GetAsyncString(
            RouteServices.UrlGoogleMaps + "directions/json?origin=" + LatLng(Origen) + "&destination=" + LatLng(Destino) + "&key=" + AppConfig.ApiDistance));

        /// <summary>
        /// InvariantCulture keeps a dot as the decimal separator. Latitude -12.05 and longitude
        /// -77.04 give "-12.05,-77.04" even under a culture that writes decimal commas.
        /// </summary>
        private static string LatLng(CoffeeShop p) => p.Latitude.ToString(CultureInfo.InvariantCulture) + "," + p.Longitude.ToString(CultureInfo.InvariantCulture);
    }
}
