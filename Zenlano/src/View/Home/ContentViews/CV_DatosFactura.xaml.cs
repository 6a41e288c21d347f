/*
 * Code-behind for a XAML content view whose handlers pass keyboard focus along a chain of fields,
 * ending at txtEmail.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI;

namespace Zenlano.View.Home.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CV_DatosFactura : ContentView
    {
        public CV_DatosFactura()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sends focus on to txtRucEmpresa.
        /// </summary>
        private void razonSocialComplete(object sender, EventArgs e)
        {
            this.txtRucEmpresa.Focus();
        }

        private void RucComplete(object sender, EventArgs e)
        {
            this.txtEmail.Focus();
        }

        /// <summary>
        /// Last handler in the chain: it moves focus nowhere.
        /// </summary>
        private void EmailComplete(object sender, EventArgs e)
        {
        }
    }
}
