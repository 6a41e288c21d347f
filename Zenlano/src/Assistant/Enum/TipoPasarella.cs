using System;
namespace Zenlano.Assistant.Enum
{
    /// <summary>
    /// Kind of payment flow: buying a product or a ZenlanoExpress service.
    /// </summary>
    public enum TipoPasarella
    {
        Producto,
        ZenlanoExpress,
        CulqiP = Producto
    }
}
