/*
 * Holds a client's card record: two integer ids, several token and card text fields, an `id`
 * string and a list of ENTarjeta entries.
 */
using System.Collections.Generic;

namespace Zenlano.Model.Culqi
{
    public class ENClienteTarjeta
    {
        private List<ENTarjeta> _cards;
        public int IdClienteTarjeta { get; set; }
        public int IdCliente { get; set; }
        public string ObjectType { get; set; }
        public string TokenCliente { get; set; }
        public string TokenTarjeta { get; set; }
        public string Marca { get; set; }
        public string NumeroTarjeta { get; set; }
        public string id { get; set; }

        /// <summary>
        /// The getter creates an empty list on first read, so it never returns null. Assigning null
        /// is accepted, and the next read replaces it with a fresh empty list.
        /// </summary>
        public List<ENTarjeta> cards
        {
            get
            {
                if(_cards == null)
                {
                    _cards = new List<ENTarjeta>();
                }

                return _cards;
            }
            set
            {
                _cards = value;
            }
        }
    }
}
