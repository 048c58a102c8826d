/*
 * Builds the query that reads one stand's rows of F_AROD_LAND_USE, listing only the columns held
 * by the field object given to the base class. The nested FArodLandUseFieldsInfo passes the base
 * both the columns found and its four required names, and its properties return those names for
 * the filter and sort clauses.
 */
using System.Collections.Generic;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    /// <summary>
    /// Parcel shapes (land-use pieces) that make up one stand, with the stand's area on each.
    /// </summary>
    public class FArodLandUseInfo : TableInfoBase
    {
        public const string TABLE_NAME = "F_AROD_LAND_USE";

        public FArodLandUseFieldsInfo FieldNames
        {
            get { return _fields as FArodLandUseFieldsInfo; }
        }

        public FArodLandUseInfo(List<string> fields)
            : base(TABLE_NAME, new FArodLandUseFieldsInfo(fields))
        {
        }

        /// <summary>
        /// Rows come sorted by parcel and shape number, so the parcels keep a stable order.
        /// </summary>
        public string GetSwdlSelectString(int arodesIntNum)
        {
            const string SWDL_SELECT_STRING = "SELECT {0} FROM {1} WHERE {2} = {3} ORDER BY {4}, {5} ASC";

            // For stand 42 with fields ARODES_INT_NUM and SHAPE_NR this gives "SELECT
            // ARODES_INT_NUM,SHAPE_NR FROM F_AROD_LAND_USE WHERE ARODES_INT_NUM = 42 ORDER BY
            // PARCEL_INT_NUM, SHAPE_NR ASC"; the sort columns are named whether or not they are
            // selected.
            string strCmd = string.Format(SWDL_SELECT_STRING, string.Join(",", _fields.ToArray()),
                            _tableName, FieldNames.ArodesIntNum, arodesIntNum,
                            FieldNames.ParcelIntNum, FieldNames.ShapeNr);

            return strCmd;
        }

        public class FArodLandUseFieldsInfo : TableFieldsInfoBase
        {
            /// <summary>
            /// The index properties below read fixed positions of this array, so reordering it
            /// changes the names they return.
            /// </summary>
            private static string[] LIST_OF_REQUIRED_FIELDS =
            new string[] { "ARODES_INT_NUM"
                , "PARCEL_INT_NUM"
                , "SHAPE_NR"
                , "AROD_LAND_USE_AREA" };

            public string ArodesIntNum
            {
                get { return LIST_OF_REQUIRED_FIELDS[0]; }
            }

            public string ParcelIntNum
            {
                get { return LIST_OF_REQUIRED_FIELDS[1]; }
            }

            public string ShapeNr
            {
                get { return LIST_OF_REQUIRED_FIELDS[2]; }
            }

            public string ArodLandUseArea
            {
                get { return LIST_OF_REQUIRED_FIELDS[3]; }
            }

            public FArodLandUseFieldsInfo(List<string> fields)
                : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS))
            { }
        }
    }
}
