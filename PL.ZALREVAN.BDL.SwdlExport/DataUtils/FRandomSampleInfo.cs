/*
 * Describes the F_RANDOM_SAMPLE table. The nested fields class fixes seven required column names
 * and hands them to its base. GetSwdlSelectString builds a query returning the sample rows of one
 * ARODES_INT_NUM.
 */
using System;
using System.Collections.Generic;


namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FRandomSampleInfo : TableInfoBase
    {        
        public const string TABLE_NAME = "F_RANDOM_SAMPLE";
        
        public FRandomSampleFieldsInfo FieldNames
        {
            get { return _fields as FRandomSampleFieldsInfo; }
        }

        public FRandomSampleInfo(List<string> fields) : base(TABLE_NAME, new FRandomSampleFieldsInfo(fields)){}

        public string GetSwdlSelectString(int arodesIntNum)
        {
            string retStr = "SELECT {0} FROM {1} WHERE {2} = {3} ";

            // Unlike the other per-record queries this one has no ORDER BY, so row order is left
            // to the database; for 42 it ends "WHERE ARODES_INT_NUM = 42 " with a trailing space.
            retStr = String.Format(retStr, String.Join(",", _fields.ToArray()), _tableName, FieldNames.ArodesIntNum, arodesIntNum);

            return retStr;
        }


        public class FRandomSampleFieldsInfo : TableFieldsInfoBase
        {            
            private static string[] LIST_OF_REQUIRED_FIELDS = { "ARODES_INT_NUM", "SAMPLE_SIZE_INNER", "SAMPLE_NR", "SAMPLE_SIZE", "SLOPE_PRE_CENT", "STRATIFICATION_GRP", "FOREST_DISTRICT_NR" };

            /// <summary>
            /// The properties read fixed indexes 0 to 6, so the array order decides which column
            /// name each one returns.
            /// </summary>
            public string ArodesIntNum { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string SampleSizeInner { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string SampleNr { get { return LIST_OF_REQUIRED_FIELDS[2]; } }
            public string SampleSize { get { return LIST_OF_REQUIRED_FIELDS[3]; } }
            public string SlopePreCent { get { return LIST_OF_REQUIRED_FIELDS[4]; } }
            public string StratificationGrp { get { return LIST_OF_REQUIRED_FIELDS[5]; } }
            public string ForestDistrictNr { get { return LIST_OF_REQUIRED_FIELDS[6]; } }

            public FRandomSampleFieldsInfo(List<string> fields) : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS)) { }
            
        }
        
    }    

    
}
