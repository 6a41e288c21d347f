// Stand-in for the Com.OneSignal package (not served here): push setup that answers the player id from a setting (ZENLANO_ONESIGNAL_ID) or one made for the process, a moment later, as a device does.
using System;
using System.Threading.Tasks;

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();
        static readonly string idGenerado = Guid.NewGuid().ToString();
        bool iniciado;
        Action<string, string> pendiente;

        public Builder StartInit(string appId) => new Builder();

        public void IdsAvailable(Action<string, string> alTenerIds)
        {
            pendiente = alTenerIds;
            if (iniciado) Avisar();
        }

        void Avisar()
        {
            var aviso = pendiente;
            pendiente = null;
            if (aviso != null)
                Task.Delay(100).ContinueWith(_ => aviso(Environment.GetEnvironmentVariable("ZENLANO_ONESIGNAL_ID") ?? idGenerado, null));
        }

        public class Builder
        {
            public void EndInit()
            {
                Current.iniciado = true;
                Current.Avisar();
            }
        }
    }
}
