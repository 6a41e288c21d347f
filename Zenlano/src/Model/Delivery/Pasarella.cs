/*
 * Bindable holder for card entry fields: number, expiry text, month, year, holder name and CVV.
 * Each setter stores the value and raises PropertyChanged only when it differs from the stored
 * one, so writing an equal value triggers no view refresh. The two key strings are plain
 * auto-properties outside that scheme.
 */
using System.ComponentModel;

namespace Zenlano.Model.Delivery
{
    public class Pasarella : INotifyPropertyChanged
    {
        private string _tarjeta;
        private string _fecha;
        private string _nombre;
        private string _cvv;
        private int _month;
        private int _year;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called without an argument from inside a member, CallerMemberName fills
        /// propertyName with that member's name. The setters below pass literal names to the event
        /// instead.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// These raise no PropertyChanged, so a bound view does not see later changes to them.
        /// </summary>
        public string public_key { get; set; }
        public string secret_key { get; set; }

        /// <summary>
        /// Month and Year default to 0 until assigned. Nothing here checks that they form a valid
        /// date or that they agree with the Fecha text.
        /// </summary>
        public int Month
        {
            get
            {
                return _month;
            }

            set
            {
                if (_month != value)
                {
                    this._month = value;
                    // The literal must match the property name exactly, or bound views stop
                    // refreshing after a rename.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Month"));
                }
            }
        }

        public int Year
        {
            get
            {
                return _year;
            }

            set
            {
                if (_year != value)
                {
                    this._year = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Year"));
                }
            }
        }

        public string Tarjeta
        {
            get
            {
                return _tarjeta;
            }

            set
            {
                // Strings compare by value here, so typing the same digits again raises no event,
                // while "4111" and "4111 " differ and do raise one.
                if (_tarjeta != value)
                {
                    this._tarjeta = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Tarjeta"));
                }
            }
        }

        public string Fecha
        {
            get
            {
                return _fecha;
            }

            set
            {
                if (_fecha != value)
                {
                    this._fecha = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Fecha"));
                }
            }
        }

        public string Nombre
        {
            get
            {
                return _nombre;
            }

            set
            {
                if (_nombre != value)
                {
                    this._nombre = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Nombre"));
                }
            }
        }

        public string Cvv
        {
            get
            {
                return _cvv;
            }

            set
            {
                if (_cvv != value)
                {
                    this._cvv = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Cvv"));
                }
            }
        }
    }
}
