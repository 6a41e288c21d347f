/*
 * Backs one business's catalogue page. Setting Parameter to an ESE_Empresa loads that business's
 * articles, its tags and its driving distance from the user's origin. Choosing a tag reloads the
 * articles for that tag, while PropertySearch filters a saved copy of the first load by name. An
 * article chosen in the product popup comes back through AddProduct, which encodes it with its
 * selected modifiers into ArrayListDet and adds or replaces it in the app-wide cart,
 * App.ArticulosAgregadosCarrito. CantidadCarrito mirrors the number of entries in that cart.
 */
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Interfaces;
using CynoZa.XamarinForms.Model;
using CynoZa.XamarinForms.Navigation;
using Rg.Plugins.Popup.Services;
using Zenlano.Assistant.Controls.Maps;
using Zenlano.Assistant.Utils;
using Zenlano.Configuration;
using Zenlano.Interfaces;
using Zenlano.Model;
using Zenlano.Services;
using Zenlano.View.Home.ContentPages;
using Zenlano.View.Home.PopupPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;
using ServicesHome = Zenlano.Services.Home;

namespace Zenlano.ViewModel.Home.ContentPages
{
    public class VM_EtiquetaEmpresa : QuadatroNotifyPropertyChanged, INavigationServices,IAddProduct
    {
        /// <summary>
        /// The setter casts the value to ESE_Empresa, so any other type throws here. It then starts
        /// the load without waiting for it.
        /// </summary>
        public object Parameter { get => _EmpresaSelected; set { _EmpresaSelected = (ESE_Empresa)value; LoadEtiquetaXEmpresaArticulos(); } }
        /// <summary>
        /// True only while VerProducto runs CDescipcionProducto. It selects the branch that opens
        /// the popup with no loading dialog and no quantity or business set.
        /// </summary>
        private bool VerDescripcionOtraVentana { get; set; }
        
        private string _PropertySearch;
        public string PropertySearch
        {
            get { if (string.IsNullOrEmpty(_PropertySearch)) { _PropertySearch = ""; } return _PropertySearch; }
            // The list is filtered before the notification is raised, so views updated by the
            // notification see the filtered list.
            set { _PropertySearch = value; SearchItems(); OnPropertyChanged("PropertySearch"); }
        }
        
        private bool _IsPropertyVisibleListViewText;
        public bool IsPropertyVisibleListViewText
        {
            get { return _IsPropertyVisibleListViewText; }
            set { _IsPropertyVisibleListViewText = value; OnPropertyChanged("IsPropertyVisibleListViewText"); }
        }
        
        private string _PropertyRowCount;
        public string PropertyRowCount
        {
            // Shows "0 Registros." until a load, tag choice or search writes the real count.
            get { if (string.IsNullOrEmpty(_PropertyRowCount)) { _PropertyRowCount = $"0 Registros."; } return _PropertyRowCount; }
            set { _PropertyRowCount = value; OnPropertyChanged("PropertyRowCount"); }
        }
        
        private int _CantidadCarrito;
        public int CantidadCarrito
        {
            get { return _CantidadCarrito; }
            set { _CantidadCarrito = value; OnPropertyChanged("CantidadCarrito"); }
        }
        
        private bool _PropertyIsRefreshItems;        
        public bool PropertyIsRefreshItems
        {
            get { return _PropertyIsRefreshItems; }
            set { _PropertyIsRefreshItems = value; OnPropertyChanged("PropertyIsRefreshItems"); }
        }

        private string _CantidadPedidosGenerados;
        public string CantidadPedidosGenerados
        {
            get
            {
                if (string.IsNullOrEmpty(_CantidadPedidosGenerados)) { _CantidadPedidosGenerados = $"Pedir más facil"; }
                return _CantidadPedidosGenerados;
            }
            set { _CantidadPedidosGenerados = value; OnPropertyChanged("CantidadPedidosGenerados"); }
        }

        private ObservableCollection<ESE_Etiqueta> _CollectionESE_EtiquetaEmpresa;
        public ObservableCollection<ESE_Etiqueta> CollectionESE_EtiquetaEmpresa
        {
            get { if(_CollectionESE_EtiquetaEmpresa == null) { _CollectionESE_EtiquetaEmpresa = new ObservableCollection<ESE_Etiqueta>(); } return _CollectionESE_EtiquetaEmpresa; }
            set { _CollectionESE_EtiquetaEmpresa = value; OnPropertyChanged("CollectionESE_EtiquetaEmpresa"); }
        }

