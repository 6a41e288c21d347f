using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Host;
using Zenlano.Model;
using Zenlano.Server;
using Zenlano.View.MisPedidos.ContentPages;
using Zenlano.ViewModel.MisPedidos.ContentPages;

namespace Zenlano.Tests
{
    public class PedidosTests
    {
        // Un pedido de productos (como lo envía el checkout) y una encomienda (como la envía CP_SolicitarNuevo), de luis.
        private static async Task<(int producto, int encomienda)> Pedidos()
        {
            var nuevo = new ESE_NuevoPedido
            {
                IdCliente = 2, IdMoneda = 1, IdDireccionCliente = 3, DireccionCliente = "Av. Simón Bolívar 1515, Pueblo Libre", CodUsuario = "luis@zenlano.pe",
                IdTipoPago = 2, ClientePagaCon = 50, PrecioTotal = 27.4, PrecioCostoEnvio = 3, PrecioTotalConEnvio = 30.4, PrecioProducto = 27.4, Vuelto = 19.6,
                Descripcion = "Pedido desde la app", IdEmpresa = 1, LoMasRapidoPosible = true,
                ArrayListDet = "{{1,1,18.9,Pollo a la brasa 1/4,\"1,3\"},{2,1,8.5,Chicha morada 1L,\"\"}}"
            };
            var r = await new Services.Home().SetPedidoClienteApp(new ESE_RegistroPedido { CollectionNuevoPedido = new List<ESE_NuevoPedido> { nuevo }, Procesar = true });
            var f = await new Services.Perfil().SetDatosFacturaMovil(new ESE_ClienteFactura { IdCliente = 2, tipo_doc = "1", nom_clte = "Luis Ramos SAC", nro_doc = "41234567", correo = "luis@zenlano.pe" });
            var e = await new Services.Deliverys().SetPedido(new ESE_Pedido
            {
                RequiereFactura = true, IdClienteFactura = int.Parse(f.Id_cliente),
                Tipo = "2", IdCliente = 2, IdMoneda = 1, DireccionPartida = "Av. José Larco 101, Miraflores", LatitudOrigen = -12.1211, LongitudOrigen = -77.0297, DescripcionOrigen = "Parque Kennedy",
                DireccionLlegada = "Jr. de la Unión 1000, Cercado de Lima", LatitudLlegada = -12.0516, LongitudLlegada = -77.0345, DescripcionLlegada = "Plaza San Martín",
                DescripcionServicio = "Sobre con documentos", DescripcionClienteReceptor = "Rosa Diaz", TelefonoClienteReceptor = "999888777", ClienteDestino = "Rosa Diaz", TelefonoClienteDestino = "999888777",
                TotalKm = 7.8, Costo = 13.86, IdTipoPago = 2, MontoEfectivo = 20, Vuelto = 6.14
            });
            Assert.True(r[0].Status && e.Status, r[0].Mensaje + e.Mensaje);
            return (r[0].ParameterId, e.ParameterId);
        }

        // Entra como luis, le registra sus pedidos y abre "HISTORIAL DE PEDIDO" desde el menú lateral.
        private static async Task<(CP_ListadoPedidos, int, int)> AbrirListado()
        {
            var menu = await Entorno.IniciarSesion("luis@zenlano.pe", "luis12345");
            var (producto, encomienda) = await Pedidos();
            await Anfitrion.EnUI(() =>
            {
                var lista = menu.FindByName<ListView>("ListSub");
                lista.SelectedItem = ((IEnumerable<ESE_MenuApp>)lista.ItemsSource).First(m => m.Abreviatura == "HISTORIAL DE PEDIDO");
            });
            var pagina = await Entorno.Pagina<CP_ListadoPedidos>();
            await Anfitrion.Esperar(() => !PopupNavigation.Instance.PopupStack.Any() && ((VM_ListadoPedidos)pagina.BindingContext).CollectionESE_Pedido.Count > 0, "mis pedidos");
            return (pagina, producto, encomienda);
        }

        private static IEnumerable<Element> Todo(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Todo));

        private static bool Muestra(Element e, string texto) => Todo(e).OfType<Label>().Any(l => l.Text == texto);

