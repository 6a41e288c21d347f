/*
 * Horizontal stack whose children come from BindableLayout. ItemsSource is forwarded to the
 * attached BindableLayout property, and ItemTemplate reads and writes the attached template
 * directly.
 */
using System.Collections;
using Xamarin.Forms;

namespace Zenlano.Assistant.Controls
{
    /// <summary>Fila horizontal: una vista de ItemTemplate por elemento de ItemsSource.</summary>
    public class HorizontalList : StackLayout
    {
        /// <summary>
        /// Handing the source to BindableLayout makes it create one templated child per element.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HorizontalList),
            propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(b, (IEnumerable)n));

        public HorizontalList()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// There is no separate bindable property here; the value lives in BindableLayout's
        /// attached template.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => BindableLayout.GetItemTemplate(this);
            set => BindableLayout.SetItemTemplate(this, value);
        }
    }
}
