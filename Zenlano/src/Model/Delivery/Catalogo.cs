/*
 * Plain data holder with three string properties and no behavior of its own.
 */
namespace Zenlano.Model.Delivery
{
    public class Catalogo
    {
        public string Op { get; set; }
        public string Descripcion { get; set; }
        public string IdCatalogo { get; set; }
    }
}
