/*
 * Plain data holder for a client card record, with string token, brand, holder, alias, number and
 * CVV, plus integer month and year. Nothing here validates or formats the values.
 */
namespace Zenlano.Model.Delivery
{
    public class ESE_ClienteTarjeta
    {
        public string Op { get; set; }
        public int IdClienteTarjeta { get; set; }
        public int IdCliente { get; set; }
        public string Token { get; set; }
        public string Marca { get; set; }
        public string Titular { get; set; }
        public string CodUsuario { get; set; }
        public string Alias { get; set; }
        public string NumeroTarjeta { get; set; }
        public string CVV { get; set; }
        public string Email { get; set; }
        public int Mes { get; set; }
        public int Anio { get; set; }
    }
}
