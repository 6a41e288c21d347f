/*
 * Code-behind that only loads this view's compiled XAML and sets no binding context itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MisPedidos.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CV_DatosConductor : ContentView
    {
        public CV_DatosConductor()
        {
            InitializeComponent();
        }
    }
}
