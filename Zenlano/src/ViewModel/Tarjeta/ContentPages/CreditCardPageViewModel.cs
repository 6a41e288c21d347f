/*
 * Collects card number, holder, expiry and CVV, validates them, and registers the card for the
 * signed-in user through the delivery service. ValidaCampos builds one combined error message, and
 * ValidaFechaVence fills Anio and Mes when the expiry date is valid. The save command reads those
 * values when it builds the request. On success the card, with its new server id, is stored in
 * AppConfig and the payment flag is raised. Closing depends on the view type: a purchase popup is
 * removed, otherwise the navigator pops.
 */
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using Rg.Plugins.Popup.Services;
using Zenlano.Assistant.Enum;
using Zenlano.Assistant.Utils;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Model.Delivery;
using Zenlano.Services;
using Zenlano.View.Delivery;
using Zenlano.View.Tarjeta.PopupPages;
using System;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;
using Xamarin.Forms;

namespace Zenlano.ViewModel.Tarjeta.ContentPages
{
    public class CreditCardPageViewModel : QuadatroNotifyPropertyChanged
    {
        /// <summary>
        /// TipoView decides how the screen closes after a successful save. MyPage is the popup to
        /// remove in the purchase flow, and it can be null.
        /// </summary>
        TypeListTarjeta TipoView;
        PP_PopupTarjeta MyPage;
        /// <summary>
        /// Defaults: no popup, and the card-registration view type.
        /// </summary>
        public CreditCardPageViewModel(PP_PopupTarjeta myPage=null, TypeListTarjeta parameter =TypeListTarjeta.RegistroTarjeta)
        {
            TipoView = parameter;
            MyPage = myPage;
        }
        /// <summary>
        /// This getter and the other string getters replace a null or empty backing value with ""
        /// on read, so callers never get null.
        /// </summary>
        string _CardNumber;
        public string CardNumber
        {
            get
            {
                if (string.IsNullOrEmpty(_CardNumber))
                {
                    _CardNumber = "";
                }
                return _CardNumber;
            }
            set
            {
                _CardNumber = value;
                OnPropertyChanged();
            }
        }
        string _CardCvv;
        public string CardCvv
        {
            get
            {
                if (string.IsNullOrEmpty(_CardCvv))
                {
                    _CardCvv = "";
                }
                return _CardCvv;
            }
            set
            {

                _CardCvv = value;
                OnPropertyChanged();
            }
        }
        string _CardExpirationDate;
        public string CardExpirationDate
        {
            get
            {
                if (string.IsNullOrEmpty(_CardExpirationDate))
                {
                    _CardExpirationDate = "";
                }
                return _CardExpirationDate;
            }
            set
            {
                _CardExpirationDate = value;
                OnPropertyChanged();
            }
        }
        string _NombreTitular;
        public string NombreTitular
        {
            get
            {
                if (string.IsNullOrEmpty(_NombreTitular))
                {
                    _NombreTitular = "";
                }
                return _NombreTitular;
            }
            set
            {

                _NombreTitular = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Not sent with the save request. ClearEntry resets it to 0, and the server-assigned id
        /// goes into AppConfig instead.
        /// </summary>
        int _IdClienteTarjeta;
        public int IdClienteTarjeta
        {
            get
            {
                 return _IdClienteTarjeta;
            }
            set
            {
                
                _IdClienteTarjeta = value;
                OnPropertyChanged();
            }
        }
        string _Alias;
        public string Alias
        {
            get
            {
                if (string.IsNullOrEmpty(_Alias))
                {
                    _Alias = "";
                }
                return _Alias;
            }
            set
            {

                _Alias = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Anio and Mes are written only by ValidaFechaVence when the date passes every check. Anio
        /// holds the full year, so "07/31" gives 2031 and Mes 7.
        /// </summary>
        int _Anio;
        public int Anio
        {
            get
            {
                return _Anio;
            }
            set
            {
                _Anio = value;
                OnPropertyChanged();
            }
        }
        int _Mes;
        public int Mes
        {
            get
            {
                return _Mes;
            }
            set
            {
                _Mes = value;
                OnPropertyChanged();
            }
        }
        

        /// <summary>
        /// Each read builds a new Command. The flow is: validate, show the loading dialog, send the
        /// card, then branch on the result. The loading dialog is dismissed on every path before an
        /// alert.
        /// </summary>
        public Command CSaveTarjeta
        {
            get
            {
                return new Command(async () =>
                {
                    // This call must come before the request is built, because its date check is
                    // what fills Anio and Mes. Without it they would keep default or earlier
                    // values.
                    var mensajeValida = ValidaCampos();
                    if (mensajeValida.Length>0)
                    {
                        await Dialog.DisplayAlert(Mensajes.AppTitle, mensajeValida, TypeButton.Aceptar);
                        return;
                    }

                    
                    var loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Guardando tarjeta...", configuration: new MaterialLoadingDialogConfiguration
                    {
                        TintColor = (Color)App.Current.Resources["ColorPrimary"],
                    });

                    try
                    {
                        // Op "I" marks the request. Alias is sent as "", while the copy stored in
                        // AppConfig uses the Alias property.
                        ESE_ClienteTarjeta entity = new ESE_ClienteTarjeta
                        {
                            Op = "I",
                            CodUsuario = App.User.CodUsuario,
                            CVV = CardCvv,
                            Anio = Anio,
                            Mes = Mes,
                            NumeroTarjeta = CardNumber,
                            IdCliente = App.User.NumRel,
                            Titular = NombreTitular,
                            Alias = "",
                            Token=App.User.Token,
                            Email=App.User.Email,
                        };
                        eTransaccion resultservices = await new Deliverys().SetClienteTarjeta(entity);

                        if (resultservices!=null)
                        {
                            // A ParameterId above 0 counts as success and becomes IdClienteTarjeta
                            // of the card stored in AppConfig.
                            if (resultservices.ParameterId > 0)
                            {
                                AppConfig.ESE_ClienteTarjeta = new ESE_ClienteTarjeta
                                {
                                    CodUsuario = App.User.CodUsuario,
                                    CVV = CardCvv,
                                    Anio = Anio,
                                    Mes = Mes,
                                    NumeroTarjeta = CardNumber,
                                    IdCliente = App.User.NumRel,
                                    Titular = NombreTitular,
                                    IdClienteTarjeta = resultservices.ParameterId,
                                    Alias = Alias,
                                };
                                AppConfig.MetodoaPagoRealizado = true;
                                await loadingDialog.DismissAsync();
                                // Navigation waits until the user accepts the alert. In the
                                // purchase flow with no popup given, nothing is closed.
                                await Dialog.DisplayAlert(Mensajes.AppTitle, resultservices.Mensaje, TypeButton.Aceptar, async () =>
                                {
                                    if (TipoView == TypeListTarjeta.SelectedCompraProducto)
                                    {
                                         if (MyPage != null)
                                         {
                                            await PopupNavigation.Instance.RemovePageAsync(MyPage);

                                        }
                                    }
                                    else
                                    {
                                        await App.Navigator.PopAsync();
                                    }
                                });

                               return;
                            }
                            // A zero or negative ParameterId clears the payment flag and shows the
                            // server's own message.
                            AppConfig.MetodoaPagoRealizado = false;
                            await loadingDialog.DismissAsync();
                            await Dialog.DisplayAlert(Mensajes.AppTitle, resultservices.Mensaje, TypeButton.Aceptar);
                            return;
                        }

                        // A null result shows the generic error message.
                        await loadingDialog.DismissAsync();
                        await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), TypeButton.Aceptar);
                    }
                    catch (Exception ex)
                    {
                        // Any exception during the save is reported with the generic error message
                        // after the dialog is dismissed.
                        await loadingDialog.DismissAsync();
                        await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.ErrorException(), TypeButton.Aceptar);
                    }
                });
            }
        }

