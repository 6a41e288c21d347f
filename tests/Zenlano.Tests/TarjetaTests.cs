/*
 * Covers the invoice-data form, saving and choosing credit cards, and the Culqi payment page
 * opened from the cart. Encomienda logs in and opens the ENCOMIENDA option from the home page to
 * reach CP_SolicitarNuevo. From there, CFactura and the card list are opened. MisTarjetas pushes
 * CP_MisTarjetas in SelectedTarjeta mode after clearing AppConfig.MetodoaPagoRealizado. Llenar,
 * Guardar and Marcas find controls by type, placeholder or text instead of by name, and read card
 * brands as icon file names. Assertions compare AppConfig flags, view-model state and
 * ServidorZenlano.Estado.
 */
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Assistant.Enum;
using Zenlano.Configuration;
using Zenlano.Host;
using Zenlano.Server;
using Zenlano.View.Delivery.ContentPages;
using Zenlano.View.Home.ContentPages;
using Zenlano.View.Home.PopupPages;
using Zenlano.View.MenuPrincipal.ContentPages;
using Zenlano.View.MenuPrincipal.PopupPages;
using Zenlano.View.Perfil.ContentPages;
using Zenlano.View.Tarjeta.ContentPages;
using Zenlano.View.Tarjeta.PopupPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using Zenlano.ViewModel.Home.ContentPages;
using Zenlano.ViewModel.Home.PopupPages;
using Zenlano.ViewModel.MenuPrincipal.ContentPages;
using Zenlano.ViewModel.MenuPrincipal.PopupPages;
using Zenlano.ViewModel.Perfil.ContentPages;
using XF.Material.Forms.UI;

namespace Zenlano.Tests
{
    public class TarjetaTests
    {
        /// <summary>Entra como ana y abre ENCOMIENDA desde el inicio, de donde salen facturación y tarjetas.</summary>
        private static async Task<VM_SolicitarNuevo> Encomienda(string correo = "ana@zenlano.pe", string clave = "ana12345")
        {
            await Entorno.IniciarSesion(correo, clave);
            var home = (VM_Home)(await Entorno.Pagina<CP_Home>()).BindingContext;
            // The wait needs both the ENCOMIENDA entry and an empty popup stack, so the menu
            // command never fires while a loading popup is still open.
            await Anfitrion.Esperar(() => home.CollectionESE_Menu.Any(m => m.Menu == "ENCOMIENDA") && !PopupNavigation.Instance.PopupStack.Any(), "menú ENCOMIENDA");
            await Anfitrion.EnUI(() => home.CSelectedMenu.Execute(home.CollectionESE_Menu.First(m => m.Menu == "ENCOMIENDA")));
            return (VM_SolicitarNuevo)(await Entorno.Pagina<CP_SolicitarNuevo>()).BindingContext;
        }

        /// <summary>Abre la lista de tarjetas en modo elegir, como lo hace CPagoTarjeta del pedido de encomienda.</summary>
        private static async Task<CP_MisTarjetas> MisTarjetas()
        {
            // MetodoaPagoRealizado is reset first, so that a true value seen later can only come
            // from a selection made in this list. The push runs inside EnUI because Xamarin.Forms
            // navigation belongs on the UI thread.
            await Anfitrion.EnUI(async () => { AppConfig.MetodoaPagoRealizado = false; await App.Navigator.PushAsync(new CP_MisTarjetas(TypeListTarjeta.SelectedTarjeta)); });
            var pagina = await Entorno.Pagina<CP_MisTarjetas>();
            // A non-null ItemsSource and no open popup mark the card list as loaded.
            await Anfitrion.Esperar(() => pagina.FindByName<ListView>("ListadoTarjetas").ItemsSource != null && !PopupNavigation.Instance.PopupStack.Any(), "tarjetas");
            return pagina;
        }

        /// <summary>Escribe la tarjeta como el usuario (solo dígitos; las máscaras ponen "-" y "/") y devuelve la marca que muestra la vista previa.</summary>
        private static string Llenar(Page pagina, string titular, string numero, string vence, string cvv) => Anfitrion.EnUI(() =>
        {
            var entradas = Entorno.Todos<Entry>(pagina).ToList();
            entradas.First(e => e.Placeholder == "Titular").Text = titular;
            entradas.First(e => e.Placeholder == "Numero tarjeta").Text = numero;
            entradas.First(e => e.Placeholder == "Fecha Venc.").Text = vence;
            entradas.First(e => e.Placeholder == "CVV").Text = cvv;
            // The brand comes from the first Image inside the first CreditCardDisplayView, read as
            // a FileImageSource. Any other source type would make the cast throw
            // InvalidCastException.
            return ((FileImageSource)Entorno.Todos<Image>(Entorno.Todos<CreditCardDisplayView>(pagina).First()).First().Source).File;
        });

