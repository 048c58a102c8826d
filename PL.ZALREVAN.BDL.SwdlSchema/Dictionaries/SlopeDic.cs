/*
 * Dictionary of six slope codes, each beginning with ST and a space, for slopeCd; default
 * instances are non-nullable.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class SlopeDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] { "ST BSTR", "ST ŁAG", "ST POCH", "ST SPAD", "ST STR", "ST URW" };

        public SlopeDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Opis stoku", "slopeCd", isNullable)
        { }

        public SlopeDic()
        : this(false)
        { }
    }
}
