using System;
using System.Globalization;
using Xamarin.Forms;

namespace Zenlano.Assistant.Converters
{
    /// <summary>Base de los convertidores de la app: solo de ida (la vuelta deja el origen como está).</summary>
    public abstract class Convertidor : IValueConverter
    {
        protected abstract object Convertir(object valor);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Convertir(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;

        protected static Color ColorPrimario => (Color)Application.Current.Resources["ColorPrimary"];
    }

    /// <summary>Cantidad mayor que cero.</summary>
    public class NumberToBool : Convertidor
    {
        protected override object Convertir(object valor) => System.Convert.ToDouble(valor ?? 0) > 0;
    }

    /// <summary>Negación de un bool.</summary>
    public class ConverterToBool : Convertidor
    {
        protected override object Convertir(object valor) => !(valor as bool? ?? false);
    }

    /// <summary>Tipo de pedido "1" (compra de productos): se muestra la anulación.</summary>
    public class ConverterTipoPedido : Convertidor
    {
        protected override object Convertir(object valor) => valor as string == "1";
    }

    /// <summary>IdEstado que se puede anular (1, 3 y 8, como VM_ListadoPedidos.CCancelarPedido).</summary>
    public class ValidaEstadoPedidoCancel : Convertidor
    {
        protected override object Convertir(object valor) => valor is int estado && (estado == 1 || estado == 3 || estado == 8);
    }

    /// <summary>Imagen del tipo de pedido: compra ("1") o encomienda en moto.</summary>
    public class ConvertToImgMoto_Compra : Convertidor
    {
        protected override object Convertir(object valor) => ImageSource.FromFile(valor as string == "1" ? "compra.png" : "motorizado.png");
    }

    /// <summary>Color en hexadecimal.</summary>
    public class ConvertToColor : Convertidor
    {
        protected override object Convertir(object valor) => string.IsNullOrEmpty(valor as string) ? Color.Default : Color.FromHex((string)valor);
    }

    /// <summary>Subrayado del día elegido.</summary>
    public class ConvertToColorSelectedStep : Convertidor
    {
        protected override object Convertir(object valor) => valor as bool? == true ? ColorPrimario : Color.Transparent;
    }

    /// <summary>Texto del día elegido.</summary>
    public class ConvertTextColorSelectedStep : Convertidor
    {
        protected override object Convertir(object valor) => valor as bool? == true ? ColorPrimario : Color.Gray;
    }
}
