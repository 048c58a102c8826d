/*
 * Builds the query that reads the F_STOREY_SPECIES rows of one stand and one layer code, sorted by
 * species rank. The layer code is text, so the template quotes it and SqlText doubles its
 * apostrophes first, while the stand number goes in as it is. FStoreySpeciesFieldsInfo hands the
 * base class its eleven required names and returns them by position.
 */
using System.Collections.Generic;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    /// <summary>
    /// Species rows of one layer of one stand, in species rank order.
    /// </summary>
    public class FStoreySpeciesInfo : TableInfoBase
    {
        public const string TABLE_NAME = "F_STOREY_SPECIES";

        public FStoreySpeciesFieldsInfo FieldNames
        {
            get { return _fields as FStoreySpeciesFieldsInfo; }
        }

        /// <summary>
        /// Both database kinds (taksatorPU or not) share the layout of this table, as they do for
        /// F_AROD_STOREY.
        /// </summary>
        public FStoreySpeciesInfo(List<string> fields, bool taksatorPU)
            : base(TABLE_NAME, new FStoreySpeciesFieldsInfo(fields))
        {
        }

        public string GetSwdlSelectString(int arodesIntNum, string storeyCd)
        {
            const string SWDL_SELECT_STRING = "SELECT {0} FROM {1} WHERE {2} = {3} AND {4} = '{5}' ORDER BY {2}, {6} ASC";

            // For stand 42 and layer code "O'B" the filter becomes "WHERE ARODES_INT_NUM = 42 AND
            // STOREY_CD = 'O''B'", so the apostrophe stays inside the literal; rows sort by
            // ARODES_INT_NUM, then SPECIES_RANK_ORDER.
            string strCmd = string.Format(SWDL_SELECT_STRING, string.Join(",", _fields.ToArray()),
                            _tableName, FieldNames.ArodesIntNum, arodesIntNum,
                            FieldNames.StoreyCd, SqlText(storeyCd), FieldNames.SpeciesRankOrder);

            return strCmd;
        }

        private static string SqlText(string value)
        {
            // Doubling is how SQL writes an apostrophe inside single quotes; a null code stays
            // null, which string.Format writes as no text, giving STOREY_CD = ''.
            return value == null ? null : value.Replace("'", "''");
        }

        public class FStoreySpeciesFieldsInfo : TableFieldsInfoBase
        {
            /// <summary>
            /// The eleven properties read indexes 0 to 10 of this array, so entries must not be
            /// reordered or removed.
            /// </summary>
            private static string[] LIST_OF_REQUIRED_FIELDS =
            new string[] { "ARODES_INT_NUM"
                , "STOREY_CD"
                , "SPECIES_CD"
                , "PART_CD"
                , "SPECIES_AGE"
                , "BHD"
                , "HEIGHT"
                , "SITE_CLASS_CD"
                , "TECHN_QUALITY_CD"
                , "VOLUME"
                , "SPECIES_RANK_ORDER" };

            public string ArodesIntNum { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string StoreyCd { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string SpeciesCd { get { return LIST_OF_REQUIRED_FIELDS[2]; } }
            public string PartCd { get { return LIST_OF_REQUIRED_FIELDS[3]; } }
            public string SpeciesAge { get { return LIST_OF_REQUIRED_FIELDS[4]; } }
            public string Bhd { get { return LIST_OF_REQUIRED_FIELDS[5]; } }
            public string Height { get { return LIST_OF_REQUIRED_FIELDS[6]; } }
            public string SiteClassCd { get { return LIST_OF_REQUIRED_FIELDS[7]; } }
            public string TechQualityCd { get { return LIST_OF_REQUIRED_FIELDS[8]; } }
            public string Volume { get { return LIST_OF_REQUIRED_FIELDS[9]; } }
            public string SpeciesRankOrder { get { return LIST_OF_REQUIRED_FIELDS[10]; } }

            public FStoreySpeciesFieldsInfo(List<string> fields)
                : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS))
            { }
        }
    }
}
