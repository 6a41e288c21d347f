// Stand-in for the Android head's platform (not available here): one UI thread with a queue, timers, named sizes
// and colours, and the system resources, so that Xamarin.Forms' own code runs on .NET.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zenlano.Host
{
    /// <summary>El hilo de la interfaz: ejecuta en orden lo que se le encola y avisa cuando queda libre.</summary>
    public class HiloUI : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback, object)> cola = new BlockingCollection<(SendOrPostCallback, object)>();
        public Thread Hilo { get; }
        public event Action Libre;
        public event Action<Exception> Error;

        public HiloUI()
        {
            Hilo = new Thread(Bucle) { IsBackground = true, Name = "UI" };
            Hilo.Start();
        }

        public override void Post(SendOrPostCallback d, object state) => cola.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Hilo) { d(state); return; }
            Exception error = null;
            using (var hecho = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } catch (Exception ex) { error = ex; } finally { hecho.Set(); } }, state);
                hecho.Wait();
            }
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        private void Bucle()
        {
            SetSynchronizationContext(this);
            foreach (var (d, state) in cola.GetConsumingEnumerable())
            {
                try
                {
                    d(state);
                    if (cola.Count == 0) Libre?.Invoke();
                }
                catch (Exception ex) { Error?.Invoke(ex); }
            }
        }
    }

    public class Plataforma : IPlatformServices
    {
        private readonly HiloUI ui;
        public Plataforma(HiloUI ui) { this.ui = ui; }

        public bool IsInvokeRequired => Thread.CurrentThread != ui.Hilo;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);
        public Ticker CreateTicker() => new Reloj(ui);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 20, _ => 14 };
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// Throws, whereas Xamarin.Forms on Android returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Anfitrion.AbrirUri(uri);
        public void QuitApplication() { }
        /// <summary>
        /// Always 100 by 40, whatever the view or constraints; Android measures the native view
        /// instead.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => ui.Post(__ =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }
    }

    public class Reloj : Ticker
    {
        private readonly HiloUI ui;
        private Timer timer;
        public Reloj(HiloUI ui) { this.ui = ui; }
        protected override void EnableTimer() => timer = new Timer(_ => ui.Post(__ => SendSignals(16), null), null, 16, 16);
        protected override void DisableTimer() => timer?.Dispose();
    }

    public class Pantalla : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    public class RecursosSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>El inicio de sesión del dispositivo: sin una cuenta configurada responde "cancelado".</summary>
    public class SesionOAuth2 : Zenlano.Interfaces.IOAuth2Service
    {
        public event EventHandler<string> OnSuccess;
        public event EventHandler<string> OnError;
        public event EventHandler OnCancel;
        public void Authenticate(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl) => OnCancel?.Invoke(this, EventArgs.Empty);
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager { public static void UpdateIdValues() { } }
}
