// Stand-in for the app's backend and the outside APIs (Google maps, Facebook Graph, Firebase, Culqi pages): state, helpers, routes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Zenlano.Server
{
    public static partial class ServidorZenlano
    {
        public static JsonObject Estado { get; private set; }
        static readonly HashSet<string> pagados = new HashSet<string>();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        const string E = "wsrMovilZenlanoExpress.svc/", K = "wsrMovilClienteZenlano.svc/", A = "ZenlanoApi/ZenlanoExpress.svc/", W = "WsTransporte/" + E;

        public static void MarcarPagado(string idcliente) { lock (pagados) pagados.Add(idcliente); }

        public static WebApplication Crear(string url)
        {
            var b = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            b.Logging.ClearProviders();
            var app = b.Build();
            app.Urls.Add(url);
            Estado = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject();
            lock (pagados) pagados.Clear();
            var rutas = new (string, Func<JsonObject, JsonNode>)[] {
                (E + "LoginCliente " + W + "LoginCliente", Login), (A + "SetCliente " + W + "SetCliente", SetCliente),
                (E + "ValidaExisteFacebook", ValidaExisteFacebook), (E + "LoginClienteFacebook", LoginClienteFacebook),
                (E + "GetDataApp", q => Put(C(Estado["App"]), new { Mensaje = "", Status = 1 })), (E + "GetListCatalogo", GetListCatalogo),
                (E + "SetNotificacionMovil", SetNotificacionMovil), (E + "ListMenuApp", q => Lista(Items("Menus").Select(C))),
                (E + "ListCategoriaApp", q => Lista(Items("Categorias").Where(c => I(q, "IdMenu") == 0 || I(c, "IdMenu") == I(q, "IdMenu")).Select(C))),
                (E + "ListEmpresaCategoria", ListEmpresaCategoria), (E + "ListEtiquetasXEmpresa", q => Lista(Items("Etiquetas").Where(t => I(t, "IdEmpresa") == I(q, "IdEmpresa")).Select(C))),
                (E + "ListArticulos", ListArticulos), (E + "ListFechasHorario", ListFechasHorario), (E + "ListHorasHorario", ListHorasHorario),
                (E + "ListDireccionClienteApp", q => Lista(Items("Direcciones").Where(d => I(d, "IdClienteApp") == I(q, "IdClienteApp")).Select(d => Put(C(d), new { UbicacionActual = B(d, "IsSelected") })))),
                (E + "SetCambioUbicacionClienteApp", SetCambioUbicacionClienteApp), (E + "SetUbicacionClienteApp", SetUbicacionClienteApp),
                (E + "GetDatosFactura " + K + "SB_ObtInfoCliente", GetDatosFactura), (E + "SetDatosFactura " + K + "SB_VerificaExistCliente", SetDatosFactura),
                (A + "ListaTarjetaCliente " + E + "ListClienteTarjetaSeleccionada", q => Lista(Items("Tarjetas").Where(t => I(t, "IdCliente") == I(q, "IdCliente")).Select(C))),
                (A + "SetClienteTarjeta", SetClienteTarjeta), (A + "GetDataTarjetaCulqiBD", q => C(Find("Tarjetas", "IdClienteTarjeta", I(q, "IdClienteTarjeta")))),
                (A + "SetPedidoClienteApp", SetPedidoClienteApp), (A + "SetPedido " + E + "SetPedido", SetPedido), (K + "ValidaAsignacionPedido", ValidaAsignacionPedido),
                (E + "ListMisPedidos", ListMisPedidos), (E + "SetCancelarPedido", SetCancelarPedido), (E + "GetSeguimientoPedido", GetSeguimientoPedido),
                (E + "GetTarifaServicio", GetTarifaServicio), (A + "SetCobrarPedido", SetCobrarPedido),
            };
            foreach (var (rs, h) in rutas)
                foreach (var r in rs.Split(' '))
                    app.MapPost("/" + r, async (HttpContext c) =>
                    {
                        JsonObject q = null;
                        try { q = JsonNode.Parse(await new StreamReader(c.Request.Body).ReadToEndAsync()) as JsonObject; } catch (JsonException) { }
                        string res;
                        lock (pagados) res = h(q ?? new JsonObject())?.ToJsonString() ?? "null";
                        return Results.Content(res, "application/json");
                    });
            void Get(string path, Func<HttpContext, IResult> h) => app.MapGet(path, (HttpContext c) => { lock (pagados) return h(c); });
            Get("/maps/api/directions/json", Ruta);
            Get("/maps/api/place/autocomplete/json", Autocompletar);
            Get("/maps/api/place/details/json", c =>
            {
                var l = Items("Lugares").FirstOrDefault(x => S(x, "Id") == Qs(c, "placeid") || S(x, "Id") == Qs(c, "place_id"));
                return R(l == null ? N(new { status = "NOT_FOUND" }) : N(new { status = "OK", result = Lugar(l) }));
            });
            Get("/maps/api/geocode/json", c =>
            {
                var p = LL(Qs(c, "latlng"));
                // Reverse geocoding answers only with the one seeded place nearest the point,
                // however far away it is, rather than the address found at that point.
                var l = p == null ? null : Items("Lugares").OrderBy(x => Km(p[0], p[1], D(x, "Lat"), D(x, "Lng"))).FirstOrDefault();
                if (l == null) return R(N(new { status = "ZERO_RESULTS", results = new object[0] }));
                var r = Lugar(l);
                string dir = S(l, "Direccion"), num = dir.Split(' ').Last();
                if (!num.All(char.IsDigit)) num = "";
                r["address_components"] = N(new[] { Comp(dir.Substring(0, dir.Length - num.Length).Trim(), "route"), Comp(num, "street_number"), Comp(S(l, "Distrito"), "locality"), Comp("Perú", "country") });
                return R(N(new { status = "OK", results = new[] { r } }));
            });
            // All profile fields come back whatever the fields parameter asks for, while the Graph
            // API returns only id and name unless fields lists more. An unknown token gets code
            // 190 with status 400.
            Get("/me", c =>
            {
                var f = Items("Facebook").FirstOrDefault(x => S(x, "token") == Qs(c, "access_token"));
                if (f == null) return Results.Content("{\"error\":{\"message\":\"Invalid OAuth access token.\",\"code\":190}}", "application/json", null, 400);
                string id = S(f, "id");
                return R(N(new { id, email = S(f, "email"), first_name = S(f, "first_name"), last_name = S(f, "last_name"), name = S(f, "first_name") + " " + S(f, "last_name"), picture = new { data = new { is_silhouette = false, url = "https://graph.facebook.example/" + id + "/picture" } } }));
            });
            // The route takes a single path segment, so only top-level nodes of the seeded
            // Firebase object resolve, while the Realtime Database REST API also serves nested
            // paths. A missing node gives null in both.
            Get("/{node}.json", c => R(Estado["Firebase"]?[c.Request.RouteValues["node"]?.ToString() ?? ""]?.DeepClone()));
            foreach (var pre in new[] { "PaymentCheck", "ZenlanoPaymentCheck" })
            {
                Get("/" + pre + "/Pago/VistaPago", c => Pago(c, pre));
                Get("/" + pre + "/Pago/Exito", c => Html("Pago realizado.", 200));
            }
            return app;
        }

        static IResult Pago(HttpContext c, string pre)
        {
            string id = Qs(c, "idcliente");
            bool pagado = pagados.Remove(id);
            var cli = Find("Clientes", "NumRel", int.TryParse(id, out var n) ? n : -1);
            if (!pagado || cli == null) return Html("Pago no procesado: la tarjeta fue rechazada.", 402);
            var t = NuevaTarjeta(n, "4111111111111111", Put(new JsonObject(), new { Titular = S(cli, "Nombres") + " " + S(cli, "ApellidoPaterno"), Mes = 12, Anio = DateTime.Today.Year + 3, Cod = Qs(c, "cod"), Monto = Qs(c, "monto") }));
            return Results.Redirect("/" + pre + "/Pago/Exito?idpedido=" + I(t, "IdClienteTarjeta"));
        }

        /// <summary>
        /// Unlike the Directions API, which follows roads, this returns one route with one leg and
        /// one step along the straight great-circle line. The distance is the haversine length and
        /// the time assumes 25 km/h, so 5 km gives a value of 5000 m and 720 s, shown as "12 mins".
        /// </summary>
        static IResult Ruta(HttpContext c)
        {
            // Only "lat,lng" pairs are read, so an address or place ID, which the real API
            // accepts, ends in INVALID_REQUEST here.
            double[] o = LL(Qs(c, "origin")), d = LL(Qs(c, "destination"));
            if (o == null || d == null) return R(N(new { status = "INVALID_REQUEST", routes = new object[0] }));
            double km = Km(o[0], o[1], d[0], d[1]);
            int m = (int)Math.Round(km * 1000), seg = (int)Math.Round(km / 25 * 3600);
            // The line is nine evenly spaced points from origin to destination, encoded with the
            // standard polyline algorithm, instead of the road geometry the service sends.
            string poly = Poly(Enumerable.Range(0, 9).Select(i => (o[0] + (d[0] - o[0]) * i / 8, o[1] + (d[1] - o[1]) * i / 8)));
            var dist = new { text = km.ToString("0.0", Inv) + " km", value = m };
            var dur = new { text = Math.Max(1, seg / 60) + " mins", value = seg };
            object a = new { lat = o[0], lng = o[1] }, z = new { lat = d[0], lng = d[1] };
            var paso = new { start_location = a, end_location = z, polyline = new { points = poly } };
            return R(N(new { status = "OK", routes = new[] { new { legs = new[] { new { distance = dist, duration = dur, start_location = a, end_location = z, steps = new[] { paso } } }, overview_polyline = new { points = poly } } } }));
        }

        /// <summary>
        /// Predictions come from a case- and accent-insensitive substring search over the seeded
        /// places' name and address, unranked and without location bias, unlike the Places
        /// autocomplete service.
        /// </summary>
        static IResult Autocompletar(HttpContext c)
        {
            string q = Qs(c, "input").Trim();
            var ps = Items("Lugares").Where(l => q != "" && Inv.CompareInfo.IndexOf(S(l, "Nombre") + " " + S(l, "Direccion"), q, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0)
                .Select(l => new { description = S(l, "Nombre") + ", " + S(l, "Direccion") + ", " + S(l, "Distrito"), place_id = S(l, "Id"), structured_formatting = new { main_text = S(l, "Nombre"), secondary_text = S(l, "Direccion") + ", " + S(l, "Distrito") } }).ToList();
            return R(N(new { status = ps.Count > 0 ? "OK" : "ZERO_RESULTS", predictions = ps }));
        }

        static JsonObject Lugar(JsonObject l) => N(new { place_id = S(l, "Id"), name = S(l, "Nombre"), formatted_address = S(l, "Direccion") + ", " + S(l, "Distrito") + ", Lima, Perú", geometry = new { location = new { lat = D(l, "Lat"), lng = D(l, "Lng") } } }).AsObject();
        static object Comp(string v, string t) => new { long_name = v, short_name = v, types = new[] { t } };
        static IResult Html(string s, int code) => Results.Content("<html><body><h1>" + s + "</h1></body></html>", "text/html", null, code);
        static IResult R(JsonNode n) => Results.Content(n?.ToJsonString() ?? "null", "application/json");
        static string Qs(HttpContext c, string k) => c.Request.Query[k].ToString();

        static JsonNode G(JsonObject o, string k)
        {
            if (o == null) return null;
            if (o.TryGetPropertyValue(k, out var v)) return v;
            return o.FirstOrDefault(p => string.Equals(p.Key, k, StringComparison.OrdinalIgnoreCase)).Value;
        }
        static string S(JsonObject o, string k) { var v = G(o, k); return v == null ? "" : v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString(); }
        static double D(JsonObject o, string k) => double.TryParse(S(o, k), NumberStyles.Float, Inv, out var d) ? d : 0;
        static int I(JsonObject o, string k) => (int)D(o, k);
        static bool B(JsonObject o, string k) => S(o, k) == "true";
        static string First(params string[] v) => v.FirstOrDefault(x => x.Trim() != "") ?? "";
        static JsonObject C(JsonNode n) => n?.DeepClone() as JsonObject;
        static JsonNode N(object a) => JsonSerializer.SerializeToNode(a);
        static JsonArray Lista(IEnumerable<JsonNode> x) => new JsonArray(x.ToArray());
        static JsonArray Arr(string k) => Estado[k] as JsonArray ?? (JsonArray)(Estado[k] = new JsonArray());
        static IEnumerable<JsonObject> Items(string k) => Arr(k).OfType<JsonObject>();
        static JsonObject Find(string k, string id, int v) => Items(k).FirstOrDefault(o => I(o, id) == v);
        static int Next(string k, string id, int min = 1) => Math.Max(min, Items(k).Select(o => I(o, id)).DefaultIfEmpty(0).Max() + 1);
        static JsonNode Tx(bool ok, string msg, int id = 0) => N(new { Status = ok, Mensaje = msg, ParameterId = id });
        static string M(double v) => "S/." + v.ToString("#,0.00", Inv);
        static string Ahora() => DateTime.Now.ToString("yyyy-MM-dd HH:mm", Inv);
        static List<int> Ids(string s) => s.Split(',').Select(x => int.TryParse(x.Trim(), out var n) ? n : 0).Where(n => n > 0).ToList();

        static JsonObject Put(JsonObject o, object a)
        {
            foreach (var p in N(a).AsObject().ToList()) o[p.Key] = p.Value?.DeepClone();
            return o;
        }

        static double[] LL(string s)
        {
            var p = s.Split(',');
            return p.Length == 2 && double.TryParse(p[0], NumberStyles.Float, Inv, out var a) && double.TryParse(p[1], NumberStyles.Float, Inv, out var b) ? new[] { a, b } : null;
        }

        static double Km(double la1, double lo1, double la2, double lo2)
        {
            double r = Math.PI / 180, x = Math.Sin((la2 - la1) * r / 2), y = Math.Sin((lo2 - lo1) * r / 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(x * x + Math.Cos(la1 * r) * Math.Cos(la2 * r) * y * y));
        }

        static string Poly(IEnumerable<(double, double)> pts)
        {
            var sb = new StringBuilder();
            int pa = 0, po = 0;
            void Enc(int v) { v = v < 0 ? ~(v << 1) : v << 1; for (; v >= 0x20; v >>= 5) sb.Append((char)((0x20 | (v & 0x1f)) + 63)); sb.Append((char)(v + 63)); }
            foreach (var (la, lo) in pts)
            {
                int a = (int)Math.Round(la * 1e5), o = (int)Math.Round(lo * 1e5);
                Enc(a - pa); Enc(o - po); pa = a; po = o;
            }
            return sb.ToString();
        }

        static JsonObject NuevaTarjeta(int cliente, string numero, JsonObject datos)
        {
            string n = new string(numero.Where(char.IsDigit).ToArray());
            int id = Next("Tarjetas", "IdClienteTarjeta");
            string marca = new[] { ("^4", "Visa"), ("^(5[1-5]|2[2-7])", "MasterCard"), ("^3[47]", "Amex"), ("^3(0[0-5]|[68])", "Diners"), ("^(6011|65|64[4-9])", "Discover"), ("^35", "JCB") }
                .FirstOrDefault(m => Regex.IsMatch(n, m.Item1)).Item2 ?? "Desconocida";
            var t = Put(datos, new { IdClienteTarjeta = id, IdCliente = cliente, Marca = marca, NumeroTarjeta = n[..6] + new string('*', n.Length - 10) + n[^4..], TokenTarjeta = "crd_zen_" + id });
            t.Remove("CVV");
            Arr("Tarjetas").Add(t);
            return t;
        }
    }
}
