// Stand-in for the XamarinFastEntry.Behaviors package (not served here): an Entry behaviour that applies the mask ('#' = a digit) and the length limit as the text changes.
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace XamarinFastEntrySample.FastEntry
{
    public class XamarinFastEntryBehaviour : Behavior<Entry>
    {
        public string Mask { get; set; }
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += Aplicar;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= Aplicar;
            base.OnDetachingFrom(entry);
        }

        void Aplicar(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            var texto = e.NewTextValue ?? "";
            if (!string.IsNullOrEmpty(Mask))
            {
                var digitos = texto.Where(char.IsDigit).ToList();
                var sb = new StringBuilder();
                int i = 0;
                foreach (var m in Mask)
                {
                    if (i == digitos.Count) break;
                    sb.Append(m == '#' ? digitos[i++] : m);
                }
                texto = sb.ToString();
            }
            if (MaxLength > 0 && texto.Length > MaxLength) texto = texto.Substring(0, MaxLength);
            if (texto != (e.NewTextValue ?? "")) entry.Text = texto;
        }
    }
}