        /// <summary>
        /// Appends one line per problem, each starting with "\n", and returns "" when all checks
        /// pass. For example, an empty card number and CVV "12" return two lines.
        /// </summary>
        private string ValidaCampos()
        {
            string message = "";
            if (Utils.IsNullOrEmpty(CardNumber)){
                message += "\n Ingrese numero de tarjeta.";
            }
            if (Utils.IsNullOrEmpty(NombreTitular))
            {
                message += "\n Ingrese nombre del titular de tarjeta.";
            }
            // The expiry is checked in order: empty, then shorter than 5 characters after trimming
            // (so "7/31" stops here), then the full date check.
            if (Utils.IsNullOrEmpty(CardExpirationDate))
            {
                message += "\n Ingrese fecha de vencimiento de la tarjeta.";
            }
            else if (CardExpirationDate.Trim().Length<5)
            {
                message += "\n Ingrese la fecha de vencimiento de su tarjeta.";
            }
            else
            {
                var mensaje = ValidaFechaVence(CardExpirationDate);
                if (mensaje.Length > 0)
                {
                    message += mensaje;
                }
                
            }
            // CVV is only checked for at least 3 characters after trimming. An empty value and a
            // short value get the same message.
            if (Utils.IsNullOrEmpty(CardCvv))
            {
                message += "\n Ingrese codigo de la tarjeta(3 digitos).";
            }
            else if (CardCvv.Trim().Length<3)
            {
                message += "\n Ingrese codigo de la tarjeta(3 digitos).";
            }

            return message;
        }

