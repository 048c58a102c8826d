using System;
using System.Data;
using System.Data.SqlClient;

namespace TalvaVo.DBManager
{
	/// <summary>
	/// Połączenie z bazą danych SQL Server.
	/// </summary>
	public class DBMSqlConnection : DBMConnection
	{
		#region Static Part
		private const char c_semicolon = ';';
		/// <summary>
		/// The key is compared with the lower-cased connection string, so this constant must stay
		/// lower case.
		/// </summary>
		private const string c_userIdLc = "user id=";

		#endregion

		#region Public Properties and Events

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
		/// Pobiera obiekt połączenia SQL Server opakowany przez ten obiekt.
		/// </summary>
		public SqlConnection SqlConnection
		{
			get
			{
				return m_connection;
			}
		}

		/// <summary>
		/// Pobiera stan połączenia SQL Server opakowanego przez ten obiekt.
		/// </summary>
		public override ConnectionState State
		{
			get
			{
				return m_connection.State;
			}
		}

		/// <summary>
		/// Pobiera nazwę użytkownika z właściwości <see cref="ConnectionString" />.
		/// </summary>
		public string UserID
		{
			get
			{
				return GetUserIDFromConnection(m_connection);
			}
		}
		#endregion

		#region Private Fields

		private SqlConnection m_connection;
		private DBMSqlTransaction m_transaction;

		#endregion

		#region Constructors

		/// <summary>
		/// Tworzy nowy obiekt połączenia z bazą danych.
		/// </summary>
		/// <param name="connectionString"> Łańcuch połączeniowy do bazy danych zgodny z właściwościami Data Source i Integrated Security lub Trusted_Connection.</param>
		public DBMSqlConnection(string connectionString)
		{
			if (connectionString == null)
			{
				throw new ArgumentNullException("connectionString","The connection string can not be null value!");
			}
			if (connectionString.Length == 0)
			{
				throw new ArgumentException("The connection string can not be an empty value!","connectionString");
			}

			m_connection = new SqlConnection(connectionString);
			m_transaction = null;
			m_connection.StateChange += new StateChangeEventHandler(connection_StateChange);
		}

		/// <summary>
		/// Tworzenie nowego obiektu połączenia do bazy danych na podstawie obiektu klasy System.Data.SqlClient.SqlConnection.
		/// </summary>
		/// <param name="sqlConnection">Obiekt klasy <see cref="System.Data.SqlClient.SqlConnection"/>.</param>
		protected DBMSqlConnection(SqlConnection sqlConnection)
		{
			if (sqlConnection == null)
			{
				throw new ArgumentNullException("sqlConnection","The SQL Server connection can not be null value!");
			}

			m_connection = sqlConnection;
			m_transaction = null;
			m_connection.StateChange += new StateChangeEventHandler(connection_StateChange);
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Rozpoczyna transakcje na danym połączeniu.
		/// </summary>
		/// <returns>Transakcja.</returns>
		public override IDbTransaction BeginTransaction()
		{
			lock (this)
			{
				if (m_transaction != null)
				{
					throw new Exception("The second transaction can not be created on this connection!");
				}
				// SQL Server commands get no automatic savepoints, because a failed statement does
				// not abort the transaction the way it does on PostgreSQL.
				m_transaction = new DBMSqlTransaction(m_connection.BeginTransaction());
			}
			// Commit or rollback disposes the transaction through these handlers and clears
			// m_transaction, so a new transaction can begin.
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
			if ((State != ConnectionState.Open) && (State != ConnectionState.Closed))
			{
				throw new Exception("Only opened or closed connection can be cloned!");
			}

			bool needToBeOpened = (State == ConnectionState.Open);
			// The clone copies the connection string but starts closed, so it is reopened to match
			// the source state.
			IDBMConnection clonedConnection = new DBMSqlConnection((SqlConnection) ((ICloneable)m_connection).Clone());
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
			using (SqlCommand command = new SqlCommand(nonQueryCmd, m_connection))
			{
				command.CommandType = CommandType.Text;
				command.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					command.Transaction = m_transaction.SqlTransaction;
				}

				return command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Wykonuje polecenie na połączeniu.
		/// </summary>
		/// <param name="queryCmd">Instrukcja SQL do wykonania.</param>
		/// <returns>Obiekt odczytujący wynik zapytania.</returns>
		public override IDataReader ExecuteReader(string queryCmd)
		{
			using (SqlCommand command = new SqlCommand(queryCmd, m_connection))
			{
				command.CommandType = CommandType.Text;
				command.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					command.Transaction = m_transaction.SqlTransaction;
				}

                // The command is disposed here but the reader stays open; the caller must close it
                // before running another command on this connection.
                IDataReader ret = command.ExecuteReader();

                return ret;

			}
		}

		/// <summary>
		/// Wykonuje polecenie na połączeniu.
		/// </summary>
		/// <param name="queryCmd">Instrukcja SQL do wykonania.</param>
		/// <returns>Pierwszą kolumne pierwszego wiersza rezultatu SELECT. Pozostałe kolumny i wiersze są ignorowane.</returns>
		public override object ExecuteScalar(string queryCmd)
		{
			using (SqlCommand command = new SqlCommand(queryCmd, m_connection))
			{
				command.CommandType = CommandType.Text;
				command.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					command.Transaction = m_transaction.SqlTransaction;
				}

				return command.ExecuteScalar();
			}
		}

