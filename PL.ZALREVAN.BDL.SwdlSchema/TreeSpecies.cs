/*
 * Models one treeSpecies entry. Each value lives in a dictionary or number wrapper, and the
 * matching object property forwards to that wrapper's Value. Type = typeof(string) tells
 * XmlSerializer to treat these properties as text, so they are read and written as plain elements.
 * The constructor must create every wrapper first, because each accessor dereferences its field.
 * Dispose releases the four dictionaries.
 */
using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    [Serializable]
    [XmlRoot(ElementName ="treeSpecies")]
    public class TreeSpecies : IDisposable
    {
        /// <summary>
        /// Słownik ze skróconymi nazwami gatunków drzew
        /// </summary>
        private SpeciesDic _speciesDic;

        [XmlElement(ElementName="speciesCd", Type=typeof(string))]
        public object SpeciesDic
        {
            get { return _speciesDic.Value; }
            set { _speciesDic.Value = value; }
        }
        
        /// <summary>
        /// Słownik części 
        /// </summary>
        private PartDic _partDic;

        [XmlElement(ElementName="partCd", Type=typeof(string))]
        public object PartDic
        {
            get { return _partDic.Value; }
            set { _partDic.Value = value; }
        }
        
        /// <summary>
        /// Wiek gatunku
        /// </summary>
        private XmlInt _speciesAge;

        [XmlElement(ElementName = "speciesAge", Type = typeof(string))]
        public object SpeciesAge
        {
            get { return _speciesAge.Value; }
            set { _speciesAge.Value = value; }
        }

        /// <summary>
        /// Pierśnica w centymetrach (zaokrąglona w dół).
        /// </summary>
        private XmlInt _bhd;

        /// <summary>
        /// With the nullable XmlInt, setting "23" stores the parsed 23, which reads back as "23".
        /// An empty string stores null, and XmlSerializer then omits the element. The value "23.5"
        /// fails Int32.Parse and raises InvalidCastException.
        /// </summary>
        [XmlElement(ElementName = "bhd", Type = typeof(string))]
        public object Bhd
        {
            get { return _bhd.Value; }
            set { _bhd.Value = value; }
        }

        /// <summary>
        /// Wysokość całkowita w decymetrach.
        /// </summary>
        private XmlInt _height;

        [XmlElement(ElementName = "height", Type = typeof(string))]
        public object Height
        {
            get { return _height.Value; }
            set { _height.Value = value; }
        }

        /// <summary>
        /// Objętość w metrach sześciennych.
        /// </summary>
        private XmlDouble _volume;

        [XmlElement(ElementName="volume", Type=typeof(string))]
        public object Volume
        {
            get { return _volume.Value; }
            set { _volume.Value = value; }
        }

        /// <summary>
        /// Słownik jakość caryzny
        /// </summary>
        private TechQualityDic _techQualityDic;

        [XmlElement(ElementName="techQualityCd", Type=typeof(string))]
        public object TechQualityDic
        {
            get { return _techQualityDic.Value; }
            set { _techQualityDic.Value = value; }
        }

        /// <summary>
        /// Słownik jakość kłody
        /// </summary>
        private SiteClassDic _siteClassDic;

        [XmlElement(ElementName="siteClassCd", Type=typeof(string))]
        public object SiteClassDic
        {
            get { return _siteClassDic.Value; }
            set { _siteClassDic.Value = value; }
        }

        public TreeSpecies()
        {
            // Only the species wrapper is created non-nullable. The XmlInt wrappers below are
            // nullable, so when unset they return null, where a non-nullable XmlInt would return
            // an empty string.
            _speciesDic = new SpeciesDic(false);
            _partDic = new PartDic(true);

            _speciesAge = new XmlInt(true);
            _bhd = new XmlInt(true);
            _height = new XmlInt(true);
            _volume = new XmlDouble(true);

            _techQualityDic = new TechQualityDic(true);
            _siteClassDic = new SiteClassDic(true);
        }

        #region IDisposable Members

        public void Dispose()
        {
            // The XmlInt and XmlDouble fields are not disposed here, and the XmlInt type has no
            // Dispose method. No field is reset to null, so calling Dispose again repeats each
            // call.
            if (!SwdlSchema.Utils.ObjectEqualNull(_speciesDic))
            {
                _speciesDic.Dispose();
            }

            if (!SwdlSchema.Utils.ObjectEqualNull(_partDic))
            {
                _partDic.Dispose();
            }

            if (!SwdlSchema.Utils.ObjectEqualNull(_techQualityDic))
            {
                _techQualityDic.Dispose();
            }

            if (!SwdlSchema.Utils.ObjectEqualNull(_siteClassDic))
            {
                _siteClassDic.Dispose();
            }
        }

        #endregion
    }
}
