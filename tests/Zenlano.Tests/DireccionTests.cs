/*
 * End-to-end tests for choosing and saving delivery addresses from Home. Each test starts from
 * AbrirDirecciones, which clears the fake GPS position and the app's origin address, then logs in
 * and opens the address popup from Home's title area. From there the tests pick a saved address,
 * save the GPS position or a searched place through the map popup, or hit the errors for no GPS
 * and no label. Results are checked against Home's title, App.DireccionOrigen and the fake
 * server's "Direcciones" list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Vista = Xamarin.Forms.View;
using Xunit;
using Zenlano.Host;
using Zenlano.Model;
using Zenlano.Server;
using Zenlano.View.MenuPrincipal.ContentPages;
using Zenlano.View.MenuPrincipal.PopupPages;
using Zenlano.ViewModel.MenuPrincipal.ContentPages;
using Zenlano.ViewModel.MenuPrincipal.PopupPages;

namespace Zenlano.Tests
{
    public class DireccionTests
    {
        /// <summary>
        /// Returns the first element of type T under raiz that matches condicion, any T when it is
        /// null, or null when there is none.
        /// </summary>
        private static T Buscar<T>(Element raiz, Func<T, bool> condicion = null) where T : Element =>
            Entorno.Todos<T>(raiz).FirstOrDefault(condicion ?? (x => true));

        /// <summary>Entra como Ana y abre la lista de direcciones desde el título de Home.</summary>
        private static async Task<(CP_Home, PP_Ubicacion)> AbrirDirecciones()
        {
            // Clearing both the current and the last known position makes the app start with no
            // GPS fix, which the error test depends on.
            Geolocation.Posicion = Geolocation.UltimaConocida = null;
            App.DireccionOrigen = new ESE_DireccionCliente();
            await Entorno.IniciarSesion();
            var home = await Entorno.Pagina<CP_Home>();
            return (home, await AbrirLista(home));
        }

        private static async Task<PP_Ubicacion> AbrirLista(CP_Home home)
        {
            // The tappable area is the parent of the "ShakeBox" layout in Home's title.
            await Anfitrion.EnUI(() => Entorno.Tocar((Vista)home.FindByName<StackLayout>("ShakeBox").Parent));
            var popup = await Entorno.Pagina<PP_Ubicacion>();
            // Waits for more than one address, because the saved-address test taps row 1.
            await Anfitrion.Esperar(() => Lista(popup).Count > 1, "direcciones");
            return popup;
        }

        private static System.Collections.Generic.IList<ESE_DireccionCliente> Lista(PP_Ubicacion p) => ((VM_Ubicacion)p.BindingContext).CollectionESE_DireccionCliente;

        private static string Titulo(CP_Home home) => ((VM_Home)home.BindingContext).DireccionCliente.EtiquetaDireccion;

        private static Task Listo(PP_MapaGPS mapa, string etiqueta) => Anfitrion.EnUI(() =>
        {
            // The label is typed before "Listo" is pressed; an empty label is refused with an
            // alert.
            mapa.FindByName<Entry>("txtNombreEtiqueta").Text = etiqueta;
            Buscar<Button>(mapa, b => b.Text == "Listo").SendClicked();
        });

        [Fact]
        public async Task ElegirUnaDireccionGuardadaCambiaElTituloDeHome()
        {
            var (home, popup) = await AbrirDirecciones();
            var lista = Buscar<ListView>(popup);
            // Row 1 is the second saved address, expected to be "Oficina".
            await Anfitrion.EnUI(() => Entorno.Tocar(((ViewCell)Entorno.Celda(lista, 1)).View));
            // Success means Home's title changed and every popup closed.
            await Anfitrion.Esperar(() => Titulo(home) == "Oficina" && !PopupNavigation.Instance.PopupStack.Any(), "título Oficina");
            Assert.Equal(2, App.DireccionOrigen.IdDireccion);
            // The server must also mark address 2 as selected.
            Assert.True(ServidorZenlano.Estado["Direcciones"].AsArray().Single(d => (int)d["IdDireccion"] == 2)["IsSelected"].GetValue<bool>());
        }

        [Fact]
        public async Task GuardarLaUbicacionActualConEtiqueta()
        {
            var (home, popup) = await AbrirDirecciones();
            // el dispositivo no guarda aún una posición: la app le pide una
            Geolocation.Posicion = new Location(-12.0727, -77.0705);
            // The list header is the "use current location" entry; it opens the map with the GPS
            // position.
            await Anfitrion.EnUI(() => Entorno.Tocar((Vista)Buscar<ListView>(popup).Header));
            var mapa = await Entorno.Pagina<PP_MapaGPS>();
            // The map label shows the reverse-geocoded text for the position set above.
            await Anfitrion.Esperar(() => mapa.FindByName<Label>("lblDireccion").Text == "Av. Simón Bolívar 1515,Pueblo Libre,Perú", "dirección del GPS");
            await Listo(mapa, "Museo");
            await Anfitrion.Esperar(() => Titulo(home) == "Museo" && !PopupNavigation.Instance.PopupStack.Any(), "título Museo");
            // The new address is the last one the server stored, and the app's origin must adopt
            // its id and latitude.
            var guardada = ServidorZenlano.Estado["Direcciones"].AsArray().Last();
            Assert.Equal((int)guardada["IdDireccion"], App.DireccionOrigen.IdDireccion);
            Assert.Equal(-12.0727, App.DireccionOrigen.Latitud);

            // Reopening the list must show the new address with its label, flagged as the current
            // location.
            Assert.Contains(Lista(await AbrirLista(home)), d => d.IdDireccion == App.DireccionOrigen.IdDireccion && d.EtiquetaDireccion == "Museo" && d.UbicacionActual);
        }

        [Fact]
        public async Task BuscarUnLugarElegirloYGuardarlo()
        {
            var (home, popup) = await AbrirDirecciones();
            await Anfitrion.EnUI(() => Buscar<Button>(popup, b => b.Text == "Nueva dirección").SendClicked());
            var auto = await Entorno.Pagina<DireccionAuto>();
            var buscador = auto.FindByName<Zenlano.Assistant.Controls.PlacesAutoComplete>("txtDireccion");
            await Anfitrion.EnUI(() => { Buscar<Entry>(buscador).Text = "larcomar"; });
            var predicciones = Buscar<ListView>(buscador);
            await Anfitrion.Esperar(() => predicciones.IsVisible, "predicciones");
            // The search is expected to give exactly one prediction, which is selected.
            await Anfitrion.EnUI(() => { predicciones.SelectedItem = predicciones.ItemsSource.Cast<object>().Single(); });
            var mapa = await Entorno.Pagina<PP_MapaGPS>();
            await Anfitrion.Esperar(() => mapa.FindByName<Label>("lblDireccion").Text.StartsWith("Malecón de la Reserva 610"), "dirección del lugar");
            await Listo(mapa, "Larcomar");
            await Anfitrion.Esperar(() => Titulo(home) == "Larcomar" && !PopupNavigation.Instance.PopupStack.Any(), "título Larcomar");
            Assert.Equal(-12.1318, App.DireccionOrigen.Latitud);
            // A nonzero id shows the place was stored by the server, not just held locally.
            Assert.NotEqual(0, App.DireccionOrigen.IdDireccion);

            Assert.Contains(Lista(await AbrirLista(home)), d => d.IdDireccion == App.DireccionOrigen.IdDireccion && d.EtiquetaDireccion == "Larcomar" && d.UbicacionActual);
        }

        [Fact]
        public async Task SinGpsOSinEtiquetaMuestraElMensajeYNoGuarda()
        {
            var (_, popup) = await AbrirDirecciones();
            int guardadas = ServidorZenlano.Estado["Direcciones"].AsArray().Count;
            await Anfitrion.EnUI(() => Entorno.Tocar((Vista)Buscar<ListView>(popup).Header));
            // With no position at all, the header tap shows the unknown-GPS message and the
            // address popup stays on top.
            await Entorno.Alerta(Zenlano.Configuration.Mensajes.ErrorGPSNoConocido);
            Assert.Same(popup, Anfitrion.PaginaActual);

            Geolocation.Posicion = new Location(-12.1318, -77.0307);
            await Anfitrion.EnUI(() => Entorno.Tocar((Vista)Buscar<ListView>(popup).Header));
            var mapa = await Entorno.Pagina<PP_MapaGPS>();
            // "Direccion" is the label's text until geocoding finishes.
            await Anfitrion.Esperar(() => mapa.FindByName<Label>("lblDireccion").Text != "Direccion", "dirección del GPS");
            await Listo(mapa, "");
            await Entorno.Alerta("Ingrese nombre de etiqueta.");
            Assert.Same(mapa, Anfitrion.PaginaActual);
            // No address was added while these errors were shown.
            Assert.Equal(guardadas, ServidorZenlano.Estado["Direcciones"].AsArray().Count);
        }
    }
}
