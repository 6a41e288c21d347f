/*
 * Edits a service description in a popup. The constructor shows the given text and focuses the
 * box. Accepting text longer than three trimmed characters stores it in AppConfig, refreshes the
 * caller's view model and removes the popup; shorter text shows an alert instead.
 */
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Zenlano.Configuration;
using Zenlano.ViewModel.Delivery.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Delivery.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_DescripcionPedido : PopupPage
    {

        /// <summary>
        /// View model supplied by the caller, refreshed only after a valid description is stored.
        /// </summary>
        private VM_SolicitarNuevo _vm;
        public CP_DescripcionPedido(string Descripcion, VM_SolicitarNuevo vm)
        {
            InitializeComponent();
            _vm = vm;
            txtDescripcionServicio.Text = Descripcion;
            txtDescripcionServicio.Focus();
        }

       

        async void btn_AceptarDescripcion(object sender, System.EventArgs e)
        {
            // Example: " abc " trims to length 3 and is rejected, while "abcd" passes; the
            // untrimmed text is what gets saved.
            if (txtDescripcionServicio.Text.Trim().Length > 3)
            {
                AppConfig.DescripcionServicio = txtDescripcionServicio.Text;
                // Called after the setting is written, so the refresh runs with the new
                // description already in place.
                _vm.DataRefresh();
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            else
            {
                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.CantidadMinimaArticulo, TypeButton.Accept);
            }
        }

        async void closeModal(object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
