/*
 * Keeps one error code and message in static properties, shared by all callers and replaced by
 * each assignment.
 */
namespace Zenlano.Model.Delivery
{
    public class Parametro
    {
        static int _error;
        static string _mensaje;

        public static int error { get => _error; set => _error = value; }
        public static string mensaje { get => _mensaje; set => _mensaje = value; }
    }
}
