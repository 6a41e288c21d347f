/*
 * A map page for entering either the origin or the destination address, picked by the
 * PlaceDirection given to its constructor, which sets the title, the field icon and a
 * VM_DirecctionMap for that kind. Each time the page appears, it checks the AppConfig flag for
 * that kind and pops itself off the navigation stack once the flag is set.
 */
using Zenlano.Assistant.Enum;
using Zenlano.Configuration;
using Zenlano.ViewModel.Delivery.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Delivery.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_DirecctionMap : ContentPage
    {
        /// <summary>
        /// Kept for OnAppearing; the parameterless constructor leaves it at its default value.
        /// </summary>
        private PlaceDirection TipoDireccion;
        public CP_DirecctionMap()
        {
            InitializeComponent();
        }
        public CP_DirecctionMap(PlaceDirection Op) : this()
        {
            TipoDireccion = Op;
            // Any value other than DireccionOrigen is treated as the destination.
            if (Op == PlaceDirection.DireccionOrigen)
            {
                Title = "Dirección Origen";
                txtDireccion.ImageIcon = "pin_origen.png";
            }
            else
            {
                Title = "Dirección Destino";
                txtDireccion.ImageIcon = "pin_destino.png";
            }
            BindingContext = new VM_DirecctionMap(Op);          
            txtDireccion.Focus();
        }        
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (TipoDireccion == PlaceDirection.DireccionOrigen)
            {
                if(AppConfig.DireccionOrigenRealizado)
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                if (AppConfig.DireccionDestinoRealizado)
                {
                    await Navigation.PopAsync();
                }
            }
        }
    }   
}
