using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xunit;
using Zenlano.Host;
using Zenlano.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zenlano.Tests
{
    /// <summary>Un servidor por ejecución, en un puerto libre de 127.0.0.1; cada prueba inicia la app de nuevo.</summary>
    public static class Entorno
    {
        private static WebApplication servidor;
        public static string Url { get; private set; }

        public static App Iniciar(bool recordarSesion = false, bool conservarDatos = false)
        {
            if (servidor == null)
            {
                var escucha = new TcpListener(IPAddress.Loopback, 0);
                escucha.Start();
                Url = $"http://127.0.0.1:{((IPEndPoint)escucha.LocalEndpoint).Port}/";
                escucha.Stop();
                servidor = ServidorZenlano.Crear(Url);
                servidor.StartAsync().GetAwaiter().GetResult();
            }
            // Sin datos conservados también los catálogos empiezan vacíos, así las esperas de "datos de la app"
            // ven la carga de esta app y no la de una prueba anterior.
            if (!conservarDatos)
            {
                Preferences.Clear(); SecureStorage.RemoveAll();
                App.CollectionTipoPago = new System.Collections.ObjectModel.ObservableCollection<Zenlano.Model.eMaestroCatalogo>();
                App.CollectionTipoDocumento = new System.Collections.ObjectModel.ObservableCollection<Zenlano.Model.eMaestroCatalogo>();
            }
            if (recordarSesion) Preferences.Set("precuerda", "1");
            return Anfitrion.Iniciar(Url);
        }

        /// <summary>Inicia la app y entra como lo haría el usuario desde CP_Login.</summary>
        public static async Task<Zenlano.View.MenuPrincipal.MasterDetailPages.GenericMenu> IniciarSesion(string correo = "ana@zenlano.pe", string clave = "ana12345")
        {
            Iniciar();
            var login = await Pagina<Zenlano.View.Login.ContentPages.CP_Login>();
            await Anfitrion.Esperar(() => App.CollectionTipoPago.Count > 0 && !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(), "datos de la app");
            await Anfitrion.EnUI(() =>
            {
                login.FindByName<XF.Material.Forms.UI.MaterialTextField>("txtUsuario").Text = correo;
                login.FindByName<XF.Material.Forms.UI.MaterialTextField>("txtClave").Text = clave;
                login.FindByName<Button>("BotonLogin").SendClicked();
            });
            await Anfitrion.Esperar(() => Application.Current.MainPage is Zenlano.View.MenuPrincipal.MasterDetailPages.GenericMenu && App.User?.CodUsuario == correo
                && !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(), "menú de " + correo);
            return (Zenlano.View.MenuPrincipal.MasterDetailPages.GenericMenu)Application.Current.MainPage;
        }

        /// <summary>El elemento y sus descendientes de tipo T, en el orden del árbol.</summary>
        public static IEnumerable<T> Todos<T>(Element e) =>
            (e is T t ? new[] { t } : new T[0]).Concat(((IElementController)e).LogicalChildren.SelectMany(Todos<T>));

        /// <summary>Toca, como el usuario, la primera vista con un tap dentro del elemento (en el hilo de la interfaz).</summary>
        public static void Tocar(Element e)
        {
            var v = Todos<Xamarin.Forms.View>(e).First(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            v.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(v);
        }

        public static Task<T> Pagina<T>(int segundos = 20) where T : Page => Pagina<T>(p => true, segundos);

        public static async Task<T> Pagina<T>(Func<T, bool> condicion, int segundos = 20) where T : Page
        {
            T pagina = null;
            await Anfitrion.Esperar(() => (pagina = Anfitrion.PaginaActual as T) != null && condicion(pagina), typeof(T).Name, segundos);
            return pagina;
        }

        public static Task Alerta(string texto, int segundos = 20) =>
            Anfitrion.Esperar(() => Anfitrion.Alertas.Any(a => a.Contains(texto)), "alerta " + texto, segundos);

        /// <summary>Espera a que no quede ningún popup abierto (carga, diálogos).</summary>
        public static Task SinPopups(string que = "sin popups") =>
            Anfitrion.Esperar(() => !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(), que);

        /// <summary>La celda i de una lista, o de su grupo, como la crea la plataforma.</summary>
        public static Cell Celda(ListView l, int i, int grupo = -1) => Anfitrion.EnUI(() =>
            grupo < 0 ? ((ITemplatedItemsView<Cell>)l).TemplatedItems[i] : ((ITemplatedItemsView<Cell>)l).TemplatedItems.GetGroup(grupo)[i]);
    }
}
