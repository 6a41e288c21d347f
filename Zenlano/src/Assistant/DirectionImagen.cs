/*
 * Holds two static image sources built from embedded resource names, created once when the type is
 * first used and then shared by every caller.
 */
using System.Reflection;
using Xamarin.Forms;

namespace Zenlano.Assistant
{
    public class DirectionImagen
    {
        public DirectionImagen()
        {
        }

        public static ImageSource img_ZenlanoLetras = ImageSource.FromResource("Zenlano.Resources.logo_zenlano_app.png", (Assembly)null);
        public static ImageSource img_FotoUsuario = ImageSource.FromResource("Zenlano.Resources.foto_user.png", (Assembly)null);
    }
}
