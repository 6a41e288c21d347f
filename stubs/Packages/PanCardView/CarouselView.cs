// Stand-in for the PanCardView package (not served here): a carousel showing the item at SelectedIndex from its ItemTemplate, with its child views (indicators) on top; no slideshow runs.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace PanCardView
{
    public class CarouselView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselView), propertyChanged: CambioFuente);
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CarouselView)b).Mostrar());
        View _actual;
        DataTemplate _plantilla;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public DataTemplate ItemTemplate { get => _plantilla; set { _plantilla = value; Mostrar(); } }
        public bool IsAutoInteractionRunning { get; set; }
        public bool IsAutoNavigatingAnimationEnabled { get; set; }
        /// <summary>
        /// Only stored: this stub has no pan gesture, while in PanCardView this flag decides
        /// whether the user can swipe between cards.
        /// </summary>
        public bool IsUserInteractionEnabled { get; set; }
        public int SlideShowDuration { get; set; }

        static void CambioFuente(BindableObject b, object viejo, object nuevo)
        {
            var c = (CarouselView)b;
            if (viejo is INotifyCollectionChanged v) v.CollectionChanged -= c.Cambio;
            if (nuevo is INotifyCollectionChanged n) n.CollectionChanged += c.Cambio;
            c.Mostrar();
        }

        void Cambio(object sender, NotifyCollectionChangedEventArgs e) => Mostrar();

        void Mostrar()
        {
            if (_actual != null) Children.Remove(_actual);
            var item = ItemsSource?.Cast<object>().ElementAtOrDefault(SelectedIndex);
            _actual = item == null || ItemTemplate == null ? null : (View)ItemTemplate.CreateContent();
            if (_actual == null) return;
            _actual.BindingContext = item;
            Children.Insert(0, _actual);
        }
    }
}

namespace PanCardView.Controls
{
    public class IndicatorsControl : StackLayout
    {
        public bool IsAutoInteractionRunning { get; set; }
    }
}
