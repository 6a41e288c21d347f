/*
 * Describes one tag: its name, image, and the category and company ids it belongs to.
 */
namespace Zenlano.Model
{
    public class ESE_Etiqueta
    {
        public int IdEtiqueta { get; set; }
        public string Etiqueta { get; set; }
        public int IdCategoria { get; set; }
        public int IdEmpresa { get; set; }
        public string Imagen { get; set; }
        
    }
}
