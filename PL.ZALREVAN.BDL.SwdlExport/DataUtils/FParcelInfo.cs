/*
 * Describes F_PARCEL for export. The nested fields class keeps those of its eight required columns
 * that the caller lists. GetSwdlSelectString selects them for one PARCEL_INT_NUM value. There is
 * no ORDER BY, so rows arrive in whatever order the database returns them.
 */
using System.Collections.Generic;
using System.Linq;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FParcelInfo : TableInfoBase
    {
        public const string TABLE_NAME = "F_PARCEL";
        
        public FParcelFieldsInfo FieldNames
        {
            // Returns null after Dispose, because the base class then clears _fields.
            get { return _fields as FParcelFieldsInfo; }
        }

        public FParcelInfo(List<string> fields)
            : base(TABLE_NAME, new FParcelFieldsInfo(fields))
        {
        }

        /// <summary>
        /// For 42, this yields SELECT PARCEL_INT_NUM,PARCEL_NR,... FROM F_PARCEL WHERE
        /// PARCEL_INT_NUM = 42. The key name is taken from the fixed list, not from the caller's
        /// columns.
        /// </summary>
        public string GetSwdlSelectString(int parcelIntNum)
        {
            const string SWDL_SELECT_STRING = "SELECT {0} FROM {1} WHERE {2} = {3}";

            string strCmd = string.Format(SWDL_SELECT_STRING, string.Join(",", _fields.ToArray()),
                            _tableName, FieldNames.ParcelIntNum, parcelIntNum);

            return strCmd;
        }

        public class FParcelFieldsInfo : TableFieldsInfoBase
        {
            /// <summary>
            /// The getters read fixed indexes, so reordering this array changes what every property
            /// returns, including the key used in the query.
            /// </summary>
            private static string[] LIST_OF_REQUIRED_FIELDS =
            new string[] { "PARCEL_INT_NUM"
                , "PARCEL_NR"
                , "COUNTY_CD"
                , "DISTRICT_CD"
                , "MUNICIPALITY_CD"
                , "COMMUNITY_CD"
                , "PARCEL_AREA"
                , "OWNERSHIP_CD" };

            public string ParcelIntNum
            {
                get { return LIST_OF_REQUIRED_FIELDS[0]; }
            }

            public string ParcelNr
            {
                get { return LIST_OF_REQUIRED_FIELDS[1]; }
            }

            public string CountyCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[2]; }
            }

            public string DistrictCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[3]; }
            }

            public string MunicipalityCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[4]; }
            }

            public string CommunityCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[5]; }
            }

            public string ParcelArea
            {
                get { return LIST_OF_REQUIRED_FIELDS[6]; }
            }

            public string OwnershipCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[7]; }
            }

            /// <summary>
            /// A copy is passed because the base constructor prunes this list in place and keeps
            /// it.
            /// </summary>
            public FParcelFieldsInfo(List<string> fields)
                : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS))
            { }
        }
    }
}
