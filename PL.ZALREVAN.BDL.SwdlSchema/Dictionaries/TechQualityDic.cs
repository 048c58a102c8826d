/*
 * Defines the technical-quality dictionary; the codes are strings, so assigning the integer 2
 * converts via ToString to "2" and is accepted, while 5 throws.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Jakość techniczna
    /// </summary>
    public class TechQualityDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = { "1","2","3","4" };

        public TechQualityDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Jakość techniczna", "techQualityCd", isNullable)
        {
        }

        public TechQualityDic()
            : this(false)
        {
        }
    }
}
