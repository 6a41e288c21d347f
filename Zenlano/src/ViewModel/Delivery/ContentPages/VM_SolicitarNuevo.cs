/*
 * Backs the courier-request form. The address and payment commands reset their AppConfig done-flag
 * before opening their page, so a step counts only once that flag is set true again. The public
 * DataRefresh fills Pedido and, when IndicaCalculaDistancia is set, asks for the distance and then
 * the tariff. CEnviarPedido checks the form with ValidaEnviarPedido, builds and sends an
 * ESE_Pedido, and on success passes the reply's id to App.MethodAwaitingChofer and calls Clear.
 */
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Model;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;
using Zenlano.Assistant.Enum;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Model.Delivery;
using Zenlano.Services;
using Zenlano.View.Delivery.ContentPages;
using Zenlano.View.Perfil.ContentPages;
using Zenlano.View.Tarjeta.ContentPages;

namespace Zenlano.ViewModel.Delivery.ContentPages
{
    /// <summary>
    /// Courier request: the steps write AppConfig, DataRefresh copies it into Pedido (AppConfig.ESE_PedidoNoti).
    /// </summary>
    public class VM_SolicitarNuevo : QuadatroNotifyPropertyChanged
    {
        // 1 = tarjeta, 2 = efectivo: the page opened last, since MetodoaPagoRealizado serves both.
        private int IdTipoPago;

        /// <summary>
        /// Re-read on every access, so once AppConfig.ESE_PedidoNoti is replaced, as Clear does,
        /// this returns the new object; bound views see it only after a "Pedido" change notice.
        /// </summary>
        public ESE_PedidoNoti Pedido => AppConfig.ESE_PedidoNoti;

        private string _PropertyPago = Mensajes.pago;
        public string PropertyPago
        {
            get { return _PropertyPago; }
            set { _PropertyPago = value; OnPropertyChanged("PropertyPago"); }
        }

        /// <summary>
        /// Each read of this or any other command property builds a new Command. Because the flag
        /// is cleared first, the origin counts as missing until it is set true again, even if one
        /// was chosen before.
        /// </summary>
        public Command CDireccionOrigen => new Command(async () =>
        {
            AppConfig.DireccionOrigenRealizado = false;
            await App.Navigator.PushAsync(new CP_DirecctionMap(PlaceDirection.DireccionOrigen));
        });

        public Command CDireccionDestino => new Command(async () =>
        {
            AppConfig.DireccionDestinoRealizado = false;
            await App.Navigator.PushAsync(new CP_DirecctionMap(PlaceDirection.DireccionDestino));
        });

        public Command CDescripcion => new Command(async () => await PopupNavigation.Instance.PushAsync(new CP_DescripcionPedido(AppConfig.DescripcionServicio, this)));

        public Command CPagoEfectivo => new Command(async () =>
        {
            // CostoTarifa is set only in DataRefresh, from a tariff reply, so a payment cannot be
            // chosen before a tariff exists.
            if (Pedido.CostoTarifa == 0) { await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.NoTieneMontoLiquidacion, TypeButton.Aceptar); return; }
            IdTipoPago = 2;
            // Dropping the flag discards the earlier choice, cash or card, until it is confirmed
            // again.
            AppConfig.MetodoaPagoRealizado = false;
            await App.Navigator.PushAsync(new CP_PagoEfectivo(AppConfig.ESE_PedidoNoti));
        });

