/*
 * Produces Microsoft Access SQL fragments for the shared manager interface: join chains, MID, YEAR
 * and TRIM calls, and #-delimited date literals. The static Build methods hold the logic so
 * callers can use them without an instance, and the JoinExpression, MidExpression and
 * OuterJoinExpression overrides forward to them. Both join builders check the array lengths first.
 * They then build one string from left to right, wrapping everything built so far in parentheses
 * before each later join, and return it as a one-element array.
 */
using System;
using System.Globalization;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// Database manager for Microsoft Access.
    /// </summary>
    public class DBMAccessManager: DBMBaseManager
    {
        /// <summary>
        /// Forwards with disposeConnection false; both constructors are protected, so only
        /// subclasses such as DBMOleAccessManager create instances.
        /// </summary>
        protected DBMAccessManager(DBMConnection connection):
            this(connection, false)
        {
        }

        protected DBMAccessManager(DBMConnection connection, bool disposeConnection):
            base(connection, disposeConnection)
        {
        }

        [Obsolete("The method is obsolated! Use the OuterJoinExpression(...) method instead.", false)]
        public static string[] BuildJoinExpression(string firstTable, string[] joinTables,
                    string[] joinConditions, string[] joinAliases, bool[] areLeftOuterJoins)
        {
            // The length of joinAliases is not checked: it may be shorter than joinTables, and
            // only the first joinAliases.Length tables get an alias.
            int tableCount = joinTables.Length;
            if (tableCount == 0)
                throw new ArgumentException("The number of join tables can not be less tha one!", "joinTables");

            if (tableCount != joinConditions.Length)
                throw new ArgumentException("The number of join conditions can not be different from the number of join tables!",
                                                "joinConditions");

            if (tableCount != areLeftOuterJoins.Length)
                throw new ArgumentException("The number of outer join infos can not be different from the number of tables!",
                                                "areLeftOuterJoins");

            string expression = firstTable;

            for (int index = 0; index < tableCount; index++)
            {
                // Access needs multiple joins nested in parentheses, so from the second join on
                // the text built so far is wrapped first. Example: first A, tables B and C,
                // conditions c1 and c2, flags false/true, aliases [b] gives (A INNER JOIN B b ON
                // c1) LEFT OUTER JOIN C ON c2.
                if (index > 0)
                    expression = String.Format("({0})", expression);

                expression += areLeftOuterJoins[index] ? LEFT_OUTER_JOIN_EXPR : INNER_JOIN_EXPR;
                expression += joinTables[index];

                if (index < joinAliases.Length)
                    expression += " " + joinAliases[index];

                expression += ON_EXPR + joinConditions[index];
            }
            return new string[]{expression};
        }

        public static string BuildMidExpression(string fieldName, int startIndex, int length)
        {
            // The invariant culture makes the numbers format the same under every culture; e.g.
            // (Name, 2, 3) gives MID(Name,2,3), and Access counts the start from 1.
            return String.Format(CultureInfo.InvariantCulture, MID_EXPRESSION_TEMPLATE, fieldName, startIndex, length);
        }

        public static string[] BuildOuterJoinExpression(string firstTableAndAlias,
                                        string[] joinTablesAndAliases, string[] joinConditions, int firstOuterJoinIndex)
        {
            int tableCount = joinTablesAndAliases.Length;

            if (tableCount == 0)
                throw new ArgumentException("The number of join tables can not be less tha one!", "joinTablesAndAliases");

            if (tableCount != joinConditions.Length)
                throw new ArgumentException("The number of join conditions can not be different from the number of join tables!",
                                                "joinConditions");

            // The index must be below tableCount, so the last join is always LEFT OUTER and joins
            // before the index are INNER; with three tables and index 1 the joins are INNER, LEFT
            // OUTER, LEFT OUTER.
            if (firstOuterJoinIndex < 0 || firstOuterJoinIndex >= tableCount)
                throw new ArgumentOutOfRangeException("firstOuterJoinIndex", "The index of the first join table is out of range!");

            string expression = firstTableAndAlias;

            for (int index = 0; index < tableCount; index++)
            {
                if (index > 0)
                    expression = String.Format("({0})", expression);

                expression += (index >= firstOuterJoinIndex) ? LEFT_OUTER_JOIN_EXPR : INNER_JOIN_EXPR;
                // Each entry carries its own alias, such as "Orders o", because this builder takes
                // no separate alias array.
                expression += joinTablesAndAliases[index];
                expression += ON_EXPR + joinConditions[index];
            }
            return new string[]{expression};
        }

        public override string DateTimeToSql(object dateTimeValue)
        {
            // Both null and DBNull.Value become the SQL literal NULL; any other non-DateTime value
            // makes the cast below throw InvalidCastException.
            if ((dateTimeValue == null) || (dateTimeValue == System.DBNull.Value))
                return "NULL";
            // Access delimits date literals with #; the invariant culture fixes the ':' time
            // separator, which a custom format would otherwise take from the current culture.
            return String.Format("#{0}#", ((DateTime)dateTimeValue).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }

        public override string DateToSql(object dateTimeValue)
        {
            if ((dateTimeValue == null) || (dateTimeValue == System.DBNull.Value))
                return "NULL";
            return String.Format("#{0}#", ((DateTime)dateTimeValue).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        [Obsolete("The method is obsolated! Use the OuterJoinExpression(...) method instead.", false)]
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

        public override string StrTrim(string fieldName)
        {
            return String.Format(TRIM_TEMPLATE, fieldName);
        }

        /// <summary>
        /// The join keywords carry leading and trailing spaces so that plain concatenation with
        /// table names and conditions keeps the tokens apart.
        /// </summary>
        private const string INNER_JOIN_EXPR                = " INNER JOIN ";
        private const string LEFT_OUTER_JOIN_EXPR           = " LEFT OUTER JOIN ";
        private const string MID_EXPRESSION_TEMPLATE        = "MID({0},{1},{2})";
        private const string YEAR_EXPRESSION_TEMPLATE       = "YEAR({0})";
        private const string ON_EXPR                        = " ON ";
        private const string TRIM_TEMPLATE                  = "TRIM({0})";
    }
}