        private static Task Guardar(Page pagina) => Anfitrion.EnUI(() => Entorno.Todos<Button>(pagina).First(b => b.Text == "Guardar Tarjeta").SendClicked());

        /// <summary>
        /// For each index in ItemsSource, takes the realised ViewCell from TemplatedItems and
        /// returns the File of the first Image inside it. The result is one brand icon name per
        /// listed card, in list order.
        /// </summary>
        private static string[] Marcas(ListView lista) => Anfitrion.EnUI(() => Enumerable.Range(0, ((System.Collections.IList)lista.ItemsSource).Count)
            .Select(i => ((FileImageSource)Entorno.Todos<Image>(((ViewCell)((ITemplatedItemsView<Cell>)lista).TemplatedItems[i]).View).First().Source).File).ToArray());

        [Fact]
        public async Task DatosDeFacturaSeGuardanYSeCarganDeNuevo()
        {
            var solicitud = await Encomienda();
            // Both invoice flags are reset first, so the true flag and positive id checked later
            // can only come from this save.
            AppConfig.IndicaGeneraFactura = false;
            AppConfig.IdClienteFactura = 0;
            await Anfitrion.EnUI(() => solicitud.CFactura.Execute(null));
            var pagina = await Entorno.Pagina<CP_ClienteFactura>();
            await Anfitrion.Esperar(() => !PopupNavigation.Instance.PopupStack.Any(), "carga de factura");
            await Anfitrion.EnUI(() =>
            {
                pagina.FindByName<MaterialTextField>("txtNombreEmpresa").Text = "Zenlano SAC";
                // The document type is chosen from App.CollectionTipoDocumento, so that catalog
                // must already be loaded by the login.
                Entorno.Todos<Picker>(pagina).First().SelectedItem = App.CollectionTipoDocumento.First(t => t.Descripcion == "RUC");
                pagina.FindByName<MaterialTextField>("txtRucEmpresa").Text = "20123456789";
                // An email without "@" must flag only txtEmail. The RUC field must stay valid and
                // no alert may be raised.
                pagina.FindByName<MaterialTextField>("txtEmail").Text = "facturas.zenlano.pe";
                pagina.FindByName<MaterialButton>("BotonRegistro").SendClicked();
            });
            await Anfitrion.Esperar(() => pagina.FindByName<MaterialTextField>("txtEmail").HasError, "correo no válido");
            Assert.False(pagina.FindByName<MaterialTextField>("txtRucEmpresa").HasError);
            Assert.Empty(Anfitrion.Alertas);
            await Anfitrion.EnUI(() =>
            {
                pagina.FindByName<MaterialTextField>("txtEmail").Text = "facturas@zenlano.pe";
                pagina.FindByName<MaterialButton>("BotonRegistro").SendClicked();
            });
            await Entorno.Alerta("Datos de facturacion registrado");
            await Entorno.Pagina<CP_SolicitarNuevo>();
            Assert.True(AppConfig.IndicaGeneraFactura);
            Assert.True(AppConfig.IdClienteFactura > 0);

            await Anfitrion.EnUI(() => solicitud.CFactura.Execute(null));
            // The predicate p != pagina waits for a newly created CP_ClienteFactura instead of
            // returning the earlier instance.
            pagina = await Entorno.Pagina<CP_ClienteFactura>(p => p != pagina);
            // The new page must load the saved data back, including the RUC selection on its view
            // model.
            await Anfitrion.Esperar(() => pagina.FindByName<MaterialTextField>("txtNombreEmpresa").Text == "Zenlano SAC", "datos cargados");
            Assert.Equal("20123456789", pagina.FindByName<MaterialTextField>("txtRucEmpresa").Text);
            Assert.Equal("facturas@zenlano.pe", pagina.FindByName<MaterialTextField>("txtEmail").Text);
            Assert.Equal("RUC", ((VM_ClienteFactura)pagina.BindingContext).SelectedTipoDocumento?.Descripcion);
        }

