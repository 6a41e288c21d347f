/*
 * Xamarin.Forms home page that binds to a new VM_Home, publishes its Navigation through
 * App.Navigations, and on each appearance starts App.ArticulosAgregadosCarrito as a new empty
 * collection and sets AppConfig.IsCloseWindowsEcomienda to true.
 */
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Services;
using Zenlano.ViewModel;
using Zenlano.ViewModel.MenuPrincipal.ContentPages;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.MenuPrincipal.ContentPages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_Home : ContentPage {
        public VM_Home vm;

        public CP_Home() {
            InitializeComponent();
            App.Navigations = Navigation;
            BindingContext = vm = new VM_Home();

            AppConfig.IsCloseWindowsEcomienda = true;
        }

        protected override void OnAppearing() {
            // A new collection replaces the old one rather than clearing it, so anything still
            // holding the previous reference keeps its items.
            App.ArticulosAgregadosCarrito = new ObservableCollection<ESE_Articulo>();
            AppConfig.IsCloseWindowsEcomienda = true;
            base.OnAppearing();
        }
        protected override void OnDisappearing() {
            base.OnDisappearing();
        }
    }
}
