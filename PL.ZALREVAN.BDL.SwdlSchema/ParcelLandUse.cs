using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Klasa jest elementem listy użytków gruntowych
    /// Wraz z atrybutami (kod użytku oraz powierzchnia)
    /// Użytki klasy VI i VIz oznacza się jako grunty na których rośnie drzewostan
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName="ParcelLandUse")]
    public class ParcelLandUse : IDisposable
    {
        /// <summary>
        /// Słownik określający użytek gruntowny dla powierzchni 
        /// na której wyznaczona jest dana powierzchnia wydzielenia.
        /// </summary>
        private AreaUseDic _areaUseCd;

        /// <summary>
        /// The element is written as a string. Assigning a code outside the accepted list goes
        /// through AreaUseDic's own checks.
        /// </summary>
        [XmlElement(ElementName = "AreaUseDic", Type = typeof(string))]
        public object AreaUseDic
        {
            get { return _areaUseCd.Value; }
            set { _areaUseCd.Value = value; }
        }

        /// <summary>
        /// Słownik określający wyróżnik rozszrzenia użytku gruntowego.
        /// Definiuje chemizm i właściowści gruntu.
        /// </summary>
        private SoilQualityDic _soilQualityCd;

        [XmlElement(ElementName = "SoilQualityDic", Type = typeof(string))]
        public object SoilQualityDic
        {
            get { return _soilQualityCd.Value; }
            set { _soilQualityCd.Value = value; }
        }

        /// <summary>
        /// Pole powierzchni użytku gruntowego w hektarach.
        /// </summary>
        private XmlDouble _landUseArea;

        /// <summary>
        /// Area in hectares, held in an XmlDouble. Conversion and the handling of empty input are
        /// left to that wrapper.
        /// </summary>
        [XmlElement(ElementName = "LandUseArea", Type = typeof(string))]
        public object LandUseArea
        {
            get { return _landUseArea.Value; }
            set { _landUseArea.Value = value; }
        }

        /// <summary>
        /// All three fields are created as non-nullable, so an empty value reads back as an empty
        /// string rather than null.
        /// </summary>
        public ParcelLandUse()
        {
            _areaUseCd = new AreaUseDic(false);
            _soilQualityCd = new SoilQualityDic(false);
            _landUseArea = new XmlDouble(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes nothing, so the dictionary fields are not released here.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