        public Command CPagoTarjeta => new Command(async () =>
        {
            if (Pedido.CostoTarifa == 0) { await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.NoTieneMontoLiquidacion, TypeButton.Aceptar); return; }
            IdTipoPago = 1;
            AppConfig.MetodoaPagoRealizado = false;
            await App.Navigator.PushAsync(new CP_MisTarjetas(TypeListTarjeta.SelectedTarjeta));
        });

        public Command CFactura => new Command(async () => await App.Navigator.PushAsync(new CP_ClienteFactura(TipoPageAbre.SolicitarNuevo)));

        public Command CEnviarPedido => new Command(async () =>
        {
            string Valida = ValidaEnviarPedido();
            // Any non-empty text stops here: nothing is sent and no loading dialog opens.
            if (Valida.Length > 0)
            {
                await Dialog.DisplayAlert(Mensajes.AppTitleAdvertencia, Valida, TypeButton.AceptarSimple);
                return;
            }
            // Every later path dismisses this dialog before its alert or the hand-off.
            IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Procesando..", configuration: new MaterialLoadingDialogConfiguration { TintColor = (Color)Application.Current.Resources["ColorPrimary"] });
            try
            {
                // Tipo "2" and IdMoneda 1 are fixed values. Fields of the unused payment type are
                // zeroed: the cash amount and change are sent only with IdTipoPago 2, and the card
                // id only with 1. The references come from AppConfig because DataRefresh does not
                // copy them into Pedido. The receiver's name and phone go out twice, once as
                // receptor and once as destination client.
                ESE_Pedido Solicitud = new ESE_Pedido
                {
                    Tipo = "2",
                    IdCliente = App.User.NumRel,
                    IdMoneda = 1,
                    DireccionPartida = Pedido.DireccionPartida,
                    LatitudOrigen = Pedido.LatitudOrigen,
                    LongitudOrigen = Pedido.LongitudOrigen,
                    DescripcionOrigen = Pedido.DescripcionOrigen,
                    ReferenciaOrigen = AppConfig.ReferenciaOrigen,
                    DireccionLlegada = Pedido.DireccionLlegada,
                    LatitudLlegada = Pedido.LatitudLlegada,
                    LongitudLlegada = Pedido.LongitudLlegada,
                    DescripcionLlegada = Pedido.DescripcionLlegada,
                    ReferenciaDestino = AppConfig.ReferenciaDestino,
                    DescripcionServicio = Pedido.DescripcionServicio,
                    DescripcionClienteReceptor = Pedido.DescripcionClienteReceptor,
                    NumeroDocReceptor = Pedido.NumeroDocReceptor,
                    TelefonoClienteReceptor = Pedido.TelefonoClienteReceptor,
                    ClienteDestino = Pedido.DescripcionClienteReceptor,
                    TelefonoClienteDestino = Pedido.TelefonoClienteReceptor,
                    TotalKm = Pedido.DistanciaKm,
                    TotalKmText = Pedido.TotalKmText,
                    Costo = Pedido.CostoTarifa,
                    SimboloMoneda = Pedido.SimboloMoneda,
                    CostoEnvioMoneda = Pedido.CostoMoneda,
                    IdTipoPago = IdTipoPago,
                    MontoEfectivo = IdTipoPago == 2 ? Pedido.MontoPago : 0,
                    Vuelto = IdTipoPago == 2 ? Pedido.Vuelto : 0,
                    IdClienteTarjeta = IdTipoPago == 1 ? AppConfig.ESE_ClienteTarjeta.IdClienteTarjeta : 0,
                    RequiereFactura = AppConfig.IndicaGeneraFactura,
                    IdClienteFactura = AppConfig.IdClienteFactura
                };
                eTransaccion Resultado = await new Deliverys().SetPedido(Solicitud);
                await loadingDialog.DismissAsync();
                // A null reply and a reply with Status false both fail; only the latter can supply
                // its own Mensaje.
                if (Resultado != null && Resultado.Status)
                {
                    // The form is cleared only after this call returns, so an exception from it
                    // skips Clear and lands in the catch below.
                    await App.MethodAwaitingChofer(Resultado.ParameterId.ToString());
                    Clear();
                }
                else
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Resultado?.Mensaje ?? Mensajes.ErrorException(), TypeButton.AceptarSimple);
                }
            }
            catch (Exception ex)
            {
                await loadingDialog.DismissAsync();
                // Only an EMessageWebServices supplies a code; any other exception shows
                // ErrorException(0).
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException((ex as EMessageWebServices)?.Codigo ?? 0), TypeButton.AceptarSimple);
            }
        });

        /// <summary>
        /// Empty when the request can be sent; otherwise the code's message for the first missing step.
        /// </summary>
        private string ValidaEnviarPedido()
        {
            // The checks run in this order and the first failure wins. Example: with both
            // addresses set, a tariff of 12.50 and the description " abc ", the trimmed length is
            // 3, so CantidadMinimaArticulo is returned; at least 4 characters are needed.
            if (!AppConfig.DireccionOrigenRealizado || !AppConfig.DireccionDestinoRealizado) return Mensajes.NoHaIngresasoDirecciones;
            if (Pedido.CostoTarifa == 0) return Mensajes.NoTieneMontoLiquidacion;
            if (Pedido.DescripcionServicio.Trim().Length <= 3) return Mensajes.CantidadMinimaArticulo;
            if (!AppConfig.MetodoaPagoRealizado) return "Seleccione Tipo de pago.";
            return "";
        }

        /// <summary>
        /// Copies what the steps left in AppConfig into Pedido; once both addresses are set, asks
        /// the distance and the tariff.
        /// </summary>
        public async void DataRefresh()
        {
            Pedido.DireccionPartida = AppConfig.DireccionOrigen.Description;
            Pedido.LatitudOrigen = AppConfig.DireccionOrigen.Latitude;
            Pedido.LongitudOrigen = AppConfig.DireccionOrigen.Longitude;
            Pedido.DescripcionOrigen = AppConfig.DireccionOrigen.Name;
            Pedido.DireccionLlegada = AppConfig.DireccionDestino.Description;
            Pedido.LatitudLlegada = AppConfig.DireccionDestino.Latitude;
            Pedido.LongitudLlegada = AppConfig.DireccionDestino.Longitude;
            Pedido.DescripcionLlegada = AppConfig.DireccionDestino.Name;
            Pedido.DescripcionServicio = AppConfig.DescripcionServicio;
            Pedido.RequiereFactura = AppConfig.IndicaGeneraFactura;
            // Runs before the distance check, so the payment text is refreshed on every call, even
            // when no new tariff is requested.
            MostrarPago();

            // A one-shot flag: it is cleared before the requests, so a failed distance or tariff
            // request is not retried on later refreshes unless the flag is set again.
            if (!AppConfig.IndicaCalculaDistancia) return;
            AppConfig.IndicaCalculaDistancia = false;
            try
            {
                Geocoding ObjDistancia = await new Deliverys().GetDistance(Origen: AppConfig.DireccionOrigen, Destino: AppConfig.DireccionDestino);
                // The status must be exactly "OK"; otherwise, or with no reply, the distance and
                // tariff keep their earlier values.
                if (ObjDistancia == null || !ObjDistancia.status.Equals("OK"))
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.DistanciaNoCalculada, TypeButton.Aceptar);
                    return;
                }
                // Only the first route's first leg is used. Example: a value of 4250 divided by
                // 1000.0 gives 4.25. The text is kept exactly as the reply gives it.
                Pedido.DistanciaKm = ObjDistancia.routes[0].legs[0].distance.value / 1000.0;
                Pedido.TotalKmText = ObjDistancia.routes[0].legs[0].distance.text;
                ESE_TarifaServicio Tarifa = await new Deliverys().GetTarifaServicio(new ESE_TarifaServicio { DistanciaKm = Pedido.DistanciaKm });
                // By this point DistanciaKm and TotalKmText already hold the new values, but on
                // this failure CostoTarifa keeps its earlier one.
                if (Tarifa == null || !Tarifa.Status)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Tarifa?.Mensaje ?? Mensajes.ErrorException(), TypeButton.Aceptar);
                    return;
                }
                Pedido.CostoTarifa = Tarifa.CostoTarifa;
                Pedido.SimboloMoneda = Tarifa.SimboloMoneda;
                Pedido.CostoMoneda = Tarifa.MonedaCosto;
                if (IdTipoPago == 2 && AppConfig.MetodoaPagoRealizado)
                {
                    // A new tariff takes the change again from the cash paid, as CP_PagoEfectivo does;
                    // cash that no longer covers it is asked for again.
                    AppConfig.MetodoaPagoRealizado = Math.Round(Pedido.MontoPago, 2) >= Math.Round(Pedido.CostoTarifa, 2);
                    // Example: with 20.00 paid, a new tariff of 12.50 gives a Vuelto of 7.50 and
                    // the choice stands. A tariff of 25.00 clears the flag, sets Vuelto to 0, and
                    // MostrarPago shows Mensajes.pago again. Rounding applies only to the
                    // comparison; the change itself is not rounded.
                    Pedido.Vuelto = AppConfig.MetodoaPagoRealizado ? Pedido.MontoPago - Pedido.CostoTarifa : 0;
                    MostrarPago();
                }
            }
            catch (Exception ex)
            {
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException((ex as EMessageWebServices)?.Codigo ?? 0), TypeButton.Aceptar);
            }
        }

        /// <summary>
        /// The payment step's text: still to choose, card, or the cash paid and its change.
        /// </summary>
        private void MostrarPago() => PropertyPago = !AppConfig.MetodoaPagoRealizado ? Mensajes.pago
            : IdTipoPago == 1 ? "Tarjeta de crédito"
            : $"Efectivo: paga con {Pedido.SimboloMoneda}{Pedido.MontoPago.ToString("#,0.00", CultureInfo.InvariantCulture)}, vuelto {Pedido.SimboloMoneda}{Pedido.Vuelto.ToString("#,0.00", CultureInfo.InvariantCulture)}";

        /// <summary>
        /// Forgets the whole request: every AppConfig value the steps write, and the form.
        /// </summary>
        public void Clear()
        {
            AppConfig.DescripcionServicio = "";
            AppConfig.ReferenciaOrigen = "";
            AppConfig.ReferenciaDestino = "";
            // New objects rather than null, because DataRefresh reads their Description, Latitude,
            // Longitude and Name with no null check.
            AppConfig.DireccionOrigen = new CoffeeShop();
            AppConfig.DireccionDestino = new CoffeeShop();
            AppConfig.DireccionOrigenRealizado = false;
            AppConfig.DireccionDestinoRealizado = false;
            AppConfig.MetodoaPagoRealizado = false;
            AppConfig.IndicaCalculaDistancia = false;
            AppConfig.IndicaGeneraFactura = false;
            AppConfig.IdClienteFactura = 0;
            AppConfig.ESE_PedidoNoti = new ESE_PedidoNoti();
            AppConfig.ESE_ClienteTarjeta = new ESE_ClienteTarjeta();
            IdTipoPago = 0;
            PropertyPago = Mensajes.pago;
            // Pedido already returns the new instance; this notice makes bound views read it
            // again.
            OnPropertyChanged("Pedido");
        }
    }
}
