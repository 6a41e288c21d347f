/*
 * Runs a three-step checkout popup for the cart: step 1 reviews the articles and totals, step 2
 * picks a delivery day and hour from services, and step 3 collects the payment method, cash
 * amount, card and invoice data. CNextPage moves StepSelected between 1 and Steps, and ChangedView
 * switches the IsShowView flags and the title to match. Every step writes into the shared
 * NuevoPedido, and choosing an hour or "lo más rápido posible" moves forward on its own.
 * CGuardarPedido validates that order, splits it into one order per IdEmpresaSucursal with its own
 * shipping cost, and sends the list to the service; on success it empties the cart and returns to
 * the root page. The RefreshData overloads take a card object or a card id and set TarjetaCliente
 * from it.
 */
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Model.Delivery;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Zenlano.ViewModel.Home.PopupPages
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using CynoZa.XamarinForms;
    using CynoZa.XamarinForms.Controls;
    using CynoZa.XamarinForms.Enum;
    using CynoZa.XamarinForms.Model;
    using Zenlano.Assistant;
    using Zenlano.Assistant.Comunicator;
    using Zenlano.Assistant.Enum;
    using Zenlano.Assistant.Utils;
    using Zenlano.Model;
    using Zenlano.Model.Delivery;
    using Zenlano.View.Home.PopupPages;
    using Zenlano.View.Tarjeta.PopupPages;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using XF.Material.Forms.UI.Dialogs;

    /// <summary>
    /// View model for PP_PedidosAgregados. It keeps a reference to that page so it can ask it to
    /// open an article for editing and to reset the cart count after an order is placed.
    /// </summary>
    public class VM_PedidosAgregados : CynoZa.XamarinForms.QuadatroNotifyPropertyChanged, IGeneric
    {
        #region VARIABLES

        /// <summary>
        /// The owning popup page. It is used only for EjecutaEditarPedido and ActualizarCantidad.
        /// </summary>
        private PP_PedidosAgregados MyPage;

        /// <summary>
        /// Total number of wizard steps. The constructor sets it to 3, and CNextPage uses it as the
        /// upper bound for StepSelected.
        /// </summary>
        private int _steps;
        /// <summary>
        /// Current step, starting at 1. ChangedView handles only the values 1, 2 and 3.
        /// </summary>
        private int _stepSelected;

        /// <summary>
        /// The three view flags are set together in ChangedView, so for pages 1 to 3 exactly one of
        /// them is true.
        /// </summary>
        private bool _IsShowView1;

        private bool _IsShowView2;

        private bool _IsShowView3;

        private string _PropertyTitle;

        /// <summary>
        /// True only while step 1 is shown, as set by ChangedView.
        /// </summary>
        private bool _PropertyButtonView1;

        /// <summary>
        /// Visibility of the cash and card detail panels. ChangeMetodoPago sets them as opposites,
        /// and COpenMetodoPago toggles the one that matches the selected type.
        /// </summary>
        private bool _PropertyIsVisiblePagoEfectivo;
        private bool _PropertyIsVisiblePagoTarjeta;

        private bool _PropertyTengoCantidadExacta;

        /// <summary>
        /// Becomes true once any payment type has been chosen in ChangeMetodoPago.
        /// </summary>
        private bool _IsVisibleEyeMetodoPago;

        private string _PropertyIconEye;

        private bool _IsVisibleEyeFactura;

        private string _PropertyIconEyeFactura;

        /// <summary>
        /// These error flags drive field highlighting. ValidaCampos sets the name, document-number
        /// and email flags.
        /// </summary>
        private bool _ErrorNombreEmpresa;

        private bool _ErrorRucEmpresa;

        private bool _ErrorDireccionEmpresa;

        private bool _ErrorReferenciaEmpresa;

        private bool _ErrorEmail;

        private bool _ErrorTelefono;

        private bool _PropertyDeseaFactura;
        /// <summary>
        /// Copied into every order that ProcesandoyGenerandoPedido builds.
        /// </summary>
        private bool _LoMasRapidoPosible;

        private eMaestroCatalogo _SelectedTipoDocumento;
        private ESE_ClienteTarjeta _TarjetaCliente;

        /// <summary>
        /// The order being assembled across all three steps. It is read when the orders are built
        /// for saving.
        /// </summary>
        private ESE_NuevoPedido _NuevoPedido;

        /// <summary>
        /// The day currently chosen in step 2. SelectedHoraItem and LoadDetailsHora read its date
        /// and name.
        /// </summary>
        private ESE_RangoFecha _SelectedItemObject;

        private ESE_RangoFecha _SelectedHoraItem;

        private eMaestroCatalogo _SelectedTipoPago;

        private ESE_ClienteFactura _DatosFactura;

        private ObservableCollection<ESE_Articulo> _ListArticulo;

        private ObservableCollection<ESE_RangoFecha> _CollectionDias;

        private ObservableCollection<ESE_RangoFecha> _CollectionHora;

        private ObservableCollection<ESE_NuevoPedido> _PedidosPorGuardar;

        #endregion
        #region CONSTRUCTOR

        /// <summary>
        /// Sets the save-button label from the incoming order's formatted total with shipping
        /// before publishing the order. It then opens view 1 without calling any service, because
        /// dates are fetched only when step 2 is entered.
        /// </summary>
        public VM_PedidosAgregados(ESE_NuevoPedido parameter, PP_PedidosAgregados myPage)
        {
            
            parameter.btnGuartdarPedido = "Guardar Pedido " + parameter.PrecioTotalConEnvioMoneda;

            this.NuevoPedido = parameter;
            this.MyPage = myPage;
            // Steps is assigned before StepSelected and the first view so that CNextPage already
            // has its bound when the user first presses it.
            this.Steps = 3;
            this.StepSelected = 1;
            this.ChangedView(1);
            // The setter cannot await, so the call that ends the loading state is queued on the
            // main thread with false. CDescipcionProducto makes the same call with true.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.LoadingPage(false, "Cargando..");
                return;
            });
        }

        #endregion

        #region PROPERTY

        public int Steps
        {
            get { return this._steps; }
            set
            {
                this._steps = value;
                OnPropertyChanged("Steps");
            }
        }

        public int StepSelected
        {
            get { return this._stepSelected; }
            set
            {
                this._stepSelected = value;
                OnPropertyChanged("StepSelected");
            }
        }

        public bool IsShowView1
        {
            get { return this._IsShowView1; }
            set
            {
                this._IsShowView1 = value;
                OnPropertyChanged("IsShowView1");
            }
        }

        public bool IsShowView2
        {
            get { return this._IsShowView2; }
            set
            {
                this._IsShowView2 = value;
                OnPropertyChanged("IsShowView2");
            }
        }

        public bool IsShowView3
        {
            get { return this._IsShowView3; }
            set
            {
                this._IsShowView3 = value;
                OnPropertyChanged("IsShowView3");
            }
        }
        public string PropertyTitle
        {
            get
            {
                // A null title is turned into an empty string, so bindings never receive null.
                if (string.IsNullOrEmpty(this._PropertyTitle))
                {
                    this._PropertyTitle = "";
                }
                return this._PropertyTitle;
            }
            set
            {
                this._PropertyTitle = value;
                OnPropertyChanged("PropertyTitle");
            }
        }

        public bool PropertyButtonView1
        {
            get { return this._PropertyButtonView1; }
            set
            {
                this._PropertyButtonView1 = value;
                OnPropertyChanged("PropertyButtonView1");
            }
        }

        

        public bool PropertyIsVisiblePagoEfectivo
        {
            get
            { return this._PropertyIsVisiblePagoEfectivo; }
            set

            {
                this._PropertyIsVisiblePagoEfectivo = value;

                OnPropertyChanged("PropertyIsVisiblePagoEfectivo");
            }
        }

        public bool PropertyIsVisiblePagoTarjeta
        {
            get { return this._PropertyIsVisiblePagoTarjeta; }
            set
            {
                this._PropertyIsVisiblePagoTarjeta = value;
                OnPropertyChanged("PropertyIsVisiblePagoTarjeta");
            }
        }

        /// <summary>
        /// Checking "exact amount" copies PrecioTotalConEnvio into ClientePagaCon. For example, a
        /// total of 25.50 becomes a paid amount of 25.50, which passes the cash checks because they
        /// reject only lower amounts. Unchecking sets the amount to 0, which CValidaPagoEfectivo
        /// treats as not entered.
        /// </summary>
        public bool PropertyTengoCantidadExacta
        {
            get { return this._PropertyTengoCantidadExacta; }
            set
            {
                this._PropertyTengoCantidadExacta = value;
                if (value)
                {
                    NuevoPedido.ClientePagaCon = NuevoPedido.PrecioTotalConEnvio;
                }

                else
                {
                    NuevoPedido.ClientePagaCon = 0;
                }
                OnPropertyChanged("PropertyTengoCantidadExacta");
            }
        }

        public bool IsVisibleEyeMetodoPago
        {
            get { return this._IsVisibleEyeMetodoPago; }
            set
            {
                this._IsVisibleEyeMetodoPago = value;
                OnPropertyChanged("IsVisibleEyeMetodoPago");
            }
        }

        public string PropertyIconEye
        {
            get
            {
                // The icon defaults to the open eye until a toggle sets it.
                if (string.IsNullOrEmpty(this._PropertyIconEye))
                {
                    this._PropertyIconEye = FontAwesomeIcons.Eye;
                }

                return this._PropertyIconEye;
            }
            set
            {
                this._PropertyIconEye = value;
                OnPropertyChanged("PropertyIconEye");
            }
        }

        public bool IsVisibleEyeFactura
        {
            get { return this._IsVisibleEyeFactura; }
            set
            {
                this._IsVisibleEyeFactura = value;
                OnPropertyChanged("IsVisibleEyeFactura");
            }
        }

        public string PropertyIconEyeFactura
        {
            get
            {
                if (string.IsNullOrEmpty(this._PropertyIconEyeFactura))
                {
                    this._PropertyIconEyeFactura = FontAwesomeIcons.Eye;
                }

                return this._PropertyIconEyeFactura;
            }
            set
            {
                this._PropertyIconEyeFactura = value;
                OnPropertyChanged("PropertyIconEyeFactura");
            }
        }

        public bool ErrorNombreEmpresa
        {
            get { return this._ErrorNombreEmpresa; }
            set
            {
                this._ErrorNombreEmpresa = value;
                OnPropertyChanged("ErrorNombreEmpresa");
            }
        }

        public bool ErrorRucEmpresa
        {
            get { return this._ErrorRucEmpresa; }
            set
            {
                this._ErrorRucEmpresa = value;
                OnPropertyChanged("ErrorRucEmpresa");
            }
        }

        public bool ErrorDireccionEmpresa
        {
            get { return this._ErrorDireccionEmpresa; }
            set
            {
                this._ErrorDireccionEmpresa = value;
                OnPropertyChanged("ErrorDireccionEmpresa");
            }
        }

        public bool ErrorReferenciaEmpresa
        {
            get { return this._ErrorReferenciaEmpresa; }
            set
            {
                this._ErrorReferenciaEmpresa = value;
                OnPropertyChanged("ErrorReferenciaEmpresa");
            }
        }

        public bool ErrorEmail
        {
            get { return this._ErrorEmail; }
            set
            {
                this._ErrorEmail = value;
                OnPropertyChanged("ErrorEmail");
            }
        }

        public bool ErrorTelefono
        {
            get { return this._ErrorTelefono; }
            set
            {
                this._ErrorTelefono = value;
                OnPropertyChanged("ErrorTelefono");
            }
        }


        /// <summary>
        /// Mirrors the choice into NuevoPedido.RequiereFactura and opens or closes the invoice
        /// panel with a matching icon. Once this is true, ValidaGuardarPedido requires
        /// IdClienteFactura to be non-zero, and that id is set only by CGuardarDatosFacturaMovil.
        /// </summary>
        public bool PropertyDeseaFactura
        {
            get { return this._PropertyDeseaFactura; }
            set
            {
                this._PropertyDeseaFactura = value;
                NuevoPedido.RequiereFactura = value;
                IsVisibleEyeFactura = value;
                PropertyIconEyeFactura = (value) ? FontAwesomeIcons.EyeSlash : FontAwesomeIcons.Eye;
                if (value)
                {
                    // The setter cannot await, so loading the client's stored invoice data is
                    // queued on the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoadDatosFacturacionCliente();
                        return;
                    });
                   
                }
                OnPropertyChanged("PropertyDeseaFactura");
            }
        }

        /// <summary>
        /// Returns true in every case, so the cash entry is enabled whatever state the order is in.
        /// </summary>
        public bool PropertyIsEnableEntryPagoEfectivo
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Setting this to true sets the delivery text and moves one step forward, just as picking
        /// an hour does. ChangedView sets it to false each time step 2 opens, and false only
        /// notifies without moving.
        /// </summary>
        public bool LoMasRapidoPosible
        {
            get { return _LoMasRapidoPosible; }
            set
            {
                _LoMasRapidoPosible = value;
                OnPropertyChanged("LoMasRapidoPosible");
                if (value)
                {
                    NuevoPedido.DiaHoraText = "Lo Más Rápido Posible";
                    CNextPage.Execute("1");
                }
            }
        }

        public eMaestroCatalogo SelectedTipoDocumento
        {
            get { return _SelectedTipoDocumento; }
            set
            {
                _SelectedTipoDocumento = value;
                OnPropertyChanged("SelectedTipoDocumento");
            }
        }

        public ESE_ClienteTarjeta TarjetaCliente
        {
            get { return _TarjetaCliente; }
            set
            {
                _TarjetaCliente = value;
                OnPropertyChanged("TarjetaCliente");
            }
        }

        /// <summary>
        /// Created on first read, so callers never see a null order. The constructor replaces it
        /// with the incoming order.
        /// </summary>
        public ESE_NuevoPedido NuevoPedido
        {
            get
            {
                if (_NuevoPedido == null)
                {
                    _NuevoPedido = new ESE_NuevoPedido();
                }
                return _NuevoPedido;
            }
            set
            {
                _NuevoPedido = value;
                OnPropertyChanged("NuevoPedido");
            }
        }

        /// <summary>
        /// Marks only the chosen day as selected, then loads that day's hour ranges. The value must
        /// not be null, because it is dereferenced.
        /// </summary>
        public ESE_RangoFecha SelectedItemObject
        {
            get { return _SelectedItemObject; }
            set
            {
                // The field is assigned before the hour load is queued, because LoadDetailsHora
                // reads SelectedItemObject.FechaHoriario.
                _SelectedItemObject = value;
                
                // ToList takes a snapshot of the days, and each one is cleared before the chosen
                // one is marked.
                CollectionDias.ToList().ForEach(x =>
                {
                    x.IsSelected = false;
                });
                value.IsSelected = true;
                _SelectedItemObject.IsSelected = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoadDetailsHora();
                    return;
                });

                OnPropertyChanged("SelectedItemObject");
            }
        }

        /// <summary>
        /// Builds the delivery text from the day name and the hour range, for example "Lunes" and
        /// "10:00 - 12:00" give "Lunes 10:00 - 12:00". It also stores the date and hour in the
        /// order and moves forward one step. SelectedItemObject must already be set.
        /// </summary>
        public ESE_RangoFecha SelectedHoraItem
        {
            get { return _SelectedHoraItem; }
            set
            {
                _SelectedHoraItem = value;

                NuevoPedido.DiaHoraText = $"{SelectedItemObject.NombreDia} {value.RangoHoras}";
                NuevoPedido.FechaEntrega = SelectedItemObject.FechaHoriario;
                NuevoPedido.HoraEntrega = SelectedHoraItem.RangoHoras;
                CNextPage.Execute("1");
                OnPropertyChanged("SelectedHoraItem");
            }
        }

        /// <summary>
        /// ChangeMetodoPago runs before the notification, so the panels and IdTipoPago are updated
        /// by the time bindings react.
        /// </summary>
        public eMaestroCatalogo SelectedTipoPago
        {
            get { return _SelectedTipoPago; }
            set
            {
                _SelectedTipoPago = value;
                ChangeMetodoPago();
                OnPropertyChanged("SelectedTipoPago");
            }
        }

        /// <summary>
        /// Created on first read. If LoadDatosFacturacionCliente assigns null from an empty result,
        /// the next read creates an empty record again.
        /// </summary>
        public ESE_ClienteFactura DatosFactura
        {
            get
            {
                if (_DatosFactura == null)
                {
                    _DatosFactura = new ESE_ClienteFactura();
                }
                return _DatosFactura;
            }
            set
            {
                _DatosFactura = value;
                OnPropertyChanged("DatosFactura");
            }
        }

        /// <summary>
        /// Reads the catalog held by App. This view model never replaces it.
        /// </summary>
        public ObservableCollection<eMaestroCatalogo> CollectionTipoDocumento
        {
            get
            {
                return App.CollectionTipoDocumento;
            }
        }

        /// <summary>
        /// Created on first read. Only the getter and setter shown here touch it.
        /// </summary>
        public ObservableCollection<ESE_Articulo> ListArticulo
        {
            get
            {
                if (_ListArticulo == null)
                {
                    _ListArticulo = new ObservableCollection<ESE_Articulo>();
                }
                return _ListArticulo;
            }
            set
            {
                _ListArticulo = value;
                OnPropertyChanged("ListArticulo");
            }
        }

        public ObservableCollection<ESE_RangoFecha> CollectionDias
        {
            get
            {
                if (_CollectionDias == null)
                {
                    _CollectionDias = new ObservableCollection<ESE_RangoFecha>();
                }
                return _CollectionDias;
            }
            set
            {
                _CollectionDias = value;
                OnPropertyChanged("CollectionDias");
            }
        }
        public ObservableCollection<ESE_RangoFecha> CollectionHora
        {
            get
            {
                if (_CollectionHora == null)
                {
                    _CollectionHora = new ObservableCollection<ESE_RangoFecha>();
                }
                return _CollectionHora;
            }
            set
            {
                _CollectionHora = value;
                OnPropertyChanged("CollectionHora");
            }
        }

        public ObservableCollection<eMaestroCatalogo> CollectionTipoPago
        {
            get
            {
                return  App.CollectionTipoPago;
            }
        }

        public ObservableCollection<ESE_NuevoPedido> PedidosPorGuardar
        {
            get
            {
                if (_PedidosPorGuardar == null)
                {
                    _PedidosPorGuardar = new ObservableCollection<ESE_NuevoPedido>();
                }

                return _PedidosPorGuardar;
            }
            set
            {
                _PedidosPorGuardar = value;

                OnPropertyChanged("PedidosPorGuardar");
            }
        }

        #endregion

        #region COMMAND

        /// <summary>
        /// Recalculates the order after an article's quantity changes. It expects at least one
        /// article, whose Moneda is used, or "S/." when that is null. Each article's ArrayListDet
        /// is rebuilt with the new id, quantity and price, and everything after the third comma is
        /// kept. For example, id 7, quantity 3, PrecioTotal 12.5 and "{7,2,8.33,X}" split into at
        /// most 4 parts give "{7,3,12.5,X}".
        /// </summary>
        public Command CChangedValue
        {
            get
            {
                return new Command((t) =>
                {
                    String moneda = NuevoPedido.ListArticulo.FirstOrDefault().Moneda ?? "S/.";
                    Convert.ToInt32(t);
                    ESE_NuevoPedido pedido = NuevoPedido;
                    // The price is written with InvariantCulture, so its decimal separator is
                    // always '.', and a decimal comma can never be mistaken for one of the field
                    // separators.
                    pedido.ListArticulo.ForEach(x => x.ArrayListDet = "{" + x.IdArticulo + "," + x.Cantidad + "," + Math.Round(x.PrecioTotal, 2).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + x.ArrayListDet.Split(new[] { ',' }, 4)[3]);
                    double total = Math.Round(pedido.ListArticulo.Sum(x => x.PrecioTotal), 2);
                    pedido.PrecioProducto = total;
                    pedido.PrecioTotal = total;
                    // The "#,0.00" format with the invariant culture turns 1234.5 into "1,234.50",
                    // so the text shown is "S/.1,234.50".
                    pedido.PrecioProductoMoneda = $"{moneda}{total.ToString("#,0.00", CultureInfo.InvariantCulture)}";
                    pedido.PrecioTotalMoneda = $"{moneda}{total.ToString("#,0.00", CultureInfo.InvariantCulture)}";
                    // This label uses the rounded number without that format, so a total of 30.5
                    // appears as "Guardar Pedido S/.30.5".
                    pedido.btnGuartdarPedido ="Guardar Pedido "+ moneda + Math.Round(pedido.PrecioTotal + pedido.PrecioCostoEnvio, 2);

                    // The total to collect is the product total plus shipping. For example, 40.00
                    // plus 5.00 gives 45.00, which CValidaPagoEfectivo and ValidaGuardarPedido
                    // then compare against.
                    double totalarecaudar = Math.Round(pedido.PrecioTotal + pedido.PrecioCostoEnvio, 2);
                    pedido.PrecioTotalConEnvio = totalarecaudar;
                    pedido.PrecioTotalConEnvioMoneda = $"{moneda}{totalarecaudar.ToString("#,0.00", CultureInfo.InvariantCulture)}";
                    // The setter has no equality check. Assigning a new instance and then the same
                    // order raises the change twice, so bindings read a different object and then
                    // re-read the updated one.
                    NuevoPedido = new ESE_NuevoPedido();
                    NuevoPedido = pedido;


                });
            }
        }

        /// <summary>
        /// Turns on the loading state, then asks the page to open the tapped article for editing.
        /// The command parameter must be an ESE_Articulo.
        /// </summary>
        public Command CDescipcionProducto
        {
            get
            {
                return new Command(async (t) =>
                {

                    await App.LoadingPage(true, "Cargando..");
                    ESE_Articulo sel = (ESE_Articulo)t;
                    MyPage.EjecutaEditarPedido(sel);
                   
                });
            }
        }

        /// <summary>
        /// Removes the tapped article from the app-wide cart and rebuilds the order from that cart
        /// through Pedido.ProcesarItemsPedido. It then republishes the order with the same double
        /// assignment used in CChangedValue.
        /// </summary>
        public Command CRemoveItem
        {
            get
            {
                return new Command(async (t) =>
                {
                    App.ArticulosAgregadosCarrito.Remove((ESE_Articulo)t);
                    ESE_NuevoPedido pedido = await Assistant.Utils.Pedido.ProcesarItemsPedido();
                    NuevoPedido = new ESE_NuevoPedido();
                    NuevoPedido = pedido;
                });
            }
        }

        /// <summary>
        /// A parameter of "1" moves forward and any other value moves back. The parameter must not
        /// be null because ToString is called on it. With no articles the step does not change and
        /// an alert is shown instead.
        /// </summary>
        public Command CNextPage
        {
            get
            {
                return new Command(async (t) =>
                {
                    if (NuevoPedido.ListArticulo.Count() > 0)
                    {
                        if (t.ToString() == "1")
                        {
                            // StepSelected stops at the last step, Steps.
                            if (StepSelected < Steps)
                            { StepSelected += 1; ChangedView(StepSelected); }
                        }
                        else
                        {
                            // Moving back stops at step 1.
                            if (StepSelected > 1)
                            { StepSelected -= 1;  ChangedView(StepSelected); }
                        }

                    }
                    else
                    {
                        await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.NohayProductosAgregados, TypeButton.AceptarSimple);
                    }
                });
            }
        }

        /// <summary>
        /// Only moves the highlight to the tapped day. Unlike setting SelectedItemObject, it does
        /// not load hours or store the day.
        /// </summary>
        public Command CSelectedDia
        {
            get
            {
                return new Command((t) =>
                {
                    var dia = (ESE_RangoFecha)t;

                    CollectionDias.ForEach(x =>
                    {
                        x.IsSelected = false;
                    });
                    dia.IsSelected = true;


                });
            }
        }

        /// <summary>
        /// Checks the cash amount with a total of, say, 40.00. An amount of 0 asks for a value, 35
        /// is rejected as too low, and 40 or 50 are accepted and close the cash panel.
        /// </summary>
        public Command CValidaPagoEfectivo
        {
            get
            {
                return new Command(async () =>
                {
                    if (NuevoPedido.ClientePagaCon == 0)
                    {
                        await Dialog.DisplayAlert("ADVERTENCIA", "Tiene que ingresar el monto con lo que pagara", TypeButton.AceptarSimple);
                    }
                    else
                    {
                        if (NuevoPedido.ClientePagaCon < NuevoPedido.PrecioTotalConEnvio)
                        {
                            await Dialog.DisplayAlert("ADVERTENCIA", "El monto tiene que ser mayor a " + NuevoPedido.PrecioTotalConEnvioMoneda, TypeButton.AceptarSimple);
                        }
                        else
                        {
                            PropertyIsVisiblePagoEfectivo = false;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Toggles the panel for the current type, where "1" opens the card panel and "2" the cash
        /// panel. The one eye icon follows whichever panel was toggled, and other ids do nothing.
        /// </summary>
        public Command COpenMetodoPago
        {
            get
            {
                return new Command(() =>
                {
                    if (SelectedTipoPago != null)
                    {
                        if (SelectedTipoPago.IdCatalogo == "1")
                        {
                            PropertyIsVisiblePagoTarjeta = !PropertyIsVisiblePagoTarjeta;
                            PropertyIconEye = (PropertyIsVisiblePagoTarjeta) ? FontAwesomeIcons.EyeSlash : FontAwesomeIcons.Eye;
                        }

                        else if (SelectedTipoPago.IdCatalogo == "2")
                        {
                            PropertyIsVisiblePagoEfectivo = !PropertyIsVisiblePagoEfectivo;
                            PropertyIconEye = (PropertyIsVisiblePagoEfectivo) ? FontAwesomeIcons.EyeSlash : FontAwesomeIcons.Eye;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Places the order. Nothing is sent when ProcesandoyGenerandoPedido returns Procesar
        /// false, which it does after a validation alert, after a cancelled confirmation, or when
        /// there are no articles.
        /// </summary>
        public Command CGuardarPedido
        {
            get
            {
                return new Command(async () =>
                {


                    ESE_RegistroPedido resultadoValida = await ProcesandoyGenerandoPedido();
                    if (resultadoValida.Procesar)
                    {
                        // The loading dialog is closed in every branch below, including the catch,
                        // before any alert is shown.
                        IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Procesando...", configuration: new XF.Material.Forms.UI.Dialogs.Configurations.MaterialLoadingDialogConfiguration()
                        {
                            TintColor = (Color)App.Current.Resources["ColorPrimary"]
                        });
                        try
                        {
                            List<eTransaccion> ResultService = await new Zenlano.Services.Home().SetPedidoClienteApp(resultadoValida);
                            // Success requires every returned transaction to have Status true. If
                            // any one fails, the message of the first failed one is shown.
                            if (ResultService.Where(x => !x.Status).Count() == 0)
                            {
                                await loadingDialog.DismissAsync();
                                await Dialog.DisplayAlert(Mensajes.AppTitle, $"Pedido Realizado..!", TypeButton.AceptarSimple);
                                // After success the cart is replaced with an empty one, the page
                                // count is set to 0, all popups are closed and navigation returns
                                // to the root page.
                                App.ArticulosAgregadosCarrito = new ObservableCollection<ESE_Articulo>();
                                this.MyPage.ActualizarCantidad(0);
                                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                                await App.Navigator.PopToRootAsync();
                            }
                            else
                            {
                                await loadingDialog.DismissAsync();
                                // At least one failed transaction exists in this branch, so the
                                // FirstOrDefault lookup finds one.
                                await Dialog.DisplayAlert(Mensajes.AppTitle, $"{ResultService.FirstOrDefault(x => !x.Status).Mensaje}", TypeButton.AceptarSimple);
                            }

                        }
                        catch (Exception ex)
                        {
                            await loadingDialog.DismissAsync();
                            try
                            {
                                // The cast throws for any exception that is not
                                // EMessageWebServices. The inner catch then shows the generic
                                // message for code 0.
                                EMessageWebServices Obj = (EMessageWebServices)ex;
                                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(Obj.Codigo), TypeButton.AceptarSimple);
                            }
                            catch (Exception)
                            {
                                await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.AceptarSimple);
                            }
                        }
                        

                    }
                });
            }
        }

        /// <summary>
        /// Toggles the invoice panel and its icon. CGuardarDatosFacturaMovil also calls it after a
        /// successful save, which toggles the panel once more.
        /// </summary>
        public Command COpenDatosFactura
        {
            get
            {
                return new Command(() =>
                {
                    IsVisibleEyeFactura = !IsVisibleEyeFactura;
                    PropertyIconEyeFactura = (IsVisibleEyeFactura) ? FontAwesomeIcons.EyeSlash : FontAwesomeIcons.Eye;
                });
            }
        }

        /// <summary>
        /// Opens the card popup with the total including shipping. This view model is passed to it
        /// as the target for card results.
        /// </summary>
        public Command CChangedCard
        {
            get
            {
                return new Command(async () =>
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PP_PagoCulqi(this, NuevoPedido.PrecioTotalConEnvio, TipoPasarella.Producto), true);
                });
            }
        }

        /// <summary>
        /// Saves the invoice data only when ValidaCampos reports zero errors. That check also
        /// guarantees SelectedTipoDocumento is not null before its IdCatalogo is read.
        /// </summary>
        public Command CGuardarDatosFacturaMovil
        {
            get
            {
                return new Command(async () =>
                {
                    if (await ValidaCampos() == 0)
                    {
                        IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Guardando datos...", configuration: new XF.Material.Forms.UI.Dialogs.Configurations.MaterialLoadingDialogConfiguration()
                        {
                            TintColor = (Color)App.Current.Resources["ColorPrimary"]
                        });
                        try
                        {
                            // The client id comes from the logged-in user, and the document type
                            // from the chosen catalog entry.
                            DatosFactura.IdCliente = App.User.NumRel;
                            DatosFactura.tipo_doc = SelectedTipoDocumento.IdCatalogo;
                            ESE_ClienteFactura resultservices = await new Zenlano.Services.Perfil().SetDatosFacturaMovil(DatosFactura);
                            if (resultservices != null)
                            {
                                string idcliente = resultservices.Id_cliente;
                                await loadingDialog.DismissAsync();
                                // An empty id from the service means nothing was registered. A
                                // non-empty id is parsed as an int and stored in
                                // NuevoPedido.IdClienteFactura, which satisfies the invoice check
                                // in ValidaGuardarPedido. A non-numeric id throws, and the catch
                                // shows the generic error.
                                if (idcliente != "")
                                {
                                    DatosFactura.id_cliente = resultservices.Id_cliente;
                                    DatosFactura.IdCliente = Convert.ToInt32(resultservices.Id_cliente);
                                    DatosFactura.IdClienteactura = Convert.ToInt32(resultservices.Id_cliente);
                                    NuevoPedido.IdClienteFactura = DatosFactura.IdCliente;
                                    await Dialog.DisplayAlert(Mensajes.AppTitle, $"Datos de facturacion registrado", TypeButton.AceptarSimple);
                                    COpenDatosFactura.Execute(null);
                                }
                                else
                                {
                                    await Dialog.DisplayAlert(Mensajes.AppTitle, $"No se pudo registrar los datos", TypeButton.AceptarSimple);
                                }
                            }
                            else
                            {
                                await loadingDialog.DismissAsync();
                                await Dialog.DisplayAlert(Mensajes.AppTitle, $"No se pudo registrar los datos", TypeButton.AceptarSimple);
                            }
                        }
                        catch (Exception)
                        {
                            await loadingDialog.DismissAsync();
                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.AceptarSimple);
                        }
                    }
                });
            }
        }

        #endregion

        #region METODOS


        /// <summary>
        /// Requests the delivery days with IdTipoTarifa 2, the same value LoadDetailsHora sends.
        /// The day list is replaced only when the result is not null, so a null result keeps the
        /// previous days. On failure the alert's retry action runs this method again.
        /// </summary>
        private async Task LoadDetailsFechas()
        {
            IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Cargando..", configuration: new XF.Material.Forms.UI.Dialogs.Configurations.MaterialLoadingDialogConfiguration()
            {
                TintColor = (Color)App.Current.Resources["ColorPrimary"]
            });
            try
            {
                    ESE_RangoFecha DataBody = new ESE_RangoFecha
                    {
                        IdTipoTarifa = 2
                 
                    };
                List<ESE_RangoFecha> Resultservices = await new Zenlano.Services.Seguridad().ListFechasHorario(DataBody);
                if (Resultservices != null)
                {
                    CollectionDias = new ObservableCollection<ESE_RangoFecha>(Resultservices);
                }
                await loadingDialog.DismissAsync();
                
            }
            catch (Exception ex)
            {
                await loadingDialog.DismissAsync();
                try
                {
                    EMessageWebServices Obj = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(Obj.Codigo), TypeButton.AceptarSimpleReintentar, async () =>
                    {
                        await LoadDetailsFechas();
                        return;
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.AceptarSimpleReintentar, async () =>
                    {
                        await LoadDetailsFechas();
                        return;
                    });
                }
            }
        }
        /// <summary>
        /// Requests the hour ranges for the selected day's FechaHoriario, so SelectedItemObject
        /// must be set. A null result keeps the previous hours, and failures offer a retry that
        /// runs this method again.
        /// </summary>
        private async Task LoadDetailsHora()
        {

            IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Cargando..", configuration: new XF.Material.Forms.UI.Dialogs.Configurations.MaterialLoadingDialogConfiguration()
            {
                TintColor = (Color)App.Current.Resources["ColorPrimary"]
            });
            try
            {

                ESE_RangoFecha DataBody = new ESE_RangoFecha
                {
                    IdTipoTarifa = 2,
                    FechaHoriario = SelectedItemObject.FechaHoriario
                };
               
                List<ESE_RangoFecha> Resultservices = await new Zenlano.Services.Seguridad().ListHorasHorario(DataBody);
                if (Resultservices != null)
                {
                    CollectionHora = new ObservableCollection<ESE_RangoFecha>(Resultservices);
                }
                await loadingDialog.DismissAsync();
                

            }
            catch (Exception ex)
            {
                await loadingDialog.DismissAsync();
                try
                {
                    EMessageWebServices Obj = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(Obj.Codigo), TypeButton.AceptarSimpleReintentar, async () =>
                    {
                        await LoadDetailsHora();
                        return;
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.AceptarSimpleReintentar, async () =>
                    {
                        await LoadDetailsHora();
                        return;
                    });
                }
            }
        }
        /// <summary>
        /// Shows the view for the page number, and other numbers change nothing. Because this is
        /// async void, CNextPage does not wait for it.
        /// </summary>
        private async void ChangedView(int page)
        {
            switch (page)
            {

                case 1:
                    IsShowView1 = true;
                    IsShowView2 = false;
                    IsShowView3 = false;
                    this.PropertyButtonView1 = true;
                    PropertyTitle = "Mi Pedido";
                    break;

                case 2:
                    

                    // Step 2 awaits the day list before switching views, so view 2 appears only
                    // after the fetch or its error handling has finished.
                    await LoadDetailsFechas();
                    // Resets the fastest-delivery choice each time step 2 opens. Setting it to
                    // false does not move a step.
                    LoMasRapidoPosible = false;
                    IsShowView1 = false;
                    IsShowView2 = true;
                    IsShowView3 = false;
                    this.PropertyButtonView1 = false;
                    PropertyTitle = "Eliga fecha de entrega";
                    break;

                case 3:
                    IsShowView1 = false;
                    IsShowView2 = false;
                    IsShowView3 = true;
                    this.PropertyButtonView1 = false;
                    PropertyTitle = "Datos Personales";

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the card panel for id "1" and the cash panel otherwise, and stores the catalog id
        /// parsed as an int in IdTipoPago. For example, "2" gives IdTipoPago 2 with the cash panel
        /// open. Choosing card opens the card popup at once.
        /// </summary>
        private async void ChangeMetodoPago()
        {
            if (SelectedTipoPago != null)
            {
                IsVisibleEyeMetodoPago = true;
                PropertyIsVisiblePagoTarjeta = SelectedTipoPago.IdCatalogo == "1";
                PropertyIsVisiblePagoEfectivo = !PropertyIsVisiblePagoTarjeta;
                NuevoPedido.IdTipoPago = Convert.ToInt32(SelectedTipoPago.IdCatalogo);
            }
            if (SelectedTipoPago != null && SelectedTipoPago.IdCatalogo.Equals("1"))
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PP_PagoCulqi(this, NuevoPedido.PrecioTotalConEnvio,TipoPasarella.Producto), true);
            }
        }

        /// <summary>
        /// Returns the number of failed checks on the invoice form, and 0 means it can be saved. An
        /// empty email counts once and skips the format check. For example, no document type, an
        /// empty name and the email "abc" give 3.
        /// </summary>
        private async Task<int> ValidaCampos()
        {
            int countError = 0;
            if (SelectedTipoDocumento == null) { await Dialog.DisplayAlert(Mensajes.AppTitle, "Seleccione tipo documento", TypeButton.AceptarSimple); countError++; }
            ErrorNombreEmpresa = Utils.IsNullOrEmpty(DatosFactura.nom_clte); if (ErrorNombreEmpresa) countError++;
            ErrorRucEmpresa = Utils.IsNullOrEmpty(DatosFactura.nro_doc); if (ErrorRucEmpresa) countError++;
            ErrorEmail = Utils.IsNullOrEmpty(DatosFactura.correo); if (ErrorEmail) countError++;
            if (!ErrorEmail) { ErrorEmail = !Utils.IsValidEmail(DatosFactura.correo); if (ErrorEmail) countError++; }
            return countError;
        }
        /// <summary>
        /// Fetches the stored invoice data for the user's id sent as a string and keeps only the
        /// first record. It then selects the catalog entry whose IdCatalogo matches tipo_doc, or
        /// null when none matches.
        /// </summary>
        private async Task LoadDatosFacturacionCliente()
        {
            IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Cargando..", configuration: new XF.Material.Forms.UI.Dialogs.Configurations.MaterialLoadingDialogConfiguration()
            {
                TintColor = (Color)App.Current.Resources["ColorPrimary"]
            });
            try
            {
                ESE_ClienteFactura ClienfeBody = new ESE_ClienteFactura();
                ClienfeBody.id_cliente = $"{App.User.NumRel}";
                List<ESE_ClienteFactura> Resultservices = await new Zenlano.Services.Perfil().GetDatosFacturaMovil(ClienfeBody);
                if (Resultservices != null)
                {
                    DatosFactura = Resultservices.FirstOrDefault();
                    // If the list was empty, DatosFactura was just set to null, and this read goes
                    // through the getter, which creates an empty record.
                    SelectedTipoDocumento = App.CollectionTipoDocumento.FirstOrDefault(x => x.IdCatalogo == DatosFactura.tipo_doc);
                }
                await loadingDialog.DismissAsync();
            }
            catch (Exception ex)
            {
                await loadingDialog.DismissAsync();
                try
                {
                    EMessageWebServices Obj = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(Obj.Codigo), TypeButton.AceptarSimpleReintentar, async () =>
                    {
                        await LoadDatosFacturacionCliente();
                        return;
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.AceptarSimpleReintentar, async () =>
                    {
                        await LoadDatosFacturacionCliente();
                        return;
                    });
                }
            }
        }

        /// <summary>
        /// Collects validation messages, each starting with a newline, and an empty string means
        /// the order is valid. For example, cash with 20 paid against a 25 total, plus an invoice
        /// required without IdClienteFactura, gives two messages. Card payment needs a
        /// TarjetaCliente with a non-zero IdClienteTarjeta.
        /// </summary>
        private string ValidaGuardarPedido()
        {
            string Result = "";
            if (NuevoPedido.IdTipoPago == 0)
            {
                Result += $"\nSeleccione Tipo de pago.";
            }
            if ((NuevoPedido.IdTipoPago == 2) && (NuevoPedido.ClientePagaCon < NuevoPedido.PrecioTotalConEnvio))
            {
                Result += $"\nEl monto con el que usted pagará, es menor al costo total.";
            }
            if (NuevoPedido.IdTipoPago == 1)
            {
                if (TarjetaCliente != null)
                {
                    if (TarjetaCliente.IdClienteTarjeta == 0)
                    {
                        Result += $"\nIngrese o seleccione una tarjeta de credito.";
                    }
                }
                else
                {
                    Result += $"\nIngrese o seleccione una tarjeta de credito.";
                }
            }
            if ((NuevoPedido.RequiereFactura) && (NuevoPedido.IdClienteFactura == 0))
            {
                Result += $"\nConfirme los datos que se usaran en la facturación.";
            }
            return Result;

        }

        /// <summary>
        /// Builds one order per distinct IdEmpresaSucursal among the articles, each with its own
        /// product total, its company's shipping cost and distance. Change is worked out per
        /// company against the full cash amount. For example, paying 60 against 30+5 and 20+4 gives
        /// change of 25 and 36.
        /// </summary>
        private async Task<ESE_RegistroPedido> ProcesandoyGenerandoPedido()
        {
            ESE_RegistroPedido PedidosGenerados = new ESE_RegistroPedido() { Procesar = false };
            //Lista de pedidos por empresa
            List<ESE_NuevoPedido> ListPedidos = new List<ESE_NuevoPedido>();

            string Valida = ValidaGuardarPedido();
            if (Valida.Length == 0)
            {
                if (NuevoPedido.ListArticulo.Count > 0)
                {
                    IEnumerable<int> idsSucursal = NuevoPedido.ListArticulo.Select(x => x.IdEmpresaSucursal).Distinct();
                    foreach (int idSucursal in idsSucursal)
                    {
                        //Todos los articulos por empresa a percidir
                        var articulos = NuevoPedido.ListArticulo.Where(x => x.IdEmpresaSucursal == idSucursal).ToList();
                        //total de articulos por empresa a pedir
                        double total = articulos.Sum(x => x.PrecioTotal);
                        // Each group holds at least one article by construction, so its first
                        // article supplies the company.
                        ESE_Empresa Empresa = articulos.FirstOrDefault().Empresa;
                        //costo de envio por empresa
                        double CostoEnvio = Empresa.CostoEnvio;
                        //se calcula el vuelto en caso que el cliente haya solicitado que pagara en efectivo
                        double vuelto = 0;
                        if (NuevoPedido.IdTipoPago == 2)
                        {
                            vuelto = Math.Round(NuevoPedido.ClientePagaCon - (total + CostoEnvio), 2);
                        }
                        // ArrayListDet wraps the group's article strings in braces, so
                        // "{7,3,12.5,X}" and "{9,1,4,Y}" become "{{7,3,12.5,X},{9,1,4,Y}}". The
                        // card id is read only for card payment, where validation has already
                        // required a TarjetaCliente.
                        ESE_NuevoPedido ItemPedido = new ESE_NuevoPedido()
                        {
                            IdCliente = App.User.NumRel,
                            IdMoneda = 1,
                            IdDireccionCliente = App.DireccionOrigen.IdDireccion,
                            DireccionCliente = App.DireccionOrigen.Direccion,
                            CodUsuario = App.User.CodUsuario,
                            FechaEntrega = NuevoPedido.FechaEntrega,
                            HoraEntrega = NuevoPedido.HoraEntrega,
                            IdTipoPago = NuevoPedido.IdTipoPago,
                            ClientePagaCon = NuevoPedido.ClientePagaCon,
                            PrecioTotal = total,
                            PrecioCostoEnvio = CostoEnvio,
                            PrecioTotalConEnvio = total + CostoEnvio,
                            PrecioProducto = total,
                            IdClienteFactura = NuevoPedido.IdClienteFactura,
                            IdClienteTarjeta = (NuevoPedido.IdTipoPago == 1) ? TarjetaCliente.IdClienteTarjeta : 0,
                            Vuelto = vuelto,
                            Descripcion = "Pedido desde la app",
                            IdEmpresa = idSucursal,
                            RequiereFactura = NuevoPedido.RequiereFactura,
                            TotalKm = Empresa.Distancia,
                            ArrayListDet = "{" + string.Join(",", articulos.Select(x => x.ArrayListDet)) + "}",
                            LoMasRapidoPosible = LoMasRapidoPosible

                        };
                        ListPedidos.Add(ItemPedido);
                    }

                    //Agregar dialogo de aceptacion si hubiera mas de 1 pedido
                    if (ListPedidos.Count() > 1)
                    {
                        // With more than one company the user confirms the number of delivery
                        // riders. Accept sets the orders with Procesar true, and cancel sets null
                        // orders with Procesar false.
                        await Dialog.DisplayAlert(Mensajes.AppTitleAdvertencia, $"El pedido sera realizado por {idsSucursal.Count()} Motorizados", TypeButton.AceptarCancelar,
                        () => // ACEPTAR
                        {
                            PedidosGenerados = new ESE_RegistroPedido()
                            {
                                CollectionNuevoPedido = ListPedidos,
                                Procesar = true
                            };
                        }
                        , () => //CANCELAR
                        {
                            PedidosGenerados = new ESE_RegistroPedido()
                            {
                                CollectionNuevoPedido = null,
                                Procesar = false
                            };
                        });
                    }
                    else
                    {
                        // With a single order the result is built directly between showing and
                        // closing a loading dialog.
                        IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Procesando..", configuration: new XF.Material.Forms.UI.Dialogs.Configurations.MaterialLoadingDialogConfiguration()
                        {
                            TintColor = (Color)App.Current.Resources["ColorPrimary"]
                        });
                        PedidosGenerados = new ESE_RegistroPedido()
                        {
                            CollectionNuevoPedido = ListPedidos,
                            Procesar = true
                        };
                        await loadingDialog.DismissAsync();
                    }
                }
            }
            else
            {
                await Dialog.DisplayAlert(Mensajes.AppTitleAdvertencia, Valida, TypeButton.AceptarSimple);
            }

            return PedidosGenerados;
        }

        /// <summary>
        /// Does nothing when called without a parameter.
        /// </summary>
        public void RefreshData()
        {
        }

        /// <summary>
        /// Takes a card object and makes it the card used for payment. The parameter must be an
        /// ESE_ClienteTarjeta, or the cast throws.
        /// </summary>
        public void RefreshData(object parameter)
        {
            TarjetaCliente = (ESE_ClienteTarjeta)parameter;
        }

        /// <summary>
        /// Only Op 1 is handled: the parameter is read as a card id and the card is loaded from the
        /// service. Any other Op does nothing.
        /// </summary>
        public void RefreshData(object parameter, int Op)
        {
            if (Op == 1)
            {
                LoadTarjetaSelected(Convert.ToInt32(parameter));
            }
        }

        /// <summary>
        /// Returns null in every case.
        /// </summary>
        public object RefreshDataReturn()
        {
            return null;
        }

        /// <summary>
        /// Loads a card by id and keeps the current TarjetaCliente when the service returns null.
        /// The retry action calls this async void method again without awaiting it.
        /// </summary>
        private async void LoadTarjetaSelected(int parameterId)
        {
            try
            {
                ESE_ClienteTarjeta TarjetaSelected = new ESE_ClienteTarjeta();
                TarjetaSelected.IdClienteTarjeta = parameterId;
                ESE_ClienteTarjeta Resultservices = await new Zenlano.Services.Seguridad().GetDataTarjetaCulqiBD(TarjetaSelected);
                if (Resultservices != null)
                {
                    TarjetaCliente = Resultservices;
                }
            }
            catch (Exception exc)
            {
                try
                {
                    EMessageWebServices Obj = (EMessageWebServices)exc;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(Obj.Codigo), TypeButton.AceptarSimpleReintentar, () =>
                    {
                        LoadTarjetaSelected(parameterId);
                        return;
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(0), TypeButton.AceptarSimpleReintentar, () =>
                    {
                        LoadTarjetaSelected(parameterId);
                        return;
                    });
                }
            }

        }

        #endregion
    }
}
