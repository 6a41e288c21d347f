/*
 * Internal contract that maps an arbitrary parameter object to an object result through GetData.
 */
using Zenlano.Configuration;

using Xamarin.Forms;
using Zenlano.Model;

namespace Zenlano.Interfaces
{
    internal interface IGeneric
    {
        object GetData(object parameter);
    }
}
