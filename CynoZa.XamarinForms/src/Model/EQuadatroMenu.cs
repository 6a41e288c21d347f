using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace CynoZa.XamarinForms.Model
{
    /// <summary>
    /// Menu para los Flyout 
    /// Esta utilizada cuando se quiere utilizar el FlyoutPageQuadatro para añadir menú en la aplicación
    /// </summary>
    public class EQuadatroMenu : QuadatroNotifyPropertyChanged
    {
        // titulo del menú
        public string Title { get; set; }

        // Something that inherits Page
        public Type Page { get; set; }          
        
        /// <summary>
        /// detalle del menú, agregados a futuro
        /// </summary>
        public string MenuDetails { get; set; } // Descrpicion del menú

        /// <summary>
        /// Icono de la página principal cuando esta esta marcado como principal
        /// </summary>
        public ImageSource Icon { get; set; } // Icono/Imagen sobre el menú

        private bool _IsVisible;
        /// <summary>
        /// Only IsVisible notifies changes; the other properties do not.
        /// </summary>
        public bool IsVisible
        {
            get { return _IsVisible; }

            // Raises PropertyChanged on every set, even when the value is unchanged.
            set
            {
                _IsVisible = value;

                OnPropertyChanged("IsVisible"); // Propiedaes que vigila el ObservableCollection
            }
        }

        /// <summary>
        /// Sub Menu del menu principal EQuadatroMenu
        /// </summary>
        public ObservableCollection<SubMenu> SubMenu { get; set; } // funcion para los SubMenu

    }

    /// <summary>
    /// Plain data with no change notification, so bindings do not see later edits.
    /// </summary>
    public class SubMenu
    {
        // Página del menú
        public Type SubPage { get; set; }       
        
        /// <summary>
        /// detalle del sub menú
        /// </summary>
        public string SubMenuDetails { get; set; } // Descrpicion de los SubMenus

        /// <summary>
        /// Icono de la página principal cuando esta marcado como principal
        /// </summary>
        public ImageSource SubIcono { get; set; } 
    }
}
