using CynoZa.XamarinForms.Interfaces;

using System;

using Xamarin.Forms;

namespace CynoZa.XamarinForms.Navigation
{
    /// <summary>
    /// Navigation state is static, so every instance shares the same stack and modal navigator.
    /// </summary>
    public class   QuadatroNavigation
    {

        public static   INavigation QuadatroINavigation { get; set; } // Esto se utiliza cuando Pushmodal
        public static   NavigationPage QuadatroNavigationPage { get; set; }

        /// <summary>
        /// Only the first instance creates the NavigationPage; later ones reuse it.
        /// </summary>
        public QuadatroNavigation()
        {
            // evita que en los otros views se recree la NavigationPage
            if (QuadatroNavigationPage == null)
                QuadatroNavigationPage = new NavigationPage();
        }

        /// <summary>
        /// Returns before the push finishes, because the push runs in an async void method.
        /// </summary>
        public void Go(Page page, bool animate = false,string Title="")
        {
            IrNavigation(page, null, animate,Title);

        }
        public void Go(Page pageNavigation, Object Datos, bool animate = false, string Title = "")
        {
            IrNavigation(pageNavigation, Datos, animate,Title);
        }


        //// la navegacion final que se utiliza en la page permitida

        private async void IrNavigation(Page page, Object parameterObject, bool animate,string Title="")
        {
            // Cached on first use and never refreshed, so it keeps the navigator of the MainPage
            // from that time.
            if (QuadatroNavigation.QuadatroINavigation==null)
            {
                QuadatroNavigation.QuadatroINavigation = GetCurrentNavigation();

            }


            // After any constructor has run this is non-null, so the modal branch is taken only if
            // the page was reset to null.
            if (QuadatroNavigation.QuadatroNavigationPage != null)
            {
                // The title goes on the shared NavigationPage, not the pushed page; the empty
                // default clears it.
                QuadatroNavigation.QuadatroNavigationPage.Title = Title;
                await QuadatroNavigation.QuadatroNavigationPage.PushAsync(page, animate);
            }
            else
            {
                await QuadatroNavigation.QuadatroINavigation.PushModalAsync(page, animate);
            }            

            // Parámetro enviado por JaappNavigation.Go; a page whose BindingContext is not
            // INavigationServices takes none.
            if (parameterObject != null && page.BindingContext is INavigationServices servicio)
                servicio.Parameter = parameterObject;

        }

        /// <summary>
        /// devuelve a la pantalla anterior
        /// </summary>
        /// <param name="animate"></param>
        public void Back(bool animate = false)
        {
            // Popping works on the shared NavigationPage, never on the modal stack.
            if (QuadatroNavigation.QuadatroNavigationPage == null)
                QuadatroNavigation.QuadatroNavigationPage = new NavigationPage();
            
            // Not awaited, so Back returns before the pop ends.
            QuadatroNavigation.QuadatroNavigationPage.PopAsync(animate);
          
        }

        //// Obtenemos el navegador de la página actual
        private INavigation GetCurrentNavigation()
        {
            // Requires Application.Current and its MainPage to be set.
            return Xamarin.Forms.Application.Current.MainPage.Navigation;
        }
    }
}
