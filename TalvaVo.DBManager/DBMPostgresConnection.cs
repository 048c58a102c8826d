using System;
using System.Data;
using System.Data.Common;
using Npgsql;
using System.Timers;
using Npgsql.BackendMessages;
using Npgsql.PostgresTypes;
using Npgsql.TypeHandling;
using Npgsql.TypeMapping;

namespace TalvaVo.DBManager
{
	public class DBMPostgresConnection : DBMConnection
	{
        /// <summary>
        /// Pooling is turned off, so every Open creates a new physical session and Close ends it;
        /// the savepoint handling below depends on this object owning its session.
        /// </summary>
        private const string DSN_DRIVER_SECURE_CONNECTION_TEMPLATE = "Server={0};Port={1};Database={2};User Id={3};Password={4};Pooling=false;";
        private const string DSN_DRIVER_SECURE_SSL_CONNECTION_TEMPLATE = "Server={0};Port={1};Database={2};User Id={3};Password={4};Pooling=false;SSL=true;Sslmode=Require";

        /// <summary>
        /// These exact strings are what IsSavePointQuery compares against; ExecuteNonQuery sends
        /// its own savepoint commands in lower case, so they never match these constants.
        /// </summary>
        private const string SAVEPOINT_STRING = "SAVEPOINT TMP";
        private const string SAVEPOINT_ROLLBACK_STRING = "ROLLBACK TO SAVEPOINT TMP";
        private const string SAVEPOINT_RELEASE_STRING = "RELEASE SAVEPOINT TMP";

        private const char c_semicolon = ';';
        private const string c_userIdLc = "Uid=";


		/// <summary>
		/// Obiekt reprezentujący połączenie z bazą PostgreSQL.
		/// </summary>
		private NpgsqlConnection m_connection
		{
			get
			{
				return _m_connection;
			}
			set
			{
				if (value != _m_connection)
				{
					_m_connection = value;
				}
			}
		}

		/// <summary>
		/// Raises a failure whenever the state leaves Open, which includes an ordinary Close.
		/// Nothing in this class subscribes it; the constructors attach connection_StateChange
		/// instead.
		/// </summary>
		private void _m_connection_StateChange(object sender, StateChangeEventArgs e)
		{
			if (e.OriginalState == ConnectionState.Open)
			{
				// the connection state has been changed from Opened, send failure
				OnDataBaseConnectionFailed(new DataBaseConnectionFailedEventArgs());
			}
		}


		private string m_userId;
		private int m_port;
		/// <summary>
		/// Obiekt reprezentujący połączenie z bazą PostgreSQL.
		/// </summary>
		private NpgsqlConnection _m_connection;

		/// <summary>
		/// Obiekt reprezentujący transakcję na danym połączeniu z bazą PostgreSQL.
		/// </summary>
		private DBMPostgresTransaction m_transaction;

		/// <summary>
		/// Tworzenie nowego obiektu połączenia do bazy danych na podstawie obiektu klasy Npgsql.NpgsqlConnection.
		/// </summary>
		/// <param name="sqlConnection">Obiekt klasy NpgsqlConnection.</param>
		protected DBMPostgresConnection(NpgsqlConnection sqlConnection)
		{
			if (sqlConnection == null)
			{
				throw new ArgumentNullException("sqlConnection","The SQL Server connection can not be null value!");
			}

			m_connection = sqlConnection;
			m_port = sqlConnection.Port;
			m_transaction = null;
			// Every state change is forwarded through OnStateChange; Dispose removes this same
			// handler.
			m_connection.StateChange += new StateChangeEventHandler(connection_StateChange);
		}
				
		/// <summary>
		/// Tworzy nowy obiekt połączenia z bazą danych.
		/// </summary>
		/// <param name="connectionString"> Łańcuch połączeniowy do bazy danych.</param>
		public DBMPostgresConnection(string connectionString)
		{
			if (connectionString == null)
			{
				throw new ArgumentNullException("connectionString","The connection string can not be null value!");
			}
			if (connectionString.Length == 0)
			{
				throw new ArgumentException("The connection string can not be an empty value!","connectionString");
			}

			m_connection = new NpgsqlConnection(connectionString);
			m_port = m_connection.Port;
			m_transaction = null;
			m_connection.StateChange += new StateChangeEventHandler(connection_StateChange);
		}

