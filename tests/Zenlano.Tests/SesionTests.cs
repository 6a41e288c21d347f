/*
 * Drives the login, registration, Facebook sign-in, remembered-session and logout flows end to end
 * through the app's pages. Entorno starts the app and returns pages of a requested type. Anfitrion
 * runs actions on the UI thread, waits on conditions and collects raised alerts. Each test fills
 * MaterialTextField controls found by their XAML names and clicks buttons, then checks page types,
 * view-model state, Preferences, SecureStorage and ServidorZenlano.Estado. The remembered-session
 * tests clear App.User and call Entorno.Iniciar with conservarDatos: true, then expect the menu to
 * come back without a new login.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Plugin.FacebookClient;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using Zenlano.Host;
using Zenlano.Model;
using Zenlano.Server;
using Zenlano.View.Login.ContentPages;
using Zenlano.View.MenuPrincipal.MasterDetailPages;
using Zenlano.ViewModel.Login.ContentPages;
using Zenlano.ViewModel.MenuPrincipal.MasterDetailPages;
using XF.Material.Forms.UI;

namespace Zenlano.Tests
{
    public class SesionTests
    {
        /// <summary>
        /// Starts the app and takes the login page, then waits until the popup stack is empty, so
        /// the typing and clicking that follow happen only after every loading popup has closed.
        /// </summary>
        private static async Task<CP_Login> Login()
        {
            Entorno.Iniciar();
            var login = await Entorno.Pagina<CP_Login>();
            await Anfitrion.Esperar(() => !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(), "datos de la app");
            return login;
        }

        /// <summary>
        /// Sets both fields and clicks the login button in a single UI-thread action. It does not
        /// wait for any outcome, so callers follow it with a fixed delay, an alert wait or a page
        /// wait.
        /// </summary>
        private static Task Entrar(CP_Login login, string usuario, string clave) => Anfitrion.EnUI(() =>
        {
            login.FindByName<MaterialTextField>("txtUsuario").Text = usuario;
            login.FindByName<MaterialTextField>("txtClave").Text = clave;
            login.FindByName<Button>("BotonLogin").SendClicked();
        });

        [Fact]
        public async Task IniciarSesionValidaCamposClaveYGuardaLaSesion()
        {
            var login = await Login();
            var vm = (VM_Login)login.BindingContext;
            // With an empty user and password, both fields must be flagged and no alert raised:
            // validation is reported on the fields themselves.
            await Entrar(login, "", "");
            // A fixed pause is used here because a rejected validation produces no page and no
            // alert to wait on.
            await Task.Delay(300);
            Assert.True(login.FindByName<MaterialTextField>("txtUsuario").HasError);
            Assert.True(login.FindByName<MaterialTextField>("txtClave").HasError);
            Assert.Empty(Anfitrion.Alertas);

            // A known user with a wrong password must raise an alert containing "incorrectos".
            // MainPage must still be the NavigationPage that holds the login.
            await Entrar(login, "luis@zenlano.pe", "otra");
            await Entorno.Alerta("incorrectos");
            Assert.IsType<NavigationPage>(Application.Current.MainPage);

            var menu = await Entorno.IniciarSesion("luis@zenlano.pe", "luis12345");
            await Anfitrion.Esperar(() => (string)menu.FindByName<ListView>("ListSub").Header == "Luis", "saludo");
            // After a successful login the remember flag is "1". The session data must be in
            // SecureStorage under psecuredata and must not appear under the same key in plain
            // Preferences.
            Assert.Equal("1", Preferences.Get("precuerda", "0"));
            Assert.Contains("luis@zenlano.pe", await SecureStorage.GetAsync("psecuredata"));
            Assert.Null(Preferences.Get("psecuredata", null));
        }

        [Fact]
        public async Task RegistrarseYLuegoEntrarConEseCorreo()
        {
            var login = await Login();
            var vm = (VM_Login)login.BindingContext;
            await Anfitrion.EnUI(() => vm.CVentanaRegistro.Execute(null));
            var registro = await Entorno.Pagina<CP_Registro>();
            // The "N" format gives 32 hex digits with no hyphens, so the address is unique on
            // every run and the first registration cannot collide with an earlier one.
            string correo = $"nuevo{System.Guid.NewGuid():N}@zenlano.pe";
            await Anfitrion.EnUI(() =>
            {
                // A malformed email must set ErrorREmail on the login view model and must not
                // raise an alert.
                registro.FindByName<MaterialTextField>("txtREmail").Text = "no-es-correo";
                registro.FindByName<MaterialTextField>("txtRClave").Text = "clave9";
                registro.FindByName<MaterialTextField>("txtRNombres").Text = "Rosa";
                registro.FindByName<MaterialTextField>("txtRApellidoPaterno").Text = "Diaz";
                registro.FindByName<MaterialTextField>("txtRTelefono").Text = "999888777";
                registro.FindByName<Button>("BotonRegistro").SendClicked();
            });
            await Task.Delay(300);
            Assert.True(vm.ErrorREmail);
            Assert.Empty(Anfitrion.Alertas);

            await Anfitrion.EnUI(() =>
            {
                // Only the email changes. The other fields keep the values typed in the failed
                // attempt.
                registro.FindByName<MaterialTextField>("txtREmail").Text = correo;
                registro.FindByName<Button>("BotonRegistro").SendClicked();
            });
            // A successful registration returns to CP_Login, and the server state must then hold a
            // client whose CodUsuario equals the new address.
            await Entorno.Pagina<CP_Login>();
            Assert.Contains(ServidorZenlano.Estado["Clientes"].AsArray(), c => (string)c["CodUsuario"] == correo);

            // Registering the same address a second time must raise "ya se encuentra registrado"
            // and leave CP_Registro as the current page.
            await Anfitrion.EnUI(() => vm.CVentanaRegistro.Execute(null));
            registro = await Entorno.Pagina<CP_Registro>();
            await Anfitrion.EnUI(() =>
            {
                registro.FindByName<MaterialTextField>("txtREmail").Text = correo;
                registro.FindByName<MaterialTextField>("txtRClave").Text = "clave9";
                registro.FindByName<MaterialTextField>("txtRNombres").Text = "Rosa";
                registro.FindByName<MaterialTextField>("txtRApellidoPaterno").Text = "Diaz";
                registro.FindByName<MaterialTextField>("txtRTelefono").Text = "999888777";
                registro.FindByName<Button>("BotonRegistro").SendClicked();
            });
            await Entorno.Alerta("ya se encuentra registrado");
            Assert.IsType<CP_Registro>(Anfitrion.PaginaActual);

            await Entorno.IniciarSesion(correo, "clave9");
        }

        [Fact]
        public async Task FacebookRellenaElRegistroEntraYRecuerdaLaSesion()
        {
            var login = await Login();
            var vm = (VM_Login)login.BindingContext;
            // PerfilConfigurado feeds the Facebook client a JSON profile. The finally block resets
            // it to null so that later tests do not receive this profile.
            CrossFacebookClient.PerfilConfigurado = "{\"id\":\"10002\",\"email\":\"carla@zenlano.pe\",\"first_name\":\"Carla\",\"last_name\":\"Vega\"}";
            try
            {
                // The "R" argument takes the registration path. The profile fills
                // RegistroESE_Usuario, and the password must be a non-empty value different from
                // the Facebook id.
                await Anfitrion.EnUI(() => vm.CLogeoFacebook.Execute("R"));
                await Anfitrion.Esperar(() => vm.RegistroESE_Usuario?.Email == "carla@zenlano.pe", "registro con Facebook");
                Assert.Equal("Carla", vm.RegistroESE_Usuario.Nombres);
                Assert.NotEqual("10002", vm.RegistroESE_Usuario.Clave);
                Assert.NotEmpty(vm.RegistroESE_Usuario.Clave);

                // un perfil sin correo ni foto (no se pidieron permisos)
                CrossFacebookClient.PerfilConfigurado = "{\"id\":\"10003\",\"name\":\"Eva Paz\",\"last_name\":\"Paz\"}";
                // LoadData with a profile that has no email must still build Profile, taking Name
                // from "name" and leaving Email null.
                await Anfitrion.EnUI(() => vm.LoadData());
                Assert.Equal(("Eva Paz", null), (vm.Profile.Name, vm.Profile.Email));

                // Logging in with the unregistered profile must show FacebookNoRegistrado and end
                // back on the login page.
                await Anfitrion.EnUI(() => login.FindByName<Button>("BotonLoginFacebook").SendClicked());
                await Entorno.Alerta(Zenlano.Configuration.Mensajes.FacebookNoRegistrado);
                await Anfitrion.Esperar(() => Anfitrion.PaginaActual == login, "CP_Login sin la carga");

                // This profile matches an existing client, so the Facebook button must land on
                // GenericMenu with App.User.NumRel equal to 1.
                CrossFacebookClient.PerfilConfigurado = "{\"id\":\"10001\",\"email\":\"ana@zenlano.pe\",\"first_name\":\"Ana\",\"last_name\":\"Torres\"}";
                await Anfitrion.EnUI(() => login.FindByName<Button>("BotonLoginFacebook").SendClicked());
                await Anfitrion.Esperar(() => Application.Current.MainPage is GenericMenu && App.User?.NumRel == 1, "menú por Facebook");
            }
            finally { CrossFacebookClient.PerfilConfigurado = null; }

            // The user and both catalog collections are cleared before the restart. The later
            // assertions can then pass only if the remembered Facebook session reloads them, not
            // because earlier values are left behind.
            App.User = null;
            App.CollectionTipoPago = new System.Collections.ObjectModel.ObservableCollection<Zenlano.Model.eMaestroCatalogo>();
            App.CollectionTipoDocumento = new System.Collections.ObjectModel.ObservableCollection<Zenlano.Model.eMaestroCatalogo>();
            Entorno.Iniciar(conservarDatos: true);
            await Anfitrion.Esperar(() => Application.Current.MainPage is GenericMenu && App.User?.NumRel == 1, "sesión de Facebook recordada");
            Assert.Equal("1", Preferences.Get("pconfb", "0"));
            var menu = (GenericMenu)Application.Current.MainPage;
            // The greeting header together with non-empty payment and document-type catalogs
            // confirms that the restarted app reloaded both the user and the catalogs.
            await Anfitrion.Esperar(() => (string)menu.FindByName<ListView>("ListSub").Header == "Ana"
                && App.CollectionTipoPago.Any() && App.CollectionTipoDocumento.Any(), "saludo y catálogos");
        }

        [Fact]
        public async Task SesionRecordadaPorClave()
        {
            await Entorno.IniciarSesion("ana@zenlano.pe", "ana12345");
            // The same restart check as the Facebook case, for an email-and-password login. The
            // app must rebuild App.User on its own and show the menu with the greeting.
            App.User = null;
            Entorno.Iniciar(conservarDatos: true);
            await Anfitrion.Esperar(() => Application.Current.MainPage is GenericMenu && App.User?.Nombre == "Ana", "sesión recordada");
            var menu = (GenericMenu)Application.Current.MainPage;
            await Anfitrion.Esperar(() => (string)menu.FindByName<ListView>("ListSub").Header == "Ana", "saludo");
        }

        [Fact]
        public async Task MenuLateralAbreSusPaginasYRegistraElPush()
        {
            // Logs in with Entorno's default credentials. The push check below expects the
            // notification to be registered under CodUsuario "1".
            var menu = await Entorno.IniciarSesion();
            var lista = menu.FindByName<ListView>("ListSub");
            // Waits for ItemsSource to be filled before reading it. The first entry must be
            // HISTORIAL DE PEDIDO, and selecting it must open CP_ListadoPedidos.
            await Anfitrion.Esperar(() => lista.ItemsSource?.Cast<ESE_MenuApp>().Any() == true, "menú cargado");
            var historial = lista.ItemsSource.Cast<ESE_MenuApp>().First();
            Assert.Equal("HISTORIAL DE PEDIDO", historial.Abreviatura);
            await Anfitrion.EnUI(() => { lista.SelectedItem = historial; });
            await Entorno.Pagina<Zenlano.View.MisPedidos.ContentPages.CP_ListadoPedidos>();

            // An item whose Layout names no existing page must raise "No se encuentra esta pagina"
            // instead of navigating.
            await Anfitrion.EnUI(() => { lista.SelectedItem = new ESE_MenuApp { Layout = "NoExiste.Pagina" }; });
            await Entorno.Alerta("No se encuentra esta pagina");

            // Login also registers a push token: the server must hold a Notificaciones entry for
            // CodUsuario "1" with a non-empty Token. The ?. chain makes the condition false
            // instead of throwing while the array is still absent.
            await Anfitrion.Esperar(() => ServidorZenlano.Estado["Notificaciones"]?.AsArray().Any(n => n["CodUsuario"]?.ToString() == "1" && n["Token"]?.ToString() != "") == true, "registro del push con su id");
        }

        [Fact]
        public async Task CerrarSesionPideConfirmacion()
        {
            var menu = await Entorno.IniciarSesion();
            var vm = (VM_GenericMenu)menu.BindingContext;
            // The queued false answers the close confirmation, so the menu must stay as MainPage.
            Anfitrion.Respuestas.Enqueue(false);
            await Anfitrion.EnUI(() => vm.CCloseapp.Execute(null));
            await Entorno.Alerta(Zenlano.Configuration.Mensajes.CerrarApp);
            Assert.Same(menu, Application.Current.MainPage);

            // No answer is queued this time. The same command must then reach CP_Login, remove
            // psecuredata from SecureStorage and leave the remember flag at "0".
            await Anfitrion.EnUI(() => vm.CCloseapp.Execute(null));
            await Entorno.Pagina<CP_Login>();
            Assert.Null(await SecureStorage.GetAsync("psecuredata"));
            Assert.Equal("0", Preferences.Get("precuerda", "0"));
        }
    }
}
