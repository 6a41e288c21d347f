/*
 * Holds one delivery order's data for data binding: the start and end addresses and coordinates,
 * receiver details, distance, tariff, payment, change, state and schedule. Each setter stores the
 * value and then calls the inherited OnPropertyChanged with the property's name. There is no check
 * for an unchanged value, so every assignment raises a notification, even one that repeats the
 * current value. String getters turn a null or empty field into a default and write that default
 * back to the field without notifying; number and flag properties return their field as is.
 */
using CynoZa.XamarinForms;

namespace Zenlano.Model.Delivery
{
    public class ESE_PedidoNoti : QuadatroNotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are read and written only through the matching properties below; string
        /// fields stay null until a getter or setter touches them.
        /// </summary>
        string _NumeroPedido;
        string _DireccionPartida;
        /// <summary>
        /// Coordinates default to 0 when never set, so an unset origin reads as latitude 0,
        /// longitude 0 rather than as missing.
        /// </summary>
        double _LatitudOrigen;
        double _LongitudOrigen;
        string _DireccionLlegada;
        double _LatitudLlegada;
        double _LongitudLlegada;
        string _DescripcionServicio;
        string _DescripcionClienteReceptor;
        string _NumeroDocReceptor;
        string _TelefonoClienteReceptor;
        bool _RequiereFactura;
        /// <summary>
        /// DistanciaKm and TotalKmText are stored separately, and nothing in this class derives the
        /// text from the number, so both have to be set for them to agree.
        /// </summary>
        double _DistanciaKm;
        double _CostoTarifa;
        string _TotalKmText;
        string _SimboloMoneda;
        string _CostoMoneda;
        /// <summary>
        /// MontoPago, Vuelto and CostoTarifa are independent fields; the change amount is not
        /// computed here from the payment and the tariff.
        /// </summary>
        double _MontoPago;
        double _Vuelto;
        string _Estado;
        string _FechaProgramada;
        string _RangoHoraProgramada;
        string _DescripcionOrigen;
        string _DescripcionLlegada;
        string _CostoEfectivoMoneda;

