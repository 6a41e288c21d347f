/*
 * Describes one order status entry as a bindable model, with an Op code, identifiers, status text,
 * date and Motivo fields. Op and Descripcion never return null, because an empty or null backing
 * value becomes the empty string on read, which is cached without notifying. IsTracking and
 * TrackingBloqueado notify on every set, so bound views follow each change.
 */
using CynoZa.XamarinForms;

namespace Zenlano.Model
{
    public class ESE_EstadoPedido:QuadatroNotifyPropertyChanged
    {
        string _Op;
        public string Op {
            get
            {
                // Normalizing to the empty string lets callers compare or concatenate Op without a
                // null check.
                if (string.IsNullOrEmpty(_Op))
                {
                    _Op = "";
                }
                return _Op;
            }
            set
            {
                _Op = value;
                OnPropertyChanged("Op");
            }
        }
        public int IdPedido { get; set; }
        public int Id { get; set; }
        public string Estado { get; set; }
       
        string _Descripcion;
        public string Descripcion
        {
            get
            {
                if (string.IsNullOrEmpty(_Descripcion))
                {
                    this._Descripcion = "";
                }
                return _Descripcion;
            }
            set
            {
                _Descripcion = value;
                OnPropertyChanged("Descripcion");
            }
        }
        public string Fecha { get; set; }

        bool _IsTracking;

        public bool IsTracking
        {
            get
            {
                return _IsTracking;
            }
            set
            {
                _IsTracking = value;
                OnPropertyChanged("IsTracking");
            }
        }

        
        bool _TrackingBloqueado;

        public bool TrackingBloqueado
        {
            get
            {
                return _TrackingBloqueado;
            }
            set
            {
                _TrackingBloqueado = value;
                OnPropertyChanged("TrackingBloqueado");
            }
        }

        public int IdMotivo { get; set; }
        public string Motivo { get; set; }
        /// <summary>
        /// Typed as a string here, unlike the int IdParameter of ESE_Categoria and ESE_Menu.
        /// </summary>
        public string IdParameter { get; set; }
    }
}
