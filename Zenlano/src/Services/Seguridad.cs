/*
 * Calls for sign-in, session data, catalogues, menus, categories, schedules, client registration,
 * stored card data and charging an order. Each method sends its model through a new RestClient to
 * one RouteServices path and returns the reply, a single object or a list, typed by the client's
 * type argument.
 */
using CynoZa.XamarinForms.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenlano.Configuration;
using Zenlano.Model;
using Zenlano.Model.Culqi;
using Zenlano.Model.Delivery;

namespace Zenlano.Services
{
    public class Seguridad
    {
        public async Task<ESE_Usuario> Login(ESE_Usuario obj) => await new RestClient<ESE_Usuario>().StarAsync(RouteServices.Login, obj);
        /// <summary>
        /// Login, LoginFacebook and ValidaExisteFacebook all send and read an ESE_Usuario and
        /// differ only in their route.
        /// </summary>
        public async Task<ESE_Usuario> LoginFacebook(ESE_Usuario obj) => await new RestClient<ESE_Usuario>().StarAsync(RouteServices.LoginFacebook, obj);
        public async Task<ESE_Usuario> ValidaExisteFacebook(ESE_Usuario obj) => await new RestClient<ESE_Usuario>().StarAsync(RouteServices.ValidaExisteFacebook, obj);
        public async Task<ESE_Usuario> GetDataApp(ESE_Usuario obj) => await new RestClient<ESE_Usuario>().StarAsync(RouteServices.GetDataApp, obj);
        public async Task<List<eMaestroCatalogo>> GetListCatalogo(eMaestroCatalogo obj) => await new RestClient<eMaestroCatalogo>().StarAsyncList(RouteServices.GetListCatalogo, obj);
        public async Task<eTransaccion> SetNotificacionMovil(eNotificacion obj) => await new RestClient<eTransaccion>().StarAsync(RouteServices.SetNotificacionMovil, obj);
        public async Task<List<ESE_Menu>> ListMenuApp(ESE_Menu obj) => await new RestClient<ESE_Menu>().StarAsyncList(RouteServices.ListMenuApp, obj);
        public async Task<List<ESE_Categoria>> ListCategoriaApp(ESE_Categoria obj) => await new RestClient<ESE_Categoria>().StarAsyncList(RouteServices.ListCategoriaApp, obj);
        public async Task<List<ESE_RangoFecha>> ListFechasHorario(ESE_RangoFecha obj) => await new RestClient<ESE_RangoFecha>().StarAsyncList(RouteServices.ListFechasHorario, obj);
        /// <summary>
        /// Uses the same ESE_RangoFecha type as ListFechasHorario but a different route.
        /// </summary>
        public async Task<List<ESE_RangoFecha>> ListHorasHorario(ESE_RangoFecha obj) => await new RestClient<ESE_RangoFecha>().StarAsyncList(RouteServices.ListHorasHorario, obj);
        /// <summary>
        /// The last three calls name RouteServices.BaseUrlZenlanoApi as their base through
        /// StarAsyncRoute. SetCliente sends an ESE_Usuario, SetCobrarPedido sends an
        /// ENCobrarPedido, and both read an eTransaccion.
        /// </summary>
        public async Task<eTransaccion> SetCliente(ESE_Usuario obj) => await new RestClient<eTransaccion>().StarAsyncRoute(RouteServices.BaseUrlZenlanoApi, RouteServices.SetCliente, obj);
        public async Task<ESE_ClienteTarjeta> GetDataTarjetaCulqiBD(ESE_ClienteTarjeta obj) => await new RestClient<ESE_ClienteTarjeta>().StarAsyncRoute(RouteServices.BaseUrlZenlanoApi, RouteServices.GetDataTarjetaCulqiBD, obj);
        public async Task<eTransaccion> SetCobrarPedido(ENCobrarPedido obj) => await new RestClient<eTransaccion>().StarAsyncRoute(RouteServices.BaseUrlZenlanoApi, RouteServices.SetCobrarPedido, obj);
    }
}
