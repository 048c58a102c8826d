/*
 * One stand layer with a storey code, a density index, five further dictionary codes and a nested
 * LayerSpecies element. Simple values live in wrapper objects and are exposed as object properties
 * that XmlSerializer writes as text, while LayerSpecies is serialized as its own element
 * structure. The constructor builds every wrapper, so the value properties never meet a null
 * wrapper, and only the storey code is non-nullable. Dispose releases the six dictionary wrappers
 * and LayerSpecies but not the XmlDouble index.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
    using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "treeLayer")]
    public class TreeLayer : IDisposable
    {
        /// <summary>
        /// Non-nullable, unlike every other wrapper in this layer; StoreyDic accepts thirteen codes
        /// and names its element storeyCd, matching the attribute below.
        /// </summary>
        private StoreyDic _storeyDic;
        private XmlDouble _standdensityIndex;
        private MixtureDic _mixtureDic;
        private DensityDic _densityDic;
        private LocationDic _locationDic;
        private TreeStockDic _treeStockDic;
        private SilvQualityDic _silvQualityDic;
        /// <summary>
        /// Unlike the wrappers, this object is exposed directly, so a caller can replace it or set
        /// it to null through the setter.
        /// </summary>
        private LayerSpecies _layerSpecies;

        /// <summary>
        /// Kod warstwy drzewostanu
        /// </summary>
        [XmlElement(ElementName = "storeyCd", Type = typeof(string))]
        public object StoreyDic
        {
            get
            {
                return _storeyDic.Value;
            }
            set
            {
                _storeyDic.Value = value;
            }
        }

        /// <summary>
        /// Wskaźnik zwarcia warstwy
        /// </summary>
        [XmlElement(ElementName = "standdensityIndex", Type = typeof(string))]
        public object StanddensityIndex
        {
            get
            {
                return _standdensityIndex.Value;
            }
            // Text from XML is passed to the XmlDouble wrapper as a string, and conversion is left
            // to that wrapper.
            set
            {
                _standdensityIndex.Value = value;
            }
        }

        /// <summary>
        /// Kod struktury gatunkowej warstwy drzewostanu
        /// </summary>
        [XmlElement(ElementName = "mixtureCd", Type = typeof(string))]
        public object MixtureDic
        {
            get
            {
                return _mixtureDic.Value;
            }
            set
            {
                _mixtureDic.Value = value;
            }
        }

        /// <summary>
        /// Kod ewenentnego zwarcia B/C
        /// </summary>
        [XmlElement(ElementName = "densityCd", Type = typeof(string))]
        public object DensityDic
        {
            get
            {
                return _densityDic.Value;
            }
            set
            {
                _densityDic.Value = value;
            }
        }

        /// <summary>
        /// Kod usytuowania warstwy zasobu kategorii "D" lub kryterium kwalifikacji do rębni rozproszonej
        /// </summary>
        [XmlElement(ElementName = "locationCd", Type = typeof(string))]
        public object LocationDic
        {
            get
            {
                return _locationDic.Value;
            }
            set
            {
                _locationDic.Value = value;
            }
        }

        /// <summary>
        /// Kod kryterium stałej tendencji wzrostu zasobu warstwy drzewostanu na powierzchniach INTEGROWANEJ ZASOBOWO
        /// </summary>
        [XmlElement(ElementName = "treeStockCd", Type = typeof(string))]
        public object TreeStockDic
        {
            get
            {
                return _treeStockDic.Value;
            }
            set
            {
                _treeStockDic.Value = value;
            }
        }

        /// <summary>
        /// Kod jakości hodowlanej drzewostanu
        /// </summary>
        [XmlElement(ElementName = "silvQualityCd", Type = typeof(string))]
        public object SilvQualityDic
        {
            // SilvQualityDic accepts the 16 two-digit codes; here it is created with true rather
            // than the default false.
            get
            {
                return _silvQualityDic.Value;
            }
            set
            {
                _silvQualityDic.Value = value;
            }
        }

        /// <summary>
        /// Lista gatunków koniecznych (obligatoryjnych)
        /// </summary>
        [XmlElement(ElementName = "layerSpecies")]
        public LayerSpecies LayerSpecies
        {
            get
            {
                return _layerSpecies;
            }
            // Setting null is allowed, because Dispose checks for it before releasing.
            set
            {
                _layerSpecies = value;
            }
        }

        public TreeLayer()
        {
            _storeyDic = new StoreyDic(false);
            // The index is the only wrapper that is not a dictionary, and Dispose does not release
            // it.
            _standdensityIndex = new XmlDouble(true);
            _mixtureDic = new MixtureDic(true);
            _densityDic = new DensityDic(true);
            _locationDic = new LocationDic(true);
            _treeStockDic = new TreeStockDic(true);
            _silvQualityDic = new SilvQualityDic(true);
            // Created empty, so a new layer still serializes a layerSpecies element.
            _layerSpecies = new LayerSpecies();
        }

        public void Dispose()
        {
            // Each field is checked with Utils.ObjectEqualNull before its Dispose, and the fields
            // keep their references afterwards.
            if (!Utils.ObjectEqualNull(_storeyDic))
                _storeyDic.Dispose();
            if (!Utils.ObjectEqualNull(_mixtureDic))
                _mixtureDic.Dispose();
            if (!Utils.ObjectEqualNull(_densityDic))
                _densityDic.Dispose();
            if (!Utils.ObjectEqualNull(_locationDic))
                _locationDic.Dispose();
            if (!Utils.ObjectEqualNull(_treeStockDic))
                _treeStockDic.Dispose();
            if (!Utils.ObjectEqualNull(_silvQualityDic))
                _silvQualityDic.Dispose();
            if (!Utils.ObjectEqualNull(_layerSpecies))
                _layerSpecies.Dispose();
        }
    }
}
