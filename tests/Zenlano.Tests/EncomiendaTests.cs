using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Configuration;
using Zenlano.Host;
using Zenlano.Model;
using Zenlano.Server;
using Zenlano.View.Delivery.ContentPages;
using Zenlano.View.Delivery.PopupPages;
using Zenlano.View.MenuPrincipal.ContentPages;
using Zenlano.View.MisPedidos.ContentPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using Zenlano.ViewModel.Delivery.PopupPages;
using Zenlano.ViewModel.MisPedidos.ContentPages;

namespace Zenlano.Tests
{
    public class EncomiendaTests
    {
        private static IEnumerable<T> Hijos<T>(Element e) =>
            ((IElementController)e).LogicalChildren.SelectMany(h => (h is T t ? new[] { t } : new T[0]).Concat(Hijos<T>(h)));

        private static Task Tocar(Page p, string texto) => Anfitrion.EnUI(() => Hijos<Button>(p).First(b => b.Text == texto).SendClicked());

        private static Task Libre() => Anfitrion.Esperar(() => !PopupNavigation.Instance.PopupStack.Any(), "sin carga");

        /// <summary>Inicia sesión como ana y abre ENCOMIENDA desde el menú de inicio.</summary>
        private static async Task<(CP_SolicitarNuevo, VM_SolicitarNuevo)> Abrir()
        {
            await Entorno.IniciarSesion();
            var home = await Entorno.Pagina<CP_Home>();
            await Anfitrion.Esperar(() => home.vm.CollectionESE_Menu.Any() && !PopupNavigation.Instance.PopupStack.Any(), "menús");
            await Anfitrion.EnUI(() => home.vm.CSelectedMenu.Execute(home.vm.CollectionESE_Menu.First(m => m.Menu == "ENCOMIENDA")));
            var pagina = await Entorno.Pagina<CP_SolicitarNuevo>();
            await Libre();
            return (pagina, (VM_SolicitarNuevo)pagina.BindingContext);
        }

        /// <summary>Busca el lugar en CP_DirecctionMap, lo elige y confirma en CP_Mapa con "Listo".</summary>
        private static async Task Direccion(Command comando, string buscar)
        {
            await Anfitrion.EnUI(() => comando.Execute(null));
            var dir = await Entorno.Pagina<CP_DirecctionMap>();
            await Anfitrion.EnUI(() => { Hijos<Entry>(dir).Single().Text = buscar; });
            var lista = Hijos<ListView>(dir).Single();
            await Anfitrion.Esperar(() => lista.IsVisible, "predicciones de " + buscar);
            await Anfitrion.EnUI(() => { lista.SelectedItem = lista.ItemsSource.Cast<object>().First(); });
            var mapa = await Entorno.Pagina<CP_Mapa>();
            await Task.Delay(200);
            await Tocar(mapa, "Listo");
            await Entorno.Pagina<CP_SolicitarNuevo>();
        }

