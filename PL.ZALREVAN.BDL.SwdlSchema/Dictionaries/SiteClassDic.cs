/*
 * A site-class dictionary that passes six codes and the element name siteClassCd to
 * DictionaryBase; default instances are not nullable.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class SiteClassDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] { "I", "IA", "II", "III", "IV", "V" };

        public SiteClassDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Bonitacja", "siteClassCd", isNullable) { }

        public SiteClassDic()
            : this(false) { }
    }
}
