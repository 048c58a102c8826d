/*
 * Supplies DictionaryBase with a static array of forest function codes, a label and the
 * forestFuncCd element name; new ForestFuncDic() is the same as new ForestFuncDic(false).
 */
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Przeznaczenie drzewostanu.
    /// </summary>
    public class ForestFuncDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] {@"GOSP",
@"OCHR",
@"REZ",
@"REZ CZ",
@"REZ Ś"
};

        public ForestFuncDic(bool isNullable) : base(_listOfAcceptedCodes, "Funkcja lasu", "forestFuncCd", isNullable)
        {
        }

        public ForestFuncDic() : this(false)
        {
        }
    }
}
