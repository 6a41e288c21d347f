/*
 * Holds the editable state of one order draft: customer and address ids, item lists, prices with
 * their display text, payment, delivery time and invoice choices. Each amount and its "S/." text
 * sit in separate fields, and only ClientePagaCon and Vuelto derive anything. Setting
 * ClientePagaCon sets Vuelto, which in turn rewrites VueltoMoneda, and each of these setters
 * raises its own change name. String getters swap null or empty values for a default text on read,
 * and list getters create empty lists, so reads never yield null. Plain auto-properties such as
 * IdCliente, NumeroPedido, IdMoneda and TotalKm raise no notification, so bound views miss their
 * changes.
 */
using CynoZa.XamarinForms;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zenlano.Model
{
    /// <summary>
    /// Bindable draft of one order being built in the app; most setters raise OnPropertyChanged so
    /// bound views refresh.
    /// </summary>
    public class ESE_NuevoPedido : QuadatroNotifyPropertyChanged
    {

        #region ORIGINAL

        /// <summary>
        /// Plain auto-properties raise no change notification, so a view bound to them keeps the
        /// old value until something else refreshes it.
        /// </summary>
        public string CantidadPedidosGenerados { get; set; }
        public int IdCliente { get; set; }
        public string CodUsuario { get; set; }



        private int _IdDireccionCliente;
        public int IdDireccionCliente
        {
            get { return _IdDireccionCliente; }
            set
            {
                // Like every setter here, this raises the notification even when the new value
                // equals the old one; there is no equality check.
                _IdDireccionCliente = value;
                OnPropertyChanged("IdDireccionCliente");
            }
        }

        private string _DireccionCliente;
        /// <summary>
        /// The getter never returns null: a null or empty backing value is replaced by "" on first
        /// read, so views can bind without null checks.
        /// </summary>
        public string DireccionCliente
        {
            get
            {
                // The read writes "" back into the field without raising a notification, so a null
                // set earlier reads back as "" from then on.
                if (string.IsNullOrEmpty(_DireccionCliente))
                {
                    _DireccionCliente = "";
                }
                return _DireccionCliente;
            }
            set
            {
                _DireccionCliente = value;
                OnPropertyChanged("DireccionCliente");
            }
        }

        /// <summary>
        /// NumeroPedido is an auto-property, so assigning it after the view is bound does not
        /// refresh the view.
        /// </summary>
        public string NumeroPedido { get; set; }


        private List<ESE_Articulo> _ListArticulo;
        /// <summary>
        /// Reading this creates an empty list on first access, so callers can Add without checking
        /// for null. Adding items raises no change notification; only assigning a new list does.
        /// </summary>
        public List<ESE_Articulo> ListArticulo
        {
            get
            {
                if (_ListArticulo == null)
                {
                    _ListArticulo = new List<ESE_Articulo>();
                }
                return _ListArticulo;
            }
            set
            {
                _ListArticulo = value;
                OnPropertyChanged("ListArticulo");
            }
        }

        private string _PrecioTotalMoneda;
        public string PrecioTotalMoneda
        {
            get
            {
                // Same null-to-"" swap as DireccionCliente; an empty total text shows as blank,
                // not as a zero amount.
                if (string.IsNullOrEmpty(_PrecioTotalMoneda))
                {
                    _PrecioTotalMoneda = "";
                }
                return _PrecioTotalMoneda;
            }
            set
            {
                _PrecioTotalMoneda = value;
                OnPropertyChanged("PrecioTotalMoneda");
            }
        }

        private double _PrecioTotal;
        /// <summary>
        /// PrecioTotal and its text PrecioTotalMoneda are set separately; nothing here keeps them
        /// in step.
        /// </summary>
        public double PrecioTotal
        {
            get { return _PrecioTotal; }
            set
            {
                _PrecioTotal = value;
                OnPropertyChanged("PrecioTotal");
            }
        }

        private string _PrecioTotalConEnvioMoneda;
        public string PrecioTotalConEnvioMoneda
        {
            get
            {
                // Defaults to "", unlike CostoEnvioMoneda and PrecioProductoMoneda, which default
                // to a zero amount, so an unset total shows as blank.
                if (string.IsNullOrEmpty(_PrecioTotalConEnvioMoneda))
                {
                    _PrecioTotalConEnvioMoneda = "";
                }
                return _PrecioTotalConEnvioMoneda;
            }
            set
            {
                _PrecioTotalConEnvioMoneda = value;
                OnPropertyChanged("PrecioTotalConEnvioMoneda");
            }
        }

        private double _PrecioTotalConEnvio;
        /// <summary>
        /// ClientePagaCon reads this value when it is set, so assign the total with shipping before
        /// the amount paid, or the change due is worked out against a stale total. Setting this
        /// alone does not recompute Vuelto.
        /// </summary>
        public double PrecioTotalConEnvio
        {
            get { return _PrecioTotalConEnvio; }
            set
            {
                _PrecioTotalConEnvio = value;
                OnPropertyChanged("PrecioTotalConEnvio");
            }
        }


        private double _PrecioCostoEnvio;
        /// <summary>
        /// Nothing in this class adds this shipping cost to PrecioTotal or PrecioTotalConEnvio;
        /// callers must set the total with shipping themselves.
        /// </summary>
        public double PrecioCostoEnvio
        {
            get { return _PrecioCostoEnvio; }
            set
            {
                _PrecioCostoEnvio = value;
                OnPropertyChanged("PrecioCostoEnvio");
            }
        }

        private string _CostoEnvioMoneda;
        public string CostoEnvioMoneda
        {
            // The default text here is "S/0.00", without the dot used by the other money defaults
            // in this class.
            get
            {
                if (string.IsNullOrEmpty(_CostoEnvioMoneda))
                {
                    _CostoEnvioMoneda = "S/0.00";
                }
                return _CostoEnvioMoneda;
            }
            set
            {
                _CostoEnvioMoneda = value;
                OnPropertyChanged("CostoEnvioMoneda");
            }
        }



        private double _PrecioProducto;
        /// <summary>
        /// The numeric price and PrecioProductoMoneda are independent; setting this does not
        /// reformat the text.
        /// </summary>
        public double PrecioProducto
        {
            get { return _PrecioProducto; }
            set
            {
                _PrecioProducto = value;
                OnPropertyChanged("PrecioProducto");
            }
        }

        private string _PrecioProductoMoneda;
        public string PrecioProductoMoneda
        {
            get
            {
                if (string.IsNullOrEmpty(_PrecioProductoMoneda))
                {
                    // Default text shown before any product price is set.
                    _PrecioProductoMoneda = "S/.0.00";
                }
                return _PrecioProductoMoneda;
            }
            set
            {
                _PrecioProductoMoneda = value;
                OnPropertyChanged("PrecioProductoMoneda");
            }
        }


        private double _PorcentajeComision;
        /// <summary>
        /// No member of this class reads this percentage, so changing it alters no other value
        /// here.
        /// </summary>
        public double PorcentajeComision
        {
            get { return _PorcentajeComision; }
            set
            {
                _PorcentajeComision = value;
                OnPropertyChanged("PorcentajeComision");
            }
        }


        private double _ClientePagaCon;
        /// <summary>
        /// Setting this also sets Vuelto and ClientePagaConMoneda. If the amount is at or below
        /// PrecioTotalConEnvio, the change is 0. Otherwise both values are rounded to 2 decimals
        /// before subtracting. Example: paying 50 on a total of 37.456 gives 50.00 - 37.46 = 12.54.
        /// </summary>
        public double ClientePagaCon
        {
            get { return _ClientePagaCon; }
            set
            {
                // The field is stored first, so the comparison and the text below both use the new
                // amount.
                _ClientePagaCon = value;
                // The comparison uses unrounded values, so paying exactly the total, or zero or a
                // negative amount, gives Vuelto 0. A payment just above the total can still give 0
                // after rounding: 37.457 against 37.456 rounds to 37.46 - 37.46 = 0.
                if (_ClientePagaCon <= PrecioTotalConEnvio)
                {
                    Vuelto = 0;
                }
                else
                {
                    // The outer Round removes binary floating-point residue left by the
                    // subtraction.
                    Vuelto = Math.Round(Math.Round(_ClientePagaCon, 2) - Math.Round(PrecioTotalConEnvio, 2), 2);
                }
                // InvariantCulture keeps the separators fixed whatever the device locale: 1234.5
                // formats as "S/.1,234.50".
                ClientePagaConMoneda = "S/." + _ClientePagaCon.ToString("#,0.00", System.Globalization.CultureInfo.InvariantCulture);
                // Notifications arrive in this order: VueltoMoneda, Vuelto, ClientePagaConMoneda,
                // then ClientePagaCon last, after all derived values are already set.
                OnPropertyChanged("ClientePagaCon");
            }
        }

        private string _ClientePagaConMoneda;
        /// <summary>
        /// Assigning this directly does not touch ClientePagaCon, so the text and the amount can
        /// differ until ClientePagaCon is set again.
        /// </summary>
        public string ClientePagaConMoneda
        {
            get
            {
                if (string.IsNullOrEmpty(_ClientePagaConMoneda))
                {
                    _ClientePagaConMoneda = "S/.0.00";
                }
                return _ClientePagaConMoneda;
            }
            set
            {
                _ClientePagaConMoneda = value;
                OnPropertyChanged("ClientePagaConMoneda");
            }
        }

        /// <summary>
        /// IdMoneda is not used in any formatting; every amount text in this class hard-codes the
        /// "S/" prefix.
        /// </summary>
        public int IdMoneda { get; set; }


        private string _Descripcion;
        public string Descripcion
        {
            get
            {
                if (string.IsNullOrEmpty(_Descripcion))
                {
                    _Descripcion = "";
                }
                return _Descripcion;
            }
            set
            {
                _Descripcion = value;
                OnPropertyChanged("Descripcion");
            }
        }

        public int IdEmpresa { get; set; }
        public string Tiempo { get; set; }

        private string _btnGuartdarPedido;
        /// <summary>
        /// Button caption; nothing in this class updates it when the prices change.
        /// </summary>
        public string btnGuartdarPedido
        {
            get
            {
                if (string.IsNullOrEmpty(_btnGuartdarPedido))
                {
                    // The default caption uses "S/" without the dot and has two spaces before the
                    // amount.
                    _btnGuartdarPedido = "Guardar Pedido  S/0.00";
                }
                return _btnGuartdarPedido;
            }
            set
            {
                _btnGuartdarPedido = value;
                OnPropertyChanged("btnGuartdarPedido");
            }
        }


        private double _Vuelto;
        /// <summary>
        /// Setting this always rewrites VueltoMoneda in the same "S/.#,0.00" format.
        /// </summary>
        public double Vuelto
        {
            get { return _Vuelto; }
            set
            {
                _Vuelto = value;
                // The text is built from the value as given, so a directly assigned negative
                // change such as -3 reads "S/.-3.00"; the ClientePagaCon path never assigns a
                // negative.
                VueltoMoneda = "S/." + value.ToString("#,0.00", System.Globalization.CultureInfo.InvariantCulture);
                OnPropertyChanged("Vuelto");
            }
        }

        private string _VueltoMoneda;
        public string VueltoMoneda
        {
            get
            {
                if (string.IsNullOrEmpty(_VueltoMoneda))
                {
                    _VueltoMoneda = "S/.0.00";
                }
                return _VueltoMoneda;
            }
            set
            {
                _VueltoMoneda = value;
                OnPropertyChanged("VueltoMoneda");
            }
        }

        private string _FechaEntrega;
        /// <summary>
        /// Kept as free text; nothing here parses or checks the date.
        /// </summary>
        public string FechaEntrega
        {
            get
            {
                if (string.IsNullOrEmpty(_FechaEntrega))
                {
                    _FechaEntrega = "";
                }
                return _FechaEntrega;
            }
            set
            {
                _FechaEntrega = value;
                OnPropertyChanged("FechaEntrega");
            }
        }

        private string _HoraEntrega;
        /// <summary>
        /// Free text like FechaEntrega; no time format is checked here.
        /// </summary>
        public string HoraEntrega
        {
            get
            {
                if (string.IsNullOrEmpty(_HoraEntrega))
                {
                    _HoraEntrega = "";
                }
                return _HoraEntrega;
            }
            set
            {
                _HoraEntrega = value;
                OnPropertyChanged("HoraEntrega");
            }
        }

        private string _DiaHoraText;
        /// <summary>
        /// Not built from FechaEntrega and HoraEntrega; setting those leaves this text unchanged.
        /// </summary>
        public string DiaHoraText
        {
            get
            {
                if (string.IsNullOrEmpty(_DiaHoraText))
                {
                    _DiaHoraText = "";
                }
                return _DiaHoraText;
            }
            set
            {
                _DiaHoraText = value;
                OnPropertyChanged("DiaHoraText");
            }
        }

        /// <summary>
        /// TotalKm raises no notification, and PrecioCostoEnvio is not derived from it.
        /// </summary>
        public double TotalKm { get; set; }


        private int _IdTipoPago;
        /// <summary>
        /// IdTipoPago and TipoPago are set separately; changing the id does not update the payment
        /// name.
        /// </summary>
        public int IdTipoPago
        {
            get { return _IdTipoPago; }
            set
            {
                _IdTipoPago = value;
                OnPropertyChanged("IdTipoPago");
            }
        }

        private string _TipoPago;
        /// <summary>
        /// Reads as "" until a payment name is assigned.
        /// </summary>
        public string TipoPago
        {
            get
            {
                if (string.IsNullOrEmpty(_TipoPago))
                {
                    _TipoPago = "";
                }
                return _TipoPago;
            }
            set
            {
                _TipoPago = value;
                OnPropertyChanged("TipoPago");
            }
        }

        private bool _RequiereFactura;
        /// <summary>
        /// Turning this off does not reset IdClienteFactura, so a previous invoice customer id
        /// stays stored.
        /// </summary>
        public bool RequiereFactura
        {
            get { return _RequiereFactura; }
            set
            {
                _RequiereFactura = value;
                OnPropertyChanged("RequiereFactura");
            }
        }

        private int _IdClienteFactura;
        /// <summary>
        /// Defaults to 0 when never set; nothing here checks it against RequiereFactura.
        /// </summary>
        public int IdClienteFactura
        {
            get { return _IdClienteFactura; }
            set
            {
                _IdClienteFactura = value;
                OnPropertyChanged("IdClienteFactura");
            }
        }

        private int _IdClienteTarjeta;
        /// <summary>
        /// Independent of IdTipoPago; selecting another payment type leaves this card id unchanged.
        /// </summary>
        public int IdClienteTarjeta
        {
            get { return _IdClienteTarjeta; }
            set
            {
                _IdClienteTarjeta = value;
                OnPropertyChanged("IdClienteTarjeta");
            }
        }


        private string _ArrayListDet;
        /// <summary>
        /// Never null; reads as "" when unset.
        /// </summary>
        public string ArrayListDet
        {
            get
            {
                if (string.IsNullOrEmpty(_ArrayListDet))
                {
                    _ArrayListDet = "";
                }
                return _ArrayListDet;
            }
            set
            {
                _ArrayListDet = value;
                OnPropertyChanged("ArrayListDet");
            }
        }


        private List<string> _ListArrayDet;
        /// <summary>
        /// Lazily created like ListArticulo; changes to its contents raise no notification.
        /// </summary>
        public List<string> ListArrayDet
        {
            get
            {
                if (_ListArrayDet == null)
                {
                    _ListArrayDet = new List<string>();
                }
                return _ListArrayDet;
            }
            set
            {
                _ListArrayDet = value;
                OnPropertyChanged("ListArrayDet");
            }
        }


        private bool _LoMasRapidoPosible;
        /// <summary>
        /// Setting this leaves FechaEntrega and HoraEntrega unchanged; both stay stored alongside
        /// the flag.
        /// </summary>
        public bool LoMasRapidoPosible
        {
            get { return _LoMasRapidoPosible; }
            set
            {
                _LoMasRapidoPosible = value;
                OnPropertyChanged("LoMasRapidoPosible");
            }
        }


        #endregion ORIGINAL
    }
}
