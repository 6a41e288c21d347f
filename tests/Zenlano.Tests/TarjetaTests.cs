using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Assistant.Enum;
using Zenlano.Configuration;
using Zenlano.Host;
using Zenlano.Model;
using Zenlano.Server;
using Zenlano.View.Delivery.ContentPages;
using Zenlano.View.Home.PopupPages;
using Zenlano.View.MenuPrincipal.ContentPages;
using Zenlano.View.Perfil.ContentPages;
using Zenlano.View.Tarjeta.ContentPages;
using Zenlano.View.Tarjeta.PopupPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using Zenlano.ViewModel.Home.PopupPages;
using Zenlano.ViewModel.MenuPrincipal.ContentPages;
using Zenlano.ViewModel.Perfil.ContentPages;
using Zenlano.ViewModel.Tarjeta.ContentPages;
using XF.Material.Forms.UI;

namespace Zenlano.Tests
{
    static class Elementos
    {
        public static System.Collections.Generic.IEnumerable<Element> Todos(this Element e) =>
            ((IElementController)e).LogicalChildren.SelectMany(h => new[] { h }.Concat(h.Todos()));
    }

    public class TarjetaTests
    {
        /// <summary>Entra como ana y abre ENCOMIENDA desde el inicio, de donde salen facturación y tarjetas.</summary>
        private static async Task<VM_SolicitarNuevo> Encomienda(string correo = "ana@zenlano.pe", string clave = "ana12345")
        {
            await Entorno.IniciarSesion(correo, clave);
            var home = (VM_Home)(await Entorno.Pagina<CP_Home>()).BindingContext;
            await Anfitrion.Esperar(() => home.CollectionESE_Menu.Any(m => m.Menu == "ENCOMIENDA") && !PopupNavigation.Instance.PopupStack.Any(), "menú ENCOMIENDA");
            await Anfitrion.EnUI(() => home.CSelectedMenu.Execute(home.CollectionESE_Menu.First(m => m.Menu == "ENCOMIENDA")));
            return (VM_SolicitarNuevo)(await Entorno.Pagina<CP_SolicitarNuevo>()).BindingContext;
        }

        /// <summary>Abre la lista de tarjetas en modo elegir, como lo hace CPagoTarjeta del pedido de encomienda.</summary>
        private static async Task<CP_MisTarjetas> MisTarjetas()
        {
            await Anfitrion.EnUI(async () => { AppConfig.MetodoaPagoRealizado = false; await App.Navigator.PushAsync(new CP_MisTarjetas(TypeListTarjeta.SelectedTarjeta)); });
            var pagina = await Entorno.Pagina<CP_MisTarjetas>();
            await Anfitrion.Esperar(() => pagina.FindByName<ListView>("ListadoTarjetas").ItemsSource != null && !PopupNavigation.Instance.PopupStack.Any(), "tarjetas");
            return pagina;
        }

        private static Task Llenar(Page pagina, string titular, string numero, string vence, string cvv) => Anfitrion.EnUI(() =>
        {
            var entradas = pagina.Todos().OfType<Entry>().ToList();
            entradas.First(e => e.Placeholder == "Titular").Text = titular;
            entradas.First(e => e.Placeholder == "Numero tarjeta").Text = numero;
            entradas.First(e => e.Placeholder == "Fecha Venc.").Text = vence;
            entradas.First(e => e.Placeholder == "CVV").Text = cvv;
            pagina.Todos().OfType<Button>().First(b => b.Text == "Guardar Tarjeta").SendClicked();
        });

        private static string[] Marcas(ListView lista) => Anfitrion.EnUI(() => Enumerable.Range(0, ((System.Collections.IList)lista.ItemsSource).Count)
            .Select(i => ((FileImageSource)((ViewCell)((ITemplatedItemsView<Cell>)lista).TemplatedItems[i]).View.Todos().OfType<Image>().First().Source).File).ToArray());

