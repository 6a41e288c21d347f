/*
 * Builds a counter made of a minus button, a label and a plus button in a stack. The stack's
 * orientation, the label's text and the colors are all bound to the control's own properties. Each
 * button sends a fixed step of -1 or +1 to Cambiar. Cambiar clamps the new value to the range and
 * writes Value only if the value changed. Only then does it run ChangedCommand.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zenlano.Assistant.Controls
{
    /// <summary>Botones - y + que cambian Value dentro de [Minimun, Maximun] y ejecutan ChangedCommand con el nuevo valor.</summary>
    public class CustomStepper : ContentView
    {
        /// <summary>
        /// TwoWay lets a value set by the buttons flow back to the bound view model property.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(int), typeof(CustomStepper), 0, BindingMode.TwoWay);
        public static readonly BindableProperty MinimunProperty = BindableProperty.Create(nameof(Minimun), typeof(int), typeof(CustomStepper), 0);
        /// <summary>
        /// The default of int.MaxValue leaves the counter with no practical upper limit unless
        /// Maximun is set.
        /// </summary>
        public static readonly BindableProperty MaximunProperty = BindableProperty.Create(nameof(Maximun), typeof(int), typeof(CustomStepper), int.MaxValue);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(CustomStepper), Color.Black);
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(CustomStepper), StackOrientation.Horizontal);
        public static readonly BindableProperty ChangedCommandProperty = BindableProperty.Create(nameof(ChangedCommand), typeof(ICommand), typeof(CustomStepper));

        public CustomStepper()
        {
            var valor = new Label { VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, FontSize = 18 };
            // The bindings use source: this, so the inner views follow the control's properties
            // whatever BindingContext they inherit.
            valor.SetBinding(Label.TextProperty, new Binding(nameof(Value), source: this));
            valor.SetBinding(Label.TextColorProperty, new Binding(nameof(Color), source: this));
            var pila = new StackLayout { Children = { Boton("-", -1), valor, Boton("+", 1) } };
            pila.SetBinding(StackLayout.OrientationProperty, new Binding(nameof(Orientation), source: this));
            Content = pila;
        }

        public int Value { get => (int)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public int Minimun { get => (int)GetValue(MinimunProperty); set => SetValue(MinimunProperty, value); }
        public int Maximun { get => (int)GetValue(MaximunProperty); set => SetValue(MaximunProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public ICommand ChangedCommand { get => (ICommand)GetValue(ChangedCommandProperty); set => SetValue(ChangedCommandProperty, value); }

        Button Boton(string texto, int paso)
        {
            // Each button's Command captures its own step, so the same Cambiar serves both
            // directions.
            var boton = new Button { Text = texto, FontSize = 20, WidthRequest = 40, Padding = 0, BackgroundColor = Color.Transparent, Command = new Command(() => Cambiar(paso)) };
            boton.SetBinding(Button.TextColorProperty, new Binding(nameof(Color), source: this));
            return boton;
        }

        void Cambiar(int paso)
        {
            // The upper bound is applied first and the lower bound last, so if Minimun is greater
            // than Maximun the result is Minimun. For example, with Value 5, Min 0 and Max 5,
            // pressing + gives Min(5,6)=5 and then Max(0,5)=5.
            int nuevo = Math.Max(Minimun, Math.Min(Maximun, Value + paso));
            // When clamping leaves the value unchanged, as at a limit, the command is skipped, so
            // no change is reported at the edges.
            if (nuevo == Value) return;
            Value = nuevo;
            // The command receives the new value, read back after the assignment.
            ChangedCommand?.Execute(Value);
        }
    }
}
