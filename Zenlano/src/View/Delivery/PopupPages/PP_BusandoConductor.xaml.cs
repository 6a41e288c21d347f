/*
 * Shows a popup bound to a new VM_BusandoConductor that keeps App.IsOpenBuscadorConductor true
 * while visible, blocks the back button, and lets its handlers close the popup or retry through
 * App.MethodAwaitingChofer.
 */
using System;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Zenlano.ViewModel.Delivery.PopupPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Delivery.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_BusandoConductor: PopupPage
    {
        public PP_BusandoConductor()
        {
            InitializeComponent();
            // btn_Reintentar casts BindingContext back to VM_BusandoConductor, so it must stay
            // this type.
            this.BindingContext = new VM_BusandoConductor();
        }
        protected override void OnAppearing()
        {
            // OnDisappearing resets this flag.
            App.IsOpenBuscadorConductor = true;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            App.IsOpenBuscadorConductor = false;
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back press, so only the close handlers below
            // dismiss the popup.
            return true;
        }

        private async void CloseModal(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
        }
        
        private async void btn_Reintentar(object sender, EventArgs e)
        {
            await App.MethodAwaitingChofer(((VM_BusandoConductor)BindingContext).IdPedido);
        }
        
        private async void CloseModalEncontrado(object sender, EventArgs e)
        {
            // Unlike CloseModal, this path sets App.PararTarea before removing the page.
            App.PararTarea = true;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
