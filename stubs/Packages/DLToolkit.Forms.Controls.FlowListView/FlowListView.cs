// Stand-in for the DLToolkit.Forms.Controls.FlowListView package (not served here): a ListView whose rows hold FlowColumnCount items, each built from FlowColumnTemplate.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView), propertyChanged: CambioFuente);
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: (b, o, n) => ((FlowListView)b).Agrupar());

        public static void Init() { }

        public FlowListView() => ItemTemplate = new DataTemplate(() => new Fila(this));

        public IEnumerable FlowItemsSource { get => (IEnumerable)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }
        public int FlowColumnCount { get => (int)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }
        public DataTemplate FlowColumnTemplate { get; set; }

        static void CambioFuente(BindableObject b, object viejo, object nuevo)
        {
            var lista = (FlowListView)b;
            if (viejo is INotifyCollectionChanged v) v.CollectionChanged -= lista.Cambio;
            if (nuevo is INotifyCollectionChanged n) n.CollectionChanged += lista.Cambio;
            lista.Agrupar();
        }

        void Cambio(object sender, NotifyCollectionChangedEventArgs e) => Agrupar();

        // ItemsSource holds the rows: consecutive runs of FlowColumnCount items.
        void Agrupar()
        {
            int columnas = System.Math.Max(1, FlowColumnCount);
            ItemsSource = FlowItemsSource?.Cast<object>().Select((item, i) => (item, i)).GroupBy(t => t.i / columnas, t => t.item).Select(g => g.ToList()).ToList();
        }

        class Fila : ViewCell
        {
            readonly FlowListView _lista;
            public Fila(FlowListView lista) => _lista = lista;

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var grid = new Grid { ColumnSpacing = 0 };
                for (int c = 0; c < _lista.FlowColumnCount; c++) grid.ColumnDefinitions.Add(new ColumnDefinition());
                int col = 0;
                foreach (var item in BindingContext as IEnumerable<object> ?? new object[0])
                {
                    var vista = (View)_lista.FlowColumnTemplate.CreateContent();
                    vista.BindingContext = item;
                    grid.Children.Add(vista, col++, 0);
                }
                View = grid;
            }
        }
    }
}
