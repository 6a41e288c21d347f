/*
 * Shows a product's modifier groups in a popup and checks the user's choices against each group's
 * limits. The constructor stores the article and then rebuilds ListGrupoModificadorAgregado from
 * its ListGrupoModificador, one formatted group per modifier group, each holding that group's
 * detail items. CSelectedItem handles a toggled detail item: it finds the item's group by
 * IdGrupoModificador, counts the selected items and shows a message when a limit is passed.
 */
using Zenlano.Model;
using System.Collections.Generic;
using CynoZa.XamarinForms;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using CynoZa.XamarinForms.Controls;
using CynoZa.XamarinForms.Enum;
using Zenlano.Configuration;

namespace Zenlano.ViewModel.Home.PopupPages
{
    public class VM_DescripcionProducto : QuadatroNotifyPropertyChanged
    {

        ESE_Articulo _ESE_Articulo;
        public VM_DescripcionProducto(ESE_Articulo articulo)
        {
            ESE_Articulo = articulo;
            // Must run after the article is set, because it reads the article's modifier groups.
            ProcesoFormatGrupo();
        }
        public ESE_Articulo ESE_Articulo
        {
            get
            {
                // The field is null only when null was passed in; a blank article is then created
                // and kept, so readers never get null.
                if (_ESE_Articulo == null)
                {
                    _ESE_Articulo = new ESE_Articulo();
                }
                return _ESE_Articulo;

            }
            set
            {
                _ESE_Articulo = value;
                OnPropertyChanged();
            }


        }

        public Command CSelectedItem
        {
            get
            {
               // A new command is built every time the property is read.
               return new Command(async (t) =>
               {
                   ESE_GrupoModificadorDetalle campo = (ESE_GrupoModificadorDetalle)t;
                   // Throws if no group has campo's IdGrupoModificador.
                   var grupoModificador = ESE_Articulo.ListGrupoModificador.Where(x => x.IdGrupoModificador == campo.IdGrupoModificador).First();
                   // The count includes campo's current state. Example: with a maximum of 2,
                   // selecting a third item gives 3 > 2, so campo is cleared and the message names
                   // the maximum.
                   int seleccionados = grupoModificador.ListDetalle.Count(x => x.IsSelected);
                   if (campo.IsSelected && seleccionados > grupoModificador.CantidadMaximaSeleccionada)
                   {
                       campo.IsSelected = false;
                       // Finds the formatted group that holds campo and writes campo back at its
                       // own index; throws if no group holds it.
                       var grupo = ESE_Articulo.ListGrupoModificadorAgregado.First(x => x.Contains(campo));
                       grupo[grupo.IndexOf(campo)] = campo;
                       await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.SeleccioneMaximoItem + grupoModificador.CantidadMaximaSeleccionada, TypeButton.Ok);
                   }
                   else if (!campo.IsSelected && seleccionados < grupoModificador.CantidadMinimaSeleccionada)
                       await Dialog.DisplayAlert(Mensajes.AppTitle, Mensajes.SeleccioneMinimoItem + grupoModificador.CantidadMinimaSeleccionada, TypeButton.Ok);

               });
            }
        }

        void ProcesoFormatGrupo()
        {
            // Filled in the same order as ListGrupoModificador.
            ObservableCollection<ESE_GrupoModificadorFormat> NuevoFormato = new ObservableCollection<ESE_GrupoModificadorFormat>();
            ESE_Articulo.ListGrupoModificador.ForEach(x =>
            {
                ESE_GrupoModificadorFormat formato = new ESE_GrupoModificadorFormat
                {
                    IdArticuloGrupoModificador = x.IdArticuloGrupoModificador,
                    IdArticulo = x.IdArticulo,
                    IdGrupoModificador = x.IdGrupoModificador,
                    Nombre = x.Nombre,
                    Nota = x.Nota,
                    Descripcion = x.Descripcion,
                    CantidadMaximaSeleccionada = x.CantidadMaximaSeleccionada,
                    CantidadMinimaSeleccionada = x.CantidadMinimaSeleccionada,
                    IdTipoModificador = x.IdTipoModificador,
                    TipoModificador = x.TipoModificador,
                    IdTipoCosto = x.IdTipoCosto,
                    TipoCosto = x.TipoCosto
                };


                // Adds every detail item of the source group to the new formatted group.
                x.ListDetalle.ForEach(f =>
                {
                    formato.Add(f);
                });

                NuevoFormato.Add(formato);


            });

            ESE_Articulo.ListGrupoModificadorAgregado = new List<ESE_GrupoModificadorFormat>(NuevoFormato);

        }


        public void PrepareGrupoModificadorAgregar()
        {


        }
    }
}
