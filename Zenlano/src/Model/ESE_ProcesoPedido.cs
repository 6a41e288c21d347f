/*
 * Empty class with no members; instances carry no data.
 */
namespace Zenlano.Model
{
    public class ESE_ProcesoPedido
    {
    }
}
