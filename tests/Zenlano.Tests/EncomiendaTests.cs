/*
 * Drives the courier-request screen the way a user would, then checks the result in the view
 * models and in the shared test server's state. The private helpers chain together. Abrir logs in
 * and opens the request page from the home menu. Direccion fills one address through the search
 * and map pages. Descripcion sets the item description. Every step first waits for the expected
 * page or alert through Entorno and Anfitrion, and runs UI changes on the UI thread. The first
 * test covers the full flow up to driver assignment. The second covers the validations that block
 * a fare or a send.
 */
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Configuration;
using Zenlano.Host;
using Zenlano.Server;
using Zenlano.View.Delivery.ContentPages;
using Zenlano.View.Delivery.PopupPages;
using Zenlano.View.MenuPrincipal.ContentPages;
using Zenlano.View.Perfil.ContentPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using Zenlano.ViewModel.Delivery.PopupPages;
using Zenlano.ViewModel.Perfil.ContentPages;

namespace Zenlano.Tests
{
    public class EncomiendaTests
    {
        /// <summary>
        /// Searches the page's whole element tree and clicks the first Button whose text matches
        /// exactly. First throws if there is none, which fails the test at that step.
        /// </summary>
        private static Task Tocar(Page p, string texto) => Anfitrion.EnUI(() => Entorno.Todos<Button>(p).First(b => b.Text == texto).SendClicked());

        /// <summary>Entra como ana y abre ENCOMIENDA desde el menú del inicio.</summary>
        private static async Task<(CP_SolicitarNuevo, VM_SolicitarNuevo)> Abrir()
        {
            await Entorno.IniciarSesion();
            var home = await Entorno.Pagina<CP_Home>();
            // Executing the menu command before the collection is filled would make First throw.
            // Waiting for an empty popup stack also means any loading popup has already closed.
            await Anfitrion.Esperar(() => home.vm.CollectionESE_Menu.Any() && !PopupNavigation.Instance.PopupStack.Any(), "menús");
            // The menu is chosen by executing the view model's command with the matching item, not
            // by tapping a cell. First throws if the menu has no such entry.
            await Anfitrion.EnUI(() => home.vm.CSelectedMenu.Execute(home.vm.CollectionESE_Menu.First(m => m.Menu == "ENCOMIENDA")));
            var pagina = await Entorno.Pagina<CP_SolicitarNuevo>();
            await Entorno.SinPopups();
            // The view model is taken from the page's BindingContext, so the tests read the same
            // object the page binds to.
            return (pagina, (VM_SolicitarNuevo)pagina.BindingContext);
        }

        /// <summary>Busca el lugar en CP_DirecctionMap, elige la predicción y confirma en CP_Mapa con "Listo".</summary>
        private static async Task Direccion(Command comando, string buscar)
        {
            // Executing the origin or destination command opens the address search page. The same
            // helper serves both, depending on which command is passed in.
            await Anfitrion.EnUI(() => comando.Execute(null));
            var dir = await Entorno.Pagina<CP_DirecctionMap>();
            // Single requires the search page to hold exactly one Entry. Setting its text is what
            // triggers the search for predictions.
            await Anfitrion.EnUI(() => { Entorno.Todos<Entry>(dir).Single().Text = buscar; });
            var lista = Entorno.Todos<ListView>(dir).Single();
            // The prediction list only becomes visible once results arrive, so selecting earlier
            // would find no items.
            await Anfitrion.Esperar(() => lista.IsVisible, "predicciones de " + buscar);
            // Selecting the first prediction moves on to the map page. The last two steps then
            // confirm with "Listo" and wait until the request page is on top again.
            await Anfitrion.EnUI(() => { lista.SelectedItem = lista.ItemsSource.Cast<object>().First(); });
            await Tocar(await Entorno.Pagina<CP_Mapa>(), "Listo");
            await Entorno.Pagina<CP_SolicitarNuevo>();
        }

        /// <summary>
        /// Given no page, it opens the description page through the view model's command. Given a
        /// page that is still open after a rejected text, it reuses that page. It returns the page
        /// so the caller can retry on it.
        /// </summary>
        private static async Task<CP_DescripcionPedido> Descripcion(VM_SolicitarNuevo vm, string texto, CP_DescripcionPedido desc = null)
        {
            if (desc == null) await Anfitrion.EnUI(() => vm.CDescripcion.Execute(null));
            desc = desc ?? await Entorno.Pagina<CP_DescripcionPedido>();
            await Anfitrion.EnUI(() => { desc.FindByName<Editor>("txtDescripcionServicio").Text = texto; });
            await Tocar(desc, "Aceptar");
            return desc;
        }

