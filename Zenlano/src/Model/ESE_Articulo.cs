/*
 * Holds one priced item as a bindable model: its price data, the chosen quantity, the modifier
 * groups offered and those picked, and the company and branch it belongs to. Setting Cantidad
 * drives the rest: it recomputes PrecioTotal, the formatted TotalPrecioProducto and the btnAgregar
 * caption, and each of these raises its own change notification through OnPropertyChanged. The
 * list getters and the Empresa getter create empty instances on first read, so callers never get
 * null from them. Moneda and Precio must be set before Cantidad, because the setter reads them at
 * that moment and setting them later does not refresh the totals.
 */
using CynoZa.XamarinForms;
using System.Collections.Generic;

namespace Zenlano.Model
{
    public class ESE_Articulo : QuadatroNotifyPropertyChanged
    {
        public int IdArticulo { get; set; }
        public string Nombre { get; set; }
        public string Nota { get; set; }
        public double TiempoPreparacion { get; set; }
        public string Descripcion { get; set; }
        public string Moneda { get; set; }
        public double Precio { get; set; }
        public string PrecioMoneda { get; set; }
        public double PorcentajeIGV { get; set; }
        public int IdEtiqueta { get; set; }
        public string Etiqueta { get; set; }
        public string IdEtiquetaText { get; set; }
        public string Foto { get; set; }
        private int _Cantidad;
        /// <summary>
        /// Worked example: with Moneda "$" and Precio 12.5, setting 3 gives PrecioTotal 37.5,
        /// TotalPrecioProducto "$37.50" and btnAgregar "Agregar $37.50". Setting 0 gives
        /// PrecioTotal 0 and the text "$0.00".
        /// </summary>
        public int Cantidad
        {
            get
            {
                return _Cantidad;
            }
            set
            {
                _Cantidad = value;
                this.PrecioTotal = value * this.Precio;
                // The invariant culture keeps the grouping comma and the decimal point fixed
                // whatever the device locale, so 1234.5 always formats as "1,234.50". A null
                // Moneda concatenates as nothing.
                this.TotalPrecioProducto = this.Moneda + (value * this.Precio).ToString("#,0.00", System.Globalization.CultureInfo.InvariantCulture);
                this.btnAgregar = "Agregar " + this.TotalPrecioProducto;
                // Cantidad's own notification comes last, after the three derived properties have
                // already raised theirs.
                OnPropertyChanged("Cantidad");
            }
        }

        private List<ESE_GrupoModificador> _ListGrupoModificador;
        /// <summary>
        /// The list is created on the first read. Assigning null only makes the next read create a
        /// fresh empty list, and replacing the list raises no notification.
        /// </summary>
        public List<ESE_GrupoModificador> ListGrupoModificador
        {
            get
            {
                if (_ListGrupoModificador == null)
                {
                    _ListGrupoModificador = new List<ESE_GrupoModificador>();
                }
                return _ListGrupoModificador;
            }
            set
            {
                _ListGrupoModificador = value;
            }
        }

        private bool _IsAgregado;
        public bool IsAgregado
        {
            get
            {
                return _IsAgregado;
            }
            set
            {
                _IsAgregado = value;
                OnPropertyChanged("IsAgregado");
            }
        }

        
        public string IdEmpresaSucursalText { get; set; }
        private double _PrecioTotal;
        public double PrecioTotal
        {
            get
            {
                return _PrecioTotal;
            }
            set
            {
                _PrecioTotal = value;
                OnPropertyChanged("PrecioTotal");
            }
        }

        public string _TotalPrecioProducto;
        public string TotalPrecioProducto
        {
            get
            {
                // When no total has been set yet, this caches Moneda plus "0.00" in the field
                // without notifying. That cached text stays even if Moneda changes later, until
                // Cantidad or the setter overwrites it.
                if (string.IsNullOrEmpty(_TotalPrecioProducto))
                {
                    this._TotalPrecioProducto = this.Moneda +  "0.00";
                }
                return _TotalPrecioProducto;
            }
            set
            {
                _TotalPrecioProducto = value;
                OnPropertyChanged("TotalPrecioProducto");
            }
        }

        string _btnAgregar;
        public string btnAgregar
        {
            get
            {
                // An empty caption falls back to "Agregar " and is cached. Setting Cantidad
                // replaces it with the caption that carries the total.
                if (string.IsNullOrEmpty(_btnAgregar))
                {
                    this._btnAgregar = "Agregar ";
                }

                return _btnAgregar;
            }
            set
            {
                _btnAgregar = value;
                OnPropertyChanged("btnAgregar");
            }
        }

        List<ESE_GrupoModificadorFormat> _ListGrupoModificadorAgregado;

        /// <summary>
        /// Holds the picked modifier groups, each one an ESE_GrupoModificadorFormat collection of
        /// its chosen details. It is lazily created in the same way as ListGrupoModificador.
        /// </summary>
        public List<ESE_GrupoModificadorFormat> ListGrupoModificadorAgregado
        {
            get
            {
                if (_ListGrupoModificadorAgregado == null)
                {
                    _ListGrupoModificadorAgregado = new List<ESE_GrupoModificadorFormat>();
                }
                return _ListGrupoModificadorAgregado;
            }
            set
            {
                _ListGrupoModificadorAgregado = value;
            }
        }

        public string ArrayListDet { get; set; }

        int _IdEmpresa;
        public int IdEmpresa
        {
            get
            {
                return _IdEmpresa;
            }
            set
            {
                _IdEmpresa = value;
                OnPropertyChanged("IdEmpresa");
            }
        }

        int _IdEmpresaSucursal;
        public int IdEmpresaSucursal
        {
            get
            {
                return _IdEmpresaSucursal;
            }
            set
            {
                _IdEmpresaSucursal = value;
                OnPropertyChanged("IdEmpresaSucursal");
            }
        }

        ESE_Empresa _Empresa;
        /// <summary>
        /// Created empty on first read, so member access through Empresa never hits null. The
        /// setter notifies so that a replaced company reaches bound views.
        /// </summary>
        public ESE_Empresa Empresa
        {
            get
            {
                if (_Empresa == null)
                {
                    _Empresa = new ESE_Empresa();
                }
                return _Empresa;
            }
            set
            {
                _Empresa = value;
                OnPropertyChanged("Empresa");
            }
        }

        public int IdPedido { get; set; }
        public int IdPedidoDetalle { get; set; }
        public double SubTotal { get; set;}
        public string SubTotalMoneda { get; set; }
        public string DescripcionCliente { get; set; }
        public string FechaCreacion { get; set; }
        public int IdCategoria { get; set; }
    }

    /// <summary>
    /// Carries the same basic fields as ESE_Articulo, but Cantidad here is an ordinary property:
    /// setting it computes no totals and raises no notification.
    /// </summary>
    public class ESE_ArticuloChanged
    {
        public int IdArticulo { get; set; }
        public string Nombre { get; set; }
        public string Nota { get; set; }
        public double TiempoPreparacion { get; set; }
        public string Descripcion { get; set; }
        public string Moneda { get; set; }
        public double Precio { get; set; }
        public string PrecioMoneda { get; set; }
        public double PorcentajeIGV { get; set; }
        public int IdEtiqueta { get; set; }
        public string Etiqueta { get; set; }
        public string IdEtiquetaText { get; set; }
        public string Foto { get; set; }
        public int Cantidad { get; set; }
    }
}
