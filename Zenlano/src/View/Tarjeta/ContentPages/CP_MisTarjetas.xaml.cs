/*
 * Shows the signed-in user's saved cards in a list and, depending on the mode given at
 * construction, lets the user pick one. LoadTarjetas fetches the cards for App.User.NumRel behind
 * a loading dialog and offers a retry alert on failure. In SelectedTarjeta mode a tap stores a
 * card record in AppConfig that carries only the user ids and the chosen IdClienteTarjeta, sets
 * MetodoaPagoRealizado and pops the page. In SelectedCompraProducto mode the same record goes to
 * conector.RefreshData instead. While MetodoaPagoRealizado is true, appearing pops the page rather
 * than reloading it.
 */
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Model;
using Zenlano.Assistant.Comunicator;
using Zenlano.Assistant.Enum;
using Zenlano.Configuration;
using Zenlano.Model.Culqi;
using Zenlano.Model.Delivery;
using Zenlano.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace Zenlano.View.Tarjeta.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CP_MisTarjetas : ContentPage
    {
        // <= Variables Generics WS
        IGeneric conector;
        /// <summary>
        /// Decides what a tap does in ListadoTarjetas_ItemSelected; only SelectedTarjeta and
        /// SelectedCompraProducto react to a selection.
        /// </summary>
        TypeListTarjeta TipoView;

        //<= Constructor
        public CP_MisTarjetas()
        {
            InitializeComponent();
            // With selection off, plain listing mode raises no ItemSelected events.
            ListadoTarjetas.SelectionMode = ListViewSelectionMode.None;
        }

        public CP_MisTarjetas(TypeListTarjeta parameterType = TypeListTarjeta.Listado) : this()
        {
            TipoView = parameterType;
            // Any mode other than Listado turns on single selection so that tapping a card raises
            // ItemSelected.
            if (parameterType != TypeListTarjeta.Listado)
            {
                ListadoTarjetas.SelectionMode = ListViewSelectionMode.Single;
            }
        }

        //<= Métodos Privados
        private async void LoadTarjetas()
        {
            IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Cargando tarjetas..", configuration: new MaterialLoadingDialogConfiguration { TintColor = (Color)App.Current.Resources["ColorPrimary"] });
            try
            {
                ENClienteTarjeta requestListClienteTarjeta = new ENClienteTarjeta
                {
                    IdCliente = App.User.NumRel
                };

                List<ENClienteTarjeta> ListClienteTarjetaResult = await new Deliverys().ListClienteTarjetas(requestListClienteTarjeta);
                // On a null result the list keeps whatever ItemsSource it already had.
                if (ListClienteTarjetaResult != null)
                {
                    ListadoTarjetas.ItemsSource = ListClienteTarjetaResult;
                }
                await loadingDialog.DismissAsync();
            }
            catch (Exception execpcion)
            {
                // The loading dialog is dismissed before any alert so the two modals do not stack.
                await loadingDialog.DismissAsync();

                try
                {
                    // The explicit cast throws InvalidCastException for any other exception type,
                    // which the inner catch turns into the generic error message.
                    EMessageWebServices errorService = (EMessageWebServices)execpcion;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(errorService.Codigo), TypeButton.Refresh, () =>
                    {
                        // The Refresh button retries by rerunning the whole load, loading dialog
                        // included.
                        this.LoadTarjetas();
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), TypeButton.Refresh, () =>
                    {
                        this.LoadTarjetas();
                    });
                }
            }
        }

        //<= Eventos
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Once a payment method has been chosen, coming back to this page closes it instead of
            // fetching the list again.
            if (!AppConfig.MetodoaPagoRealizado)
            {
                this.LoadTarjetas();
            }
            else
            {
                await App.Navigator.PopAsync();
            }

        }

        private async void ListadoTarjetas_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null SelectedItem, as raised when the selection is cleared, is ignored.
            ENClienteTarjeta SelectedItem = (ENClienteTarjeta)e.SelectedItem;
            if (SelectedItem != null)
            {
                if (TipoView == TypeListTarjeta.SelectedTarjeta)
                {
                    AppConfig.MetodoaPagoRealizado = true;

                    // Only the ids are filled in; the card number, CVV, expiry and holder are left
                    // empty or zero because the saved card is referenced by IdClienteTarjeta.
                    AppConfig.ESE_ClienteTarjeta = new ESE_ClienteTarjeta
                    {
                        CodUsuario = App.User.CodUsuario,
                        CVV = "",
                        Anio = 0,
                        Mes = 0,
                        NumeroTarjeta = "",
                        IdCliente = App.User.NumRel,
                        Titular = "",
                        IdClienteTarjeta = SelectedItem.IdClienteTarjeta,
                        Alias = ""
                    };

                    AppConfig.MetodoaPagoRealizado = true;

                    await App.Navigator.PopAsync();
                }
                else if (TipoView == TypeListTarjeta.SelectedCompraProducto && conector != null)
                {
                    ESE_ClienteTarjeta tarjetaElegida = new ESE_ClienteTarjeta
                    {
                        CodUsuario = App.User.CodUsuario,
                        CVV = "",
                        Anio = 0,
                        Mes = 0,
                        NumeroTarjeta = "",
                        IdCliente = App.User.NumRel,
                        Titular = "",
                        IdClienteTarjeta = SelectedItem.IdClienteTarjeta,
                        Alias = ""
                    };

                    conector.RefreshData(tarjetaElegida);

                    await App.Navigator.PopAsync();
                }

            }
        }

        private async void cli_NuevaTarjeta(object sender, EventArgs e)
        {
            // The new-card page is pushed on top, so closing it returns here and OnAppearing runs
            // again.
            await App.Navigator.PushAsync(new CreditCardPage());
        }
    }
}
