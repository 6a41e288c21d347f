/*
 * Xamarin.Forms page that builds its XAML-compiled layout and binds it to its own order-detail
 * view model.
 */
using Zenlano.Assistant.Controls;
using Zenlano.ViewModel.MisPedidos.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MisPedidos.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_DetallePedido : ContentPage
    {
        public CP_DetallePedido()
        {
            InitializeComponent();
            // Each page instance creates a new view model, so its state is not shared between page
            // instances.
            BindingContext = new VM_DetallePedido();
        }
    }
}
