/*
 * Holds one static menu list shared by every instance, so entries added through any instance show
 * up in GetItems of all.
 */
using System.Collections.ObjectModel;

namespace CynoZa.XamarinForms.Model
{
    public class AddParameterMenu : QuadatroNotifyPropertyChanged
    { 
        public static ObservableCollection<EQuadatroMenu> EQuadatroMenu { get; set; }

        public AddParameterMenu()
        {
            // A list that already has entries is kept, so creating another instance doesn't drop
            // them.
            if (EQuadatroMenu == null || EQuadatroMenu.Count == 0)
                EQuadatroMenu = new ObservableCollection<EQuadatroMenu>();
        }

        public void AddParameterQuadatroMenu(EQuadatroMenu parameterObject)
        {
            EQuadatroMenu.Add(parameterObject);
        }

        public ObservableCollection<EQuadatroMenu> GetItems()
        {
            return EQuadatroMenu;
        }
    }
}
