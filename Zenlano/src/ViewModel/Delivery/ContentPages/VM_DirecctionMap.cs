/*
 * Turns a place picked from a search result into a map page. The constructor stores the
 * PlaceDirection kind. SelectedDirection, run with the chosen prediction, shows a loading dialog
 * and fetches the place details by PlaceId. It then builds a CoffeeShop from the prediction's
 * description and the details' name and coordinates, and pushes CP_Mapa with that place and the
 * stored kind. The dialog is closed whether the steps succeed or fail.
 */
using System;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;
using CynoZa.XamarinForms;
using Zenlano.Services;
using Zenlano.View.Delivery.ContentPages;
using Zenlano.Assistant.Enum;
using Zenlano.Assistant.Controls.Maps;
using TK.CustomMap.Api;
using TK.CustomMap.Api.Google;
using CynoZa.XamarinForms.Navigation;

namespace Zenlano.ViewModel.Delivery.ContentPages
{
    public class VM_DirecctionMap : QuadatroNotifyPropertyChanged
    {
        public VM_DirecctionMap(PlaceDirection Parameter)
        {
            TipoDireccion = Parameter;
        }
        /// <summary>
        /// Each read of this property creates a new Command instance; none is cached.
        /// </summary>
        public Command<IPlaceResult> SelectedDirection
        {
            get
            {
                return new Command<IPlaceResult>(async (p) =>
                {
                    //Load
                    IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Cargando..", configuration: new MaterialLoadingDialogConfiguration
                    { TintColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"] });

                    try
                    {
                        // The command expects the prediction type from the Google place search;
                        // any other IPlaceResult fails the cast and ends in the error below.
                        var PlaceResultado = (GmsPlacePrediction)p;
                        GmsDetailsResult result = await Assistant.Controls.Maps.GmsPlace.Instance.GetDetails(PlaceResultado.PlaceId);
                        // The rate is always set to 5 here, whatever the place.
                        var DireccionMap = new CoffeeShop { Description = PlaceResultado.Description, Latitude = result.Item.Geometry.Location.Latitude, Longitude = result.Item.Geometry.Location.Longitude, Name = result.Item.Name, Rate = 5 };
                        await App.Navigator.PushAsync(new CP_Mapa(DireccionMap, TipoDireccion));
                        // The dismiss waits for the push to finish, so the loading dialog stays up
                        // until navigation returns.
                        await loadingDialog.DismissAsync();
                    }
                    catch (Exception)
                    {
                        // Any failure, such as the details request, closes the dialog and shows the
                        // error.
                        await loadingDialog.DismissAsync();
                        await CynoZa.XamarinForms.Controls.Dialog.DisplayAlert(Zenlano.Configuration.Mensajes.AppTitle, Zenlano.Configuration.Mensajes.ErrorException(), CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                    }
                });
            }
        }
        /// <summary>
        /// Set only in the constructor and passed unchanged to each map page this view model opens.
        /// </summary>
        private PlaceDirection TipoDireccion;
    }
}
