/*
 * Plain data holder with identifiers, a double distance and cost, date and hour-range strings, and
 * Status and Mensaje fields; nothing here computes or validates.
 */
namespace Zenlano.Model
{
    public  class ESE_TarifaServicio
    {
        public int IdTipoMoneda { get; set; }
        public string SimboloMoneda { get; set; }
        public string MonedaCosto { get; set; }
        public int IdTipoTarifa { get; set; }
        public int IdTipoVehiculo { get; set; }
        public double DistanciaKm { get; set; }
        public string FechaProgramada { get; set; }
        public string RangoHoras { get; set; }
        public bool Status { get; set; }
        public int IdTarifa { get; set; }
        public int IdClasificacionTarifa { get; set; }
        public double CostoTarifa { get; set; }
        public string Mensaje { get; set; }
    }
}
