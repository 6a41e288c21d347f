// Stand-in for the Xamarin.Forms.Maps package (not served here): only the types the app names (Position, Map, Pin).
namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class Map : View { }

    public class Pin { }
}
