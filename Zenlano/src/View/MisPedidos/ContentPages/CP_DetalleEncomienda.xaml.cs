/*
 * Code-behind for a compiled XAML page whose controls bind to a new VM_DetallePedido on each
 * construction.
 */
using Zenlano.ViewModel.MisPedidos.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MisPedidos.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_DetalleEncomienda : ContentPage
    {
        public CP_DetalleEncomienda()
        {
            InitializeComponent();

            // Assigned after InitializeComponent, so the controls it created pick up this view
            // model.
            BindingContext = new VM_DetallePedido();
        }
    }
}
