/*
 * Holds a flag for whether an order has a driver assigned, plus the driver and plate data; Interno
 * and Foto start as "", the other strings as null.
 */
namespace Zenlano.Model.Delivery
{
    public class ESE_VerificaAsignado
    {
        public bool IsAsignado { get; set; }
        public int IdConductor { get; set; }
        public string IdPedido { get; set; }
        public string DniConductor { get; set; }
        public string NombreConductor { get; set; }
        public int IdPlaca { get; set; }
        public string NumeroPlaca { get; set; }
        public string Interno { get; set; } = "";
        public string Foto { get; set; } = "";
    }
}
