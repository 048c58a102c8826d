/*
 * Dictionary of eight exposure codes for exposureCd; the parameterless constructor chains with
 * false, so default instances are non-nullable.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class ExposureDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] { "E", "N", "NE", "NW", "S", "SE", "SW", "W" };

        public ExposureDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Wystawa", "exposureCd", isNullable)
        { }

        public ExposureDic()
        : this(false)
        { }
    }
}
