/*
 * Extends the Xamarin.Forms map with a list of route positions, created empty by the constructor,
 * and a pin list that stays null until assigned.
 */
using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace Zenlano.Model.Delivery
{
    public class CustomMap : Map
    {
        public List<Position> RouteCoordinates { get; set; }
        public List<CustomPin> CustomPins { get; set; }

        public CustomMap()
        {
            RouteCoordinates = new List<Position>();
        }
    }

    public class CustomPin : Pin
    {
        public string Url { get; set; }
    }
}
