/*
 * Pairs a month's display text with its number, both held as strings.
 */
namespace Zenlano.Model
{
    public class ESE_Meses
    {
        public string MesText { get; set; }
        public string MesNumber { get; set; }
    }
}
