/*
 * Shows the signed-in user's saved cards in a popup and, depending on the mode it was opened with,
 * lets the user pick one. Each time the popup appears it fetches the cards for App.User.NumRel
 * through Deliverys behind a loading dialog, and on failure shows an alert whose callback retries
 * the load. A tap either stores the card in AppConfig and pops App.Navigator, or passes it to the
 * supplied IGeneric and removes the popup. The new-card handler swaps the list panel for the
 * registration panel.
 */
using Zenlano.Assistant.Comunicator;
using Zenlano.Assistant.Enum;
using Zenlano.View.Tarjeta.ContentPages;
using Zenlano.ViewModel.Tarjeta.ContentPages;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinFastEntrySample.FastEntry;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Zenlano.Model.Culqi;
using Zenlano.Model.Delivery;
using Zenlano.Services;
using CynoZa.XamarinForms.Model;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Controls;
using Zenlano.Configuration;
using XF.Material.Forms.UI;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace Zenlano.View.Tarjeta.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_PopupTarjeta : PopupPage
    {
        /// <summary>
        /// Receives the chosen card in SelectedCompraProducto mode; it stays null with the
        /// parameterless constructor, so taps in that mode then do nothing.
        /// </summary>
        IGeneric conector;
        /// <summary>
        /// Decides what a tap does; only SelectedTarjeta and SelectedCompraProducto act on a
        /// selection.
        /// </summary>
        TypeListTarjeta TipoView;

        public PP_PopupTarjeta()
        {
            InitializeComponent();
            // The view model is always built for RegistroTarjeta, whatever mode the other
            // constructor later sets.
            BindingContext = new CreditCardPageViewModel(this, TypeListTarjeta.RegistroTarjeta);
            // Taps are ignored by default; the two-argument constructor turns on single selection
            // for every mode except RegistroTarjeta.
            ListadoTarjetas.SelectionMode = ListViewSelectionMode.None;
        }
        public PP_PopupTarjeta(TypeListTarjeta parameterType, IGeneric conectorInterfaz)
              : this()
        {
            conector = conectorInterfaz;
            TipoView = parameterType;
            if (parameterType != TypeListTarjeta.RegistroTarjeta)
            {
                ListadoTarjetas.SelectionMode = ListViewSelectionMode.Single;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the list is fetched again whenever the popup comes back
            // into view.
            LoadTarjetas();
        }
        async void LoadTarjetas() {
            IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Cargando tarjetas..", configuration: new MaterialLoadingDialogConfiguration
            {
                TintColor = (Color)Application.Current.Resources["ColorPrimary"]
            });
            try
            {
                ENClienteTarjeta Cliente = new ENClienteTarjeta { IdCliente = App.User.NumRel };
                List<ENClienteTarjeta> tarjetaList = await new Deliverys().ListClienteTarjetas(Cliente);
                // A null result leaves the current ItemsSource in place.
                if (tarjetaList != null)
                {
                    ListadoTarjetas.ItemsSource = tarjetaList;
                }
                await loadingDialog.DismissAsync();
            }
            catch (Exception ex)
            {
                await loadingDialog.DismissAsync();
                try
                {
                    // If the exception is not an EMessageWebServices, this cast throws and the
                    // inner catch falls back to error code 0.
                    EMessageWebServices message = (EMessageWebServices)ex;
                    // The alert's callback calls LoadTarjetas again, so each failure offers
                    // another attempt.
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(message.Codigo), TypeButton.Message, () =>
                    {
                        LoadTarjetas();
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Message, () =>
                    {
                        LoadTarjetas();
                    });
                }
            }
        }

        private async void ListadoTarjetas_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ENClienteTarjeta tarjeta = (ENClienteTarjeta)e.SelectedItem;
            if (tarjeta != null)
            {
                if (TipoView == TypeListTarjeta.SelectedTarjeta)
                {
                    AppConfig.MetodoaPagoRealizado = true;
                    // Only the card id and user ids are kept; the number, CVV, expiry and holder
                    // are left blank or zero.
                    AppConfig.ESE_ClienteTarjeta = new ESE_ClienteTarjeta
                    {
                        CodUsuario = App.User.CodUsuario,
                        CVV = "",
                        Anio = 0,
                        Mes = 0,
                        NumeroTarjeta = "",
                        IdCliente = App.User.NumRel,
                        Titular = "",
                        IdClienteTarjeta = tarjeta.IdClienteTarjeta,
                        Alias = ""

                    };

                    AppConfig.MetodoaPagoRealizado = true;
                    await App.Navigator.PopAsync();
                }
                else if(TipoView == TypeListTarjeta.SelectedCompraProducto && conector != null)
                {
                    // Unlike the other branch, this record carries the card number and brand to
                    // the connector.
                    var data = new ESE_ClienteTarjeta
                    {
                        CodUsuario = App.User.CodUsuario,
                        CVV = "",
                        Anio = 0,
                        Mes = 0,
                        NumeroTarjeta = tarjeta.NumeroTarjeta,
                        IdCliente = App.User.NumRel,
                        Titular = "",
                        IdClienteTarjeta = tarjeta.IdClienteTarjeta,
                        Alias = "",
                        Marca=tarjeta.Marca
                    };
                    conector.RefreshData(data);
                    // Closes this popup itself, while the SelectedTarjeta branch pops the page
                    // under App.Navigator instead.
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
                
            }
        }

        /// <summary>
        /// Nothing is awaited; the handler only switches which panel is visible.
        /// </summary>
        async void cli_NuevaTarjeta(object sender, EventArgs e)
        {
            ViewNuevaTarjeta.IsVisible = true;
            ViewListaTarjeta.IsVisible = false;
        }
    }
}
