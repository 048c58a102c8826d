namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    
    
    /// <summary>
    /// Code list for tree density in a tree layer, serialized as densityCd.
    /// </summary>
    public class DensityDic: DictionaryBase
    {
        
        /// <summary>
        /// Konstruktor klasy wywołujący konstruktor klasy DictionaryBase z parametrami.
        /// </summary>
        public DensityDic(bool isNullable): 
                base(_listOfAcceptedCodes, "Zagęszczenie drzew w warstwie", "densityCd", isNullable)
        {
        }

        /// <summary>
        /// Konstruktor klasy zapewniający domyślne działanie metody <i>IsNullable</i>. Wywołuje konstruktor z parametrem.
        /// </summary>
        public DensityDic(): this(false)
        {
        }

        /// <summary>
        /// Słownik - Zagęszczenie drzew w warstwie
        /// </summary>
        private static string[] _listOfAcceptedCodes = new string[] {
                "LUŹ", 
                "PEŁ", 
                "PRZ", 
                "UM"};
    }
    
}
