/*
 * Loads the signed-in client's saved billing data into a form, checks the required fields, and
 * saves them through the profile service. The constructor schedules the load on the main thread.
 * The load replaces DatosFactura with the first returned record and picks the matching document
 * type from the app-wide catalog. The save command runs ValidaCampos first and calls the service
 * only when no errors are counted. On success it stores the returned client id in AppConfig and
 * pops the page.
 */
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Model;
using Zenlano.Assistant.Utils;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Services;
using Zenlano.View.Tarjeta.PopupPages;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;
using Xamarin.Forms;

namespace Zenlano.ViewModel.Perfil.ContentPages
{
    public class VM_ClienteFactura:QuadatroNotifyPropertyChanged
    {
        /// <summary>
        /// Assigned in the constructor and not read elsewhere in this class.
        /// </summary>
        TipoPageAbre TipoPage;
        /// <summary>
        /// The load is queued on the main thread, so it starts after the constructor returns.
        /// TipoPage is always set to SolicitarNuevo, whatever tipoPage holds.
        /// </summary>
        public VM_ClienteFactura(TipoPageAbre tipoPage)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LoadDatosFacturacionCliente();
            });
            TipoPage = TipoPageAbre.SolicitarNuevo;
        }

        /// <summary>
        /// The name, RUC and email flags are set by ValidaCampos on every save attempt. Each setter
        /// raises a change notification so the bound view can show or clear its error state.
        /// </summary>
        bool _ErrorNombreEmpresa;
        public bool ErrorNombreEmpresa
        {
            get 
            { 
                return _ErrorNombreEmpresa; 
            }
            set
            {
                _ErrorNombreEmpresa = value;
                OnPropertyChanged();
            }
        }

        bool _ErrorRucEmpresa;
        public bool ErrorRucEmpresa
        {
            get
            {
                return _ErrorRucEmpresa;
            }
            set
            {
                _ErrorRucEmpresa = value;
                OnPropertyChanged();
            }
        }

        bool _ErrorEmail;
        public bool ErrorEmail
        {
            get
            {
                return _ErrorEmail;
            }
            set
            {
                _ErrorEmail = value;
                OnPropertyChanged();
            }
        }

        bool _ErrorTelefono;
        public bool ErrorTelefono
        {
            get
            {
                return _ErrorTelefono;
            }
            set
            {
                _ErrorTelefono = value;
                OnPropertyChanged();
            }
        }

        bool _ErrorDireccionEmpresa;
        public bool ErrorDireccionEmpresa
        {
            get
            {
                return _ErrorDireccionEmpresa;
            }
            set
            {
                _ErrorDireccionEmpresa = value;
                OnPropertyChanged();
            }
        }

        bool _ErrorReferenciaEmpresa;
        public bool ErrorReferenciaEmpresa
        {
            get
            {
                return _ErrorReferenciaEmpresa;
            }
            set
            {
                _ErrorReferenciaEmpresa = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Created on first read, so the getter never returns null. Assigning null only lasts until
        /// the next read, which creates a fresh empty instance.
        /// </summary>
        ESE_ClienteFactura _ESE_ClienteFactura;
        public ESE_ClienteFactura ESE_ClienteFactura
        {
            get
            {
                if (_ESE_ClienteFactura == null)
                {
                    _ESE_ClienteFactura= new ESE_ClienteFactura();
                }
                return _ESE_ClienteFactura;
            }
            set
            {
                _ESE_ClienteFactura = value;
                OnPropertyChanged();
            }
        }

        eMaestroCatalogo _SelectedTipoDocumento;
        public eMaestroCatalogo SelectedTipoDocumento
        {
            get
            {
                return _SelectedTipoDocumento;
            }
            set
            {
                _SelectedTipoDocumento = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the form's working record, created empty on first read.
        /// LoadDatosFacturacionCliente replaces it with the server record. The save command fills
        /// its ids and sends it.
        /// </summary>
        ESE_ClienteFactura _DatosFactura;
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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns the shared App collection, not a copy. SelectedTipoDocumento is looked up among
        /// these same items when data loads.
        /// </summary>
        public ObservableCollection<eMaestroCatalogo> CollectionTipoDocumento
        {
            get
            {
                return App.CollectionTipoDocumento;
            }
        }

        /// <summary>
        /// Each read builds a new Command. The save runs only when ValidaCampos returns 0. The
        /// loading dialog is dismissed on every path before any alert is shown.
        /// </summary>
        public Command CGuardarDatosFacturaMovil
        {
            get
            {
                return new Command(async () =>
                {
                    if (await ValidaCampos() == 0)
                    {
                        var loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Guardando datos...", configuration: new MaterialLoadingDialogConfiguration
                        {
                            TintColor = (Color)App.Current.Resources["ColorPrimary"],
                        });
                        try
                        {
                            // Validation has already ensured SelectedTipoDocumento is not null, so
                            // reading IdCatalogo here is guarded.
                            DatosFactura.IdCliente = App.User.NumRel;
                            DatosFactura.tipo_doc = SelectedTipoDocumento.IdCatalogo;

                            ESE_ClienteFactura resultservices = await new Services.Perfil().SetDatosFacturaMovil(DatosFactura);
                            if (resultservices != null)
                            {
                                await loadingDialog.DismissAsync();
                                
                                // A null Id_cliente also passes this check, and the ?? turns it
                                // into "0", so IdClienteFactura becomes 0. Only an exact empty
                                // string takes the "not registered" alert.
                                if (resultservices.Id_cliente != "")
                                {
                                    // The id is stored and the generate-invoice flag is raised in
                                    // AppConfig before the alert and the page pop.
                                    AppConfig.IdClienteFactura =Convert.ToInt32(resultservices.Id_cliente ?? "0");
                                    AppConfig.IndicaGeneraFactura = true;
                                    await Dialog.DisplayAlert(Mensajes.AppTitle, "Datos de facturacion registrado", TypeButton.Aceptar);
                                    await App.Navigator.PopAsync();
                                    return;
                                }
                                await Dialog.DisplayAlert(Mensajes.AppTitle, "No se pudo registrar los datos", TypeButton.Aceptar);
                                return;
                            }
                            // A null result from the service is reported with the generic error
                            // message.
                            await loadingDialog.DismissAsync();
                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), TypeButton.Aceptar);
                        }
                        catch (Exception ex)
                        {
                            // Any exception ends here with the generic message, including one from
                            // Convert.ToInt32 when Id_cliente is not numeric.
                            await loadingDialog.DismissAsync();
                            await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), TypeButton.Aceptar);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns the number of failed checks, and 0 means the form can be saved. Only the
        /// document-type check shows its own alert. The other checks report through the error
        /// flags. For example, an empty name plus a badly formed email returns 2.
        /// </summary>
        private async Task<int> ValidaCampos()
        {
            int countError = 0;


            if (SelectedTipoDocumento == null)
            {
                countError = countError + 1;
                await Dialog.DisplayAlert(Mensajes.AppTitle,"Seleccione tipo documento", TypeButton.Aceptar);
            }


            ErrorNombreEmpresa = Utils.IsNullOrEmpty(DatosFactura.nom_clte);
            if (ErrorNombreEmpresa)
            {
                countError = countError + 1;
            }

            ErrorRucEmpresa = Utils.IsNullOrEmpty(DatosFactura.nro_doc);
            if (ErrorRucEmpresa)
            {
                countError = countError + 1;
            }

            // Email counts at most one error. An empty value counts as missing. Otherwise the
            // format check decides, so "abc" sets ErrorEmail and adds 1.
            ErrorEmail = Utils.IsNullOrEmpty(DatosFactura.correo);
            if (ErrorEmail)
            {
                countError = countError + 1;
            }
            else
            {
                ErrorEmail = !Utils.IsValidEmail(DatosFactura.correo);
                if (ErrorEmail)
                {
                    countError = countError + 1;
                }
            }

            return countError;
        }
        
        /// <summary>
        /// Fetches the client's billing records and copies the first one into the form. On failure
        /// it offers a retry through the second dialog button.
        /// </summary>
        private async Task LoadDatosFacturacionCliente()
        {
            var loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Cargando..", configuration: new MaterialLoadingDialogConfiguration
            {
                TintColor = (Color)App.Current.Resources["ColorPrimary"],
            });
            try
            {

                // The request carries only the client id, taken from the user's NumRel as text.
                Zenlano.Model.ESE_ClienteFactura entity = new Zenlano.Model.ESE_ClienteFactura
                {
                    id_cliente = App.User.NumRel.ToString() ?? "",
                };

                var resultservices = await new Zenlano.Services.Perfil().GetDatosFacturaMovil(entity);
                // An empty list (no invoice data saved yet) leaves the form empty for entry.
                if (resultservices?.Count > 0)
                {
                    Zenlano.Model.ESE_ClienteFactura datos = resultservices.FirstOrDefault();

                    // The match compares IdCatalogo with tipo_doc's string form. If nothing
                    // matches, the selection becomes null and TipoDoc gets "".
                    SelectedTipoDocumento = App.CollectionTipoDocumento.Where(x => x.IdCatalogo == datos.tipo_doc.ToString()).FirstOrDefault();
                    datos.TipoDoc= SelectedTipoDocumento?.Descripcion ?? "";

                    // The server values are copied into the fields that the form and the save
                    // command use: id_cliente, nom_cliente, nom_clte and nro_doc.
                    datos.id_cliente = datos.Id_cliente;
                    datos.nom_cliente = datos.Nombre;

                    datos.nom_clte= datos.Nombre;
                    datos.nro_doc = datos.Nro_doc;

                    // Replacing the whole object raises one change notification so the bound
                    // fields refresh.
                    DatosFactura = datos;

                }
                await loadingDialog.DismissAsync();
            }
            catch (Exception ex)
            {
                await loadingDialog.DismissAsync();
                try
                {
                    // The explicit cast throws when the exception is not an EMessageWebServices.
                    // The inner catch then shows the generic message instead of the code-specific
                    // one.
                    EMessageWebServices resultEx = (EMessageWebServices)ex;
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(resultEx.Codigo), TypeButton.SiCancelar,
                    onTouchButton2: async () =>
                    {
                        // A retry calls this method again, which opens its own loading dialog and
                        // can offer another retry if it fails again.
                        await LoadDatosFacturacionCliente();
                    });
                }
                catch (Exception)
                {
                    await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), TypeButton.SiCancelar,
                                onTouchButton2: async () =>
                                {
                                    await LoadDatosFacturacionCliente();
                                });
                }
            }
        }
    }
}
