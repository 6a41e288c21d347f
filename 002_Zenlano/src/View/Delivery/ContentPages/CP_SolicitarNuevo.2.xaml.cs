using Plugin.Connectivity;
using Zenlano.Assistant.Controls;
using Zenlano.Assistant.Enum;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.View.Perfil.ModalPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using Zenlano.ViewModel.Tarjeta.ContentPages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Delivery.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_SolicitarNuevo : ContentPage
    {
        /// <summary>
        /// Page for a new request; all of its layout and bindings come from the compiled XAML
        /// loaded by InitializeComponent.
        /// </summary>
        public CP_SolicitarNuevo()
        {
            InitializeComponent();

           
        }
    }
}
