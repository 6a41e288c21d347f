/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Zenlano.ViewModel;
using Zenlano.Assistant;

namespace Zenlano.View.Home.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CV_DatosEntrega : ContentView
    {
        public CV_DatosEntrega()
        {
            // Builds the controls declared in the XAML, so the view would stay empty without it.
            InitializeComponent();
        }
    }
}
