/*
 * A dictionary of natural-feature codes, built by handing a static array, a label and the element
 * name phenomenaCd to DictionaryBase.
 */
using System;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik kodów osobliwości przyrodniczych
    /// </summary>
    public class PhenomenaDic : DictionaryBase
    {
        private static String[] _listOfAcceptedCodes = new String[] {"BAGNA", "BŁOTA", "DRZEWO", "GAWRA", "GŁAZY", "GROTY", "JARY", "JASKINIE", "KAMIEŃCE", "MOCZARY", "MOGIŁA", "OCZKA", "OPARZEL", "PIARGI", "PŁAT ROŚ", "PS RUCH", "RUMOWIS", "SKAŁKI", "SKAŁY", "SOLNISKA", "STRZECZ", "TOPIEL", "TORF", "WODOSPAD", "WYCHOD", "WYDMY", "WYWIETRZ", "ŹRÓDŁA", "ŻEREMIA"};

        public PhenomenaDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Kod osobliowości przyrodniczej.", "phenomenaCd", isNullable) { }

        /// <summary>
        /// This chains to the flag constructor with false, so a default instance is not nullable.
        /// </summary>
        public PhenomenaDic()
            : this(false) { }
    }
}
