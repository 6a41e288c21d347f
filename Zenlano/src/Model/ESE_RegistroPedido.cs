/*
 * Bindable holder for a list of new orders plus a flag; both properties raise change notifications
 * on set through the base class.
 */
using CynoZa.XamarinForms;
using System.Collections.Generic;

namespace Zenlano.Model
{
    public partial class ESE_RegistroPedido : QuadatroNotifyPropertyChanged
    {

        private List<ESE_NuevoPedido> _CollectionNuevoPedido;
        /// <summary>
        /// Only replacing the whole list notifies. Adding or removing items changes a plain
        /// List&lt;T&gt;, which raises no events, so bound views won't see it. A null value is
        /// replaced by a new empty list on read.
        /// </summary>
        public List<ESE_NuevoPedido> CollectionNuevoPedido
        {
            get
            {
                if (_CollectionNuevoPedido == null)
                {
                    _CollectionNuevoPedido = new List<ESE_NuevoPedido>();
                }
                return _CollectionNuevoPedido;
            }
            set
            {
                _CollectionNuevoPedido = value;
                OnPropertyChanged("CollectionNuevoPedido");
            }
        }

        private bool _Procesar;
        public bool Procesar
        {
            get { return _Procesar; }
            set
            {
                _Procesar = value;
                OnPropertyChanged("Procesar");
            }
        }

    }
}
