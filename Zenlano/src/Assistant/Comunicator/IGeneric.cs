/*
 * Refresh contract: plain, with a parameter, with a parameter and int code, or returning an
 * object.
 */
using System;

namespace Zenlano.Assistant.Comunicator
{
    public interface IGeneric
    {
        void RefreshData();
        void RefreshData(Object parameter);
        void RefreshData(Object parameter, int Op);
        Object RefreshDataReturn();
    }
}
