using System;

namespace CynoZa.XamarinForms.Model
{
    /// <summary>
    /// Error de un servicio web: Codigo es el estado HTTP y Object la respuesta completa.
    /// </summary>
    public class EMessageWebServices : Exception
    {
        public string Mensaje { get; set; }
        public int Codigo { get; set; }
        public object Object { get; set; }

        public override string Message => Mensaje ?? base.Message;
    }
}
