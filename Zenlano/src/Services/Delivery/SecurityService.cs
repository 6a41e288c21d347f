using Newtonsoft.Json;
using Zenlano.Model.Delivery;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Zenlano.Services.Delivery {
    /// <summary>
    /// Client for the customer login and registration endpoints. Both calls report failure by
    /// returning null and by setting the shared Parametro.error and Parametro.mensaje fields that
    /// callers read afterwards.
    /// </summary>
    public class SecurityService : BaseServices {
        private readonly string Url = url + "/WsTransporte/wsrMovilZenlanoExpress.svc";

        /// <summary>
        /// Posts the user model as JSON and deserializes the response body as a Usuario, whatever
        /// the HTTP status code is.
        /// </summary>
        public async Task<Usuario> Login(Usuario model) {
            try {
                return JsonConvert.DeserializeObject<Usuario>(
                    await (await GetClient().PostAsync(Url + "/LoginCliente",
                    new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync());
            }
            catch (WebException e){
                Parametro.error = 1;
                Parametro.mensaje = "Error de servidor";
                return null;
            }
            catch( Exception e) {
                // Any other failure (a timeout, an unreadable reply) is a server error; socket
                // error codes 10051 and 10065, found two InnerException levels down, set the
                // connectivity message.
                Parametro.error = 1;
                Parametro.mensaje = "Error de servidor";
                if ((e?.InnerException?.InnerException as System.ComponentModel.Win32Exception)?.ErrorCode == 10051 || (e?.InnerException?.InnerException as System.ComponentModel.Win32Exception)?.ErrorCode == 10065) {
                    Parametro.error = 1;
                    Parametro.mensaje = "Verificar conexion a internet";
                }
                return null;
            }
        }

    /// <summary>
    /// Registers a customer through SetCliente, with the same error handling as Login.
    /// </summary>
    public async Task<Usuario> Create(Usuario model)
     {
            try {
                return JsonConvert.DeserializeObject<Usuario>(
                    await (await GetClient().PostAsync(Url + "/SetCliente",
                    new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync());
            }
            catch (WebException e){
                Parametro.error = 1;
                Parametro.mensaje = "Error de servidor";
                return null;
            }
            catch( Exception e) {
                // Same as in Login: any other failure is a server error.
                Parametro.error = 1;
                Parametro.mensaje = "Error de servidor";
                if ((e?.InnerException?.InnerException as System.ComponentModel.Win32Exception)?.ErrorCode == 10051 || (e?.InnerException?.InnerException as System.ComponentModel.Win32Exception)?.ErrorCode == 10065) {
                    Parametro.error = 1;
                    Parametro.mensaje = "Verificar conexion a internet";
                }
                return null;
            }
        }

}
}
