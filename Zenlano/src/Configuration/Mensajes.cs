/*
 * Collects the app's user-facing texts as static strings on Mensajes, so every screen shows the
 * same wording. The texts cover titles, errors, GPS and permission problems, order and payment
 * prompts, and form placeholders. Because the fields are mutable statics, a change made at run
 * time reaches every later reader. ErrorException builds the one text that varies: a connection
 * message when given no code, and otherwise a retry message that quotes the code.
 */
namespace Zenlano.Configuration
{
    public class Mensajes
    {
        public static string AppTitle = "ZENLANO";
        public static string AppTitleAdvertencia = "ADVERTENCIA";
        public static string msjError = "Sucedio un error";

        public static string CerrarApp = "¿Seguro que desea cerrar sesion?";
        public static string msjNuevaVersion = "Nueva versión disponible.";
        public static string PermisoDenegadoUbicacion = "Usted no ha dado acceso a la ubicacion.";
        public static string CantidadMinimaArticulo = "Tiene que ingresar mas de 5 caracteres.";
        public static string DistanciaNoCalculada = "No se pudo calcular la distancia, porfavor vuelva a intentarlo.";
        /// <summary>
        /// The \n breaks put the three missing inputs on separate lines, each starting with an
        /// asterisk.
        /// </summary>
        public static string NoTieneMontoLiquidacion = "Ingrese:\n * Dirección Origen. \n * Dirección Destino. \n * Hora de Recogida.";
        public static string NoSeCargoLaRuta = "No se cargo la ruta de entrega.";
        public static string NoHaIngresasoDirecciones = "Tiene que ingresar Direccion de Origen y destino.";
        public static string ModuloEnConstruccion = "El módulo se esta construyendo.";
        public static string IngresarUbicacion = "Ingrese su ubicacion.";
        public static string NoSoportaGPS = "GPS no soportado.";
        public static string NoHabilitadoGPS = "GPS no habilitado.";
        public static string NoPermisoGPS = "Tiene que conceder el permiso GPS, para poder acceder a su ubicación.";
        public static string ErrorGPSNoConocido = "Error al obtener la úbicación, desactive y active su GPS.";
        
        /// <summary>
        /// Both strings end with a space, so "Seleccione minimo " + 2 reads "Seleccione minimo 2".
        /// </summary>
        public static string SeleccioneMinimoItem = "Seleccione minimo ";
        public static string SeleccioneMaximoItem = "Seleccione maximo ";

        public static string PedidoSeRealizara2Motos = "El pedido lo realizaran los motorizados";
        public static string NohayProductosAgregados = "No tiene articulos agregados.";
        public static string FacebookNoRegistrado = "Este Facebook no esta registrado.";

        public static string PagoNoProcesadoTitle = "PAGO NO PROCESADO";
        public static string PagoNoProcesadoMessage = "Verifique si tiene saldo, o sus datos estan correctos.";
        
        public static string CancelarPedido = "¿Seguro que desea anular este pedido?";


        public static string repeat = "Intente nuevamente";
        public static string Ok = "Operación exitosa";
        public static string galery = "Desde la galeria";
        public static string camare = "Usa la cámara";
        public static string permiss = "No se pudo crear el directorio, ¿ha agregado el permiso?";

        public static string origen = "¿Donde lo recogemos?";
        public static string destino = "¿Donde requieres recibir el pedido?";
        public static string servicio = "¿Que quieres enviar?";
        /// <summary>
        /// This is fixed text shown as a time range; nothing here computes it.
        /// </summary>
        public static string horario = "30 - 50 min";
        public static string telefono = "Tu número de telefono";
        public static string pago = "Selecciona el método de pago";
        public static string cash = "Pagar en Efectivo";
        public static string credit = "Añadir tarjeta de crédito";

        /// <summary>
        /// The file provider string is the package string plus ".fileprovider"; changing one alone
        /// makes them stop matching.
        /// </summary>
        public static string pkg = "com.encomienda.delivery";
        public static string fileprovider = "com.encomienda.delivery.fileprovider";

        public static string reference = "Piso, puerta... (opcional)";
        public static string tarjeta = "Ingrese numero de tarjeta";
        public static string titular = "Ingrese nombre de titular";
        public static string fecha = "Ingrese fecha";
        public static string cvv = "Ingrese CVV";
        public static string precio = "Precio estimado del envío";

        /// <summary>
        /// CodigoError defaults to 0, so callers can omit the code and get the connection message.
        /// </summary>
        public static string ErrorException(int CodigoError = 0)
        {
            string msj = "Sucedio un error";
            if (CodigoError == 0)
            {
                msj = "Verifique su conexion a internet.\n si el error persiste comuníquese con sistemas.";
            }
            else
            {
                // Any nonzero code, including a negative one, lands here. For example, 503 gives
                // "Volver a intentar \n Código : [503]", and the \n becomes a line break.
                msj = "Volver a intentar \n Código : [" + CodigoError.ToString() + "]";
            }
            return msj;
        }
    }
}
