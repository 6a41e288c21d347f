/*
 * Code-behind for a XAML-compiled ContentView; creating one just builds the controls its markup
 * declares, adding no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MisPedidos.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CV_PagoEfectivoDet : ContentView
    {
        public CV_PagoEfectivoDet()
        {
            InitializeComponent();
        }
    }
}
