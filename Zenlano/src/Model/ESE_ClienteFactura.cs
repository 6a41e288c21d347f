/*
 * Collects customer and billing details for an invoice. Most strings default to the empty string
 * rather than null.
 */
namespace Zenlano.Model
{
        public class ESE_ClienteFactura
        {
            public int IdClienteactura { get; set; }
            public int IdCliente { get; set; }
            public string NombreEmpresa { get; set; } = "";
            public string Nombre { get; set; }
            public string Nota { get; set; } = "";
            public string Ruc { get; set; } = "";
            public string Direccion { get; set; }
            public string CalleNumero { get; set; } = "";
            public string PisoPuerta { get; set; } = "";
            public string CodigoPostal { get; set; } = "";
            public string Ciudad { get; set; } = "";
            public string Provincia { get; set; } = "";
            public string Email { get; set; } = "";
            public string Telefono { get; set; } = "";
            /// <summary>
            /// Read from App.User once, when the object is constructed, so App.User must be set
            /// before any instance is created. A later change of user does not update existing
            /// instances.
            /// </summary>
            public string usuario { get; set; } = App.User.CodUsuario;
            public string nom_cliente { get; set; } = "";
            public string nro_doc { get; set; }
            /// <summary>
            /// Differs from nro_doc only in case. The two are separate properties and each is set
            /// on its own, as are tipo_doc/TipoDoc and id_cliente/Id_cliente.
            /// </summary>
            public string Nro_doc { get; set; }    
            public string Referencia { get; set; }
            public string tipo_doc { get; set; }
            public string TipoDoc { get; set; }    
            public string nom_clte { get; set; }
            public string id_cliente { get; set; }
            public string Id_cliente { get; set; }
            /// <summary>
            /// Defaults to the text "0".
            /// </summary>
            public string tipo_usuario { get; set; } = "0";
            public string correo { get; set; }
        }
}
