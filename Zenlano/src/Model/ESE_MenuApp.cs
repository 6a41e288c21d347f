/*
 * Describes one app menu option with its position and icon.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Zenlano.Model
{
    public class ESE_MenuApp
    {
        public string Abreviatura { get; set; }
        public bool Escritura { get; set; }
        public string Layout { get; set; }
        public int Posicion { get; set; }
        public string Icono { get; set; }

        /// <summary>
        /// Newtonsoft skips both properties when reading or writing JSON, so the page and image
        /// must be set in code after loading.
        /// </summary>
        [JsonIgnore]
        public Page Page { get; set; }
        [JsonIgnore]
        public ImageSource Image { get; set; }
    }
}
