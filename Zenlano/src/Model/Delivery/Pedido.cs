/*
 * Bindable order model for a Xamarin.Forms view. It holds customer, receiver, route, payment,
 * scheduling and photo data, together with coordinates, cost, distance, vehicle and currency
 * choices. Only the properties with backing fields raise PropertyChanged, and each does so only
 * when the new value differs from the stored one. The many auto-properties change silently. It
 * links other models by reference: a Pasarella for card entry, two Components values for origin
 * and destination, a list of Steps, and Parametro picks for vehicle and currency.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;


namespace Zenlano.Model.Delivery
{
    public class Pedido : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field names do not always match their property: _valorCosto backs ValCosto,
        /// _isFactura backs RequiereFactura, _telReceptor backs TelefonoClienteReceptor and
        /// _programado backs IsProgramado. Search by field when tracing a change.
        /// </summary>
        private int _tipDocCliente;
        private string _docCliente;
        private string _nomCliente;
        private string _telCliente;
        private string _direccion;
        private string _correo;
        private string _servicio;
        private string _tipDoReceptor;
        private string _valorCosto;
        private string _telReceptor;
        private int _cantidad;
        private bool _isCliente;
        private string _horario;
        private string _origen;
        private string _destino;
        private string _pago;
        private bool _isFactura;
        private bool _isAhora;
        private bool _isphoto;
        private string _monto;
        private bool _programado;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name when no argument is given. The
        /// setters in this class pass literal names directly to the event rather than going through
        /// this helper.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// From here down to TipMoneda, the auto-properties raise no change event. A bound view
        /// shows only what it read at bind time or on a later refresh triggered elsewhere.
        /// </summary>
        public Components OrigenMap { get; set; }
        public Components DestinoMap { get; set; }
        public Pasarella pasarella { get; set; }
        /// <summary>
        /// steps and the reference-type properties start null. Nothing here initialises them, so
        /// readers must check before use.
        /// </summary>
        public List<Steps> steps { get; set; }
        public string Mensaje { get; set; }
        public bool Status { get; set; }
        public bool Transaccion { get; set; }
        /// <summary>
        /// _precio is a private auto-property rather than a plain field. Precio reads and writes
        /// it, so it still acts as that property's backing store.
        /// </summary>
        private string _precio { get; set; }
        public int RucEmpresaAsociada { get; set; }
        public int IdTipoVehiculo { get; set; }
        public int IdMoneda { get; set; }
        public int IdTipoTarifa { get; set; }
        public string ReferenciaCliente { get; set; }
        public string ReferenciaOrigen { get; set; }
        public string ReferenciaDestino { get; set; }
        /// <summary>
        /// Amounts exist in two forms: doubles here (Costo, TotalKm, MontoEfectivo, Vuelto) and
        /// strings in the bindable ValCosto, Precio and Monto. Nothing in this class converts
        /// between them, so callers must keep them in step.
        /// </summary>
        public double Costo { get; set; }
        public double TotalKm { get; set; }
        public double MontoEfectivo { get; set; }
        public double Vuelto { get; set; }
        public string RangoHoraProgramada { get; set; }
        public string Perfil { get; set; }
        public int IdCliente { get; set; }
        public int IdTipoPago { get; set; }
        /// <summary>
        /// The numeric coordinates are separate from the Origen and Destino text and from
        /// DireccionPartida and DireccionLlegada. Setting one updates none of the others.
        /// </summary>
        public double LatitudOrigen { get; set; }
        public double LongitudOrigen { get; set; }
        public string DireccionPartida { get; set; }
        public double LatitudLlegada { get; set; }
        public double LongitudLlegada { get; set; }
        public string DireccionLlegada { get; set; }
        /// <summary>
        /// The date and hour range are kept as text. Their format is whatever the caller writes,
        /// and no parsing happens here.
        /// </summary>
        public string FechaProgramada { get; set; }
        public Parametro TipVehiculo { get; set; }
        public Parametro TipMoneda { get; set; }


        /// <summary>
        /// Text rather than a number, so an ordinal string comparison decides the change: "10" and
        /// "10.00" count as different, and switching between them raises the event.
        /// </summary>
        public string ValCosto
        {
            get
            {
                return _valorCosto;
            }

            set
            {
                if (_valorCosto != value)
                {
                    this._valorCosto = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ValCosto"));
                }
            }
        }

        public string Precio
        {
            get
            {
                return _precio;
            }

            set
            {
                if (_precio != value)
                {
                    this._precio = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Precio"));
                }
            }
        }

        /// <summary>
        /// The event carries the public name RequiereFactura rather than the field's name, since
        /// bindings listen for the property name.
        /// </summary>
        public bool RequiereFactura
        {
            get
            {
                return _isFactura;
            }

            set
            {
                if (_isFactura != value)
                {
                    this._isFactura = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RequiereFactura"));
                }
            }
        }

        private ImageSource _photo {get;set;}

        public string Monto
        {
            get
            {
                return _monto;
            }

            set
            {
                if (_monto != value)
                {
                    this._monto = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Monto"));
                }
            }
        }
        /// <summary>
        /// IsProgramado and isAhora are stored independently. Setting one does not clear the other,
        /// so callers must keep them consistent.
        /// </summary>
        public bool IsProgramado
        {
            get
            {
                return _programado;
            }

            set
            {
                if (_programado != value)
                {
                    this._programado = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsProgramado"));
                }
            }
        }


        /// <summary>
        /// The event string keeps the same lowercase spelling as the property, so bindings must use
        /// "isAhora" exactly.
        /// </summary>
        public bool isAhora
        {
            get
            {
                return _isAhora;
            }

            set
            {
                if (_isAhora != value)
                {
                    this._isAhora = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isAhora"));
                }
            }
        }

        /// <summary>
        /// isPhoto is not tied to Photo. Assigning or clearing the image leaves this flag as it
        /// was.
        /// </summary>
        public bool isPhoto
        {
            get
            {
                return _isphoto;
            }

            set
            {
                if (_isphoto != value)
                {
                    this._isphoto = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isPhoto"));
                }
            }
        }

        /// <summary>
        /// Assigning null clears the image and raises the event once. A second null assignment
        /// raises nothing because the stored value already equals it.
        /// </summary>
        public Xamarin.Forms.ImageSource Photo
        {
            get
            {
                return _photo;
            }

            set
            {
                if (this._photo != value)
                {
                    this._photo = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Photo"));
                }
            }
        }

        /// <summary>
        /// Pago is free text, separate from the numeric IdTipoPago; neither setter updates the
        /// other.
        /// </summary>
        public string Pago
        {
            get
            {
                return _pago;
            }

            set
            {
                if (_pago != value)
                {
                    this._pago = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Pago"));
                }
            }
        }

        public string Origen
        {
            get
            {
                return _origen;
            }

            set
            {
                if (_origen != value)
                {
                    this._origen = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Origen"));
                }
            }
        }

        public string Destino
        {
            get
            {
                return _destino;
            }

            set
            {
                if (_destino != value)
                {
                    this._destino = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Destino"));
                }
            }
        }

        /// <summary>
        /// The customer document type is an int here, while the receiver's TipDoReceptor is a
        /// string. Compare them only after converting.
        /// </summary>
        public int TipDocCliente
        {
            get
            {
                return _tipDocCliente;
            }

            set
            {
                if (_tipDocCliente != value)
                {
                    this._tipDocCliente = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TipDocCliente"));
                }
            }
        }

        public string DocCliente
        {
            get
            {
                return _docCliente;
            }

            set
            {
                if (_docCliente != value)
                {
                    this._docCliente = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DocCliente"));
                }
            }
        }

        public string Horario
        {
            get
            {
                return _horario;
            }

            set
            {
                if (_horario != value)
                {
                    this._horario = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Horario"));
                }
            }
        }

        public string NomCliente
        {
            get
            {
                return _nomCliente;
            }

            set
            {
                if (_nomCliente != value)
                {
                    this._nomCliente = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NomCliente"));
                }
            }
        }

        public string TelCliente
        {
            get
            {
                return _telCliente;
            }

            set
            {
                if (_telCliente != value)
                {
                    this._telCliente = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TelCliente"));
                }
            }
        }

        public string Direccion
        {
            get
            {
                return _direccion;
            }

            set
            {
                if (_direccion != value)
                {
                    this._direccion = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Direccion"));
                }
            }
        }

        public string Correo
        {
            get
            {
                return _correo;
            }

            set
            {
                if (_correo != value)
                {
                    this._correo = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Correo"));
                }
            }
        }

        public string Servicio
        {
            get
            {
                return _servicio;
            }

            set
            {
                if (_servicio != value)
                {
                    this._servicio = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Servicio"));
                }
            }
        }

        public string TipDoReceptor
        {
            get
            {
                return _tipDoReceptor;
            }

            set
            {
                if (_tipDoReceptor != value)
                {
                    this._tipDoReceptor = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TipDoReceptor"));
                }
            }
        }

        /// <summary>
        /// The property name differs from its field, _telReceptor; the event uses the property
        /// name.
        /// </summary>
        public string TelefonoClienteReceptor
        {
            get
            {
                return _telReceptor;
            }

            set
            {
                if (_telReceptor != value)
                {
                    this._telReceptor = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TelefonoClienteReceptor"));
                }
            }
        }

        /// <summary>
        /// Defaults to 0 with no range check, so negative values are stored and announced like any
        /// other.
        /// </summary>
        public int Cantidad
        {
            get
            {
                return _cantidad;
            }

            set
            {
                if (_cantidad != value)
                {
                    this._cantidad = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Cantidad"));
                }
            }
        }

        /// <summary>
        /// IsCliente defaults to false. Like the other bool setters, it raises the event only on a
        /// real flip between true and false.
        /// </summary>
        public bool IsCliente
        {
            get
            {
                return _isCliente;
            }

            set
            {
                if (_isCliente != value)
                {
                    this._isCliente = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsCliente"));
                }
            }
        }

    }
}
