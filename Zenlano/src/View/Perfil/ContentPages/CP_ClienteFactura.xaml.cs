/*
 * Page that binds its XAML to a VM_ClienteFactura built from the given TipoPageAbre, and moves
 * keyboard focus from one entry to the next as each is completed.
 */
using Zenlano.Configuration;
using Zenlano.ViewModel.Perfil.ContentPages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Perfil.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_ClienteFactura : ContentPage
    {
        public CP_ClienteFactura(TipoPageAbre parameter)
        {
            InitializeComponent();
            BindingContext = new VM_ClienteFactura(parameter);

        }

        /// <summary>
        /// Focus runs razón social, then RUC, then email.
        /// </summary>
        void razonSocialComplete(object sender, EventArgs e) { txtRucEmpresa.Focus(); }
        void RucComplete(object sender, EventArgs e) { txtEmail.Focus(); }
        /// <summary>
        /// Email is the last field in the chain, so completing it moves focus nowhere.
        /// </summary>
        void EmailComplete(object sender, EventArgs e) { }


    }
}
