/*
 * A mixture-code dictionary that hands its fixed code array, label and element name mixtureCd to
 * DictionaryBase; the parameterless constructor makes it non-nullable.
 */
using System;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik kodów zmieszania
    /// </summary>
    public class MixtureDic : DictionaryBase
    {
        private static String[] _listOfAcceptedCodes = new String[] {"DKĘP", "GRP", "JDN", "KĘP", "PAS", "RZĘD", "SMUG", "WKĘP"};

        public MixtureDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Zmieszanie", "mixtureCd", isNullable) { }

        public MixtureDic()
            : this(false) { }
    }
}
