/*
 * Holds one catalogue entry: id, description and an Op code, all as text.
 */
namespace Zenlano.Model
{
    public class eMaestroCatalogo
    {
        public string IdCatalogo { get; set; }
        public string Descripcion { get; set; }
        public string Op { get; set; }
    }
}
