/*
 * Carries a driver's position, name, photo and plate for one order, with the order's status
 * history.
 */
using System.Collections.Generic;

namespace Zenlano.Model
{
    public class ESE_LocationConductor
    {
        public string Tipo { get; set; }
        public int IdPedido { get; set; }
        public double ChoferLatitud { get; set; }
        public double ChoferLongitud { get; set; }
        public string ChoferNombres { get; set; }
        public string ChoferFoto { get; set; }
        public string ChoferPlaca { get; set; }

        private List<ESE_EstadoPedido> _EstadoPedido;
        /// <summary>
        /// Lazily created on read, so code that walks the history never meets null, even when the
        /// stored value was never filled or was set to null.
        /// </summary>
        public List<ESE_EstadoPedido> EstadoPedido
        {
            get
            {
                if (_EstadoPedido == null)
                {
                    _EstadoPedido = new List<ESE_EstadoPedido>();
                }
                return _EstadoPedido;
            }
            set
            {
                _EstadoPedido = value;
            }
        }
    }
}