        /// <summary>
        /// Pobiera lub ustawia łańcuch połączeniowy do bazy danych.
        /// </summary>
        /// <exception cref="System.ArgumentException"/>
        public override string ConnectionString
		{
			get
			{
				return m_connection.ConnectionString;
			}
			set
			{
				if (value.Length == 0)
				{
					throw new ArgumentException("The connection string can not be an empty value!");
				}
				if (m_connection.ConnectionString != value)
				{
					m_connection.ConnectionString = value;
				}
			}
		}

        /// <summary>
        /// Pobiera wartość określającą maksymalny czas w sekundach w jakim musi zostać nawiązane połączenie z bazą danych.
        /// </summary>
        public override int ConnectionTimeout
		{
			get
			{
				return m_connection.ConnectionTimeout;
			}
		}

		public int Port
		{
			get
			{
				return m_port;
			}
		}
        /// <summary>
        /// Pobiera nazwę katalogu bazy danych, które połączono.
        /// </summary>
        public override string Database
		{
			get
			{
				return m_connection.Database;
			}
		}

        /// <summary>
        /// Pobiera nazwę serwera odnoszącego się do połączenia.
        /// </summary>
        public override string DataSource
		{
			get
			{
				return m_connection.DataSource;
			}
		}
        /// <summary>
        /// Pobiera wersję serwera odnoszącego się do połączenia.
        /// </summary>
        public string ServerVersion
		{
			get
			{
				return m_connection.ServerVersion;
			}
		}

		/// <summary>
		/// Pobiera obiekt połączenia PostgreSQL opakowany przez ten obiekt.
		/// </summary>
		public NpgsqlConnection PostgresConnection
		{
			get
			{
				return m_connection;
			}
		}

		/// <summary>
		/// Pobiera stan połączenia PostgreSQL opakowanego przez ten obiekt.
		/// </summary>
		public override ConnectionState State
		{
			get
			{
				return m_connection.State;
			}
		}

        /// <summary>
        /// Rozpoczyna transakcje na danym połączeniu.
        /// </summary>
        /// <returns>Transakcja.</returns>
        public override IDbTransaction BeginTransaction()
        {
            NpgsqlTransaction npgsqlTransaction;
            lock (this)
            {
                // Only one transaction per connection: ExecuteNonQuery and the Fill methods attach
                // m_transaction to every command.
                if (m_transaction != null)
                    throw new Exception("The second transaction can not be created on this connection!");
                npgsqlTransaction = null;
                try
                {
                    npgsqlTransaction = m_connection.BeginTransaction();
                }
                catch (Exception)
                {   // in this case (connection was opened recently), the connection is broken but we can't determine that. We must Close() and Open() connection.
                    // Close is called only when the state is Open or Broken, then Open and
                    // BeginTransaction are retried once; a second failure propagates to the caller
                    // with m_transaction still null.
                    if ((m_connection.State == ConnectionState.Open) || (m_connection.State == ConnectionState.Broken))
                        m_connection.Close();
                    m_connection.Open();
                    npgsqlTransaction = m_connection.BeginTransaction();
                }
                if (npgsqlTransaction == null)
                    throw new Exception("Brak połączenia z bazą danych");
                m_transaction = new DBMPostgresTransaction(npgsqlTransaction);

            }
            // The handlers are attached outside the lock; when the transaction commits or rolls
            // back they dispose it and clear m_transaction, which allows a new BeginTransaction.
            m_transaction.CommitComplete += new EventHandler(transaction_CommitComplete);
			m_transaction.RollbackComplete += new EventHandler(transaction_RollbackComplete);
			return m_transaction;
		}

