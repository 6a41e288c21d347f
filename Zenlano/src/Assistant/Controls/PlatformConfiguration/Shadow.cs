/*
 * Declares the same attached bool, IsShadowed, default false, in both the Android and iOS
 * namespaces. The code here only stores the value on a view.
 */
using Xamarin.Forms;

namespace Zenlano.Assistant.Controls.PlatformConfiguration.Android
{
    /// <summary>IsShadowed: sombra de texto que dibuja la plataforma.</summary>
    public static class Shadow
    {
        /// <summary>
        /// Because the property is attached, it can be set from XAML on any BindableObject through
        /// the Get/Set pair.
        /// </summary>
        public static readonly BindableProperty IsShadowedProperty = BindableProperty.CreateAttached("IsShadowed", typeof(bool), typeof(Shadow), false);
        public static bool GetIsShadowed(BindableObject view) => (bool)view.GetValue(IsShadowedProperty);
        public static void SetIsShadowed(BindableObject view, bool value) => view.SetValue(IsShadowedProperty, value);
    }
}

namespace Zenlano.Assistant.Controls.PlatformConfiguration.iOS
{
    /// <summary>IsShadowed: sombra de texto que dibuja la plataforma.</summary>
    public static class Shadow
    {
        public static readonly BindableProperty IsShadowedProperty = BindableProperty.CreateAttached("IsShadowed", typeof(bool), typeof(Shadow), false);
        public static bool GetIsShadowed(BindableObject view) => (bool)view.GetValue(IsShadowedProperty);
        public static void SetIsShadowed(BindableObject view, bool value) => view.SetValue(IsShadowedProperty, value);
    }
}
