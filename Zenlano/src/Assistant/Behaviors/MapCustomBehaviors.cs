/*
 * Keeps the pins of an attached Google map in step with a bindable list of points. A change to
 * ItemsSource and the moment of attaching both call MostrarPines. MostrarPines rebuilds every pin
 * from scratch and then moves the camera to the last point. The attached map is held in a field,
 * and detaching clears that field.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Zenlano.ViewModel.Delivery.ContentPages;

namespace Zenlano.Assistant.Behaviors
{
    /// <summary>Dibuja en el mapa un pin por punto de ItemsSource (icono según Rate: 1 origen, 2 motorizado, otro destino) y centra en el último.</summary>
    public class MapCustomBehaviors : Behavior<Map>
    {
        /// <summary>
        /// New values are drawn right away. Before the behavior is attached, mapa is null, so
        /// MostrarPines returns and OnAttachedTo draws later.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<CoffeeShop>), typeof(MapCustomBehaviors),
            propertyChanged: (b, o, n) => MostrarPines(((MapCustomBehaviors)b).mapa, (IEnumerable<CoffeeShop>)n));

        /// <summary>
        /// Icons are chosen by index: Rate 1 uses index 0 and Rate 2 uses index 1. Any other Rate,
        /// such as 0 or 3, uses index 2.
        /// </summary>
        static readonly string[] iconos = { "pin_origen.png", "motorizado.png", "pin_destino.png" };
        Map mapa;

        public IEnumerable<CoffeeShop> ItemsSource
        {
            get => (IEnumerable<CoffeeShop>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        protected override void OnAttachedTo(Map bindable)
        {
            base.OnAttachedTo(bindable);
            mapa = bindable;
            MostrarPines(mapa, ItemsSource);
        }

        protected override void OnDetachingFrom(Map bindable)
        {
            mapa = null;
            base.OnDetachingFrom(bindable);
        }

        public static void MostrarPines(Map mapa, IEnumerable<CoffeeShop> puntos)
        {
            if (mapa == null || puntos == null) return;
            // Clearing first means each call replaces the pins instead of adding duplicates.
            mapa.Pins.Clear();
            foreach (var p in puntos)
            {
                mapa.Pins.Add(new Pin
                {
                    Type = PinType.Place,
                    Position = new Position(p.Latitude, p.Longitude),
                    Label = p.Name,
                    Address = p.Description,
                    Icon = BitmapDescriptorFactory.FromBundle(iconos[p.Rate == 1 ? 0 : p.Rate == 2 ? 1 : 2])
                });
            }
            // This enumerates puntos a second time. An empty list keeps the camera where it is,
            // and a non-empty one animates to a one-mile radius around the last point.
            var ultimo = puntos.LastOrDefault();
            if (ultimo != null)
                mapa.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(ultimo.Latitude, ultimo.Longitude), Distance.FromMiles(1)), true);
        }
    }
}
