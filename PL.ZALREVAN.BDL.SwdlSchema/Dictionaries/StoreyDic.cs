/*
 * Dictionary of thirteen storey codes under the element name storeyCd, the same name TreeLayer
 * gives the property that wraps it; default instances are non-nullable.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class StoreyDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] { "DRZEW", "IIP", "IP", "NAL", "PLANT", "PODR", "PODRII", "PODS", "PODSZ", "PRZES", "SAMOS", "ZADRZEW", "ZAKRZEW" };

        public StoreyDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Kod warstwy drzewostanu", "storeyCd", isNullable)
        { }

        public StoreyDic()
        : this(false)
        { }
    }
}
