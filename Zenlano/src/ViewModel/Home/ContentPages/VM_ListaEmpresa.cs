/*
 * Lists the businesses of one category near the user. Setting Parameter to an ESE_Categoria loads
 * the businesses from the service with the user's origin. It then requests each business's driving
 * distance and derives its delivery cost and a formatted cost text. The full result is saved in
 * TmpListaEmpresa so that PropertySearch can filter it by name. Choosing a business opens
 * CP_EtiquetaEmpresa, passing the business as the navigation data.
 */
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Interfaces;
using CynoZa.XamarinForms.Model;
using CynoZa.XamarinForms.Navigation;
using Zenlano.Assistant.Controls.Maps;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Services;
using Zenlano.View.Home.ContentPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;
using ServicesHome = Zenlano.Services.Home;

namespace Zenlano.ViewModel.Home.ContentPages
{
    public class VM_ListaEmpresa : QuadatroNotifyPropertyChanged, INavigationServices
    {
        /// <summary>
        /// The value is cast to ESE_Categoria, so any other type throws here. The load starts
        /// without being awaited.
        /// </summary>
        public object Parameter { get => parameterRequest; set { parameterRequest = (ESE_Categoria)value; LoadEmpresaCatalogo(); } }

        private ESE_Categoria parameterRequest;

        private bool _IsPropertyListEmpresaVisible;
        public bool IsPropertyListEmpresaVisible
        {
            get { return _IsPropertyListEmpresaVisible; }
            set { _IsPropertyListEmpresaVisible = value; OnPropertyChanged("IsPropertyListEmpresaVisible"); }
        }

        private string _PropertySearch;
        public string PropertySearch
        {
            get { if (string.IsNullOrEmpty(_PropertySearch)) { _PropertySearch = ""; } return _PropertySearch; }
            set { _PropertySearch = value; SearchItems(); OnPropertyChanged("PropertySearch"); }
        }

        private bool _PropertyIsRefreshItems;
        public bool PropertyIsRefreshItems
        {
            get { return _PropertyIsRefreshItems; }
            set { _PropertyIsRefreshItems = value; OnPropertyChanged("PropertyIsRefreshItems"); }
        }
        
        private ObservableCollection<ESE_Empresa> _CollectionESE_ListaEmpresa;
        public ObservableCollection<ESE_Empresa> CollectionESE_ListaEmpresa
        {
            get { if(_CollectionESE_ListaEmpresa == null) { _CollectionESE_ListaEmpresa = new ObservableCollection<ESE_Empresa>(); } return _CollectionESE_ListaEmpresa; }
            set { _CollectionESE_ListaEmpresa = value; OnPropertyChanged("CollectionESE_ListaEmpresa"); }
        }

        private List<ESE_Empresa> TmpListaEmpresa { get; set; } = new List<ESE_Empresa>();

        public Command CSelectedEmpresa
        {
            get
            {
                return new Command((t) =>
                {
                    ESE_Empresa itemselect = (ESE_Empresa)t;
                    // The chosen business object itself is handed over, so changes made to it on
                    // the next page are visible in this list.
                    new QuadatroNavigation().Go(pageNavigation: new CP_EtiquetaEmpresa(), Datos: itemselect);
                });
            }
        }        

