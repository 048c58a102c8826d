/*
 * Defines the soil-subtype dictionary, restricting Value to the listed codes and defaulting to a
 * non-nullable instance whose cleared value is an empty string.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Podtyp gleby
    /// </summary>
    public class SoilSubtypeDic : DictionaryBase
    {
        /// <summary>
        /// Matching is case-sensitive, so "CZw" is accepted while "Czw" or "czw" throws
        /// InvalidCastException; entries like "MŁ" must match character for character.
        /// </summary>
        private static string[] _listOfAcceptedCodes = { "AK","AKb","AKhs","AKl","AKrs","AR","ARb","ARi","ARw","AU","AUi","AUp","AUpr","AUsł","B","Bgms","Bgts","Bgw","Blgw","Blw","BR","BRb","BRk","BRs","BRw","BRwy","Bw","C","Csz","Cwybr","Cwyog","Cwyw","CZ","CZbr","CZms","CZw","Czwy","D","Dbr","Di","Dp","Dw","G","Gm","Gmł","Gms","Gp","Grd","Gt","Gts","Gw","IR","IS","M","MD","MDbr","MDi","MDM","MDp","MDw","Mgy","MŁ","MŁgy","MŁt","MŁw","Mmł","Mn","MR","MRm","MRms","MRw","Mt","OC","OG","OGam","OGb","OGSt","OGSts","OGSw","OGw","P","Pb","Pbr","PE","Pog","PR","PRbr","PRi","PRw","Pw","R","Rbr","Rbt","Rc","Rcz","RD","RDb","RDbr","RDw","Rir","Risk","RN","RNb","RNbr","RNbt","RNw","Rp","Rw","T","Tn","Tp","Tw" };

        public SoilSubtypeDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Podtyp gleby", "soilSubTypeCd", isNullable)
        {
        }

        public SoilSubtypeDic()
            : this(false)
        {
        }
    }
}
