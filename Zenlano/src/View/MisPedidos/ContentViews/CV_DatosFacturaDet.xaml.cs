/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MisPedidos.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CV_DatosFacturaDet : ContentView
    {
        public CV_DatosFacturaDet()
        {
            // Builds the XAML-declared elements, which stay null until this call runs.
            InitializeComponent();
        }
    }
}