		/// <summary>
		/// Tworzy nowy obiekt o tej samej wartości klonowanemu obiektowi.
		/// </summary>
		/// <exception cref="System.Exception">Gdy połączenie posiada otwartą transakcję.</exception>
		/// <exception cref="System.Exception">Gdy połączenie nie jest otwarte lub zamknięte.</exception>
		public override IDBMConnection Clone()
		{
			if (m_transaction != null)
			{
				throw new Exception("The connection with opened transaction can not be cloned!");
			}
			// Connecting, executing or fetching states are refused because the clone would copy a
			// connection in the middle of an operation.
			if ((State != ConnectionState.Open) && (State != ConnectionState.Closed))
			{
				throw new Exception("Only opened or closed connection can be cloned!");
			}

			bool needToBeOpened = (State == ConnectionState.Open);
			// The cloned Npgsql connection starts closed, so it is opened here only if the source
			// was open. The clone's UserId stays null, because only the five-argument constructor
			// sets it.
			IDBMConnection clonedConnection = new DBMPostgresConnection((NpgsqlConnection) ((ICloneable)m_connection).Clone());
			if (needToBeOpened && (clonedConnection.State != ConnectionState.Open))
				clonedConnection.Open();
			return clonedConnection;
		}

		/// <summary>
		/// Zamyka połączenie z bazą danych.
		/// </summary>
		public override void Close()
		{
			m_connection.Close();
		}


        /// <summary>
        /// Wykonanie zapytania nie oczekującego zwrócenia danych.
        /// </summary>
        /// <param name="nonQueryCmd">Zapytanie nie oczekujące zwrócenia danych.</param>
        /// <returns>Liczba zwróconych rekordów.</returns>
        public override int ExecuteNonQuery(string nonQueryCmd)
        {
            int ret = 0;
            using (NpgsqlCommand command = m_connection.CreateCommand())
            {
                OnOperationStarted(new OperationStartedEventArgs());

                command.CommandType = CommandType.Text;
                // CommandTimeout comes from the base class, not from the connection string.
                command.CommandTimeout = CommandTimeout;
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction.NpgsqlTransaction;
                    // Inside a transaction each statement runs between its own savepoint, so a
                    // failed statement rolls back only itself and the PostgreSQL transaction does
                    // not stay aborted. When the caller manages savepoints (ContainsTable), this
                    // step is skipped so the savepoints are not nested.
                    if (!IsSavePointQuery(nonQueryCmd))
                    {
                        command.CommandText = "SAVEPOINT tmp";
                        command.ExecuteNonQuery();
                    }
                }


                try
                {
                    command.CommandText = nonQueryCmd;

                    ret = command.ExecuteNonQuery();

                }

                catch
                {
                    // The rollback restores the transaction to a usable state before the original
                    // exception is rethrown.
                    if ((m_transaction != null) && !IsSavePointQuery(nonQueryCmd))
                    {
                        command.CommandText = "ROLLBACK TO SAVEPOINT tmp";
                        command.ExecuteNonQuery();
                    }
                    throw;
                }

                finally
                {
                    {

                        OnOperationFinished(new OperationFinishedEventArgs());

                        // Release runs after both success and a rollback; the savepoint still
                        // exists after ROLLBACK TO, so releasing it is valid on either path.
                        if ((m_transaction != null) && !IsSavePointQuery(nonQueryCmd))
                        {
                            command.CommandText = "RELEASE SAVEPOINT tmp";
                            command.ExecuteNonQuery();
                        }

                    }
                }
            }

            return ret;

        }

        /// <summary>
        /// The comparison is exact and case-sensitive; for example, "savepoint tmp" returns false.
        /// </summary>
        private bool IsSavePointQuery(string cmd)
        {
            if ((cmd == SAVEPOINT_STRING) || (cmd == SAVEPOINT_ROLLBACK_STRING) || (cmd == SAVEPOINT_RELEASE_STRING))
                return true;
            return false;
        }

