/*
 * Eight catalog kinds valued 0 through 7; reordering the members changes their numeric values.
 */
namespace Zenlano.Configuration
{
    public enum TipoCatalogo
    {
        MotivoPedido,
        Moneda,
        TipoDocumento,
        TipoPago,
        EstadoPedido,
        TipoTarifa,
        TipoVehiculo,
        ClasificacionTarifa

    }
}
