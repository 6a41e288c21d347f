// Stand-in for the Android head (MainActivity and its renderers, not available here): it points the app at the
// server stand-in, starts it on the UI thread, shows its pages (Appearing/Disappearing), answers its dialogs and
// loads its web views. Tests and trials start the app through this class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Zenlano.Configuration;

namespace Zenlano.Host
{
    public static class Anfitrion
    {
        public static HiloUI UI { get; private set; }
        public static App Aplicacion { get; private set; }
        /// <summary>Cada alerta mostrada, como "título: mensaje".</summary>
        public static List<string> Alertas { get; } = new List<string>();
        /// <summary>Respuestas para los diálogos que vienen: bool para una alerta, texto para una lista o un prompt. Sin ellas se acepta.</summary>
        public static Queue<object> Respuestas { get; } = new Queue<object>();
        public static List<string> UrisAbiertas { get; } = new List<string>();
        public static List<Exception> Errores { get; } = new List<Exception>();
        public static Action<string> Salida { get; set; } = Console.WriteLine;

        private static List<Page> visibles = new List<Page>();
        private static List<Page> popupsVistos = new List<Page>();
        private static readonly ConditionalWeakTable<WebView, string> webCargadas = new ConditionalWeakTable<WebView, string>();
        private static readonly HttpClient web = new HttpClient();
        private static readonly object suscriptor = new object();

        /// <summary>Lee ZENLANO_SERVER (o el servidor dado), apunta a él las direcciones de la app, la crea e inicia.</summary>
        public static App Iniciar(string servidor = null)
        {
            servidor = servidor ?? Environment.GetEnvironmentVariable("ZENLANO_SERVER") ?? "http://127.0.0.1:6680/";
            if (!servidor.EndsWith("/")) servidor += "/";
            Environment.SetEnvironmentVariable("ZENLANO_SERVER", servidor);
            RouteServices.HostNamePublic = servidor;
            RouteServices.BaseUrlZenlanoApi = servidor;
            RouteServices.UrlPagoCulqiProducto = servidor + "PaymentCheck/Pago/VistaPago";
            RouteServices.UrlPagoCulqiExpress = servidor + "ZenlanoPaymentCheck/Pago/VistaPago";
            RouteServices.UrlGoogleMaps = servidor + "maps/api/";
            RouteServices.UrlFacebookGraph = servidor;
            RouteServices.UrlFirebase = servidor;
            Xamarin.Essentials.Geocoding.UrlBase = servidor;
            if (UI == null)
            {
                UI = new HiloUI();
                UI.Libre += Reconciliar;
                UI.Error += ex => { lock (Errores) Errores.Add(ex); Salida("[error] " + ex); };
                UI.Send(_ => Preparar(), null);
            }
            lock (Alertas) { Alertas.Clear(); Respuestas.Clear(); UrisAbiertas.Clear(); }
            UI.Send(_ =>
            {
                foreach (var popup in PopupNavigation.Instance.PopupStack.ToList())
                    PopupNavigation.Instance.RemovePageAsync(popup, false);
                visibles.Clear();
                popupsVistos.Clear();
                Aplicacion = new App(new SesionOAuth2());
                Aplicacion.SendStart();
            }, null);
            UI.Post(_ => { }, null);
            return Aplicacion;
        }

        private static void Preparar()
        {
            Device.PlatformServices = new Plataforma(UI);
            Device.Info = new Pantalla();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
            // On a device an alert waits for the user; here it resolves at once. It accepts unless
            // the head of Respuestas is false. An alert with no Accept button always gets false
            // and leaves the queue untouched.
            MessagingCenter.Subscribe<Page, AlertArguments>(suscriptor, Page.AlertSignalName, (p, a) =>
            {
                bool respuesta = a.Accept != null && Responder(true);
                Registrar($"{a.Title}: {a.Message}", respuesta ? a.Accept : a.Cancel);
                a.SetResult(respuesta);
            });
            // Instead of asking the user, this picks the first button, or Cancel when there are
            // none, unless a string is queued. A queued text is not checked against the buttons.
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(suscriptor, Page.ActionSheetSignalName, (p, a) =>
            {
                string respuesta = Responder(a.Buttons.FirstOrDefault() ?? a.Cancel);
                Registrar($"{a.Title}: {string.Join(", ", a.Buttons)}", respuesta);
                a.SetResult(respuesta);
            });
            // Shows nothing and answers "ok" or the initial value, unless a string is queued.
            MessagingCenter.Subscribe<Page, PromptArguments>(suscriptor, Page.PromptSignalName, (p, a) =>
            {
                string respuesta = Responder(string.IsNullOrEmpty(a.InitialValue) ? "ok" : a.InitialValue);
                Registrar($"{a.Title}: {a.Message}", respuesta);
                a.SetResult(respuesta);
            });
        }

        private static T Responder<T>(T porDefecto)
        {
            lock (Alertas)
                return Respuestas.Count > 0 && Respuestas.Peek() is T dada ? (T)Respuestas.Dequeue() : porDefecto;
        }