        /// <summary>
        /// Wykonuje polecenie zwracające całą tabelę.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli do wykonania.</param>
        /// <returns>Tabela rezultatowa.</returns>
        public override IDataReader ExecuteTable(string tableName)
		{
			using (SqlCommand command = new SqlCommand("SELECT * FROM " + tableName, m_connection))
			{
				command.CommandType = CommandType.Text;
				command.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					command.Transaction = m_transaction.SqlTransaction;
				}

				return command.ExecuteReader();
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
			using(SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(queryCmd, m_connection))
			{
				sqlDataAdapter.SelectCommand.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					sqlDataAdapter.SelectCommand.Transaction = m_transaction.SqlTransaction;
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
			using(SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(queryCmd, m_connection))
			{
				sqlDataAdapter.SelectCommand.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					sqlDataAdapter.SelectCommand.Transaction = m_transaction.SqlTransaction;
				}
				
				return sqlDataAdapter.Fill(dataSet,dstTable);
			}
		}

        /// <summary>
		/// Dodaje lub odświeża wiersze w taki sposób, żeby pasowały do ustalonego rezultatu oddzielnego zapytania.
		/// </summary>
		/// <param name="queryCmd">Instrukcja SQL do wykonania.</param>
		/// <param name="dataTable">Tabela do dodania lub odświeżenia zwróconych wierszy.</param>
		/// <returns>Liczbę wierszy dodanych lub odświeżonych w obiekcie <see cref="System.Data.DataTable"/> .</returns>
        public override int Fill(string queryCmd, DataTable dataTable)
		{
			using(SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(queryCmd, m_connection))
			{
				sqlDataAdapter.SelectCommand.CommandTimeout = CommandTimeout;
				if (m_transaction != null)
				{
					sqlDataAdapter.SelectCommand.Transaction = m_transaction.SqlTransaction;
				}
				return sqlDataAdapter.Fill(dataTable);
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Pobiera nazwę użytkownika z <see cref="SqlConnection" />.
		/// </summary>
		/// <returns>Nazwa użytkownika.</returns>
		public static string GetUserIDFromConnection(SqlConnection connection)
		{
			string connStr = connection.ConnectionString;

			// Only the "user id=" form is recognised, in any case. For example, "Data
			// Source=x;User ID=sa;Password=p" gives "sa"; "UID=sa" gives null.
			int idx = connStr.ToLower().IndexOf(c_userIdLc);

			if (idx < 0)
				return null;

			connStr = connStr.Substring(idx + c_userIdLc.Length);
			
			idx = connStr.IndexOf(c_semicolon);

			if (idx < 0)
				return connStr;

			return connStr.Substring(0, idx);			 	
		}

		/// <summary>
		/// Otwiera nowe połączenie na podstawie właściwości połączenia <see cref="ConnectionString" />.
		/// </summary>
		/// <exception cref="System.Data.SqlClient.SqlException"/>
		public override void Open()
		{
			m_connection.Open();				
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Zwalnia wszystkie zasoby wykorzystywane przez <see cref="DBMSqlConnection"/>.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_transaction != null)
					DisposeTransaction();

				if (m_connection != null)
				{
					// The connection is disposed before its handler is removed, so a final Closed
					// state change can still be forwarded to OnStateChange.
					m_connection.Dispose();
					m_connection.StateChange -= new StateChangeEventHandler(connection_StateChange);
					m_connection = null;
				}
			}
		}

		/// <summary>
		/// Allows to set the connection string. You must reopen the connection to take an affect.
		/// </summary>
		/// <param name="connectionString"> Łańcuch połączeniowy do bazy danych zgodny z właściwościami Data Source i Integrated Security lub Trusted_Connection.</param>
		protected void SetConnectionString(String connectionString)
		{
			m_connection.ConnectionString = connectionString;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Zwalnia wszystkie zasoby wykorzystywane przez <see cref="DBMSqlTransaction"/>.
		/// </summary>
		private void DisposeTransaction()
		{
			if (m_transaction != null)
			{
				// The check is repeated inside the lock, so a commit event and Dispose racing each
				// other release the transaction only once.
				lock (this)
				{
					if (m_transaction != null)
					{
						m_transaction.CommitComplete -= new EventHandler(transaction_CommitComplete);
						m_transaction.RollbackComplete -= new EventHandler(transaction_RollbackComplete);
						try
						{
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

		#endregion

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
	}
}
