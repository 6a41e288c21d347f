/*
 * Four TypeListTarjeta modes, numbered 0 to 3 in the order they are declared.
 */
using System;
namespace Zenlano.Assistant.Enum
{
    public enum TypeListTarjeta
    {
        Listado,
        SelectedTarjeta,
        SelectedCompraProducto,
        RegistroTarjeta,
    }
}
