using System;
using System.Data;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// Is generated after each unsuccessful tring to connect to the data base.
    /// </summary>
    public delegate void DataBaseConnectionFailedEventHandler (object sender, DataBaseConnectionFailedEventArgs e);

    /// <summary>
    /// Is generated after some data base operation failed.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">An instance of "DataBaseFailedEventArgs" class.</param>
    public delegate void DataBaseFailedEventHandler (object sender, DataBaseFailedEventArgs e);

    /// <summary>
    /// Is generated after some operation finished.
    /// </summary>
    /// <param name="sender">Connection owner.</param>
    /// <param name="e">Event description record.</param>
    public delegate void OperationFinishedEventHandler (object sender, OperationFinishedEventArgs e);
    /// <summary>
    /// Is generated after some operation started.
    /// </summary>
    /// <param name="sender">Connection owner.</param>
    /// <param name="e">Event description record.</param>
    public delegate void OperationStartedEventHandler (object sender, OperationStartedEventArgs e);
    /// <summary>
    /// Is generated while the connection is waiting for response from the data base.
    /// </summary>
    /// <param name="sender">Connection owner.</param>
    /// <param name="e">Event description record.</param>
    public delegate void WaitForDBResponseEventHandler (object sender, WaitForDBResponseEventArgs e);
    /// <summary>
    /// Is generated while the connection has just been filled.
    /// </summary>
    /// <param name="sender">Connection owner.</param>
    /// <param name="e">Event description record.</param>
    public delegate void ConnectionOperationFinishedEventHandler (object sender,
        ConnectionOperationFinishedEventArgs e);
    /// <summary>
    /// Is generated while the connection has just been filled.
    /// </summary>
    /// <param name="sender">Connection owner.</param>
    /// <param name="e">Event description record.</param>
    public delegate void ConnectionOperationStartedEventHandler (object sender,
        ConnectionOperationStartedEventArgs e);

    /// <summary>
    /// Connection contract shared by all engine-specific implementations. Clone is redeclared so
    /// that callers get an IDBMConnection without casting from ICloneable's object result.
    /// </summary>
    public interface IDBMConnection : ICloneable, IDisposable
    {
        // Public properties
        /// <summary>
        /// Gets or sets the time to wait while executing a command.
        /// <strong>"0"</strong> - no limitation.
        /// </summary>
        int CommandTimeout { get; set; }

        /// <summary>
        /// Gets or sets the string to connect to the data base.
        /// </summary>
        string ConnectionString { get; set; }

        /// <summary>
        /// Gets the time to wait while connecting.
        /// <strong>"0"</strong> - no limitation.
        /// </summary>
        int ConnectionTimeout { get; }

        /// <summary>
        /// Gets the name of the data base connection is opened to.
        /// </summary>
        string Database { get; }

        /// <summary>
        /// Gets a value indicating is connection within some active transaction.
        /// </summary>
        bool IsInsideTransaction { get; }

        /// <summary>
        /// Gets the string that describes the data source.
        /// </summary>
        string DataSource { get; }

        /// <summary>
        /// Gets a state of the connection.
        /// </summary>
        ConnectionState State { get; }

        // Public methods
        /// <summary>
        /// Begins a transaction. The command if executed out of the scope of any transaction.
        /// </summary>
        IDbTransaction BeginTransaction ();

        /// <summary>
        /// Creates a copy of the connection.
        /// </summary>
        new IDBMConnection Clone ();

        /// <summary>
        /// Closes the connection.
        /// </summary>
        void Close ();

        /// <summary>
        /// Determines, does the data base contain a specified table.
        /// </summary>
        bool ContainsTable (string tableName);

        /// <summary>
        /// Determines, 'tableName' table contain 'columnName' column.
        /// </summary>
        bool ContainsTableColumn (string tableName, string columnName);

        /// <summary>
        /// Executes some DML/DCL command.
        /// </summary>
        int ExecuteNonQuery (string nonQueryCmd);

        /// <summary>
        /// Executes the SELECT or some other query that returns a readonly table.
        /// User cannot modify the table using this method.
        /// </summary>
        IDataReader ExecuteReader (string queryCmd);

        /// <summary>
        /// Executes the SELECT or some other query that returns a readonly table.
        /// User cannot modify the table using this method.
        /// </summary>
        IDataReader ExecuteTable (string tableName);

        /// <summary>
        /// Executes the SELECT command and returns a value from the first row of this table.
        /// </summary>                
        object ExecuteScalar (string queryCmd);

        /// <summary>
        /// Gets the columns of a specified table.
        /// </summary>
        DataColumn[] GetColumns (string tableName);

        /// <summary>
        /// Opens the connection.
        /// </summary>
        void Open()
        ;

        /// <summary>
        /// Fills the data set with the information according to some query (SELECT).
        /// </summary>
        /// <param name="queryCmd"></param>
        /// <param name="dataSet"></param>
        /// <returns>
        /// The number of the rows fetched.
        /// </returns>
        int Fill (string queryCmd, DataSet dataSet);

        /// <summary>
        /// Fills the data set with the information according to some query (SELECT).
        /// </summary>
        /// <returns>
        /// The number of the rows fetched.
        /// </returns>
        int Fill (string queryCmd, DataSet dataSet, string dstTable);

        /// <summary>
        /// Fills the data set with the information according to some query (SELECT).
        /// </summary>
        /// <returns>
        /// The number of the rows fetched.
        /// </returns>
        int Fill (string queryCmd, DataTable dataTable);

        // Public events
        /// <summary>
        /// Occurs after each unsuccessful tring to connect to the data base.
        /// </summary>
        event DataBaseConnectionFailedEventHandler DataBaseConnectionFailed;

        /// <summary>
        /// Generated after a DB operation has finished.
        /// </summary>
        event OperationFinishedEventHandler OperationFinished;

        /// <summary>
        /// Generated after a DB operation has started.
        /// </summary>
        event OperationStartedEventHandler OperationStarted;

        /// <summary>
        /// Occurs when the connection state is changed.
        /// </summary>
        event StateChangeEventHandler StateChange;

    }

    /// <summary>
    /// Dialect helper contract. Each method returns SQL text for one engine, so statements built
    /// through it stay portable across engines. The connection it exposes is the one the manager
    /// works with.
    /// </summary>
    public interface IDBMBaseManager : IDisposable {
        
        /// <summary>
        /// Gets connection accociated with this manager.
        /// </summary>
        IDBMConnection Connection {get;} 

        /// <summary>
        /// Converts to the form that can be used in DB statement.
        /// </summary>
        string BooleanToSql (object booleanValue);

        /// <summary>
        /// Converts to the form that can be used in DB statement.
        /// </summary>
        string DateTimeToSql (object dateTimeValue);

        /// <summary>
        /// Converts to the form that can be used in DB statement.
        /// </summary>
        string DateToSql(object dateTimeValue);

        /// <summary>
        /// Generates JOIN expression using columns of 'dataTable'. Closes each inner join
        /// and, if necessary, outer join when starts new one.
        /// </summary>
        [Obsolete("The method is obsolated! Use the OuterJoinExpression(...) method instead.")]
        string[] JoinExpression(string firstTable, string[] joinTables, string[] joinConditions, string[] joinAliases, bool[] areOuterJoins);

        /// <summary>
        /// Gets the expression that calcs the '<em>int</em>' part of the date and time 
        /// defined by the field value. For example, Year of '1999/01/01' is 1999.
        /// </summary>
        /// <returns>
        /// expression to get the corresponding part of the value
        /// "" - there is no appropriate function that suppose to be used
        ///		 in the DB instead of appropriate expression
        /// null - command is not supported; do not supplied the appropriate functionality
        /// </returns>
        string YearExpression (string fieldName);

        /// <summary>
        /// Converts to the form that can be used in DB statement.
        /// </summary>
        string NumericToSql (object numericValue);

        /// <summary>
        /// Generates JOIN expression using columns of 'dataTable'.
        /// </summary>        
        string[] OuterJoinExpression (
            string firstTableAndAlias,
            string[] joinTablesAndAliases,
            string[] joinConditions,
            int firstOuterJoinIndex);

        /// <summary>
        /// Append string to another
        /// </summary>
        string StrAdd(string fieldName1, string fieldName2, params string[] otherFieldNames);

        /// <summary>
        /// Converts to the form that can be used in DB statement.
        /// </summary>
        string StringToSql(object stringValue);

        /// <summary>
        /// Some data bases has function to get substring
        /// </summary>
        string StrMid(string fieldName, int startIndex, int length);

        /// <summary>
        /// Some data bases hasn't function to get a substring
        /// </summary>
        string MidExpression(string fieldName, int startIndex, int length);

        /// <summary>
        /// Some data bases hasn't function to get a substring
        /// </summary>
        string StrTrim(string fieldName);

        /// <summary>
        /// General way to convert a data value to a SQL-value.
        /// </summary>
        string ValueToSql(object columnValue);

        /// <summary>
        /// Converts a list of values to SQL.
        /// </summary>
        string InExpression (object[] items);

        /// <summary>
        /// Converts a list of values to SQL.
        /// </summary>
        string InExpression (int[] items);

        /// <summary>
        /// Way to inforce IS NUL in SQL queries (coalesce = ifnull = nz). If field is null, the value of the second parameter will be send back
        /// </summary>
        string Coalesce(string fieldName, string replaceValue);

        /// <summary>
        /// Generated after some operation (IDBMConnection.Open() or other) failed.
        /// </summary>
        event DataBaseFailedEventHandler DataBaseFailed;

        /// <summary>
        /// Generated while the connection has just filled.
        /// </summary>
        event ConnectionOperationFinishedEventHandler ConnectionFillFinished;

        /// <summary>
        /// Generated while the connection has just filled.
        /// </summary>
        event ConnectionOperationStartedEventHandler ConnectionFillStarted;
    }
}
