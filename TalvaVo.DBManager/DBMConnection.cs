using System;
using System.Data;
using System.Data.Common;
using System.Threading;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// Represents an open connection to a data base (OLE DB, OBDC, ADO.NET ...).
    /// </summary>
    public abstract class DBMConnection: IDBMConnection, ICloneable, IDisposable
    {
        public class ProviderNotFoundException: Exception{
            public ProviderNotFoundException(string message):base(message){}
        }

        /// <summary>
        /// Seconds; passed to each command this connection creates.
        /// </summary>
        public const int CommandTimeoutDefault = 90;

        /// <summary>
        /// Returns the column layout with no rows, used to test for tables and columns and to read
        /// their schema.
        /// </summary>
        protected const string SELECT_COLUMNS_WITH_NO_RECORD_TEMPLATE = "SELECT * FROM {0} WHERE (1=0)";

        /// <summary>
        /// Milliseconds to wait after an operation ends before OperationFinished is raised.
        /// </summary>
        private const int DELAY = 100;

        private Timer delayTimer;

        private int m_commandTimeout;

        protected DBMConnection(): this(DBMConnection.CommandTimeoutDefault) { }

        /// <summary>
        /// Initializes the DBMConnection object.
        /// </summary>
        /// <param name="commandTimeout">The command time-out (in seconds). Use the value equal to zero (0) to disable the time-out mechanism.</param>
        protected DBMConnection(int commandTimeout)
        {
            m_commandTimeout= commandTimeout;

            // Created without a due time, so it does not fire until OnOperationFinished schedules
            // it.
            delayTimer = new System.Threading.Timer(new System.Threading.TimerCallback(timerTimeout));
        }

        /// <summary>
        /// Runs on a thread-pool thread, so OperationFinished handlers are not called on the
        /// caller's thread.
        /// </summary>
        private void timerTimeout(Object state)
        {
            if (operationFinished != null)
                operationFinished(this, new OperationFinishedEventArgs());
        }

        public abstract string ConnectionString
        {
            get;
            set;
        }

        public abstract int ConnectionTimeout{
            get;
        }

        public abstract string Database{
            get;
        }

        public abstract string DataSource{
            get;
        }
        
        /// <summary>
        /// Gets or sets the command time-out in seconds. The default value is 90.
        /// </summary>
        public virtual int CommandTimeout{
            get{
                return m_commandTimeout;
            }
            set{
                // Zero is allowed and turns the time-out off; negative values are rejected.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("The command timeout can not be less than zero!");

                // Raises CommandTimeoutChanged only when the value actually changes.
                if (m_commandTimeout != value)
                {
                    m_commandTimeout = value;
                    OnCommandTimeoutChanged(EventArgs.Empty);
                }
            }
        }

        public abstract System.Data.ConnectionState State{
            get;
        }

        public event EventHandler CommandTimeoutChanged{
            add { commandTimeoutChanged += value; }
            remove { commandTimeoutChanged -= value; }
        }

        /// <summary>
        /// Begins a database transaction.
        /// </summary>
        /// <returns>The created transaction.</returns>
        public abstract IDbTransaction BeginTransaction();

        /// <summary>
        /// Closes and free all the connections in the connection pool.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Creates a new object, which is an exact copy of this object.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        public abstract IDBMConnection Clone();

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Checks whether a table/view with a given name exists in the data source.
        /// </summary>
        /// <param name="tableName">The name of a table/view to verify.</param>
        /// <returns>True if a table/view with the name 'tableName' exists in the data source, otherwise - false.</returns>
        /// <exception cref="System.ArgumentException">Raised if the 'tableName' is an empty string.</exception>
        /// <exception cref="DBMException">Raised if the connection is not opened.</exception>
        public virtual bool ContainsTable(string tableName)
        {
            // A null tableName throws NullReferenceException here rather than ArgumentException.
            if (tableName.Length == 0)
                throw new ArgumentException("The table name can not be an empty string!");

            if (State != ConnectionState.Open)
                throw new DBMException("The connection is not opened!");

            // tableName is inserted into the SQL text as it is, so it must already be a valid,
            // quoted if needed, table name.
            string queryCmd = String.Format(SELECT_COLUMNS_WITH_NO_RECORD_TEMPLATE, tableName);
            try
            {
                // Any DbException, whatever its cause, is taken to mean the table does not exist.
                ExecuteScalar(queryCmd);
                return true;
            }
            catch (DbException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks whether a table/view with a given name contains a column with a given name.
        /// </summary>
        /// <param name="tableName">The name of a table/view.</param>
        /// <param name="columnName">The name of a column to verify.</param>
        /// <returns>True if a table/view with the name 'tableName' contains a column with the name 'columnName', otherwise - false.</returns>
        /// <exception cref="System.ArgumentException">Raised if the 'tableName' or 'columnName' is an empty string.</exception>
        /// <exception cref="DBMException">Raised if the connection is not opened.</exception>
        public virtual bool ContainsTableColumn(string tableName, string columnName)
        {
            if (tableName.Length == 0)
                throw new ArgumentException("The table name can not be an empty string!", "tableName");

            if (columnName.Length == 0)
                throw new ArgumentException("The column name can not be an empty string!", "columnName");

            if (State != ConnectionState.Open)
                throw new DBMException("The connection is not opened!");

            string queryCmd = String.Format(SELECT_COLUMNS_WITH_NO_RECORD_TEMPLATE, tableName);
            try
            {
                // Column names come from the empty result's schema, so no rows are read.
                IDataReader dataReader = ExecuteReader(queryCmd);
                try
                {
                    int count = dataReader.FieldCount;
                    // Compared in lower case with the current culture, so the match ignores case.
                    string coluNameLower = columnName.ToLower();
                    for (int i = 0; i < count; i++)
                    {
                        if (coluNameLower == dataReader.GetName(i).ToLower())
                            return true;
                    }
                }
                finally
                {
                    // The reader is closed even when a match returns early from inside the loop.
                    if (!dataReader.IsClosed)
                        dataReader.Close();
                    dataReader.Dispose();
                }
                // The 'SELECT * FROM <table_name> WHERE (1=0)' command was
                // executed and the 'columnName' column was not found!
                return false;
            }
            catch (DbException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Fills an array with DataColumn objects found in a specified table/view.
        /// </summary>
        /// <param name="tableName">The name of a table/view.</param>
        /// <returns>An array of DataColumn objects.</returns>
        public virtual DataColumn[] GetColumns(string tableName)
        {
            // The table gets columns only, because the query returns no rows.
            DataTable dataTable= new System.Data.DataTable(tableName);
            string queryCmd = String.Format(SELECT_COLUMNS_WITH_NO_RECORD_TEMPLATE, tableName);
            this.Fill(queryCmd, dataTable);
            DataColumn[] columns = new DataColumn[dataTable.Columns.Count];
            dataTable.Columns.CopyTo(columns, 0);
            return columns;
        }

        /// <summary>
        /// Executes an SQL text command.
        /// </summary>
        /// <param name="nonQueryCmd">The text of an SQL command to execute.</param>
        /// <returns>The number of rows affected.</returns>
        public abstract int ExecuteNonQuery(string nonQueryCmd);

        /// <summary>
        /// Creates and returns an object with a fast, forward-only cursor.
        /// </summary>
        /// <param name="queryCmd">The SQL command to execute.</param>
        /// <returns>An object with a fast, forward-only cursor.</returns>
        public abstract IDataReader ExecuteReader(string queryCmd);

        /// <summary>
        /// Creates and returns a scalar value.
        /// </summary>
        /// <param name="queryCmd">The SQL command to execute.</param>
        /// <returns>A scalar value.</returns>
        public abstract object ExecuteScalar(string queryCmd);

        /// <summary>
        /// Creates and returns an object with all rows and columns of a specified table.
        /// </summary>
        /// <param name="tableName">The name of a table.</param>
        /// <returns>An object with a fast, forward-only cursor.</returns>
        public abstract IDataReader ExecuteTable(string tableName);

        /// <summary>
        /// Fills a DataSet object with data from the database.
        /// </summary>
        /// <param name="queryCmd">The SQL command to execute.</param>
        /// <param name="dataSet">The DataSet that should be filled with data.</param>
        /// <returns>The number of rows added to a DataSet object.</returns>
        public abstract int Fill(string queryCmd, DataSet dataSet);

        /// <summary>
        /// Fills a DataSet object with data from the database.
        /// </summary>
        /// <param name="queryCmd">The SQL command to execute.</param>
        /// <param name="dataSet">The DataSet that should be filled with data.</param>
        /// <param name="dstTable">The name of the destination table.</param>
        /// <returns>The number of rows added to a DataSet object.</returns>
        public abstract int Fill(string queryCmd, DataSet dataSet, string dstTable);

        /// <summary>
        /// Fills a DataTable object with data from the database.
        /// </summary>
        /// <param name="queryCmd">The SQL command to execute.</param>
        /// <param name="dataTable">The DataTable that should be filled with data.</param>
        /// <returns>The number of rows added to a DataTable object.</returns>
        public abstract int Fill(string queryCmd, DataTable dataTable);

        /// <summary>
        /// Opens a connection to a database.
        /// </summary>
        public abstract void Open();

        public event System.Data.StateChangeEventHandler StateChange{
            add { stateChange += value; }
            remove { stateChange -= value; }
        }

        public event DataBaseConnectionFailedEventHandler DataBaseConnectionFailed{
            add { dataBaseConnectionFailed += value; }
            remove { dataBaseConnectionFailed -= value; }
        }

        public event OperationFinishedEventHandler OperationFinished{
            add { operationFinished += value; }
            remove { operationFinished -= value; }
        }

        public event OperationStartedEventHandler OperationStarted{
            add { operationStarted += value; }
            remove { operationStarted -= value; }
        }

        protected abstract void Dispose(bool disposing);

        protected virtual void OnCommandTimeoutChanged(EventArgs e)
        {
            if (commandTimeoutChanged != null)
                commandTimeoutChanged(this, e);
        }
        
        protected virtual void OnStateChange(StateChangeEventArgs e)
        {
            if (stateChange != null)
                stateChange(this, e);
        }

        protected virtual void OnDataBaseConnectionFailed(DataBaseConnectionFailedEventArgs e)
        {
            if (dataBaseConnectionFailed != null)
                dataBaseConnectionFailed(this, e);
        }

        protected virtual void OnOperationFinished(OperationFinishedEventArgs e)
        {
            // Schedules a single OperationFinished after DELAY ms; a new start before then cancels
            // it.
            delayTimer.Change(DELAY, -1);
        }

        /// <summary>
        /// Pushes the pending finish timer out so an operation that starts within the delay
        /// suppresses the previous finish event.
        /// </summary>
        protected virtual void OnOperationStarted(OperationStartedEventArgs e)
        {
            // int.MaxValue ms is about 24.8 days, which holds off the timer for any practical
            // operation.
            delayTimer.Change(int.MaxValue, -1);

            if (operationStarted != null)
                operationStarted(this, e);
        }

        /// <summary>
        /// Gets an indication if there exists a database transaction.
        /// </summary>
        public abstract bool IsInsideTransaction{
            get;
        }

        private EventHandler commandTimeoutChanged;
        private System.Data.StateChangeEventHandler stateChange;
        private DataBaseConnectionFailedEventHandler dataBaseConnectionFailed;
        private OperationFinishedEventHandler operationFinished;
        private OperationStartedEventHandler operationStarted;
    }
}
