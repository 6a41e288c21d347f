/*
 * Describes one option inside a modifier group, with its price, currency and state.
 */
namespace Zenlano.Model
{
    public class ESE_GrupoModificadorDetalle
    {
        public int IdGrupoModificador { get; set; }
        public int IdGrupoModificadorDetalle { get; set; }
        public string Item { get; set; }
        public double Precio { get; set; }
        public int IdMoneda { get; set; }
        public string Moneda { get; set; }
        public int IdEstado { get; set; }
        public string Estado { get; set; }
        /// <summary>
        /// Plain property: changing it raises no notification.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
