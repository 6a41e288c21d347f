/*
 * Holds the app's shared runtime state as static members of AppConfig, so every screen that reads
 * or writes them sees the same values. This covers catalog lists, the current user, order and
 * detail, service keys, and the progress of a delivery being built: addresses, references and
 * flags. Members with initializers start with usable defaults (empty strings, false flags, fresh
 * objects); the rest stay null until assigned. Catalogo turns a TipoCatalogo value into that
 * catalog's lowercase text key.
 */
using Zenlano.Model.Culqi;
using Zenlano.Model.Delivery;
using Zenlano.ViewModel.Delivery.ContentPages;
using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace Zenlano.Configuration
{
    public class AppConfig
    {
        /// <summary>
        /// The catalog lists start null, so code that reads them must run after they are filled or
        /// must check for null.
        /// </summary>
        public static List<Catalogo> listMoneda { get; set; }
        public static List<Catalogo> listDocumento { get; set; }
        public static List<Catalogo> listPago { get; set; }
        public static List<Catalogo> listEstado { get; set; }
        public static List<Catalogo> listTarifa { get; set; }
        public static List<Catalogo> listVehiculo { get; set; }
        public static List<Horario> listFecha { get; set; }
        public static List<Horario> listHora { get; set; }

        /// <summary>
        /// User, pedido and detalle have no initializer, so they are null until assigned.
        /// </summary>
        public static Usuario User { get; set; }
        public static Pedido pedido { get; set; }
        public static Detalle detalle { get; set; }
       

        /// <summary>
        /// These are mutable static fields, not constants, so any code can overwrite them at run
        /// time; each platform keeps a current and a previous version string.
        /// </summary>
        public static string CodSistema = "AP058";
        public static string VersionAppANDROID = "1.4";
        public static string VersionAppANDROIDOld = "1.3";
        public static string VersionAppIOS = "1.1";
        public static string VersionAppIOSOld = "1.0";

        public static string ApiGeocoding = "YOUR_GOOGLE_GEOCODING_API_KEY";
        public static string ApiDistance = "YOUR_GOOGLE_DISTANCE_API_KEY";
        public static string public_key = "YOUR_CULQI_PUBLIC_KEY";
        public static string secret_key = "YOUR_CULQI_SECRET_KEY";

        public static string title { get; set; }
        /// <summary>
        /// Starts with a comma and a space, so "Calle 1" + Pais gives "Calle 1, Peru".
        /// </summary>
        public static string Pais = ", Peru";

        public static int Operation = 1;

        public static bool listo = false;

        /// <summary>
        /// A switch maps each listed TipoCatalogo to its key; for example, ClasificacionTarifa
        /// gives "clasificaciontarifa". A value with no case keeps the initial empty string.
        /// </summary>
        public static string Catalogo(TipoCatalogo parameter)
        {
            string resultado = "";
            switch (parameter)
            {
                case TipoCatalogo.MotivoPedido:
                    resultado = "motivopedido";
                    break;
                case TipoCatalogo.Moneda:
                    resultado = "moneda";
                    break;
                case TipoCatalogo.TipoDocumento:
                    resultado = "tipodoc";
                    break;
                case TipoCatalogo.TipoPago:
                    resultado = "tipopago";
                    break;
                case TipoCatalogo.EstadoPedido:
                    resultado = "estadopedido";
                    break;
                case TipoCatalogo.TipoTarifa:
                    resultado = "tipotarifa";
                    break;
                case TipoCatalogo.TipoVehiculo:
                    resultado = "tipovehiculo";
                    break;
                case TipoCatalogo.ClasificacionTarifa:
                    resultado = "clasificaciontarifa";
                    break;
            }
            return resultado;
        }

        public static Position PosicionMapas = new Position(-12.067554, -77.033580);
        public static string DescripcionServicio { get; set; } = "";
        public static string ReferenciaOrigen { get; set; } = "";
        public static string ReferenciaDestino { get; set; } = "";
        /// <summary>
        /// Both addresses start as new CoffeeShop objects rather than null, so their members can be
        /// read before any address is set.
        /// </summary>
        public static CoffeeShop DireccionOrigen { get; set; } = new CoffeeShop();
        public static CoffeeShop DireccionDestino { get; set; } = new CoffeeShop();
        /// <summary>
        /// These flags start false and change only when other code sets them.
        /// </summary>
        public static bool DireccionOrigenRealizado { get; set; } = false;
        public static bool DireccionDestinoRealizado { get; set; } = false;
        public static bool MetodoaPagoRealizado { get; set; } = false;
        public static bool IndicaCalculaDistancia { get; set; } = false;
        public static bool IndicaGeneraFactura { get; set; } = false;

        public static ESE_PedidoNoti ESE_PedidoNoti { get; set; } = new ESE_PedidoNoti();
        public static ESE_ClienteTarjeta ESE_ClienteTarjeta { get; set; } = new ESE_ClienteTarjeta();


        public static int IdClienteFactura { get; set; } = 0;

        public static bool IsCloseWindowsEcomienda { get; set; } = true;
    }
}
