/*
 * A dictionary of accepted measure codes, handed to DictionaryBase with a label and the element
 * name measureCd; the constructor flag chooses nullability.
 */
using System;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik kodów wskazówki do prowadzenia działalności gospodarczej
    /// </summary>
    public class MeasureDic : DictionaryBase
    {
        /// <summary>
        /// One static array is shared by every instance.
        /// </summary>
        private static String[] _listOfAcceptedCodes = new String[] {"AGROT", "BRAK WSK", "CP", "CP-P", "CW", "DRZEW", "IA", "IB", "IC", "IIA", "IIAU", "IIB", "IIBU", "IIC", "IICU", "IID", "IIDU", "IIIA", "IIIAU", "IIIB", "IIIBU", "IVA", "IVAU", "IVB", "IVBU", "IVC", "IVCU", "IVD", "IVDU", "MA-FIT", "MA-MIN", "MA-REG", "ODN-HAL", "ODN-IIP", "ODN-LUK", "ODN-PLAN", "ODN-POR", "ODN-ZŁOŻ", "ODN-ZRB", "PIEL", "PŁAZ", "PODSZ", "POPR", "PRZEST", "TP", "TW", "V", "ZAL-NIEU", "Z-PIELD", "Z-PIELK", "Z-SADZD", "Z-SADZK"};

        public MeasureDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Typ wskazówki", "measureCd", isNullable) {
                // This runs after the base constructor, so this false overrides whatever the base
                // set for _validate.
                _validate = false;
            }

        /// <summary>
        /// A default instance is not nullable.
        /// </summary>
        public MeasureDic() : this(false){}
    }
}
