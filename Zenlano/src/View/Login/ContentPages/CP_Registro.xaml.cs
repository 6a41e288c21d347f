/*
 * Builds a compiled-XAML registration page whose bindings read from a caller-supplied login view
 * model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI;
using Zenlano.ViewModel.Login.ContentPages;

namespace Zenlano.View.Login.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_Registro : ContentPage
    {
		public CP_Registro (VM_Login vm)
		{
			InitializeComponent ();
		    // The page does not create its own view model, so the caller's instance can be shared.
		    this.BindingContext = vm;
        }
	}
}
