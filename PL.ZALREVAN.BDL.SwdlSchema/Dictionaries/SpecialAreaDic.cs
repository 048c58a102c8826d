/*
 * Dictionary of ten codes for specialAreaCd; BAGNO, REMIZA and POL ŁOW also appear in the
 * area-type table, but each class keeps its own array.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class SpecialAreaDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] { "BAGNO", "D LUKA", "D PRZEZ", "GNIA", "KĘPA", "LUKA", "OD GNIA", "POL ŁOW", "REMIZA", "SZK" };

        public SpecialAreaDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Kody powierzchni niestanowiącej wydzielenia", "specialAreaCd", isNullable)
        { }

        public SpecialAreaDic()
        : this(false)
        { }
    }
}
