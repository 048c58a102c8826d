/*
 * A soil-level dictionary whose four codes, label and element name soilLevelDicCd go to
 * DictionaryBase; the parameterless constructor passes isNullable as false.
 */
using System;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik poziomu zalegania materiału glebowego
    /// </summary>
    public class SoilLevelDic : DictionaryBase
    {
        private static String[] _listOfAcceptedCodes = new String[] { "/", "//", "///", "////" };

        public SoilLevelDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Położenie/ poziom zalegania gleby", "soilLevelDicCd", isNullable) { }

        public SoilLevelDic()
            : this(false) { }
    }
}
