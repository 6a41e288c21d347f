// Stand-in for the Android head's entry point: starts the app as LoadApplication(new App(...)) would, then keeps
// its UI loop running until Ctrl+C.
using System;
using System.Threading;

namespace Zenlano.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var fin = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; fin.Set(); };
            Anfitrion.Iniciar(args.Length > 0 ? args[0] : null);
            fin.Wait();
        }
    }
}
