// Stand-in for the TK.CustomMap package (not served here): the place-search result types the app fills from Google's JSON, and the key setup.
using Newtonsoft.Json;

namespace TK.CustomMap.Api
{
    public interface IPlaceResult
    {
        string Description { get; }
    }

    public class TKNativePlacesApi
    {
        public static TKNativePlacesApi Instance { get; } = new TKNativePlacesApi();
        /// <summary>
        /// Does nothing here, while TK.CustomMap releases its native place-search client on this
        /// call.
        /// </summary>
        public void DisconnectAndRelease() { }
    }
}

namespace TK.CustomMap.Api.Google
{
    public class GmsPlace
    {
        public static string ApiKey { get; private set; }
        public static void Init(string apiKey) => ApiKey = apiKey;
    }

    public class GmsDirection
    {
        public static string ApiKey { get; private set; }
        public static void Init(string apiKey) => ApiKey = apiKey;
    }

    public class GmsPlacePrediction : IPlaceResult
    {
        public string Description { get; set; }
        [JsonProperty("place_id")] public string PlaceId { get; set; }
    }

    public class GmsDetailsResult
    {
        [JsonProperty("result")] public GmsDetailsResultItem Item { get; set; }
    }

    public class GmsDetailsResultItem
    {
        public string Name { get; set; }
        public GmsGeometry Geometry { get; set; }
    }

    public class GmsGeometry
    {
        public GmsLocation Location { get; set; }
    }

    public class GmsLocation
    {
        [JsonProperty("lat")] public double Latitude { get; set; }
        [JsonProperty("lng")] public double Longitude { get; set; }
    }
}
