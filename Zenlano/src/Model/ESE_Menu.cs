/*
 * Describes one menu entry as a bindable model.
 */
using CynoZa.XamarinForms;

namespace Zenlano.Model
{
    public class ESE_Menu : QuadatroNotifyPropertyChanged
    {
        public string Op { get; set; }
        public int IdParameter { get; set; }
        public int IdMenu { get; set; }
        public string Menu { get; set; }
        public string Nota { get; set; }
        public string RutaImagen { get; set; }

        public string _ColorBackground;
        /// <summary>
        /// This is the only property here that raises a change notification, so a background colour
        /// change reaches bound views, but changes to the other fields do not.
        /// </summary>
        public string ColorBackground
        {
            get
            {
                return _ColorBackground;
            }
            set
            {
                _ColorBackground = value;
                OnPropertyChanged("ColorBackground");
            }
        }
    }
}
