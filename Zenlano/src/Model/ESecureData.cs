/*
 * Holds user credential and relation values, defaulting to empty strings and NumRel "0".
 */
namespace Zenlano.Model
{
    public class ESecureData
    {
        public string TokenFacebook { get; set; } = "";
        public string Clave { get; set; } = "";
        public string CodUsuario { get; set; } = "";
        public string NumRel { get; set; } = "0";
    }
}
