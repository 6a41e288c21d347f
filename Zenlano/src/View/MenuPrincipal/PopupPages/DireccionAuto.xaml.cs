/*
 * Popup page where the user picks an address for a PlaceDirection, either Origen or Destino. The
 * constructor stores the direction and communicator and sets the title and pin icon. On appearing,
 * the page pops itself if AppConfig marks that direction as already done. Choosing a prediction
 * fetches its place details and opens PP_MapaGPS with the resulting coordinates, the direction and
 * the communicator.
 */
using Rg.Plugins.Popup.Services;
using Zenlano.Assistant.Comunicator;
using Zenlano.Assistant.Enum;
using Zenlano.Configuration;
using Zenlano.ViewModel.Delivery.ContentPages;
using System;
using TK.CustomMap.Api;
using TK.CustomMap.Api.Google;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace Zenlano.View.MenuPrincipal.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DireccionAuto : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Set only by the two-argument constructor. With the parameterless one it keeps the enum's
        /// default value.
        /// </summary>
        private PlaceDirection TipoDireccion;

        public IGeneric IComunicador;

        public DireccionAuto()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            // The command reads this field when it runs. After the page disappears, it forwards
            // null to PP_MapaGPS.
            IComunicador = null;

            base.OnDisappearing();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first. Without it, txtDireccion would not
        /// exist yet when the title, icon and focus are set.
        /// </summary>
        public DireccionAuto(PlaceDirection Op, IGeneric comunicator) : this()
        {
            TipoDireccion = Op;
            IComunicador = comunicator;

            // Any value other than Origen takes the destination title and icon.
            if (Op == PlaceDirection.Origen)
            {
                Title = "Dirección Origen";
                this.txtDireccion.ImageIcon = "pin_origen.png";
            }
            else
            {
                Title = "Dirección Destino";
                this.txtDireccion.ImageIcon = "pin_destino.png";
            }

            this.txtDireccion.Focus();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Each direction checks its own completion flag, so only the matching flag closes the
            // page.
            if (TipoDireccion == PlaceDirection.Origen)
            {
                if (AppConfig.DireccionOrigenRealizado)
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                if (AppConfig.DireccionDestinoRealizado)
                {
                    await Navigation.PopAsync();
                }
            }

        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public Command<IPlaceResult> SelectedDirection
        {
            get
            {
                return new Command<IPlaceResult>(async (IPlaceResult p) =>
                {

                    var loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Cargando..", configuration: new MaterialLoadingDialogConfiguration
                    {
                        TintColor = (Color)Application.Current.Resources["ColorPrimary"],
                    });
                    try
                    {
                        // Any IPlaceResult that is not a GmsPlacePrediction throws here. The catch
                        // below still dismisses the loading dialog and shows the error.
                        var PlaceResultado = (GmsPlacePrediction)p;

                        // The coordinates and name come from the details lookup, while the
                        // description comes from the prediction itself.
                        var item = await Assistant.Controls.Maps.GmsPlace.Instance.GetDetails(PlaceResultado.PlaceId);
                        var place = new CoffeeShop
                        {
                            Description = PlaceResultado.Description,
                            Latitude = item.Item.Geometry.Location.Latitude,
                            Longitude = item.Item.Geometry.Location.Longitude,
                            Name = item.Item.Name,
                            Rate = 5,
                        };

                        // The loading dialog is dismissed only after the map popup has been
                        // pushed.
                        await PopupNavigation.Instance.PushAsync(new PP_MapaGPS(place, TipoDireccion, IComunicador), true);
                        await loadingDialog.DismissAsync();
                    }
                    catch (Exception)
                    {
                        await loadingDialog.DismissAsync();
                        await CynoZa.XamarinForms.Controls.Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                    }


                });
            }
        }

        /// <summary>
        /// Removes this specific popup from the popup stack rather than popping whatever is on top.
        /// </summary>
        private async void closeModal(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