        public string NumeroPedido
        {
            get
            {
                // Null and empty both map to "", and that "" is stored in the field, so once this
                // getter runs the field is not null until a setter assigns null again. Example:
                // after NumeroPedido = null, the first read stores and returns "" without raising
                // a notification.
                if (string.IsNullOrEmpty(_NumeroPedido))
                {
                    _NumeroPedido = "";
                }
                return _NumeroPedido;
            }
            set
            {
                // The setter stores the value as given, including null or empty; the replacement
                // with "" happens only on the next get.
                _NumeroPedido = value;
                // The literal must equal the property name because it is the name sent with the
                // notification; renaming the property without updating it would announce a
                // different name.
                OnPropertyChanged("NumeroPedido");
            }
        }
        public string DireccionPartida
        {
            get
            {
                if (string.IsNullOrEmpty(_DireccionPartida))
                {
                    _DireccionPartida = "";
                }
                return _DireccionPartida;
            }
            set
            {
                _DireccionPartida = value;
                OnPropertyChanged("DireccionPartida");
            }
        }
        /// <summary>
        /// Number properties have no default handling or range check; any double, including NaN or
        /// an out-of-range coordinate, is stored and notified.
        /// </summary>
        public double LatitudOrigen
        {
            get
            {
                return _LatitudOrigen;
            }
            set
            {
                _LatitudOrigen = value;
                OnPropertyChanged("LatitudOrigen");
            }
        }
        public double LongitudOrigen
        {
            get
            {
                return _LongitudOrigen;
            }
            set
            {
                _LongitudOrigen = value;
                OnPropertyChanged("LongitudOrigen");
            }
        }
        public string DireccionLlegada
        {
            get
            {
                if (string.IsNullOrEmpty(_DireccionLlegada))
                {
                    _DireccionLlegada = "";
                }
                return _DireccionLlegada;
            }
            set
            {
                _DireccionLlegada = value;
                OnPropertyChanged("DireccionLlegada");
            }
        }
        public double LatitudLlegada
        {
            get
            {
                return _LatitudLlegada;
            }
            set
            {
                _LatitudLlegada = value;
                OnPropertyChanged("LatitudLlegada");
            }
        }
        public double LongitudLlegada
        {
            get
            {
                return _LongitudLlegada;
            }
            set
            {
                _LongitudLlegada = value;
                OnPropertyChanged("LongitudLlegada");
            }
        }
        public string DescripcionServicio
        {
            get
            {
                if (string.IsNullOrEmpty(_DescripcionServicio))
                {
                    _DescripcionServicio = "";
                }
                return _DescripcionServicio;
            }
            set
            {
                _DescripcionServicio = value;
                OnPropertyChanged("DescripcionServicio");
            }
        }
        public string DescripcionClienteReceptor
        {
            get
            {
                if (string.IsNullOrEmpty(_DescripcionClienteReceptor))
                {
                    _DescripcionClienteReceptor = "";
                }
                return _DescripcionClienteReceptor;
            }
            set
            {
                _DescripcionClienteReceptor = value;
                OnPropertyChanged("DescripcionClienteReceptor");
            }
        }
        public string NumeroDocReceptor
        {
            get
            {
                if (string.IsNullOrEmpty(_NumeroDocReceptor))
                {
                    _NumeroDocReceptor = "";
                }
                return _NumeroDocReceptor;
            }
            set
            {
                _NumeroDocReceptor = value;
                OnPropertyChanged("NumeroDocReceptor");
            }
        }
        public string TelefonoClienteReceptor
        {
            get
            {
                if (string.IsNullOrEmpty(_TelefonoClienteReceptor))
                {
                    _TelefonoClienteReceptor = "";
                }
                return _TelefonoClienteReceptor;
            }
            set
            {
                _TelefonoClienteReceptor = value;
                OnPropertyChanged("TelefonoClienteReceptor");
            }
        }
        public bool RequiereFactura
        {
            get
            {
                return _RequiereFactura;
            }
            set
            {
                _RequiereFactura = value;
                OnPropertyChanged("RequiereFactura");
            }
        }
        /// <summary>
        /// Only DistanciaKm is announced here; TotalKmText and the cost properties are not
        /// refreshed when the distance changes.
        /// </summary>
        public double DistanciaKm
        {
            get
            {
                return _DistanciaKm;
            }
            set
            {
                _DistanciaKm = value;
                OnPropertyChanged("DistanciaKm");
            }
        }
        public double CostoTarifa
        {
            get
            {
                return _CostoTarifa;
            }
            set
            {
                _CostoTarifa = value;
                OnPropertyChanged("CostoTarifa");
            }
        }
        public string TotalKmText
        {
            get
            {
                if (string.IsNullOrEmpty(_TotalKmText))
                {
                    _TotalKmText = "";
                }
                return _TotalKmText;
            }
            set
            {
                _TotalKmText = value;
                OnPropertyChanged("TotalKmText");
            }
        }
        public string SimboloMoneda
        {
            get
            {
                // Unlike the other strings, an empty symbol falls back to a fixed currency text
                // rather than "", so a binding always shows some symbol.
                if (string.IsNullOrEmpty(_SimboloMoneda))
                {
                    _SimboloMoneda = "S/.";
                }
                return _SimboloMoneda;
            }
            set
            {
                _SimboloMoneda = value;
                OnPropertyChanged("SimboloMoneda");
            }
        }
        public string CostoMoneda
        {
            get
            {
                // The fallback is a literal zero amount with its own symbol, not built from
                // SimboloMoneda, so assigning a different symbol does not change this default.
                if (string.IsNullOrEmpty(_CostoMoneda))
                {
                    _CostoMoneda = "S/.0.00";
                }
                return _CostoMoneda;
            }
            set
            {
                // Setting CostoMoneda does not touch CostoTarifa or CostoEfectivoMoneda; the
                // formatted text and the numbers stay as the caller set them.
                _CostoMoneda = value;
                OnPropertyChanged("CostoMoneda");
            }
        }
        public double MontoPago
        {
            get
            {
                return _MontoPago;
            }
            set
            {
                _MontoPago = value;
                OnPropertyChanged("MontoPago");
            }
        }
        public double Vuelto
        {
            get
            {
                return _Vuelto;
            }
            set
            {
                _Vuelto = value;
                OnPropertyChanged("Vuelto");
            }
        }
        public string Estado
        {
            get
            {
                // Estado is free text; no set of allowed values is enforced here, and an unset
                // state reads as "".
                if (string.IsNullOrEmpty(_Estado))
                {
                    _Estado = "";
                }
                return _Estado;
            }
            set
            {
                _Estado = value;
                OnPropertyChanged("Estado");
            }
        }

        public string FechaProgramada
        {
            get
            {
                // The schedule date and hour range are plain strings with no parsing or
                // validation, so any format the caller assigns is shown as is.
                if (string.IsNullOrEmpty(_FechaProgramada))
                {
                    _FechaProgramada = "";
                }
                return _FechaProgramada;
            }
            set
            {
                _FechaProgramada = value;
                OnPropertyChanged("FechaProgramada");
            }
        }
        public string RangoHoraProgramada
        {
            get
            {
                if (string.IsNullOrEmpty(_RangoHoraProgramada))
                {
                    _RangoHoraProgramada = "";
                }
                return _RangoHoraProgramada;
            }
            set
            {
                _RangoHoraProgramada = value;
                OnPropertyChanged("RangoHoraProgramada");
            }
        }
        public string DescripcionOrigen
        {
            get
            {
                if (string.IsNullOrEmpty(_DescripcionOrigen))
                {
                    _DescripcionOrigen = "";
                }
                return _DescripcionOrigen;
            }
            set
            {
                _DescripcionOrigen = value;
                OnPropertyChanged("DescripcionOrigen");
            }
        }
        public string DescripcionLlegada
        {
            get
            {
                if (string.IsNullOrEmpty(_DescripcionLlegada))
                {
                    _DescripcionLlegada = "";
                }
                return _DescripcionLlegada;
            }
            set
            {
                _DescripcionLlegada = value;
                OnPropertyChanged("DescripcionLlegada");
            }
        }
        public string CostoEfectivoMoneda
        {
            get
            {
                if (string.IsNullOrEmpty(_CostoEfectivoMoneda))
                {
                    // Unlike CostoMoneda, this cost text falls back to "", so an unset cash cost
                    // shows nothing instead of a zero amount.
                    _CostoEfectivoMoneda = "";
                }
                return _CostoEfectivoMoneda;
            }
            set
            {
                _CostoEfectivoMoneda = value;
                OnPropertyChanged("CostoEfectivoMoneda");
            }
        }
    }
}
