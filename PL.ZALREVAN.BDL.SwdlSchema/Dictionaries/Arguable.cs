/*
 * Two-code dictionary accepting only T and N under the element name arguable; the parameterless
 * constructor makes it non-nullable.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class Arguable : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] { "T", "N" };

        public Arguable(bool isNullable)
            : base(_listOfAcceptedCodes, "Arguable", "arguable", isNullable)
        { }

        public Arguable()
        : this(false)
        { }
    }
}
