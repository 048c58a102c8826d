/*
 * Binds a fixed array of cause codes, a label and the causeCd element name to DictionaryBase; the
 * parameterless form is not nullable.
 */
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class CauseDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] {@"ANTROP",
@"EROZJA",
@"GRZYBY",
@"IMISJE",
@"INNE",
@"KLIMAT",
@"OWADY",
@"POŻAR",
@"WODNE",
@"ZWIERZ"
};

        public CauseDic(bool isNullable) : base(_listOfAcceptedCodes, "Przyczyna uszkodzeń", "causeCd", isNullable)
        {
        }

        public CauseDic() : this(false)
        {
        }
    }
}
