/*
 * Turns .NET values into SQL literal text and builds dialect-specific SQL fragments on top of a
 * DBMConnection. It also relays that connection's failure, start and finish events to the
 * manager's own subscribers. The constructor subscribes three private handlers to the connection,
 * and each handler raises the matching manager event with fresh, empty arguments, so listeners see
 * the manager as sender. ValueToSql picks a converter by the value's TypeCode, and InExpression
 * builds on it, while subclasses supply the abstract dialect pieces such as MidExpression,
 * YearExpression, OuterJoinExpression and StrTrim. Dispose removes the handlers and disposes the
 * connection only when that was requested at construction.
 */
using System;
using System.Globalization;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// Base class for DBManager's. It encapsulate the basic functionality for database operations and provide the utilities functions with the accessibility to undelying DBMConnection object.
    /// </summary>
    public abstract class DBMBaseManager : IDBMBaseManager, IDisposable
    {

        /// <summary>
        /// The wrapped connection; Dispose(true) sets it to null, after which Connection returns
        /// null.
        /// </summary>
        private DBMConnection m_connection;
        /// <summary>
        /// When true, Dispose(true) also disposes m_connection; the one-argument constructor passes
        /// false, so by default the caller keeps ownership of the connection.
        /// </summary>
        private bool m_disposeConnection;

        #region Constructor and Destructor

        /// <summary>
        /// Base constructor for concrete database manager classes.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        protected DBMBaseManager(DBMConnection connection)
            : this(connection, false)
        {
        }

        /// <summary>
        /// Base constructor for concrete database manager classes.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="disposeConnection">A value indicating whether to dispose the wrapped connection when data base manager is disposing, otherwise false.</param>
        protected DBMBaseManager(DBMConnection connection, bool disposeConnection)
        {
            // A null connection is rejected before any handler is attached, so no manager exists
            // without a connection to subscribe to.
            if (connection == null)
            {
                throw new ArgumentNullException("connection", "The connection can not be a null value!");
            }
            else
            {
                this.m_connection = connection;
                this.m_disposeConnection = disposeConnection;
                // These subscriptions keep the manager reachable from the connection until Dispose
                // removes them.
                connection.DataBaseConnectionFailed += this.HandleConnectionFailed;
                connection.OperationFinished += this.HandleConnectionFinished;
                connection.OperationStarted += this.HandleConnectionStarted;
            }
        }

        /// <summary>
        /// Maps the connection's failure onto DataBaseFailed; nothing from the connection's event
        /// arguments is carried over.
        /// </summary>
        private void HandleConnectionFailed(object sender, DataBaseConnectionFailedEventArgs e)
        {
            this.OnDataBaseFailed(new DataBaseFailedEventArgs());
        }

        private void HandleConnectionFinished(object sender, OperationFinishedEventArgs e)
        {
            this.OnConnectionFillFinished(new ConnectionOperationFinishedEventArgs());
        }

        private void HandleConnectionStarted(object sender, OperationStartedEventArgs e)
        {
            this.OnConnectionFillStarted(new ConnectionOperationStartedEventArgs());
        }

        #endregion

        #region ISGDBManager Members

        public IDBMConnection Connection
        {
            get { return m_connection; }
        }

        #endregion

        #region IDBMBaseManager Members

        /// <summary>
        /// Returns a predicate rather than a literal: true gives (1=1) and false gives (1=0), so
        /// the text can stand where a condition is expected. null, DBNull or a value with empty
        /// ToString gives NULL; any other value that is not a bool makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public virtual string BooleanToSql(object booleanValue)
        {
            if (booleanValue == null || booleanValue == DBNull.Value ||
                string.IsNullOrEmpty(booleanValue.ToString())) return "NULL";

            bool value = (bool)booleanValue;

            if (value)
            {
                return "(1=1)";
            }
            else
            {
                return "(1=0)";
            }
        }

        /// <summary>
        /// Wraps a single char in quotes and doubles an apostrophe, so the char ' becomes ''''. The
        /// cast needs a boxed char.
        /// </summary>
        public virtual string CharToSql(object charValue)
        {
            if (charValue == null || charValue == DBNull.Value ||
                string.IsNullOrEmpty(charValue.ToString())) return "NULL";

            string strValue = new String((char)charValue, 1);

            return string.Format("'{0}'", strValue.Replace("'", "''"));
        }

        /// <summary>
        /// Formats with the invariant culture to whole seconds, so any fractional seconds are
        /// dropped; the value must be a boxed DateTime.
        /// </summary>
        public virtual string DateTimeToSql(object dateTimeValue)
        {
            if (dateTimeValue == null || dateTimeValue == DBNull.Value ||
                string.IsNullOrEmpty(dateTimeValue.ToString())) return "NULL";

            return string.Format("'{0}'", ((DateTime)dateTimeValue).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Works like DateTimeToSql but keeps only the date part, in yyyy-MM-dd form.
        /// </summary>
        public virtual string DateToSql(object dateTimeValue)
        {
            if (dateTimeValue == null || dateTimeValue == DBNull.Value ||
                string.IsNullOrEmpty(dateTimeValue.ToString())) return "NULL";

            return string.Format("'{0}'", ((DateTime)dateTimeValue).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Runs the protected Dispose(true); a second call finds m_connection null and does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Returns the number unquoted; null, DBNull, empty text, or text that is all whitespace
        /// after trimming gives NULL.
        /// </summary>
        public virtual string NumericToSql(object numericValue)
        {
            if (numericValue == null || numericValue == DBNull.Value ||
                string.IsNullOrEmpty(numericValue.ToString())) return "NULL";

            // The text comes from ToString in the invariant culture, so the decimal separator is
            // a dot and the minus sign a hyphen. The result is unquoted.
            var value = Convert.ToString(numericValue, CultureInfo.InvariantCulture).Trim();

            if (value.Length == 0)
            {
                return "NULL";
            }
            else
            {
                return value.Replace(',', '.');
            }
        }

        /// <summary>
        /// Joins the field expressions with + in the given order, so ("a", "b", "c") gives a+b+c;
        /// with no extra names the result is fieldName1+fieldName2.
        /// </summary>
        public virtual string StrAdd(string fieldName1, string fieldName2, params string[] otherFieldNames)
        {
            var result = fieldName1 + "+" + fieldName2;
            for (int i = 0; i < otherFieldNames.Length; i++)
            {
                result += "+";
                result += otherFieldNames[i];
            }
            return result;
        }

        /// <summary>
        /// Quotes the string and doubles each apostrophe, so it's becomes 'it''s'. The cast needs a
        /// string, and an empty string gives NULL rather than ''.
        /// </summary>
        public virtual string StringToSql(object stringValue)
        {
            if (stringValue == null || stringValue == DBNull.Value ||
                string.IsNullOrEmpty(stringValue.ToString())) return "NULL";

            string value = (string)stringValue;
            return (string.Format("'{0}'", value.Replace("'", "''")).Trim());
        }

        /// <summary>
        /// Non-virtual entry point that passes straight to the abstract MidExpression, so each
        /// dialect defines its substring text there.
        /// </summary>
        public string StrMid(string fieldName, int startIndex, int length)
        {
            return MidExpression(fieldName, startIndex, length);
        }

        /// <summary>
        /// ValueToSql calls this for any TypeCode it does not list, such as Object for a Guid or a
        /// byte array; after the null checks it always throws.
        /// </summary>
        protected virtual string UnknownToSql(object unknownValue)
        {
            if (unknownValue == null || unknownValue == DBNull.Value ||
                string.IsNullOrEmpty(unknownValue.ToString())) return "NULL";

            throw new Exception("Unknown typ of the value: " + unknownValue.GetType().ToString());
        }

        /// <summary>
        /// Dispatches on the runtime TypeCode: 42 goes to NumericToSql and gives 42, "x" goes to
        /// StringToSql and gives 'x', and true gives (1=1). Each target is virtual, so a subclass
        /// override also changes what ValueToSql returns.
        /// </summary>
        public virtual string ValueToSql(object columnValue)
        {
            if (columnValue == null || columnValue == DBNull.Value ||
                string.IsNullOrEmpty(columnValue.ToString())) return "NULL";

            switch (System.Type.GetTypeCode(columnValue.GetType()))
            {
                case TypeCode.String:
                    return StringToSql(columnValue);
                case TypeCode.DateTime:
                    return DateTimeToSql(columnValue);
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return NumericToSql(columnValue);
                case TypeCode.Boolean:
                    return BooleanToSql(columnValue);
                case TypeCode.Char:
                    return CharToSql(columnValue);
                default:
                    return UnknownToSql(columnValue);
            }
        }

        /// <summary>
        /// Builds an IN list by converting each item with ValueToSql, so {1, "a", null} gives
        /// (1,'a',NULL). An empty array gives (), and a null array makes Array.ConvertAll throw.
        /// </summary>
        public virtual string InExpression(object[] items)
        {
            return "(" + string.Join(",", Array.ConvertAll<object, string>(items, i => this.ValueToSql(i))) + ")";
        }

        /// <summary>
        /// Each int is boxed and sent through ValueToSql, so {1, 2} gives (1,2).
        /// </summary>
        public virtual string InExpression(int[] items)
        {
            return "(" + string.Join(",", Array.ConvertAll<int, string>(items, i => this.ValueToSql(i))) + ")";
        }

        [Obsolete("The method is obsolated! Use the OuterJoinExpression(...) method instead.")]
        public abstract string[] JoinExpression(string firstTable, string[] joinTables,
            string[] joinConditions, string[] joinAliases, bool[] areOuterJoins);

        public abstract string MidExpression(string fieldName, int startIndex, int length);

        public abstract string YearExpression(string fieldName);

        /// <summary>
        /// Gets the SQL expression for LEFT-OUTER JOIN command, which join a correlated list of tables, starting from the IN OUTER index position.
        /// </summary>
        /// <param name="firstTableAndAlias">The SQL join expression for first table and its alias.</param>
        /// <param name="joinTablesAndAliases">The list of joined tables SQL expressions with their alias.</param>
        /// <param name="joinConditions">The list of join conditions.</param>
        /// <param name="firstOuterJoinIndex">The index of first table, which will be outer-joined.</param>
        /// <returns>The list of SQL expressions with OUTER JOIN suffix.</returns>
        public abstract string[] OuterJoinExpression(string firstTableAndAlias, string[] joinTablesAndAliases,
            string[] joinConditions, int firstOuterJoinIndex);

        public abstract string StrTrim(string fieldName);

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Unsubscribes the three handlers before optionally disposing the connection, then clears
        /// the field so repeated calls do nothing. With disposing false, nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && m_connection != null)
            {
                m_connection.DataBaseConnectionFailed -= this.HandleConnectionFailed;
                m_connection.OperationFinished -= this.HandleConnectionFinished;
                m_connection.OperationStarted -= this.HandleConnectionStarted;
                if (m_disposeConnection) m_connection.Dispose();
                m_connection = null;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Backing delegate for DataBaseFailed; it is null while nobody is subscribed, which
        /// OnDataBaseFailed checks before invoking it.
        /// </summary>
        private DataBaseFailedEventHandler dbFailed;
        public event DataBaseFailedEventHandler DataBaseFailed
        {
            add { dbFailed += value; }
            remove { dbFailed -= value; }
        }

        /// <summary>
        /// Invokes subscribers with the manager as sender; an override that does not call the base
        /// stops the event from being raised.
        /// </summary>
        protected virtual void OnDataBaseFailed(DataBaseFailedEventArgs e)
        {
            if (dbFailed != null)
                dbFailed(this, e);
        }

        private ConnectionOperationFinishedEventHandler cnFillFinished;
        public event ConnectionOperationFinishedEventHandler ConnectionFillFinished
        {
            add { cnFillFinished += value; }
            remove { cnFillFinished -= value; }
        }

        /// <summary>
        /// Runs for every OperationFinished of the wrapped connection, through
        /// HandleConnectionFinished.
        /// </summary>
        protected virtual void OnConnectionFillFinished(ConnectionOperationFinishedEventArgs e)
        {
            if (cnFillFinished != null)
                cnFillFinished(this, e);
        }

        private ConnectionOperationStartedEventHandler cnFillStarted;
        public event ConnectionOperationStartedEventHandler ConnectionFillStarted
        {
            add { cnFillStarted += value; }
            remove { cnFillStarted -= value; }
        }

        /// <summary>
        /// Runs for every OperationStarted of the wrapped connection, through
        /// HandleConnectionStarted.
        /// </summary>
        protected virtual void OnConnectionFillStarted(ConnectionOperationStartedEventArgs e)
        {
            if (cnFillStarted != null)
                cnFillStarted(this, e);
        }

        #endregion

        /// <summary>
        /// The base version always throws; a subclass has to override it to supply a coalesce
        /// expression.
        /// </summary>
        public virtual string Coalesce(string fieldName, string replaceValue)
        {
            throw new Exception("The method Coalesce is not implemented for this DBManager concrete implementation.");
        }
    }
}
