/*
 * Builds the query that reads one subarea's rows of F_AROD_PROT_SITE, taking the column list from
 * the field object and the column names from FArodProtSiteFieldsInfo, whose four required names
 * the base class also receives.
 */
using System;
using System.Collections.Generic;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    /// <summary>
    /// Reads the protected habitat rows of one subarea, ordered by their position.
    /// </summary>
    public class FArodProtSiteInfo : TableInfoBase
    {
        public const string TABLE_NAME = "F_AROD_PROT_SITE";

        public FArodProtSiteFieldsInfo FieldNames
        {
            get { return _fields as FArodProtSiteFieldsInfo; }
        }

        public FArodProtSiteInfo(List<string> fields) : base(TABLE_NAME, new FArodProtSiteFieldsInfo(fields))
        {
        }

        public string GetSwdlSelectString(int arodesIntNum)
        {
            string retStr = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {2}, {4} ASC";

            // {2} appears twice, in the filter and as the first sort key; for subarea 7 the tail
            // reads "WHERE ARODES_INT_NUM = 7 ORDER BY ARODES_INT_NUM, PROT_SITE_ORDER ASC".
            retStr = String.Format(retStr, String.Join(",", _fields.ToArray()), _tableName, FieldNames.ArodesIntNum,
                arodesIntNum, FieldNames.ProtSiteOrder);

            return retStr;
        }

        public class FArodProtSiteFieldsInfo : TableFieldsInfoBase
        {
            private static string[] LIST_OF_REQUIRED_FIELDS = { "ARODES_INT_NUM", "PROT_SITE_CD", "PROT_SITE_STATE", "PROT_SITE_ORDER" };

            /// <summary>
            /// Each property reads a fixed position of the array, so the array's order must stay as
            /// it is.
            /// </summary>
            public string ArodesIntNum { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string RotSiteCd { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string ProtSiteState { get { return LIST_OF_REQUIRED_FIELDS[2]; } }
            public string ProtSiteOrder { get { return LIST_OF_REQUIRED_FIELDS[3]; } }

            public FArodProtSiteFieldsInfo(List<string> fields) : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS)) { }
        }
    }
}
