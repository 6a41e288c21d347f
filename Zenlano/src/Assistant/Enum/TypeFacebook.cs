/*
 * Distinguishes the two Facebook flows: FacebookLogin (0) and FacebookRegistro (1).
 */
using System;
namespace Zenlano.Assistant.Enum
{
    public enum TypeFacebook
    {
       FacebookLogin,
       FacebookRegistro
    }
}
