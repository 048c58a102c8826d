namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    
    
    /// <summary>
    /// Code list for degradation, serialized as degradationCd; SubareaData creates this field as
    /// nullable.
    /// </summary>
    public class DegradationDic: DictionaryBase
    {
        
        /// <summary>
        /// Konstruktor klasy wywołujący konstruktor klasy DictionaryBase z parametrami.
        /// </summary>
        public DegradationDic(bool isNullable): 
                base(_listOfAcceptedCodes, "Degradacja", "degradationCd", isNullable)
        {
        }

        /// <summary>
        /// Konstruktor klasy zapewniający domyślne działanie metody <i>IsNullable</i>. Wywołuje konstruktor z parametrem.
        /// </summary>
        public DegradationDic(): this(false)
        {
        }

        /// <summary>
        /// Słownik - Degradacja
        /// </summary>
        private static string[] _listOfAcceptedCodes = new string[] {
                "D1", 
                "D2", 
                "D3", 
                "N1", 
                "N2", 
                "Z1", 
                "Z2", 
                "Z3"};
    }
    
}
