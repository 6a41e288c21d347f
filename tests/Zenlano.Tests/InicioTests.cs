/*
 * Checks app start-up: with no session, with a remembered-session flag, and with no reachable
 * server. Each test restarts the app through Entorno or Anfitrion and then waits on the current
 * page, the catalogs, the popup stack and the recorded alerts.
 */
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xunit;
using Zenlano.Host;
using Zenlano.View.Helps;
using Zenlano.View.Login.ContentPages;
using Zenlano.View.MenuPrincipal.MasterDetailPages;

namespace Zenlano.Tests
{
    public class InicioTests
    {
        [Fact]
        public async Task SinSesionMuestraLoginYCargaLosCatalogos()
        {
            // Without preserved data, Iniciar clears preferences and empties both catalogs. Their
            // counts rising above zero therefore come from this start.
            Entorno.Iniciar();
            await Entorno.Pagina<CP_Login>();
            await Anfitrion.Esperar(() => App.CollectionTipoPago.Count > 0 && App.CollectionTipoDocumento.Count > 0, "catálogos");
            await Anfitrion.Esperar(() => !PopupNavigation.Instance.PopupStack.OfType<LoadingPage>().Any(), "sin carga");
            Assert.Contains(App.CollectionTipoPago, c => c.Descripcion == "Efectivo");
            Assert.Empty(Anfitrion.Alertas);
        }

        [Fact]
        public async Task ConSesionRecordadaAbreElMenu()
        {
            // The flag is set on cleared preferences, so the app opens the menu directly but has
            // no stored credentials to log in again with.
            Entorno.Iniciar(recordarSesion: true);
            await Anfitrion.Esperar(() => Xamarin.Forms.Application.Current.MainPage is GenericMenu, "menú");
            // sin datos guardados el nuevo inicio de sesión es rechazado y vuelve al login
            await Entorno.Alerta("no se encuentra registrado");
            await Entorno.Pagina<CP_Login>();
            await Anfitrion.Esperar(() => App.CollectionTipoPago.Count > 0 && !PopupNavigation.Instance.PopupStack.Any(), "catálogos del login");
        }

        [Fact]
        public async Task SinServidorMuestraElErrorDeLaApp()
        {
            // Preferences are cleared by hand because this test starts the host directly, without
            // the clearing that Entorno.Iniciar does.
            Xamarin.Essentials.Preferences.Clear();
            // Points the app at an address other than the test server's, so its start-up requests
            // get no valid answer.
            Anfitrion.Iniciar("http://127.0.0.1:9/");
            Anfitrion.Respuestas.Enqueue(false);
            await Entorno.Pagina<CP_Login>();
            // Exactly one alert is expected, and the loading popup must close afterwards.
            await Anfitrion.Esperar(() => Anfitrion.Alertas.Count == 1, "alerta de error");
            await Entorno.SinPopups("sin carga");
        }
    }
}