        /// <summary>
        /// Runs the full request: addresses, fare, description, receiver, cash payment, billing
        /// data and send. It ends with the assigned driver and the order as stored on the server.
        /// </summary>
        [Fact]
        public async Task SolicitarEncomiendaEsperarConductorYVerlaEnMisPedidos()
        {
            var (pagina, vm) = await Abrir();
            // The server is shared by every test in the run. Freeing every driver here lets the
            // send below get one assigned, even if an earlier test took them.
            foreach (var c in ServidorZenlano.Estado["Conductores"].AsArray()) c["IdPedido"] = 0;
            await Direccion(vm.CDireccionOrigen, "Kennedy");
            await Direccion(vm.CDireccionDestino, "San Martín");
            // The fare is computed only after both addresses are set, so the formatted values are
            // read after it turns positive.
            await Anfitrion.Esperar(() => vm.Pedido.CostoTarifa > 0, "tarifa");
            Assert.Equal(("7.7 km", "S/.13.80"), (vm.Pedido.TotalKmText, vm.Pedido.CostoMoneda));

            await Descripcion(vm, "Sobre con documentos");
            await Entorno.Pagina<CP_SolicitarNuevo>();
            await Anfitrion.EnUI(() =>
            {
                pagina.FindByName<Entry>("txtNombreReceptor").Text = "Rosa Diaz";
                pagina.FindByName<Entry>("txtNroDocumentoReceptor").Text = "44556677";
                pagina.FindByName<Entry>("txtTelefonoReceptor").Text = "999888777";
            });

            await Anfitrion.EnUI(() => vm.CPagoEfectivo.Execute(null));
            var efectivo = await Entorno.Pagina<CP_PagoEfectivo>();
            // Three amounts in turn: text that is not a number, an amount below the fare, and
            // finally one that is accepted. Each rejected amount must produce its alert while the
            // payment page stays open.
            await Anfitrion.EnUI(() => { efectivo.FindByName<Entry>("txtMonto").Text = "1.2.3"; });
            await Tocar(efectivo, "LISTO !");
            await Entorno.Alerta("Tiene que ingresar el monto con lo que pagara");
            await Anfitrion.EnUI(() => { efectivo.FindByName<Entry>("txtMonto").Text = "10"; });
            await Tocar(efectivo, "LISTO !");
            await Entorno.Alerta("El monto tiene que ser mayor a S/.13.80");
            await Anfitrion.EnUI(() => { efectivo.FindByName<Entry>("txtMonto").Text = "20"; });
            await Tocar(efectivo, "LISTO !");
            await Entorno.Pagina<CP_SolicitarNuevo>();
            // The change comes from the 20 paid and the 13.80 fare: 20 − 13.80 = 6.20.
            Assert.Contains("vuelto S/.6.20", vm.PropertyPago);
            // otro destino, otra tarifa (S/.6.00): el vuelto se toma de nuevo de lo pagado
            await Direccion(vm.CDireccionDestino, "Larcomar");
            // The amount paid is kept, and the change follows the new fare: 20 − 6.00 = 14.00.
            await Anfitrion.Esperar(() => vm.PropertyPago.Contains("paga con S/.20.00, vuelto S/.14.00"), "vuelto con la nueva tarifa");

            await Anfitrion.EnUI(() => vm.CFactura.Execute(null));
            // The billing view model is taken from the page, and its fields are filled directly
            // rather than through the entries.
            var vf = (VM_ClienteFactura)(await Entorno.Pagina<CP_ClienteFactura>()).BindingContext;
            await Entorno.SinPopups();
            await Anfitrion.EnUI(() =>
            {
                vf.DatosFactura.nom_clte = "Ana Torres EIRL";
                vf.DatosFactura.nro_doc = "20123456789";
                vf.DatosFactura.correo = "ana@zenlano.pe";
                // Last picks the final document type from the loaded catalog, so the result
                // depends on that catalog's order.
                vf.SelectedTipoDocumento = vf.CollectionTipoDocumento.Last();
                vf.CGuardarDatosFacturaMovil.Execute(null);
            });
            await Entorno.Pagina<CP_SolicitarNuevo>();
            // Coming back to the request page is not enough; the flag on the order turns on
            // separately, so the test waits for it.
            await Anfitrion.Esperar(() => vm.Pedido.RequiereFactura, "con factura");
            await Entorno.SinPopups();

            // Sending opens the searching-for-driver popup. Its view model then exposes the
            // assignment state and the driver data.
            await Anfitrion.EnUI(() => vm.CEnviarPedido.Execute(null));
            var popup = await Entorno.Pagina<PP_BusandoConductor>();
            var vb = (VM_BusandoConductor)popup.BindingContext;
            // el servidor asigna el primer conductor libre; la app lo pregunta a los :30 (o al minuto si el reloj salta ese segundo)
            await Anfitrion.Esperar(() => vb.PedidoAceptadoShow, "conductor asignado", 65);
            Assert.Equal(("Carlos Quispe", "45678912", "B7X-123"), (vb.DatosConductorAsignado.NombreConductor, vb.DatosConductorAsignado.DniConductor, vb.DatosConductorAsignado.NumeroPlaca));
            // Reading the time, waiting 1.5 s and reading it again checks that the shown time no
            // longer advances once a driver is assigned.
            string tiempo = vb.Time;
            await Task.Delay(1500);
            Assert.Equal(tiempo, vb.Time);
            await Tocar(popup, "Aceptar");
            await Entorno.SinPopups();

            // The popup keeps the order id as text, so the server's value is compared through
            // ToString. Single fails if there is no match or more than one.
            var p = ServidorZenlano.Estado["Pedidos"].AsArray().Single(x => x["IdPedido"].ToString() == vb.IdPedido);
            // Change is rounded to 2 decimals before comparing, so floating-point noise from the
            // subtraction cannot fail the check. 14.0 is the change for the second destination,
            // not the first.
            Assert.Equal(("2", 1, "Rosa Diaz", "44556677", 20.0, 14.0, true), ((string)p["Tipo"], (int)p["IdCliente"], (string)p["ClienteDestino"], (string)p["NumeroDocReceptor"], (double)p["MontoEfectivo"], System.Math.Round((double)p["Vuelto"], 2), (bool)p["RequiereFactura"]));
            Assert.True((int)p["IdClienteFactura"] > 0);
            // After a successful send the origin address on the request form is empty again.
            Assert.True(string.IsNullOrEmpty(vm.Pedido.DireccionPartida));
        }

