/*
 * Describes the F_AROD_SOIL_SPEC table. The nested fields class supplies four required column
 * names to its base. GetSwdlSelectString builds the query for one ARODES_INT_NUM, ordered by that
 * key and then by SOIL_RANK_ORDER.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FArodSoilSpecInfo : TableInfoBase
    {        
        public const string TABLE_NAME = "F_AROD_SOIL_SPEC";
        
        public FArodSoilSpecFieldsInfo FieldNames
        {
            get { return  _fields as FArodSoilSpecFieldsInfo; }
        }

        public FArodSoilSpecInfo(List<string> fields) : base(TABLE_NAME, new FArodSoilSpecFieldsInfo(fields)){}

        public string GetSwdlSelectString(int arodesIntNum)
        {
            string retStr = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {2}, {4} ASC";

            // Format slot {2} is used twice, so the key column is both the filter and the first
            // sort key; for 7 the filter reads ARODES_INT_NUM = 7.
            retStr = String.Format(retStr, String.Join(",", _fields.ToArray()), _tableName, FieldNames.ArodesIntNum, arodesIntNum, FieldNames.SoilRankOrder);

            return retStr;
        }
        
        public class FArodSoilSpecFieldsInfo : TableFieldsInfoBase
        {  
            private static string[] LIST_OF_REQUIRED_FIELDS = { "ARODES_INT_NUM", "SOIL_LEVEL_CD", "SOIL_SPECIES_CD", "SOIL_RANK_ORDER" };

            /// <summary>
            /// The properties read fixed indexes into the static array, so its order fixes the name
            /// each one returns.
            /// </summary>
            public string ArodesIntNum { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string SoilLevelCd { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string SoilSpeciesCd { get { return LIST_OF_REQUIRED_FIELDS[2]; } }
            public string SoilRankOrder { get { return LIST_OF_REQUIRED_FIELDS[3]; } }

            public FArodSoilSpecFieldsInfo(List<string> fields) : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS)) { }
            
        }
        
    }    

    
}
