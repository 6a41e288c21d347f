namespace CynoZa.XamarinForms.Services
{
    /// <summary>
    /// Dirección base (terminada en "/") a la que RestClient une cada ruta.
    /// </summary>
    public static class WebServicesRuta
    {
        public static string WebServiceUrl { get; set; }
    }
}
