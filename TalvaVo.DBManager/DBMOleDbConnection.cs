using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// ADO.NET connection to OLE DB data base. Connects to Access and SQL Server database files (MDB or ADP).
    /// </summary>
    public class DBMOleDbConnection: DBMConnection
    {
        /// <summary>
        /// Represents an open connection to a data base.
        /// </summary>
        /// <param name="connectionString">The string with initialization informations.</param>
        public DBMOleDbConnection(string connectionString) : this(new OleDbConnection(connectionString))
        {
        }

        /// <summary>
        /// The wrapper hooks StateChange here and unhooks it in Dispose.
        /// </summary>
        protected DBMOleDbConnection(OleDbConnection oleDBConnection)
        {
            this.m_connection = oleDBConnection;

            this.m_transaction = null;

            // Install the connection state change handler!
            this.m_connection.StateChange += new System.Data.StateChangeEventHandler(this.connection_StateChange);
        }

        /// <summary>
        /// Gets or sets the string that is used to open the connection.
        /// </summary>
        public override string ConnectionString
        {
            get
            {
                return  this.m_connection.ConnectionString;
            }

            set{
                // A null value throws NullReferenceException here rather than ArgumentException.
                if (value.Length == 0)
                    throw new ArgumentException("The connection string can not be an empty value!");

                // Skips the assignment when the value is unchanged.
                if (this.m_connection.ConnectionString != value)
                    this.m_connection.ConnectionString = value;
            }
        }

        /// <summary>
        /// Gets the number of seconds to wait while trying to establish a connection.
        /// </summary>
        public override int ConnectionTimeout
        {
            get
            {
                return this.m_connection.ConnectionTimeout;
            }
        }

        /// <summary>
        /// Gets the database file name or the name of an database on the server.
        /// </summary>
        public override string Database{
            get { return m_connection.Database; }
        }

        /// <summary>
        /// Gets the name of the data source course.
        /// </summary>
        public override string DataSource{
            get { return m_connection.DataSource; }
        }

        /// <summary>
        /// Gets the data base connection.
        /// </summary>
        public OleDbConnection OleDbConnection{
            get { return m_connection; }
        }

        /// <summary>
        /// Gets a string that contains the version of the server to which the client is connected.
        /// </summary>
        public string ServerVersion{
            get { return this.m_connection.ServerVersion; }
        }

        /// <summary>
        /// Gets the current state of the connection.
        /// </summary>
        public override ConnectionState State
        {
            get
            {
                return this.m_connection.State;
            }
        }

        /// <summary>
        /// Begins a database transaction.
        /// </summary>
        /// <returns>The created database transaction.</returns>
        public override IDbTransaction BeginTransaction()
        {
            // Only one transaction per connection; the lock makes the check and creation atomic.
            lock (this)
            {
                if (m_transaction != null)
                    throw new Exception("The second transaction can not be created on this connection!");

                m_transaction = new DBMOleDbTransaction(m_connection.BeginTransaction());
            }
            // When the transaction commits or rolls back, these handlers dispose it and clear the
            // field so a new one can begin.
            m_transaction.CommitComplete += new EventHandler(transaction_CommitComplete);
            m_transaction.RollbackComplete +=new EventHandler(transaction_RollbackComplete);
            return m_transaction;
        }

        /// <summary>
        /// Creates a copy of the object.
        /// </summary>
        /// <returns>The copy of the object.</returns>
        public override IDBMConnection Clone()
        {
            // Only connection without open transaction can be cloned!
            if (m_transaction != null)
                throw new Exception("The connection with opened transaction can not be cloned!");

            // Only opened or closed connection can be cloned!
            if (this.State != System.Data.ConnectionState.Open && this.State != System.Data.ConnectionState.Closed)
                throw new Exception("Only opened or closed connection can be cloned!");

            // Captured before cloning so the copy can be put in the same open state.
            bool restoreOpenState = (this.State == ConnectionState.Open);

            // Clones the ADO.NET connection, which copies its settings but not its open state, so
            // the copy starts closed.
            DBMOleDbConnection newInstance = new DBMOleDbConnection((OleDbConnection) ((ICloneable)m_connection).Clone());
            // The command time-out lives in this wrapper, not in the OLE DB connection, so it is
            // copied across by hand.
            newInstance.CommandTimeout= this.CommandTimeout;

            // The connection state of the original instance is open -> we have to open the connection of the new inctance too!
            if (restoreOpenState && (newInstance.State != ConnectionState.Open))
                newInstance.Open();
            return newInstance;
        }

        /// <summary>
        /// Closes the database connection.
        /// </summary>
        public override void Close()
        {
            this.m_connection.Close();
        }

        /// <summary>
        /// Returns the text between openingMark and closingMark, case-insensitively; closingMark is
        /// searched from the end when closingMarkFromEnd is set.
        /// </summary>
        private string FromWithin(string contents, string openingMark, string closingMark, bool closingMarkFromEnd, bool ignoreIfNotClosed)
        {
            try
            {
                // If openingMark is missing, IndexOf gives -1 and startPos becomes
                // openingMark.Length - 1.
                int startPos = contents.IndexOf(openingMark, StringComparison.InvariantCultureIgnoreCase) + openingMark.Length;
                int endPos = (closingMarkFromEnd) ? contents.LastIndexOf(closingMark, StringComparison.InvariantCultureIgnoreCase) :
                                                        contents.IndexOf(closingMark, startPos, StringComparison.InvariantCultureIgnoreCase);

                // With ignoreIfNotClosed, a missing closing mark returns everything after the
                // opening mark.
                if (ignoreIfNotClosed && endPos == -1)
                    return contents.Substring(startPos);

                return contents.Substring(startPos, endPos - startPos);
            }
            catch (System.Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Creates and returns an OleDbCommand object associated with the OleDbConnection object.
        /// </summary>
        /// <param name="nonQueryCmd">The SQL non-query command text to execute.</param>
        /// <returns>The number of the recordset rows affected.</returns>
        public override int ExecuteNonQuery(string nonQueryCmd)
        {
            using (OleDbCommand command = new OleDbCommand(nonQueryCmd, this.m_connection))
			{
                command.CommandTimeout = this.CommandTimeout;
                command.CommandType = CommandType.Text;

                // Commands must join the open transaction; OLE DB refuses commands on a connection
                // with a pending transaction that is not set on them.
                if (m_transaction != null)
                    command.Transaction = m_transaction.OleDbTransaction;
                return command.ExecuteNonQuery();
            }
		}

        /// <summary>
        /// Creates and returns an OleDbDataReader object associated with the OleDbConnection object.
        /// </summary>
        /// <param name="queryCmd">The SQL query command text to execute.</param>
        /// <returns>The data reader object containing the queried data.</returns>
        public override IDataReader ExecuteReader(string queryCmd)
        {
            // Disposing the command here leaves the returned reader usable; the caller must close
            // and dispose the reader.
            using (OleDbCommand command= new OleDbCommand(queryCmd, this.m_connection))
			{
                command.CommandTimeout = this.CommandTimeout;
                command.CommandType = CommandType.Text;

                if (m_transaction != null)
                    command.Transaction = m_transaction.OleDbTransaction;
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Creates and returns an OleDbCommand object associated with the OleDbConnection object.
        /// </summary>
        /// <param name="queryCmd">The SQL query command text to execute.</param>
        /// <returns>The first column of the first row in the resultset.</returns>
        public override object ExecuteScalar(string queryCmd)
        {
            using (OleDbCommand command = new OleDbCommand(queryCmd, this.m_connection))
			{
                command.CommandTimeout = this.CommandTimeout;
                command.CommandType = CommandType.Text;

                if (m_transaction != null)
                    command.Transaction = m_transaction.OleDbTransaction;
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Creates and returns an OleDbDataReader object associated with the OleDbConnection object.
        /// </summary>
        /// <param name="tableName">The name of a database table.</param>
        /// <returns>The data reader object containing all table data rows.</returns>
        public override IDataReader ExecuteTable(string tableName)
        {
            // TableDirect treats the text as a table name and returns all its rows.
            using (OleDbCommand command = new OleDbCommand(tableName, this.m_connection))
			{
                command.CommandTimeout = this.CommandTimeout;
                command.CommandType = CommandType.TableDirect;

                if (m_transaction != null)
                    command.Transaction = m_transaction.OleDbTransaction;
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// The adapter opens and closes the connection itself if it is closed, and leaves an open
        /// one open.
        /// </summary>
        public override int Fill(string queryCmd, DataSet dataSet)
        {
            using (OleDbDataAdapter adapter= new OleDbDataAdapter(queryCmd, this.m_connection))
			{
                adapter.SelectCommand.CommandTimeout = this.CommandTimeout;

                if (m_transaction != null)
                    adapter.SelectCommand.Transaction = m_transaction.OleDbTransaction;
                return adapter.Fill(dataSet);
            }
        }

        public override int Fill(string queryCmd, DataSet dataSet, string dstTable)
        {
            using (OleDbDataAdapter adapter = new OleDbDataAdapter(queryCmd, this.m_connection))
			{
                adapter.SelectCommand.CommandTimeout = this.CommandTimeout;

                if (m_transaction != null)
                    adapter.SelectCommand.Transaction = m_transaction.OleDbTransaction;
                return adapter.Fill(dataSet, dstTable);
            }
        }

        public override int Fill(string queryCmd, DataTable dataTable)
        {
            using (OleDbDataAdapter adapter = new OleDbDataAdapter(queryCmd, this.m_connection))
			{
                adapter.SelectCommand.CommandTimeout = this.CommandTimeout;

                if (m_transaction != null)
                    adapter.SelectCommand.Transaction = m_transaction.OleDbTransaction;
                return adapter.Fill(dataTable);
            }
        }

        /// <summary>
        /// Opens a database connection with the property settings specified by the ConnectionString.
        /// </summary>
        public override void Open()
        {
			m_connection.Open();
		}

        /// <summary>
        /// Disposes the allocated system resources.
        /// </summary>
        /// <param name="disposing">True if the object is being disposed, otherwise - false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes any pending transaction first so it is released before its connection.
                if (m_transaction != null)
                    DisposeTransaction();

                if( m_connection != null )
                {
                    m_connection.Dispose();
                    // Remove the connection state change handler!
                    this.m_connection.StateChange -= new System.Data.StateChangeEventHandler(this.connection_StateChange);
                    m_connection = null;
                }
            }
        }

        /// <summary>
        /// Sets the string without the empty check and without comparing to the current value.
        /// </summary>
        protected void SetConnectionString(string connectionString)
        {
            this.m_connection.ConnectionString = connectionString;
        }

        private void DisposeTransaction()
        {
            // Checked again inside the lock so two threads cannot dispose the same transaction
            // twice.
            if (m_transaction != null)
            {
                lock (this)
                {
                    if (m_transaction != null)
                    {
                        // The handlers are detached first, so a later commit or rollback on the
                        // disposed object does not call back here.
                        m_transaction.CommitComplete -= new EventHandler(transaction_CommitComplete);
                        m_transaction.RollbackComplete -= new EventHandler(transaction_RollbackComplete);
                        try
                        {
                            m_transaction.Dispose();
                        }
                        catch (Exception)
                        {
                            // Unable to dispose transaction!
                        }
                        finally
                        {
                            // Cleared even if Dispose throws, so the connection can start a new
                            // transaction.
                            m_transaction = null;
                        }
                    }
                }
            }
        }

        private void connection_StateChange(object sender, System.Data.StateChangeEventArgs e)
        {
            this.OnStateChange(e);
        }

        /// <summary>
        /// A finished transaction is released at once so IsInsideTransaction reports false and
        /// BeginTransaction works again.
        /// </summary>
        private void transaction_CommitComplete(object sender, EventArgs ea)
        {
            DisposeTransaction();
        }

        private void transaction_RollbackComplete(object sender, EventArgs ea)
        {
            DisposeTransaction();
        }

        /// <summary>
        /// Gets an indication if there exists a database transaction.
        /// </summary>
        public override bool IsInsideTransaction
        {
            get{ return m_transaction != null;
                }
        }

        // Attributtes are private so that inheriters can NOT change them!
        private OleDbConnection m_connection;
        /// <summary>
        /// Non-null exactly while a transaction begun here has not yet committed, rolled back or
        /// been disposed.
        /// </summary>
        private DBMOleDbTransaction m_transaction;
    }
}
