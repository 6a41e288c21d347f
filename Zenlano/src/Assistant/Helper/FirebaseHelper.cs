/*
 * Reads whole Firebase nodes over REST and turns each child into a T, so callers get lists of
 * advertisements or offers.
 */
using CynoZa.XamarinForms.Services;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zenlano.Configuration;
using Zenlano.Model;

namespace Zenlano.Assistant.Helper
{
    //FIREBASE REST: GET <UrlFirebase><nodo>.json (objeto por push id -> lista)
    public class FirebaseHelper
    {
        public async Task<List<ESE_Publicidad>> GetAllPublicidad() => await GetAll<ESE_Publicidad>("Publicidad");
        public async Task<List<ESE_Publicidad>> GetAllOfertas() => await GetAll<ESE_Publicidad>("Ofertas");

        private async Task<List<T>> GetAll<T>(string nodo)
        {
            var json = JToken.Parse(await new RestClient<T>().GetAsyncString(RouteServices.UrlFirebase + nodo + ".json"));
            // Children are taken from either an object keyed by id or an array. Null children,
            // such as gaps in an array, are skipped before conversion.
            return (json is JObject o ? o.Properties().Select(p => p.Value) : json.Children()).Where(x => x.Type != JTokenType.Null).Select(x => x.ToObject<T>()).ToList();
        }
    }
}
