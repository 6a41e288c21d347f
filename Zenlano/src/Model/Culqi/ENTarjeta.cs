/*
 * Holds one card entry: its source object and a selection flag.
 */
namespace Zenlano.Model.Culqi
{
    public class ENTarjeta
    {
        public source source { get; set; }
        public bool IsSelected { get; set; }
    }
}
