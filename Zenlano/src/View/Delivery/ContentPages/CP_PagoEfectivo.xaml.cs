/*
 * Collects the cash amount a customer will pay for an order, shows the change while it is typed,
 * and on confirmation records the amount and change and closes the page. The order passed to the
 * constructor supplies the tariff for every comparison, while the results go to
 * AppConfig.ESE_PedidoNoti and AppConfig.MetodoaPagoRealizado. The exact-amount switch fills the
 * amount field with the tariff and locks it.
 */
using Zenlano.Configuration;
using Zenlano.Model.Delivery;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Zenlano.View.Delivery.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_PagoEfectivo : ContentPage
    {
        /// <summary>
        /// Order whose CostoTarifa is the amount due and whose CostoMoneda is its display text.
        /// </summary>
        ESE_PedidoNoti Pedido;
        public CP_PagoEfectivo(ESE_PedidoNoti parameter)
        {
            InitializeComponent();
            Pedido = parameter;
            lblvuelto.Text = 0.0.ToString("#,0.00", CultureInfo.InvariantCulture);
            lblPagoCliente.Text = 0.0.ToString("#,0.00", CultureInfo.InvariantCulture);
            lblCostoEnvio.Text = parameter.CostoMoneda ?? "";
            BolCantidadExacta.Toggled += BolCantidadExacta_Toggled;
        }

        void BolCantidadExacta_Toggled(object sender, ToggledEventArgs e)
        {
            if (BolCantidadExacta.IsToggled)
            {
                // The text is written with the current culture, so MaterialButton_Clicked parses it back with
                // the same decimal separator.
                txtMonto.Text = Math.Round(Pedido.CostoTarifa, 2).ToString();
                txtMonto.IsEnabled = false;
            }
            else
            {
                txtMonto.Text = "";
                txtMonto.IsEnabled = true;
            }
        }

        private void MaterialButton_Clicked(object sender, EventArgs e)
        {
            // Blank or unparsable input is rejected. The alert is not awaited, so the method
            // returns at once and the page stays open.
            if (string.IsNullOrWhiteSpace(txtMonto.Text) || !double.TryParse(txtMonto.Text, out double monto))
            {
                DisplayAlert("ADVERTENCIA", "Tiene que ingresar el monto con lo que pagara", "Aceptar");
                return;
            }

            // Both sides are rounded to cents, so with a tariff of 12.5 an entry of 12.499 counts
            // as 12.50 and is accepted.
            if (Math.Round(monto,2) < Math.Round(Pedido.CostoTarifa,2))
            {
                DisplayAlert("ADVERTENCIA", "El monto tiene que ser mayor a " + Pedido.CostoMoneda, "Aceptar");
                return;
            }
            AppConfig.ESE_PedidoNoti.MontoPago = monto;
            // The change is taken from unrounded values, unlike the display in ChangedMonto. For
            // example, 20 − 12.345 stores 7.655.
            AppConfig.ESE_PedidoNoti.Vuelto = monto - Pedido.CostoTarifa;
            AppConfig.MetodoaPagoRealizado = true;
            Navigation.PopAsync();
        }

        private void ChangedMonto(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Empty text counts as zero. Text that fails to parse throws, and the catch below
                // swallows it, leaving the labels as they were.
                double monto = Convert.ToDouble(string.IsNullOrEmpty(txtMonto.Text.Trim()) ? "0" : txtMonto.Text.Trim());

                // Paying no more than the tariff shows zeros. With a tariff of 12.5 and 20 typed,
                // change shows 7.50 and payment shows 20.00.
                if (monto <= Pedido.CostoTarifa)
                {
                    lblvuelto.Text = 0.0.ToString("#,0.00", CultureInfo.InvariantCulture);
                    lblPagoCliente.Text = 0.0.ToString("#,0.00", CultureInfo.InvariantCulture);
                }
                 else
                {
                    lblvuelto.Text = (Math.Round(monto, 2) - Math.Round(Pedido.CostoTarifa, 2)).ToString("#,0.00", CultureInfo.InvariantCulture);
                    lblPagoCliente.Text = Convert.ToDouble(txtMonto.Text).ToString("#,0.00", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
