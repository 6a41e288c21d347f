/*
 * Status flag, message and an integer id; no logic here.
 */
namespace Zenlano.Model
{
    public class eTransaccion
    {
        public bool Status { get; set; }
        public string Mensaje { get; set; }
        public int ParameterId { get; set; }
    }
}
