/*
 * Bindable user model. It holds a message, a status flag, a parameter id, two bool flags p_login
 * and p_register, two color strings and the name, email and password fields with their repeat.
 * Each bindable setter raises PropertyChanged, with the property's name, only when the value
 * changes. A second group of plain auto-properties at the end, and NumRel and IdTipoDocumento at
 * the start, change silently.
 */
using System.ComponentModel;

namespace Zenlano.Model.Delivery
{
    public class Usuario : INotifyPropertyChanged
    {
        /// <summary>
        /// _login and _register back p_login and p_register. Both default to false and are
        /// independent, so nothing prevents both being true at once.
        /// </summary>
        private bool _login;
        private bool _register;

        /// <summary>
        /// _collogin backs Log_Color and _colregister backs Reg_Color. The colors are stored as
        /// strings in whatever format the setter receives.
        /// </summary>
        private string _collogin;
        private string _colregister;
        private string nombre;
        private string correo;
        private string pass;
        private string rpass;
        private string _mensaje;
        private int _parameterId;
        private bool _status;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the caller's member name when omitted. The
        /// setters below pass literal names to the event instead.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// These two raise no change event. IdTipoDocumento is text here even though other models
        /// keep document types as ints.
        /// </summary>
        public int NumRel { get; set; }
        public string IdTipoDocumento { get; set; }
        public string Mensaje
        {
            get
            {
                return _mensaje;
            }

            set
            {
                if (_mensaje != value)
                {
                    this._mensaje = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Mensaje"));
                }
            }
        }
        public string Log_Color
        {
            get
            {
                return _collogin;
            }

            set
            {
                if (_collogin != value)
                {
                    this._collogin = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Log_Color"));
                }
            }
        }

        public string Reg_Color
        {
            get
            {
                return _colregister;
            }

            set
            {
                if (_colregister != value)
                {
                    this._colregister = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Reg_Color"));
                }
            }
        }

        public int ParameterId
        {
            get
            {
                return _parameterId;
            }

            set
            {
                if (_parameterId != value)
                {
                    this._parameterId = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ParameterId"));
                }
            }
        }

        /// <summary>
        /// Status defaults to false. Assigning false before any true raises nothing, so a view sees
        /// no event for an initial false result.
        /// </summary>
        public bool Status
        {
            get
            {
                return _status;
            }

            set
            {
                if (_status != value)
                {
                    this._status = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Status"));
                }
            }
        }


        public bool p_login
        {
            get
            {
                return _login;
            }

            set
            {
                if (_login != value)
                {
                    this._login = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("p_login"));
                }
            }
        }

        public bool p_register
        {
            get
            {
                return _register;
            }

            set
            {
                if (_register != value)
                {
                    this._register = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("p_register"));
                }
            }
        }

        /// <summary>
        /// Compact form of the same pattern: store and raise only on change, using the literal
        /// property name.
        /// </summary>
        public string Nombre { get { return nombre; } 
            set { if (nombre != value) { this.nombre = value; 
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Nombre")); }
            }
        }

        public string Correo { get { return correo; }
            set { if (correo != value) { this.correo = value; 
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Correo")); }
            } 
        }

        /// <summary>
        /// Nothing here checks that RePassword equals Password. Any match test must happen outside
        /// this class, for example before using the values.
        /// </summary>
        public string Password { get { return pass; } 
            set { if (pass != value) { this.pass = value; 
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Password")); }
            } 
        }

        public string RePassword { get { return rpass; } 
            set { if (rpass != value) { this.rpass = value; 
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RePassword")); }
            } 
        }
        /// <summary>
        /// These raise no event and are not linked to the bindable members above. Nombres and
        /// Nombre, Email and Correo, and Clave and Password are separate stores, so setting one
        /// leaves its counterpart unchanged.
        /// </summary>
        public string CodUsuario { get; set; }
        public string Nombres { get; set; }
        public string Perfil { get; set; }
        public string Email { get; set; }
        public string Clave { get; set; }
    }
}
