/*
 * Describes the F_COMMUNITY table. The nested fields class fixes five required column names and
 * passes them to its base. GetSwdlSelectString returns an unfiltered query over the configured
 * columns.
 */
using System;
using System.Collections.Generic;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FCommunityInfo : TableInfoBase
    {        
        public const string TABLE_NAME = "F_COMMUNITY";        

        public FCommunityFieldsInfo FieldNames
        {
            // Unlike the other table classes, this getter reads the Fields member rather than
            // _fields; the as cast yields null if that object is not an FCommunityFieldsInfo.
            get { return this.Fields as FCommunityFieldsInfo; }
        }

        public FCommunityInfo(List<string> fields) : base(TABLE_NAME, new FCommunityFieldsInfo(fields)){}

        public string GetSwdlSelectString()
        {
            string retStr = string.Empty;

            // No WHERE or ORDER BY is added, so every row is returned in whatever order the
            // database chooses, and the string ends with a space.
            retStr = String.Format("SELECT {0} FROM {1} ", String.Join(",", Fields.ToArray()), _tableName);

            return retStr;
        }
        
        public class FCommunityFieldsInfo : TableFieldsInfoBase
        {            
            private static string[] LIST_OF_REQUIRED_FIELDS = { "COUNTY_CD", "DISTRICT_CD", "MUNICIPALITY_CD", "COMMUNITY_CD", "COMMUNITY_NAME" };

            public string CountyCd { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string DistrictCd { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string MunicipalityCd { get { return LIST_OF_REQUIRED_FIELDS[2]; } }
            public string CommunityCd { get { return LIST_OF_REQUIRED_FIELDS[3]; } }
            public string CommunityName { get { return LIST_OF_REQUIRED_FIELDS[4]; } }

            public FCommunityFieldsInfo(List<string> fields) : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS)) { }
            
        }
        
    }    
}
