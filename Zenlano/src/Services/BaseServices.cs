/*
 * Base for services: the public host without a trailing slash, and a new HttpClient from each
 * GetClient call.
 */
using System.Net.Http;
using Zenlano.Configuration;

namespace Zenlano.Services
{
    public class BaseServices
    {
        protected static string url => RouteServices.HostNamePublic.TrimEnd('/');
        protected HttpClient GetClient() => new HttpClient();
    }
}
