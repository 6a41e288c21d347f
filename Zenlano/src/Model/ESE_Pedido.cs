/*
 * Carries every field of one order in a single flat object: customer, origin and destination with
 * coordinates, vehicle and driver, pricing, payment, timestamps and invoicing. The status list,
 * invoice data and article list are created lazily on first read, so those getters never return
 * null. Every other property is a plain auto-property, so numbers default to 0, booleans to false
 * and strings to null until assigned. Amounts appear both as a double and as a separate string,
 * and nothing here keeps the two in step.
 */
using System.Collections.Generic;

namespace Zenlano.Model
{
    //PROPIEDADES DEL PEDIDO..
    public class ESE_Pedido
    {
        public string Tipo { get; set; }
        public string Op { get; set; }

        /// <summary>
        /// Numeric IDs sit beside their text (IdEstado with Estado, IdTipoDocCliente with
        /// TipoDocCliente, and so on), and the class links neither, so callers must set both.
        /// </summary>
        public int IdPedido { get; set; }
        public string NumeroPedido { get; set; }
        public int IdEstado { get; set; }
        public string Estado { get; set; }
        public string FechaPedido { get; set; }
        public int IdOst { get; set; }
        public int IdTipoDocCliente { get; set; }
        public string TipoDocCliente { get; set; }
        public string NumeroDoc { get; set; }
        public string DescripcionCliente { get; set; }
        public string TelefonoCliente { get; set; }
        public string CorreoCliente { get; set; }
        public string CodDepartamentoCliente { get; set; }
        public string CodProvinciaCliente { get; set; }
        public string CodDistritoCliente { get; set; }
        public string ReferenciaCliente { get; set; }
        public string DescripcionServicio { get; set; }
        public string DireccionPartida { get; set; }
        /// <summary>
        /// Coordinates are plain doubles; an unset pair reads as 0, 0, which looks the same as a
        /// real position at that point.
        /// </summary>
        public double LatitudOrigen { get; set; }
        public double LongitudOrigen { get; set; }
        public string CodDepartamentoOrigen { get; set; }
        public string CodProvinciaOrigen { get; set; }
        public string CodDistritoOrigen { get; set; }
        public string DireccionLlegada { get; set; }
        public double LatitudLlegada { get; set; }
        public double LongitudLlegada { get; set; }
        public string CodDepartamentoLlegada { get; set; }
        public string CodProvinciaLlegada { get; set; }
        public string CodDistritoLlegada { get; set; }
        /// <summary>
        /// Costo is a double and CostoEfectivoMoneda a separate string; PagoMoto, PrecioProducto,
        /// CostoEnvio and PrecioTotal follow the same pattern, and no code here derives the text
        /// from the number.
        /// </summary>
        public double Costo { get; set; }
        public string CostoEfectivoMoneda { get; set; }

        public int IdMoneda { get; set; }
        public string Moneda { get; set; }
        public int IdTipoPago { get; set; }
        public string TipoPago { get; set; }
        public int IdTarifa { get; set; }
        public double MontoEfectivo { get; set; }
        public double Vuelto { get; set; }

        public int IdTipoVehiculo { get; set; }
        public string TipoVehiculo { get; set; }
        public string NumeroPlaca { get; set; }
        public string DniConductor { get; set; }
        public int IdConductor { get; set; }
        public string Conductor { get; set; }
        public string FotoConductor { get; set; }
        public string TelefonoConductor { get; set; }

        /// <summary>
        /// Timestamps, including FechaPedido and FechaProgramada, are kept as strings, and nothing
        /// here parses or checks their format.
        /// </summary>
        public string FechaInicioOperacion { get; set; }
        public string FechaFinOperacion { get; set; }
        public string FechaLlegadaOrigen { get; set; }
        public string FechaSalidaOrigen { get; set; }
        public string FechaLlegadaDestino { get; set; }
        public string FechaSalidaDestino { get; set; }

        public int IdTipoTarifa { get; set; }
        public string TipoTarifa { get; set; }
        public string FechaProgramada { get; set; }

        /// <summary>
        /// TotalKm and TotalKmText are independent, so updating one leaves the other unchanged.
        /// </summary>
        public double TotalKm { get; set; }
        public string TotalKmText { get; set; }
        public string SimboloMoneda { get; set; }
        public string MonedaMonto { get; set; }



