/*
 * Address search box with a results list below it. Typing raises TextChanged, which calls Buscar.
 * Buscar fetches predictions from GmsPlace and shows them, keeping only the answer for the latest
 * text. Choosing an item calls Elegir, which hides the list and hands the chosen prediction to
 * PlaceSelectedCommand.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zenlano.Assistant.Controls
{
    public enum PlacesApi { Google }

    /// <summary>Buscador de direcciones: al escribir pide predicciones a GmsPlace; elegir una ejecuta PlaceSelectedCommand con ella.</summary>
    public class PlacesAutoComplete : ContentView
    {
        public static readonly BindableProperty PlaceSelectedCommandProperty = BindableProperty.Create(nameof(PlaceSelectedCommand), typeof(ICommand), typeof(PlacesAutoComplete));

        readonly Image icono = new Image { WidthRequest = 25, HeightRequest = 25 };
        readonly Entry entrada = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
        /// <summary>
        /// The list stays hidden until a search returns at least one prediction.
        /// </summary>
        readonly ListView lista = new ListView { IsVisible = false, ItemTemplate = new DataTemplate(typeof(TextCell)) };

        public PlacesAutoComplete()
        {
            // Each TextCell shows the prediction's Description property.
            lista.ItemTemplate.SetBinding(TextCell.TextProperty, new Binding("Description"));
            entrada.TextChanged += Buscar;
            lista.ItemSelected += Elegir;
            // Focus requested on the control is passed on to the inner Entry.
            FocusChangeRequested += (s, e) => { if (e.Focus) entrada.Focus(); };
            Content = new StackLayout
            {
                Children = { new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0), Children = { icono, entrada } }, lista }
            };
        }

        public PlacesApi ApiToUse { get; set; }
        public string Placeholder { get => entrada.Placeholder; set => entrada.Placeholder = value; }
        public ImageSource ImageIcon { get => icono.Source; set => icono.Source = value; }
        public ICommand PlaceSelectedCommand { get => (ICommand)GetValue(PlaceSelectedCommandProperty); set => SetValue(PlaceSelectedCommandProperty, value); }

        async void Buscar(object sender, TextChangedEventArgs e)
        {
            string texto = e.NewTextValue ?? "";
            // Fewer than three non-space characters hide the list without a request. For example,
            // " ab " trims to "ab", which has length 2.
            if (texto.Trim().Length < 3)
            {
                lista.IsVisible = false;
                return;
            }
            try
            {
                var predicciones = await Maps.GmsPlace.Instance.GetPredictions(texto);
                // Una respuesta de un texto ya cambiado se descarta.
                if (texto != entrada.Text) return;
                lista.ItemsSource = predicciones;
                // A null result or an empty result both leave the list hidden.
                lista.IsVisible = predicciones?.Count > 0;
            }
            catch (Exception)
            {
                // Any failure in the request or parsing just hides the list.
                lista.IsVisible = false;
            }
        }

        void Elegir(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            // Clearing the selection lets the same item be chosen again. It raises ItemSelected
            // again with null, which the check above ignores.
            lista.SelectedItem = null;
            lista.IsVisible = false;
            PlaceSelectedCommand?.Execute(e.SelectedItem);
        }
    }
}
