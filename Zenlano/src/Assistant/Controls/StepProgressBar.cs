/*
 * Draws a horizontal row of numbered step buttons joined by two-pixel lines. Any change to Steps,
 * StepSelected, StepColor or IsCircle calls Dibujar. Dibujar throws away every child and rebuilds
 * the row. StepCanTouch is only stored and does not trigger a redraw.
 */
using Xamarin.Forms;

namespace Zenlano.Assistant.Controls
{
    /// <summary>Pasos numerados 1..Steps unidos por una línea; los pasos hasta StepSelected van rellenos con StepColor.</summary>
    public class StepProgressBar : StackLayout
    {
        public static readonly BindableProperty StepsProperty = BindableProperty.Create(nameof(Steps), typeof(int), typeof(StepProgressBar), 0, propertyChanged: Dibujar);
        /// <summary>
        /// TwoWay lets StepSelected be written back to the bound source.
        /// </summary>
        public static readonly BindableProperty StepSelectedProperty = BindableProperty.Create(nameof(StepSelected), typeof(int), typeof(StepProgressBar), 0, BindingMode.TwoWay, propertyChanged: Dibujar);
        public static readonly BindableProperty StepColorProperty = BindableProperty.Create(nameof(StepColor), typeof(Color), typeof(StepProgressBar), Color.Black, propertyChanged: Dibujar);
        public static readonly BindableProperty IsCircleProperty = BindableProperty.Create(nameof(IsCircle), typeof(bool), typeof(StepProgressBar), false, propertyChanged: Dibujar);
        public static readonly BindableProperty StepCanTouchProperty = BindableProperty.Create(nameof(StepCanTouch), typeof(bool), typeof(StepProgressBar), false);

        public StepProgressBar()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;
        }

        public int Steps { get => (int)GetValue(StepsProperty); set => SetValue(StepsProperty, value); }
        public int StepSelected { get => (int)GetValue(StepSelectedProperty); set => SetValue(StepSelectedProperty, value); }
        public Color StepColor { get => (Color)GetValue(StepColorProperty); set => SetValue(StepColorProperty, value); }
        public bool IsCircle { get => (bool)GetValue(IsCircleProperty); set => SetValue(IsCircleProperty, value); }
        public bool StepCanTouch { get => (bool)GetValue(StepCanTouchProperty); set => SetValue(StepCanTouchProperty, value); }

        static void Dibujar(BindableObject bindable, object anterior, object nuevo)
        {
            var barra = (StepProgressBar)bindable;
            // The children are rebuilt from scratch, so nothing from a previous layout survives.
            // If Steps is 0 or less, the row stays empty.
            barra.Children.Clear();
            for (int i = 1; i <= barra.Steps; i++)
            {
                // For example, with Steps 3 and StepSelected 2, steps 1 and 2 are filled with
                // StepColor. Step 3 is white with StepColor text.
                bool hecho = i <= barra.StepSelected;
                // A connector line goes before every step except the first, so n steps get n-1
                // lines.
                if (i > 1)
                    barra.Children.Add(new BoxView { Color = barra.StepColor, HeightRequest = 2, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center });
                barra.Children.Add(new Button
                {
                    Text = i.ToString(), WidthRequest = 36, HeightRequest = 36, Padding = 0, CornerRadius = barra.IsCircle ? 18 : 0,
                    BorderWidth = 2, BorderColor = barra.StepColor, BackgroundColor = hecho ? barra.StepColor : Color.White, TextColor = hecho ? Color.White : barra.StepColor
                });
            }
        }
    }
}