        private ObservableCollection<ESE_Articulo> _CollectionESE_Articulo;
        public ObservableCollection<ESE_Articulo> CollectionESE_Articulo
        {
            get { if (_CollectionESE_Articulo == null) { _CollectionESE_Articulo = new ObservableCollection<ESE_Articulo>(); } return _CollectionESE_Articulo; }
            set { _CollectionESE_Articulo = value; OnPropertyChanged("CollectionESE_Articulo"); }
        }

        public Command CSelectedEtiqueta
        {
            get
            {
                return new Command(async(t) =>
                {
                    ESE_Etiqueta itemselect = (ESE_Etiqueta)t;
                    try
                    {
                        // The tag id is sent as text together with the business's branches, id and
                        // category. The first load sends an empty tag text instead.
                        var List_Articulos = await new ServicesHome().GetListArticulos(new ESE_Articulo { IdEtiquetaText = itemselect.IdEtiqueta.ToString(), IdEmpresaSucursalText = _EmpresaSelected.IdSucursales, IdEmpresa = _EmpresaSelected.IdEmpresa, IdCategoria = _EmpresaSelected.IdCategoria });
                        // A null result leaves the current list and count unchanged.
                        // TmpListProductos is not replaced here, so a later search filters the
                        // first load rather than these tag results.
                        if (List_Articulos != null)
                        {
                            CollectionESE_Articulo = new ObservableCollection<ESE_Articulo>(List_Articulos);
                            PropertyRowCount = $"{CollectionESE_Articulo.Count} Registros.";
                            IsPropertyVisibleListViewText = CollectionESE_Articulo.Count == 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Uses the service error code when the exception is an
                        // EMessageWebServices, and 0 otherwise.
                        await Dialog.DisplayAlert(title: Mensajes.AppTitle, message: Mensajes.ErrorException((ex as EMessageWebServices)?.Codigo ?? 0), typeButton: TypeButton.Warning, methodPositive: null);
                    }
                });
            }
        }

        public Command CDescipcionProducto
        {
            get
            {
                return new Command(async (t)=>
                {
                    // This test runs before the first await, so it reads the flag while
                    // VerProducto still holds it true.
                    if (!VerDescripcionOtraVentana)
                    {
                        //Load
                        IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Cargando..", configuration: new MaterialLoadingDialogConfiguration
                        { TintColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"] });
                        ESE_Articulo ItemSelected = (ESE_Articulo)t;
                        // Takes the quantity already in the cart for this article id. For example,
                        // 3 units in the cart give 3, and no cart entry gives 1.
                        var SelectedItemFirst = App.ArticulosAgregadosCarrito.Where(x => x.IdArticulo == ItemSelected.IdArticulo).FirstOrDefault();
                        int cantidad = SelectedItemFirst == null ? 1 : SelectedItemFirst.Cantidad;
                        ItemSelected.IdEmpresa = _EmpresaSelected.IdEmpresa;
                        ItemSelected.Cantidad = cantidad;
                        // The popup receives this view model, which implements IAddProduct, along
                        // with the article.
                        await PopupNavigation.Instance.PushAsync(new PP_DescripcionProducto(this, ItemSelected));
                        // The loading dialog stays up until the popup push completes.
                        await loadingDialog.DismissAsync();
                    }
                    else
                    {
                        // Opened from VerProducto: the article is shown as given, with its
                        // quantity and business left unchanged.
                        ESE_Articulo ItemSelected = (ESE_Articulo)t;
                        await PopupNavigation.Instance.PushAsync(new PP_DescripcionProducto(this, ItemSelected));
                    }
                });
            }
        }

        public Command COpenMisArticulos
        {
            get {
                return new Command(async () => 
                {
                    // An empty cart only shows the "no products added" alert.
                    if (App.ArticulosAgregadosCarrito.Count > 0)
                    {
                        // The loading page opened here is not closed in this command; the only
                        // shown close is in VerProducto, which calls it with load false.
                        await App.LoadingPage(load: true, message: "Cargando..");
                        ESE_NuevoPedido DatosPedido = await Pedido.ProcesarItemsPedido();
                        await PopupNavigation.Instance.PushAsync(new PP_PedidosAgregados(DatosPedido, this));
                    }
                    else
                    {
                        await Dialog.DisplayAlert(title: Mensajes.AppTitle, message: Mensajes.NohayProductosAgregados, typeButton: TypeButton.Positive, methodPositive: null);
                    }
                });
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or see its errors. Every failure is
        /// handled in the catch below, whose alerts retry by calling this method again.
        /// </summary>
        private async void LoadEtiquetaXEmpresaArticulos()
        {
            IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Cargando..", configuration: new MaterialLoadingDialogConfiguration
            { TintColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"] });

            try
            {
                // An empty tag text is sent here, unlike the tag command, which sends a tag id.
                var RequesthomeArticulo = new ESE_Articulo
                {
                    IdEtiquetaText = "",
                    IdEmpresaSucursalText = _EmpresaSelected.IdSucursales,
                    IdEmpresa = _EmpresaSelected.IdEmpresa,
                    IdCategoria = _EmpresaSelected.IdCategoria,
                };
                var List_Articulos = await new ServicesHome().GetListArticulos(RequesthomeArticulo);
                // VALIDACIÓN PARA EL LISTADO DE ARTICULOS
                if (List_Articulos != null)
                {
                    CollectionESE_Articulo = new ObservableCollection<ESE_Articulo>(List_Articulos);
                    PropertyRowCount = $"{CollectionESE_Articulo.Count} Registros.";

                    if (CollectionESE_Articulo.Count == 0)
                    {
                        IsPropertyVisibleListViewText = true;
                    }
                    else
                    {
                        // The search copy is saved only when articles came back. An empty result
                        // keeps the previous copy, and SearchItems does nothing while the copy is
                        // empty.
                        TmpListProductos = new List<ESE_Articulo>(CollectionESE_Articulo);
                        IsPropertyVisibleListViewText = false;
                    }
                }
                //Listado de Etiquetas
                var RequestHomeEtiqueta = new ESE_Etiqueta { IdEmpresa = _EmpresaSelected.IdEmpresa };
                // Tags are requested only after the articles succeed, since a throw above skips
                // straight to the catch.
                var List_Etiqueta = await new ServicesHome().GetListEtiquetasXEmpresa(RequestHomeEtiqueta);
                // VALIDACIÓN PARA EL LSITADO DE ETIQUETAS
                if (List_Etiqueta != null)
                {
                    CollectionESE_EtiquetaEmpresa = new ObservableCollection<ESE_Etiqueta>(List_Etiqueta);
                }

                // CONSULTAR LA DISTANCIA DE DESTINO
                var DireccionOrigen = new CoffeeShop { Latitude = App.DireccionOrigen.Latitud, Longitude = App.DireccionOrigen.Longitud };
                // The distance runs from the app-wide origin, App.DireccionOrigen, to the
                // business's stored coordinates.
                var ObjDistancia = await new Deliverys().GetDistance(Origen: DireccionOrigen, Destino: new CoffeeShop { Latitude = _EmpresaSelected.Latitud, Longitude = _EmpresaSelected.Longitud });
                // A null result sets nothing and shows no message, so Distancia keeps its previous
                // value.
                if (ObjDistancia != null)
                {
                    // For example, a route of 2450 m gives 2.45. Any other status leaves Distancia
                    // as it was and shows the "distance not calculated" alert.
                    if (ObjDistancia.status.Equals("OK"))
                    {
                        // Kilometres, as VM_ListaEmpresa stores them.
                        _EmpresaSelected.Distancia = ObjDistancia.routes[0].legs[0].distance.value / 1000.0;
                    }
                    else
                    {
                        await Dialog.DisplayAlert(title: Mensajes.AppTitle, message: Mensajes.DistanciaNoCalculada, typeButton: TypeButton.Positive, methodPositive: null);
                    }
                }

                // This is the app-wide cart size, which can include articles from other
                // businesses.
                CantidadCarrito = App.ArticulosAgregadosCarrito.Count;
                await loadingDialog.DismissAsync();
            }
            catch (Exception ex)
            {
                // The dialog is closed before the alert, so the alert is not hidden behind it.
                await loadingDialog.DismissAsync();
                try
                {
                    // The cast throws when the error is not an EMessageWebServices, and the inner
                    // catch then shows the generic message. Both alerts offer the same retry.
                    EMessageWebServices error = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(title: Mensajes.AppTitle,message: Mensajes.ErrorException(error.Codigo), typeButton: TypeButton.Warning, methodPositive: () => LoadEtiquetaXEmpresaArticulos());
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(title: Mensajes.AppTitle, message: Mensajes.ErrorException(), typeButton: TypeButton.Warning, methodPositive: () => LoadEtiquetaXEmpresaArticulos());
                }
            }
        }
        /// <summary>
        /// Matching upper-cases both sides and checks containment. An empty search matches every
        /// article and restores the full saved list, and the original exception is rethrown
        /// unchanged.
        /// </summary>
        private void SearchItems()
        {
            try
            {
                if (TmpListProductos.Count > 0)
                {
                    var SearchItems = TmpListProductos.Where(x => x.Nombre.ToUpper().Contains(PropertySearch.ToUpper())).ToList();
                    CollectionESE_Articulo = new ObservableCollection<ESE_Articulo>(SearchItems);
                    PropertyRowCount = $"{CollectionESE_Articulo.Count} Registros.";
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Starts as an empty ESE_Empresa, so the commands and AddProduct never read null before
        /// Parameter is set.
        /// </summary>
        private ESE_Empresa _EmpresaSelected { get; set; } = new ESE_Empresa();
        private List<ESE_Articulo> TmpListProductos { get; set; } = new List<ESE_Articulo>();
        /// <summary>
        /// Any exception in here is swallowed with no message. Steps already done, such as setting
        /// ArrayListDet, stay applied.
        /// </summary>
        public void AddProduct(ESE_Articulo articulo)
        {
            try
            {
                List<string> Modificador = new List<string>();
                // Each modifier group adds one entry of its selected detail ids, joined by commas.
                // A group with nothing selected adds "".
                foreach (var grupoMod in articulo.ListGrupoModificador)
                {
                    Modificador.Add(string.Join(",", grupoMod.ListDetalle.Where(x => x.IsSelected).Select(c => c.IdGrupoModificadorDetalle).ToList()));
                }
                string data = string.Join(",", Modificador);
                // "-" appears only when data is empty, meaning no groups or a single group with no
                // selection. Two groups with no selection give ",", which the TrimEnd below turns
                // into an empty quoted field.
                string strDat = string.IsNullOrEmpty(data) ? "-" : data;
                // Example: id 7, quantity 2, price 12.345, name "Pan", modifiers 3 and 5 give
                // {7,2,12.35,Pan,"3,5"}. The price is written with a point whatever the device
                // language, and the name is not quoted, so a comma in it adds another field.
                articulo.ArrayListDet = "{" + articulo.IdArticulo + "," + articulo.Cantidad + "," + System.Math.Round(articulo.PrecioTotal,2).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + (string.IsNullOrEmpty(articulo.Nombre) ? "-" : articulo.Nombre) + ",\"" + strDat.TrimEnd(',') + "\"}";
                // The match is made against the list currently shown, which may be a search or tag
                // result. An article not shown there is not marked.
                var UpdateShow = CollectionESE_Articulo.Where(x => x.IdArticulo == articulo.IdArticulo).FirstOrDefault();
                if (UpdateShow != null)
                {
                    UpdateShow.IsAgregado = true;
                }

                // QUARDAR LOS ARTICULOS AGREGADOS AL CARRITO DE COMPRA
                ObservableCollection<ESE_Articulo> ArticulosAgregados = App.ArticulosAgregadosCarrito;
                // An article already in the cart (edited from another business's page) keeps its business.
                if (!ArticulosAgregados.Contains(articulo))
                    articulo.Empresa = _EmpresaSelected;
                //ATUALIZAR QUE ARTICULO PEDIR A UN COMERCIO
                if (ArticulosAgregados.ToList().Exists((ESE_Articulo x) => x.IdArticulo == articulo.IdArticulo))
                {
                    // Every cart entry with this id is replaced by this same article object, so
                    // quantity and modifiers are overwritten rather than added.
                    for (int i = 0; i < ArticulosAgregados.Count; i++)
                    {
                        if (ArticulosAgregados[i].IdArticulo == articulo.IdArticulo) { ArticulosAgregados[i] = articulo; }
                    }
                }
                else
                {
                    ArticulosAgregados.Add(articulo);
                }

                // The same collection instance is assigned back to the app property.
                App.ArticulosAgregadosCarrito = ArticulosAgregados;
                // Counts cart entries, not the sum of quantities: two units of one article count
                // as 1.
                CantidadCarrito = ArticulosAgregados.Count();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Command.Execute runs the async lambda synchronously up to its first await, and the flag
        /// test comes before that await. Resetting the flag right after Execute therefore does not
        /// change the branch already taken.
        /// </summary>
        public async void VerProducto(ESE_Articulo articulo)
        {
            VerDescripcionOtraVentana = true;
            // Reading CDescipcionProducto builds a new Command each time.
            CDescipcionProducto.Execute(articulo);
            VerDescripcionOtraVentana = false;
            await App.LoadingPage(load: false, message: "Cargando..");
        }

        /// <summary>
        /// Lets other code set the cart count shown on this page directly.
        /// </summary>
        public void ActualizaCantidadAgregada(int cantidad)
        {
            CantidadCarrito = cantidad;
        }
    }
}
