/*
 * Backs the home screen. On construction it loads ad and offer lists from the Firebase helper,
 * then loads menus and categories from the Seguridad service, and keeps the categories of the
 * selected menu in SelectedCategoria. Choosing a menu refilters the categories and recolors the
 * menu items. Choosing a category opens the company list, but only once App.DireccionOrigen has
 * nonzero coordinates, and tapping an ad opens its link. PP_Ubicacion is given this instance, and
 * RefreshData(object, int) stores a chosen address both here and in App.DireccionOrigen, the value
 * the category command checks.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Zenlano.Assistant.Comunicator;
using Zenlano.Assistant.Helper;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Services;
using Zenlano.View.Delivery.ContentPages;
using Zenlano.View.Home.ContentPages;
using Zenlano.View.MenuPrincipal.PopupPages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

using Device = Xamarin.Forms.Device;
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Model;
using CynoZa.XamarinForms.Navigation;

namespace Zenlano.ViewModel.MenuPrincipal.ContentPages
{
    public class VM_Home : QuadatroNotifyPropertyChanged, IGeneric
    {

        #region Propertys

        private string _PropertyIsAnimation;
        /// <summary>
        /// The getter turns null into an empty string, so bindings never receive null.
        /// CSelectedCategoria appends to this value so that each change raises a notification.
        /// </summary>
        public string PropertyIsAnimation
        {
            get
            {
                if (string.IsNullOrEmpty(this._PropertyIsAnimation))
                {
                    this._PropertyIsAnimation = "";
                }
                return this._PropertyIsAnimation;
            }
            set
            {
                this._PropertyIsAnimation = value;
                this.OnPropertyChanged("PropertyIsAnimation");
            }
        }
        private bool _PropertyIsRefreshItems;
        /// <summary>
        /// Set to true when LoadMenu starts and back to false on both its success path and its
        /// error path.
        /// </summary>
        public bool PropertyIsRefreshItems
        {
            get { return _PropertyIsRefreshItems; }
            set
            {
                this._PropertyIsRefreshItems = value;
                this.OnPropertyChanged("PropertyIsRefreshItems");
            }
        }
        private ESE_DireccionCliente _DireccionCliente;
        /// <summary>
        /// Until RefreshData supplies an address, the getter builds a placeholder that carries only
        /// the prompt label.
        /// </summary>
        public ESE_DireccionCliente DireccionCliente
        {
            get
            {
                if (this._DireccionCliente == null)
                {
                    this._DireccionCliente = new ESE_DireccionCliente()
                    {
                        EtiquetaDireccion = "Elige tu ubicación"
                    };
                }
                return this._DireccionCliente;
            }
            set
            {
                this._DireccionCliente = value;
                this.OnPropertyChanged("DireccionCliente");
            }
        }
        private ObservableCollection<ESE_Menu> _CollectionESE_Menu;
        /// <summary>
        /// LoadMenu replaces the whole collection, which raises a change notification. The commands
        /// change only the ColorBackground of each item.
        /// </summary>
        public ObservableCollection<ESE_Menu> CollectionESE_Menu
        {
            get
            {
                if (this._CollectionESE_Menu == null)
                {
                    this._CollectionESE_Menu = new ObservableCollection<ESE_Menu>();
                }
                return this._CollectionESE_Menu;
            }
            set
            {
                this._CollectionESE_Menu = value;
                this.OnPropertyChanged("CollectionESE_Menu");
            }
        }
        private ObservableCollection<ESE_Categoria> _CollectionESE_Categoria;
        public ObservableCollection<ESE_Categoria> CollectionESE_Categoria
        {
            get
            {
                if (this._CollectionESE_Categoria == null)
                {
                    this._CollectionESE_Categoria = new ObservableCollection<ESE_Categoria>();
                }
                return this._CollectionESE_Categoria;
            }
            set
            {
                this._CollectionESE_Categoria = value;
                this.OnPropertyChanged("CollectionESE_Categoria");
            }
        }
        private ObservableCollection<ESE_Categoria> _SelectedCategoria;
        /// <summary>
        /// Holds the categories of CollectionESE_Categoria whose IdMenu matches the chosen menu.
        /// SelectedMenu rebuilds it on each selection.
        /// </summary>
        public ObservableCollection<ESE_Categoria> SelectedCategoria
        {
            get
            {
                if (this._SelectedCategoria == null)
                {
                    this._SelectedCategoria = new ObservableCollection<ESE_Categoria>();
                }
                return this._SelectedCategoria;
            }
            set
            {
                this._SelectedCategoria = value;
                this.OnPropertyChanged("SelectedCategoria");
            }
        }
        private ObservableCollection<ESE_Menu> _CollectionESE_MenuOferta;
        /// <summary>
        /// Seeded with two fixed entries on first read. Nothing in this class loads it from a
        /// service.
        /// </summary>
        public ObservableCollection<ESE_Menu> CollectionESE_MenuOferta
        {
            get
            {
                if (this._CollectionESE_MenuOferta == null)
                {
                    this._CollectionESE_MenuOferta = new ObservableCollection<ESE_Menu>()
                    {

                        new ESE_Menu()
                            {
                                Nota = "Oferta",
                                RutaImagen ="oferta.png"
                            },
                            new ESE_Menu()
                            {
                                 Nota = "Novedades",
                                 RutaImagen ="oferta.png"
                            },
                    };
                }
                return this._CollectionESE_MenuOferta;
            }
            set
            {
                this._CollectionESE_MenuOferta = value;
                this.OnPropertyChanged("CollectionESE_MenuOferta");
            }
        }
     
        private ObservableCollection<ESE_Publicidad> _CollectionESE_Publicidad;
        /// <summary>
        /// Filled by ConsultarDatos from GetAllPublicidad. COpenUriPublicidad opens the Link of a
        /// tapped item.
        /// </summary>
        public ObservableCollection<ESE_Publicidad> CollectionESE_Publicidad
        {
            get
            {
                if (this._CollectionESE_Publicidad == null)
                {
                    this._CollectionESE_Publicidad = new ObservableCollection<ESE_Publicidad>();
                }
                return this._CollectionESE_Publicidad;
            }
            set
            {
                this._CollectionESE_Publicidad = value;
                this.OnPropertyChanged("CollectionESE_Publicidad");
            }
        }
        private ObservableCollection<ESE_Publicidad> _CollectionESE_Ofertas;
        /// <summary>
        /// Filled by ConsultarDatos from GetAllOfertas, and uses the same ESE_Publicidad type as
        /// the ads.
        /// </summary>
        public ObservableCollection<ESE_Publicidad> CollectionESE_Ofertas
        {
            get
            {
                if (this._CollectionESE_Ofertas == null)
                {
                    this._CollectionESE_Ofertas = new ObservableCollection<ESE_Publicidad>()
                    {
                    };
                }
                return this._CollectionESE_Ofertas;
            }
            set
            {
                this._CollectionESE_Ofertas = value;
                this.OnPropertyChanged("CollectionESE_Ofertas");
            }
        }

        #endregion

        #region Command
        /// <summary>
        /// Each read of this property builds a new Command. The command pushes the location popup
        /// with animation and hands it this view model.
        /// </summary>
        public Command CChangedUbication
        {
            get
            {
                 return new Command(async () =>
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Zenlano.View.MenuPrincipal.PopupPages.PP_Ubicacion(this), true);

                });
            }
        }

        public Command CSelectedMenu
        {
            get
            {
                // The parameter must be an ESE_Menu, or the cast throws. The menu "ENCOMIENDA"
                // opens the delivery request page instead of filtering categories. Any other menu
                // filters the categories and moves the highlight to the tapped item.
                return new Command(async (object t) =>
                {
                    var item = (ESE_Menu)t;
                    if(item.Menu.Equals("ENCOMIENDA"))
                    {
                        await App.LoadingPage(true, "Cargando..");
                        new QuadatroNavigation().Go(new View.Delivery.ContentPages.CP_SolicitarNuevo());
                        await App.LoadingPage(false, "Cargando..");
                    }
                    else
                    {
                        SelectedMenu(item.IdMenu);
                        // All items are reset first, so that only the tapped item keeps the
                        // highlight color set on the next line.
                        CollectionESE_Menu.ToList().ForEach(x =>  x.ColorBackground = "#ffffff"  );
                        item.ColorBackground = "#8F9ABA";
                    }

                });

            }
        }

        public Command CSelectedCategoria
        {
            get
            {
                return new Command(async (object t) =>
                {
                    // Either coordinate being exactly 0 counts as no location. For example,
                    // latitude -12.05 with longitude 0 still shows the alert.
                    if (App.DireccionOrigen.Latitud == 0 || App.DireccionOrigen.Longitud == 0)
                    {
                        await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.IngresarUbicacion, TypeButton.Ok);
                        // Appending changes the string on every tap ("" becomes "a", then "aa"),
                        // so each refused tap raises a new change.
                        PropertyIsAnimation += "a";
                    }
                    else
                    {
                        var item = (ESE_Categoria)t;

                        await App.LoadingPage(true, "Cargando..");

                        // The tapped category is passed as the navigation parameter of
                        // CP_ListaEmpresa.
                        new QuadatroNavigation().Go(new CP_ListaEmpresa(), item);

                        await App.LoadingPage(false, "Cargando..");
                    }
                });

            }
        }

        public Command COpenUriPublicidad
        {
            get
            {
                return new Command((object t) =>
                {
                    var item = (ESE_Publicidad)t;
                    // A null or empty Link is ignored. Any other link must be an absolute URI, or
                    // the Uri constructor throws.
                    if (!string.IsNullOrEmpty(item.Link))
                    {
                        Device.OpenUri(new Uri(item.Link));
                    }

                });

            }
        }
        #endregion

        #region  _Firestore
        /// <summary>
        /// One helper per view model, used only by ConsultarDatos.
        /// </summary>
        FirebaseHelper firebaseHelper = new FirebaseHelper();
        #endregion
        #region Metodos Principales

        /// <summary>
        /// ConsultarDatos is async void and is not awaited, so the constructor returns before any
        /// data arrives. The collections fill later and notify their bindings then.
        /// </summary>
        public VM_Home()
        {
            ConsultarDatos();
        }

        /// <summary>
        /// Order matters: ads, then offers, then the menu. A failure of the ads or offers, including
        /// a null list passed to ObservableCollection, still loads the menu, which shows its own
        /// errors.
        /// </summary>
        private async void ConsultarDatos()
        {
            try
            {
                List<ESE_Publicidad> ListESE_Publicidad = await firebaseHelper.GetAllPublicidad();
                CollectionESE_Publicidad = new ObservableCollection<ESE_Publicidad>(ListESE_Publicidad);


                ListESE_Publicidad = await firebaseHelper.GetAllOfertas();
                CollectionESE_Ofertas = new ObservableCollection<ESE_Publicidad>(ListESE_Publicidad);
              
                await LoadMenu();
            }
            catch (Exception)
            {
                await LoadMenu();
            }
        }


        /// <summary>
        /// Shows the loading page and sets the refresh flag, then fetches menus and categories in
        /// that order. A null result leaves the previous collection in place. On any exception it
        /// hides the loading page, clears the flag and shows an alert whose action calls LoadMenu
        /// again. It retries this way for as long as loading keeps failing.
        /// </summary>
        public async System.Threading.Tasks.Task LoadMenu()
        {

            try
            {
                await App.LoadingPage(true, "Cargando..");
                this.PropertyIsRefreshItems = true;
                ESE_Menu ClassMenu = new ESE_Menu();

                List<ESE_Menu> List = await new Seguridad().ListMenuApp(ClassMenu);

                if (List != null)
                {
                    this.CollectionESE_Menu = new ObservableCollection<ESE_Menu>(List);
                }


                ESE_Categoria ClasCategoria = new ESE_Categoria();

                List<ESE_Categoria> Listcate = await new Seguridad().ListCategoriaApp(ClasCategoria);

                if (Listcate != null)
                {                    
                    this.CollectionESE_Categoria = new ObservableCollection<ESE_Categoria>(Listcate); 

                    // The first menu is selected and highlighted only when categories came back
                    // and at least one menu exists. This matches what CSelectedMenu does for a
                    // tap.
                    if (CollectionESE_Menu.Count > 0)
                    {
                        SelectedMenu(CollectionESE_Menu.FirstOrDefault().IdMenu);
                        CollectionESE_Menu.ToList().ForEach(x => x.ColorBackground = "#ffffff");
                        CollectionESE_Menu.FirstOrDefault().ColorBackground = "#8F9ABA";
                    }
                }
                await App.LoadingPage(false, "Cargando..");
                this.PropertyIsRefreshItems = false;

            }
            catch (Exception ex)
            {
                this.PropertyIsRefreshItems = false;
                await App.LoadingPage(false, "Cargando..");
                try
                {
                    // The cast throws for any other exception type, which lands in the inner catch
                    // and reports error code 0 instead of the service's code.
                    EMessageWebServices EM = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(EM.Codigo), TypeButton.Yes, async () =>
                    {
                        await LoadMenu();
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.Yes, async () =>
                    {
                        await LoadMenu();
                    });
                }
            }
        }


        /// <summary>
        /// Example: if the categories have IdMenu 1, 2 and 1 and IdMenu is 1, the result holds two
        /// items. The first assignment raises its own notification with an empty collection before
        /// the filtered one replaces it.
        /// </summary>
        private void SelectedMenu(int IdMenu)
        {
            SelectedCategoria = new ObservableCollection<ESE_Categoria>();
            SelectedCategoria = new ObservableCollection<ESE_Categoria>(from k in CollectionESE_Categoria where k.IdMenu == IdMenu select k);
        }
        #endregion
        #region IGeneric

        public void RefreshData()
        {
           
        }

        /// <summary>
        /// Replaces only the displayed address. App.DireccionOrigen, which gates category
        /// navigation, is left unchanged.
        /// </summary>
        public void RefreshData(object parameter)
        {
            DireccionCliente = ((ESE_DireccionCliente)parameter);
        }
        /// <summary>
        /// Always returns null.
        /// </summary>
        public object RefreshDataReturn()
        {
            return null;
        }

        /// <summary>
        /// Op 1 and Op 2 do the same thing, and any other value is ignored. The parameter must be
        /// an ESE_DireccionCliente, or the cast throws. Both cases also set
        /// App._SeleccionoUbicacion, which the close command in the menu view model resets.
        /// </summary>
        public void RefreshData(object parameter, int Op)
        {
                switch (Op)
                {
                    case 1:
                        DireccionCliente = ((ESE_DireccionCliente)parameter);
                        App.DireccionOrigen = DireccionCliente;
                        App._SeleccionoUbicacion = true;
                        break;

                case 2:
                        DireccionCliente = ((ESE_DireccionCliente)parameter);
                        App.DireccionOrigen = DireccionCliente;
                        App._SeleccionoUbicacion = true;
                        break;

                }
        }
        #endregion
    }
}
