/*
 * Wraps HttpClient calls to a JSON web service. Methods that send a body serialize it with
 * Newtonsoft.Json, send a GET, POST, PUT or DELETE, and return a success flag, the raw body, or
 * the body deserialized to T or List<T>. Most methods build the address from
 * WebServicesRuta.WebServiceUrl, either by appending ruta or id as a string or by setting it as
 * the client's BaseAddress and resolving ruta against it. The Route variants take that base as a
 * parameter, while GetAsyncString, PostAsyncString and PostAsyncStringJson use ruta as the whole
 * address. Each call creates its own HttpClient, so no state is shared between calls.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using CynoZa.XamarinForms.Model;

namespace CynoZa.XamarinForms.Services
{
    /// <summary>
    /// Holds no fields. T is the type a JSON reply is read into, or the type sent by PostAsync and
    /// PutAsync.
    /// </summary>
    public class RestClient<T>
    {
        public async Task<T> GetAsyncObj(string ruta)
        {
            try
            {
                var client = new HttpClient();
                // GetStringAsync throws HttpRequestException on a non-2xx status, so a failed
                // status never reaches the deserializer.
                var response =await client.GetStringAsync(WebServicesRuta.WebServiceUrl + ruta);
                return JsonConvert.DeserializeObject<T>(response);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Works like GetAsyncObj but expects the reply to be a JSON array, which becomes a
        /// List&lt;T&gt;.
        /// </summary>
        public async Task<List<T>> GetAsyncList(string ruta)
        {
            try
            {
                var client = new HttpClient();
                var response =await client.GetStringAsync(WebServicesRuta.WebServiceUrl + ruta);
                return JsonConvert.DeserializeObject<List<T>>(response);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns false for a non-2xx reply instead of throwing, and never reads the response
        /// body. Network errors still propagate as exceptions.
        /// </summary>
        public async Task<bool> PostAsync(string ruta, T t)
        {
            try
            {
                var client = new HttpClient();
                var Json = JsonConvert.SerializeObject(t);

                var content = new StringContent(Json);
                // StringContent(string) defaults to text/plain with a UTF-8 charset. Replacing the
                // header makes the server see application/json, and it also drops the charset
                // parameter.
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                var response = await client.PostAsync(WebServicesRuta.WebServiceUrl + ruta, content);

                return response.IsSuccessStatusCode;
            }
                
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike the Star methods, this does not check the status code, so an error reply's body
        /// is deserialized into T just like a success body.
        /// </summary>
        public async  Task<T> PostAsyncRequest(string ruta, object t)
        {
            try
            {


                var client = new HttpClient();
                var Json = JsonConvert.SerializeObject( t );

                var content = new StringContent(Json, Encoding.UTF8, "application/json");
                client.BaseAddress =new Uri( WebServicesRuta.WebServiceUrl );
                var response = await client.PostAsync(ruta, content);

                var Respuesta = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(Respuesta);
            }

            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// The list form of PostAsyncRequest. It also skips any status check before deserializing
        /// the array.
        /// </summary>
        public async Task<List<T>> PostAsyncRequestList(string ruta, object t)
        {
            try
            {


                var client = new HttpClient();
                var Json = JsonConvert.SerializeObject(t);

                var content = new StringContent(Json, Encoding.UTF8, "application/json");
                client.BaseAddress = new Uri(WebServicesRuta.WebServiceUrl);
                var response = await client.PostAsync(ruta, content);

                var Respuesta = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<List<T>>(Respuesta);
            }

            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Sends the serialized T with a JSON content type and reports only whether the status was
        /// 2xx.
        /// </summary>
        public async Task<bool> PutAsync(int id, T t)
        {
            try
            {
                var client = new HttpClient();
                var Json = JsonConvert.SerializeObject(t);

                var content = new StringContent(Json);
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                var response = await client.PutAsync(WebServicesRuta.WebServiceUrl + id, content);

                return response.IsSuccessStatusCode;
            }
            catch (Exception)

            {
                throw;
            }
        }

       /// <summary>
       /// Issues a DELETE to the service URL followed by the id and returns whether the status was
       /// 2xx. No body is sent.
       /// </summary>
       public async Task<bool> DeleteAsync(int id,T t)
        {
            try
            {
                var client = new HttpClient();

                var response = await client.DeleteAsync(WebServicesRuta.WebServiceUrl + id);

                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async  Task<T> StarAsync( string ruta, object t)
        {
            // Declared before the try so it is in scope for the status check that follows the
            // awaited call.
            HttpResponseMessage response = null;
            try
            {


                var client = new HttpClient();
                 var Json = JsonConvert.SerializeObject( t );

                var content = new StringContent(Json, Encoding.UTF8, "application/json");

                client.BaseAddress = new Uri(WebServicesRuta.WebServiceUrl);
                response = await client.PostAsync(ruta, content);


                // Only status 200 counts as success here. For example, a 201 or 204 reply takes
                // the throwing branch, unlike PostAsync, which accepts any 2xx.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {

                    var Respuesta = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(Respuesta);
                }
                else
                {
                    // Carries the HTTP reason phrase, the numeric status (404 becomes 404) and the
                    // full response, so callers can inspect the body. This exception passes
                    // through the catch blocks below unchanged.
                    throw new EMessageWebServices()
                    {
                        Mensaje = response.ReasonPhrase,
                        Codigo = (int)response.StatusCode
                        ,
                        Object = response
                    };
                }
            }
                
            catch (EMessageWebServices)
            {
                // Rethrows with the original stack trace; the catch for all other exceptions does
                // the same.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The list counterpart of StarAsync. It has the same 200-only rule and throws the same
        /// exception type on other statuses.
        /// </summary>
        public async Task<List<T>> StarAsyncList(string ruta, object t)
        {
            HttpResponseMessage response = null;
            try
            {


                var client = new HttpClient();
                // A null payload is replaced with an empty string, which serializes to a JSON
                // string literal of two quote characters. Without this line, the body would be the
                // JSON literal null.
                if (t == null) t = "";

                var Json = JsonConvert.SerializeObject(t);
 
                var content = new StringContent(Json, Encoding.UTF8, "application/json");

                client.BaseAddress = new Uri(WebServicesRuta.WebServiceUrl);
                response = await client.PostAsync(ruta, content);


                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {

                    string Respuesta = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<T>>(Respuesta);
                }
                else
                {
                    throw new EMessageWebServices()
                    {
                        Mensaje = response.ReasonPhrase,
                        Codigo = (int)response.StatusCode
                        ,
                        Object = response
                    };
                }
            }

            catch (EMessageWebServices)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Sends a GET to ruta as an absolute address, since no base is set. It returns the raw
        /// body on any 2xx status and throws EMessageWebServices otherwise.
        /// </summary>
        public async Task<string> GetAsyncString(string ruta)
        {
            HttpResponseMessage response = null;
            try
            {
                var client = new HttpClient();

                 // A relative ruta fails here because the client has no BaseAddress.
                 response = await client.GetAsync(ruta);

                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAsStringAsync();
                }
                else
                {
                    throw new EMessageWebServices()
                    {
                        Mensaje = response.ReasonPhrase,
                        Codigo = (int)response.StatusCode
                        ,
                        Object = response
                    };
                }
            }
            catch (EMessageWebServices)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Serializes t and posts it to ruta, which must be an absolute address. It returns the
        /// body unparsed, so the caller chooses how to read it.
        /// </summary>
        public async Task<string> PostAsyncString(string ruta, object t )
        {
            HttpResponseMessage response = null;
            try
            {


                var client = new HttpClient();
                var Json = JsonConvert.SerializeObject(t);

                var content = new StringContent(Json, Encoding.UTF8, "application/json");

                response = await client.PostAsync(ruta, content);
                // Only 200 returns the body; any other status, including other 2xx codes, throws
                // EMessageWebServices.
                if (response.StatusCode==System.Net.HttpStatusCode.OK)
                {
                      return await response.Content.ReadAsStringAsync();
                }
                else
                {
                    throw new EMessageWebServices()
                    {
                        Mensaje = response.ReasonPhrase,
                        Codigo = (int)response.StatusCode
                        ,
                        Object = response
                    };
                }
            }
            catch (EMessageWebServices)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Like PostAsyncString, but the caller supplies the body already as JSON text, so no
        /// serialization step runs and the text is sent as given.
        /// </summary>
        public async Task<string> PostAsyncStringJson(string ruta, string Json)
        {
            HttpResponseMessage response = null;
            try
            {


                var client = new HttpClient();


                var content = new StringContent(Json, Encoding.UTF8, "application/json");

                response = await client.PostAsync(ruta, content);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return await response.Content.ReadAsStringAsync();
                }
                else
                {
                    throw new EMessageWebServices()
                    {
                        Mensaje = response.ReasonPhrase,
                        Codigo = (int)response.StatusCode
                        ,
                        Object = response
                    };
                }
            }
            catch (EMessageWebServices)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Same flow as StarAsync, but the base address comes from routebase instead of the
        /// configured service URL. This lets one call reach a different host.
        /// </summary>
        public async Task<T> StarAsyncRoute(string routebase, string ruta, object t)
        {
            HttpResponseMessage response = null;
            try
            {


                var client = new HttpClient();
                var Json = JsonConvert.SerializeObject(t);

                var content = new StringContent(Json, Encoding.UTF8, "application/json");

                // routebase must be an absolute URI, or the Uri constructor throws before any
                // request is sent. The trailing-slash resolution rule described for
                // PostAsyncRequest applies here too.
                client.BaseAddress = new Uri(routebase);
                response = await client.PostAsync(ruta, content);


                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {

                    var Respuesta = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(Respuesta);
                }
                else
                {
                    throw new EMessageWebServices()
                    {
                        Mensaje = response.ReasonPhrase,
                        Codigo = (int)response.StatusCode
                        ,
                        Object = response
                    };
                }
            }

            catch (EMessageWebServices)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// The list form of StarAsyncRoute, with the same null-payload substitution as
        /// StarAsyncList.
        /// </summary>
        public async Task<List<T>> StarAsyncListRoute(string routebase, string ruta, object t)
        {
            HttpResponseMessage response = null;
            try
            {


                var client = new HttpClient();
                // Null again becomes an empty JSON string literal rather than the JSON literal
                // null, matching StarAsyncList.
                if (t == null) t = "";
                var Json = JsonConvert.SerializeObject(t);

                var content = new StringContent(Json, Encoding.UTF8, "application/json");

                client.BaseAddress = new Uri(routebase);
                response = await client.PostAsync(ruta, content);


                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {

                    var Respuesta = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<T>>(Respuesta);
                }
                else
                {
                    throw new EMessageWebServices()
                    {
                        Mensaje = response.ReasonPhrase,
                        Codigo = (int)response.StatusCode
                        ,
                        Object = response
                    };
                }
            }

            catch (EMessageWebServices)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
 
    }
}
