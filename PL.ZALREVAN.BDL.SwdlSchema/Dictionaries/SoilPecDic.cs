/*
 * Two-code dictionary for soilPecCd; the parameterless constructor passes false, so default
 * instances are non-nullable.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class SoilPecDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] { "POROL", "ZREK" };

        public SoilPecDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Cecha gleby", "soilPecCd", isNullable)
        { }

        public SoilPecDic()
        : this(false)
        { }
    }
}
