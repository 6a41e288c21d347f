/*
 * Holds a bindable place: a name, a description, an integer rate and a latitude/longitude pair.
 * Each setter stores the value and then raises a change notification with the property's own name.
 * The same type serves as a chosen map destination and as the origin or destination of distance
 * requests.
 */
namespace Zenlano.ViewModel.Delivery.ContentPages
{
    public class CoffeeShop : CynoZa.XamarinForms.QuadatroNotifyPropertyChanged
    {
        private string _Name;
        public string Name
        {
            // A null or empty stored value is replaced with "" and kept, so bindings never receive
            // null. Description below works the same way.
            get { if (string.IsNullOrEmpty(_Name)) { _Name = ""; } return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }

        private string _Description;
        public string Description
        {
            get { if (string.IsNullOrEmpty(_Description)) { _Description = ""; } return _Description; }
            set { _Description = value; OnPropertyChanged("Description"); }
        }

        private int _Rate;
        public int Rate
        {
            get { return _Rate; }
            set { _Rate = value; OnPropertyChanged("Rate"); }
        }

        private double _Latitude;
        public double Latitude
        {
            get { return _Latitude; }
            set { _Latitude = value; OnPropertyChanged("Latitude"); }
        }

        private double _Longitude;
        public double Longitude
        {
            get { return _Longitude; }
            set { _Longitude = value; OnPropertyChanged("Longitude"); }
        }

    }
}
