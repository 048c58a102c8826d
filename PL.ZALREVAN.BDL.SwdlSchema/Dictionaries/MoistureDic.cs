/*
 * A soil moisture dictionary that passes its static code array, label and the element name
 * moistureCd to DictionaryBase; the parameterless form is non-nullable.
 */
using System;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik kodów uwilgotnienia gleby
    /// </summary>
    public class MoistureDic : DictionaryBase
    {
        private static String[] _listOfAcceptedCodes = new String[] {"BBM", "BM", "BO", "BSO", "ŁN", "ŁP", "ŁZ", "SŚ", "SU", "Ś", "WO", "WSW", "WW"};

        public MoistureDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Uwilgotnienie", "moistureCd", isNullable) { }

        public MoistureDic()
            : this(false) { }
    }
}
