/*
 * Describes the F_AROD_STAND_PEC table. Three required column names are fixed in the nested fields
 * class and passed to its base. GetSwdlSelectString returns the query for one ARODES_INT_NUM,
 * sorted by that key and then by PEC_RANK_ORDER.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FArodStandPecInfo : TableInfoBase
    {        
        public const string TABLE_NAME = "F_AROD_STAND_PEC";
        
        public FArodStandPecFieldsInfo FieldNames
        {
            get { return  _fields as FArodStandPecFieldsInfo; }
        }

        public FArodStandPecInfo(List<string> fields) : base(TABLE_NAME, new FArodStandPecFieldsInfo(fields)){}

        public string GetSwdlSelectString(int arodesIntNum)
        {
            string retStr = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {2}, {4} ASC";

            // Slot {2} fills both the WHERE column and the first ORDER BY column; with 15 the
            // query ends "WHERE ARODES_INT_NUM = 15 ORDER BY ARODES_INT_NUM, PEC_RANK_ORDER ASC".
            retStr = String.Format(retStr, String.Join(",", _fields.ToArray()), _tableName, FieldNames.ArodesIntNum, arodesIntNum, FieldNames.PecRankOrder);

            return retStr;
        }
        
        public class FArodStandPecFieldsInfo : TableFieldsInfoBase
        {  
            private static string[] LIST_OF_REQUIRED_FIELDS = { "ARODES_INT_NUM", "FOREST_PEC_CD", "PEC_RANK_ORDER" };

            public string ArodesIntNum { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string ForestPecCd { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string PecRankOrder { get { return LIST_OF_REQUIRED_FIELDS[2]; } }

            public FArodStandPecFieldsInfo(List<string> fields) : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS)) { }
            
        }
        
    }    

    
}
