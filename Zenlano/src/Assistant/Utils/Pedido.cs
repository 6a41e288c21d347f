/*
 * Builds an order summary from the shopping cart held on App, and charges a card order through the
 * Seguridad service. Each method runs inside a loading dialog that is dismissed on every exit
 * path. ProcesarItemsPedido only reads shared cart and address state. ProcesarPagoPedidoTarjeta
 * turns the service reply into a boolean and shows the reply's message to the user.
 */
using System;
using Zenlano.Model;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;
using Zenlano.Services;
using Zenlano.Configuration;
using Zenlano.Model.Culqi;
using System.Threading.Tasks;

namespace Zenlano.Assistant.Utils
{
    public class Pedido
    {
        public static async Task<ESE_NuevoPedido> ProcesarItemsPedido()
        {
            IMaterialDialog materialDialog = MaterialDialog.Instance;
            var LoadingConfig = new MaterialLoadingDialogConfiguration
            {
                TintColor = (Color)Application.Current.Resources["ColorPrimary"],
            };
            var loadingDialog = await materialDialog.LoadingDialogAsync(message: "Cargando..", configuration: LoadingConfig);
            try
            {
               // This is the fallback returned when the cart is empty: only
               // CantidadPedidosGenerados is set, to an empty string, and the totals and lists
               // keep their defaults.
               ESE_NuevoPedido NuevoPedidoGenerado = new ESE_NuevoPedido { CantidadPedidosGenerados = "" };
                string CantidadPedidos = "";
                ObservableCollection<ESE_Articulo> listArticulos = App.ArticulosAgregadosCarrito;
                if (listArticulos.Count() > 0)
                {
                    // Shipping is charged once per distinct Empresa, compared by that object's
                    // equality, and not once per item.
                    var empresaslist = listArticulos.Select(x => x.Empresa).Distinct();
                    // The multi-order notice is set only when the items come from more than one
                    // company; otherwise it stays empty.
                    if (empresaslist.Count() > 1)
                        CantidadPedidos = "Se generaran " + empresaslist.Count() + " Pedidos.";
                    double CostoEnvio = Math.Round(empresaslist.Sum(x => x.CostoEnvio), 2);
                    // The currency symbol comes from the first item only and is put in front of
                    // every amount.
                    var moneda = listArticulos.FirstOrDefault().Moneda;
                    // Example: company shipping of 5.00 and 3.50 gives 8.50, and items of 20 and
                    // 15 then give 43.50. The invariant #,0.00 format prints 1234.5 as 1,234.50
                    // after the currency prefix.
                    double PrecioTotalPlusEnvio = Math.Round(listArticulos.Sum(x => x.PrecioTotal) + CostoEnvio, 2);
                    // Preparation time is the largest value among the items, not their sum. The
                    // client address is read from App.DireccionOrigen, which must already be set.
                    NuevoPedidoGenerado = new ESE_NuevoPedido
                    {
                        CantidadPedidosGenerados = CantidadPedidos,
                        ListArticulo = listArticulos.ToList(),
                        PrecioTotalConEnvio = PrecioTotalPlusEnvio,
                        PrecioTotalConEnvioMoneda = moneda + PrecioTotalPlusEnvio.ToString("#,0.00", CultureInfo.InvariantCulture),
                        PrecioProducto = listArticulos.Sum(x => x.PrecioTotal),
                        PrecioProductoMoneda = moneda + listArticulos.Sum(x => x.PrecioTotal).ToString("#,0.00", CultureInfo.InvariantCulture),
                        PrecioCostoEnvio = CostoEnvio,
                        CostoEnvioMoneda = moneda + CostoEnvio.ToString("#,0.00", CultureInfo.InvariantCulture),
                        Tiempo = listArticulos.Max(x => x.TiempoPreparacion) + " Min",
                        PrecioTotal = PrecioTotalPlusEnvio,
                        PrecioTotalMoneda = moneda + PrecioTotalPlusEnvio.ToString("#,0.00", CultureInfo.InvariantCulture),
                        IdDireccionCliente = App.DireccionOrigen.IdDireccion,
                        DireccionCliente = App.DireccionOrigen.Direccion,
                        btnGuartdarPedido = moneda + PrecioTotalPlusEnvio.ToString("#,0.00", CultureInfo.InvariantCulture)
                    };
                }
                else
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.NohayProductosAgregados, TypeButton.Only);
                }
                await loadingDialog.DismissAsync();
                return NuevoPedidoGenerado;
            }
            catch (Exception)
            {
                // The dialog is closed before rethrowing so the spinner does not stay on screen;
                // the caller receives the original exception.
                await loadingDialog.DismissAsync();
                throw;
            }
        }

        /// <summary>
        /// Returns the service's Status after showing its Mensaje. A null reply shows a failure
        /// alert and returns false, and exceptions raised while charging are caught and also
        /// reported as false.
        /// </summary>
        public static async Task<bool> ProcesarPagoPedidoTarjeta(ENCobrarPedido parameter)
        {
            IMaterialDialog materialDialog = MaterialDialog.Instance;
            var LoadingConfig = new MaterialLoadingDialogConfiguration
            {
                TintColor = (Color)Application.Current.Resources["ColorPrimary"],
            };
            var loadingDialog = await materialDialog.LoadingDialogAsync(message: "Procesando Pago...", configuration: LoadingConfig);

            try
            {
                eTransaccion resultservices = await new Seguridad().SetCobrarPedido(parameter);
                if (resultservices != null)
                {
                    // The dialog is dismissed first so the spinner does not cover the alert.
                    await loadingDialog.DismissAsync();
                    await Dialog.DisplayAlert(Mensajes.AppTitle, resultservices.Mensaje, TypeButton.Only);
                    return resultservices.Status;
                }
                else
                {
                    await loadingDialog.DismissAsync();
                    await Dialog.DisplayAlert(Mensajes.PagoNoProcesadoTitle, Mensajes.PagoNoProcesadoMessage, TypeButton.Only);
                    return false;
                }
            }
            catch (Exception)
            {
                await loadingDialog.DismissAsync();
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Only);
                return false;
            }
        }
    }
}
