/*
 * Plain data bag with no logic: order, driver and plate ids, a token, an integer Costo, an email,
 * a payment type, and the double cash amount and change.
 */
namespace Zenlano.Model.Culqi
{
    public class ENCobrarPedido
    {
        public int IdPedido { get; set; }
        public string NumeroPedido { get; set; }
        public int IdConductor { get; set; }
        public int IdPlaca { get; set; }
        public string Token { get; set; }
        public int Costo { get; set; }
        public string Email { get; set; }
        public int IdTipoPago { get; set; }
        public double MontoEfectivo { get; set; }
        public double Vuelto { get; set; }
    }
}
