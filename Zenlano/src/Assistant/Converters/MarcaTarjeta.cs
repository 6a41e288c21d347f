using System.Linq;
using Xamarin.Forms;

namespace Zenlano.Assistant.Converters
{
    /// <summary>Marca de una tarjeta por los primeros dígitos de su número ("-" y espacios se ignoran); null si no se reconoce.</summary>
    public static class MarcaTarjeta
    {
        public const string Visa = "Visa", MasterCard = "MasterCard", Amex = "Amex", Diners = "Diners", Discover = "Discover", JCB = "JCB";

        public static string Obtener(string numero)
        {
            string digitos = new string((numero ?? "").Where(char.IsDigit).ToArray());
            int Prefijo(int n) => digitos.Length >= n ? int.Parse(digitos.Substring(0, n)) : -1;
            if (Prefijo(1) == 4) return Visa;
            if (Prefijo(2) >= 51 && Prefijo(2) <= 55 || Prefijo(4) >= 2221 && Prefijo(4) <= 2720) return MasterCard;
            if (Prefijo(2) == 34 || Prefijo(2) == 37) return Amex;
            if (Prefijo(2) == 36 || Prefijo(2) == 38 || Prefijo(3) >= 300 && Prefijo(3) <= 305) return Diners;
            if (Prefijo(4) == 6011 || Prefijo(2) == 65 || Prefijo(3) >= 644 && Prefijo(3) <= 649) return Discover;
            if (Prefijo(2) == 35) return JCB;
            return null;
        }
    }

    /// <summary>Un valor por marca, elegido por el número de tarjeta.</summary>
    public abstract class ConvertidorMarca<T> : Convertidor
    {
        public T Amex { get; set; }
        public T Dinners { get; set; }
        public T Discover { get; set; }
        public T JCB { get; set; }
        public T MasterCard { get; set; }
        public T Visa { get; set; }
        public T NotRecognized { get; set; }

        /// <summary>Valor de una marca por su nombre (sin distinguir mayúsculas).</summary>
        public T Elegir(string marca)
        {
            switch (marca?.ToUpperInvariant())
            {
                case "VISA": return Visa;
                case "MASTERCARD": return MasterCard;
                case "AMEX": return Amex;
                case "DINERS": return Dinners;
                case "DISCOVER": return Discover;
                case "JCB": return JCB;
                default: return NotRecognized;
            }
        }

        protected override object Convertir(object valor) => Elegir(MarcaTarjeta.Obtener(valor as string));
    }

    /// <summary>Número de tarjeta -> imagen de su marca.</summary>
    public class CardNumberToImageConverter : ConvertidorMarca<string>
    {
        protected override object Convertir(object valor) => ImageSource.FromFile((string)base.Convertir(valor));
    }

    /// <summary>Número de tarjeta -> color de su marca.</summary>
    public class CardNumberToColorConverter : ConvertidorMarca<Color>
    {
    }

    /// <summary>Nombre de la marca (Marca de la tarjeta guardada) -> imagen, con las imágenes de CardConverter.</summary>
    public class CardNumberToImage : Convertidor
    {
        protected override object Convertir(object valor) =>
            ImageSource.FromFile(((CardNumberToImageConverter)Application.Current.Resources["CardConverter"]).Elegir(valor as string));
    }
}
