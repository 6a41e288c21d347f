/*
 * Describes one category with its image path and the IdMenu it sits under, plus an Op code and
 * parameter id.
 */
namespace Zenlano.Model
{
    public class ESE_Categoria
    {
        public string Op { get; set; }
        public int IdParameter { get; set; }
        public int IdCategoria { get; set; }
        public string Categoria { get; set; }
        public string Nota { get; set; }
        public string RutaImagen { get; set; }
        public int IdMenu { get; set; }
    }
}
