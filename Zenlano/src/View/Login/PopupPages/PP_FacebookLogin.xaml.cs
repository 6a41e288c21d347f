/*
 * Popup page that shows Facebook's OAuth dialog in a web view and checks the URL after each
 * navigation for an access token. Once a token is found, it passes the token and the stored
 * TypeFacebook value to the view model, loads Facebook's logout page and removes itself from the
 * popup stack.
 */
using Zenlano.Assistant.Enum;
using Zenlano.ViewModel.Login.ContentPages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Login.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_FacebookLogin
    {
        private int contador;
        private TypeFacebook TypeFacebook;

        private string ClientId = "YOUR_FACEBOOK_APP_ID";

        /// <summary>
        /// The view model becomes the binding context, which is later cast back to VM_Login to
        /// receive the token.
        /// </summary>
        public PP_FacebookLogin(VM_Login vm, TypeFacebook typeFacebook)
        {
            InitializeComponent();
            BindingContext = vm;

            TypeFacebook = typeFacebook;

            // With response_type=token, the token comes back inside the redirect URL rather than
            // through a separate exchange.
            string Url = "https://www.facebook.com/dialog/oauth?" +
                            $"client_id={ClientId}" +
                            "&display=popup&response_type=token" +
                            "&redirect_uri=https://www.facebook.com/connect/login_success.html&scope=user_photos,email";

            Myweb.Source = Url;
            Myweb.Reload();
        }

        private WebView webView;
        private async void WebViewOnNavigated(object sender, WebNavigatedEventArgs e)
        {
            string TokenResult = ExtractAccessTokenFromUrl(e.Url);

            // An empty result means this navigation carried no token, so the popup stays open.
            if (TokenResult != "")
            {
                await (BindingContext as VM_Login).SetFacebookUserProfileAsync(TokenResult, TypeFacebook);

                Myweb.Source = "https://www.facebook.com/logout.php";
                Myweb.GoForward();

                await PopupNavigation.Instance.RemovePageAsync(this, true);
            }
            contador++;
        }

        private string ExtractAccessTokenFromUrl(string url)
        {
            // Both markers are required, so a redirect that lacks either one yields an empty
            // string.
            if (url.Contains("access_token") && url.Contains("&expires_in="))
            {
                // Only this exact prefix is removed, so "&expires_in=" and everything after it
                // stay in the returned string.
                return url.Replace("https://web.facebook.com/connect/login_success.html?_rdc=1&_rdr#access_token=", "");
            }

            return string.Empty;
        }

        //Botones
        private async void btn_Regresar(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this, true);
        }
    }
}