        /// <summary>
        /// Wykonuje polecenie na połączeniu.
        /// </summary>
        /// <param name="queryCmd">Instrukcja SQL do wykonania.</param>
        /// <returns>Obiekt odczytujący wynik zapytania lub null w przypadku błędu.</returns>
        public override IDataReader ExecuteReader(string queryCmd)
		{
			// The command is disposed when the method returns while the reader stays open; the
			// caller must close the reader.
			using (NpgsqlCommand dbCommand = m_connection.CreateCommand())
            {
                dbCommand.CommandText = queryCmd;
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandTimeout = CommandTimeout;
                if (m_transaction != null)
                {
                    dbCommand.Transaction = m_transaction.NpgsqlTransaction;
                }
                try
                {
                    return dbCommand.ExecuteReader();
                }
                catch (NpgsqlException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // Server errors are rethrown above; any other failure is reported as a
                    // connection failure and gives null, so callers have to check for null.
                    OnDataBaseConnectionFailed(new DataBaseConnectionFailedEventArgs());

                    return null;

                }
            }
		}

		/// <summary>
		/// Wykonuje polecenie na połączeniu.
		/// </summary>
		/// <param name="queryCmd">Instrukcja SQL do wykonania.</param>
		/// <returns>Pierwszą kolumne pierwszego wiersza rezultatu SELECT. Pozostałe kolumny i wiersze są ignorowane.</returns>
		public override object ExecuteScalar(string queryCmd)
		{
			using (NpgsqlCommand dbCommand = m_connection.CreateCommand())
            {
                dbCommand.CommandText = queryCmd;
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandTimeout = CommandTimeout;
                if (m_transaction != null)
                {
                    dbCommand.Transaction = m_transaction.NpgsqlTransaction;
                }

                try
                {
                    return dbCommand.ExecuteScalar();
                }
                catch (NpgsqlException ex)
                {
                    throw ex;					
                }
                catch (Exception)
                {
                    OnDataBaseConnectionFailed(new DataBaseConnectionFailedEventArgs());
                    return null;

                }
            }
		}

