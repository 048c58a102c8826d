using System;

namespace TalvaVo.DBManager.SchemaOperations {
	/// <summary>
	/// Explicit numbers are given so the values stay stable if they are stored or compared as
	/// integers. New engines should be added without renumbering existing members.
	/// </summary>
	public enum DBManagerType {
		MSSQL = 0,
		POSTGRES = 1,
		ACCES = 2,
		/// <summary>
		/// UNKNOWN is the last member, for connections that match none of the listed engines.
		/// </summary>
		UNKNOWN = 3
	}

	/// <summary>
	/// Schema lookups use these values to tell base tables apart from views that have the same
	/// name.
	/// </summary>
	public enum DBTableType {
		TABLE = 0,
		VIEW = 1
	}

	/// <summary>
	/// Interface for schema managers.
	/// </summary>
	public interface IDBMSchemaMgr {
		
		/// <summary>
		/// Determines if connection contain table with specified name and type
		/// </summary>
		/// <param name="tableName">Table name</param>
		/// <param name="type">Specified type</param>
		/// <returns>
		/// if connection contain table with specified name and type - <em>true</em>,
		/// otherwise - <em>false</em>
		/// </returns>
		bool ContainsTable(String tableName, DBTableType type);

		/// <summary>
		/// Determines if connection contain table
		/// </summary>
		/// <param name="tableName">Table name</param>
		/// <returns>
		/// if connection contain table - <em>true</em>,
		/// otherwise - <em>false</em>
		/// </returns>
		bool ContainsTable(String tableName);
	}
}
