/*
 * Shows one article in a popup whose bindings come from a view model wrapping that article, and
 * hands the article to the caller's IAddProduct receiver when the add button is pressed with a
 * positive quantity, then closes the popup. A private helper builds copies of the article's
 * modifier groups that keep only the selected details.
 */
using System;
using System.Collections.Generic;

using Rg.Plugins.Popup.Services;

using Zenlano.Interfaces;
using Zenlano.Model;
using Zenlano.ViewModel.Home.PopupPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Home.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_DescripcionProducto : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Receiver of the added article, set in the constructor and cleared after a successful add
        /// so later taps do nothing.
        /// </summary>
        private IAddProduct IConector;
        /// <summary>
        /// Also the page's BindingContext, so its ESE_Articulo carries whatever the user changed on
        /// screen.
        /// </summary>
        private VM_DescripcionProducto vm;
        public PP_DescripcionProducto(IAddProduct parameter, ESE_Articulo articulo)
        {
            InitializeComponent();
            IConector = parameter;
            vm = new VM_DescripcionProducto(articulo);
            BindingContext = vm;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        /// <summary>
        /// Closes the popup with animation without adding anything, leaving IConector untouched.
        /// </summary>
        private async void CloseModal(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this, true);
        }

        private async void btnAgregarArticulo(object sender, EventArgs e)
        {
            ESE_Articulo articulo = vm.ESE_Articulo;            
            // A quantity of zero or less, or an article already added, leaves the popup open and
            // does nothing.
            if(articulo.Cantidad>0 && IConector != null)
            {    
                IConector.AddProduct(articulo);
                // Cleared before the await so a second tap during the close animation finds it
                // null and does not add the product twice.
                IConector = null;
                await PopupNavigation.Instance.RemovePageAsync(this, true);
            }
        }

        /// <summary>
        /// For each modifier group, returns a new group with the same metadata holding only its
        /// selected details; groups with none selected are dropped. Example: a group with three
        /// details, two selected, yields one group of those two. Any exception yields an empty
        /// list, the same result as no selection.
        /// </summary>
        private List<ESE_GrupoModificadorFormat> ValidaGrupoModificadorArticulo()
        {
            try
            {
                ESE_Articulo articulo = vm.ESE_Articulo;
                List<ESE_GrupoModificadorFormat> ListGrupoModificador = new List<ESE_GrupoModificadorFormat>();
                
                // A null group list throws here and ends in the catch, giving an empty list.
                foreach (ESE_GrupoModificadorFormat grupo in articulo.ListGrupoModificadorAgregado)
                {
                    int numagregados = 0;
                    List<ESE_GrupoModificadorDetalle> AGregagos = new List<ESE_GrupoModificadorDetalle>();
                    foreach (ESE_GrupoModificadorDetalle Modificador in grupo)
                    {
                        if (Modificador.IsSelected)
                        {
                            AGregagos.Add(Modificador);
                            numagregados++;
                        }
                    }
                    if (numagregados > 0)
                    {
                        // A new group object is filled so the article's own groups keep all their
                        // details.
                        ESE_GrupoModificadorFormat valoresGrupo = new ESE_GrupoModificadorFormat()
                        {
                            IdArticuloGrupoModificador = grupo.IdArticuloGrupoModificador,
                            IdArticulo = grupo.IdArticulo,
                            IdGrupoModificador = grupo.IdGrupoModificador,
                            Nombre = grupo.Nombre,
                            Nota = grupo.Nota,
                            Descripcion = grupo.Descripcion,
                            CantidadMaximaSeleccionada = grupo.CantidadMaximaSeleccionada,
                            CantidadMinimaSeleccionada = grupo.CantidadMinimaSeleccionada,
                            IdTipoModificador = grupo.IdTipoModificador,
                            TipoModificador = grupo.TipoModificador,
                            IdTipoCosto = grupo.IdTipoCosto,
                            TipoCosto = grupo.TipoCosto
                        };
                        // Selected details are added in their original order.
                        AGregagos.ForEach((grupomodificador) =>
                        {
                            valoresGrupo.Add(grupomodificador);
                        });
                        ListGrupoModificador.Add(valoresGrupo);
                    }
                }
                return ListGrupoModificador;
            }
            catch (Exception)
            {
                return new List<ESE_GrupoModificadorFormat>();
            }
        }
        
    }
}
