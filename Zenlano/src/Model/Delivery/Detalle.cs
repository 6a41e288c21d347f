/*
 * Holds nine text values for a delivery record and notifies bound observers through
 * INotifyPropertyChanged when any of them changes. Each setter compares the new value with its
 * backing field, stores it only if different, then raises PropertyChanged with its own property
 * name. Nothing is parsed or validated, so every value, null included, is kept exactly as
 * assigned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zenlano.Model.Delivery
{
    public class Detalle :INotifyPropertyChanged
    {
        /// <summary>
        /// Null until a subscriber attaches, which is why each raise uses the null-conditional
        /// invoke.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called with no argument from inside a member, the compiler fills propertyName with that
        /// member's name.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// All backing fields start as null, so each getter returns null until its setter receives
        /// a different value.
        /// </summary>
        private string _cliente;
        private string _vehiculo;
        private string _fecha;
        private string _estado;
        private string _tipPedido;
        private string _tipMoneda;
        private string _tipTarifa;
        private string _tipDia;
        private string _tipHora;

        public string Cliente
        {
            get => _cliente;
            set
            {
                // String != compares contents, so assigning an equal "A" over "A" raises nothing,
                // while going from null to an empty string counts as a change.
                if (_cliente != value)
                {
                    _cliente = value;
                    // nameof keeps this text in step with a rename; listeners match on the exact
                    // property name.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Cliente)));
                }
            }
        }
                
        public string Vehiculo
        {
            get => _vehiculo;
            set
            {
                if (_vehiculo != value)
                {
                    _vehiculo = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Vehiculo)));
                }
            }
        }
               
        public string Fecha
        {
            get => _fecha;
            set
            {
                if (_fecha != value)
                {
                    _fecha = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Fecha)));
                }
            }
        }

        public string Estado
        {
            get => _estado;
            set
            {
                if (_estado != value)
                {
                    _estado = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Estado)));
                }
            }
        }

        public string TipPedido
        {
            get => _tipPedido;
            set
            {
                if (_tipPedido != value)
                {
                    _tipPedido = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TipPedido)));
                }
            }
        }


        public string TipMoneda
        {
            get => _tipMoneda;
            set
            {
                if (_tipMoneda != value)
                {
                    _tipMoneda = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TipMoneda)));
                }
            }
        }

        public string TipTarifa
        {
            get => _tipTarifa;
            set
            {
                if (_tipTarifa != value)
                {
                    _tipTarifa = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TipTarifa)));
                }
            }
        }

        public string TipDia
        {
            get => _tipDia;
            set
            {
                if (_tipDia != value)
                {
                    _tipDia = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TipDia)));
                }
            }
        }

        public string TipHora
        {
            get => _tipHora;
            set
            {
                if (_tipHora != value)
                {
                    _tipHora = value;
                    // The field is written before the event fires, so handlers reading TipHora
                    // already see the new value.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TipHora)));
                }
            }
        }
    }
}