        // Toca lo que el usuario tocaría en la fila de la lista: la vista con el tap o el botón con ese texto.
        private static Task Tocar(ListView lista, int fila, string boton = null) => Anfitrion.EnUI(() =>
        {
            var vistas = Todo(((ViewCell)lista.TemplatedItems[fila]).View).OfType<Xamarin.Forms.View>().ToList();
            if (boton != null) { vistas.OfType<Button>().First(b => b.Text == boton).SendClicked(); return; }
            var v = vistas.First(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            var t = v.GestureRecognizers.OfType<TapGestureRecognizer>().First();
            System.Console.WriteLine("DEPURA " + (t.Command == null) + " " + t.CommandParameter + " " + v.BindingContext);
            t.SendTapped(v);
        });

        [Fact]
        public async Task ListaMisPedidosConSuCantidad()
        {
            var (pagina, producto, encomienda) = await AbrirListado();
            var vm = (VM_ListadoPedidos)pagina.BindingContext;
            int total = ServidorZenlano.Estado["Pedidos"].AsArray().Count(p => (int)p["IdCliente"] == 2);
            Assert.Equal(total + " Registros.", vm.PropertyRowCount);
            Assert.Equal("1", vm.CollectionESE_Pedido.Single(p => p.IdPedido == producto).Tipo);
            Assert.Equal("2", vm.CollectionESE_Pedido.Single(p => p.IdPedido == encomienda).Tipo);
            Assert.Empty(Anfitrion.Alertas);
        }

        [Fact]
        public async Task CadaPedidoAbreSuDetalleConLoPedido()
        {
            var (listado, producto, encomienda) = await AbrirListado();
            await Anfitrion.EnUI(() => { try { new CP_DetallePedido(); new CP_DetalleEncomienda(); } catch (System.Exception ex) { System.Console.WriteLine("DEPURA " + ex); } });
            var vm = (VM_ListadoPedidos)listado.BindingContext;
            var lista = Todo(listado).OfType<ListView>().Single();
            await Tocar(lista, vm.CollectionESE_Pedido.ToList().FindIndex(p => p.IdPedido == producto));
            var detalle = await Entorno.Pagina<CP_DetallePedido>();
            var d = (VM_DetallePedido)detalle.BindingContext;
            Assert.Equal(new[] { "Pollo a la brasa 1/4", "Chicha morada 1L" }, d.NuevoPedido.ListArticulo.Select(a => a.Nombre));
            await Anfitrion.EnUI(() => d.COpenMetodoPago.Execute(null));
            Assert.True(d.PropertyIsVisiblePagoEfectivo);
            Assert.True(Muestra(detalle, "S/.19.60"));

            var articulos = Todo(detalle).OfType<ListView>().Single();
            await Tocar(articulos, 0);
            var grupos = await Entorno.Pagina<View.MisPedidos.PopupPages.PP_GrupoModificador>();
            Assert.Equal(new[] { "Acompañamiento", "Cremas" }, grupos.ListGrupoModificadorAgregado.Select(g => g.Descripcion));
            await Anfitrion.EnUI(() => PopupNavigation.Instance.RemovePageAsync(grupos));
            await Anfitrion.Esperar(() => !PopupNavigation.Instance.PopupStack.Any(), "sin popups");
            await Tocar(articulos, 1);
            await Entorno.Alerta("No tiene detalle");

            await Anfitrion.EnUI(() => detalle.Navigation.PopAsync());
            await Entorno.Pagina<CP_ListadoPedidos>();
            await Tocar(lista, vm.CollectionESE_Pedido.ToList().FindIndex(p => p.IdPedido == encomienda));
            var encomiendaPag = await Entorno.Pagina<CP_DetalleEncomienda>();
            d = (VM_DetallePedido)encomiendaPag.BindingContext;
            Assert.True(Muestra(encomiendaPag, "Sobre con documentos"));
            await Anfitrion.Esperar(() => d.DatosFactura.TipoDoc == "DNI" && !PopupNavigation.Instance.PopupStack.Any(), "datos de factura");
            Assert.True(Muestra(encomiendaPag, "Luis Ramos SAC"));
        }
    }
}
