/*
 * Bindable order request summary with cost and three description texts, plus a list of
 * EstadoPedido status entries. Only Costo and the descriptions raise PropertyChanged, and only
 * when the new value differs. IdCliente, Estado, TipoPedido and the status list change silently.
 * EstadoPedido is a plain record for one status row, linked by IdPedido and IdMotivo and carrying
 * two tracking flags.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Zenlano.Model.Delivery
{
    public class Solicitud : INotifyPropertyChanged
    {
        private double _costo;
        private string _descripcionLlegada;
        private string _descripcionOrigen;
        private string _descripcionServicio;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name when omitted. The setters below pass
        /// literal names instead.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public int IdCliente { get; set; }
        public string Estado { get; set; }
        public string TipoPedido { get; set; }

        /// <summary>
        /// Starts null and is not created lazily. Callers must check it before iterating or adding.
        /// </summary>
        public List<EstadoPedido> ESE_EstadoPedido { get; set; }

        /// <summary>
        /// Compared with != on double, so assigning NaN raises the event every time, because NaN
        /// never equals itself.
        /// </summary>
        public double Costo
        {
            get
            {
                return _costo;
            }

            set
            {
                if (_costo != value)
                {
                    this._costo = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Costo"));
                }
            }
        }

        public string DescripcionLlegada
        {
            get
            {
                return _descripcionLlegada;
            }

            set
            {
                if (_descripcionLlegada != value)
                {
                    this._descripcionLlegada = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DescripcionLlegada"));
                }
            }
        }

        public string DescripcionOrigen
        {
            get
            {
                return _descripcionOrigen;
            }

            set
            {
                if (_descripcionOrigen != value)
                {
                    this._descripcionOrigen = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DescripcionOrigen"));
                }
            }
        }

        public string DescripcionServicio
        {
            get
            {
                return _descripcionServicio;
            }

            set
            {
                if (_descripcionServicio != value)
                {
                    // The event fires only after the new value is stored, so handlers reading
                    // DescripcionServicio see the updated text.
                    this._descripcionServicio = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DescripcionServicio"));

                }
            }
        }
    }

    /// <summary>
    /// Plain status row with no change notification. Edits to an entry already shown in a list do
    /// not refresh the view by themselves.
    /// </summary>
    public class EstadoPedido
    {
        public string Descripcion { get; set; }
        public string Estado { get; set; }
        public int Id { get; set; }
        public int IdMotivo { get; set; }
        public int IdPedido { get; set; }
        public bool IsTracking { get; set; }
        public bool TrackingBloqueado { get; set; }
    }
}
