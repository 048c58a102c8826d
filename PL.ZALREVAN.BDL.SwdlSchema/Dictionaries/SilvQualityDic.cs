/*
 * Dictionary for silvQualityCd whose 16 two-digit codes pair each first digit from 1 to 4 with
 * each second digit from 1 to 4; default instances are non-nullable.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class SilvQualityDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] { "11", "12", "13", "14", "21", "22", "23", "24", "31", "32", "33", "34", "41", "42", "43", "44" };

        public SilvQualityDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Jakość hodowlana drzewostanu", "silvQualityCd", isNullable)
        { }

        public SilvQualityDic()
        : this(false)
        { }
    }
}
