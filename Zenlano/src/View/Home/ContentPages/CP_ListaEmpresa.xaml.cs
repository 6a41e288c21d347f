/*
 * Code-behind that loads the page's compiled XAML and binds it to a new VM_ListaEmpresa.
 */
using Zenlano.ViewModel.Home.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Home.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_ListaEmpresa : ContentPage
    {
        public CP_ListaEmpresa()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML-declared bindings exist when the context
            // arrives.
            BindingContext = new VM_ListaEmpresa();
        }
    }
}
