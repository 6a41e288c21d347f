/*
 * End-to-end xUnit tests for the shopping cart, driven through the real pages and view models. The
 * shared helper CarritoConDosComercios logs in, picks the "Casa" address, adds one article from
 * each of two businesses and opens the cart popup. The tests then go through the cart's steps:
 * quantities, removal and editing, scheduled date, delivery data, invoice data and payment. They
 * finish by checking the in-memory server state, ServidorZenlano.Estado. Every UI mutation runs
 * inside Anfitrion.EnUI. Every wait is an Anfitrion.Esperar condition, usually combined with
 * SinCarga so that no other popup is still open.
 */
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zenlano.Host;
using Zenlano.Model;
using Zenlano.Server;
using Zenlano.View.Home.ContentPages;
using Zenlano.View.Home.ContentViews;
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
        /// <summary>
        /// Taps the last button of row fila veces times in one UI dispatch. Row 1 is the second
        /// cart line, so Mas(lista, 1, 2) raises that article from 1 to 3.
        /// </summary>
        private static Task Mas(ListView lista, int fila, int veces) => Anfitrion.EnUI(() =>
        {
            for (int i = 0; i < veces; i++) Entorno.Todos<Button>(Entorno.Celda(lista, fila)).Last().SendClicked();
        });

        /// <summary>
        /// Looks up a Material text field of the invoice form by its XAML name; the name must match
        /// exactly or the lookup yields nothing usable.
        /// </summary>
        private static XF.Material.Forms.UI.MaterialTextField Campo(CV_DatosFactura f, string nombre) => f.FindByName<XF.Material.Forms.UI.MaterialTextField>(nombre);

        /// <summary>"¿Desea factura?": espera los datos guardados del cliente en el formulario.</summary>
        private static async Task<CV_DatosFactura> DeseaFactura(CV_DatosEntrega datos)
        {
            // The delivery view holds exactly one invoice form, and that form holds one switch;
            // Single throws if either count changes.
            var factura = Entorno.Todos<CV_DatosFactura>(datos).Single();
            await Anfitrion.EnUI(() => { Entorno.Todos<Switch>(factura).Single().IsToggled = true; });
            // The email field becoming visible is the sign that the form opened. SinCarga makes
            // sure the load of saved client data has finished before the form is read.
            await Anfitrion.Esperar(() => Campo(factura, "txtEmail").IsVisible && SinCarga(), "datos de factura");
            return factura;
        }

        /// <summary>Llena el formulario de factura (RUC) y pulsa "Aceptar".</summary>
        private static Task Facturar(CV_DatosFactura factura, string nombre) => Anfitrion.EnUI(() =>
        {
            // With an empty name, the form is expected to flag txtNombreEmpresa and register
            // nothing; the validation test relies on this.
            Campo(factura, "txtNombreEmpresa").Text = nombre;
            // The document type is taken from the app-wide catalogue by its description, so the
            // "RUC" entry must exist once it is loaded.
            Entorno.Todos<Picker>(factura).Single().SelectedItem = App.CollectionTipoDocumento.First(t => t.Descripcion == "RUC");
            Campo(factura, "txtRucEmpresa").Text = "20123456789";
            Campo(factura, "txtEmail").Text = "compras@empresa.pe";
            Entorno.Todos<Button>(factura).Single(b => b.Text == "Aceptar").SendClicked();
        });

        /// <summary>
        /// True when the only popups on the stack are the cart and the product detail; any other
        /// popup makes it false. Waits that include it therefore hold until such extra popups
        /// close.
        /// </summary>
        private static bool SinCarga() => !PopupNavigation.Instance.PopupStack.Any(p => !(p is PP_PedidosAgregados) && !(p is PP_DescripcionProducto));

        /// <summary>Entra, elige la dirección "Casa", agrega un artículo de cada comercio (Pollería, Pizzería) y abre el carrito.</summary>
        internal static async Task<(PP_PedidosAgregados, VM_PedidosAgregados, VM_EtiquetaEmpresa)> CarritoConDosComercios()
        {
            await Entorno.IniciarSesion();
            var home = await Entorno.Pagina<CP_Home>();
            // Home is usable only once categories have arrived and no extra popup remains.
            await Anfitrion.Esperar(() => home.vm.SelectedCategoria.Any() && SinCarga(), "categorías");
            await Anfitrion.EnUI(() => home.vm.CChangedUbication.Execute(null));
            var ubicacion = await Entorno.Pagina<PP_Ubicacion>();
            var vmU = (VM_Ubicacion)ubicacion.BindingContext;
            await Anfitrion.Esperar(() => vmU.CollectionESE_DireccionCliente.Any(), "direcciones");
            await Anfitrion.EnUI(() => vmU.CChangedLocation.Execute(vmU.CollectionESE_DireccionCliente.First(d => d.EtiquetaDireccion == "Casa")));
            // Choosing "Casa" is confirmed by the app-wide origin address switching to id 1.
            await Anfitrion.Esperar(() => App.DireccionOrigen.IdDireccion == 1 && SinCarga(), "dirección");
            await Anfitrion.EnUI(() => home.vm.CSelectedCategoria.Execute(home.vm.SelectedCategoria.First()));
            var lista = await Entorno.Pagina<CP_ListaEmpresa>();
            var vmL = (VM_ListaEmpresa)lista.BindingContext;
            // The chosen category must list exactly two businesses; the loop below depends on ids
            // 1 and 2 both being present.
            await Anfitrion.Esperar(() => vmL.CollectionESE_ListaEmpresa.Count == 2 && SinCarga(), "comercios");
            VM_EtiquetaEmpresa vmE = null;
            // Adds article 1 from business 1, then article 4 from business 2, so the cart spans
            // two businesses and yields two orders.
            foreach (var (empresa, articulo) in new[] { (1, 1), (2, 4) })
            {
                await Anfitrion.EnUI(() => vmL.CSelectedEmpresa.Execute(vmL.CollectionESE_ListaEmpresa.First(e => e.IdEmpresa == empresa)));
                var pagina = await Entorno.Pagina<CP_EtiquetaEmpresa>();
                // vmE is overwritten on each pass, so after the loop it belongs to business 2's
                // page, which stays open.
                vmE = (VM_EtiquetaEmpresa)pagina.BindingContext;
                await Anfitrion.Esperar(() => vmE.CollectionESE_Articulo.Any() && SinCarga(), "artículos");
                await Anfitrion.EnUI(() => vmE.CDescipcionProducto.Execute(vmE.CollectionESE_Articulo.First(a => a.IdArticulo == articulo)));
                var detalle = await Entorno.Pagina<PP_DescripcionProducto>();
                // The last button of the product detail adds the article to the cart.
                await Anfitrion.EnUI(() => Entorno.Todos<Button>(detalle).Last().SendClicked());
                // The add is done when the page's cart badge equals the app-wide cart count and
                // the article appears in that list.
                await Anfitrion.Esperar(() => vmE.CantidadCarrito == App.ArticulosAgregadosCarrito.Count && App.ArticulosAgregadosCarrito.Any(a => a.IdArticulo == articulo) && SinCarga(), "agregado");
                // Only the first business page is popped, returning to the list so the second
                // business can be chosen; the second page stays so the cart opens from it.
                if (empresa == 1) await Anfitrion.EnUI(() => pagina.Navigation.PopAsync());
            }
            await Anfitrion.EnUI(() => vmE.COpenMisArticulos.Execute(null));
            var carrito = await Entorno.Pagina<PP_PedidosAgregados>();
            await Anfitrion.Esperar(SinCarga, "carrito");
            return (carrito, (VM_PedidosAgregados)carrito.BindingContext, vmE);
        }

        [Fact]
        public async Task CarritoCambiaCantidadQuitaYEdita()
        {
            var (carrito, vm, _) = await CarritoConDosComercios();
            var lista = Entorno.Todos<ListView>(carrito).First();
            // Two businesses in the cart produce the header for two orders.
            Assert.Equal("Se generaran 2 Pedidos.", lista.Header);
            // Shipping is read from the view model rather than fixed, so only the product prices
            // are hard-coded.
            double envio = vm.NuevoPedido.PrecioCostoEnvio;
            // Initial total is 18.90 for article 1 plus 7.00 for article 4 plus shipping, rounded
            // to two decimals.
            Assert.Equal(System.Math.Round(18.9 + 7 + envio, 2), vm.NuevoPedido.PrecioTotalConEnvio);

            // Two extra taps on the second row take article 4 from quantity 1 to 3.
            await Mas(lista, 1, 2);
            Assert.Equal(3, vm.NuevoPedido.ListArticulo[1].Cantidad);
            // Product subtotal becomes 18.90 + 3 × 7.00 = 39.90.
            Assert.Equal("S/.39.90", vm.NuevoPedido.PrecioProductoMoneda);
            Assert.Equal(System.Math.Round(39.9 + envio, 2), vm.NuevoPedido.PrecioTotalConEnvio);
            Assert.StartsWith("{4,3,21,", vm.NuevoPedido.ListArticulo[1].ArrayListDet);

            // Row 0 is article 1; its last image removes the line from the cart.
            var pollo = Entorno.Celda(lista, 0);
            await Anfitrion.EnUI(() => Entorno.Tocar(Entorno.Todos<Image>(pollo).Last()));
            await Anfitrion.Esperar(() => vm.NuevoPedido.ListArticulo.Count == 1 && SinCarga(), "artículo quitado");
            Assert.Equal(4, App.ArticulosAgregadosCarrito.Single().IdArticulo);
            // After removal only article 4 at quantity 3 remains: 3 × 7.00 = 21.00.
            Assert.Equal("S/.21.00", vm.NuevoPedido.PrecioProductoMoneda);

            // The product photo is the first StackLayout in the row that has a gesture recognizer;
            // tapping it opens the detail for editing.
            var foto = Entorno.Todos<StackLayout>(Entorno.Celda(lista, 0)).First(l => l.GestureRecognizers.Any());
            await Anfitrion.EnUI(() => Entorno.Tocar(foto));
            var detalle = await Entorno.Pagina<PP_DescripcionProducto>();
            await Anfitrion.Esperar(SinCarga, "sin carga");
            // The detail opens with the cart quantity of 3, not a fresh quantity.
            Assert.Equal(3, ((VM_DescripcionProducto)detalle.BindingContext).ESE_Articulo.Cantidad);
            // Opening the detail from the cart also closes the cart popup.
            Assert.DoesNotContain(carrito, PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task EditarDesdeOtroComercioConservaElComercioDelArticulo()
        {
            // vmE belongs to business 2's page, so the edit of article 1 starts from another
            // business's context.
            var (carrito, _, vmE) = await CarritoConDosComercios();
            var pollo = App.ArticulosAgregadosCarrito.Single(a => a.IdArticulo == 1);
            var foto = Entorno.Todos<StackLayout>(Entorno.Celda(Entorno.Todos<ListView>(carrito).First(), 0)).First(l => l.GestureRecognizers.Any());
            await Anfitrion.EnUI(() => Entorno.Tocar(foto));
            var detalle = await Entorno.Pagina<PP_DescripcionProducto>();
            await Anfitrion.Esperar(SinCarga, "sin carga");
            await Anfitrion.EnUI(() => Entorno.Todos<Button>(detalle).Last().SendClicked());
            await Entorno.SinPopups("artículo editado");
            // After saving the edit, both the article's IdEmpresa and its Empresa object must
            // still point to business 1.
            Assert.Equal((1, 1), (pollo.IdEmpresa, pollo.Empresa.IdEmpresa));
            await Anfitrion.EnUI(() => vmE.COpenMisArticulos.Execute(null));
            // The predicate skips the closed cart instance and waits for the newly opened one.
            carrito = await Entorno.Pagina<PP_PedidosAgregados>(p => p != carrito);
            Assert.Equal("Se generaran 2 Pedidos.", Entorno.Todos<ListView>(carrito).First().Header);
        }

        /// <summary>"Continuar..." del paso 1: espera los días del paso 2.</summary>
        private static async Task<(CollectionView dias, CollectionView horas)> Continuar(PP_PedidosAgregados carrito, VM_PedidosAgregados vm)
        {
            // The "Continuar..." button moves from step 1 to the date step.
            await Anfitrion.EnUI(() => Entorno.Todos<Button>(carrito).First(b => b.Text == "Continuar...").SendClicked());
            // Step 2 counts as ready once IsShowView2 is set and the day list is loaded.
            await Anfitrion.Esperar(() => vm.IsShowView2 && vm.CollectionDias.Any() && SinCarga(), "días");
            // The scheduling view holds two CollectionViews, in order: days first, then hours.
            var vistas = Entorno.Todos<CollectionView>(Entorno.Todos<CV_FechaProgramada>(carrito).Single()).ToList();
            return (vistas[0], vistas[1]);
        }

        [Fact]
        public async Task FechaProgramadaDiaYHoraOLoMasRapido()
        {
            var (carrito, vm, _) = await CarritoConDosComercios();
            var (dias, horas) = await Continuar(carrito, vm);
            // Index 1 picks the second offered day.
            var dia = vm.CollectionDias[1];
            await Anfitrion.EnUI(() => { dias.SelectedItem = dia; });
            // That day is expected to offer exactly four hour ranges.
            await Anfitrion.Esperar(() => vm.CollectionHora.Count == 4 && SinCarga(), "horas");
            Assert.True(dia.IsSelected);
            Assert.All(vm.CollectionHora, h => Assert.Equal(dia.FechaHoriario, h.FechaHoriario));
            // Picking the third range, index 2, is expected to be 15:00 - 17:00 and to move
            // straight to step 3.
            await Anfitrion.EnUI(() => { horas.SelectedItem = vm.CollectionHora[2]; });
            Assert.True(vm.IsShowView3);
            Assert.Equal($"{dia.NombreDia} 15:00 - 17:00", vm.NuevoPedido.DiaHoraText);
            Assert.Equal(dia.FechaHoriario, vm.NuevoPedido.FechaEntrega);

            // The first image in the delivery view goes back to step 2.
            await Anfitrion.EnUI(() => Entorno.Tocar(Entorno.Todos<Image>(Entorno.Todos<CV_DatosEntrega>(carrito).Single()).First()));
            await Anfitrion.Esperar(() => vm.IsShowView2 && SinCarga(), "paso 2");
            // The switch selects "as fast as possible"; it reaches step 3 at once and replaces the
            // scheduled text.
            await Anfitrion.EnUI(() => { Entorno.Todos<Switch>(Entorno.Todos<CV_FechaProgramada>(carrito).Single()).Single().IsToggled = true; });
            Assert.True(vm.IsShowView3);
            Assert.Equal("Lo Más Rápido Posible", vm.NuevoPedido.DiaHoraText);
        }

        /// <summary>Del carrito al paso 3 por "lo más rápido posible".</summary>
        private static async Task<CV_DatosEntrega> Paso3(PP_PedidosAgregados carrito, VM_PedidosAgregados vm)
        {
            await Continuar(carrito, vm);
            // Turning on "as fast as possible" skips choosing a day and an hour.
            await Anfitrion.EnUI(() => { Entorno.Todos<Switch>(Entorno.Todos<CV_FechaProgramada>(carrito).Single()).Single().IsToggled = true; });
            return Entorno.Todos<CV_DatosEntrega>(carrito).Single();
        }

        /// <summary>
        /// The first picker of the delivery view is the payment type, chosen by its catalogue
        /// description.
        /// </summary>
        private static Task Pagar(CV_DatosEntrega datos, string tipo) =>
            Anfitrion.EnUI(() => { Entorno.Todos<Picker>(datos).First().SelectedItem = App.CollectionTipoPago.First(t => t.Descripcion == tipo); });

        /// <summary>
        /// Number of orders stored by the fake server; a missing "Pedidos" entry counts as 0.
        /// </summary>
        private static int Pedidos() => ServidorZenlano.Estado["Pedidos"]?.AsArray().Count ?? 0;

        [Fact]
        public async Task DatosFacturaSeValidanGuardanYCarganDeNuevo()
        {
            var (carrito, vm, _) = await CarritoConDosComercios();
            var factura = await DeseaFactura(await Paso3(carrito, vm));
            // An empty company name must be rejected on the field, and the order keeps
            // IdClienteFactura at 0.
            await Facturar(factura, "");
            Assert.True(Campo(factura, "txtNombreEmpresa").HasError);
            Assert.Equal(0, vm.NuevoPedido.IdClienteFactura);

            // A random six-character suffix keeps the name distinct from invoice data saved by
            // earlier runs.
            string nombre = "Empresa " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            await Facturar(factura, nombre);
            await Entorno.Alerta("Datos de facturacion registrado");
            // The invoice record for client 1 must exist once; its key names are used exactly as
            // the server stores them.
            var guardada = ServidorZenlano.Estado["Facturas"].AsArray().Single(f => (int)f["IdCliente"] == 1);
            Assert.Equal(nombre, (string)guardada["nom_clte"]);
            Assert.Equal((int)guardada["IdClienteactura"], vm.NuevoPedido.IdClienteFactura);

            var antes = vm.DatosFactura;
            // Turning the switch off and on reloads the saved data; the new DatosFactura reference
            // signals that the reload has finished.
            await Anfitrion.EnUI(() => { Entorno.Todos<Switch>(factura).Single().IsToggled = false; Entorno.Todos<Switch>(factura).Single().IsToggled = true; });
            await Anfitrion.Esperar(() => vm.DatosFactura != antes && SinCarga(), "datos cargados");
            Assert.Equal(nombre, Campo(factura, "txtNombreEmpresa").Text);
            Assert.Equal("RUC", ((eMaestroCatalogo)Entorno.Todos<Picker>(factura).Single().SelectedItem).Descripcion);
        }

        [Fact]
        public async Task PagoEfectivoCalculaElVueltoOCantidadExacta()
        {
            var (carrito, vm, _) = await CarritoConDosComercios();
            var datos = await Paso3(carrito, vm);
            await Pagar(datos, "Efectivo");
            Assert.True(vm.PropertyIsVisiblePagoEfectivo);
            // Choosing "Efectivo" shows the cash panel and sets payment type 2.
            Assert.Equal(2, vm.NuevoPedido.IdTipoPago);
            var efectivo = Entorno.Todos<CV_PagoEfectivo>(datos).Single();
            var ok = Entorno.Todos<Button>(efectivo).Single();
            var monto = Entorno.Todos<Entry>(efectivo).Single();
            await Anfitrion.EnUI(() => ok.SendClicked());
            // Confirming with an empty amount is refused.
            await Entorno.Alerta("Tiene que ingresar el monto con lo que pagara");
            await Anfitrion.EnUI(() => { monto.Text = "10"; ok.SendClicked(); });
            // 10 is below the total, so the message quotes the formatted total.
            await Entorno.Alerta("El monto tiene que ser mayor a " + vm.NuevoPedido.PrecioTotalConEnvioMoneda);

            await Anfitrion.EnUI(() => { monto.Text = "100"; ok.SendClicked(); });
            // Change is 100 minus the total, rounded; for example a total of 45.50 gives 54.50.
            Assert.Equal(System.Math.Round(100 - vm.NuevoPedido.PrecioTotalConEnvio, 2), vm.NuevoPedido.Vuelto);
            // The last label shows the change with "S/." and an invariant "#,0.00" format, e.g.
            // "S/.54.50".
            Assert.Equal("S/." + vm.NuevoPedido.Vuelto.ToString("#,0.00", System.Globalization.CultureInfo.InvariantCulture), Entorno.Todos<Label>(efectivo).Last().Text);
            Assert.False(vm.PropertyIsVisiblePagoEfectivo);

            // The exact-amount switch sets the amount paid to the total, zeroes the change and
            // disables the amount entry.
            await Anfitrion.EnUI(() => { Entorno.Todos<Switch>(efectivo).Single().IsToggled = true; });
            Assert.Equal(vm.NuevoPedido.PrecioTotalConEnvio, vm.NuevoPedido.ClientePagaCon);
            Assert.Equal(0, vm.NuevoPedido.Vuelto);
            Assert.False(monto.IsEnabled);
        }

        [Fact]
        public async Task PagoConTarjetaRechazadaNoRealizaElPedido()
        {
            var (carrito, vm, _) = await CarritoConDosComercios();
            var datos = await Paso3(carrito, vm);
            await Pagar(datos, "Tarjeta");
            // Choosing "Tarjeta" opens the card payment popup. The card service answers with an
            // error alert, and the flow returns to the cart.
            await Entorno.Pagina<Zenlano.View.Tarjeta.PopupPages.PP_PagoCulqi>();
            await Entorno.Alerta("No se puede acceder, intente más tarde.");
            await Entorno.Pagina<PP_PedidosAgregados>();
            int antes = Pedidos();
            // The last button of the delivery view submits the order; without a card it only shows
            // a warning.
            await Anfitrion.EnUI(() => Entorno.Todos<Button>(datos).Last().SendClicked());
            await Entorno.Alerta("Ingrese o seleccione una tarjeta de credito.");
            Assert.Equal(antes, Pedidos());
        }

        [Fact]
        public async Task RealizarPedidoGuardaUnPedidoPorComercio()
        {
            var (carrito, vm, vmE) = await CarritoConDosComercios();
            // Article 4 goes to quantity 3 before checkout.
            await Mas(Entorno.Todos<ListView>(carrito).First(), 1, 2);
            var (dias, horas) = await Continuar(carrito, vm);
            var dia = vm.CollectionDias[0];
            await Anfitrion.EnUI(() => { dias.SelectedItem = dia; });
            await Anfitrion.Esperar(() => vm.CollectionHora.Any() && SinCarga(), "horas");
            await Anfitrion.EnUI(() => { horas.SelectedItem = vm.CollectionHora[0]; });
            var datos = Entorno.Todos<CV_DatosEntrega>(carrito).Single();
            var guardar = Entorno.Todos<Button>(datos).Last();
            int antes = Pedidos();
            await Anfitrion.EnUI(() => guardar.SendClicked());
            // Submitting before a payment type is chosen is refused with an alert.
            await Entorno.Alerta("Seleccione Tipo de pago.");

            await Facturar(await DeseaFactura(datos), "Comercial Ana SAC");
            await Entorno.Alerta("Datos de facturacion registrado");
            await Pagar(datos, "Efectivo");
            await Anfitrion.EnUI(() => { Entorno.Todos<Entry>(Entorno.Todos<CV_PagoEfectivo>(datos).Single()).Single().Text = "100"; });
            // Queues a "no" for the next confirmation dialog, so the two-riders prompt is
            // declined.
            Anfitrion.Respuestas.Enqueue(false);
            await Anfitrion.EnUI(() => guardar.SendClicked());
            await Entorno.Alerta("El pedido sera realizado por 2 Motorizados");
            // Gives a declined submit time to reach the server if it wrongly did; the count must
            // stay the same.
            await Task.Delay(300);
            Assert.Equal(antes, Pedidos());

            // The second submit has no queued "no"; it ends in the success alert and a return to
            // Home.
            await Anfitrion.EnUI(() => guardar.SendClicked());
            await Entorno.Alerta("Pedido Realizado..!");
            await Entorno.Pagina<CP_Home>();
            Assert.Empty(App.ArticulosAgregadosCarrito);
            // On success the cart and the badge of business 2's page are both emptied.
            Assert.Equal(0, vmE.CantidadCarrito);
            // Orders added by this test are those past the count taken before submitting.
            var nuevos = ServidorZenlano.Estado["Pedidos"].AsArray().Skip(antes).ToList();
            // One order per business, in cart order: business 1 with quantity 1, business 2 with
            // quantity 3.
            Assert.Equal(new[] { 1, 2 }, nuevos.Select(p => (int)p["IdEmpresa"]));
            Assert.Equal(new[] { 1, 3 }, nuevos.Select(p => (int)p["ListArticulo"][0]["Cantidad"]));
            int idFactura = (int)ServidorZenlano.Estado["Facturas"].AsArray().Single(f => (int)f["IdCliente"] == 1)["IdClienteactura"];
            Assert.All(nuevos, p =>
            {
                Assert.Equal(1, (int)p["IdCliente"]);
                Assert.Equal(idFactura, (int)p["IdClienteFactura"]);
                // The scheduled date is stored as the day's date, a space, then the chosen hour
                // range.
                Assert.Equal(dia.FechaHoriario + " " + vm.CollectionHora[0].RangoHoras, (string)p["FechaProgramada"]);
                // Each order's change is computed against its own total, not the combined total.
                Assert.Equal(System.Math.Round(100 - (double)p["PrecioTotalConEnvio"], 2), (double)p["Vuelto"]);
                Assert.InRange((double)p["TotalKm"], 1, 10);
            });
        }
    }
}
