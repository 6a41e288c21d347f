/*
 * Sets up the login page from compiled XAML and binds it to a login view model given both the page
 * and the injected OAuth2 service.
 */
using Zenlano.ViewModel.Login.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zenlano.Interfaces;

namespace Zenlano.View.Login.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CP_Login : ContentPage
	{
        public bool _IsSelectedLogin = true;

        public CP_Login (IOAuth2Service oAuth2Service)
		{
			InitializeComponent ();
            this.BindingContext = new VM_Login(this, oAuth2Service);
        }
	}
}