        [Fact]
        public async Task AgregarTarjetaListarlaConSuMarcaYElegirla()
        {
            await Encomienda("luis@zenlano.pe", "luis12345");
            // Counts the existing cards for IdCliente 2 before adding one. The ?? 0 covers a state
            // that has no Tarjetas array yet.
            int antes = ServidorZenlano.Estado["Tarjetas"]?.AsArray().Count(t => (int)t["IdCliente"] == 2) ?? 0;
            var lista = await MisTarjetas();
            // The first toolbar item of the list opens CreditCardPage.
            await Anfitrion.EnUI(() => ((IMenuItemController)lista.ToolbarItems[0]).Activate());
            var nueva = await Entorno.Pagina<CreditCardPage>();
            Assert.Equal("ic_mastercard_white", Llenar(nueva, "Luis Rojas", "5500000000000004", "0729", "123"));
            await Guardar(nueva);
            await Entorno.Alerta("Tarjeta registrada");
            // Saving returns to CP_SolicitarNuevo, not to the list, so the list is opened again to
            // check the new card.
            await Entorno.Pagina<CP_SolicitarNuevo>();

            var listado = (await MisTarjetas()).FindByName<ListView>("ListadoTarjetas");
            var tarjetas = ((System.Collections.IEnumerable)listado.ItemsSource).Cast<Zenlano.Model.Culqi.ENClienteTarjeta>().ToList();
            Assert.Equal(antes + 1, tarjetas.Count);
            Assert.Equal("ic_mastercard", Marcas(listado).Last());
            // The stored number is masked: the first six and last four digits are kept and the six
            // in between become "*". For example, 5500000000000004 becomes 550000******0004.
            Assert.Equal("550000******0004", tarjetas.Last().NumeroTarjeta);

            // Selecting a card in SelectedTarjeta mode must return to the order page, set
            // MetodoaPagoRealizado and store that card in AppConfig.ESE_ClienteTarjeta.
            await Anfitrion.EnUI(() => { listado.SelectedItem = tarjetas.Last(); });
            await Entorno.Pagina<CP_SolicitarNuevo>();
            Assert.True(AppConfig.MetodoaPagoRealizado);
            Assert.Equal(tarjetas.Last().IdClienteTarjeta, AppConfig.ESE_ClienteTarjeta.IdClienteTarjeta);
        }

        [Fact]
        public async Task TarjetaSinVencimientoMuestraElMensajeYNoSeGuarda()
        {
            await Encomienda();
            var lista = await MisTarjetas();
            // Counts cards for every client, since neither failed save may add a card for anyone.
            int antes = ServidorZenlano.Estado["Tarjetas"]?.AsArray().Count ?? 0;
            await Anfitrion.EnUI(() => ((IMenuItemController)lista.ToolbarItems[0]).Activate());
            var nueva = await Entorno.Pagina<CreditCardPage>();
            // An empty expiry must raise the missing-date alert. Then "0120" must raise the
            // invalid-year alert. After both, the page stays open and the card count is unchanged.
            Llenar(nueva, "Ana Torres", "4111111111111111", "", "123");
            await Guardar(nueva);
            await Entorno.Alerta("Ingrese fecha de vencimiento de la tarjeta.");
            Llenar(nueva, "Ana Torres", "4111111111111111", "0120", "123");
            await Guardar(nueva);
            await Entorno.Alerta("Ingrese un año de vencimiento valido.");
            Assert.Same(nueva, Anfitrion.PaginaActual);
            Assert.Equal(antes, ServidorZenlano.Estado["Tarjetas"]?.AsArray().Count ?? 0);
        }

        [Fact]
        public async Task CulqiPagadoDevuelveLaTarjetaAlCarrito()
        {
            // Reuses the two-shop cart built by CarritoTests and calls
            // ServidorZenlano.MarcarPagado("1") before opening the Culqi page.
            var vm = (VM_PedidosAgregados)(await CarritoTests.CarritoConDosComercios()).Item1.BindingContext;
            ServidorZenlano.MarcarPagado("1");
            await Anfitrion.EnUI(() => vm.CChangedCard.Execute(null));
            var culqi = await Entorno.Pagina<PP_PagoCulqi>();
            string url = Anfitrion.EnUI(() => ((UrlWebViewSource)Entorno.Todos<WebView>(culqi).First().Source).Url);
            // The page URL must carry a five-letter uppercase code, the total with shipping in
            // cents and idcliente=1, with nothing after it. The int cast truncates the cents
            // value, so a total of 12.50 gives monto=1250.
            Assert.Matches(@"/PaymentCheck/Pago/VistaPago\?cod=[A-Z]{5}&monto=" + (int)(vm.NuevoPedido.PrecioTotalConEnvio * 100) + "&idcliente=1$", url);
            // After the payment check, the view model receives a card, and PP_PedidosAgregados
            // must come back with the masked number belonging to client 1.
            await Anfitrion.Esperar(() => vm.TarjetaCliente != null, "tarjeta de Culqi");
            await Entorno.Pagina<PP_PedidosAgregados>();
            Assert.Equal(1, vm.TarjetaCliente.IdCliente);
            Assert.Equal("411111******1111", vm.TarjetaCliente.NumeroTarjeta);
        }
    }
}
