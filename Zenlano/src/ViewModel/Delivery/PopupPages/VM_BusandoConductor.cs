/*
 * Holds bindable state for the driver search popup: the order id, a time text, two flags and the
 * assigned driver's details. Each setter stores the value and then raises a change named after the
 * property, so bound views refresh. The order id and driver getters fill in defaults rather than
 * returning null or empty.
 */
using CynoZa.XamarinForms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using Zenlano.Model.Delivery;
using Zenlano.Services;
using Zenlano.View.Delivery.ContentPages;
using Zenlano.View.Delivery.PopupPages;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;

namespace Zenlano.ViewModel.Delivery.PopupPages
{
    /// <summary>
    /// State for the driver search popup. PedidoAsignado starts as true.
    /// </summary>
    public class VM_BusandoConductor : QuadatroNotifyPropertyChanged
    {
        private string _IdPedido;
        private string _Time;
        private bool _PedidoAsignado;
        private bool _PedidoAceptadoShow;
        private ESE_VerificaAsignado _DatosConductorAsignado;
        public VM_BusandoConductor()
        {
            PedidoAsignado = true;
        }

        public string IdPedido
        {
            // An unset or empty order id reads as "0".
            get { if (string.IsNullOrEmpty(_IdPedido)) { _IdPedido = "0"; } return _IdPedido; }
            // Setting null or empty still raises a change, and the next read stores "0" without
            // raising another.
            set { _IdPedido = value; OnPropertyChanged("IdPedido"); }
        }
        public string Time
        {
            get { return _Time; }
            set { _Time = value; OnPropertyChanged("Time"); }
        }

        public bool PedidoAsignado
        {
            get { return _PedidoAsignado; }
            set { _PedidoAsignado = value; OnPropertyChanged("PedidoAsignado"); }
        }

        public bool PedidoAceptadoShow
        {
            get { return _PedidoAceptadoShow; }
            // Starts false, and this class does not tie it to PedidoAsignado.
            set { _PedidoAceptadoShow = value; OnPropertyChanged("PedidoAceptadoShow"); }
        }

        public ESE_VerificaAsignado DatosConductorAsignado
        {
            // Created on first read so bindings never see null.
            get { if (_DatosConductorAsignado == null) { _DatosConductorAsignado = new ESE_VerificaAsignado(); } return _DatosConductorAsignado; }
            // A null set is allowed; the next read replaces it with a new empty object without
            // raising a change.
            set { _DatosConductorAsignado = value; OnPropertyChanged("DatosConductorAsignado"); }
        }
    }
}
