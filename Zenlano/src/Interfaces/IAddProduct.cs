/*
 * Product callbacks: add or view an ESE_Articulo, and report an updated added quantity.
 */
using Zenlano.Model;

namespace Zenlano.Interfaces
{
    public interface IAddProduct
    {
        void AddProduct(ESE_Articulo articulo);

        void VerProducto(ESE_Articulo articulo);

        void ActualizaCantidadAgregada(int cantidad);
    }
}
