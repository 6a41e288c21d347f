/*
 * Builds the page's XAML layout, then creates one view model per page instance and makes it the
 * binding context for the page's bindings.
 */
using Zenlano.ViewModel.MisPedidos.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MisPedidos.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_ListadoPedidos : ContentPage
    {
        VM_ListadoPedidos viewmodel;
        public CP_ListadoPedidos()
        {
            InitializeComponent();

            viewmodel = new VM_ListadoPedidos();
            BindingContext = viewmodel;
        }


        /// <summary>
        /// Only calls the base, so the view model is not recreated or reloaded each time the page
        /// reappears.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

    }
}
