/*
 * Pairs a category id with a tag id and its text.
 */
namespace Zenlano.Model
{
    public class ESE_EtiquetaCategoria
    {
        public int IdCategoria { get; set; }
        public int IdEtiquetaCategoria { get; set; }
        public string EtiquetaCategoria { get; set; }

    }
}