        /// <summary>
        /// Resets the number, CVV, expiry, holder and card id. Anio, Mes and Alias keep their
        /// values.
        /// </summary>
        void ClearEntry()
        {
            CardNumber = "";
            CardCvv = "";
            CardExpirationDate = "";
            IdClienteTarjeta = 0;
            NombreTitular = "";
        }

        /// <summary>
        /// Expects "MM/YY". The year is read as 20YY, so "07/31" means July 2031. A card expiring
        /// in the current month is accepted. Any text without a '/' or with non-digits gets the
        /// message for an incomplete date.
        /// </summary>
        private string ValidaFechaVence(string fecha)
        {
            string message = "";
            int yearActual = DateTime.Today.Year;

            bool yearValido = true;


            // NumberStyles.None rejects signs and spaces, so "07 /31" returns the incomplete-date
            // message. Part 1 of the split is used as the year and part 0 as the month.
            string[] parametros = fecha.Split('/');
            if (parametros.Length != 2 || !int.TryParse(parametros[0], System.Globalization.NumberStyles.None, null, out _) || !int.TryParse(parametros[1], System.Globalization.NumberStyles.None, null, out _))
                return "\n Ingrese la fecha de vencimiento de su tarjeta.";

            //se valida anio 20
                if (Convert.ToInt32("20" + parametros[1])<yearActual)
                {
                    // An earlier year clears yearValido, so the same-year month check below is
                    // skipped and only the year message is added.
                    yearValido = false;
                    message += "\n *Ingrese un año de vencimiento valido.";
                }

            //se valida mes 
                if (Convert.ToInt32(parametros[0]) < 1 || Convert.ToInt32(parametros[0]) > 12)
                {
                    // A month outside 1 to 12, such as "13/40", adds its own message, and the year
                    // message can be added as well.
                    message += "\n *Ingrese un mes de vencimiento valido.";
                }
                else
                {
                // Runs only for a valid month in the current year. A month below today's month
                // adds the expired message.
                if (yearValido && Convert.ToInt32("20" + parametros[1]) == yearActual)
                {
                    if (Convert.ToInt32(parametros[0])< DateTime.Today.Month)
                    {
                        message += "\n *El mes ingresado ya esta vencido.";
                    }
                }
                }

            //si esta todo ok se asigna anio y mes
            if (message.Trim().Length == 0)
            {
                // These are assigned only when no message was produced. On failure the earlier
                // values stay, but the save command stops before it reads them.
                Anio = Convert.ToInt32("20" + parametros[1]);
                Mes = Convert.ToInt32(parametros[0]);
            }

            return message;
        }

    }

    
}
