/*
 * Describes a special-area table for export under one of two names: F_AROD_SPEC_AREA when the
 * constructor flag is set, F_AROD_SPECIALAREA otherwise. Both names use the same required columns.
 * The nested fields class trims the caller's columns to that list. GetSwdlSelectString selects
 * those columns for one ARODES_INT_NUM value, sorted by AROD_SPAREA_ORDER.
 */
using System.Collections.Generic;
using System.Linq;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FArodSpecAreaInfo : TableInfoBase
    {
        public const string TABLE_NAME = "F_AROD_SPECIALAREA";
        public const string TABLE_NAME_PU = "F_AROD_SPEC_AREA";
        
        
        public FArodSpecAreaFieldsInfo FieldNames
        {
            get { return _fields as FArodSpecAreaFieldsInfo; }
        }
        
        /// <summary>
        /// The flag only picks the table name; the field filtering is the same either way.
        /// </summary>
        public FArodSpecAreaInfo(List<string> fields, bool taksatorPU)
            : base(taksatorPU ? TABLE_NAME_PU : TABLE_NAME, new FArodSpecAreaFieldsInfo(fields))
        {
        }

        /// <summary>
        /// For 55 with the flag set, this yields SELECT &lt;kept columns&gt; FROM F_AROD_SPEC_AREA
        /// WHERE ARODES_INT_NUM = 55 ORDER BY ARODES_INT_NUM, AROD_SPAREA_ORDER ASC. The key is an
        /// int, so its text needs no quoting.
        /// </summary>
        public string GetSwdlSelectString(int arodesIntNum)
        {
            const string SWDL_SELECT_STRING = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {2}, {4} ASC";

            string strCmd = string.Format(SWDL_SELECT_STRING, string.Join(",", _fields.ToArray()),
                            _tableName, FieldNames.ArodesIntNum, arodesIntNum, FieldNames.ArodSpareaOrder);

            return strCmd;
        }
        
        
        public class FArodSpecAreaFieldsInfo : TableFieldsInfoBase
        {
            /// <summary>
            /// The getters below index this array by position, so its order and their indexes must
            /// change together.
            /// </summary>
            private static string[] LIST_OF_REQUIRED_FIELDS =
            new string[] { "ARODES_INT_NUM"
                , "LOCATION_CD"
                , "SPECIAL_AREA_CD"
                , "SPECIAL_AREA_NUM"
                , "SPECIAL_AREA_YEAR"
                , "SPECIAL_AREA"
                , "AROD_SPAREA_ORDER" };

            public string ArodesIntNum
            {
                get { return LIST_OF_REQUIRED_FIELDS[0]; }
            }

            public string LocationCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[1]; }
            }

            public string SpecialAreaCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[2]; }
            }

            public string SpecialAreaNum
            {
                get { return LIST_OF_REQUIRED_FIELDS[3]; }
            }

            public string SpecialAreaYear
            {
                get { return LIST_OF_REQUIRED_FIELDS[4]; }
            }

            public string SpecialArea
            {
                get { return LIST_OF_REQUIRED_FIELDS[5]; }
            }

            public string ArodSpareaOrder
            {
                get { return LIST_OF_REQUIRED_FIELDS[6]; }
            }


            /// <summary>
            /// A copy is passed because the base constructor prunes this list in place and keeps it
            /// as the field list.
            /// </summary>
            public FArodSpecAreaFieldsInfo(List<string> fields)
                : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS))
            { }
        }
    }
}
