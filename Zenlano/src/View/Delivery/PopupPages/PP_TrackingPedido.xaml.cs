/*
 * Shows a popup for tracking one order: map items, start and end labels, a list of the order's
 * states, and a route line on the map. The constructor stores the origin and destination before it
 * starts LoadRuta, which reads them. LoadRuta runs on its own while the constructor continues. It
 * asks for directions between the two points, decodes each step into map positions and adds one
 * blue polyline. On failure it offers a retry.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;
using Zenlano.Model;
using Zenlano.ViewModel.Delivery.ContentPages;
using Zenlano.Assistant.Utils;
using Zenlano.Assistant.Controls.Maps;
using Zenlano.Configuration;
using Zenlano.ViewModel;
using Xamarin.Essentials;
using FFLoadingImage = FFImageLoading.Forms.CachedImage;


using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;

using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Model;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Zenlano.View.Delivery.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_TrackingPedido : PopupPage
    {
        /// <summary>
        /// Assigned from Parameters in the constructor and read only by LoadRuta, so they must be
        /// set before that call.
        /// </summary>
        CoffeeShop PositionOrigen;
        CoffeeShop PositionDestino;

        /// <summary>
        /// Parameters needs at least three items: 0 is the origin, 1 is the initial map centre and
        /// 2 is the destination. Fewer items throw before the page is built.
        /// </summary>
        public PP_TrackingPedido(List<CoffeeShop> Parameters, ESE_Pedido Pedido)
        {
            InitializeComponent();
            
            PositionOrigen = Parameters[0];
            PositionDestino = Parameters[2];

            MapItems.ItemsSource = Parameters;

            lblPuntoInicio.Text = Pedido.DescripcionOrigen;
            lblPuntoFinal.Text = Pedido.DescripcionLlegada;

            listaEstado.ItemsSource = Pedido.ESE_EstadoPedido;

            // async void with its own catch, so errors from loading the route are handled there
            // and never reach the constructor.
            LoadRuta();
            // This runs before the route has loaded, because LoadRuta returns at its first
            // await. The map therefore opens on the middle point at a one-mile radius.
            MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Parameters[1].Latitude, Parameters[1].Longitude),Distance.FromMiles(1)));
        }
        async void LoadRuta()
        {
            var loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Cargando..", configuration: new MaterialLoadingDialogConfiguration() { TintColor = (Color)Application.Current.Resources["ColorPrimary"] });
            try
            {

                // A null result draws no route, but the dialog is still dismissed below.
                var Result = await GmsPlace.Instance.GetDistancePosition(PositionOrigen, PositionDestino);
                if (Result != null)
                {
                    var polyline = new Polyline();
                    // Only the first route and its first leg are used. Each step's points are
                    // appended in order, so the line follows the steps end to end.
                    foreach (var item in Result.routes[0].legs[0].steps)
                    {
                        foreach (var position in Zenlano.Assistant.Utils.Maps.DecodePolyline(item.polyline.points))
                        {
                            polyline.Positions.Add(position);
                        }
                    }
                    polyline.IsClickable = true;
                    polyline.StrokeColor = Color.Blue;
                    polyline.StrokeWidth = 5;
                    polyline.Tag = "Ruta";
                    MyMap.Polylines.Add(polyline);
                }

                await loadingDialog.DismissAsync();

            }
            catch (Exception e)
            {
                await loadingDialog.DismissAsync();
                try
                {
                    // Any exception of another type fails this cast and falls to the inner catch.
                    // That catch shows the same alert and retry.
                    EMessageWebServices ws = (EMessageWebServices)e;

                    // Accepting the alert calls LoadRuta again. This repeats for as long as
                    // loading keeps failing, and each attempt shows its own loading dialog.
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.NoSeCargoLaRuta, CynoZa.XamarinForms.Enum.TypeButton.Aceptar, () => {
                        LoadRuta();
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.NoSeCargoLaRuta, CynoZa.XamarinForms.Enum.TypeButton.Aceptar, () => {
                        LoadRuta();
                    });
                }
            }
        }
    }
}
