/*
 * Code-behind for a Xamarin.Forms page that binds a new VM_SolicitarNuevo, clears it when a shared
 * configuration flag is set or on back press, refreshes it each time the page appears, and moves
 * keyboard focus between receiver entry fields.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zenlano.Assistant.Controls;
using Zenlano.Assistant.Enum;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.ViewModel.Delivery.ContentPages;
using Zenlano.ViewModel.Tarjeta.ContentPages;
using Xamarin.Essentials;

namespace Zenlano.View.Delivery.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_SolicitarNuevo : ContentPage
    {
        VM_SolicitarNuevo vm;
        public CP_SolicitarNuevo()
        {
            InitializeComponent();
            vm = new VM_SolicitarNuevo();
            this.BindingContext = vm;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag is reset right after Clear, so one setting causes one clear, and
            // DataRefresh then runs on the emptied view model.
            if (AppConfig.IsCloseWindowsEcomienda)
            {
                vm.Clear();
                AppConfig.IsCloseWindowsEcomienda = false;
            }
            vm.DataRefresh();
        }

        #region Command Front
        protected override bool OnBackButtonPressed()
        {
            vm.Clear();
            return base.OnBackButtonPressed();
        }
        #endregion

        #region Event Chance Completed Sender
        /// <summary>
        /// Completion handlers chain focus: name, then document number, then phone.
        /// </summary>
        void NombreReceptorComplete(object sender, EventArgs e)
        {
            txtNroDocumentoReceptor.Focus();
        }
        void NroDocumentoComplete(object sender, EventArgs e)
        {
            txtTelefonoReceptor.Focus();
        }
        #endregion

    }
}
