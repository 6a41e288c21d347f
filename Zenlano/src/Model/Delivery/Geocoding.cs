/*
 * Classes shaped like a geocoding and directions response, with lowercase property names.
 * Geocoding is the root: a status, results that carry address components and a geometry location,
 * untyped geocoded_waypoints, and routes. Each route is made of legs that have a distance and
 * steps, and each step holds start and end locations and a polyline points string. Location serves
 * both the geometry and the step endpoints. Unset lists and objects stay null, and unset numbers
 * stay 0.
 */
using System;
using System.Collections.Generic;

namespace Zenlano.Model.Delivery
{
    public class Geocoding
    {
        public string status { get; set; }
        public List<result> results { get; set; }
        public List<Object> geocoded_waypoints { get; set; }
        public List<Routes> routes { get; set; }
    }
    public class result
    {
        public List<Components> address_components { get; set; }
        public Geometry geometry { get; set; }
    }
    public class Components
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public Location location { get; set; }
    }
    public class Geometry
    {
        public Location location { get; set; }
    }
    public class Location
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Routes
    {
        public List<Legs> legs { get; set; }
    }
    public class Legs
    {
        public Distance distance { get; set; }
        public List<Steps> steps { get; set; }
    }
    public class Steps
    {
        public Location end_location { get; set; }
        public Location start_location { get; set; }
        public PolylineRuta polyline { get; set; }
    }
    public class PolylineRuta
    {
        public string points { get; set; }
    }
    public class Distance
    {
        public string text { get; set; }
        public int value { get; set; }
    }
}
