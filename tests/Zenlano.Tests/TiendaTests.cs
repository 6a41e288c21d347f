/*
 * Exercises the storefront: the home page's ads, menus and categories, the shop list for a
 * category with distance and delivery cost, a shop's tags and articles, and adding products with
 * modifiers to the cart. The helpers build on each other. Inicio resets the origin address and the
 * cart, then logs in. Empresas sets a delivery address and opens the first category. Empresa opens
 * the first shop from that list. Each one waits for its data and for popups to close before
 * returning.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Assistant.Controls;
using Zenlano.Configuration;
using Zenlano.Host;
using Zenlano.Model;
using Zenlano.View.Home.ContentPages;
using Zenlano.View.Home.PopupPages;
using Zenlano.View.MenuPrincipal.ContentPages;
using Zenlano.ViewModel.Home.ContentPages;
using Vista = Xamarin.Forms.View;

namespace Zenlano.Tests
{
    public class TiendaTests
    {
        /// <summary>
        /// Single throws when no control matches or more than one does. A null cond accepts every
        /// control of type T, so the page must hold exactly one.
        /// </summary>
        static T Buscar<T>(Element e, System.Func<T, bool> cond = null) => Anfitrion.EnUI(() => Entorno.Todos<T>(e).Single(x => cond == null || cond(x)));

        static Task Tocar(Element e) => Anfitrion.EnUI(() => Entorno.Tocar(e));

        static async Task<CP_Home> Inicio()
        {
            // The static address and cart are replaced first, so values left by earlier tests
            // cannot reach this one.
            App.DireccionOrigen = new ESE_DireccionCliente();
            App.ArticulosAgregadosCarrito = new ObservableCollection<ESE_Articulo>();
            await Entorno.IniciarSesion();
            var home = await Entorno.Pagina<CP_Home>();
            await Anfitrion.Esperar(() => home.vm.SelectedCategoria.Any() && !PopupNavigation.Instance.PopupStack.Any(), "inicio cargado");
            return home;
        }

        static async Task<(CP_ListaEmpresa, VM_ListaEmpresa)> Empresas(CP_Home home)
        {
            // Loads the saved addresses for IdClienteApp 1 through Services.Home and takes the one
            // labelled Casa. First throws if that address is missing.
            var casa = (await new Services.Home().ListDireccionClienteApp(new ESE_DireccionCliente { IdClienteApp = 1 })).First(d => d.EtiquetaDireccion == "Casa");
            // The address is applied to the home view model before the category is opened. Without
            // it, the category asks for a location instead, as the category test checks.
            await Anfitrion.EnUI(() => home.vm.RefreshData(casa, 2));
            await Tocar(Entorno.Celda(home.FindByName<ListView>("opciones"), 0));
            var pagina = await Entorno.Pagina<CP_ListaEmpresa>();
            var vm = (VM_ListaEmpresa)pagina.BindingContext;
            // Requires two shops and every distance above zero, so distances are already computed
            // when the tests read them.
            await Anfitrion.Esperar(() => vm.CollectionESE_ListaEmpresa.Count == 2 && vm.CollectionESE_ListaEmpresa.All(e => e.Distancia > 0), "empresas");
            await Entorno.SinPopups();
            return (pagina, vm);
        }

        static async Task<(CP_EtiquetaEmpresa, VM_EtiquetaEmpresa)> Empresa(CP_Home home)
        {
            var (lista, _) = await Empresas(home);
            await Tocar(Entorno.Celda(Buscar<ListView>(lista), 0));
            var pagina = await Entorno.Pagina<CP_EtiquetaEmpresa>();
            var vm = (VM_EtiquetaEmpresa)pagina.BindingContext;
            // Two articles and two tags mark the shop page as loaded.
            await Anfitrion.Esperar(() => vm.CollectionESE_Articulo.Count == 2 && vm.CollectionESE_EtiquetaEmpresa.Count == 2, "artículos y etiquetas");
            await Entorno.SinPopups();
            return (pagina, vm);
        }

        [Fact]
        public async Task InicioMuestraPublicidadMenusYCategorias()
        {
            var home = await Inicio();
            var vm = home.vm;
            Assert.Equal(new[] { "Envío gratis en tu primer pedido", "Encomiendas en toda Lima" }, vm.CollectionESE_Publicidad.Select(p => p.Texto));
            Assert.Equal(2, vm.CollectionESE_Ofertas.Count);
            Assert.Equal(new[] { "COMIDA", "SALUD", "ENCOMIENDA" }, vm.CollectionESE_Menu.Select(m => m.Menu));
            Assert.Equal("Restaurantes", vm.SelectedCategoria.Single().Categoria);

            var menus = Buscar<HorizontalList>(home).Children;
            // Tapping the second menu switches the category to Farmacias and gives only that menu
            // the highlight color #8F9ABA, leaving the other two white.
            await Tocar(menus[1]);
            Assert.Equal("Farmacias", vm.SelectedCategoria.Single().Categoria);
            Assert.Equal(new[] { Color.White, Color.FromHex("#8F9ABA"), Color.White }, menus.Select(m => m.BackgroundColor));

            // Tapping the carousel opens the ad's link, which is recorded in
            // Anfitrion.UrisAbiertas.
            await Tocar(Anfitrion.EnUI(() => Entorno.Todos<PanCardView.CarouselView>(home).First()));
            Assert.Contains("https://promos.zenlano.example/envio", Anfitrion.UrisAbiertas);

            // The third menu opens the delivery request page instead of changing the category.
            await Tocar(menus[2]);
            await Entorno.Pagina<Zenlano.View.Delivery.ContentPages.CP_SolicitarNuevo>();
            await Entorno.SinPopups();

            // sin publicidad (Firebase no responde) el inicio carga igual sus menús y categorías
            RouteServices.UrlFirebase = "http://127.0.0.1:1/";
            // A new VM_Home is built directly on the UI thread, so it loads with the changed
            // Firebase route instead of the page already shown.
            var sinFirebase = Anfitrion.EnUI(() => new Zenlano.ViewModel.MenuPrincipal.ContentPages.VM_Home());
            await Anfitrion.Esperar(() => sinFirebase.SelectedCategoria.Any(), "menús sin publicidad");
        }

        [Fact]
        public async Task CategoriaPideUbicacionYLuegoListaEmpresasConDistanciaYCosto()
        {
            var home = await Inicio();
            // With no address set, opening a category must raise IngresarUbicacion, set
            // PropertyIsAnimation to "a" and stay on the home page.
            await Tocar(Entorno.Celda(home.FindByName<ListView>("opciones"), 0));
            await Entorno.Alerta(Mensajes.IngresarUbicacion);
            Assert.Equal("a", home.vm.PropertyIsAnimation);
            Assert.Same(home, Anfitrion.PaginaActual);

            var (lista, vm) = await Empresas(home);
            var dorado = vm.CollectionESE_ListaEmpresa.Single(e => e.Nombre == "Pollería El Dorado");
            var napoli = vm.CollectionESE_ListaEmpresa.Single(e => e.Nombre == "Pizzería Napoli");
            Assert.Equal((2.78, "S/.5.22", 3.243, "S/.6.27"), (dorado.Distancia, dorado.MonedaCostoEnvio, napoli.Distancia, napoli.MonedaCostoEnvio));

            var buscar = Buscar<SearchBar>(NavigationPage.GetTitleView(lista));
            // Typing in the title-view SearchBar filters the list at once, ignoring case: "napoli"
            // matches the one shop named with a capital N.
            await Anfitrion.EnUI(() => { buscar.Text = "napoli"; });
            Assert.Equal("Pizzería Napoli", vm.CollectionESE_ListaEmpresa.Single().Nombre);
        }

        [Fact]
        public async Task EmpresaMuestraEtiquetasYArticulosPorEtiqueta()
        {
            var (pagina, vm) = await Empresa(await Inicio());
            Assert.Equal(new[] { "Pollos", "Bebidas" }, vm.CollectionESE_EtiquetaEmpresa.Select(e => e.Etiqueta));
            // PropertyRowCount follows the number of shown articles: 2 for all articles, then 1
            // after choosing Bebidas.
            Assert.Equal("2 Registros.", vm.PropertyRowCount);

            await Tocar(Buscar<HorizontalList>(pagina).Children[1]);
            await Anfitrion.Esperar(() => vm.CollectionESE_Articulo.Count == 1, "artículos de Bebidas");
            Assert.Equal("Chicha morada 1L", vm.CollectionESE_Articulo[0].Nombre);
            Assert.Equal("1 Registros.", vm.PropertyRowCount);

            // Pressing the cart button with nothing added must raise NohayProductosAgregados.
            await Anfitrion.EnUI(() => Buscar<Button>(pagina).SendClicked());
            await Entorno.Alerta(Mensajes.NohayProductosAgregados);
        }

        static async Task<PP_DescripcionProducto> Detalle(ListView lista, int i)
        {
            await Tocar(Entorno.Celda(lista, i));
            return await Entorno.Pagina<PP_DescripcionProducto>();
        }

        static Task Agregar(PP_DescripcionProducto detalle) => Anfitrion.EnUI(() => Buscar<Button>(detalle, b => b.Text.StartsWith("Agregar")).SendClicked());

        [Fact]
        public async Task ProductoConModificadoresYOtroVanAlCarrito()
        {
            var (pagina, vm) = await Empresa(await Inicio());
            var lista = Buscar<ListView>(pagina);
            var detalle = await Detalle(lista, 0);
            var mods = detalle.FindByName<ListView>("lstView");
            // Tapping a second option after the first raises the maximum message with 1. Tapping
            // the first again to empty the choice raises the minimum message with 1. The next two
            // taps leave a valid selection.
            await Tocar(Entorno.Celda(mods, 0, 0));
            await Tocar(Entorno.Celda(mods, 1, 0));
            await Entorno.Alerta(Mensajes.SeleccioneMaximoItem + "1");
            await Tocar(Entorno.Celda(mods, 0, 0));
            await Entorno.Alerta(Mensajes.SeleccioneMinimoItem + "1");
            await Tocar(Entorno.Celda(mods, 0, 0));
            await Tocar(Entorno.Celda(mods, 1, 1));
            var mas = Buscar<Button>(detalle, b => b.Text == "+");
            // Two taps on + raise the quantity. With the chosen options, the button then reads
            // S/.56.70.
            await Anfitrion.EnUI(() => { mas.SendClicked(); mas.SendClicked(); });
            var agregar = Buscar<Button>(detalle, b => b.Text.StartsWith("Agregar"));
            Assert.Equal("Agregar S/.56.70", agregar.Text);
            // The error count is taken here and compared after adding, so any exception logged
            // during the add fails the test.
            int errores = Anfitrion.Errores.Count;
            // un teléfono en español (coma decimal) y dos toques seguidos en Agregar
            await Anfitrion.EnUI(() =>
            {
                var cultura = CultureInfo.CurrentCulture;
                // es-ES uses a comma as decimal separator, so the add runs under a culture where
                // number formatting differs from the expected "56.7". The original culture is
                // restored in finally.
                CultureInfo.CurrentCulture = new CultureInfo("es-ES");
                try { agregar.SendClicked(); agregar.SendClicked(); }
                finally { CultureInfo.CurrentCulture = cultura; }
            });
            await Entorno.Pagina<CP_EtiquetaEmpresa>();
            Assert.Equal(errores, Anfitrion.Errores.Count);
            // Single proves that the double click added only one line.
            var pollo = App.ArticulosAgregadosCarrito.Single();
            Assert.Equal(("{1,3,56.7,Pollo a la brasa 1/4,\"1,4\"}", 2.78), (pollo.ArrayListDet, pollo.Empresa.Distancia));

            await Agregar(await Detalle(lista, 1));
            await Anfitrion.Esperar(() => vm.CantidadCarrito == 2, "dos en el carrito");
            Assert.Equal("Carrito (2)", Buscar<Button>(pagina).Text);

            // Reopening the first article, lowering it with - and adding again must update the
            // existing line, not create a new one. The quantities become 2 and 1, and the count
            // stays 2.
            detalle = await Detalle(lista, 0);
            await Anfitrion.EnUI(() => Buscar<Button>(detalle, b => b.Text == "-").SendClicked());
            await Agregar(detalle);
            await Entorno.Pagina<CP_EtiquetaEmpresa>();
            Assert.Equal(new[] { 2, 1 }, App.ArticulosAgregadosCarrito.Select(a => a.Cantidad));
            Assert.Equal(2, vm.CantidadCarrito);
        }
    }
}
