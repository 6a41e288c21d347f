/*
 * Represents a modifier group whose options are the collection's own items. Adding or removing
 * details raises collection change events, while the header fields copied from
 * ESE_GrupoModificador raise none. ESE_Articulo keeps these in ListGrupoModificadorAgregado.
 */
using System.Collections.ObjectModel;

namespace Zenlano.Model
{
    public class ESE_GrupoModificadorFormat: ObservableCollection<ESE_GrupoModificadorDetalle>
    {
        public int IdArticuloGrupoModificador { get; set; }
        public int IdArticulo { get; set; }
        public int IdGrupoModificador { get; set; }
        public string Nombre { get; set; }
        public string Nota { get; set; }
        public string Descripcion { get; set; }
        public int CantidadMaximaSeleccionada { get; set; }
        public int CantidadMinimaSeleccionada { get; set; }
        public int IdTipoModificador { get; set; }
        public string TipoModificador { get; set; }
        public int IdTipoCosto { get; set; }
        public string TipoCosto { get; set; }
    }
}
