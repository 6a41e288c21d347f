/*
 * Renders order tracking as a horizontally scrolling strip of status steps built from Items, plus
 * a Google map whose pins are rebuilt each time ListPins is set. Changes to Items are caught in
 * OnPropertyChanged, which refills the shared Container and decides whether the right arrow shows.
 * ScrollView_Scrolled then toggles both arrows from the scroll offset. A new ListPins value goes
 * through the static ChangedPosition callback to ChangedLocation, which picks one of three bundled
 * icons for each pin by its Rate and centres the map on the last pin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Zenlano.Model;
using Zenlano.ViewModel.Delivery.ContentPages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MisPedidos.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CV_SeguimientoMapa : ContentView
    {
        /// <summary>
        /// Reused across every rebuild of the status strip, so its children are cleared before new
        /// steps are added.
        /// </summary>
        StackLayout Container = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 2
        };

        /// <summary>
        /// Order matters: ChangedLocation uses index 0 for Rate 1, index 1 for Rate 2 and index 2
        /// for any other Rate.
        /// </summary>
        readonly string[] _bundles = new string[]
        {
            "pin_origen.png",
            "motorizado.png",
            "pin_destino.png"
        };

        /// <summary>
        /// Has no change callback; the rebuild is triggered in OnPropertyChanged by matching this
        /// property's name.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(List<ESE_EstadoPedido>), typeof(CV_SeguimientoMapa), default(List<ESE_EstadoPedido>), BindingMode.OneWay);

        /// <summary>
        /// Unlike Items, changes are handled by the ChangedPosition callback.
        /// </summary>
        public static readonly BindableProperty ListPinsProperty = BindableProperty.Create("ListPins", typeof(List<CoffeeShop>), typeof(CV_SeguimientoMapa), default(List<CoffeeShop>), BindingMode.TwoWay, propertyChanged: ChangedPosition);

        public CV_SeguimientoMapa()
        {
            InitializeComponent();
        }

        public List<ESE_EstadoPedido> Items
        {
            get => ((List<ESE_EstadoPedido>)GetValue(ItemsProperty));
            set => SetValue(ItemsProperty, value);
        }

        public List<CoffeeShop> ListPins
        {
            get => ((List<CoffeeShop>)GetValue(ListPinsProperty));
            set => SetValue(ListPinsProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsProperty.PropertyName)
            {

                // The scroll content is detached while the children are replaced and reattached
                // once the strip is complete.
                ScrollEstados.Content = null;
                Container.Children.Clear();
                // Each status becomes one 90-wide column of date, icon and status label, added
                // left to right in list order.
                foreach (var item in Items)
                {
                    var lblFecha = new Label
                    {
                        Text = item.Fecha,
                        FontSize = 8,
                        HorizontalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        WidthRequest = 70,
                        HeightRequest = 12
                    };
                    // On Android the font is looked up by asset file name plus family name; on
                    // other platforms, by family name alone.
                    var fontFamily = Xamarin.Forms.Device.RuntimePlatform == Device.Android
                                                    ? "fa-solid-900.ttf#Font Awesome 5 Free"
                                                    : "Font Awesome 5 Free";

                    var btnicon = new ImageButton
                    {
                        WidthRequest = 40,
                        HeightRequest = 40,
                        CornerRadius = 20,
                        Padding = 0,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Source = new FontImageSource
                        {
                            Glyph = item.IsTracking == false ? "\uf056": MyIconFont.CircleCheckSample,
                            FontFamily = fontFamily,
                            Color = item.IsTracking == false ? Color.Black : Color.FromHex("#237607")
                        }
                    };
                    var lblEstado = new Label
                    {
                        Text = item.Estado,
                        FontSize = 10,
                        HorizontalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        WidthRequest = 60
                    };
                    var contenedor = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Margin = 0,
                        Padding = 0,
                        WidthRequest = 90,
                        Children =
                        {
                            lblFecha,
                            btnicon,
                            lblEstado
                        }

                    };

                    Container.Children.Add(contenedor);

                }

                ScrollEstados.Content = Container;
                // The right arrow shows only if the content overflows by more than 10 units; for
                // example, content 450 wide in a 360-wide view gives 90, so it shows.
                double diff = ScrollEstados.ContentSize.Width - ScrollEstados.Width;
                arrowRight.Opacity = diff > 10 ? 1 : 0;
            }
        }

        /// <summary>
        /// Each arrow's opacity is checked before it is set, so it is written only when its
        /// visibility actually changes.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            var scroll = sender as ScrollView;
            double width = scroll.ContentSize.Width - scroll.Width;

            // With content 450 and view 360 the scroll limit is 90, so the right arrow hides once
            // ScrollX reaches 80.
            if ((width - 10) <= e.ScrollX && arrowRight.Opacity == 1)
            {
                arrowRight.Opacity = 0;
            }
            else if (!((width - 10) <= e.ScrollX) && arrowRight.Opacity == 0)
            {
                arrowRight.Opacity = 1;
            }

            // The left arrow appears once the view has scrolled at least 10 units from the start.
            if (e.ScrollX >= 10 && arrowLeft.Opacity == 0)
            {
                arrowLeft.Opacity = 1;
            }
            else if (e.ScrollX < 10 && arrowLeft.Opacity == 1)
            {
                arrowLeft.Opacity = 0;
            }
        }

        private static void ChangedPosition(BindableObject bindable, object oldValue, object newValue)
        {
            var myUserControl = bindable as CV_SeguimientoMapa;

            // A null list leaves the pins already on the map untouched.
            if (newValue != null)
            {
                myUserControl.ChangedLocation((List<CoffeeShop>)newValue);
            }
        }

        private void ChangedLocation(List<CoffeeShop> pins)
        {
            // The descriptors are rebuilt from the bundle names on every pin update.
            var bitmapdescriptors = LoadBitmapDescriptors();

            MapSeguimiento.Pins.Clear();
            foreach (var p in pins)
            {
                // This initial pin is always replaced by one of the three branches below.
                Pin pin = new Pin();
                if (p.Rate == 1)
                {
                    pin = new Pin()
                    {
                        Type = PinType.Place,
                        Position = new Position(p.Latitude, p.Longitude),
                        Label = p.Name,
                        Address = p.Description,
                        Icon = bitmapdescriptors[0]
                    };
                }
                else if (p.Rate == 2)
                {

                    pin = new Pin()
                    {
                        Type = PinType.Place,
                        Position = new Position(p.Latitude, p.Longitude),
                        Label = p.Name,
                        Address = p.Description,
                        Icon = bitmapdescriptors[1]
                    };
                }
                else
                {
                    pin = new Pin()
                    {
                        Type = PinType.Place,
                        Position = new Position(p.Latitude, p.Longitude),
                        Label = p.Name,
                        Address = p.Description,
                        Icon = bitmapdescriptors[2]
                    };
                }

                MapSeguimiento.Pins.Add(pin);

            }

            // The camera animates to a one-mile radius around the last pin; an empty list leaves
            // the map's region as it was.
            if (pins.Count() > 0)
            {
                MapSeguimiento.MoveToRegion(MapSpan.FromCenterAndRadius(
                    new Position(pins.LastOrDefault().Latitude,
                                     pins.LastOrDefault().Longitude),
                    Distance.FromMiles(1)), true);
            }
        }

        /// <summary>
        /// Returns one descriptor per bundle name, keeping the order of _bundles that
        /// ChangedLocation relies on.
        /// </summary>
        List<BitmapDescriptor> LoadBitmapDescriptors()
        {
            var list = new List<BitmapDescriptor>();

            list.AddRange(
                _bundles.Select(bundle =>
                            BitmapDescriptorFactory.FromBundle(bundle))
                        .ToList());

            return list;
        }
    }
}
