/*
 * Carries the data for cancelling an order: the order id as text, a Motivo, a message, a parameter
 * id and a status flag.
 */
namespace Zenlano.Model
{
    public class ESE_CancelarPedido
    {
        public string IdPedido { get; set; }
        public string Motivo { get; set; }
        public string Mensaje { get; set; }
        public int ParameterId { get; set; }
        public bool Status { get; set; }
    }
}
