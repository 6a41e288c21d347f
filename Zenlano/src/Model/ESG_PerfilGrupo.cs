/*
 * Profile group with display fields, a position and a list of Xamarin.Forms menus. JsonIgnore
 * keeps Image out of JSON, so it must be set in code.
 */
using System.Collections.Generic;

namespace Zenlano.Model
{
    public class ESG_PerfilGrupo
    {
        public string Abreviatura { get; set; }
        public string Descripcion { get; set; }
        public string Icono { get; set; }
        public int Posicion { get; set; }
        public int idPerfil { get; set; }
        public List<Xamarin.Forms.Menu> Menu { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public Xamarin.Forms.ImageSource Image { get; set; }
    }
}
