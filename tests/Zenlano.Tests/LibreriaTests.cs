/*
 * Checks library behaviour on its own, against the running test server. It covers how the REST
 * client turns an unsuccessful response into an exception, when dialog button actions run, and
 * that navigating with data to a plain page records no errors.
 */
using System.Threading.Tasks;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Model;
using CynoZa.XamarinForms.Navigation;
using CynoZa.XamarinForms.Services;
using Xunit;
using Zenlano.Configuration;
using Zenlano.Host;
using Zenlano.Model;

namespace Zenlano.Tests
{
    public class LibreriaTests
    {
        [Fact]
        public async Task RestClientConvierteUnaRespuestaNoExitosaEnEMessageWebServices()
        {
            Entorno.Iniciar();
            // An unknown service path makes the server answer 404. The client must throw
            // EMessageWebServices carrying that status code, not return a value.
            var error = await Assert.ThrowsAsync<EMessageWebServices>(() => new RestClient<ESE_Usuario>().StarAsync("wsrMovilZenlanoExpress.svc/NoExiste", new ESE_Usuario()));
            Assert.Equal(404, error.Codigo);
            // The route-based call is checked the same way, with a base URL constant and a null
            // body.
            error = await Assert.ThrowsAsync<EMessageWebServices>(() => new RestClient<eTransaccion>().StarAsyncRoute(RouteServices.BaseUrlZenlanoApi, "ZenlanoApi/ZenlanoExpress.svc/NoExiste", null));
            Assert.Equal(404, error.Codigo);
        }

        [Fact]
        public async Task DialogEjecutaLaAccionDelBotonPulsadoAntesDeTerminar()
        {
            Entorno.Iniciar();
            await Entorno.Pagina<Zenlano.View.Login.ContentPages.CP_Login>();
            string pulsado = "";
            await Anfitrion.EnUI(async () =>
            {
                // The assertion right after the await proves the button action has already run by
                // the time the returned task completes.
                await Dialog.DisplayAlert("t", "dos botones", TypeButton.SiCancelar, onTouchButton2: () => pulsado = "reintentar");
                Assert.Equal("reintentar", pulsado);
                await Dialog.DisplayAlert("t", "un botón", TypeButton.Ok, () => pulsado = "ok");
                Assert.Equal("ok", pulsado);
            });
        }

        [Fact]
        public async Task GoConDatosAUnaPaginaQueNoLosRecibe()
        {
            await Entorno.IniciarSesion();
            // The error count is taken after login, so errors recorded during start-up do not
            // count against the navigation.
            int errores = Anfitrion.Errores.Count;
            var pagina = new Xamarin.Forms.ContentPage();
            await Anfitrion.EnUI(() => new QuadatroNavigation().Go(pagina, "datos"));
            await Entorno.Pagina<Xamarin.Forms.ContentPage>(p => p == pagina);
            // An empty action on the UI thread lets work queued by the navigation run before the
            // error count is compared.
            await Anfitrion.EnUI(() => { });
            Assert.Equal(errores, Anfitrion.Errores.Count);
        }
    }
}
