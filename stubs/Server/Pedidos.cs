// Stand-in for the app's backend: companies, articles, schedules, product and courier orders, drivers, tracking and tariffs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Zenlano.Server
{
    public static partial class ServidorZenlano
    {
        static readonly string[] Dias = { "Domingo", "Lunes", "Martes", "Miércoles", "Jueves", "Viernes", "Sábado" },
            Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        static JsonNode ListEmpresaCategoria(JsonObject q)
        {
            return Lista(Items("Empresas").Where(e => I(q, "IdCategoria") == 0 || I(e, "IdCategoria") == I(q, "IdCategoria")).Select(e => Put(C(e), new { Moneda = "S/.", IdSucursales = I(e, "IdEmpresa") + "" })));
        }

        static JsonNode ListArticulos(JsonObject q)
        {
            int emp = I(q, "IdEmpresa");
            if (emp == 0) int.TryParse(S(q, "IdEmpresaSucursalText"), out emp);
            var tags = Ids(S(q, "IdEtiquetaText"));
            return Lista(Items("Articulos").Where(a => I(a, "IdEmpresa") == emp && (tags.Count == 0 || tags.Contains(I(a, "IdEtiqueta")))).Select(a => Articulo(a)));
        }

        static JsonObject Articulo(JsonObject a)
        {
            var r = Put(new JsonObject(), new { Moneda = "S/.", Precio = D(a, "Precio") });
            foreach (var p in a) r[p.Key] = p.Value?.DeepClone();
            int e = I(a, "IdEmpresa"), t = I(a, "IdEtiqueta");
            return Put(r, new { PrecioMoneda = M(D(a, "Precio")), Etiqueta = S(Find("Etiquetas", "IdEtiqueta", t), "Etiqueta"), IdEmpresaSucursal = e });
        }

        static IEnumerable<DateTime> Fechas() => Enumerable.Range(1, I(Estado["Horario"] as JsonObject, "Dias")).Select(i => DateTime.Today.AddDays(i));

        static JsonNode ListFechasHorario(JsonObject q) =>
            Lista(Fechas().Select(d => N(new { IdTipoTarifa = I(q, "IdTipoTarifa"), FechaHoriario = d.ToString("yyyy-MM-dd", Inv), NombreFecha = Dias[(int)d.DayOfWeek] + " " + d.Day + " de " + Meses[d.Month - 1] })));

        static JsonNode ListHorasHorario(JsonObject q)
        {
            string f = S(q, "FechaHoriario");
            bool ok = Fechas().Any(d => d.ToString("yyyy-MM-dd", Inv) == f);
            return Lista((ok ? (JsonArray)Estado["Horario"]["Horas"] : new JsonArray()).Select(h => N(new { IdTipoTarifa = I(q, "IdTipoTarifa"), FechaHoriario = f, RangoHoras = h.GetValue<string>(), HoraHoriario = h.GetValue<string>().Split(' ')[0] })));
        }

        static string ValidaPago(int cli, int tp, int tarjeta, double paga, double total) =>
            Find("Clientes", "NumRel", cli) == null ? "Cliente no registrado." :
            tp != 1 && tp != 2 ? "Seleccione tipo de pago." :
            tp == 2 && paga < total ? "El monto con el que usted pagará es menor al costo total." :
            tp == 1 && I(Find("Tarjetas", "IdClienteTarjeta", tarjeta), "IdCliente") != cli ? "Ingrese o seleccione una tarjeta de crédito." : "";

        static JsonObject Cat(string op, int id) => (Estado["Catalogos"][op] as JsonArray).OfType<JsonObject>().FirstOrDefault(c => S(c, "IdCatalogo") == id + "");

        static void CambiaEstado(JsonObject p, int id, string motivo = "")
        {
            string e = S(Cat("estadopedido", id), "Descripcion");
            Put(p, new { IdEstado = id, Estado = e });
            var l = p["ESE_EstadoPedido"] as JsonArray ?? (JsonArray)(p["ESE_EstadoPedido"] = new JsonArray());
            foreach (var x in l.OfType<JsonObject>()) x["IsTracking"] = false;
            l.Add(N(new { Id = id, IdPedido = I(p, "IdPedido"), Estado = e, Fecha = Ahora(), IsTracking = true, Motivo = motivo }));
        }

        static JsonObject Registra(JsonObject p, double total)
        {
            var t = I(p, "IdTipoPago") == 1 ? Find("Tarjetas", "IdClienteTarjeta", I(p, "IdClienteTarjeta")) : null;
            Put(p, new { TipoPago = S(Cat("tipopago", I(p, "IdTipoPago")), "Descripcion"), MarcaTarjeta = S(t, "Marca"), NumeroTarjeta = S(t, "NumeroTarjeta"),
                PrecioTotal = total, PrecioTotalMoneda = M(total), MonedaMontoEfectivo = M(D(p, "MontoEfectivo")), VueltoMoneda = M(D(p, "Vuelto")), TotalKmText = D(p, "TotalKm").ToString("0.00", Inv) + " km", Conductor = (string)null, Pagado = false, FechaPedido = Ahora() });
            if (S(p, "FechaProgramada").Trim() == "") p["FechaProgramada"] = "Lo más rápido posible";
            CambiaEstado(p, 1);
            Arr("Pedidos").Add(p);
            return p;
        }

        static JsonNode SetPedidoClienteApp(JsonObject q)
        {
            var ps = (G(q, "CollectionNuevoPedido") as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
            if (ps.Count == 0) return new JsonArray(Tx(false, "No hay pedidos para registrar."));
            var errs = ps.Select(n => Find("Empresas", "IdEmpresa", I(n, "IdEmpresa")) == null ? "Comercio no encontrado." : Detalle(S(n, "ArrayListDet"), 0).Count == 0 ? "El pedido no tiene artículos." :
                ValidaPago(I(n, "IdCliente"), I(n, "IdTipoPago"), I(n, "IdClienteTarjeta"), D(n, "ClientePagaCon"), D(n, "PrecioTotalConEnvio"))).ToList();
            if (errs.Any(e => e != "")) return Lista(errs.Select(e => Tx(false, e == "" ? "Pedido no procesado." : e)));
            return Lista(ps.Select(n =>
            {
                int id = Next("Pedidos", "IdPedido");
                var emp = Find("Empresas", "IdEmpresa", I(n, "IdEmpresa"));
                var dir = Find("Direcciones", "IdDireccion", I(n, "IdDireccionCliente")) ?? Items("Direcciones").FirstOrDefault(d => I(d, "IdClienteApp") == I(n, "IdCliente") && B(d, "IsSelected"));
                bool rapido = B(n, "LoMasRapidoPosible") || S(n, "FechaEntrega") == "";
                var p = Put(C(n), new { IdPedido = id, NumeroPedido = "P-" + id.ToString("D6"), Tipo = "1", TipoPedido = "Producto", FechaProgramada = rapido ? "Lo más rápido posible" : S(n, "FechaEntrega") + " " + S(n, "HoraEntrega"), RangoHoraProgramada = rapido ? "" : S(n, "HoraEntrega"),
                    DireccionPartida = S(emp, "Nombre"), DescripcionOrigen = S(emp, "Nombre"), LatitudOrigen = D(emp, "Latitud"), LongitudOrigen = D(emp, "Longitud"), DireccionLlegada = S(n, "DireccionCliente"), DescripcionLlegada = S(dir, "EtiquetaDireccion"),
                    LatitudLlegada = D(dir, "Latitud"), LongitudLlegada = D(dir, "Longitud"), DescripcionServicio = S(n, "Descripcion"), PrecioProducto = D(n, "PrecioProducto"), PrecioProductoMoneda = M(D(n, "PrecioProducto")),
                    CostoEnvio = D(n, "PrecioCostoEnvio"), CostoEnvioMoneda = M(D(n, "PrecioCostoEnvio")), Costo = D(n, "PrecioTotalConEnvio"), MontoEfectivo = D(n, "ClientePagaCon") });
                p["ListArticulo"] = Detalle(S(n, "ArrayListDet"), id);
                Registra(p, D(n, "PrecioTotalConEnvio"));
                return Tx(true, "Pedido " + S(p, "NumeroPedido") + " registrado.", id);
            }).ToList());
        }

        static JsonArray Detalle(string s, int pedido)
        {
            var r = new JsonArray();
            foreach (Match m in Regex.Matches(s, "\\{(\\d+),(\\d+),[^\"{}]*\"([^\"]*)\"\\}"))
            {
                var a = Find("Articulos", "IdArticulo", int.Parse(m.Groups[1].Value));
                if (a == null) continue;
                int n = int.Parse(m.Groups[2].Value);
                var sel = Ids(m.Groups[3].Value);
                var art = Articulo(a);
                var gs = (G(art, "ListGrupoModificador") as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(g =>
                {
                    var ds = (g["ListDetalle"] as JsonArray).OfType<JsonObject>().Where(d => sel.Contains(I(d, "IdGrupoModificadorDetalle"))).Select(d => Put(C(d), new { IsSelected = true })).ToArray();
                    var g2 = C(g);
                    g2["ListDetalle"] = new JsonArray(ds);
                    return ds.Length > 0 ? g2 : null;
                }).Where(g => g != null).ToArray();
                art["ListGrupoModificador"] = new JsonArray(gs);
                r.Add(Put(art, new { Cantidad = n, SubTotal = n * D(a, "Precio"), SubTotalMoneda = M(n * D(a, "Precio")), IdPedido = pedido, IdPedidoDetalle = r.Count + 1 }));
            }
            return r;
        }

        static JsonNode SetPedido(JsonObject q)
        {
            double costo = D(q, "Costo");
            string err = S(q, "DireccionPartida").Trim() == "" || S(q, "DireccionLlegada").Trim() == "" ? "Ingrese las direcciones de origen y destino." : costo <= 0 ? "No tiene monto de liquidación." :
                ValidaPago(I(q, "IdCliente"), I(q, "IdTipoPago"), I(q, "IdClienteTarjeta"), D(q, "MontoEfectivo"), costo);
            if (err != "") return Tx(false, err);
            int id = Next("Pedidos", "IdPedido");
            double km = D(q, "TotalKm") > 0 ? D(q, "TotalKm") : Math.Round(Km(D(q, "LatitudOrigen"), D(q, "LongitudOrigen"), D(q, "LatitudLlegada"), D(q, "LongitudLlegada")), 2);
            var p = Put(C(q), new { IdPedido = id, NumeroPedido = "E-" + id.ToString("D6"), Tipo = "2", TipoPedido = "Encomienda", TotalKm = km, ClienteDestino = First(S(q, "ClienteDestino"), S(q, "DescripcionClienteReceptor")),
                TelefonoClienteDestino = First(S(q, "TelefonoClienteDestino"), S(q, "TelefonoClienteReceptor")), CostoEnvio = costo, CostoEnvioMoneda = M(costo), ListArticulo = new object[0] });
            Registra(p, costo);
            var c = Items("Conductores").FirstOrDefault(x => I(x, "IdPedido") == 0);
            if (c != null)
            {
                c["IdPedido"] = id;
                Put(p, c);
                CambiaEstado(p, 3);
            }
            return Tx(true, "Pedido " + S(p, "NumeroPedido") + " registrado.", id);
        }

        static JsonNode ValidaAsignacionPedido(JsonObject q)
        {
            var p = Find("Pedidos", "IdPedido", I(q, "IdPedido"));
            return I(p, "IdConductor") == 0 || I(p, "IdEstado") == 9 ? N(new { IsAsignado = false, IdPedido = S(q, "IdPedido") }) :
                N(new { IsAsignado = true, IdPedido = S(q, "IdPedido"), IdConductor = I(p, "IdConductor"), NombreConductor = S(p, "Conductor"), DniConductor = S(p, "DniConductor"), IdPlaca = I(p, "IdPlaca"), NumeroPlaca = S(p, "NumeroPlaca"), Foto = S(p, "FotoConductor"), Interno = "" });
        }

        static JsonNode ListMisPedidos(JsonObject q) =>
            Lista(Items("Pedidos").Where(p => I(p, "IdCliente") == I(q, "IdCliente")).Reverse().Select(p =>
            {
                var r = C(p);
                var f = B(p, "RequiereFactura") ? Items("Facturas").FirstOrDefault(x => I(x, "IdClienteactura") == I(p, "IdClienteFactura")) : null;
                if (f != null) r["DatosFactura"] = C(f);
                var c = Chofer(p);
                if (c != null) Put(r, new { LatitudMoto = D(c, "LatitudMoto"), LongitudMoto = D(c, "LongitudMoto") });
                return r;
            }));

        static JsonNode SetCancelarPedido(JsonObject q)
        {
            var p = Find("Pedidos", "IdPedido", I(q, "IdPedido"));
            int e = I(p, "IdEstado");
            string err = p == null ? "El pedido no existe." : e == 9 ? "Este pedido ya esta anulado." : e != 1 && e != 3 && e != 8 ? "El pedido ya no puede anularse." : S(q, "Motivo").Trim() == "" ? "Tiene que ingresar un motivo." : "";
            if (err == "")
            {
                CambiaEstado(p, 9, S(q, "Motivo"));
                p["MotivoCanceladoAnulado"] = S(q, "Motivo");
                foreach (var c in Items("Conductores").Where(c => I(c, "IdPedido") == I(p, "IdPedido"))) c["IdPedido"] = 0;
            }
            return Put(C(q), new { Status = err == "", Mensaje = err == "" ? "Pedido " + S(p, "NumeroPedido") + " anulado." : err, ParameterId = I(p, "IdPedido") });
        }

        /// <summary>El motorizado que lleva ahora el pedido, con su posición de este momento (ninguno si está anulado).</summary>
        static JsonObject Chofer(JsonObject p) => I(p, "IdEstado") == 9 ? null : Items("Conductores").FirstOrDefault(x => I(x, "IdPedido") == I(p, "IdPedido") && I(p, "IdPedido") > 0);

        static JsonNode GetSeguimientoPedido(JsonObject q)
        {
            var p = Find("Pedidos", "IdPedido", I(q, "IdPedido"));
            var c = Chofer(p);
            var r = Put(new JsonObject(), new { IdPedido = I(q, "IdPedido"), Tipo = First(S(p, "Tipo"), S(q, "Tipo")), ChoferLatitud = D(c, "LatitudMoto"), ChoferLongitud = D(c, "LongitudMoto"), ChoferNombres = S(c, "Conductor"), ChoferFoto = S(c, "FotoConductor"), ChoferPlaca = S(c, "NumeroPlaca") });
            r["EstadoPedido"] = p?["ESE_EstadoPedido"]?.DeepClone() ?? new JsonArray();
            return r;
        }

        static JsonNode GetTarifaServicio(JsonObject q)
        {
            double km = D(q, "DistanciaKm");
            if (km <= 0) return Put(C(q), new { Status = false, Mensaje = "Distancia no válida.", CostoTarifa = 0 });
            var t = Items("Tarifas").FirstOrDefault(x => km <= D(x, "HastaKm")) ?? Items("Tarifas").Last();
            double c = Math.Round(D(t, "Base") + D(t, "PorKm") * km, 2);
            return Put(C(q), new { IdTarifa = I(t, "IdTarifa"), CostoTarifa = c, SimboloMoneda = "S/.", MonedaCosto = M(c), Status = true, Mensaje = "" });
        }

        static JsonNode SetCobrarPedido(JsonObject q)
        {
            var p = Find("Pedidos", "IdPedido", I(q, "IdPedido"));
            string err = p == null ? "El pedido no existe." : I(p, "IdEstado") == 9 ? "El pedido está anulado." : B(p, "Pagado") ? "El pedido ya fue cobrado." : "";
            if (err != "") return Tx(false, err);
            p["Pagado"] = true;
            return Tx(true, "Cobro realizado.", I(p, "IdPedido"));
        }
    }
}
