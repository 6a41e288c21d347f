/*
 * Page that builds its view model from itself and keeps the background service running only while
 * the page is visible: appearing registers the view model as a background task and starts the
 * service, disappearing stops it.
 */
using Matcha.BackgroundService;
using Zenlano.View.MisPedidos.ContentViews;
using Zenlano.ViewModel.MisPedidos.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Zenlano.View.MisPedidos.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_SeguimientoPedido : ContentPage
    {
        public CV_SeguimientoMapa Mapa { get; set; }
        public CP_SeguimientoPedido()
        {
            InitializeComponent();
            // Mapa is assigned before the view model is created, so it is already set when this
            // page is passed to that constructor.
            Mapa = MySeguimiento;
            BindingContext = new Zenlano.ViewModel.MisPedidos.ContentPages.VM_SeguimientoPedido(this);

        }

        protected override void OnAppearing()
        {

            BackgroundAggregatorService.Add(() => { return (VM_SeguimientoPedido)BindingContext; });
            App.StartBackgroundService();
            base.OnAppearing();

        }

        public bool Ejecuta { get; set; }

        protected override void OnDisappearing()
        {
            App.StoptBackgroundService();
            base.OnDisappearing();
        }
    }
}
