using System;
using System.Data.OleDb;

namespace TalvaVo.DBManager
{
	public class DBMOleAccessConnection : DBMOleDbConnection
	{
		private const string PROVIDER_KEYWORD="Provider=";
		private const string DB_ACCESS_CONNECTION_TEMPLATE_PROVIDER="Microsoft.ACE.OLEDB.12.0";
		/// <summary>
		/// Every template names the same ACE provider, so Open can recognise a missing-provider
		/// failure by finding that provider name in the exception message.
		/// </summary>
		private const string DB_ACCESS_CONNECTION_TEMPLATE="Provider="+DB_ACCESS_CONNECTION_TEMPLATE_PROVIDER+";Data Source={0};Persist Security Info=False";
		private const string DB_ACCESS_SECURE_CONNECTION_TEMPLATE="Provider="+DB_ACCESS_CONNECTION_TEMPLATE_PROVIDER+";Data Source={0};Persist Security Info=True;User Id={1};Jet OLEDB:Database Password={2}";
		/// <summary>
		/// Used when no user id is given: the user is fixed to Admin and argument {1} is ignored,
		/// so only the data source and password are filled in.
		/// </summary>
		private const string DB_ACCESS_SECURE_CONNECTION_WO_USER_TEMPLATE="Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Persist Security Info=True;User Id=Admin;Jet OLEDB:Database Password={2}";
		private string m_userId;
	
		/// <summary>
		/// Tworzy nowy obiekt połączenia z bazą danych.
		/// </summary>
		/// <param name="dataSource">Lokalizacja bazy danych - plik *.mdb</param>
		public DBMOleAccessConnection(string dataSource)
			: base( String.Format(DB_ACCESS_CONNECTION_TEMPLATE, dataSource))
		{
			m_userId=null;
		}

		/// <summary>
		/// Tworzy nowy obiekt połączenia z zabezpieczoną hasłem bazą danych.
		/// </summary>
		/// <param name="dataSource">Lokalizacja bazy danych - plik *.mdb</param>
		/// <param name="userId">Nazwa użytkownika do bazy danych</param>
		/// <param name="password">Hasło do bazy danych</param>
		public DBMOleAccessConnection(string dataSource, string userId, string password)
			: base( String.Format( (((userId!=null)&&(userId.Length>0))?DB_ACCESS_SECURE_CONNECTION_TEMPLATE:DB_ACCESS_SECURE_CONNECTION_WO_USER_TEMPLATE), dataSource, userId, password))
		{	
			// Mirrors the template choice in the base call: a null or empty user id means the
			// connection string holds Admin, so UserId reports Admin too.
			m_userId = ((userId!=null)&&(userId.Length>0))?userId:"Admin";
		}

		/// <summary>
		/// Tworzy nowy obiekt połączenia z bazą danych.
		/// </summary>
		/// <param name="oleDbConnection">Obiekt typu OleDbConnection</param>
		public DBMOleAccessConnection(OleDbConnection oleDbConnection) : base(oleDbConnection)
		{
			m_userId=null;

		}
		
		/// <summary>
		/// Ustawia parametry połączenia z bazą danych.
		/// </summary>
		public void SetConnectionParams(string dataSource)
		{
			SetConnectionString(String.Format(DB_ACCESS_CONNECTION_TEMPLATE, dataSource));
		}

		/// <summary>
		/// Ustawia parametry połączenia z zabezpieczoną hasłem bazą danych.
		/// </summary>
		public void SetConnectionParams(string dataSource, string userId, string password)
		{
			SetConnectionString(String.Format(((userId != null) && (userId.Length > 0))?DB_ACCESS_SECURE_CONNECTION_TEMPLATE:DB_ACCESS_SECURE_CONNECTION_WO_USER_TEMPLATE, dataSource, userId, password));
			// Unlike the constructor, an empty or null user id is stored as given here, even
			// though the connection string then holds Admin.
			m_userId = userId;
		}
		
		/// <summary>
		/// Przestarzałe - hasło nie jest przechowywane, zawsze zwraca null.
		/// </summary>
		[Obsolete ("The property is Obsolated! The password can not be stored in this object for the security reasons. It can be only set in constructor or SetConnectionParams(...) method.")]
		public string Password
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Identyfikator użytkownika ustawiony z konstruktora
		/// </summary>
		public string UserId
		{
			get
			{
				return m_userId;
			}
		}
		/// <summary>
		/// Otwiera nowe połączenie na podstawie właściwości połączenia <see cref="DBMConnection.ConnectionString" />.
		/// </summary>
		public override void Open()
		{
			try
			{
				base.Open();
			}
			catch (InvalidOperationException e)
			{
				// Only an InvalidOperationException whose message names the ACE provider is turned
				// into ProviderNotFoundException; any other InvalidOperationException is thrown on.
				if (e.Message.Contains(DB_ACCESS_CONNECTION_TEMPLATE_PROVIDER))
				{
					throw new DBMConnection.ProviderNotFoundException(e.Message);
				}
				throw;
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
