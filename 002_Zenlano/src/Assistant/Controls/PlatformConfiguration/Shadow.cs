using System.Linq;
using Xamarin.Forms;

namespace Zenlano.Assistant.Controls.PlatformConfiguration
{
    /// <summary>Pone o quita el efecto de sombra de texto (lo resuelve la plataforma) cuando IsShadowed cambia en esa plataforma.</summary>
    static class Sombra
    {
        const string Efecto = "Zenlano.LabelShadowEffect";

        public static BindableProperty Crear(System.Type tipo, string plataforma) => BindableProperty.CreateAttached("IsShadowed", typeof(bool), tipo, false,
            propertyChanged: (b, o, n) =>
            {
                if (Device.RuntimePlatform != plataforma) return;
                var efectos = ((Element)b).Effects;
                var actual = efectos.FirstOrDefault(x => x.ResolveId == Efecto);
                if ((bool)n && actual == null) efectos.Add(Effect.Resolve(Efecto));
                else if (!(bool)n && actual != null) efectos.Remove(actual);
            });
    }
}

namespace Zenlano.Assistant.Controls.PlatformConfiguration.Android
{
    public static class Shadow
    {
        public static readonly BindableProperty IsShadowedProperty = Sombra.Crear(typeof(Shadow), Device.Android);
        public static bool GetIsShadowed(BindableObject view) => (bool)view.GetValue(IsShadowedProperty);
        public static void SetIsShadowed(BindableObject view, bool value) => view.SetValue(IsShadowedProperty, value);
    }
}

namespace Zenlano.Assistant.Controls.PlatformConfiguration.iOS
{
    public static class Shadow
    {
        public static readonly BindableProperty IsShadowedProperty = Sombra.Crear(typeof(Shadow), Device.iOS);
        public static bool GetIsShadowed(BindableObject view) => (bool)view.GetValue(IsShadowedProperty);
        public static void SetIsShadowed(BindableObject view, bool value) => view.SetValue(IsShadowedProperty, value);
    }
}
