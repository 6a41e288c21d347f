/*
 * Code-behind of a page that loads its compiled XAML and binds it to a new VM_EtiquetaEmpresa for
 * each page instance.
 */
using Zenlano.ViewModel.Home.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Home.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_EtiquetaEmpresa : ContentPage
    {
        public CP_EtiquetaEmpresa()
        {
            InitializeComponent();
            BindingContext = new VM_EtiquetaEmpresa();
        }
    }
}
