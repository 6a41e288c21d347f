/*
 * A plain schedule record of strings for type, date, hour, name and hour range, plus a tariff type
 * id.
 */
namespace Zenlano.Model.Delivery
{
    public class Horario
    {
        public string Tipo { get; set; }
        public string FechaHoriario { get; set; }
        public string HoraHoriario { get; set; }
        public int IdTipoTarifa { get; set; }
        public string NombreFecha { get; set; }
        public string RangoHoras { get; set; }
    }
}
