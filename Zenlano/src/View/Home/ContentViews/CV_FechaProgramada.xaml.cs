/*
 * Xamarin.Forms content view whose visual content is declared entirely in its XAML, compiled at
 * build time.
 */
using Zenlano.ViewModel.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Home.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CV_FechaProgramada : ContentView
    {
        public CV_FechaProgramada()
        {
            // Builds the XAML-declared elements; named elements are unavailable until this runs.
            InitializeComponent();
        }
    }
}
