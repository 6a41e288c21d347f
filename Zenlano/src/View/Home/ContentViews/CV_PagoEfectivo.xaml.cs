/*
 * Content view compiled from XAML, whose constructor only builds the layout its markup declares.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Home.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CV_PagoEfectivo : ContentView
    {
        public CV_PagoEfectivo()
        {
            // Builds the visual tree declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
