/*
 * Code-behind for a Xamarin.Forms ContentView whose constructor only builds the layout declared in
 * its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MisPedidos.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CV_MisArticulos : ContentView
    {
        public CV_MisArticulos()
        {
            InitializeComponent();
        }
    }
}
