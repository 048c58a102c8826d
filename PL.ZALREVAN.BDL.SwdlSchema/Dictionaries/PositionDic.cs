namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    
    
    /// <summary>
    /// Code list for the position field of a subarea. Values must match these strings exactly,
    /// including the spaces and Polish letters.
    /// </summary>
    public class PositionDic: DictionaryBase
    {
        
        /// <summary>
        /// Konstruktor klasy wywołujący konstruktor klasy DictionaryBase z parametrami.
        /// </summary>
        public PositionDic(bool isNullable): 
                base(_listOfAcceptedCodes, "Położenie", "positionCd", isNullable)
        {
        }

        /// <summary>
        /// Konstruktor klasy zapewniający domyślne działanie metody <i>IsNullable</i>. Wywołuje konstruktor z parametrem.
        /// </summary>
        public PositionDic(): this(false)
        {
        }

        /// <summary>
        /// Słownik - Położenie
        /// </summary>
        private static string[] _listOfAcceptedCodes = new string[] {
                "DOL RZ", 
                "GRZBIET", 
                "KOTL", 
                "PŁAS", 
                "PODN ST", 
                "SPŁASZCZ", 
                "STOK", 
                "STOK DOL", 
                "STOK GÓR", 
                "STOK ŚR", 
                "WIERZCH", 
                "ZAGŁ", 
                "ZAGŁ BOP"};
    }
    
}
