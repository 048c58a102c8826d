/*
 * Binds a fixed table of area-type codes, a display label and the element name areaTypeCd to
 * DictionaryBase through its constructor. The only choice left to the caller is nullability, and
 * the parameterless form fixes it to false.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class AreaTypeDic : DictionaryBase
    {
        /// <summary>
        /// Static, so one array instance is shared by every AreaTypeDic and handed to the base
        /// constructor each time; changing an entry would change it for all instances.
        /// </summary>
        private static string[] _listOfAcceptedCodes = new string[] { "ARBOR", "ARBOR-BZ", "BAGNO", "BIND", "BIWAK", "B-Ł", "B-PS", "B-R", "BUD INNE", "CAMP", "CMENT", "CMENT NCZ", "DROGI I", "DROGI L", "DROGI P", "D-STAN", "E-LS", "E-LZ", "E-Ł", "E-N", "E-PS", "E-R", "E-WP", "E-WS", "GR DO REK", "GR POZA LP", "GRODZISKO", "HAL", "HAŁDA N", "H-PS", "INNE BUD", "INNE WYL", "JEZIORO", "JEZIORO P", "KANAŁ", "KOLEJ L", "KOLEJ-TK", "KOP GLIN", "KOP IN", "KOP KAM", "KOP PIAS", "KOP TORF", "KOP ŻW", "L ENERG", "L TELEK", "L-CTWO", "LCTWO-B", "LINIA EN", "LINIA TEL", "LINIE", "LOTNISKO", "LZ-Ł", "LZ-PS", "LZ-R", "Ł", "N KOP", "NARTOST", "N-CTWO", "NCTWO-BI", "OWP", "PARK", "PARKING", "PARKING L", "PAS GR", "PAS GRAN", "PAS PPOŻ", "PIASKI", "PL CH-Ł", "PL CH-PS", "PL CH-R", "PL KRZ-Ł", "PL KRZ-PS", "PL KRZ-R", "PL ŁOW-Ł", "PL ŁOW-PS", "PL ŁOW-R", "PLAC", "PLANT CH", "PLANT KRZ", "PLANT NAS", "PLANT SZ", "PLAŻA", "PŁAZ", "POL ŁOW", "POTOK", "PRZYST", "PS", "R", "REMIZA", "RETENCJA", "ROWY", "ROWY W", "ROWY-R", "RUINY", "RUROCIĄG", "RZEKA", "S", "SKŁAD", "SKŁAD DR", "SKŁAD KOL", "SKŁAD-Ł", "SKŁAD-PS", "SKŁAD-R", "SKOCZNIA", "S-Ł", "S-PS", "S-R", "STADION", "STAW RYB", "STRZEL", "SUKCESJA", "SZ ZAD-Ł", "SZ ZAD-PS", "SZ ZAD-R", "SZCZ CHR", "SZK LEŚNA", "ŚLUZA", "T PRZEM", "TER ZDEW", "TOR SAN", "TORFOW", "TURYST", "U FIZJOGR", "U SKALNY", "UGORY-R", "URZ KOL", "URZ WOD", "WAŁ OCHR", "WAŁ-DROGA", "WIKL", "WODY MOR", "WRZOS", "WYDMA", "WYŁ INNE", "ZAB INNE", "ZADRZEW", "ZBIORNIK", "ZBIORNIK P", "ZIELEŃ", "ZRĄB", "ZWIERZ", "ZWIERZ-BZ" };

        /// <summary>
        /// isNullable goes straight to the base; the code table, label and element name are fixed
        /// for this type.
        /// </summary>
        public AreaTypeDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Rodzaj powierzchni", "areaTypeCd", isNullable)
        { }

        /// <summary>
        /// Chains with false, so a default instance is non-nullable.
        /// </summary>
        public AreaTypeDic()
        : this(false)
        { }
    }
}
