/*
 * Holds a user's account, session and version data with no logic. Most strings start as "", so
 * they are non-null on a new instance, but several, such as DNI, Correo and Version, have no
 * initializer and start null.
 */
namespace Zenlano.Model
{
    public class ESE_Usuario
    {


        #region ORIGINAL

        public int IdUsuario { get; set; }


        public string DNI { get; set; }
        public string Correo { get; set; }
        public string CodUsuario { get; set; } = "";
        public string Clave { get; set; } = "";
        public string Nombres { get; set; } = "";
        public string Telefono { get; set; } = "";
        /// <summary>
        /// Read from Configuration.AppConfig.CodSistema when each instance is constructed, so a
        /// later change to that setting affects only objects created afterwards.
        /// </summary>
        public string CodSistema { get; set; } = Configuration.AppConfig.CodSistema;
        public string Email { get; set; } = "";
        public string SaldoMoneda { get; set; } = "";
        public string Foto { get; set; } = "";
        public string Matricula { get; set; }
        public string NombreFoto { get; set; } = "";
        public string IdTipoEntidad { get; set; } = "";
        public string IdTipoDocumento { get; set; } = "";
        public string NumeroDocumento { get; set; } = "";
        public string ApellidoPaterno { get; set; } = "";
        public string ApellidoMaterno { get; set; } = "";
        public int IdPerfil { get; set; }


        public string Token { get; set; } = "";
        public string Version { get; set; }
        public string UrlApk { get; set; }
        public string UrlIpa { get; set; }
        public string Mensaje { get; set; }
        public int Status { get; set; }
        public string Ruc { get; set; }
        public string Nombre { get; set; } = "";
        public string TokenFacebook { get; set; } = "";
        public string FotoFacebook { get; set; } = "";
        public string Perfil { get; set; }
        public string VersionIos { get; set; }
        public string VersionAndroid { get; set; }
        public int IdPlaca { get; set; }
        public string Placa { get; set; }
        public int IdConductor { get; set; }

        /// <summary>
        /// TiempoAsignado, TiempoNormal and Tiempo start at 30, 60 and 30, so code that creates the
        /// object and leaves them unset gets these values rather than 0.
        /// </summary>
        public int TiempoAsignado { get; set; } = 30;
        public int TiempoNormal { get; set; } = 60;

        public int Tiempo { get; set; } = 30;

        public int NumRel { get; set; }

        /// <summary>
        /// Saldo is a double and SaldoMoneda a separate string defaulting to ""; neither updates
        /// the other.
        /// </summary>
        public double Saldo { get; set; }

        public bool Disponible { get; set; }
        #endregion ORIGINAL
    }
}
