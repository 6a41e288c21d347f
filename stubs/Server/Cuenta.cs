// Stand-in for the app's backend: clients, sign-in, catalogues, push registrations, addresses, invoice data and cards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Zenlano.Server
{
    public static partial class ServidorZenlano
    {
        static string Correo(JsonObject q) => First(S(q, "CodUsuario"), S(q, "Email")).Trim();
        static JsonObject PorCorreo(string e) => Items("Clientes").FirstOrDefault(c => e != "" && string.Equals(S(c, "CodUsuario"), e, StringComparison.OrdinalIgnoreCase));
        static JsonObject PorFacebook(string t) => Items("Clientes").FirstOrDefault(c => t != "" && S(c, "TokenFacebook") == t);
        static JsonObject Usuario(JsonObject c) { var r = Put(C(c), new { Mensaje = "", Status = 1 }); r.Remove("Clave"); return r; }
        static JsonNode Rechazo(string m) => N(new { Mensaje = m, Status = 0, NumRel = 0 });

        static JsonNode Login(JsonObject q)
        {
            var c = PorCorreo(Correo(q));
            if (c == null) return Rechazo("El usuario no se encuentra registrado.");
            return S(c, "Clave") == S(q, "Clave") ? Usuario(c) : Rechazo("Usuario o contraseña incorrectos.");
        }

        static JsonNode SetCliente(JsonObject q)
        {
            string mail = Correo(q), clave = S(q, "Clave"), fb = S(q, "TokenFacebook");
            if (mail == "" || clave == "") return Tx(false, "Ingrese su correo y contraseña.");
            if (PorCorreo(mail) != null) return Tx(false, "El correo " + mail + " ya se encuentra registrado.");
            if (PorFacebook(fb) != null) return Tx(false, "La cuenta de Facebook ya se encuentra registrada.");
            int id = Next("Clientes", "NumRel");
            var c = Put(C(q), new { NumRel = id, CodUsuario = mail, Email = mail, Clave = clave });
            c.Remove("Mensaje"); c.Remove("Status");
            Arr("Clientes").Add(c);
            return Tx(true, "Registro exitoso, ya puede iniciar sesión.", id);
        }

        static JsonNode ValidaExisteFacebook(JsonObject q)
        {
            var c = PorFacebook(S(q, "TokenFacebook"));
            return c == null ? Rechazo("0") : Put(Usuario(c), new { Mensaje = "1" });
        }

        static JsonNode LoginClienteFacebook(JsonObject q)
        {
            var c = PorFacebook(S(q, "TokenFacebook"));
            return c == null || I(q, "NumRel") != 0 && I(q, "NumRel") != I(c, "NumRel") ? Rechazo("La cuenta de Facebook no se encuentra registrada.") : Usuario(c);
        }

        static JsonNode GetListCatalogo(JsonObject q)
        {
            string op = S(q, "Op").ToLowerInvariant();
            return Lista((G(Estado["Catalogos"] as JsonObject, op) as JsonArray ?? new JsonArray()).Select(x => Put(C(x), new { Op = op })));
        }

        static JsonNode SetNotificacionMovil(JsonObject q)
        {
            int id = Next("Notificaciones", "IdNotificacion");
            Arr("Notificaciones").Add(Put(C(q), new { IdNotificacion = id, FechaCrea = Ahora() }));
            return Tx(true, "Notificación registrada.", id);
        }

        static JsonNode SetCambioUbicacionClienteApp(JsonObject q)
        {
            var d = Find("Direcciones", "IdDireccion", I(q, "IdDireccion"));
            if (d == null || I(q, "IdClienteApp") != 0 && I(q, "IdClienteApp") != I(d, "IdClienteApp")) return Tx(false, "La dirección no se encuentra registrada.");
            foreach (var o in Items("Direcciones").Where(o => I(o, "IdClienteApp") == I(d, "IdClienteApp"))) o["IsSelected"] = o == d;
            return Tx(true, "Dirección de entrega actualizada.", I(d, "IdDireccion"));
        }

        static JsonNode SetUbicacionClienteApp(JsonObject q)
        {
            int cli = I(q, "IdClienteApp");
            if (Find("Clientes", "NumRel", cli) == null) return Tx(false, "Cliente no registrado.");
            if (S(q, "Direccion").Trim() == "" || D(q, "Latitud") == 0 || D(q, "Longitud") == 0) return Tx(false, "Ingrese una dirección válida.");
            int id = Next("Direcciones", "IdDireccion");
            foreach (var o in Items("Direcciones").Where(o => I(o, "IdClienteApp") == cli)) o["IsSelected"] = false;
            Arr("Direcciones").Add(Put(C(q), new { IdDireccion = id, IsSelected = true }));
            return Tx(true, "Dirección registrada.", id);
        }

        static JsonNode GetDatosFactura(JsonObject q)
        {
            string id = First(S(q, "id_cliente"), S(q, "IdCliente"));
            var f = Items("Facturas").FirstOrDefault(x => S(x, "Id_cliente") == id) ?? Items("Facturas").FirstOrDefault(x => S(x, "IdCliente") == id);
            return new JsonArray(f != null ? C(f) : new JsonObject { ["Id_cliente"] = "", ["tipo_doc"] = "" });
        }

        static JsonNode SetDatosFactura(JsonObject q)
        {
            int cli = I(q, "IdCliente");
            string nombre = First(S(q, "nom_clte"), S(q, "nom_cliente"), S(q, "Nombre")), doc = First(S(q, "nro_doc"), S(q, "Nro_doc"));
            if (Find("Clientes", "NumRel", cli) == null || nombre == "" || doc == "") return N(new { Id_cliente = "", IdCliente = cli });
            var old = Items("Facturas").FirstOrDefault(x => I(x, "IdCliente") == cli);
            int id = old != null ? I(old, "IdClienteactura") : Next("Facturas", "IdClienteactura", 501);
            Arr("Facturas").Remove(old);
            var f = Put(C(q), new Dictionary<string, object> { ["IdCliente"] = cli, ["IdClienteactura"] = id, ["Id_cliente"] = id + "", ["id_cliente"] = id + "", ["Nombre"] = nombre, ["nom_clte"] = nombre, ["nom_cliente"] = nombre, ["Nro_doc"] = doc, ["nro_doc"] = doc });
            Arr("Facturas").Add(f);
            return C(f);
        }

        static JsonNode SetClienteTarjeta(JsonObject q)
        {
            int cli = I(q, "IdCliente"), digitos = S(q, "NumeroTarjeta").Count(char.IsDigit);
            if (Find("Clientes", "NumRel", cli) == null) return Tx(false, "Cliente no registrado.");
            if (digitos < 13 || digitos > 19) return Tx(false, "Número de tarjeta no válido.");
            if (I(q, "Mes") < 1 || I(q, "Mes") > 12 || I(q, "Anio") <= 0) return Tx(false, "Fecha de vencimiento no válida.");
            var t = NuevaTarjeta(cli, S(q, "NumeroTarjeta"), C(q));
            t.Remove("Op");
            return Tx(true, "Tarjeta registrada.", I(t, "IdClienteTarjeta"));
        }
    }
}
