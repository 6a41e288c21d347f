using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CynoZa.XamarinForms
{
    /// <summary>
    /// Base de los modelos y view models: avisa a la vista el cambio de una propiedad.
    /// </summary>
    public class QuadatroNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
