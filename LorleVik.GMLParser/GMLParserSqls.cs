/*
 * Keeps the SQL text of the GML import as composite-format templates in which each numbered
 * placeholder sits at the position of its column in the column list, so callers must pass values
 * in exactly that order. The statements empty tables, read the largest existing numbers, look up
 * community and dictionary codes, and insert communities, parcels, addresses, participation
 * shares, land uses, dictionary entries and log rows.
 */
namespace LorleVik.GMLParser
{
    /// <summary>
    /// SQL templates of the GML import. The arguments come already converted by the base manager
    /// (NumericToSql / StringToSql), so the templates add no quotes.
    /// </summary>
    public static class GMLParserSqls
    {
        public const string INSERT_INTO_V_PARCEL_PARTICIPATION =
            "INSERT INTO V_PARCEL_PARTICIPATION (ADDR_NR, PARCEL_INT_NUM, PART_NUMERATOR, PART_DENOMINATOR, SECOND_ADDR_NR, CWD) " +
            "VALUES ({0}, {1}, {2}, {3}, {4}, {5})";

        /// <summary>
        /// Same insert as INSERT_INTO_V_PARCEL_PARTICIPATION with three more columns: {0} to {5}
        /// keep their meaning, and {6}, {7} and {8} fill STATUS_OWNER_CD, SUB_OWNER_CD and
        /// PART_PERCENT.
        /// </summary>
        public const string INSERT_INTO_V_PARCEL_PARTICIPATION_SUB_OWNER =
            "INSERT INTO V_PARCEL_PARTICIPATION (ADDR_NR, PARCEL_INT_NUM, PART_NUMERATOR, PART_DENOMINATOR, SECOND_ADDR_NR, CWD, " +
            "STATUS_OWNER_CD, SUB_OWNER_CD, PART_PERCENT) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})";

        /// <summary>
        /// Yields a row only when one community matches all four codes, so it works as an existence
        /// check that returns the COMMUNITY_CD it filtered on.
        /// </summary>
        public const string SELECT_COMMUNITY_CD_FROM_F_COMMUNITY =
            "SELECT COMMUNITY_CD FROM F_COMMUNITY WHERE COUNTY_CD = {0} AND DISTRICT_CD = {1} AND MUNICIPALITY_CD = {2} AND COMMUNITY_CD = {3}";

        public const string INSERT_INTO_F_COMMUNITY =
            "INSERT INTO F_COMMUNITY (COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME) VALUES ({0}, {1}, {2}, {3}, {4})";

        /// <summary>Tables emptied before an import, in this order (the same ones the SWDE import empties).</summary>
        public static readonly string[] CLEANED_TABLES =
            { "FX_SWDE_LOG", "V_PARCEL_PARTICIPATION", "V_ADDRESS", "F_AROD_LAND_USE", "F_PARCEL_LAND_USE", "F_PARCEL", "F_COMMUNITY" };

        /// <summary>
        /// Takes one table name as {0}, such as an entry of CLEANED_TABLES, and has no WHERE
        /// clause, so every row of that table is deleted.
        /// </summary>
        public const string DELETE_FROM = "DELETE FROM {0}";

        /// <summary>
        /// MAX over an empty F_PARCEL, for instance right after the tables are emptied, yields
        /// NULL, not 0; the address and soil quality maxima below behave the same way.
        /// </summary>
        public const string SELECT_MAX_PARCEL_INT_NUM = "SELECT MAX(PARCEL_INT_NUM) FROM F_PARCEL";

        public const string SELECT_MAX_ADDR_NR = "SELECT MAX(ADDR_NR) FROM V_ADDRESS";

        public const string INSERT_INTO_F_PARCEL =
            "INSERT INTO F_PARCEL (PARCEL_INT_NUM, COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, PARCEL_AREA, " +
            "LAND_REGISTER_NR, REG_SHEET_NR1, REG_SHEET_NR2, DIST_COURT_REG_NR) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10})";

        public const string INSERT_INTO_V_ADDRESS =
            "INSERT INTO V_ADDRESS (ADDR_NR, NAME_1, NAME_2, PLACE, STREET, POST_CD, POST, STAT_INFO, TAX_NR, ADDR_GRP_FL) " +
            "VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9})";

        public const string INSERT_INTO_F_PARCEL_LAND_USE =
            "INSERT INTO F_PARCEL_LAND_USE (PARCEL_INT_NUM, SHAPE_NR, AREA_USE_CD, SOIL_QUALITY_CD, LAND_USE_AREA) VALUES ({0}, {1}, {2}, {3}, {4})";

        /// <summary>
        /// UCASE upper-cases the stored code before comparing, so {0} matches only when given in
        /// upper case: a stored 'Ls' matches 'LS' but not 'Ls'.
        /// </summary>
        public const string SELECT_AREA_USE_CD = "SELECT AREA_USE_CD FROM F_AREA_USE_DIC WHERE UCASE(AREA_USE_CD) = {0}";

        public const string INSERT_INTO_F_AREA_USE_DIC =
            "INSERT INTO F_AREA_USE_DIC (AREA_USE_CD, AREA_USE_NAME, AREA_USE_NR) VALUES ({0}, {1}, {2})";

        public const string SELECT_SOIL_QUALITY_CD = "SELECT SOIL_QUALITY_CD FROM F_SOIL_QUALITY_DIC WHERE UCASE(SOIL_QUALITY_CD) = {0}";

        public const string SELECT_MAX_SOIL_QUALITY_NR = "SELECT MAX(SOIL_QUALITY_NR) FROM F_SOIL_QUALITY_DIC";

        public const string INSERT_INTO_F_SOIL_QUALITY_DIC =
            "INSERT INTO F_SOIL_QUALITY_DIC (SOIL_QUALITY_CD, SOIL_QUALITY_NAME, SOIL_QUALITY_NR) VALUES ({0}, {1}, {2})";

        public const string INSERT_INTO_FX_SWDE_LOG =
            "INSERT INTO FX_SWDE_LOG (SESSION_ID, FILE_NAME, OBJECT_TYPE, PARCEL_INT_NUM, DZE_IDD, DESCRIPTION) VALUES ({0}, {1}, {2}, {3}, {4}, {5})";
    }
}
