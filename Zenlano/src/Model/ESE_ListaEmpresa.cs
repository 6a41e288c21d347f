
/*
 * Carries one shop's list entry as plain settable properties with no logic.
 */
namespace Zenlano.Model
{
    /// <summary>
    /// Flat shop summary for lists, without change notification.
    /// </summary>
    public class ESE_ListaEmpresa
    {
        public int IdEmpresa { get; set; }
        public string NombreEmpresa { get; set; }       
        public string Descripcion { get; set; } 
        public string Moneda { get; set; }
        /// <summary>
        /// The delivery cost has its own currency string, separate from Moneda.
        /// </summary>
        public string MonedaCostoEnvio { get; set; }       
        public double CostoEnvio { get; set; }
        /// <summary>
        /// Rating and time are kept as text; nothing here parses them.
        /// </summary>
        public string CalificacionPorcentaje { get; set; }
        public string Tiempo { get; set; }
        public string Imagen { get; set; }
    }
}
