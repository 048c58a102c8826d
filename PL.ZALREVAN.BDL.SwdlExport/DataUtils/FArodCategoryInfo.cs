/*
 * Describes the F_AROD_CATEGORY table for the export. The nested fields class fixes the required
 * column names. GetSwdlSelectString turns the configured column list into a query for one
 * ARODES_INT_NUM, ordered by that key and then by PROT_RANK_ORDER.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FArodCategoryInfo : TableInfoBase
    {        
        public const string TABLE_NAME = "F_AROD_CATEGORY";
        
        public FArodCategoryFieldsInfo FieldNames
        {
            get { return _fields as FArodCategoryFieldsInfo; }
        }

        public FArodCategoryInfo(List<string> fields) : base(TABLE_NAME, new FArodCategoryFieldsInfo(fields)){}

        public string GetSwdlSelectString(int arodesIntNum)
        {
            string retStr = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {2}, {4} ASC";

            // With columns {A,B} and 42 the result is "SELECT A,B FROM F_AROD_CATEGORY WHERE
            // ARODES_INT_NUM = 42 ORDER BY ARODES_INT_NUM, PROT_RANK_ORDER ASC". Because the
            // parameter is an int, only a formatted integer reaches the text.
            retStr = String.Format(retStr, String.Join(",", _fields.ToArray()), _tableName, FieldNames.ArodesIntNum, arodesIntNum, FieldNames.ProtRankOrder);

            return retStr;
        }
        
        public class FArodCategoryFieldsInfo : TableFieldsInfoBase
        {  
            private static string[] LIST_OF_REQUIRED_FIELDS = { "ARODES_INT_NUM", "PROT_CATEGORY_CD", "PROT_RANK_ORDER" };

            public string ArodesIntNum { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string ProtCategoryCd { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string ProtRankOrder { get { return LIST_OF_REQUIRED_FIELDS[2]; } }

            public FArodCategoryFieldsInfo(List<string> fields) : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS)) { }
            
        }
        
    }    

    
}
