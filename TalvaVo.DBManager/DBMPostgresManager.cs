using System;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// The static Build* methods hold the logic, and the overrides forward to them, so the same SQL
    /// can be built without an instance.
    /// </summary>
    public class DBMPostgresManager : DBMBaseManager
    {
        #region --- Public constants ---
        /// <summary>
        /// These are quoted digit literals, and PostgreSQL reads '1' and '0' as boolean true and
        /// false when the target is boolean.
        /// </summary>
        public const string SQL_BOOLEAN_FALSE = "'0'";
        public const string SQL_BOOLEAN_TRUE = "'1'";

        /// <summary>
        /// Fixed formats keep the year, month and day order the same whatever the current culture
        /// is.
        /// </summary>
        private static string c_dateFormat = "yyyy-MM-dd";
        private static string c_dateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        #endregion

        #region --- Templates ---
        /// <summary>
        /// The inner join expression.
        /// </summary>
        private const string INNER_JOIN_EXPR = " INNER JOIN ";

        /// <summary>
        /// The inside brackets template.
        /// </summary>
        private const string INSIDE_BRACKETS_TEMPLATE = "({0})";

        /// <summary>
        /// The left outer join expression.
        /// </summary>
        private const string LEFT_OUTER_JOIN_EXPR = " LEFT OUTER JOIN ";

        /// <summary>
        /// The mid expression template.
        /// </summary>
        private const string MID_EXPRESSION_TEMPLATE = "SUBSTRING({0},{1},{2})";

        /// <summary>
        /// The year function expression template.
        /// </summary>
        private const string YEAR_EXPRESSION_TEMPLATE = "date_part('year', {0})";

        /// <summary>
        /// The "ON" expression.
        /// </summary>
        private const string ON_EXPR = " ON ";

        /// <summary>
        /// The trim template.
        /// </summary>
        private const string TRIM_TEMPLATE = "LTRIM(RTRIM({0}))";
        #endregion

        /// <summary>
        /// Initialization of a new instance of the DBMPostgresManager class.
        /// </summary>
        /// <param name="connection">A connection instance.</param>
        public DBMPostgresManager(DBMPostgresConnection connection) : this(connection, false)
        {
        }

        /// <summary>
        /// Initialization of a new instance of the DBMPostgresManager class.
        /// </summary>
        /// <param name="connectionString">A connection string.</param>
        public DBMPostgresManager(string connectionString)
            : this(new DBMPostgresConnection((connectionString)), true)
        {
        }

        /// <summary>
        /// The connection is not disposed with this manager, so the caller keeps ownership of it.
        /// </summary>
        protected DBMPostgresManager(DBMConnection connection)
            : this(connection, false)
        {
        }

        /// <summary>
        /// Initialization of a new instance of the DBMPostgresManager class.
        /// </summary>
        /// <param name="connection">A connection instance.</param>
        /// <param name="disposeConnection">Indicates whether it is necessary
        /// to dispose the provided connection.</param>
        protected DBMPostgresManager(DBMConnection connection, bool disposeConnection) :
            base(connection, disposeConnection)
        {
        }

        /// <summary>
        /// Converts a boolean object value to SQL boolean value.
        /// </summary>
        /// <param name="booleanValue">The boolean value.</param>
        /// <returns>The converted value.</returns>
        public override string BooleanToSql(object booleanValue)
        {
            // Null, DBNull and any value whose text is empty, such as "", all become the unquoted
            // NULL keyword.
            if (booleanValue == null || booleanValue == DBNull.Value ||
                String.IsNullOrEmpty(booleanValue.ToString()))
                return ("NULL");

            // Past the null checks only a boxed bool is accepted; any other type, such as the
            // string "true", throws InvalidCastException.
            return ((bool)booleanValue ? SQL_BOOLEAN_TRUE : SQL_BOOLEAN_FALSE);
        }

        /// <summary>
        /// Creates an join expression based on the provided parameters.
        /// </summary>
        /// <param name="firstTable">The main table name.</param>
        /// <param name="joinTables">An array of the secondary tables names.</param>
        /// <param name="joinConditions">An array of the join conditions.</param>
        /// <param name="joinAliases">An array of the table aliases. The
        /// parameter is optional.</param>
        /// <param name="areLeftOuterJoins">Indicates whether certain table join
        /// must be "left outer type".</param>
        /// <returns>The resulting join expression.</returns>
        [Obsolete("The method is obsolated! Use the OuterJoinExpression(...) method instead.")]
        public static string[] BuildJoinExpression(string firstTable,
            string[] joinTables, string[] joinConditions, string[] joinAliases,
            bool[] areLeftOuterJoins)
        {
            int joinTablesNumber = joinTables.Length;
            if (joinTablesNumber == 0)
                throw new ArgumentException("The number of join tables can not be less tha one!", "joinTables");
            if (joinTablesNumber != joinConditions.Length)
                throw new ArgumentException("The number of join conditions can not be different " +
                    "from the number of join tables!", "joinConditions");
            if (joinTablesNumber != areLeftOuterJoins.Length)
                throw new ArgumentException("The number of outer join infos can not be different from " +
                    "the number of tables!", "areLeftOuterJoins");

            // --- Builds the join expression ---
            string joinExpression = firstTable;
            for (int i = 0; i < joinTablesNumber; i++)
            {
                // This uses the same bracketing as BuildOuterJoinExpression, wrapping the earlier
                // chain before each further join.
                if (i > 0)
                    joinExpression = String.Format(INSIDE_BRACKETS_TEMPLATE, joinExpression);
                if (areLeftOuterJoins[i])
                    joinExpression += LEFT_OUTER_JOIN_EXPR;
                else
                    joinExpression += INNER_JOIN_EXPR;

                joinExpression += joinTables[i];
                // There may be fewer aliases than tables, and tables past the end of joinAliases
                // are written without an alias. The other arrays must match joinTables in length,
                // as checked above.
                if (i < joinAliases.Length)
                    joinExpression += (" " + joinAliases[i]);

                joinExpression += ON_EXPR;
                joinExpression += joinConditions[i];
            }

            return (new string[] { joinExpression });
        }

        /// <summary>
        /// Creates the mid expression with a specific PostgreSQL syntax. 
        /// </summary>
        /// <param name="fieldName">The field (to be analyzed) name.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="length">The required length.</param>
        /// <returns>The built expression value.</returns>
        public static string BuildMidExpression(string fieldName, int startIndex, int length)
        {
            // The values are inserted as given. PostgreSQL SUBSTRING counts from 1, so startIndex
            // must be 1-based: ("name", 1, 3) gives "SUBSTRING(name,1,3)", the first three
            // characters.
            return (String.Format(MID_EXPRESSION_TEMPLATE, fieldName, startIndex, length));
        }

        /// <summary>
        /// Creates an outer join expression based on the provided parameters.
        /// </summary>
        /// <param name="firstTableAndAlias">The main table name and alias.</param>
        /// <param name="joinTablesAndAliases">An array of the secondary tables names and aliases.</param>
        /// <param name="joinConditions">An array of the join conditions.</param>
        /// <param name="firstOuterJoinIndex">The firstly indicated outer joined table index.</param>
        /// <returns>The resulting join expression.</returns>
        public static string[] BuildOuterJoinExpression(string firstTableAndAlias, string[] joinTablesAndAliases,
            string[] joinConditions, int firstOuterJoinIndex)
        {
            int joinTablesNumber = joinTablesAndAliases.Length;
            if (joinTablesNumber == 0)
                throw new ArgumentException("The number of join tables can not be less tha one!", "joinTablesAndAliases");
            if (joinTablesNumber != joinConditions.Length)
                throw new ArgumentException("The number of join conditions can not be different " +
                    "from the number of join tables!", "joinConditions");
            // Every table from this index on is joined LEFT OUTER and every table before it INNER,
            // so at least the last join is always outer. The range check keeps an all-inner chain
            // out of this method.
            if (firstOuterJoinIndex < 0 || firstOuterJoinIndex >= joinTablesNumber)
                throw new ArgumentOutOfRangeException("firstOuterJoinIndex", "The index of the first join table is out of range!");

            // --- Builds the join expression ---
            string joinExpression = firstTableAndAlias;
            // The chain built so far is wrapped in brackets before each further join, so joins
            // apply strictly left to right. Example: "A a", {"B b","C c"}, {"a.x=b.x","b.y=c.y"}
            // and index 1 give "(A a INNER JOIN B b ON a.x=b.x) LEFT OUTER JOIN C c ON b.y=c.y".
            for (int i = 0; i < joinTablesNumber; i++)
            {
                if (i > 0)
                    joinExpression = String.Format(INSIDE_BRACKETS_TEMPLATE, joinExpression);

                if (i >= firstOuterJoinIndex)
                    joinExpression += LEFT_OUTER_JOIN_EXPR;
                else
                    joinExpression += INNER_JOIN_EXPR;

                joinExpression += joinTablesAndAliases[i];
                joinExpression += ON_EXPR;
                joinExpression += joinConditions[i];
            }

            // The whole chain goes into a single-element array, matching the string[] return of
            // the base signature.
            return (new string[] { joinExpression });
        }

        /// <summary>
        /// Converts a DateTime object value to SQL date and time value.
        /// </summary>
        /// <param name="dateTimeValue">The DateTime value.</param>
        /// <returns>The converted value.</returns>
        public override string DateTimeToSql(object dateTimeValue)
        {
            if (dateTimeValue == null || dateTimeValue == DBNull.Value ||
                String.IsNullOrEmpty(dateTimeValue.ToString()))
                return ("NULL");

            // Convert.ToDateTime also accepts strings and other convertible values. Fractional
            // seconds are dropped, so a time of 10:15:30.750 is written as 10:15:30.
            return (String.Format("'{0}'", Convert.ToDateTime(dateTimeValue).ToString(c_dateTimeFormat, System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Converts a DateTime object value to SQL date value.
        /// </summary>
        /// <param name="dateTimeValue">The DateTime value.</param>
        /// <returns>The converted value.</returns>
        public override string DateToSql(object dateTimeValue)
        {
            if (dateTimeValue == null || dateTimeValue == DBNull.Value ||
                String.IsNullOrEmpty(dateTimeValue.ToString()))
                return ("NULL");

            // This is a direct cast, so only a boxed DateTime passes. The time part is dropped,
            // leaving a 'yyyy-MM-dd' literal.
            return (String.Format("'{0}'", ((DateTime)dateTimeValue).ToString(c_dateFormat, System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Creates an join expression based on the provided parameters.
        /// </summary>
        /// <param name="firstTable">The main table name.</param>
        /// <param name="joinTables">An array of the secondary tables names.</param>
        /// <param name="joinConditions">An array of the join conditions.</param>
        /// <param name="joinAliases">An array of the table aliases. The
        /// parameter is optional.</param>
        /// <param name="areLeftOuterJoins">Indicates whether certain table join
        /// must be "left outer type".</param>
        /// <returns>The resulting join expression.</returns>
        [Obsolete("The method is obsolated! User the OuterJoinExpression(...) method instead.")]
        public override string[] JoinExpression(string firstTable,
            string[] joinTables, string[] joinConditions, string[] joinAliases,
            bool[] areLeftOuterJoins)
        {
            return (BuildJoinExpression(firstTable, joinTables, joinConditions, joinAliases, areLeftOuterJoins));
        }

        /// <summary>
        /// Builds the "mid" operator expression value.
        /// </summary>
        /// <param name="fieldName">The field (to be analyzed) name.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="length">The required length.</param>
        /// <returns>The built expression value.</returns>
        public override string MidExpression(string fieldName, int startIndex, int length)
        {
            return (BuildMidExpression(fieldName, startIndex, length));
        }

        /// <summary>
        /// Builds the "year" function expression value.
        /// </summary>
        /// <param name="fieldName">The field (to be analyzed) name.</param>
        /// <returns>The built expression value.</returns>
        public override string YearExpression(string fieldName)
        {
            // In PostgreSQL date_part returns double precision, not an integer.
            return (String.Format(YEAR_EXPRESSION_TEMPLATE, fieldName));
        }

        /// <summary>
        /// Creates an outer join expression based on the provided parameters.
        /// </summary>
        /// <param name="firstTableAndAlias">The main table name and alias.</param>
        /// <param name="joinTablesAndAliases">An array of the secondary tables names and aliases.</param>
        /// <param name="joinConditions">An array of the join conditions.</param>
        /// <param name="firstOuterJoinIndex">The firstly indicated outer joined table index.</param>
        /// <returns>The resulting join expression.</returns>
        public override string[] OuterJoinExpression(string firstTableAndAlias, string[] joinTablesAndAliases,
            string[] joinConditions, int firstOuterJoinIndex)
        {
            return (BuildOuterJoinExpression(firstTableAndAlias, joinTablesAndAliases, joinConditions, firstOuterJoinIndex));
        }

        #region Properties:
        /// <summary>
        /// Gets the SQL connection.
        /// </summary>
        public DBMSqlConnection SqlConnection
        {
            get { return (Connection as DBMSqlConnection); }
        }
        #endregion

        /// <summary>
        /// Builds the "trim" function expression value.
        /// </summary>
        /// <param name="fieldName">The field (to be analyzed) name.</param>
        /// <returns>The built expression value.</returns>
        public override string StrTrim(string fieldName)
        {
            // This removes leading and trailing spaces. fieldName is placed as raw SQL text, so it
            // can be any expression.
            return (String.Format(TRIM_TEMPLATE, fieldName));
        }

        public override string Coalesce(string fieldName, string replaceValue)
        {
            // The leading and trailing spaces let the fragment be concatenated without extra
            // separators. replaceValue is written as SQL text, so a string literal must arrive already
            // quoted.
            return String.Format(" COALESCE({0},{1}) ", fieldName, replaceValue);
        }
    }
}
