/*
 * Event codes with explicit values; UbicacionEntrega is 1.
 */
namespace Zenlano.Assistant.Enum
{
    public enum Event
    {
        UbicacionEntrega = 1
    }
}
