/*
 * Describes one modifier group offered for an article, with its selection limits, type and cost
 * type, and its detail options.
 */
using System.Collections.Generic;

namespace Zenlano.Model
{
    public class ESE_GrupoModificador
    {
        public int IdArticuloGrupoModificador { get; set; }
        public int IdArticulo { get; set; }
        public int IdGrupoModificador { get; set; }
        public string Nombre { get; set; }
        public string Nota { get; set; }
        public string Descripcion { get; set; }
        /// <summary>
        /// Nothing here checks that the minimum is at most the maximum.
        /// </summary>
        public int CantidadMaximaSeleccionada { get; set; }
        public int CantidadMinimaSeleccionada { get; set; }
        public int IdTipoModificador { get; set; }
        public string TipoModificador { get; set; }
        public int IdTipoCosto { get; set; }
        public string TipoCosto { get; set; }
        /// <summary>
        /// This is an ordinary auto-property, so it stays null until something assigns it.
        /// </summary>
        public List<ESE_GrupoModificadorDetalle> ListDetalle { get; set; }

    }
}
