/*
 * Describes the F_AROD_CUE table for export. The nested fields class reduces the caller's column
 * list to a fixed set of required columns. The outer class builds a SELECT over the columns that
 * remain, for one ARODES_INT_NUM value.
 */
using System.Collections.Generic;
using System.Linq;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FArodCueInfo : TableInfoBase
    {
        public const string TABLE_NAME = "F_AROD_CUE";
        
        public FArodCueFieldsInfo FieldNames
        {
            // Returns null after Dispose, because the base class then clears _fields.
            get { return _fields as FArodCueFieldsInfo; }
        }

        public FArodCueInfo(List<string> fields)
            : base(TABLE_NAME, new FArodCueFieldsInfo(fields))
        {
        }

        /// <summary>
        /// For 1234 with every required column present, this yields SELECT
        /// ARODES_INT_NUM,CUTTING_AREA,...,CUE_RANK_ORDER FROM F_AROD_CUE WHERE ARODES_INT_NUM =
        /// 1234 ORDER BY ARODES_INT_NUM, CUE_RANK_ORDER ASC. The key and sort names come from the
        /// fixed list, so they appear in the query even when the caller did not list them.
        /// </summary>
        public string GetSwdlSelectString(int arodesIntNum)
        {
            const string SWDL_SELECT_STRING = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {2}, {4} ASC";

            string strCmd = string.Format(SWDL_SELECT_STRING, string.Join(",", _fields.ToArray()),
                            _tableName, FieldNames.ArodesIntNum, arodesIntNum, FieldNames.CueRankOrder);

            return strCmd;
        }

        public class FArodCueFieldsInfo : TableFieldsInfoBase
        {
            /// <summary>
            /// Each property below reads a fixed index into this array, and the base constructor
            /// keeps the remaining columns in this order. Inserting or reordering a name shifts
            /// every getter after it.
            /// </summary>
            private static string[] LIST_OF_REQUIRED_FIELDS =
            new string[] { "ARODES_INT_NUM"
                , "CUTTING_AREA"
                , "CUTTING_NR"
                , "LARGE_TIMBER_PERC"
                , "MEASURE_CD"
                , "SITE_NR"
                , "URGENCY"
                , "CUE_RANK_ORDER" };

            public string ArodesIntNum
            {
                get { return LIST_OF_REQUIRED_FIELDS[0]; }
            }

            public string CuttingArea
            {
                get { return LIST_OF_REQUIRED_FIELDS[1]; }
            }

            public string CuttingNr
            {
                get { return LIST_OF_REQUIRED_FIELDS[2]; }
            }

            public string LargeTimberPerc
            {
                get { return LIST_OF_REQUIRED_FIELDS[3]; }
            }

            public string MeasureCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[4]; }
            }

            public string SiteNr
            {
                get { return LIST_OF_REQUIRED_FIELDS[5]; }
            }

            public string Urgency
            {
                get { return LIST_OF_REQUIRED_FIELDS[6]; }
            }

            public string CueRankOrder
            {
                get { return LIST_OF_REQUIRED_FIELDS[7]; }
            }

            /// <summary>
            /// A fresh list is passed because the base constructor removes absent names from the
            /// list it receives and keeps that list.
            /// </summary>
            public FArodCueFieldsInfo(List<string> fields)
                : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS))
            { }
        }
    }
}
