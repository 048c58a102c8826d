/*
 * Area-use dictionary with no code table: null is passed to the base, and the inherited _validate
 * flag is cleared after the base constructor has run.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class AreaUseDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = null;

        public AreaUseDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Typ powierzchni", "areaUseCd", isNullable)
        {
            _validate = false;
        }

        public AreaUseDic()
        : this(false)
        { }
    }
}
