/*
 * Describes one company as a bindable model: name, image, currency, delivery cost figures,
 * coordinates, distance and its tags. Only MonedaCostoEnvio, the three CostoEnvio values and
 * Distancia raise change notifications. The rest are plain properties, set by whoever fills the
 * object. The class derives none of these values from another, so callers must keep the numeric
 * costs, the formatted MonedaCostoEnvio, Distancia and KMs consistent themselves.
 */
using CynoZa.XamarinForms;
using System.Collections.Generic;

namespace Zenlano.Model
{
    public class ESE_Empresa : QuadatroNotifyPropertyChanged
    {
        public int IdEmpresa { get; set; }
        public string Nombre { get; set; }
        public string Nota { get; set; }
        public string Imagen { get; set; }
        public string Moneda { get; set; }

        string _MonedaCostoEnvio;
        public string MonedaCostoEnvio
        {
            get
            {
                // A null or empty value is replaced by the fixed text "S/.0.00" and cached without
                // a notification, so the getter never returns null or empty.
                if (string.IsNullOrEmpty(_MonedaCostoEnvio))
                {
                    _MonedaCostoEnvio = "S/.0.00";
                }
                return _MonedaCostoEnvio;
            }
            set
            {
                _MonedaCostoEnvio = value;
                OnPropertyChanged("MonedaCostoEnvio");
            }
        }


        private double _CostoEnvio;
        public double CostoEnvio
        {
            get
            {
                return _CostoEnvio;
            }
            set
            {
                _CostoEnvio = value;
                OnPropertyChanged("CostoEnvio");
            }
        }

        private double _CostoEnvioBase;
        public double CostoEnvioBase
        {
            get
            {
                return _CostoEnvioBase;
            }
            set
            {
                _CostoEnvioBase = value;
                OnPropertyChanged("CostoEnvioBase");
            }
        }

        private double _CostoEnvioKm;
        public double CostoEnvioKm
        {
            get
            {
                return _CostoEnvioKm;
            }
            set
            {
                _CostoEnvioKm = value;
                OnPropertyChanged("CostoEnvioKm");
            }
        }

        /// <summary>
        /// Starts as the text "0" rather than null.
        /// </summary>
        public string CalificacionPorcentaje { get; set; } = "0";
        public string Tiempo { get; set; }
        private List<ESE_Etiqueta> _ListESE_Etiqueta;
        public List<ESE_Etiqueta> ListESE_Etiqueta
        {
            get
            {
                // Lazily created, so reads never return null. Assigning null only leads to a fresh
                // empty list on the next read.
                if (_ListESE_Etiqueta == null) {
                    _ListESE_Etiqueta = new List<ESE_Etiqueta>();
                }
                return _ListESE_Etiqueta;
            }
            set
            {
                _ListESE_Etiqueta = value;
            }
               
        }
        public int IdCategoria { get; set; }
        public string IdSucursales { get; set; }
        public double Latitud { get; set; }
        public double Longitud { get; set; }
        /// <summary>
        /// Kept as a separate string; nothing in this class computes it from Distancia or the
        /// coordinates.
        /// </summary>
        public string KMs { get; set; }
        private double _Distancia;
        public double Distancia { 
            get
            {
                return _Distancia;
            }
            set
            {
                _Distancia = value;
                OnPropertyChanged("Distancia");
            }
        }
        public int IdDatosEmpresa { get; set; }
    }
   
}
