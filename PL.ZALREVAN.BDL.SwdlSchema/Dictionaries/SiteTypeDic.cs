/*
 * Gives DictionaryBase the site type codes, a label and the siteTypeCd element name. Several codes
 * contain Polish letters, so the source must stay in an encoding the compiler reads correctly. The
 * default constructor gives a non-nullable instance.
 */
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class SiteTypeDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes = new string[] {@"BB",
@"BGB",
@"BGŚW",
@"BGW",
@"BMB",
@"BMGB",
@"BMGŚW",
@"BMGW",
@"BMŚW",
@"BMW",
@"BMWYŻŚW",
@"BMWYŻW",
@"BS",
@"BŚW",
@"BW",
@"BWG",
@"LGŚW",
@"LGW",
@"LŁ",
@"LŁG",
@"LŁWYŻ",
@"LMB",
@"LMGŚW",
@"LMGW",
@"LMŚW",
@"LMW",
@"LMWYŻŚW",
@"LMWYŻW",
@"LŚW",
@"LW",
@"LWYŻŚW",
@"LWYŻW",
@"OL",
@"OLJ",
@"OLJG",
@"OLJWYŻ"
};

        public SiteTypeDic(bool isNullable) : base(_listOfAcceptedCodes, "Typ siedliska leśnego", "siteTypeCd", isNullable)
        {
        }

        public SiteTypeDic() : this(false)
        {
        }
    }
}
