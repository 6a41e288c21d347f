using CynoZa.XamarinForms.Services;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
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
        public static GmsPlace Instance { get; } = new GmsPlace();

        public async Task<List<GmsPlacePrediction>> GetPredictions(string input) =>
            (await Get("place/autocomplete/json?input=" + Uri.EscapeDataString(input)))["predictions"]
            .Select(p => new GmsPlacePrediction { Description = (string)p["description"], PlaceId = (string)p["place_id"] }).ToList();

        public async Task<GmsDetailsResult> GetDetails(string placeId)
        {
            var json = await Get("place/details/json?placeid=" + Uri.EscapeDataString(placeId));
            var r = json["result"];
            return new GmsDetailsResult { Status = (string)json["status"], Item = new GmsDetailsResultItem { Name = (string)r["name"],
                Geometry = new GmsGeometry { Location = new GmsLocation { Latitude = (double)r["geometry"]["location"]["lat"], Longitude = (double)r["geometry"]["location"]["lng"] } } } };
        }

        public async Task<Geocoding> GetDistancePosition(CoffeeShop origen, CoffeeShop destino) => await new Deliverys().GetDistance(origen, destino);

        private async Task<JObject> Get(string ruta) => JObject.Parse(await new RestClient<string>().GetAsyncString(RouteServices.UrlGoogleMaps + ruta + "&key=" + AppConfig.ApiGeocoding));
    }
}
