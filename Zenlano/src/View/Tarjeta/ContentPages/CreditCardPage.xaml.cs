/*
 * Code-behind for a page whose bindings come from a CreditCardPageViewModel built in
 * card-registration mode.
 */
using Zenlano.Assistant.Enum;
using Zenlano.ViewModel.Tarjeta.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Tarjeta.ContentPages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditCardPage : ContentPage {

        Model.Delivery.ESE_ClienteTarjeta Tarjeta = new Model.Delivery.ESE_ClienteTarjeta();

        public CreditCardPage() {
            InitializeComponent();
            // The view model gets null as its first argument and TypeListTarjeta.RegistroTarjeta
            // as its mode.
            BindingContext = new CreditCardPageViewModel(null, TypeListTarjeta.RegistroTarjeta);
        }

    }
}