        /// <summary>
        /// Declared async void and handled entirely inside. Both error alerts retry by calling this
        /// method again.
        /// </summary>
        private async void LoadEmpresaCatalogo()
        {
            IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Cargando..", configuration: new MaterialLoadingDialogConfiguration
            { TintColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"] });
            
            try
            {
                // Set true for the whole load and reset to false on both the success and the error
                // path.
                PropertyIsRefreshItems = true;
                var Request = new ESE_Empresa
                {
                    IdCategoria = parameterRequest.IdCategoria,
                    Latitud = App.DireccionOrigen.Latitud,
                    Longitud = App.DireccionOrigen.Longitud,
                };
                var List_Empresa = await new ServicesHome().GetListEmpresaCategoria(Request);
                // VALIDACIÓN PARA EL LISTADO DE EMPRESAS
                if (List_Empresa != null)
                {
                    CollectionESE_ListaEmpresa = new ObservableCollection<ESE_Empresa>(List_Empresa);

                    // CALUCALR LA DISTANCIA DE CADA EMPRESAS AL CLIENTE
                    foreach (var empresa in CollectionESE_ListaEmpresa)
                    {
                        // Distances are requested one after another, one per business. A throw
                        // leaves the loop for the catch, so businesses later in the list keep
                        // their unset distance and cost.
                        empresa.Distancia = await CalcularDistancia(new CoffeeShop
                        {
                            Latitude = empresa.Latitud,
                            Longitude = empresa.Longitud
                        });

                        // CALCULAR EL COSTO DEL ENVIO
                        empresa.CostoEnvio = (empresa.CostoEnvioBase + (empresa.CostoEnvioKm * empresa.Distancia));
                        empresa.MonedaCostoEnvio = $"S/.{empresa.CostoEnvio.ToString("#,0.00", CultureInfo.InvariantCulture)}"; 
                    }
                    // GUARDAR EL LISTADO DE LAADA
                    TmpListaEmpresa = CollectionESE_ListaEmpresa.ToList();

                    // The flag is true only when the service returned an empty list.
                    if (CollectionESE_ListaEmpresa.Count == 0)
                    {
                        IsPropertyListEmpresaVisible = true;
                    }
                    else
                    {
                        IsPropertyListEmpresaVisible = false;
                    }
                }
                await loadingDialog.DismissAsync();
                // The flag is reset only after the dialog closes.
                PropertyIsRefreshItems = false;
            }
            catch (Exception ex)
            {
                PropertyIsRefreshItems = false;
                await loadingDialog.DismissAsync();
                try
                {
                    EMessageWebServices error = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(title: Mensajes.AppTitle, message: Mensajes.ErrorException(error.Codigo), typeButton: TypeButton.Warning, methodPositive: () => LoadEmpresaCatalogo());
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(title: Mensajes.AppTitle, message: Mensajes.ErrorException(),typeButton: TypeButton.Warning, methodPositive: ()=> LoadEmpresaCatalogo());
                }
            }
        }

        private void SearchItems()
        {
            try
            {
                // Filtering is by upper-cased name containment. An empty search restores every
                // saved business, and nothing changes while the saved list is empty.
                if (TmpListaEmpresa.Count > 0)
                {
                    var SearchItems = TmpListaEmpresa.Where(x => x.Nombre.ToUpper().Contains(PropertySearch.ToUpper())).ToList();
                    CollectionESE_ListaEmpresa = new ObservableCollection<ESE_Empresa>(SearchItems);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the driving distance in km from the user's origin to the destination. It returns
        /// 0 when the service gives no result or a status other than "OK"; an error goes to the
        /// caller, which shows it with a retry.
        /// </summary>
        private async Task<double> CalcularDistancia(CoffeeShop Destino)
        {
            // Stays 0 when the result is null or the status is not "OK", which makes the delivery
            // cost equal to the base alone.
            double Distancia = 0;
            try
            {
                // CONSULTAR LA DISTANCIA DE DESTINO
                var DireccionOrigen = new CoffeeShop { Latitude = App.DireccionOrigen.Latitud, Longitude = App.DireccionOrigen.Longitud };
                var ObjDistancia = await new Deliverys().GetDistance(Origen: DireccionOrigen, Destino: Destino);
                if (ObjDistancia != null)
                {
                    if (ObjDistancia.status.Equals("OK"))
                    {
                        Distancia = ObjDistancia.routes[0].legs[0].distance.value / 1000.0;//RESPUESTA DEL SERVICIO (METROS) - PASO A KILOMETROS
                    }
                }
                return Distancia;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
