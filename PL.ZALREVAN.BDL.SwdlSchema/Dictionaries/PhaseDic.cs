/*
 * Defines the stand-phase dictionary; its Value accepts only the four listed codes, and the
 * parameterless constructor makes it non-nullable, so cleared values become an empty string.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Faza drzewostanu
    /// </summary>
    public class PhaseDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = { "ODNOW", "OPTYMAL", "PRZEJŚĆ", "TERMINAL" };

        public PhaseDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Faza drzewostanu", "phaseCd", isNullable)
        {
        }

        public PhaseDic()
            : this(false)
        {
        }
    }
}
