/*
 * Bindable route record with origin and destination text, two integer coordinates and a reference
 * note. Each setter compares the new value with the stored one and raises PropertyChanged, naming
 * the property, only when they differ. Equal writes are silent, so repeated identical input causes
 * no refresh.
 */
using System.ComponentModel;

namespace Zenlano.Model.Delivery
{
    public class Ruta : INotifyPropertyChanged
    {
        private string _origen;
        private string _destino;
        private int _latitud;
        private int _longitud;
        private string _referencia;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the caller's member name when it is omitted.
        /// The setters here pass literal names instead.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string Origen
        {
            get
            {
                return _origen;
            }

            set
            {
                if (_origen != value)
                {
                    this._origen = value;
                    // The literal must match the property name exactly, or views bound to Origen
                    // stop updating after a rename.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Origen"));
                }
            }
        }

        public string Destino
        {
            get
            {
                return _destino;
            }

            set
            {
                if (_destino != value)
                {
                    this._destino = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Destino"));
                }
            }
        }

        /// <summary>
        /// Latitud and Longitud default to 0 until set. A 0 to 0 write raises nothing, so a first
        /// assignment of 0 is not announced.
        /// </summary>
        public int Latitud
        {
            get
            {
                return _latitud;
            }

            set
            {
                if (_latitud != value)
                {
                    this._latitud = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Latitud"));
                }
            }
        }

        public int Longitud
        {
            get
            {
                return _longitud;
            }

            set
            {
                if (_longitud != value)
                {
                    this._longitud = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Longitud"));
                }
            }
        }

        /// <summary>
        /// An ordinal string comparison decides the change, so a null to empty switch counts as a
        /// change and raises the event.
        /// </summary>
        public string Referencia
        {
            get
            {
                return _referencia;
            }

            set
            {
                if (_referencia != value)
                {
                    this._referencia = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Referencia"));
                }
            }
        }

    }
}
