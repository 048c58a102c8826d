/*
 * Describes the F_AROD_GOAL table. The nested fields class fixes five required column names and
 * passes them to its base. GetSwdlSelectString builds a query for one ARODES_INT_NUM sorted by
 * that key, then GOAL_TYPE_FL, then GOAL_RANK_ORDER.
 */
using System;
using System.Collections.Generic;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FArodGoalInfo : TableInfoBase
    {        
        public const string TABLE_NAME = "F_AROD_GOAL";
        
        public FArodGoalFieldsInfo FieldNames
        {
            get { return  _fields as FArodGoalFieldsInfo; }
        }

        public FArodGoalInfo(List<string> fields) : base(TABLE_NAME, new FArodGoalFieldsInfo(fields)){}

        public string GetSwdlSelectString(int arodesIntNum)
        {
            string retStr = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {2}, {4}, {5} ASC";

            // The trailing ASC binds only to GOAL_RANK_ORDER; the two earlier sort keys use the
            // SQL default, which is also ascending.
            retStr = String.Format(retStr, String.Join(",", _fields.ToArray()), _tableName, FieldNames.ArodesIntNum, arodesIntNum, FieldNames.GoalTypeFl, FieldNames.GoalRankOrder);

            return retStr;
        }
        
        public class FArodGoalFieldsInfo : TableFieldsInfoBase
        {            
            private static string[] LIST_OF_REQUIRED_FIELDS = { "ARODES_INT_NUM", "GOAL_SPECIES_PERC", "GOAL_TYPE_FL", "SPECIES_CD", "GOAL_RANK_ORDER" };

            /// <summary>
            /// Each name comes from a fixed index in LIST_OF_REQUIRED_FIELDS, so the array order
            /// must stay in step with these five properties.
            /// </summary>
            public string ArodesIntNum { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string GoalSpeciesPerc { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string GoalTypeFl { get { return LIST_OF_REQUIRED_FIELDS[2]; } }
            public string SpeciesCd { get { return LIST_OF_REQUIRED_FIELDS[3]; } }
            public string GoalRankOrder { get { return LIST_OF_REQUIRED_FIELDS[4]; } }

            public FArodGoalFieldsInfo(List<string> fields) : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS)) { }
            
        }
        
    }    
}
