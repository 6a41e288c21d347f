/*
 * Tests the order history for one customer. Orders are created straight through the app's service
 * classes against the shared test server, and the list is opened from the side menu. The helpers
 * cover setup (PedidoProducto, Encomienda, AbrirListado) and locate rows and tappable views as the
 * platform builds them (Fila, FilaDe, Tocar, Muestra). Some tests edit ServidorZenlano.Estado
 * directly, to free or move drivers, and then wait for the pages to reflect it. Every test adds
 * new orders to state that persists across the run, so counts are taken from the server instead of
 * being fixed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Host;
using Zenlano.Model;
using Zenlano.Server;
using Zenlano.View.Delivery.PopupPages;
using Zenlano.View.MisPedidos.ContentPages;
using Zenlano.View.MisPedidos.PopupPages;
using Zenlano.ViewModel.MisPedidos.ContentPages;
using Mapa = Xamarin.Forms.GoogleMaps.Map;

namespace Zenlano.Tests
{
    public class PedidosTests
    {
        // Un pedido de productos de luis, como lo envía el checkout (VM_PedidosAgregados.CGuardarPedido).
        private static async Task<int> PedidoProducto()
        {
            // Calls the service directly, with no UI. The test fails with the server's message
            // unless the first result has Status set, and the new order id is returned.
            var r = await new Services.Home().SetPedidoClienteApp(new ESE_RegistroPedido
            {
                Procesar = true,
                CollectionNuevoPedido = new List<ESE_NuevoPedido> { new ESE_NuevoPedido
                {
                    // The money fields agree with each other: 27.4 + 3 shipping = 30.4 total, and
                    // 50 paid − 30.4 = 19.6 change, which the detail test looks for as "S/.19.60".
                    // In the detail string only the first entry has a non-empty quoted last field,
                    // and the detail test expects modifier groups only for the first row.
                    IdCliente = 2, IdMoneda = 1, IdDireccionCliente = 3, DireccionCliente = "Av. Simón Bolívar 1515, Pueblo Libre", CodUsuario = "luis@zenlano.pe",
                    IdTipoPago = 2, ClientePagaCon = 50, PrecioTotal = 27.4, PrecioCostoEnvio = 3, PrecioTotalConEnvio = 30.4, PrecioProducto = 27.4, Vuelto = 19.6,
                    Descripcion = "Pedido desde la app", IdEmpresa = 1, LoMasRapidoPosible = true,
                    ArrayListDet = "{{1,1,18.9,Pollo a la brasa 1/4,\"1,3\"},{2,1,8.5,Chicha morada 1L,\"\"}}"
                } }
            });
            Assert.True(r[0].Status, r[0].Mensaje);
            return r[0].ParameterId;
        }

        // Una encomienda de luis con factura, como la envía VM_SolicitarNuevo.CEnviarPedido; con los motorizados libres, se le asigna uno.
        private static async Task<int> Encomienda()
        {
            // Freeing every driver before saving lets this order get a driver, which the tracking
            // tests then look up by the order id.
            foreach (var c in ServidorZenlano.Estado["Conductores"].AsArray()) c["IdPedido"] = 0;
            // The billing record is created first, because its returned Id_cliente string is
            // parsed into IdClienteFactura on the order.
            var f = await new Services.Perfil().SetDatosFacturaMovil(new ESE_ClienteFactura { IdCliente = 2, tipo_doc = "1", nom_clte = "Luis Ramos SAC", nro_doc = "41234567", correo = "luis@zenlano.pe" });
            // The change again follows from the payment: 20 − 13.86 fare = 6.14.
            var e = await new Services.Deliverys().SetPedido(new ESE_Pedido
            {
                Tipo = "2", IdCliente = 2, IdMoneda = 1, DireccionPartida = "Av. José Larco 101, Miraflores", LatitudOrigen = -12.1211, LongitudOrigen = -77.0297, DescripcionOrigen = "Parque Kennedy",
                DireccionLlegada = "Jr. de la Unión 1000, Cercado de Lima", LatitudLlegada = -12.0516, LongitudLlegada = -77.0345, DescripcionLlegada = "Plaza San Martín",
                DescripcionServicio = "Sobre con documentos", DescripcionClienteReceptor = "Rosa Diaz", TelefonoClienteReceptor = "999888777", ClienteDestino = "Rosa Diaz", TelefonoClienteDestino = "999888777",
                TotalKm = 7.8, Costo = 13.86, IdTipoPago = 2, MontoEfectivo = 20, Vuelto = 6.14, RequiereFactura = true, IdClienteFactura = int.Parse(f.Id_cliente)
            });
            Assert.True(e.Status, e.Mensaje);
            return e.ParameterId;
        }

        // Entra como luis, le registra un pedido de cada tipo y abre "HISTORIAL DE PEDIDO" desde el menú lateral.
        private static async Task<(CP_ListadoPedidos, VM_ListadoPedidos, int, int)> AbrirListado()
        {
            var menu = await Entorno.IniciarSesion("luis@zenlano.pe", "luis12345");
            // Both orders are created after login and before opening the list, so the first load
            // already includes them. The product order is created first.
            int producto = await PedidoProducto(), encomienda = await Encomienda();
            await Anfitrion.EnUI(() =>
            {
                var lista = menu.FindByName<ListView>("ListSub");
                // Selecting the menu item by its abbreviation triggers the navigation to the
                // history page. First throws if the menu lacks it.
                lista.SelectedItem = ((IEnumerable<ESE_MenuApp>)lista.ItemsSource).First(m => m.Abreviatura == "HISTORIAL DE PEDIDO");
            });
            var pagina = await Entorno.Pagina<CP_ListadoPedidos>();
            var vm = (VM_ListadoPedidos)pagina.BindingContext;
            // Waiting for the second-created order, with no popups open, means the load that
            // includes both orders has finished.
            await Anfitrion.Esperar(() => vm.CollectionESE_Pedido.Any(p => p.IdPedido == encomienda) && !PopupNavigation.Instance.PopupStack.Any(), "mis pedidos");
            return (pagina, vm, producto, encomienda);
        }

        /// <summary>
        /// Matches exact text on Labels or MaterialTextFields anywhere in the element's tree. Other
        /// view types are ignored.
        /// </summary>
        private static bool Muestra(Element e, string texto) =>
            Entorno.Todos<Element>(e).Any(x => (x as Label)?.Text == texto || (x as XF.Material.Forms.UI.MaterialTextField)?.Text == texto);

        // La vista de una fila de una lista, como la muestra la plataforma.
        private static Element Fila(Page pagina, int fila) => Anfitrion.EnUI(() => ((ViewCell)Entorno.Celda(Entorno.Todos<ListView>(pagina).Single(), fila)).View);

        /// <summary>
        /// The row number is the order's index in the view model collection. This assumes the list
        /// shows an ungrouped collection in that same order.
        /// </summary>
        private static Element FilaDe(CP_ListadoPedidos pagina, int idPedido) =>
            Fila(pagina, ((VM_ListadoPedidos)pagina.BindingContext).CollectionESE_Pedido.ToList().FindIndex(p => p.IdPedido == idPedido));

        // Toca lo que tocaría el usuario: el botón con ese texto o imagen, o sin él la primera vista con un tap.
        private static Task Tocar(Element raiz, string boton = null) => Anfitrion.EnUI(() =>
        {
            // Collects every View under the root, so both the image button and the text button can
            // be searched.
            var vistas = Entorno.Todos<Element>(raiz).OfType<Xamarin.Forms.View>().ToList();
            // With a name given, it clicks an ImageButton whose file source matches and a Button
            // whose text matches. Either is skipped silently if missing, and nothing else is
            // tapped.
            if (boton != null)
            {
                vistas.OfType<ImageButton>().FirstOrDefault(b => (b.Source as FileImageSource)?.File == boton)?.SendClicked();
                vistas.OfType<Button>().FirstOrDefault(b => b.Text == boton)?.SendClicked();
                return;
            }
            // With no name, it taps the first view that has a tap recognizer, in tree order.
            Entorno.Tocar(raiz);
        });

        [Fact]
        public async Task ListaMisPedidosConSuCantidadYRefresca()
        {
            var (pagina, vm, producto, encomienda) = await AbrirListado();
            // Counts come from the server, because earlier tests in the run have added orders for
            // the same customer.
            int total = ServidorZenlano.Estado["Pedidos"].AsArray().Count(p => (int)p["IdCliente"] == 2);
            Assert.Equal(total + " Registros.", vm.PropertyRowCount);
            // The order of types reflects the collection's order: the courier order ("2") comes
            // before the product order ("1").
            Assert.Equal(new[] { "2", "1" }, vm.CollectionESE_Pedido.Where(p => p.IdPedido == producto || p.IdPedido == encomienda).Select(p => p.Tipo));

            int nuevo = await PedidoProducto();
            // The page's only toolbar item is activated to reload the list. Single fails if the
            // page has more than one.
            await Anfitrion.EnUI(() => ((IMenuItemController)pagina.ToolbarItems.Single()).Activate());
            await Anfitrion.Esperar(() => vm.CollectionESE_Pedido.Any(p => p.IdPedido == nuevo) && !PopupNavigation.Instance.PopupStack.Any(), "lista refrescada");
            // The addition runs before the concatenation: with a total of 5 the expected text is
            // "6 Registros.".
            Assert.Equal(total + 1 + " Registros.", vm.PropertyRowCount);
            Assert.Empty(Anfitrion.Alertas);
        }

        [Fact]
        public async Task CadaPedidoAbreSuDetalleConLoPedido()
        {
            var (listado, _, producto, encomienda) = await AbrirListado();
            await Tocar(FilaDe(listado, producto));
            // The condition waits for the detail page of this specific order, not just any detail
            // page.
            var detalle = await Entorno.Pagina<CP_DetallePedido>(p => ((VM_DetallePedido)p.BindingContext).NuevoPedido.IdPedido == producto);
            var d = (VM_DetallePedido)detalle.BindingContext;
            Assert.Equal(new[] { "Pollo a la brasa 1/4", "Chicha morada 1L" }, d.NuevoPedido.ListArticulo.Select(a => a.Nombre));
            // Opening the payment method shows the cash section, which holds the 19.60 change of
            // the product order.
            await Anfitrion.EnUI(() => d.COpenMetodoPago.Execute(null));
            Assert.True(d.PropertyIsVisiblePagoEfectivo);
            Assert.True(Muestra(detalle, "S/.19.60"));

            await Tocar(Fila(detalle, 0));
            var grupos = await Entorno.Pagina<PP_GrupoModificador>();
            Assert.Equal(new[] { "Acompañamiento", "Cremas" }, grupos.ListGrupoModificadorAgregado.Select(g => g.Descripcion));
            // The modifier popup is removed directly through PopupNavigation, and the test waits
            // for the stack to empty before tapping the next row.
            await Anfitrion.EnUI(() => PopupNavigation.Instance.RemovePageAsync(grupos));
            await Entorno.SinPopups();
            await Tocar(Fila(detalle, 1));
            await Entorno.Alerta("No tiene detalle");

            // seguimiento de un pedido aún sin motorizado: solo el destino, sin conductor
            await Anfitrion.EnUI(() => d.CSeguimientoPedido.Execute(null));
            var seguimiento = await Entorno.Pagina<CP_SeguimientoPedido>();
            var mapa = Entorno.Todos<Element>(seguimiento).OfType<Mapa>().Single();
            // The product order has no driver, so the only expected pin is the destination.
            await Anfitrion.Esperar(() => mapa.Pins.Select(p => p.Label).SequenceEqual(new[] { "Destino" }), "destino del pedido");
            Assert.False(((VM_SeguimientoPedido)seguimiento.BindingContext).PropertyIsVisibleConductor);
            await Anfitrion.EnUI(() => seguimiento.Navigation.PopAsync());
            await Entorno.Pagina<CP_DetallePedido>();

            await Anfitrion.EnUI(() => detalle.Navigation.PopAsync());
            await Entorno.Pagina<CP_ListadoPedidos>();
            await Tocar(FilaDe(listado, encomienda));
            // The courier order opens a different detail page type, but it shares the
            // VM_DetallePedido view model.
            var detalleE = await Entorno.Pagina<CP_DetalleEncomienda>(p => ((VM_DetallePedido)p.BindingContext).NuevoPedido.IdPedido == encomienda);
            d = (VM_DetallePedido)detalleE.BindingContext;
            Assert.True(Muestra(detalleE, "Sobre con documentos"));
            // The billing data arrives after the page opens, so its document type is awaited
            // before checking the shown company name.
            await Anfitrion.Esperar(() => d.DatosFactura.TipoDoc == "DNI" && !PopupNavigation.Instance.PopupStack.Any(), "datos de factura");
            Assert.True(Muestra(detalleE, "Luis Ramos SAC"));
        }

        [Fact]
        public async Task AnularUnPedidoConMotivoYLuegoOtraVez()
        {
            var (listado, vm, producto, _) = await AbrirListado();
            var pedido = ServidorZenlano.Estado["Pedidos"].AsArray().Single(p => (int)p["IdPedido"] == producto);

            // Queues a blank reason as the answer to the prompt. The cancellation must be
            // rejected, and the server order must keep state 1.
            Anfitrion.Respuestas.Enqueue("  ");
            await Tocar(FilaDe(listado, producto), "cancel.png");
            await Entorno.Alerta("Tiene que ingresar un motivo.");
            Assert.Equal(1, (int)pedido["IdEstado"]);

            // A real reason annuls the order. The server keeps it as the reason, and the list
            // shows the order with state 9 and status "Anulado".
            Anfitrion.Respuestas.Enqueue("Ya no lo necesito");
            await Tocar(FilaDe(listado, producto), "cancel.png");
            await Entorno.Alerta("anulado.");
            await Anfitrion.Esperar(() => vm.CollectionESE_Pedido.Any(p => p.IdPedido == producto && p.IdEstado == 9 && p.Estado == "Anulado")
                && !PopupNavigation.Instance.PopupStack.Any(), "pedido anulado en la lista");
            Assert.Equal("Ya no lo necesito", (string)pedido["MotivoCanceladoAnulado"]);
            // After annulling, the cancel button's container is hidden in that row.
            var anular = Entorno.Todos<Element>(FilaDe(listado, producto)).OfType<ImageButton>().Single(b => (b.Source as FileImageSource)?.File == "cancel.png");
            Assert.False(((VisualElement)anular.Parent).IsVisible);

            // The button is hidden, so the command is executed directly on the item. It must
            // report that the order is already annulled.
            await Anfitrion.EnUI(() => vm.CCancelarPedido.Execute(vm.CollectionESE_Pedido.Single(p => p.IdPedido == producto)));
            await Entorno.Alerta("Este pedido ya esta anulado.");
        }

        [Fact]
        public async Task SeguimientoMuestraPinesYConsultaMientrasSeVe()
        {
            var (listado, _, _, encomienda) = await AbrirListado();
            // The test relies on this 1, and on the polling it drives, to see driver movement
            // within the waits below.
            App.User.Tiempo = 1;
            await Tocar(FilaDe(listado, encomienda));
            var detalle = await Entorno.Pagina<CP_DetalleEncomienda>(p => ((VM_DetallePedido)p.BindingContext).NuevoPedido.IdPedido == encomienda);
            // With no name given, this taps the first tappable view on the detail page, which
            // opens tracking.
            await Tocar(detalle);
            var pagina = await Entorno.Pagina<CP_SeguimientoPedido>();
            var s = (VM_SeguimientoPedido)pagina.BindingContext;
            var mapa = Entorno.Todos<Element>(pagina).OfType<Mapa>().Single();
            // Single requires exactly one driver assigned to this order; Encomienda freed them all
            // before saving it.
            var conductor = ServidorZenlano.Estado["Conductores"].AsArray().Single(c => (int)c["IdPedido"] == encomienda);
            await Anfitrion.Esperar(() => mapa.Pins.Count == 3, "origen, destino y motorizado");
            Assert.Equal(new[] { "Origen", "Destino", "Pedido" }, mapa.Pins.Select(p => p.Label));
            Assert.Equal((-12.1211, -12.0516, (double)conductor["LatitudMoto"]), (mapa.Pins[0].Position.Latitude, mapa.Pins[1].Position.Latitude, mapa.Pins[2].Position.Latitude));
            Assert.Equal(new[] { "Registrado", "Asignado" }, s.EstadoPedido.Select(e => e.Estado));
            Assert.True(s.PropertyIsVisibleConductor);

            // Moving the driver on the server must show up as a moved third pin without reopening
            // the page.
            conductor["LatitudMoto"] = -12.08;
            await Anfitrion.Esperar(() => mapa.Pins.Count == 3 && mapa.Pins[2].Position.Latitude == -12.08, "nueva posición del motorizado");

            await Anfitrion.EnUI(() => pagina.Navigation.PopAsync());
            await Entorno.Pagina<CP_DetalleEncomienda>();
            // After leaving the tracking page, a further move must not reach the map within 2.5 s,
            // so its polling has stopped.
            conductor["LatitudMoto"] = -12.07;
            await Task.Delay(2500);
            Assert.Equal(-12.08, mapa.Pins[2].Position.Latitude);
        }

        [Fact]
        public async Task PopupDeSeguimientoConPuntosEstadosYRuta()
        {
            var (listado, vm, _, encomienda) = await AbrirListado();
            // The driver is moved before the refresh, so the list item carries the new position
            // that the popup later uses.
            ServidorZenlano.Estado["Conductores"].AsArray().Single(c => (int)c["IdPedido"] == encomienda)["LatitudMoto"] = -12.0702;
            await Anfitrion.EnUI(() => vm.CRefresh.Execute(null));
            await Anfitrion.Esperar(() => vm.CollectionESE_Pedido.Any(p => p.IdPedido == encomienda && p.LatitudMoto == -12.0702) && !PopupNavigation.Instance.PopupStack.Any(), "posición actual del motorizado");
            var item = vm.CollectionESE_Pedido.Single(p => p.IdPedido == encomienda);
            await Tocar(FilaDe(listado, encomienda), "Seguimiento");
            var popup = await Entorno.Pagina<PP_TrackingPedido>();
            var mapa = popup.FindByName<Mapa>("MyMap");
            // The route arrives asynchronously. Waiting for one polyline, with exactly one popup
            // open, keeps the loading popup from being counted.
            await Anfitrion.Esperar(() => mapa.Polylines.Count == 1 && PopupNavigation.Instance.PopupStack.Count == 1, "ruta");
            Assert.Equal(new[] { "Recojo", "Motorizado", "Entrega" }, mapa.Pins.Select(p => p.Label));
            Assert.Equal(item.LatitudMoto, mapa.Pins[1].Position.Latitude);
            Assert.Equal("Parque Kennedy", popup.FindByName<Label>("lblPuntoInicio").Text);
            Assert.Equal("Plaza San Martín", popup.FindByName<Label>("lblPuntoFinal").Text);
            Assert.Equal(new[] { "Registrado", "Asignado" }, ((IEnumerable<ESE_EstadoPedido>)popup.FindByName<ListView>("listaEstado").ItemsSource).Select(e => e.Estado));
            var ruta = mapa.Polylines[0].Positions;
            // The route runs from the origin to the destination coordinates saved by Encomienda,
            // with intermediate points in between.
            Assert.True(ruta.Count > 2);
            Assert.Equal((-12.1211, -77.0297), (ruta[0].Latitude, ruta[0].Longitude));
            Assert.Equal((-12.0516, -77.0345), (ruta.Last().Latitude, ruta.Last().Longitude));
            Assert.Empty(Anfitrion.Alertas);
        }
    }
}