        /// <summary>
        /// Checks that without both addresses, or with zero distance, no fare is set and nothing is
        /// sent.
        /// </summary>
        [Fact]
        public async Task SinDestinoOSinDistanciaNoHayTarifaNiEnvio()
        {
            var (pagina, vm) = await Abrir();
            await Direccion(vm.CDireccionOrigen, "Larcomar");
            // StartsWith is used because the stored origin begins with the chosen place and may
            // carry more text after it.
            Assert.StartsWith("Larcomar", vm.Pedido.DireccionPartida);
            await Anfitrion.EnUI(() => vm.CPagoEfectivo.Execute(null));
            // Cash payment before any fare is rejected with the missing-amount message.
            await Entorno.Alerta(Mensajes.NoTieneMontoLiquidacion);
            await Anfitrion.EnUI(() => vm.CEnviarPedido.Execute(null));
            await Entorno.Alerta(Mensajes.NoHaIngresasoDirecciones);

            // A padded two-letter description is too short. The description page must stay open
            // and the shared description setting must stay empty.
            var desc = await Descripcion(vm, " ab ");
            await Entorno.Alerta(Mensajes.CantidadMinimaArticulo);
            Assert.Same(desc, Anfitrion.PaginaActual);
            Assert.Equal("", AppConfig.DescripcionServicio);
            // The retry reuses the page that is still open, so Descripcion does not execute the
            // command a second time.
            await Descripcion(vm, "Llaves de casa", desc);
            await Entorno.Pagina<CP_SolicitarNuevo>();

            // el mismo lugar como destino: distancia 0, el servidor no da tarifa y no se puede enviar
            await Direccion(vm.CDireccionDestino, "Larcomar");
            await Entorno.Alerta("Distancia no válida.");
            await Anfitrion.EnUI(() => vm.CEnviarPedido.Execute(null));
            // The same message was already raised once above. Counting to two proves that this
            // send raised it again, instead of matching the old alert.
            await Anfitrion.Esperar(() => Anfitrion.Alertas.Count(a => a.Contains(Mensajes.NoTieneMontoLiquidacion)) == 2, "sin tarifa");
            // The server may have no order list yet. In that case an empty array stands in, and
            // the check passes only if no order with this description was saved.
            Assert.DoesNotContain(ServidorZenlano.Estado["Pedidos"]?.AsArray() ?? new System.Text.Json.Nodes.JsonArray(), x => (string)x["DescripcionServicio"] == "Llaves de casa");
        }
    }
}
