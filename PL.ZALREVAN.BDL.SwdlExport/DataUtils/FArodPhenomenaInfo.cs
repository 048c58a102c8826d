/*
 * Describes the F_AROD_PHENOMENA table for the export. The nested fields class lists nine required
 * column names, exposes each through a property and hands the list to its base constructor.
 * GetSwdlSelectString joins the configured columns into a query that returns the rows of one
 * ARODES_INT_NUM, sorted by that key and then by PHEN_RANK_ORDER.
 */
using System;
using System.Collections.Generic;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FArodPhenomenaInfo : TableInfoBase
    {        
        public const string TABLE_NAME = "F_AROD_PHENOMENA";

        public FArodPhenomenaFieldsInfo FieldNames
        {
            // The as cast gives null instead of throwing if the stored fields object is not a
            // FArodPhenomenaFieldsInfo; the constructor below hands the base one of that type.
            get { return _fields as FArodPhenomenaFieldsInfo; }
        }

        public FArodPhenomenaInfo(List<string> fields) : base(TABLE_NAME, new FArodPhenomenaFieldsInfo(fields)){}

        public string GetSwdlSelectString(int arodesIntNum)
        {
            string retStr = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {2}, {4} ASC";

            retStr = String.Format(retStr, String.Join(",", _fields.ToArray()), _tableName, FieldNames.ArodesIntNum, arodesIntNum, FieldNames.PhenRankOrder); 

            return retStr;
        }
        
        public class FArodPhenomenaFieldsInfo : TableFieldsInfoBase
        {            
            private static string[] LIST_OF_REQUIRED_FIELDS = { "ARODES_INT_NUM", "LOCATION_CD", "NATURE_MON_FL", "PHEN_AREA", "PHEN_NUM",
                                                                "PHENOMENA_CD", "PLANT_CD", "SPECIES_CD", "PHEN_RANK_ORDER" };  

            /// <summary>
            /// Indexes 0 to 8 follow the array order, with ARODES_INT_NUM first and PHEN_RANK_ORDER
            /// last, so inserting a name in the array shifts every later property.
            /// </summary>
            public string ArodesIntNum { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string LocationCd { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string NatureMonFl { get { return LIST_OF_REQUIRED_FIELDS[2]; } }
            public string PhenArea { get { return LIST_OF_REQUIRED_FIELDS[3]; } }
            public string PhenNum { get { return LIST_OF_REQUIRED_FIELDS[4]; } }
            public string PhenomenaCd { get { return LIST_OF_REQUIRED_FIELDS[5]; } }
            public string PlantCd { get { return LIST_OF_REQUIRED_FIELDS[6]; } }
            public string SpeciesCd { get { return LIST_OF_REQUIRED_FIELDS[7]; } }
            public string PhenRankOrder { get { return LIST_OF_REQUIRED_FIELDS[8]; } }
            
            public FArodPhenomenaFieldsInfo(List<string> fields) : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS)){}
            
        }
        
    }    
}
