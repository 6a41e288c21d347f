/*
 * Tracks an order on a map by polling the server. Setting Parameter stores the order, decides
 * whether the driver is shown, draws origin and destination pins and starts the first request. As
 * an IPeriodicTask, StartJob is run by Matcha.BackgroundService at each Interval and repeats the
 * same request. When a reply carries a driver position, the pin list is rebuilt with the driver
 * added and the order's status list is replaced; IsLoadingLocation marks a request in flight. The
 * constructor only flags the page and keeps no reference to it.
 */
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Interfaces;
using CynoZa.XamarinForms.Model;
using Matcha.BackgroundService;
using Zenlano.Assistant.Utils;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Services;
using Zenlano.View.MisPedidos.ContentPages;
using Zenlano.ViewModel.Delivery.ContentPages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Zenlano.ViewModel.MisPedidos.ContentPages
{
    public class VM_SeguimientoPedido : QuadatroNotifyPropertyChanged, INavigationServices, IPeriodicTask
    {
        /// <summary>
        /// Polling period in seconds, taken from App.User.Tiempo, or 10 seconds when no user is
        /// loaded yet; for example, Tiempo 15 gives a 15-second period. Setting Parameter
        /// recomputes it without the null fallback.
        /// </summary>
        public TimeSpan Interval { get; set; } = TimeSpan.FromSeconds(App.User?.Tiempo ?? 10);
        private bool _PropertyIsVisibleConductor;
        private bool _IsLoadingLocation;
        private ESE_Pedido _NuevoPedido;
        private List<CoffeeShop> _ListLocation;
        private List<ESE_EstadoPedido> _EstadoPedido;
        public VM_SeguimientoPedido(CP_SeguimientoPedido myPage)
        {
            myPage.Ejecuta = true;
        }
        /// <summary>
        /// Expects an ESE_Pedido. The cast, the Conductor trim and Tipo.Equals run outside any try,
        /// so a wrong type or a null Tipo throws from the setter itself.
        /// </summary>
        public object Parameter
        {
            get => this.NuevoPedido;
            set
            {
                this.NuevoPedido = (ESE_Pedido)value;
                // An order with no driver yet (null or blank name) hides the driver.
                PropertyIsVisibleConductor = !string.IsNullOrEmpty(this.NuevoPedido.Conductor?.Trim());
                Interval = TimeSpan.FromSeconds(App.User.Tiempo);
                EstadoPedido = this.NuevoPedido.ESE_EstadoPedido;
                var Lstubicaciones = new List<CoffeeShop>();
                var Puntoreal = new CoffeeShop();
                // The origin pin (Rate 1) is added only for Tipo "2" orders with a nonzero origin
                // longitude; a longitude of exactly 0 counts as no origin. The destination pin
                // (Rate 3) is always added, so the list holds one or two pins before the first
                // reply.
                if (this.NuevoPedido.Tipo.Equals("2") && this.NuevoPedido.LongitudOrigen!=0)
                {
                    Puntoreal = new CoffeeShop() { Name = "Origen", Description = this.NuevoPedido.DireccionPartida, Latitude = this.NuevoPedido.LatitudOrigen, Longitude = this.NuevoPedido.LongitudOrigen, Rate = 1 };
                    Lstubicaciones.Add(Puntoreal);
                }
                Puntoreal = new CoffeeShop() { Name = "Destino", Description = this.NuevoPedido.DireccionLlegada, Latitude = this.NuevoPedido.LatitudLlegada, Longitude = this.NuevoPedido.LongitudLlegada, Rate = 3 };
                Lstubicaciones.Add(Puntoreal);
                ListLocation = new List<CoffeeShop>();
                ListLocation = Lstubicaciones;
                // Fetches the driver position at once rather than waiting for the first periodic
                // run.
                Seguimiento();
            }
        }
        public bool PropertyIsVisibleConductor { get => this._PropertyIsVisibleConductor; set { this._PropertyIsVisibleConductor = value; OnPropertyChanged("PropertyIsVisibleConductor"); } }
        public bool IsLoadingLocation { get => this._IsLoadingLocation; set { this._IsLoadingLocation = value; OnPropertyChanged("IsLoadingLocation"); } }
        public ESE_Pedido NuevoPedido { get { if (this._NuevoPedido == null) { this._NuevoPedido = new ESE_Pedido(); } return this._NuevoPedido; } set { this._NuevoPedido = value; OnPropertyChanged("NuevoPedido"); } }
        public List<CoffeeShop> ListLocation { get { if (this._ListLocation == null) { this._ListLocation = new List<CoffeeShop>(); } return this._ListLocation; } set { this._ListLocation = value; OnPropertyChanged("ListLocation"); } }
        public List<ESE_EstadoPedido> EstadoPedido { get { if (this._EstadoPedido == null) { this._EstadoPedido = new List<ESE_EstadoPedido>(); } return this._EstadoPedido; } set { this._EstadoPedido = value; OnPropertyChanged("EstadoPedido"); } }
        /// <summary>
        /// Seguimiento is async void, so this returns true as soon as the request starts, not when
        /// it finishes.
        /// </summary>
        public async Task<bool> StartJob()
        {
            Seguimiento();
            return true;
        }
        /// <summary>
        /// Requests the driver location by order id and type. The map changes only when
        /// ChoferLongitud is nonzero. A null reply, a zero longitude or any exception only clears
        /// IsLoadingLocation.
        /// </summary>
        private async void Seguimiento()
        {
            try
            {
                IsLoadingLocation = true;
                var _Infoensviar = new ESE_LocationConductor()
                {
                    IdPedido = NuevoPedido.IdPedido,
                    Tipo = NuevoPedido.Tipo
                };
                var item = await new Services.Home().GetSeguimientoPedido(_Infoensviar);
                if (item != null)
                {
                    if (item.ChoferLongitud != 0)
                    {
                        var Lstubicaciones = new List<CoffeeShop>();
                        var Puntoreal = new CoffeeShop();
                        if (NuevoPedido.Tipo.Equals("2") && this.NuevoPedido.LongitudOrigen!=0)
                        {
                            Puntoreal = new CoffeeShop() { Name = "Origen", Description = this.NuevoPedido.DireccionPartida, Latitude = this.NuevoPedido.LatitudOrigen, Longitude = this.NuevoPedido.LongitudOrigen, Rate = 1 };
                            Lstubicaciones.Add(Puntoreal);
                        }
                        Lstubicaciones.Add(new CoffeeShop() { Name = "Destino", Description = this.NuevoPedido.DireccionLlegada, Latitude = this.NuevoPedido.LatitudLlegada, Longitude = this.NuevoPedido.LongitudLlegada, Rate = 3 });
                        // The driver pin carries Rate 2 and the driver's name, giving up to three
                        // pins: origin 1, driver 2, destination 3.
                        Lstubicaciones.Add(new CoffeeShop() { Name = "Pedido", Description = item.ChoferNombres, Latitude = item.ChoferLatitud, Longitude = item.ChoferLongitud, Rate = 2 });
                        // Each of these assignments raises its own PropertyChanged, so bound views
                        // receive null, then an empty list, then the new one; EstadoPedido below
                        // follows the same pattern.
                        ListLocation = null;
                        ListLocation = new List<CoffeeShop>();
                        ListLocation = Lstubicaciones;
                        EstadoPedido = null;
                        EstadoPedido = new List<ESE_EstadoPedido>();
                        EstadoPedido = item.EstadoPedido;
                        IsLoadingLocation = false;
                    }
                    else
                        IsLoadingLocation = false;
                }
                else
                    IsLoadingLocation = false;
            }
            catch (Exception)
            {
                IsLoadingLocation = false;
            }
        }
    }
}
