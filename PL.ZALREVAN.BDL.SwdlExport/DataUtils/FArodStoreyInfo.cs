/*
 * Describes F_AROD_STOREY for export. The nested fields class keeps those of its nine required
 * names that the caller also lists, in the required order. The outer class joins the kept names
 * into a SELECT for one ARODES_INT_NUM value, ordered by STOREY_RANK_ORDER.
 */
using System.Collections.Generic;
using System.Linq;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FArodStoreyInfo : TableInfoBase
    {
        public const string TABLE_NAME = "F_AROD_STOREY";

        public FArodStoreyFieldsInfo FieldNames
        {
            // Returns null after Dispose, because the base class then clears _fields.
            get { return _fields as FArodStoreyFieldsInfo; }
        }

        public FArodStoreyInfo(List<string> fields)
            : base(TABLE_NAME, new FArodStoreyFieldsInfo(fields))
        {
        }

        /// <summary>
        /// For 10, this yields SELECT &lt;kept columns&gt; FROM F_AROD_STOREY WHERE ARODES_INT_NUM
        /// = 10 ORDER BY ARODES_INT_NUM, STOREY_RANK_ORDER ASC. If no required column was kept,
        /// string.Join gives an empty list and the text reads SELECT  FROM.
        /// </summary>
        public string GetSwdlSelectString(int arodesIntNum)
        {
            const string SWDL_SELECT_STRING = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {2}, {4} ASC";

            string strCmd = string.Format(SWDL_SELECT_STRING, string.Join(",", _fields.ToArray()),
                            _tableName, FieldNames.ArodesIntNum, arodesIntNum, FieldNames.StoreyRankOrder);

            return strCmd;
        }

        public class FArodStoreyFieldsInfo : TableFieldsInfoBase
        {
            /// <summary>
            /// Each getter reads a fixed index, with StoreyRankOrder at 8, the last. Adding a name
            /// means updating every index after it.
            /// </summary>
            private static string[] LIST_OF_REQUIRED_FIELDS =
            new string[] { "ARODES_INT_NUM"
                , "DENSITY_CD"
                , "STOREY_CD"
                , "LOCATION_CD"
                , "MIXTURE_CD"
                , "SILV_QUALITY_CD"
                , "STANDDENSITY_INDEX"
                , "TREE_STOCK_CD"
                , "STOREY_RANK_ORDER" };

            public string ArodesIntNum
            {
                get { return LIST_OF_REQUIRED_FIELDS[0]; }
            }

            public string DensityCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[1]; }
            }

            public string StoreyCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[2]; }
            }

            public string LocationCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[3]; }
            }

            public string MixtureCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[4]; }
            }

            public string SilvQualityCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[5]; }
            }

            public string StanddensityIndex
            {
                get { return LIST_OF_REQUIRED_FIELDS[6]; }
            }
            
            public string TreeStockCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[7]; }
            }

            public string StoreyRankOrder
            {
                get { return LIST_OF_REQUIRED_FIELDS[8]; }
            }

            /// <summary>
            /// A fresh copy is needed because the base constructor removes missing names from the
            /// list it is given.
            /// </summary>
            public FArodStoreyFieldsInfo(List<string> fields)
                : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS))
            { }
        }
    }
}