        private static void Registrar(string dialogo, string respuesta)
        {
            lock (Alertas) Alertas.Add(dialogo);
            Salida($"[alerta] {dialogo} -> {respuesta}");
        }

        /// <summary>
        /// Records the URI instead of opening it in another app.
        /// </summary>
        public static void AbrirUri(Uri uri)
        {
            lock (Alertas) UrisAbiertas.Add(uri.ToString());
            Salida("[abrir] " + uri);
        }

        /// <summary>La página que el usuario tiene delante: el popup de arriba o la última página visible.</summary>
        public static Page PaginaActual => EnUI(() => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? visibles.LastOrDefault());

        public static T EnUI<T>(Func<T> funcion)
        {
            T resultado = default;
            UI.Send(_ => resultado = funcion(), null);
            return resultado;
        }

        public static Task EnUI(Action accion) => EnUI(() => { accion(); return Task.CompletedTask; });

        public static Task EnUI(Func<Task> accion)
        {
            var tarea = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            UI.Post(async _ =>
            {
                try { await accion(); tarea.SetResult(true); }
                catch (Exception ex) { tarea.SetException(ex); }
            }, null);
            return tarea.Task;
        }

        /// <summary>Espera a que la condición, evaluada en el hilo de la interfaz, se cumpla.</summary>
        public static async Task Esperar(Func<bool> condicion, string que = "", int segundos = 20)
        {
            var fin = DateTime.UtcNow.AddSeconds(segundos);
            while (!EnUI(condicion))
            {
                if (DateTime.UtcNow > fin)
                    throw new TimeoutException($"No se cumplió: {que}. Página: {PaginaActual?.GetType().Name}. Alertas: {string.Join(" | ", Alertas)}");
                await Task.Delay(50);
            }
        }

        private static IEnumerable<Page> Cadena(Page pagina)
        {
            if (pagina == null) yield break;
            yield return pagina;
            IEnumerable<Page> hijas =
                pagina is NavigationPage n ? new[] { n.CurrentPage } :
                pagina is MasterDetailPage m ? new[] { m.Master, m.Detail } :
                pagina is FlyoutPage f ? new[] { f.Flyout, f.Detail } :
                pagina is TabbedPage t ? new Page[] { t.CurrentPage } : new Page[0];
            foreach (var hija in hijas)
                foreach (var p in Cadena(hija))
                    yield return p;
        }

        /// <summary>Lo que haría la plataforma al quedar libre: avisa Appearing/Disappearing a las páginas que se
        /// muestran u ocultan, imprime cada página mostrada y carga las web views.</summary>
        private static void Reconciliar()
        {
            // On a device the renderers raise Appearing and Disappearing as pages change. Here
            // they are raised only when the UI queue runs empty, in at most five passes until the
            // visible chain stops changing.
            for (int vuelta = 0; vuelta < 5; vuelta++)
            {
                var principal = Application.Current?.MainPage;
                if (principal == null) return;
                var nuevas = Cadena(principal.Navigation.ModalStack.LastOrDefault() ?? principal).ToList();
                if (nuevas.SequenceEqual(visibles)) break;
                var ocultas = visibles.Except(nuevas).Reverse().ToList();
                var mostradas = nuevas.Except(visibles).ToList();
                visibles = nuevas;
                foreach (var p in ocultas) p.SendDisappearing();
                foreach (var p in mostradas)
                {
                    p.IsPlatformEnabled = true;
                    if (!(p is NavigationPage)) Salida($"[página] {p.GetType().Name}");
                    p.SendAppearing();
                }
            }
            var popups = PopupNavigation.Instance.PopupStack.Cast<Page>().ToList();
            foreach (var p in popups.Except(popupsVistos))
            {
                p.IsPlatformEnabled = true;
                Salida($"[popup] {p.GetType().Name}");
            }
            popupsVistos = popups;
            foreach (var p in visibles.Concat(popups))
                BuscarWebViews(p);
        }

        private static void BuscarWebViews(Element elemento)
        {
            if (elemento is WebView vista && vista.Source is UrlWebViewSource fuente
                && (!webCargadas.TryGetValue(vista, out var cargada) || cargada != fuente.Url))
            {
                webCargadas.AddOrUpdate(vista, fuente.Url);
                _ = Navegar(vista, fuente.Url);
            }
            foreach (var hijo in ((IElementController)elemento).LogicalChildren.ToList())
                BuscarWebViews(hijo);
        }

        /// <summary>
        /// Only fetches the URL with HttpClient and then raises Navigated. Nothing is rendered, and
        /// an error status or an HttpRequestException gives Failure.
        /// </summary>
        private static async Task Navegar(WebView vista, string url)
        {
            string final = url;
            var resultado = WebNavigationResult.Failure;
            try
            {
                var respuesta = await web.GetAsync(url);
                final = respuesta.RequestMessage.RequestUri.ToString();
                if (respuesta.IsSuccessStatusCode) resultado = WebNavigationResult.Success;
            }
            catch (HttpRequestException) { }
            Salida($"[web] {final} -> {resultado}");
            vista.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, vista.Source, final, resultado));
        }
    }
}