        public string DescripcionOrigen { get; set; }
        public string DescripcionLlegada { get; set; }

        private List<ESE_EstadoPedido> _ESE_EstadoPedido;
        /// <summary>
        /// The getter creates an empty list on first read, and again after null is assigned, so
        /// readers never see null. A serializer reading it emits an empty list rather than null.
        /// </summary>
        public List<ESE_EstadoPedido> ESE_EstadoPedido
        {
            get
            {
                if (_ESE_EstadoPedido == null)
                {
                    _ESE_EstadoPedido = new List<ESE_EstadoPedido>();
                }
                return _ESE_EstadoPedido;
            }
            set
            {
                _ESE_EstadoPedido = value;
            }
        }

        public string NumeroDocReceptor { get; set; }
        public string DescripcionClienteReceptor { get; set; }
        public string TelefonoClienteReceptor { get; set; }
        public int IdTipoDocClienteReceptor { get; set; }
        public string TipoDocClienteReceptor { get; set; }
        public string TipoPedido { get; set; }
        public double PagoMoto { get; set; }
        public string PagoMotoMoneda { get; set; }
        public string PagoMotoMonedaRealizados { get; set; }
        public string MontoBruto { get; set; }
        public string MontoNeto { get; set; }
        public string IdGrupoPadre { get; set; }
        public string RangoHoraProgramada { get; set; }
        /// <summary>
        /// IsGrupo and IdGrupoPadre are separate values; no code here ties one to the other.
        /// </summary>
        public bool IsGrupo { get; set; }
        public string ReferenciaOrigen { get; set; }
        public string ReferenciaDestino { get; set; }
        public int IdCliente { get; set; }
        public string RucEmpresaAsociada { get; set; }
        public string MonedaMontoEfectivo { get; set; }

        public bool RequiereFactura { get; set; }
        public int IdClienteTarjeta { get; set; }

        public double LatitudMoto { get; set; }
        public double LongitudMoto { get; set; }
        public int IdClienteFactura { get; set; }
        public string MarcaTarjeta { get; set; }
        public string NumeroTarjeta { get; set; }
        public bool Pagado { get; set; }
        public bool IsExterno { get; set; }
        public string TextExterno { get; set; }

        public string TipoServicioPedido { get; set; }
        public string Solicitante { get; set; }
        public string ClienteOrigen { get; set; }

        public string TelefonoClienteOrigen { get; set; }
        public string IndicacionOrigen { get; set; }

        public string ClienteDestino { get; set; }
        public string TelefonoClienteDestino { get; set; }
        public string IndicacionDestino { get; set; }

        /// <summary>
        /// IsUrgente and Urgente, like IsExterno and TextExterno, pair a flag with a text kept
        /// separately, so changing the flag does not update the text.
        /// </summary>
        public bool IsUrgente { get; set; }
        public string Urgente { get; set; }

        public int IdRuta { get; set; }
        public string Ruta { get; set; }

        /// <summary>
        /// ConsolidadoParameter (int) and Consolidado (bool) are independent, with no conversion
        /// between them.
        /// </summary>
        public int ConsolidadoParameter { get; set; }
        public bool Consolidado { get; set; }
        /// <summary>
        /// IdsPedidos is a single string; this class neither splits nor validates its contents.
        /// </summary>
        public string IdsPedidos { get; set; }
        public int IdPlaca { get; set; }
        public double PrecioProducto { get; set; }
        public string PrecioProductoMoneda { get; set; }
        public double CostoEnvio { get; set; }
        public double PrecioTotal { get; set; }
        public string PrecioTotalMoneda { get; set; }
        public string CostoEnvioMoneda { get; set; }
        public string VueltoMoneda { get; set; }
        public string MotivoCanceladoAnulado { get; set; }
        public int IdEmpresa { get; set; }


        private ESE_ClienteFactura _DatosFactura;
        /// <summary>
        /// Reading creates an empty ESE_ClienteFactura when the field is null, so callers can set
        /// its members without a null check.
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
            }
        }



        private List<ESE_Articulo> _ListArticulo;
        /// <summary>
        /// Same lazy pattern: never null on read, and replaced by a new empty list after null is
        /// assigned.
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
            }
        }
    }
}
