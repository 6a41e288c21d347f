/*
 * Links a company id to one tag, with the tag's text and image.
 */
namespace Zenlano.Model
{
    public class ESE_EtiquetaEmpresa
    {
        public int IdEmpresa { get; set; }
        public int IdEtiqueta { get; set; }
        public string Etiqueta { get; set; }
        public string Imagen { get; set; }
        
    }
}
