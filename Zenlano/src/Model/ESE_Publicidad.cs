/*
 * Plain record of an integer id plus text, image and link strings.
 */
namespace Zenlano.Model
{
    public class ESE_Publicidad
    {
        public int Id { get; set; }
        public string Texto { get; set; }
        public string Imagen { get; set; }
        public string Link { get; set; }
    }
}
