using Xamarin.Forms;

namespace Zenlano.Assistant.Controls
{
    /// <summary>Picker con Image: la flecha que dibuja el renderer de la plataforma.</summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker));

        public string Image { get => (string)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
    }
}
