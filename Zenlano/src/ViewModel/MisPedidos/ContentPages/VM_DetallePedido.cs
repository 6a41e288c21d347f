/*
 * Shows the detail of one order and the invoice data attached to it. Navigation passes an
 * ESE_Pedido through Parameter. When the order requires an invoice, the setter copies the order's
 * own invoice data and then replaces it with data fetched from the profile service. NuevoPedido is
 * the shared state that every command reads: its payment type chooses which payment block toggles,
 * it is forwarded to the tracking page, and its client id drives the invoice lookup. Each toggle
 * command flips a visibility flag and switches the matching icon between eye and eye-slash.
 */
using System;
using System.Collections.Generic;
using CynoZa.XamarinForms.Interfaces;
using Zenlano.Assistant.Utils;
using Zenlano.Assistant;
using CynoZa.XamarinForms.Controls;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs.Configurations;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms.GoogleMaps;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Net.Http;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Services;
using Xamarin.Forms.Maps;
using Zenlano.View.MisPedidos.ContentPages;
using Rg.Plugins.Popup.Services;
using Zenlano.View.MisPedidos.PopupPages;

namespace Zenlano.ViewModel.MisPedidos.ContentPages
{
    public class VM_DetallePedido : CynoZa.XamarinForms.QuadatroNotifyPropertyChanged, INavigationServices
    {
        public object Parameter
        {
            set
            {
                // Casting a value of any other type throws here. A null value leaves NuevoPedido
                // to be rebuilt as an empty ESE_Pedido by its lazy getter on the next read.
                NuevoPedido = (ESE_Pedido)value;
                if(NuevoPedido.RequiereFactura)
                {
                    // The order's embedded invoice data is shown straight away and stays if the
                    // service returns no rows.
                    DatosFactura = NuevoPedido.DatosFactura;
                    // A setter cannot await, so the load is queued on the UI thread and not
                    // awaited. The setter returns before the billing data arrives.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoadDatosFacturacionCliente();
                    });
                }
                
            }
            get { return NuevoPedido; }
        }

        #region Propiedades

        bool _PropertyIsVisiblePagoEfectivo;
        public bool PropertyIsVisiblePagoEfectivo
        {
            get { return _PropertyIsVisiblePagoEfectivo; }
            set { _PropertyIsVisiblePagoEfectivo = value; OnPropertyChanged("PropertyIsVisiblePagoEfectivo"); }
        }

        bool _PropertyIsVisiblePagoTarjeta;
        public bool PropertyIsVisiblePagoTarjeta
        {
            get { return _PropertyIsVisiblePagoTarjeta; }
            set { _PropertyIsVisiblePagoTarjeta = value; OnPropertyChanged("PropertyIsVisiblePagoTarjeta"); }
        }

        /// <summary>
        /// Both payment toggles share this icon, so it reflects whichever block was toggled last.
        /// It falls back to the eye icon while unset.
        /// </summary>
        string _PropertyIconEye;
        public string PropertyIconEye
        {
            get
            {
                if (string.IsNullOrEmpty(_PropertyIconEye))
                {
                    _PropertyIconEye = FontAwesomeIcons.Eye;
                }
                return _PropertyIconEye;
            }
            set { _PropertyIconEye = value; OnPropertyChanged("PropertyIconEye"); }
        }

        bool _IsVisibleEyeFactura;
        public bool IsVisibleEyeFactura
        {
            get { return _IsVisibleEyeFactura; }
            set { _IsVisibleEyeFactura = value; OnPropertyChanged("IsVisibleEyeFactura"); }
        }

        string _PropertyIconEyeFactura;
        public string PropertyIconEyeFactura
        {
            get
            {
                if (string.IsNullOrEmpty(_PropertyIconEyeFactura))
                {
                    _PropertyIconEyeFactura = FontAwesomeIcons.Eye;
                }
                return _PropertyIconEyeFactura;
            }
            set { _PropertyIconEyeFactura = value; OnPropertyChanged("PropertyIconEyeFactura"); }
        }

        /// <summary>
        /// The lazy getter means readers never see null here, even before Parameter is set.
        /// </summary>
        ESE_Pedido _NuevoPedido;
        public ESE_Pedido NuevoPedido
        {
            get 
            {
                if(_NuevoPedido==null)
                {
                    _NuevoPedido = new ESE_Pedido();
                }
                return _NuevoPedido; 
            }
            set { _NuevoPedido = value; OnPropertyChanged("NuevoPedido"); }
        }

        ESE_ClienteFactura _DatosFactura;
        public ESE_ClienteFactura DatosFactura
        {
            get 
            {
                if(_DatosFactura==null)
                {
                    _DatosFactura = new ESE_ClienteFactura();
                }
                return _DatosFactura; 
            }
            set { _DatosFactura = value; OnPropertyChanged("DatosFactura"); }
        }

        #endregion

        #region Command

        /// <summary>
        /// A new Command is built on each read of the property.
        /// </summary>
        public Command COpenMetodoPago
        {
            get
            {
                return new Command(() =>
                {
                    // Only payment types 1 and 2 have a block. Any other IdTipoPago leaves the
                    // command doing nothing. For example, with type 2 and the cash block hidden,
                    // one call shows it and sets the icon to EyeSlash.
                    if(NuevoPedido.IdTipoPago==1)
                    {
                        PropertyIsVisiblePagoTarjeta = !PropertyIsVisiblePagoTarjeta;
                        PropertyIconEye = PropertyIsVisiblePagoTarjeta ? FontAwesomeIcons.EyeSlash : FontAwesomeIcons.Eye;
                    }
                    else if(NuevoPedido.IdTipoPago==2)
                    {
                        //ef
                        PropertyIsVisiblePagoEfectivo = !PropertyIsVisiblePagoEfectivo;
                        PropertyIconEye = PropertyIsVisiblePagoEfectivo ? FontAwesomeIcons.EyeSlash : FontAwesomeIcons.Eye;
                    }
                });
            }
        }

        public Command COpenDatosFactura
        {
            get
            {
                return new Command(() =>
                {
                    IsVisibleEyeFactura = !IsVisibleEyeFactura;
                    PropertyIconEyeFactura = IsVisibleEyeFactura ? FontAwesomeIcons.EyeSlash : FontAwesomeIcons.Eye;
                });
            }
        }

        public Command CSeguimientoPedido
        {
            get
            {
                // The loading dialog stays open while the navigation call runs and is dismissed
                // after Go returns.
                return new Command(async() =>
                {
                    IMaterialDialog Dialogo = MaterialDialog.Instance;

                    string Cargando = "Cargando...";

                    MaterialLoadingDialogConfiguration _Configuracion = new MaterialLoadingDialogConfiguration();
                    _Configuracion.TintColor = (Color)Application.Current.Resources["ColorPrimary"];

                    var loadingDialog = await Dialogo.LoadingDialogAsync(Cargando, _Configuracion);

                    // The current order is passed as the navigation parameter of the tracking
                    // page.
                    new CynoZa.XamarinForms.Navigation.QuadatroNavigation().Go(new CP_SeguimientoPedido(), NuevoPedido);

                    await loadingDialog.DismissAsync();
                });
            }
        }

        public Command COpenGrupoModificador
        {
            get
            {
                // The command parameter must be an ESE_Article, or the cast throws after the
                // loading dialog has opened.
                return new Command<object>(async(t) =>
                {
                    IMaterialDialog Dialogo = MaterialDialog.Instance;

                    string Cargando = "Cargando...";

                    MaterialLoadingDialogConfiguration _Configuracion = new MaterialLoadingDialogConfiguration();
                    _Configuracion.TintColor = (Color)Application.Current.Resources["ColorPrimary"];

                    var loadingDialog = await Dialogo.LoadingDialogAsync(Cargando, _Configuracion);

                    ESE_Articulo SelectArticulo = (ESE_Articulo)t;
                    // An article with no modifier groups gets an alert instead of the popup.
                    if(SelectArticulo.ListGrupoModificador.Count()>0)
                    {
                        await PopupNavigation.Instance.PushAsync(new PP_GrupoModificador(SelectArticulo), true);
                    }
                    else
                    {
                        await Dialog.DisplayAlert(Mensajes.AppTitle, "No tiene detalle", CynoZa.XamarinForms.Enum.TypeButton.Aceptar);
                    }

                    // The dialog is dismissed only after the popup push or the alert has been
                    // awaited.
                    await loadingDialog.DismissAsync();
                });
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// This is reached from the Parameter setter and from its own retry callbacks, so a failed
        /// load can be repeated on request.
        /// </summary>
        async Task LoadDatosFacturacionCliente()
        {
            IMaterialDialog Dialogo = MaterialDialog.Instance;

            string Cargando = "Cargando..";

            MaterialLoadingDialogConfiguration _Configuracion = new MaterialLoadingDialogConfiguration();
            _Configuracion.TintColor = (Color)Application.Current.Resources["ColorPrimary"];

            var loadingDialog = await Dialogo.LoadingDialogAsync(Cargando, _Configuracion);

            try
            {

                ESE_ClienteFactura _ESE_ClienteFactura = new ESE_ClienteFactura();
                // The client id is sent as a string.
                _ESE_ClienteFactura.id_cliente = NuevoPedido.IdClienteFactura + "" ?? "";

                List<ESE_ClienteFactura> ResultFactura = await new Services.Perfil().GetDatosFacturaMovil(_ESE_ClienteFactura);

                // An empty result list leaves the invoice block empty.
                if (ResultFactura?.Count > 0)
                {
                    var DatosFacturacion = ResultFactura.FirstOrDefault();

                    // The document-type code is compared as a string against the catalog id, and
                    // the description of the first match fills TipoDoc.
                    var TipoDocumento = App.CollectionTipoDocumento.Where(x => x.IdCatalogo == DatosFacturacion.tipo_doc + "");
                    DatosFacturacion.TipoDoc = TipoDocumento.FirstOrDefault().Descripcion;
                    // Assigning the whole object raises change notification for DatosFactura, so
                    // the view shows the fetched data.
                    DatosFactura = DatosFacturacion;

                }

                await loadingDialog.DismissAsync();

            }
            catch (Exception h)
            {

                await loadingDialog.DismissAsync();

                try
                {

                    // A service error carries a code for the message. If the exception is of
                    // another type, this cast throws and the inner catch shows the generic message
                    // instead.
                    CynoZa.XamarinForms.Model.EMessageWebServices ex = (CynoZa.XamarinForms.Model.EMessageWebServices)h;

                    // The callback given with the accept/cancel buttons runs the whole load again,
                    // dialog and error handling included.
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(ex.Codigo), CynoZa.XamarinForms.Enum.TypeButton.AceptarCancelar, async () =>
                    {
                        await LoadDatosFacturacionCliente();
                    });

                }
                catch (Exception e)
                {

                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), CynoZa.XamarinForms.Enum.TypeButton.AceptarCancelar, async () =>
                    {
                        await LoadDatosFacturacionCliente();
                    });
                }

            }
        }

        #endregion
    }
}
