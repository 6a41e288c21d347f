/*
 * Reads and saves a client's invoicing data. The read returns a list of ESE_ClienteFactura, and
 * the save posts one and returns the reply as a single ESE_ClienteFactura.
 */
using CynoZa.XamarinForms.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenlano.Configuration;
using Zenlano.Model;

namespace Zenlano.Services
{
    public class Perfil
    {
        public async Task<List<ESE_ClienteFactura>> GetDatosFacturaMovil(ESE_ClienteFactura obj) => await new RestClient<ESE_ClienteFactura>().StarAsyncList(RouteServices.GetDatosFacturacionCliente, obj);
        public async Task<ESE_ClienteFactura> SetDatosFacturaMovil(ESE_ClienteFactura obj) => await new RestClient<ESE_ClienteFactura>().StarAsync(RouteServices.SetDatosFacturacionCliente, obj);
    }
}
