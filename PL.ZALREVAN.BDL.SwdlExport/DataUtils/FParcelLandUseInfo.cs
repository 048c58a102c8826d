/*
 * Describes F_PARCEL_LAND_USE for export. Its five required columns are trimmed to those the
 * caller lists. The query then selects the rows that match both a parcel key and a shape number.
 */
using System.Collections.Generic;
using System.Linq;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FParcelLandUseInfo : TableInfoBase
    {
        public const string TABLE_NAME = "F_PARCEL_LAND_USE";
        
        public FParcelLandUseFieldsInfo FieldNames
        {
            get { return _fields as FParcelLandUseFieldsInfo; }
        }

        public FParcelLandUseInfo(List<string> fields)
            : base(TABLE_NAME, new FParcelLandUseFieldsInfo(fields))
        {
        }

        /// <summary>
        /// For parcel 42 and shape 3, this yields SELECT &lt;kept columns&gt; FROM
        /// F_PARCEL_LAND_USE WHERE PARCEL_INT_NUM = 42 AND SHAPE_NR = 3, with no ORDER BY.
        /// </summary>
        public string GetSwdlSelectString(int parcelIntNum, int shapeNr)
        {
            const string SWDL_SELECT_STRING = "SELECT {0} FROM {1} WHERE {2} = {3} AND {4} = {5}";

            string strCmd = string.Format(SWDL_SELECT_STRING, string.Join(",", _fields.ToArray()),
                            _tableName, FieldNames.ParcelIntNum, parcelIntNum, FieldNames.ShapeNr, shapeNr);

            return strCmd;
        }
        
        public class FParcelLandUseFieldsInfo : TableFieldsInfoBase
        {
            /// <summary>
            /// ParcelIntNum and ShapeNr read indexes 0 and 1, which are the two names in the WHERE
            /// clause. Reordering the array changes which columns the query filters on.
            /// </summary>
            private static string[] LIST_OF_REQUIRED_FIELDS = 
            new string[] { "PARCEL_INT_NUM"
                , "SHAPE_NR"
                , "SOIL_QUALITY_CD"
                , "AREA_USE_CD"
                , "LAND_USE_AREA" };

            public string ParcelIntNum
            {
                get { return LIST_OF_REQUIRED_FIELDS[0]; }
            }

            public string ShapeNr
            {
                get { return LIST_OF_REQUIRED_FIELDS[1]; }
            }
            
            public string SoilQualityCd
            { 
                get { return LIST_OF_REQUIRED_FIELDS[2]; }
            }
            
            public string AreaUseCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[3]; }
            }

            public string LandUseArea
            {
                get { return LIST_OF_REQUIRED_FIELDS[4]; }
            }

            /// <summary>
            /// A fresh list is passed because the base constructor removes absent names from it in
            /// place.
            /// </summary>
            public FParcelLandUseFieldsInfo(List<string> fields) 
                : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS))
            { }
        }
    }
}
