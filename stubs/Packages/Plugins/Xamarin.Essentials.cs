// Stand-in for the Xamarin.Essentials package (its netstandard build throws off a device): in-memory stores, GPS from a setting, geocoding from the server.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly ConcurrentDictionary<string, string> valores = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Values last only as long as the process, while Xamarin.Essentials keeps them in the
        /// platform's preferences store across launches.
        /// </summary>
        public static string Get(string key, string defaultValue) => valores.TryGetValue(key, out var v) ? v : defaultValue;
        public static void Set(string key, string value) => valores[key] = value;
        public static void Remove(string key) => valores.TryRemove(key, out _);
        public static void Clear() => valores.Clear();
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values sit as plain text in memory, while Xamarin.Essentials encrypts them with the
        /// Android KeyStore or iOS Keychain.
        /// </summary>
        static readonly ConcurrentDictionary<string, string> valores = new ConcurrentDictionary<string, string>();
        public static Task<string> GetAsync(string key) => Task.FromResult(valores.TryGetValue(key, out var v) ? v : null);
        public static Task SetAsync(string key, string value) { valores[key] = value; return Task.CompletedTask; }
        public static bool Remove(string key) => valores.TryRemove(key, out _);
        public static void RemoveAll() => valores.Clear();
    }

    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The fix the device gets now; without it, ZENLANO_GPS.</summary>
        public static Location Posicion { get; set; }
        /// <summary>The cached fix: the last one GetLocationAsync got, null until then.</summary>
        public static Location UltimaConocida { get; set; }

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(UltimaConocida);

        public static Task<Location> GetLocationAsync()
        {
            var gps = Environment.GetEnvironmentVariable("ZENLANO_GPS")?.Split(',');
            // A ZENLANO_GPS part that is not an invariant-culture number makes double.Parse throw
            // FormatException. Without a fix the answer is null, and none of the permission or
            // disabled-service exceptions Xamarin.Essentials can raise are thrown here.
            var fix = Posicion ?? (gps?.Length == 2 ? new Location(double.Parse(gps[0], CultureInfo.InvariantCulture), double.Parse(gps[1], CultureInfo.InvariantCulture)) : null);
            UltimaConocida = fix ?? UltimaConocida;
            return Task.FromResult(fix);
        }
    }

    public class Placemark
    {
        public string Thoroughfare { get; set; }
        public string FeatureName { get; set; }
        public string Locality { get; set; }
        public string CountryName { get; set; }
    }

    public static class Geocoding
    {
        public static string UrlBase { get; set; } = Environment.GetEnvironmentVariable("ZENLANO_SERVER") ?? "http://127.0.0.1:6680/";
        static readonly HttpClient http = new HttpClient();

        public static async Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            var respuesta = JObject.Parse(await http.GetStringAsync(UrlBase + "maps/api/geocode/json?latlng="
                + latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture)));
            return (respuesta["results"] ?? new JArray()).Select(r =>
            {
                var c = r["address_components"] as JArray;
                var p = ((string)r["formatted_address"] ?? "").Split(',').Select(x => x.Trim()).ToArray();
                string Comp(string tipo) => (string)c.FirstOrDefault(x => x["types"]?.Any(t => (string)t == tipo) == true)?["long_name"];
                if (c == null || c.Count == 0)
                    return new Placemark { Thoroughfare = p[0], Locality = p.Length > 2 ? p[p.Length - 2] : null, CountryName = p.Length > 1 ? p[p.Length - 1] : null };
                return new Placemark { Thoroughfare = Comp("route"), FeatureName = Comp("street_number"), Locality = Comp("locality"), CountryName = Comp("country") };
            }).ToList();
        }
    }

    public class FeatureNotSupportedException : Exception { }
    public class FeatureNotEnabledException : Exception { }
    public class PermissionException : Exception { }
}
