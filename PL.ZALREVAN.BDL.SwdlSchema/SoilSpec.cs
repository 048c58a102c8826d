/*
 * Soil specification with a soil-species code and a soil-level code, each kept in a dictionary
 * wrapper and serialized as text under soilSpeciesCd and soilLevelDicCd. Both wrappers are built
 * in the constructor. Dispose releases each wrapper that Utils.ObjectEqualNull does not report as
 * null, and it does not clear the fields.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "soilSpec")]
    public class SoilSpec : IDisposable
    {
        private SoilSpeciesDic _soilSpeciesDic;
        private SoilLevelDic _soilLevelDic;

        /// <summary>
        /// Kod gatunku gleby
        /// </summary>
        [XmlElement(ElementName = "soilSpeciesCd", Type = typeof(string))]
        public object SoilSpeciesDic
        {
            get
            {
                return _soilSpeciesDic.Value;
            }
            set
            {
                _soilSpeciesDic.Value = value;
            }
        }

        /// <summary>
        /// pH gleby
        /// </summary>
        [XmlElement(ElementName = "soilLevelDicCd", Type = typeof(string))]
        public object SoilLevelDic
        {
            get
            {
                return _soilLevelDic.Value;
            }
            set
            {
                _soilLevelDic.Value = value;
            }
        }

        public SoilSpec()
        {
            // Passing false makes both codes non-nullable, the same as the parameterless
            // constructors of the dictionary classes.
            _soilSpeciesDic = new SoilSpeciesDic(false);
            _soilLevelDic = new SoilLevelDic(false);
        }

        public void Dispose()
        {
            if (!Utils.ObjectEqualNull(_soilSpeciesDic))
                _soilSpeciesDic.Dispose();
            if (!Utils.ObjectEqualNull(_soilLevelDic))
                _soilLevelDic.Dispose();
        }
    }
}
