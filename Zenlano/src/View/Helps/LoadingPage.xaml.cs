/*
 * A modal popup that shows a loading message: assigning Mensaje pushes the text into lblMensaje
 * through the property-changed callback, and the overrides below keep the popup open against back
 * presses and outside taps.
 */
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Helps {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoadingPage : PopupPage {
        public static string Tipo = "MyModal";

        public LoadingPage () {
			InitializeComponent ();
        }

        public string Mensaje {
            get { return (string)GetValue(MensajeProperty); }
            set { SetValue(MensajeProperty, value); }
        }
        /// <summary>
        /// Until Mensaje is assigned the default text applies; ChangedMessage then copies each new
        /// value into lblMensaje.
        /// </summary>
        public static readonly BindableProperty MensajeProperty =
        BindableProperty.Create("Mensaje", typeof(string), typeof(LoadingPage), "Cargando..", BindingMode.TwoWay, null, ChangedMessage);

        private static void ChangedMessage(BindableObject bindable, object oldValue, object newValue) {
            var control = bindable as LoadingPage;
            if (control == null)
                return;
            control.lblMensaje.Text = newValue as string;
        }

        /// <summary>
        /// Ejecuta al tocar boton atras
        /// </summary>
        protected override bool OnBackButtonPressed () {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }

        /// <summary>
        /// Ejecuta tocar al tocar fuera del popup
        /// </summary>
        protected override bool OnBackgroundClicked () {
            // Returning false keeps the popup open when the user taps outside it.
            return false;
        }
    }
}
