namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Gatunek rośliny (runa). The codes live in the database dictionary, so every value is
    /// accepted.
    /// </summary>
    public class PlantDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = null;

        public PlantDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Gatunek rośliny", "plantCd", isNullable)
        {
            // No code list to check against.
            _validate = false;
        }

        public PlantDic()
        : this(false)
        { }
    }
}
