/*
 * Shows a payment web page in a popup and reports the result to the caller through the IGeneric
 * connector. The constructor builds the page URL from the chosen gateway, a token from
 * Utils.GetLetterTokenCulqi, the amount in cents and App.User.NumRel, then puts a WebView into
 * WebViewNavigation. Each finished navigation is checked: a URL containing EXITO passes its
 * trailing value to RefreshData and closes the popup. Any other load that does not succeed closes
 * the popup and shows an error alert.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using Rg.Plugins.Popup.Pages;
using Zenlano.Assistant.Comunicator;
using Zenlano.Assistant.Enum;
using Zenlano.Assistant.Utils;
using Zenlano.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Tarjeta.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_PagoCulqi : PopupPage
    {
        private readonly WebView webView;
        private readonly IGeneric conector;
        public PP_PagoCulqi(IGeneric pconector, double precio, TipoPasarella TipoPasarella)
        {
            InitializeComponent();
            conector = pconector;
            // Converts to cents with rounding rather than truncation, so 19.99 becomes 1999 even
            // though 19.99 * 100 evaluates slightly below 1999.
            var iTotal = Convert.ToInt32(precio * 100);           
            var pasarelaUrl = TipoPasarella == TipoPasarella.CulqiP ? RouteServices.UrlPagoCulqiProducto : RouteServices.UrlPagoCulqiExpress;            
            var url = pasarelaUrl + "?cod=" + Utils.GetLetterTokenCulqi(5) + "&monto=" + iTotal + "&idcliente=" + App.User.NumRel;
            webView = new WebView()
            {
                Source = url,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The handler is attached before the WebView joins the layout, so the first page load
            // is also checked.
            webView.Navigated += WebViewOnNavigated;
            WebViewNavigation.Children.Add(webView);
        }

        async void WebViewOnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // ToUpper makes the match ignore case, so "exito" and "Exito" both count.
            if(e.Url.ToUpper().Contains("EXITO"))
            {
                // Takes the text after the last '=', so a URL ending in "=345" gives "345";
                // without any '=' the whole URL is passed.
                var list = e.Url.Split('=').ToList();
                var idpedido = list.LastOrDefault();
                conector.RefreshData(idpedido, 1);
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            else
            {
                bool IsSuccess = true;

                switch (e.Result)
                {
                    case WebNavigationResult.Cancel:
                        IsSuccess = false;
                        await PopupNavigation.Instance.RemovePageAsync(this);
                        break;
                    case WebNavigationResult.Failure:
                        IsSuccess = false;
                        await PopupNavigation.Instance.RemovePageAsync(this);
                        break;
                    case WebNavigationResult.Timeout:
                        IsSuccess = false;
                        await PopupNavigation.Instance.RemovePageAsync(this);
                        break;
                    // Only a successful load leaves the popup open and skips the alert.
                    case WebNavigationResult.Success:
                        break;
                    default:
                        IsSuccess = false;
                        await PopupNavigation.Instance.RemovePageAsync(this);
                        break;
                }

                if (!IsSuccess)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, "No se puede acceder, intente más tarde.", TypeButton.Ok);
                }
            }
        }

        private async void btn_closeModal(object sender, EventArgs e)
        {
            // Closes the popup without notifying the connector.
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
