/*
 * Form helpers: checking for blank text, validating an email with DataAnnotations, and generating
 * random uppercase codes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Zenlano.Assistant.Utils
{
    /// <summary>
    /// Validaciones de formularios y el código aleatorio de la pasarela Culqi.
    /// </summary>
    public static class Utils
    {
        private static readonly Random Aleatorio = new Random();

        public static bool IsNullOrEmpty(string valor) => string.IsNullOrWhiteSpace(valor);

        public static bool IsValidEmail(string correo) => new EmailAddressAttribute().IsValid(correo);

        public static string GetLetterTokenCulqi(int longitud)
        {
            const string letras = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            // For example, longitud 4 gives four random letters from A to Z, and 0 gives an empty
            // string.
            return new string(Enumerable.Range(0, longitud).Select(i => letras[Aleatorio.Next(letras.Length)]).ToArray());
        }
    }
}
