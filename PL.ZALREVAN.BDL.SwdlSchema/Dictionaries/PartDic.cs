namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Udział gatunku w piętrze. The codes live in the database dictionary, so every value is
    /// accepted.
    /// </summary>
    public class PartDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = null;

        public PartDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Udział", "partCd", isNullable)
        {
            // No code list to check against.
            _validate = false;
        }

        public PartDic()
        : this(false)
        { }
    }
}
