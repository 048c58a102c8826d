/*
 * A soil-quality dictionary built on DictionaryBase with the element name soilQualityCd, with
 * _validate cleared after base construction.
 */
using System;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik kodów jakości gleby - DEPRECATED
    /// </summary>
    [Serializable()]
    [XmlRoot("SoilQualityCd")]
    public class SoilQualityDic : DictionaryBase
    {
        /// <summary>
        /// This field has no initializer, so the array handed to the base constructor is null.
        /// </summary>
        private static String[] _listOfAcceptedCodes;

        public SoilQualityDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Klasa jakości gleby", "soilQualityCd", isNullable) {
                _validate = false;
            }

        public SoilQualityDic() : this(false){}
    }
}
