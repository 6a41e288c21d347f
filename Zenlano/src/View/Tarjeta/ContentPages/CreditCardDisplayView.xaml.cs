/*
 * Code-behind that only loads this content view's compiled XAML and sets no binding context
 * itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Tarjeta.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditCardDisplayView : ContentView
    {
        public CreditCardDisplayView()
        {
            InitializeComponent();
        }
    }
}
