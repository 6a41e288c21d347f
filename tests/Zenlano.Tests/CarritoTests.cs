using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Host;
using Zenlano.Model;
using Zenlano.Server;
using Zenlano.View.Home.ContentPages;
using Zenlano.View.Home.PopupPages;
using Zenlano.View.MenuPrincipal.ContentPages;
using Zenlano.View.MenuPrincipal.PopupPages;
using Zenlano.ViewModel.Home.ContentPages;
using Zenlano.ViewModel.Home.PopupPages;
using Zenlano.ViewModel.MenuPrincipal.PopupPages;

namespace Zenlano.Tests
{
    public class CarritoTests
    {
        private static System.Collections.Generic.IEnumerable<Button> Botones(Element e) =>
            ((IElementController)e).LogicalChildren.SelectMany(h => h is Button b ? new[] { b } : Botones(h));

        private static bool SinCarga() => !PopupNavigation.Instance.PopupStack.Any(p => !(p is PP_PedidosAgregados) && !(p is PP_DescripcionProducto));

        /// <summary>Entra, elige la dirección "Casa", agrega un artículo de cada comercio (Pollería, Pizzería) y abre el carrito.</summary>
        private static async Task<(PP_PedidosAgregados, VM_PedidosAgregados)> CarritoConDosComercios()
        {
            await Entorno.IniciarSesion();
            var home = await Entorno.Pagina<CP_Home>();
            await Anfitrion.Esperar(() => home.vm.SelectedCategoria.Any() && SinCarga(), "categorías");
            await Anfitrion.EnUI(() => home.vm.CChangedUbication.Execute(null));
            var ubicacion = await Entorno.Pagina<PP_Ubicacion>();
            var vmU = (VM_Ubicacion)ubicacion.BindingContext;
            await Anfitrion.Esperar(() => vmU.CollectionESE_DireccionCliente.Any(), "direcciones");
            await Anfitrion.EnUI(() => vmU.CChangedLocation.Execute(vmU.CollectionESE_DireccionCliente.First(d => d.EtiquetaDireccion == "Casa")));
            await Anfitrion.Esperar(() => App.DireccionOrigen.IdDireccion == 1 && SinCarga(), "dirección");
            await Anfitrion.EnUI(() => home.vm.CSelectedCategoria.Execute(home.vm.SelectedCategoria.First()));
            var lista = await Entorno.Pagina<CP_ListaEmpresa>();
            var vmL = (VM_ListaEmpresa)lista.BindingContext;
            await Anfitrion.Esperar(() => vmL.CollectionESE_ListaEmpresa.Count == 2 && SinCarga(), "comercios");
            VM_EtiquetaEmpresa vmE = null;
            foreach (var (empresa, articulo) in new[] { (1, 1), (2, 4) })
            {
                await Anfitrion.EnUI(() => vmL.CSelectedEmpresa.Execute(vmL.CollectionESE_ListaEmpresa.First(e => e.IdEmpresa == empresa)));
                var pagina = await Entorno.Pagina<CP_EtiquetaEmpresa>();
                vmE = (VM_EtiquetaEmpresa)pagina.BindingContext;
                await Anfitrion.Esperar(() => vmE.CollectionESE_Articulo.Any() && SinCarga(), "artículos");
                await Anfitrion.EnUI(() => vmE.CDescipcionProducto.Execute(vmE.CollectionESE_Articulo.First(a => a.IdArticulo == articulo)));
                var detalle = await Entorno.Pagina<PP_DescripcionProducto>();
                await Anfitrion.EnUI(() => Botones(detalle).Last().SendClicked());
                await Anfitrion.Esperar(() => vmE.CantidadCarrito == App.ArticulosAgregadosCarrito.Count && App.ArticulosAgregadosCarrito.Any(a => a.IdArticulo == articulo) && SinCarga(), "agregado");
                if (empresa == 1) await Anfitrion.EnUI(() => pagina.Navigation.PopAsync());
            }
            await Anfitrion.EnUI(() => vmE.COpenMisArticulos.Execute(null));
            var carrito = await Entorno.Pagina<PP_PedidosAgregados>();
            await Anfitrion.Esperar(SinCarga, "carrito");
            return (carrito, (VM_PedidosAgregados)carrito.BindingContext);
        }

        [Fact]
        public async Task Explorar()
        {
            var (carrito, vm) = await CarritoConDosComercios();
            System.Console.WriteLine(vm.NuevoPedido.PrecioTotalConEnvioMoneda + " " + string.Join("|", vm.NuevoPedido.ListArticulo.Select(a => a.ArrayListDet)));
        }
    }
}
