/*
 * Plain tariff quote with no logic or events: integer cost, double distance, several type and
 * currency ids, and text for date, hour range, message and currency.
 */
namespace Zenlano.Model.Delivery
{
    public class Tarifario
    {
        public int CostoTarifa { get; set; }
        public double DistanciaKm { get; set; }
        public string FechaProgramada { get; set; }
        public int IdClasificacionTarifa { get; set; }
        public int IdTipoMoneda { get; set; }
        public int IdTipoTarifa { get; set; }
        public int IdTipoVehiculo { get; set; }
        public string Mensaje { get; set; }
        public string MonedaCosto { get; set; }
        public string RangoHoras { get; set; }
        public string SimboloMoneda { get; set; }
    }
}
