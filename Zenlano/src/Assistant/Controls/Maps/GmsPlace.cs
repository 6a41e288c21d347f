/*
 * Calls the Google web APIs through RestClient as raw JSON strings. Autocomplete reads only the
 * "predictions" array. Details are deserialized whole. Distance is delegated to
 * Deliverys.GetDistance.
 */
using CynoZa.XamarinForms.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TK.CustomMap.Api.Google;
using Zenlano.Configuration;
using Zenlano.Model.Delivery;
using Zenlano.Services;
using Zenlano.ViewModel.Delivery.ContentPages;

namespace Zenlano.Assistant.Controls.Maps
{
    //GOOGLE PLACES (autocompletado, detalle) y DIRECTIONS por la api web
    public class GmsPlace
    {
        /// <summary>
        /// A single shared instance, used by PlacesAutoComplete.
        /// </summary>
        public static GmsPlace Instance { get; } = new GmsPlace();

        /// <summary>
        /// The input is escaped so spaces and symbols survive in the query string.
        /// </summary>
        public async Task<List<GmsPlacePrediction>> GetPredictions(string input) =>
            JObject.Parse(await Get("place/autocomplete/json?input=" + Uri.EscapeDataString(input)))["predictions"].ToObject<List<GmsPlacePrediction>>();

        public async Task<GmsDetailsResult> GetDetails(string placeId) =>
            JsonConvert.DeserializeObject<GmsDetailsResult>(await Get("place/details/json?placeid=" + Uri.EscapeDataString(placeId)));

        public async Task<Geocoding> GetDistancePosition(CoffeeShop origen, CoffeeShop destino) => await new Deliverys().GetDistance(origen, destino);

        /// <summary>
        /// The key is appended with "&amp;key=", so every route passed in must already contain a
        /// "?" query.
        /// </summary>
        private async Task<string> Get(string ruta) => await new RestClient<string>().GetAsyncString(RouteServices.UrlGoogleMaps + ruta + "&key=" + TK.CustomMap.Api.Google.GmsPlace.ApiKey);
    }
}
