// Stand-in for the Plugin.FacebookClient package (not served here): sign-in answering the profile JSON set in CrossFacebookClient.PerfilConfigurado or ZENLANO_FACEBOOK; without one, Canceled.
using System;
using System.Threading.Tasks;

namespace Plugin.FacebookClient
{
    public enum FacebookActionStatus { Completed, Canceled, Error, Unauthorized }

    public class FBEventArgs<T> : EventArgs
    {
        public FBEventArgs(T data, FacebookActionStatus status) { Data = data; Status = status; }
        public T Data { get; }
        public FacebookActionStatus Status { get; }
    }

    public class FacebookResponse<T>
    {
        public FacebookResponse(T data, FacebookActionStatus status) { Data = data; Status = status; }
        public T Data { get; }
        public FacebookActionStatus Status { get; }
    }

    public interface IFacebookClient
    {
        bool IsLoggedIn { get; }
        void Logout();
        event EventHandler<FBEventArgs<string>> OnUserData;
        Task<FacebookResponse<string>> RequestUserDataAsync(string[] fields, string[] permissions);
    }

    public static class CrossFacebookClient
    {
        public static string PerfilConfigurado { get; set; }
        public static IFacebookClient Current { get; } = new Cliente();

        class Cliente : IFacebookClient
        {
            public bool IsLoggedIn { get; private set; }
            public void Logout() => IsLoggedIn = false;
            public event EventHandler<FBEventArgs<string>> OnUserData;

            /// <summary>
            /// Shows no sign-in screen and ignores fields and permissions: the plugin runs Facebook
            /// login and a Graph request, while this stub answers the configured text at once,
            /// never Error or Unauthorized.
            /// </summary>
            public Task<FacebookResponse<string>> RequestUserDataAsync(string[] fields, string[] permissions)
            {
                var perfil = PerfilConfigurado ?? Environment.GetEnvironmentVariable("ZENLANO_FACEBOOK");
                IsLoggedIn = !string.IsNullOrEmpty(perfil);
                var estado = IsLoggedIn ? FacebookActionStatus.Completed : FacebookActionStatus.Canceled;
                var datos = IsLoggedIn ? perfil : null;
                OnUserData?.Invoke(this, new FBEventArgs<string>(datos, estado));
                return Task.FromResult(new FacebookResponse<string>(datos, estado));
            }
        }
    }
}
