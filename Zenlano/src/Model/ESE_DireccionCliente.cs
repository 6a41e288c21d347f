/*
 * Holds one saved customer address as plain settable properties, with the owning customer and user
 * codes alongside; nothing here checks or converts any value.
 */
using CynoZa.XamarinForms;

namespace Zenlano.Model
{
    /// <summary>
    /// Saved delivery address with its map coordinates.
    /// </summary>
    public class ESE_DireccionCliente
    {
        public bool IsSelected { get; set; }
        public int IdDireccion { get; set; }
        public string Direccion { get; set; }
        /// <summary>
        /// Latitude and longitude are plain doubles with no range check, so any value is stored as
        /// given.
        /// </summary>
        public double Latitud { get; set; }
        public double Longitud { get; set; }
        public string DptoOficinaPiso { get; set; }
        public string NombreNegocioEdificio { get; set; }
        public string NotaEntrega { get; set; }
        public string EtiquetaDireccion { get; set; }
        public bool UbicacionActual { get; set; }
        public int IdClienteApp { get; set; }
        public string CodUsuario { get; set; }

    }
}
