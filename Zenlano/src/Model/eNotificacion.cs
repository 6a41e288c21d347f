/*
 * Carries a device notification registration: token, platform, user identifiers, type and message.
 */
using Zenlano.Configuration;

namespace Zenlano.Model
{
    public class eNotificacion
    {
        public int IdNotificacion { get; set; }
        public string Token { get; set; }
        public string Plataforma { get; set; }
        /// <summary>
        /// Both user fields read App.User.NumRel at construction, so App.User must be set before an
        /// instance is created.
        /// </summary>
        public string RucUsuario { get; set; } = App.User.NumRel.ToString();
        public string CodSistema { get; set; } = AppConfig.CodSistema;
        public string CodUsuario { get; set; } = App.User.NumRel.ToString();
        /// <summary>
        /// Defaults to the BDAndFirestore enum value stored as its int.
        /// </summary>
        public int Tipo { get; set; } = (int)TipoNotificacion.BDAndFirestore;
        public string DNI { get; set; } = "";
        public string FechaCrea { get; set; }
        public string Mensaje { get; set; }
    }
}
