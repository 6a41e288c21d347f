/*
 * Popup page that passes back address results to the page that opened it, through the IGeneric
 * communicator given to its constructor. Its view model gets the page itself, so it can reach the
 * public relay method. The communicator is cleared when the popup disappears, so relaying only
 * works while it is shown.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Zenlano.Assistant.Comunicator;
using Zenlano.Model;
using Zenlano.ViewModel.MenuPrincipal.PopupPages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MenuPrincipal.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_Ubicacion : PopupPage
    {
        public IGeneric IComunicador;
        
        public PP_Ubicacion(IGeneric parameter)
        {
            InitializeComponent();
            IComunicador = parameter;
            // The view model gets this page, not the communicator, so every relay goes through
            // ActualizarNombreUbicacion.
            BindingContext = new VM_Ubicacion(this);
        }

        #region METODO PARA ACTUALIZAR LA VISTA DE LA PAGINA ANTERIOR
        public void ActualizarNombreUbicacion(ESE_DireccionCliente parameter, int Op)
        {
            // Op is passed along unchanged, and the receiving page's RefreshData decides what it
            // means.
            IComunicador.RefreshData(parameter, Op);
        }
        #endregion


        #region METODO PARA CERRAR EL POP UP CON EL BOTON
        async void CloseModal(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
        #endregion


        #region METODO PARA CERRAR EL POP UP AL TOCAR AFUERA DEL MISMO
        protected override bool OnBackgroundClicked()
        {
            // Returning false keeps the popup open when the background is tapped, so it closes
            // through its close buttons.
            return false;
        }
        #endregion


        #region METODO PARA CERRAR EL POP UP CON EL BOTON
        async void CloseModal1(object sender, EventArgs e) { await PopupNavigation.Instance.RemovePageAsync(this); }
        #endregion


        #region METODO PARA CERRAR EL POP UP AL DESELIJIR EL POPUP
        protected override void OnDisappearing()
        {
            // Clearing the reference drops the link to the opening page, so any later
            // ActualizarNombreUbicacion call would throw a NullReferenceException.
            IComunicador = null;
            base.OnDisappearing();
        }
        #endregion


    }
}
