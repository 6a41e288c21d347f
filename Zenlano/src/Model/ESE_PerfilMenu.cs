/*
 * Pairs an image string with a name string; no behavior.
 */
namespace Zenlano.Model
{
    public class ESE_PerfilMenu
    {
        public string Imagen { get; set; }
        public string Nombre { get; set; }
    }
}
