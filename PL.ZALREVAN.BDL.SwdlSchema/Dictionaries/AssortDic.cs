namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    
    
    /// <summary>
    /// Code list for timber assortments and assortment groups; STOS and SZTUKA are accepted here
    /// alongside the short codes.
    /// </summary>
    public class AssortDic: DictionaryBase
    {
        
        /// <summary>
        /// Konstruktor klasy wywołujący konstruktor klasy DictionaryBase z parametrami.
        /// </summary>
        public AssortDic(bool isNullable): 
                base(_listOfAcceptedCodes, "Sortyment/ grupa sortymentowa", "assortCd", isNullable)
        {
        }

        /// <summary>
        /// Konstruktor klasy zapewniający domyślne działanie metody <i>IsNullable</i>. Wywołuje konstruktor z parametrem.
        /// </summary>
        public AssortDic(): this(false)
        {
        }

        /// <summary>
        /// Słownik - Sortyment
        /// </summary>
        private static string[] _listOfAcceptedCodes = new string[] {
                "WA", 
                "WB", 
                "WC", 
                "WD", 
                "S1", 
                "S2", 
                "S3", 
                "S4", 
                "M", 
                "K", 
                "Z", 
                "STOS", 
                "SZTUKA"};
    }
    
}
