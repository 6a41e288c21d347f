/*
 * Holds card data with a brand sub-object; the iin getter creates an empty iin on demand, so
 * reading it never returns null.
 */
namespace Zenlano.Model.Culqi
{
    public class source
    {
        public string card_number { get; set; }
        public string id { get; set; }

        private iin _iin;

        public iin iin
        {
            get { if (_iin == null) { _iin = new iin(); } return _iin;  }
            set { _iin = value; }
        }
    }

    public class iin
    {
        public string card_brand { get; set; } = "";
    }
}
