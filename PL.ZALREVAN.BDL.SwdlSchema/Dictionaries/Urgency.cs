/*
 * Accepts only T and N, the same pair as Arguable, under the element name urgency; default
 * instances are non-nullable.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class Urgency : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] { "T", "N" };

        public Urgency(bool isNullable)
            : base(_listOfAcceptedCodes, "Pilność zabiegu", "urgency", isNullable)
        { }

        public Urgency()
        : this(false)
        { }
    }
}
