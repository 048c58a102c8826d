/*
 * Produces SQL Server fragments for the shared manager interface: 0/1 booleans, quoted date
 * literals, SUBSTRING, YEAR, LTRIM(RTRIM()) and ISNULL calls, and join chains. The join builders
 * follow the same steps as the Access manager. They check the array lengths, append joins from
 * left to right, put the text built so far in parentheses before each join after the first, and
 * return a one-element array. The constructors either wrap a supplied connection or create a
 * DBMSqlConnection from a string. SqlConnection returns the typed connection when there is one.
 */
using System;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// Summary description for DBMSqlServerManager.
    /// </summary>
    public class DBMSqlServerManager: DBMBaseManager
    {
        /// <summary>
        /// Passes false for disposeConnection because the caller supplied the connection; the cast
        /// picks the protected (DBMConnection, bool) overload.
        /// </summary>
        public DBMSqlServerManager(DBMSqlConnection connection):
            this((DBMConnection)connection, false)
        {
        }

        /// <summary>
        /// Here the manager creates the connection itself, so it passes true for disposeConnection.
        /// </summary>
        public DBMSqlServerManager(string connectionString):
            this(new DBMSqlConnection(connectionString), true)
        {
        }

        protected DBMSqlServerManager(DBMConnection connection):
            this(connection, false)
        {
        }

        protected DBMSqlServerManager(DBMConnection connection, bool disposeConnection):
            base(connection, disposeConnection)
        {
        }

        public override string BooleanToSql(object booleanValue)
        {
            // A null value, DBNull.Value and any value whose ToString() is empty all give NULL.
            // Only after these checks is the value unboxed, so a non-bool such as a string throws
            // InvalidCastException.
            if ((booleanValue == null) ||
                (booleanValue == System.DBNull.Value) ||
                (String.IsNullOrEmpty(booleanValue.ToString())))
                return "NULL";
            // Uses the bit literals defined below, so true becomes "1" and false becomes "0".
            return ((bool)booleanValue) ? SQL_BOOLEAN_TRUE : SQL_BOOLEAN_FALSE;
        }

        [Obsolete("The method is obsolated! Use the OuterJoinExpression(...) method instead.", false)]
        public static string[] BuildJoinExpression(string firstTable, string[] joinTables, 
                    string[] joinConditions, string[] joinAliases, bool[] areLeftOuterJoins)
        {
            int joinTablesCount = joinTables.Length;
            // Validation and assembly match the Access builder: an alias from joinAliases is
            // optional for each table, and the length of joinAliases is not checked.
            if ( joinTablesCount <= 0)
                throw new ArgumentException("The number of join tables can not be less tha one!", "joinTables");

            if (joinTablesCount != joinConditions.Length)
                throw new ArgumentException("The number of join conditions can not be different from the number of join tables!",
                                                "joinConditions");

            if (joinTablesCount != areLeftOuterJoins.Length)
                throw new ArgumentException("The number of outer join infos can not be different from the number of tables!",
                                                "areLeftOuterJoins");

            string exprTable = firstTable;

            for (int i = 0; i < joinTablesCount; i++)
            {
                // Each join after the first wraps the text built so far, e.g. A INNER JOIN B ON c1
                // becomes (A INNER JOIN B ON c1) before the next join is appended.
                if (i > 0)
                    exprTable = String.Format(INSIDE_BRACKETS_TEMPLATE, exprTable);

                if (areLeftOuterJoins[i])
                    exprTable += LEFT_OUTER_JOIN_EXPR;
                else
                    exprTable += INNER_JOIN_EXPR;

                exprTable += joinTables[i];
                if (i < joinAliases.Length)
                    exprTable += " " + joinAliases[i];

                exprTable += ON_EXPR;
                exprTable += joinConditions[i];
            }
            return new string[]{exprTable};
        }

        public static string BuildMidExpression(string fieldName, int startIndex, int length)
        {
			// T-SQL SUBSTRING counts from 1, so (Name, 2, 3) gives SUBSTRING(Name,2,3), which
			// covers characters 2 to 4.
			return String.Format(MID_EXPRESSION_TEMPLATE, fieldName, startIndex, length);
        }

        public static string[] BuildOuterJoinExpression(string firstTableAndAlias,
                                        string[] joinTablesAndAliases, string[] joinConditions, int firstOuterJoinIndex)
        {
            int joinTablesCount = joinTablesAndAliases.Length;

            if (joinTablesCount <= 0)
                throw new ArgumentException("The number of join tables can not be less tha one!", "joinTablesAndAliases");

            if (joinTablesCount != joinConditions.Length)
                throw new ArgumentException("The number of join conditions can not be different from the number of join tables!",
                                                "joinConditions");

            // The range check means the last join is always LEFT OUTER; joins with an index below
            // firstOuterJoinIndex stay INNER.
            if (firstOuterJoinIndex < 0 || firstOuterJoinIndex >= joinTablesCount)
                throw new ArgumentOutOfRangeException("firstOuterJoinIndex", "The index of the first join table is out of range!");

            string exprTable = firstTableAndAlias;

            for (int i = 0; i < joinTablesCount; i++)
            {
                if (i > 0)
                    exprTable = String.Format(INSIDE_BRACKETS_TEMPLATE, exprTable);

                if (i >= firstOuterJoinIndex)
                    exprTable += LEFT_OUTER_JOIN_EXPR;
                else
                    exprTable += INNER_JOIN_EXPR;

                exprTable += joinTablesAndAliases[i];
                exprTable += ON_EXPR;
                exprTable += joinConditions[i];
            }
            return new string[]{exprTable};
        }
        public override string DateTimeToSql(object dateTimeValue)
        {
            // Null handling matches BooleanToSql: null, DBNull.Value or an empty ToString() give
            // NULL.
            if ((dateTimeValue == null) ||
                (dateTimeValue == System.DBNull.Value) ||
                (String.IsNullOrEmpty(dateTimeValue.ToString())))
                return "NULL";
            // Unboxing throws InvalidCastException if the value is not a DateTime.
            DateTime dateTime = (DateTime)dateTimeValue;
            // The sortable "s" format gives yyyy-MM-ddTHH:mm:ss, an ISO 8601 form that SQL Server
            // reads the same whatever its language settings; the single quotes make it a string
            // literal.
            return String.Format("'{0}'", ((DateTime)dateTimeValue).ToString(c_dateTimeFormat, System.Globalization.CultureInfo.InvariantCulture));
        }

        public override string DateToSql(object dateTimeValue)
        {
            if ((dateTimeValue == null) ||
                (dateTimeValue == System.DBNull.Value) ||
                (String.IsNullOrEmpty(dateTimeValue.ToString())))
                return "NULL";
            // SQL Server also reads the unseparated yyyyMMdd form regardless of its date-format
            // settings.
            return String.Format("'{0}'", ((DateTime)dateTimeValue).ToString(c_dateFormat, System.Globalization.CultureInfo.InvariantCulture));
        }

        [Obsolete("The method is obsolated! User the OuterJoinExpression(...) method instead.", false)]
        public override string[] JoinExpression(string firstTable,
                string[] joinTables, string[] joinConditions, string[] joinAliases, bool[] areLeftOuterJoins)
        {
            return BuildJoinExpression(firstTable, joinTables, joinConditions, joinAliases, areLeftOuterJoins);
        }

        public override string MidExpression(string fieldName, int startIndex, int length)
        {
            return BuildMidExpression(fieldName, startIndex, length);
        }

        public override string YearExpression(string fieldName)
        {
            return String.Format(YEAR_EXPRESSION_TEMPLATE, fieldName);
        }

        public override string[] OuterJoinExpression(string firstTableAndAlias,
            string[] joinTablesAndAliases, string[] joinConditions, int firstOuterJoinIndex)
        {
            return BuildOuterJoinExpression(firstTableAndAlias, joinTablesAndAliases, joinConditions, firstOuterJoinIndex);
        }

        public DBMSqlConnection SqlConnection
        {
            // The as-cast returns null when the connection is not a DBMSqlConnection, for example
            // the DBMOleDbConnection used by DBMOleDbSqlServerManager.
            get { return Connection as DBMSqlConnection; }
        }

        public override string StrTrim(string fieldName)
        {
            return String.Format(TRIM_TEMPLATE, fieldName);
        }

        public override string Coalesce(string fieldName, string replaceValue){
            // ISNULL returns replaceValue when fieldName is NULL; the surrounding spaces keep the
            // call apart from neighbouring SQL text.
            return String.Format(" ISNULL({0},{1}) ", fieldName, replaceValue);
        }

        public const string SQL_BOOLEAN_FALSE = "0";
        public const string SQL_BOOLEAN_TRUE = "1";

        private static string c_dateFormat = "yyyyMMdd";
        private static string c_dateTimeFormat = "s"; // Sortable date/time - yyyy-MM-ddTHH:mm:ss

        private const string INNER_JOIN_EXPR                = " INNER JOIN ";
        private const string INSIDE_BRACKETS_TEMPLATE       = "({0})";
        private const string LEFT_OUTER_JOIN_EXPR           = " LEFT OUTER JOIN ";
        private const string MID_EXPRESSION_TEMPLATE        = "SUBSTRING({0},{1},{2})";
        private const string YEAR_EXPRESSION_TEMPLATE               = "YEAR({0})";
        private const string ON_EXPR                        = " ON ";
        /// <summary>
        /// Nesting RTRIM inside LTRIM trims spaces from both ends of the value.
        /// </summary>
        private const string TRIM_TEMPLATE                  = "LTRIM(RTRIM({0}))";
    }

}
