using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Host;
using Zenlano.Assistant.Controls;
using Zenlano.Model;
using Zenlano.View.Home.ContentPages;
using Zenlano.View.Home.PopupPages;
using Zenlano.View.MenuPrincipal.ContentPages;
using Zenlano.ViewModel.Home.ContentPages;
using Zenlano.ViewModel.Home.PopupPages;

namespace Zenlano.Tests
{
    public class TiendaTests
    {
        private static async Task<CP_Home> Home()
        {
            App.DireccionOrigen = new ESE_DireccionCliente();
            App.ArticulosAgregadosCarrito = new ObservableCollection<ESE_Articulo>();
            await Entorno.IniciarSesion();
            var home = await Entorno.Pagina<CP_Home>();
            await Anfitrion.Esperar(() => home.vm.SelectedCategoria.Any() && !PopupNavigation.Instance.PopupStack.Any(), "inicio cargado");
            return home;
        }

        [Fact]
        public async Task Exploracion()
        {
            var home = await Home();
            Assert.Equal(2, home.vm.CollectionESE_Publicidad.Count);
            var dir = new ESE_DireccionCliente { EtiquetaDireccion = "Casa", Latitud = -12.1211, Longitud = -77.0297 };
            await Anfitrion.EnUI(() => home.vm.RefreshData(dir, 2));
            await Anfitrion.EnUI(() => home.vm.CSelectedCategoria.Execute(home.vm.SelectedCategoria[0]));
            var lista = await Entorno.Pagina<CP_ListaEmpresa>();
            var vl = (VM_ListaEmpresa)lista.BindingContext;
            await Anfitrion.Esperar(() => vl.CollectionESE_ListaEmpresa.Count == 2 && vl.CollectionESE_ListaEmpresa.All(e => e.Distancia > 0) && !PopupNavigation.Instance.PopupStack.Any(), "empresas");
            await Anfitrion.EnUI(() => vl.CSelectedEmpresa.Execute(vl.CollectionESE_ListaEmpresa[0]));
            var emp = await Entorno.Pagina<CP_EtiquetaEmpresa>();
            var ve = (VM_EtiquetaEmpresa)emp.BindingContext;
            await Anfitrion.Esperar(() => ve.CollectionESE_Articulo.Count == 2 && ve.CollectionESE_EtiquetaEmpresa.Count == 2 && !PopupNavigation.Instance.PopupStack.Any(), "articulos");
            await Anfitrion.EnUI(() => ve.CDescipcionProducto.Execute(ve.CollectionESE_Articulo[0]));
            var pp = await Entorno.Pagina<PP_DescripcionProducto>();
            var lst = pp.FindByName<ListView>("lstView");
            MyCheckBox Casilla(int g, int i) => Anfitrion.EnUI(() => (MyCheckBox)((StackLayout)((ViewCell)((ITemplatedItemsView<Cell>)lst).TemplatedItems.GetGroup(g)[i]).View).Children[0]);
            void Tocar(View v) => ((TapGestureRecognizer)v.GestureRecognizers[0]).SendTapped(v);
            var c00 = Casilla(0, 0); var c01 = Casilla(0, 1);
            await Anfitrion.EnUI(() => Tocar(c00));
            await Anfitrion.EnUI(() => Tocar(c01));
            await Entorno.Alerta("maximo 1");
            await Anfitrion.EnUI(() => System.Console.WriteLine($"c00 {c00.IsSelected} c01 {c01.IsSelected} new01 {Casilla(0,1).IsSelected}"));
            var paso = pp.FindByName<ListView>("lstView");
            var stepper = Anfitrion.EnUI(() => ((Grid)((Grid)((Grid)pp.Content).Children[0]).Children.Last()).Children.OfType<CustomStepper>().First());
            await Anfitrion.EnUI(() => { ((Button)((StackLayout)stepper.Content).Children[2]).SendClicked(); ((Button)((StackLayout)stepper.Content).Children[2]).SendClicked(); });
            var boton = Anfitrion.EnUI(() => ((Grid)((Grid)((Grid)pp.Content).Children[0]).Children.Last()).Children.OfType<Button>().First());
            System.Console.WriteLine(boton.Text + " " + boton.IsEnabled);
            await Anfitrion.EnUI(() => boton.SendClicked());
            await Entorno.Pagina<CP_EtiquetaEmpresa>();
            var art = App.ArticulosAgregadosCarrito.Single();
            System.Console.WriteLine($"{art.Nombre} {art.Cantidad} {art.PrecioTotal} {art.ArrayListDet} {ve.CantidadCarrito}");
            await Anfitrion.EnUI(() => ve.CDescipcionProducto.Execute(ve.CollectionESE_Articulo[1]));
            pp = await Entorno.Pagina<PP_DescripcionProducto>();
            boton = Anfitrion.EnUI(() => ((Grid)((Grid)((Grid)pp.Content).Children[0]).Children.Last()).Children.OfType<Button>().First());
            await Anfitrion.EnUI(() => boton.SendClicked());
            await Entorno.Pagina<CP_EtiquetaEmpresa>();
            System.Console.WriteLine($"{ve.CantidadCarrito} {App.ArticulosAgregadosCarrito.Count}");
            await Task.Delay(500);
            System.Console.WriteLine(string.Join(" | ", Anfitrion.Alertas));
        }
    }
}