        [Fact]
        public async Task DatosDeFacturaSeGuardanYSeCarganDeNuevo()
        {
            var solicitud = await Encomienda();
            await Anfitrion.EnUI(() => solicitud.CFactura.Execute(null));
            var pagina = await Entorno.Pagina<CP_ClienteFactura>();
            var vm = (VM_ClienteFactura)pagina.BindingContext;
            await Anfitrion.Esperar(() => !PopupNavigation.Instance.PopupStack.Any(), "carga de factura");
            await Anfitrion.EnUI(() =>
            {
                pagina.FindByName<MaterialTextField>("txtNombreEmpresa").Text = "Zenlano SAC";
                pagina.Todos().OfType<Picker>().First().SelectedItem = App.CollectionTipoDocumento.First(t => t.Descripcion == "RUC");
                pagina.FindByName<MaterialTextField>("txtRucEmpresa").Text = "20123456789";
                pagina.FindByName<MaterialTextField>("txtEmail").Text = "facturas@zenlano.pe";
                pagina.FindByName<MaterialButton>("BotonRegistro").SendClicked();
            });
            await Entorno.Alerta("Datos de facturacion registrado");
            await Entorno.Pagina<CP_SolicitarNuevo>();
            Assert.True(AppConfig.IndicaGeneraFactura);
            Assert.True(AppConfig.IdClienteFactura > 0);

            await Anfitrion.EnUI(() => solicitud.CFactura.Execute(null));
            pagina = await Entorno.Pagina<CP_ClienteFactura>(p => p != pagina);
            await Anfitrion.Esperar(() => pagina.FindByName<MaterialTextField>("txtNombreEmpresa").Text == "Zenlano SAC", "datos cargados");
            Assert.Equal("20123456789", pagina.FindByName<MaterialTextField>("txtRucEmpresa").Text);
            Assert.Equal("facturas@zenlano.pe", pagina.FindByName<MaterialTextField>("txtEmail").Text);
            Assert.Equal("RUC", ((VM_ClienteFactura)pagina.BindingContext).SelectedTipoDocumento?.Descripcion);
        }

        [Fact]
        public async Task AgregarDosTarjetasListarlasConSuMarcaYElegirUna()
        {
            var solicitud = await Encomienda("luis@zenlano.pe", "luis12345");
            var lista = await MisTarjetas();
            int antes = ((System.Collections.IList)lista.FindByName<ListView>("ListadoTarjetas").ItemsSource).Count;
            foreach (var (numero, vence) in new[] { ("4111111111111111", "12/30"), ("5500000000000004", "07/29") })
            {
                lista = await MisTarjetas();
                await Anfitrion.EnUI(() => ((IMenuItemController)lista.ToolbarItems[0]).Activate());
                var nueva = await Entorno.Pagina<CreditCardPage>();
                await Llenar(nueva, "Luis Rojas", numero, vence, "123");
                await Entorno.Alerta("Tarjeta registrada");
                await Entorno.Pagina<CP_SolicitarNuevo>();
            }
            lista = await MisTarjetas();
            var listado = lista.FindByName<ListView>("ListadoTarjetas");
            var tarjetas = ((System.Collections.IEnumerable)listado.ItemsSource).Cast<Zenlano.Model.Culqi.ENClienteTarjeta>().ToList();
            Assert.Equal(antes + 2, tarjetas.Count);
            Assert.Equal(new[] { "ic_visa", "ic_mastercard" }, Marcas(listado).Skip(antes));
            Assert.Equal("411111******1111", tarjetas[antes].NumeroTarjeta);

            await Anfitrion.EnUI(() => { listado.SelectedItem = tarjetas.Last(); });
            await Entorno.Pagina<CP_SolicitarNuevo>();
            Assert.True(AppConfig.MetodoaPagoRealizado);
            Assert.Equal(tarjetas.Last().IdClienteTarjeta, AppConfig.ESE_ClienteTarjeta.IdClienteTarjeta);
        }
    }
}
