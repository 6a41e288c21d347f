/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace Zenlano.Assistant.Utils
{
    public class MetodosBD
    {
        public MetodosBD()
        {
        }
    }
}
