/*
 * Keeps the service hosts and the relative routes of the app's web service operations as public
 * static strings. Each route is built by appending an operation name to a service prefix. Static
 * field initializers run in textual order when the type is first used, so every prefix sits above
 * the routes that use it. If a prefix were moved below its routes, it would still be null there,
 * and null plus a name gives just the name. Routes are joined once, so reassigning a prefix later
 * does not change routes already built.
 */
namespace Zenlano.Configuration
{
    public class RouteServices
    {
        public RouteServices()
        {
        }

        //URLs DE PAGOS CULQI
        public static string UrlPagoCulqiProducto = "https://www.api-host.example/PaymentCheck/Pago/VistaPago";
        public static string UrlPagoCulqiExpress = "https://www.api-host.example/ZenlanoPaymentCheck/Pago/VistaPago";
        //URL ZENLANO PUBLIC
        public static string HostNamePublic = "http://www.services-host.example:6680/";
        /// <summary>
        /// The hosts end with a slash and the relative paths start without one, so joining a host
        /// and a route gives exactly one slash between them.
        /// </summary>
        public static string BaseUrlZenlanoApi = "https://www.api-host.example/";
        //URLs EXTERNAS (Google Maps, Facebook Graph, Firebase)
        public static string UrlGoogleMaps = "https://maps.googleapis.com/maps/api/";
        public static string UrlFacebookGraph = "https://graph.facebook.com/";
        public static string UrlFirebase = "https://zenlano.firebaseio.com/";

        //URLs PROYECTO ZENLANO
        public static string UrlSeguridad = "zenlano/wsrSeguridad.svc/";
        /// <summary>
        /// Same relative path as UrlZenlanoExpress, so routes built on either one resolve to the
        /// same service.
        /// </summary>
        public static string UrlZenlanoFlete = "wsrMovilZenlanoExpress.svc/";
        /// <summary>
        /// This prefix has its own folder segment in front of the service file, unlike the bare
        /// service prefixes around it.
        /// </summary>
        public static string UrlZenlanoApi = "ZenlanoApi/ZenlanoExpress.svc/";
        public static string UrlZenlanoExpress = "wsrMovilZenlanoExpress.svc/";
        public static string UrlClienteZenlano = "wsrMovilClienteZenlano.svc/";


        /// <summary>
        /// Each route here is the express prefix plus the operation name; for example, Login
        /// becomes wsrMovilZenlanoExpress.svc/LoginCliente.
        /// </summary>
        public static string Login = UrlZenlanoExpress + "LoginCliente";
        public static string LoginFacebook = UrlZenlanoExpress + "LoginClienteFacebook";
        public static string ValidaExisteFacebook = UrlZenlanoExpress + "ValidaExisteFacebook";
        public static string GetListCatalogo = UrlZenlanoExpress + "GetListCatalogo";
        public static string ListMenuApp = UrlZenlanoExpress + "ListMenuApp";
        public static string ListCategoriaApp = UrlZenlanoExpress + "ListCategoriaApp";
        public static string SetNotificacionMovil = UrlZenlanoExpress + "SetNotificacionMovil";
        public static string GetDataApp = UrlZenlanoExpress + "GetDataApp";
        public static string GetDatosFactura = UrlZenlanoExpress + "GetDatosFactura";
        public static string SetDatosFactura = UrlZenlanoExpress + "SetDatosFactura";
        public static string ListEmpresaCategoria = UrlZenlanoExpress + "ListEmpresaCategoria";
        public static string ListFechasHorario = UrlZenlanoExpress + "ListFechasHorario";
        public static string ListHorasHorario = UrlZenlanoExpress + "ListHorasHorario";
        public static string GetTarifaServicio = UrlZenlanoExpress + "GetTarifaServicio";
        public static string ListMisPedidos = UrlZenlanoExpress + "ListMisPedidos";
        public static string ListEtiquetasXEmpresa = UrlZenlanoExpress + "ListEtiquetasXEmpresa";
        public static string ListArticulos = UrlZenlanoExpress + "ListArticulos";
        public static string ListGrupoModificadorArticulo = UrlZenlanoExpress + "ListGrupoModificadorArticulo";
        public static string ListClienteTarjetaSeleccionada = UrlZenlanoExpress + "ListClienteTarjetaSeleccionada";

        public static string ListDireccionClienteApp = UrlZenlanoExpress + "ListDireccionClienteApp";
        public static string SetCambioUbicacionClienteApp = UrlZenlanoExpress + "SetCambioUbicacionClienteApp";
        public static string SetUbicacionClienteApp = UrlZenlanoExpress + "SetUbicacionClienteApp";
        public static string GetSeguimientoPedido = UrlZenlanoExpress + "GetSeguimientoPedido";

        /// <summary>
        /// The field name differs from the operation it targets. This route calls SB_ObtInfoCliente
        /// on the client service, and SetDatosFacturacionCliente calls SB_VerificaExistCliente.
        /// </summary>
        public static string GetDatosFacturacionCliente = UrlClienteZenlano + "SB_ObtInfoCliente";

        public static string SetDatosFacturacionCliente = UrlClienteZenlano + "SB_VerificaExistCliente";

        public static string ValidaAsignacionPedido = UrlClienteZenlano + "ValidaAsignacionPedido";

        public static string SetCancelarPedido = UrlZenlanoExpress + "SetCancelarPedido";

        /// <summary>
        /// Card, client and order writes go through the API prefix; pair these with
        /// BaseUrlZenlanoApi rather than HostNamePublic.
        /// </summary>
        public static string ListaTarjetaCliente = UrlZenlanoApi + "ListaTarjetaCliente";

        public static string SetCliente = UrlZenlanoApi + "SetCliente";

        public static string SetClienteTarjeta = UrlZenlanoApi + "SetClienteTarjeta";

        public static string SetCobrarPedido = UrlZenlanoApi + "SetCobrarPedido";

        public static string SetPedido = UrlZenlanoApi + "SetPedido";

        public static string SetPedidoClienteApp = UrlZenlanoApi + "SetPedidoClienteApp";

        public static string GetDataTarjetaCulqiBD = UrlZenlanoApi + "GetDataTarjetaCulqiBD";

        /// <summary>
        /// Unlike the other routes, this one is the absolute base for the Culqi v2 API and is not
        /// built from any prefix in this class.
        /// </summary>
        public static string url_api_base = "https://api.culqi.com/v2";
        /// <summary>
        /// These short names repeat operations above: Maestro, HorFecha and HorHora equal
        /// GetListCatalogo, ListFechasHorario and ListHorasHorario. Pedido uses the express prefix,
        /// while SetPedido uses the API prefix.
        /// </summary>
        public static string Maestro= UrlZenlanoExpress + "GetListCatalogo";
        public static string Pedido= UrlZenlanoExpress + "SetPedido";
        public static string HorFecha = UrlZenlanoExpress + "ListFechasHorario";
        public static string HorHora = UrlZenlanoExpress + "ListHorasHorario";
    }
}
