/*
 * Turns an article's modifier groups into a list this popup exposes through a property. The
 * constructor loads the XAML and then runs the conversion. Each source group becomes a format
 * object carrying its identifier, description, selection limits and type, with the group's detail
 * items added into it. Assigning the finished list through the property setter raises a
 * property-change notification.
 */
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Zenlano.Model;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Zenlano.ViewModel;
using Zenlano.View.MisPedidos.PopupPages;
using Zenlano.Assistant.Controls;

namespace Zenlano.View.MisPedidos.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_GrupoModificador : PopupPage
    {
        List<ESE_GrupoModificadorFormat> _ListGrupoModificadorAgregado;
        public List<ESE_GrupoModificadorFormat> ListGrupoModificadorAgregado
        {
            // Creates an empty list on first read, so readers never get null.
            get
            {
                if(_ListGrupoModificadorAgregado == null)
                {
                    _ListGrupoModificadorAgregado = new List<ESE_GrupoModificadorFormat>();
                }
                return _ListGrupoModificadorAgregado;
            }
            set
            {
                _ListGrupoModificadorAgregado = value;
                OnPropertyChanged(nameof(ListGrupoModificadorAgregado));
            }
        }

        public PP_GrupoModificador(ESE_Articulo parameter)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the page's XAML is loaded before the list is
            // assigned and the change notification fires.
            ProcesoFormatGrupo(parameter);
        }
        private void ProcesoFormatGrupo(ESE_Articulo articulo)
        {
            ObservableCollection<ESE_GrupoModificadorFormat> NuevoFormato = new ObservableCollection<ESE_GrupoModificadorFormat>();
            // A null article, group list or detail list throws here, so callers must supply all
            // three.
            articulo.ListGrupoModificador.ForEach(x=>
            {
                ESE_GrupoModificadorFormat formato = new ESE_GrupoModificadorFormat()
                {
                    IdGrupoModificador = x.IdGrupoModificador,
                    Descripcion = x.Descripcion,
                    CantidadMaximaSeleccionada = x.CantidadMaximaSeleccionada,
                    CantidadMinimaSeleccionada = x.CantidadMinimaSeleccionada,
                    IdTipoModificador = x.IdTipoModificador,
                    
                };
                x.ListDetalle.ForEach(f=>
                {                   
                    // The format object is itself a collection, holding the group's details in
                    // their original order.
                    formato.Add(f);                    
                });
                NuevoFormato.Add(formato);                
            });
            ListGrupoModificadorAgregado = new List<ESE_GrupoModificadorFormat>();
            // Copies the groups into a new List, in the same order as the article's groups.
            ListGrupoModificadorAgregado = new List<ESE_GrupoModificadorFormat>(NuevoFormato);
        }
    }
}
