/*
 * Wrappers for the home, order-tracking and address screens. Each method builds a new RestClient
 * typed to the reply, sends obj to one RouteServices path and returns the reply as it comes.
 * StarAsyncList gives a list and StarAsync a single object. The client's type, not obj's, sets the
 * reply's shape: SetCambioUbicacionClienteApp and SetUbicacionClienteApp send an
 * ESE_DireccionCliente and read an eTransaccion.
 */
using CynoZa.XamarinForms.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenlano.Configuration;
using Zenlano.Model;

namespace Zenlano.Services
{
    public class Home
    {
        public async Task<List<ESE_Empresa>> GetListEmpresaCategoria(ESE_Empresa obj) => await new RestClient<ESE_Empresa>().StarAsyncList(RouteServices.ListEmpresaCategoria, obj);
        public async Task<List<ESE_Articulo>> GetListArticulos(ESE_Articulo obj) => await new RestClient<ESE_Articulo>().StarAsyncList(RouteServices.ListArticulos, obj);
        public async Task<List<ESE_Etiqueta>> GetListEtiquetasXEmpresa(ESE_Etiqueta obj) => await new RestClient<ESE_Etiqueta>().StarAsyncList(RouteServices.ListEtiquetasXEmpresa, obj);
        public async Task<ESE_CancelarPedido> SetCancelarPedido(ESE_CancelarPedido obj) => await new RestClient<ESE_CancelarPedido>().StarAsync(RouteServices.SetCancelarPedido, obj);
        public async Task<ESE_LocationConductor> GetSeguimientoPedido(ESE_LocationConductor obj) => await new RestClient<ESE_LocationConductor>().StarAsync(RouteServices.GetSeguimientoPedido, obj);
        public async Task<List<ESE_DireccionCliente>> ListDireccionClienteApp(ESE_DireccionCliente obj) => await new RestClient<ESE_DireccionCliente>().StarAsyncList(RouteServices.ListDireccionClienteApp, obj);
        public async Task<eTransaccion> SetCambioUbicacionClienteApp(ESE_DireccionCliente obj) => await new RestClient<eTransaccion>().StarAsync(RouteServices.SetCambioUbicacionClienteApp, obj);
        public async Task<eTransaccion> SetUbicacionClienteApp(ESE_DireccionCliente obj) => await new RestClient<eTransaccion>().StarAsync(RouteServices.SetUbicacionClienteApp, obj);
        /// <summary>
        /// The only call here that names RouteServices.BaseUrlZenlanoApi as its base, through
        /// StarAsyncListRoute. It sends an ESE_RegistroPedido and reads a list of eTransaccion.
        /// </summary>
        public async Task<List<eTransaccion>> SetPedidoClienteApp(ESE_RegistroPedido obj) => await new RestClient<eTransaccion>().StarAsyncListRoute(RouteServices.BaseUrlZenlanoApi, RouteServices.SetPedidoClienteApp, obj);
    }
}
