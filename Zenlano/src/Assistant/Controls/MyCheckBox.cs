/*
 * Checkbox plus label that toggles when the whole view is tapped. The inner CheckBox only displays
 * IsSelected and SelectedColor and ignores touches. The view's tap recognizer calls Cambiar.
 * Cambiar flips IsSelected, which flows back through TwoWay, and then runs ChangedCommand with
 * ItemsValue.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Zenlano.Assistant.Controls
{
    /// <summary>Casilla con texto: un toque cambia IsSelected y ejecuta ChangedCommand con ItemsValue.</summary>
    public class MyCheckBox : ContentView
    {
        /// <summary>
        /// TwoWay pushes each toggle back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(MyCheckBox), false, BindingMode.TwoWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MyCheckBox));
        public static readonly BindableProperty ItemsValueProperty = BindableProperty.Create(nameof(ItemsValue), typeof(object), typeof(MyCheckBox));
        public static readonly BindableProperty ChangedCommandProperty = BindableProperty.Create(nameof(ChangedCommand), typeof(ICommand), typeof(MyCheckBox));
        public static readonly BindableProperty SelectedColorProperty = BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(MyCheckBox), Color.Default);

        public MyCheckBox()
        {
            // InputTransparent keeps the CheckBox from handling the tap itself. Each toggle
            // therefore goes through Cambiar and also runs the command.
            var casilla = new CheckBox { InputTransparent = true };
            casilla.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(IsSelected), source: this));
            casilla.SetBinding(CheckBox.ColorProperty, new Binding(nameof(SelectedColor), source: this));
            var texto = new Label { VerticalOptions = LayoutOptions.Center };
            texto.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { casilla, texto } };
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(Cambiar) });
        }

        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public object ItemsValue { get => GetValue(ItemsValueProperty); set => SetValue(ItemsValueProperty, value); }
        public ICommand ChangedCommand { get => (ICommand)GetValue(ChangedCommandProperty); set => SetValue(ChangedCommandProperty, value); }
        public Color SelectedColor { get => (Color)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty, value); }

        void Cambiar()
        {
            // A disabled control neither toggles nor runs the command.
            if (!IsEnabled) return;
            IsSelected = !IsSelected;
            // The command gets ItemsValue, not the new state, so a handler that needs the state
            // must read IsSelected from the bound data.
            ChangedCommand?.Execute(ItemsValue);
        }
    }
}
