/*
 * Bindable item: RangoHoras and IsSelected raise change notifications on set, while NombreDia and
 * NumeroDia are read-only values recomputed on each read by splitting other strings.
 */
using CynoZa.XamarinForms;
using System;

namespace Zenlano.Model
{
    public class ESE_RangoFecha : QuadatroNotifyPropertyChanged
    {

        private string _RangoHoras;
        public string RangoHoras
        {
            get
            {
                // Null or empty is normalized to "", so the getter never returns null; no
                // notification fires for this change.
                if (string.IsNullOrEmpty(_RangoHoras))
                {
                    _RangoHoras = "";
                }
                return _RangoHoras;
            }
            set
            {
                _RangoHoras = value;
                OnPropertyChanged("RangoHoras");
            }
        }

        public int IdTipoTarifa { get; set; }

        public string FechaHoriario { get; set; }
        public string NombreFecha { get; set; }
        public string NombreDia
        {
            get
            {
              // Takes the text before the first space, e.g. "Ab 12" gives "Ab". A value with no
              // space is returned whole.
              return !string.IsNullOrEmpty(NombreFecha) ? NombreFecha?.Split(' ')[0] : "";
            }
        }
        public string NumeroDia
        {
            get
            {
                // Takes the third hyphen-separated piece, e.g. "a-b-17" gives "17"; fewer than two
                // hyphens makes index [2] throw.
                return !string.IsNullOrEmpty(FechaHoriario) ? FechaHoriario?.Split('-')[2] : "";
            }
        }


        public string HoraHoriario { get; set; }

        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