		/// <summary>
		/// Wykonuje polecenie zwracające całą tabelę.
		/// </summary>
		/// <param name="tableName">Nazwa tabeli do wykonania.</param>
		/// <returns>Tabela rezultatowa.</returns>
		public override IDataReader ExecuteTable(string tableName)
		{
			using (NpgsqlCommand dbCommand = m_connection.CreateCommand())
			{
				dbCommand.CommandText = tableName;
				// TableDirect takes a bare table name instead of SQL text.
				dbCommand.CommandType = CommandType.TableDirect;
				dbCommand.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					dbCommand.Transaction = m_transaction.NpgsqlTransaction;
				}

				return dbCommand.ExecuteReader();
			}
		}

        /// <summary>
        /// Dodaje lub odświeża wiersze w taki sposób, żeby pasowały do ustalonego rezultatu oddzielnego zapytania.
        /// </summary>
        /// <param name="queryCmd">Instrukcja SQL do wykonania.</param>
        /// <param name="dataSet">Zbiór danych do dodania lub odświeżenia zwróconych wierszy.</param>
        /// <returns>Liczbę wierszy dodanych lub odświeżonych w obiekcie <see cref="System.Data.DataSet"/> .</returns>
        public override int Fill(string queryCmd, DataSet dataSet)
		{
			using(NpgsqlDataAdapter sqlDataAdapter = new NpgsqlDataAdapter(queryCmd, m_connection))
			{
				sqlDataAdapter.SelectCommand.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					sqlDataAdapter.SelectCommand.Transaction = m_transaction.NpgsqlTransaction;
				}				
				return sqlDataAdapter.Fill(dataSet);
			}
		}

		/// <summary>
		/// Dodaje lub odświeża wiersze w taki sposób, żeby pasowały do ustalonego rezultatu oddzielnego zapytania.
		/// </summary>
		/// <param name="queryCmd">Instrukcja SQL do wykonania.</param>
		/// <param name="dataSet">Zbiór danych do dodania lub odświeżenia zwróconych wierszy.</param>
		/// <param name="dstTable">Docelowa nazwa tablicy do załadowania.</param>
		/// <returns>Liczbę wierszy dodanych lub odświeżonych w obiekcie <see cref="System.Data.DataSet"/> .</returns>
		public override int Fill(string queryCmd, DataSet dataSet, string dstTable)
		{
			using(NpgsqlDataAdapter sqlDataAdapter = new NpgsqlDataAdapter(queryCmd, m_connection))
			{
				sqlDataAdapter.SelectCommand.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					sqlDataAdapter.SelectCommand.Transaction = m_transaction.NpgsqlTransaction;
				}
					
				return sqlDataAdapter.Fill(dataSet,dstTable);
			}
		}

		/// <summary>
		/// Dodaje lub odświeża wiersze w taki sposób, żeby pasowały do ustalonego rezultatu oddzielnego zapytania.
		/// </summary>
		/// <param name="queryCmd">Instrukcja SQL do wykonania.</param>
		/// <param name="dataTable">Tabela do dodania lub odświeżenia zwróconych wierszy.</param>
		/// <returns>Liczbę wierszy dodanych lub odświeżonych w obiekcie <see cref="System.Data.DataTable"/> lub -1 w przypadku błędu.</returns>
		public override int Fill(string queryCmd, DataTable dataTable)
		{
			using(NpgsqlDataAdapter sqlDataAdapter = new NpgsqlDataAdapter(queryCmd, m_connection))
			{
				int ret;
                sqlDataAdapter.SelectCommand.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					sqlDataAdapter.SelectCommand.Transaction = m_transaction.NpgsqlTransaction;
				}
				OnOperationStarted(new OperationStartedEventArgs());
				try
				{
					// A server error gives -1 without raising any event; other exceptions also
					// give -1 but raise DataBaseConnectionFailed first.
					ret = sqlDataAdapter.Fill(dataTable);
				}
				catch (NpgsqlException)
				{
					ret = -1;
				}
				catch (Exception)
				{
					OnDataBaseConnectionFailed(new DataBaseConnectionFailedEventArgs());
					ret = -1;
				}
				OnOperationFinished(new OperationFinishedEventArgs());
				return ret;
			}
		}
		
		/// <summary>
		/// Pobiera nazwę użytkownika z <see cref="NpgsqlConnection" />.
		/// </summary>
		/// <returns>Nazwa użytkownika.</returns>
		public static string GetUserIDFromConnection(NpgsqlConnection connection)
		{
			string connStr = connection.ConnectionString;

			// The key is found case-insensitively, and the value keeps its original case. For
			// example, "Server=a;UID=bob;Port=5432" gives "bob". A connection string that spells
			// the key as "User Id=" returns null.
			int idx = connStr.ToLower().IndexOf(c_userIdLc.ToLower());

			if (idx < 0)
				return null;

			connStr = connStr.Substring(idx + c_userIdLc.Length);
			
			idx = connStr.IndexOf(c_semicolon);

			// A key in the last position has no trailing semicolon, so the rest of the string is
			// returned.
			if (idx < 0)
				return connStr;

			return connStr.Substring(0, idx);			 	
		}

		/// <summary>
		/// Otwiera nowe połączenie na podstawie właściwości połączenia <see cref="ConnectionString" />.
		/// </summary>
		/// <exception cref="Npgsql.NpgsqlException"/>
		public override void Open()
		{
			m_connection.Open();				
		}

		/// <summary>
		/// Zwalnia wszystkie zasoby wykorzystywane przez <see cref="DBMPostgresConnection"/>.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_transaction != null)
					DisposeTransaction();

				if (m_connection != null)
				{
					// The connection is disposed before its handler is removed; disposing may fire
					// StateChange once more while the handler is still attached.
					m_connection.Dispose();
					m_connection.StateChange -= new StateChangeEventHandler(connection_StateChange);
					m_connection = null;
				}
			}
		}

		/// <summary>
		/// Allows to set the connection string. You must reopen the connection to take an affect.
		/// </summary>
		/// <param name="connectionString"> Łańcuch połączeniowy do bazy danych.</param>
		protected void SetConnectionString(String connectionString)
		{
			m_connection.ConnectionString = connectionString;
		}

		/// <summary>
		/// Zwalnia wszystkie zasoby wykorzystywane przez <see cref="DBMPostgresTransaction"/>.
		/// </summary>
		private void DisposeTransaction()
		{
			// The check is repeated inside the lock, so a commit event and Dispose running
			// together release the transaction only once.
			if (m_transaction != null)
			{
				lock (this)
				{
					if (m_transaction != null)
					{
						m_transaction.CommitComplete	-= new EventHandler(transaction_CommitComplete);
						m_transaction.RollbackComplete	-= new EventHandler(transaction_RollbackComplete);
						try
						{
	                        
							 // Errors from disposal are ignored, and m_transaction is always
							 // cleared so the connection can start a new transaction.
							 m_transaction.Dispose();
		                    
						}
						catch(Exception)
						{
						}
						finally
						{
							m_transaction = null;
						}
					}
				}
			}
		}

		#region Static Part

		/// <summary>
		/// Parameterized cinstructor (without opening connection by default).
		/// </summary>
		/// <param name="serverName"> name of the postgres server.</param>
		/// <param name="port"> the port used to connect to the postgres server.</param>
		/// <param name="baseName"> name of the data base where the login is valid.</param>
		/// <param name="userId"> user identificator used ti connect to the postgres server.</param>
		/// <param name="password">password used to connect to the postgres server.</param>
		public DBMPostgresConnection(string serverName, int port, string baseName, string userId, string password)
			:this(String.Format(DSN_DRIVER_SECURE_CONNECTION_TEMPLATE, serverName, port, baseName, userId, password))
		{
			m_userId = userId;
		}

		/// <summary>
		/// User identificator used during <see cref="DBMPostgresConnection(string,int,string,string,string)" /> call.
		/// </summary>
		public string UserId
		{
			get
			{
				return m_userId;
			}
		}

		/// <summary>
		/// Checks if the connection contains a table with the given name.
		/// </summary>
		/// <param name="tableName"> name of the table to check.</param>
		/// <returns> <value> true</value> if the connection contains the table (created for this <see cref="DBMConnection"/> instance or other) of the given name.</returns>
		public override bool ContainsTable(string tableName)
		{
			if (tableName.Length == 0)
				throw new ArgumentException("The table name can not be an empty string!");			

			if (State != ConnectionState.Open)
				throw new DBMException("The connection is not opened!");

            // ContainsTable treats the table as existing only when this query runs without a
            // DbException. SELECT_COLUMNS_WITH_NO_RECORD_TEMPLATE is defined elsewhere and is
            // filled with the table name as given.
            String stmt = String.Format(SELECT_COLUMNS_WITH_NO_RECORD_TEMPLATE, tableName);

            bool ret = false;

            try
            {
                // The savepoint is created manually with the exact constant, so ExecuteNonQuery
                // does not wrap these statements in its own savepoint; a failed probe can then be
                // undone without aborting the caller's transaction.
                if (m_transaction != null)
                    ExecuteNonQuery(SAVEPOINT_STRING);

                // ExecuteScalar catches server errors from Npgsql and rethrows them as
                // NpgsqlException, so the catch below is reached. Other failures make it return
                // null, and in that case the table is counted as present.
                ExecuteScalar(stmt);

                ret = true;
            }
            catch (DbException)
            {
                ret = false;
                if (m_transaction!=null)
                    ExecuteNonQuery(SAVEPOINT_ROLLBACK_STRING);
            }
            finally
            {
                if (m_transaction != null)
                    ExecuteNonQuery(SAVEPOINT_RELEASE_STRING);

            }
            return ret;
        }

        /// <summary>
        /// Checks if the connection contains a table column with the given name.
        /// </summary>
        /// <param name="tableName"> name of the table to check.</param>
        /// <param name="columnName"> name of the column to check.</param>
        /// <returns> <value> true</value> if the connection contains the table column (created for this <see cref="DBMConnection"/> instance or other) of the given name.</returns>
        public override bool ContainsTableColumn(string tableName, string columnName)
        {
            if (tableName.Length == 0)
                throw new ArgumentException("The table name can not be an empty string!", "tableName");

            if (columnName.Length == 0)
                throw new ArgumentException("The column name can not be an empty string!", "columnName");

            if (State != ConnectionState.Open)
                throw new DBMException("The connection is not opened!");

            string stmt = String.Format(SELECT_COLUMNS_WITH_NO_RECORD_TEMPLATE, tableName);

            bool ret = false;

            try
            {
                if (m_transaction != null)
                    ExecuteNonQuery(SAVEPOINT_STRING);

                IDataReader reader = null;
                try
                {
                    // A server error, e.g. a missing table, is a DbException: the savepoint is
                    // rolled back and the caller gets false.
                    reader = ExecuteReader(stmt);

                    int fieldCount = reader.FieldCount;

                    string compColumnName = columnName.ToLower();

                    for (int i = 0; i < fieldCount; i++)
                    {
                        // The column names are compared case-insensitively. The loop does not stop
                        // at the first match.
                        if (compColumnName == reader.GetName(i).ToLower())
                        {
                            ret = true;
                        }
                    }
                }
                catch (Exception)
                {
                    ret = false;
                    if (m_transaction != null)
                        ExecuteNonQuery(SAVEPOINT_ROLLBACK_STRING);

                    throw;
                }
                finally
                {
                    if (reader != null)
                    {
                        if (!reader.IsClosed)
                            reader.Close();
                        // The reader must be closed before the RELEASE SAVEPOINT, because Npgsql
                        // does not allow a second command while a reader is open on the
                        // connection.
                        reader.Dispose();
                    }

                    if (m_transaction != null)
                        ExecuteNonQuery(SAVEPOINT_RELEASE_STRING);

                }
            }
            catch (DbException)
            {
                ret = false;
            }
            return ret;
        }

		#region Event Handling

		private void connection_StateChange(object sender, StateChangeEventArgs e)
		{
			OnStateChange(e);
		}

		private void transaction_CommitComplete(object sender, EventArgs ea)
		{
			DisposeTransaction();
		}

		private void transaction_RollbackComplete(object sender, EventArgs ea)
		{
			DisposeTransaction();
		}

		#endregion
		/// <summary>
		/// Checks if the connection is used inside a transaction.
		/// </summary>
		public override bool IsInsideTransaction
		{
			get
			{
				return (m_transaction != null);
			}
		}

        private static Timer t=new Timer();

        /// <summary>
        /// PostGIS geometry columns read as the database's own text form of a geometry (hex EWKB),
        /// which the callers hand back to PostGIS in SQL text.
        /// </summary>
        static DBMPostgresConnection()
        {
            NpgsqlConnection.GlobalTypeMapper.AddMapping(new NpgsqlTypeMappingBuilder
            {
                PgTypeName = "geometry",
                TypeHandlerFactory = new GeometryTextHandlerFactory()
            }.Build());
        }

        private class GeometryTextHandlerFactory : NpgsqlTypeHandlerFactory<string>
        {
            public override NpgsqlTypeHandler<string> Create(PostgresType pgType, NpgsqlConnection conn)
            {
                return new GeometryTextHandler(pgType);
            }
        }

        private class GeometryTextHandler : NpgsqlSimpleTypeHandler<string>
        {
            public GeometryTextHandler(PostgresType pgType) : base(pgType) { }

            public override string Read(NpgsqlReadBuffer buf, int len, FieldDescription fieldDescription = null)
            {
                byte[] ewkb = new byte[len];
                buf.ReadBytes(ewkb, 0, len);
                return BitConverter.ToString(ewkb).Replace("-", "");
            }

            public override int ValidateAndGetLength(string value, NpgsqlParameter parameter)
            {
                return value.Length / 2;
            }

            public override void Write(string value, NpgsqlWriteBuffer buf, NpgsqlParameter parameter)
            {
                for (int i = 0; i < value.Length; i += 2)
                    buf.WriteByte(Convert.ToByte(value.Substring(i, 2), 16));
            }
        }


        public int GetPid()
        {
            // Returns the backend process id of this session on the server; the connection has to
            // be open for the value to be meaningful.
            return this.m_connection.ProcessID;
        }
        #endregion

    }
}
