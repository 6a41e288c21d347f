/*
 * Popup page that shows an order's added items through its view model and hands results back to
 * the opening page through an IAddProduct connector. Editing an item or updating the quantity
 * forwards the value to the connector, then clears the reference.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zenlano.ViewModel.Home.PopupPages;
using Zenlano.Model;
using Zenlano.Interfaces;
using Rg.Plugins.Popup.Services;

namespace Zenlano.View.Home.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_PedidosAgregados : PopupPage
    {
        IAddProduct IConector;
        public PP_PedidosAgregados(ESE_NuevoPedido parameter,IAddProduct comunicador)
        {
            InitializeComponent();
            // The view model receives this page itself, not the connector.
            this.BindingContext = new VM_PedidosAgregados(parameter, this);
            IConector = comunicador;
        }
        public async void EjecutaEditarPedido(ESE_Articulo articulo)
        {
            IConector.VerProducto(articulo);
            // Drops the caller's reference once the item is handed over, before the popup closes.
            IConector = null;
            await PopupNavigation.Instance.RemovePageAsync(this);

        }

        /// <summary>
        /// Called without an argument, it reports a quantity of 0.
        /// </summary>
        public void ActualizarCantidad(int cantidad = 0)
        {
            IConector.ActualizaCantidadAgregada(cantidad);
            IConector = null;

        }

        /// <summary>
        /// Closes the popup without telling the connector anything.
        /// </summary>
        async void CloseModal(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
