/*
 * Fetches the Facebook user's id, email, first and last name and picture from the "me" path under
 * RouteServices.UrlFacebookGraph, sending the access token in the query string, and deserializes
 * the reply.
 */
using CynoZa.XamarinForms.Services;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Zenlano.Configuration;
using Zenlano.Model.Facebook;

namespace Zenlano.Services
{
    public class FacebookServices
    {
        public async Task<FacebookProfile> GetFacebookProfileAsync(string accessToken) => JsonConvert.DeserializeObject<FacebookProfile>(await new RestClient<FacebookProfile>().GetAsyncString(
            RouteServices.UrlFacebookGraph + "me?fields=id,email,first_name,last_name,picture&access_token=" + accessToken));
    }
}