        [Fact]
        public async Task SolicitarEncomiendaEsperarConductorYVerlaEnMisPedidos()
        {
            var (pagina, vm) = await Abrir();
            foreach (var c in ServidorZenlano.Estado["Conductores"].AsArray()) c["IdPedido"] = 0;
            await Direccion(vm.CDireccionOrigen, "Kennedy");
            await Direccion(vm.CDireccionDestino, "San Martín");
            await Anfitrion.Esperar(() => vm.Pedido.CostoTarifa > 0, "tarifa");
            Assert.Equal("7.7 km", vm.Pedido.TotalKmText);
            Assert.Equal("S/.13.80", vm.Pedido.CostoMoneda);

            await Anfitrion.EnUI(() => vm.CDescripcion.Execute(null));
            var desc = await Entorno.Pagina<CP_DescripcionPedido>();
            await Anfitrion.EnUI(() => { desc.FindByName<Editor>("txtDescripcionServicio").Text = "Sobre con documentos"; });
            await Tocar(desc, "Aceptar");
            await Entorno.Pagina<CP_SolicitarNuevo>();

            await Anfitrion.EnUI(() =>
            {
                pagina.FindByName<Entry>("txtNombreReceptor").Text = "Rosa Diaz";
                pagina.FindByName<Entry>("txtNroDocumentoReceptor").Text = "44556677";
                pagina.FindByName<Entry>("txtTelefonoReceptor").Text = "999888777";
            });

            await Anfitrion.EnUI(() => vm.CPagoEfectivo.Execute(null));
            var efectivo = await Entorno.Pagina<CP_PagoEfectivo>();
            await Anfitrion.EnUI(() => { efectivo.FindByName<Entry>("txtMonto").Text = "10"; });
            await Tocar(efectivo, "LISTO !");
            await Entorno.Alerta("El monto tiene que ser mayor a S/.13.80");
            await Anfitrion.EnUI(() => { efectivo.FindByName<Entry>("txtMonto").Text = "20"; });
            await Tocar(efectivo, "LISTO !");
            await Entorno.Pagina<CP_SolicitarNuevo>();
            Assert.Contains("vuelto S/.6.20", vm.PropertyPago);

            await Anfitrion.EnUI(() => vm.CEnviarPedido.Execute(null));
            var popup = await Entorno.Pagina<PP_BusandoConductor>();
            var vb = (VM_BusandoConductor)popup.BindingContext;
            await Anfitrion.Esperar(() => vb.PedidoAceptadoShow, "conductor asignado", 45);
            Assert.Equal("Carlos Quispe", vb.DatosConductorAsignado.NombreConductor);
            Assert.Equal("B7X-123", vb.DatosConductorAsignado.NumeroPlaca);
            // la cuenta regresiva se detiene al asignarse el conductor
            string tiempo = vb.Time;
            await Task.Delay(1500);
            Assert.Equal(tiempo, vb.Time);
            await Tocar(popup, "Aceptar");
            await Libre();

            var p = ServidorZenlano.Estado["Pedidos"].AsArray().Single(x => x["IdPedido"].ToString() == vb.IdPedido);
            Assert.Equal(("2", 1, "Rosa Diaz", "44556677", 20.0), ((string)p["Tipo"], (int)p["IdCliente"], (string)p["ClienteDestino"], (string)p["NumeroDocReceptor"], (double)p["MontoEfectivo"]));
            Assert.Equal("", vm.Pedido.DireccionPartida ?? "");

            var menu = (Zenlano.View.MenuPrincipal.MasterDetailPages.GenericMenu)Application.Current.MainPage;
            await Anfitrion.EnUI(() =>
            {
                var lista = menu.FindByName<ListView>("ListSub");
                lista.SelectedItem = ((IEnumerable<ESE_MenuApp>)lista.ItemsSource).First(m => m.Abreviatura == "HISTORIAL DE PEDIDO");
            });
            var listado = await Entorno.Pagina<CP_ListadoPedidos>();
            var vl = (VM_ListadoPedidos)listado.BindingContext;
            await Anfitrion.Esperar(() => vl.CollectionESE_Pedido.Any(x => x.IdPedido + "" == vb.IdPedido), "mis pedidos");
            await Anfitrion.EnUI(() => vl.CVerDetalle.Execute(vl.CollectionESE_Pedido.First(x => x.IdPedido + "" == vb.IdPedido)));
            var detalle = await Entorno.Pagina<CP_DetalleEncomienda>();
            await Anfitrion.Esperar(() => ((VM_DetallePedido)detalle.BindingContext).NuevoPedido?.ClienteDestino == "Rosa Diaz", "detalle");
        }

        [Fact]
        public async Task SinDestinoNoHayTarifaNiEnvio()
        {
            var (pagina, vm) = await Abrir();
            await Direccion(vm.CDireccionOrigen, "Larcomar");
            Assert.Contains("Larcomar", vm.Pedido.DireccionPartida);
            await Anfitrion.EnUI(() => vm.CPagoEfectivo.Execute(null));
            await Entorno.Alerta(Mensajes.NoTieneMontoLiquidacion);
            await Anfitrion.EnUI(() => vm.CEnviarPedido.Execute(null));
            await Entorno.Alerta(Mensajes.NoHaIngresasoDirecciones);

            await Anfitrion.EnUI(() => vm.CDescripcion.Execute(null));
            var desc = await Entorno.Pagina<CP_DescripcionPedido>();
            await Anfitrion.EnUI(() => { desc.FindByName<Editor>("txtDescripcionServicio").Text = " ab "; });
            await Tocar(desc, "Aceptar");
            await Entorno.Alerta(Mensajes.CantidadMinimaArticulo);
            Assert.Same(desc, Anfitrion.PaginaActual);
            Assert.Equal("", AppConfig.DescripcionServicio);
            Assert.Empty(ServidorZenlano.Estado["Pedidos"].AsArray().Where(p => (string)p["DireccionPartida"] == vm.Pedido.DireccionPartida));
        }
    }
}
