// Stand-in for the Xamarin.Forms.GoogleMaps package (not served here): a map View holding its pins, lines, style and camera; only the members the app calls.
using System;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Only Street is defined here, while the library's MapType also has Satellite, Hybrid, Terrain
    /// and None.
    /// </summary>
    public enum MapType { Street }

    /// <summary>
    /// Only Place is defined here, while the library's PinType also has Generic, SavedPin and
    /// SearchResult.
    /// </summary>
    public enum PinType { Place }

    public struct Position
    {
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        Distance(double meters) => Meters = meters;
        public double Meters { get; }
        public static Distance FromMeters(double meters) => new Distance(meters);
        public static Distance FromMiles(double miles) => new Distance(miles * 1609.344);
    }

    public sealed class MapSpan
    {
        MapSpan(Position center, Distance radius) { Center = center; Radius = radius; }
        public Position Center { get; }
        public Distance Radius { get; }
        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }

    /// <summary>
    /// Carries only the target, while the library's camera position also holds zoom, bearing and
    /// tilt.
    /// </summary>
    public sealed class CameraPosition
    {
        public CameraPosition(Position target) => Target = target;
        public Position Target { get; }
    }

    public sealed class CameraIdledEventArgs : EventArgs { }

    public sealed class MapStyle
    {
        MapStyle(string json) => JsonStyle = json;
        public string JsonStyle { get; }
        public static MapStyle FromJson(string json) => new MapStyle(json);
    }

    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(string bundleName) => BundleName = bundleName;
        public string BundleName { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor(bundleName);
    }

    public class Pin
    {
        public PinType Type { get; set; }
        public Position Position { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
        public BitmapDescriptor Icon { get; set; }
    }

    public class Polyline
    {
        public ObservableCollection<Position> Positions { get; } = new ObservableCollection<Position>();
        public bool IsClickable { get; set; }
        public Color StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public object Tag { get; set; }
    }

    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map));
        public static readonly BindableProperty IsShowingUserProperty = BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map));
        public static readonly BindableProperty IsTrafficEnabledProperty = BindableProperty.Create(nameof(IsTrafficEnabled), typeof(bool), typeof(Map));

        public MapType MapType { get => (MapType)GetValue(MapTypeProperty); set => SetValue(MapTypeProperty, value); }
        public bool IsShowingUser { get => (bool)GetValue(IsShowingUserProperty); set => SetValue(IsShowingUserProperty, value); }
        public bool IsTrafficEnabled { get => (bool)GetValue(IsTrafficEnabledProperty); set => SetValue(IsTrafficEnabledProperty, value); }
        public MapStyle MapStyle { get; set; }
        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();
        public ObservableCollection<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();
        public MapSpan VisibleRegion { get; private set; }
        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new Position());

        public event EventHandler<CameraIdledEventArgs> CameraIdled;

        // Like the platform map, the camera settles after the call returns, then CameraIdled is raised on the UI thread.
        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            VisibleRegion = mapSpan;
            CameraPosition = new CameraPosition(mapSpan.Center);
            Device.BeginInvokeOnMainThread(() => CameraIdled?.Invoke(this, new CameraIdledEventArgs()));
        }
    }
}
