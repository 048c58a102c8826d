/*
 * Creates, caches and drives per-database schema helpers that check and add unique constraints and
 * foreign keys, look for functions, and list tables, views and columns. GetInstance keys a static
 * cache on the connection string and, on a miss, picks a concrete subclass from the base manager's
 * runtime type. The cached helper then serves every later caller with the same connection string.
 * Each helper builds its SQL text through a DBMSchemaMgrSqlOps obtained for its manager and runs
 * it on the manager's connection, opening that connection first when it is not open. Access is
 * read from OLE DB schema tables rather than SQL queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using TalvaVo.DBManager;
using TalvaVo.DBManager.SchemaOperations.DataModel;

namespace TalvaVo.DBManager.SchemaOperations
{
    public class DBMSchemaMgr : IDBMSchemaMgr
    {
        /// <summary>
        /// Shared by all callers and keyed by connection string; entries are never removed, so the
        /// first manager registered for a string stays bound to its helper.
        /// </summary>
        private static Dictionary<string, IDBMSchemaMgr> _instances = new Dictionary<string, IDBMSchemaMgr>();

        private IDBMBaseManager _baseManager;
        private DBMSchemaMgrSqlOps _sqlOps;

        /// <summary>
        /// Two managers with the same connection string map to one cached helper, even if they are
        /// different manager types.
        /// </summary>
        private static string GetInstanceKeyCode(IDBMBaseManager baseManager)
        {
            return baseManager.Connection.ConnectionString;
        }

        /// <summary>
        /// Creates the helper on the first request and returns the same object afterwards; an
        /// unsupported manager type throws ArgumentException and nothing is cached.
        /// </summary>
        public static IDBMSchemaMgr GetInstance(IDBMBaseManager baseManager)
        {
            var key = GetInstanceKeyCode(baseManager);

            if (!_instances.ContainsKey(key))
            {
                _instances[key] = CreateConcreteInstance(baseManager);
            }

            return _instances[key];
        }

        /// <summary>
        /// Maps the result of GetDBMgrType to a concrete helper; UNKNOWN falls to the default
        /// branch and throws.
        /// </summary>
        private static IDBMSchemaMgr CreateConcreteInstance(IDBMBaseManager baseManager)
        {
            IDBMSchemaMgr result;
            switch (GetDBMgrType(baseManager))
            {
                case DBManagerType.POSTGRES:
                    result = new DBMPostgresSchemaMgr(baseManager);
                    break;
                case DBManagerType.MSSQL:
                    result = new DBMMssqlSchemaMgr(baseManager);
                    break;
                case DBManagerType.ACCES:
                    result = new DBMAccesSchemaMgr(baseManager);
                    break;
                default:
                    throw new ArgumentException("Nieobsługiwana implementacja IDBMBaseManager");
            }

            return result;
        }

        /// <summary>
        /// CreateForeignKey clears this at the start of each call and stores here the exception
        /// caught while running the final foreign-key statement.
        /// </summary>
        private Exception lastException;
        public Exception LastException
        {
            get { return lastException; }
            set { lastException = value; }
        }

        /// <summary>
        /// The SQL builder is fetched once here, so the query dialect is fixed by the manager the
        /// helper was built with.
        /// </summary>
        public DBMSchemaMgr(IDBMBaseManager baseManager)
        {
            this._baseManager = baseManager;
            this._sqlOps = DBMSchemaMgrSqlOps.GetInstance(this._baseManager);
        }

        /// <summary>
        /// Runs a scalar count query and treats any positive count as unique. For Access, reading
        /// _defaultSchema throws NotSupportedException before any query is sent.
        /// </summary>
        public bool ColumnIsUnique(string tableName, string columnName)
        {
            var sql = _sqlOps.CheckColumnUniquenessQuery(_defaultSchema, tableName, columnName);
            var result = DBMFunctions.GetInt32Value(establishedConnection.ExecuteScalar(sql));
            return result > 0;
        }

        public bool MakeColumnUnique(string tableName, string columnName)
        {
            return MakeColumnUnique(tableName, columnName, false);
        }

        /// <summary>
        /// Adds a unique constraint when none exists, or always when forceNewKey is true, so
        /// repeated forced calls add further constraints. The name is GUID_ plus a new Guid with
        /// hyphens turned into underscores, which keeps it to letters, digits and underscores. It
        /// returns true once the column has a unique constraint, whether found or just added.
        /// </summary>
        public bool MakeColumnUnique(string tableName, string columnName, bool forceNewKey)
        {
            var alreadyExists = ColumnIsUnique(tableName, columnName);

            if (!alreadyExists || forceNewKey)
            {
                var sql = _sqlOps.AddUniqueConstraint(this._defaultSchema, tableName, columnName, ("GUID_" + Guid.NewGuid().ToString()).Replace('-', '_'));
                establishedConnection.ExecuteNonQuery(sql);
                return true;
            }

            return alreadyExists;
        }

        /// <summary>
        /// Counts existing foreign keys over the same base and referenced columns; unlike
        /// ColumnIsUnique, no schema name is passed to the query builder.
        /// </summary>
        public bool HasSimilarForeignKey(string baseTable, string baseColumn, string foreignTab, string foreignCol)
        {
            var sql = _sqlOps.HasSimilarForeignConstraintQuery(baseTable, baseColumn, foreignTab, foreignCol);
            var result = establishedConnection.ExecuteScalar(sql);
            var count = DBMFunctions.GetInt32Value(result);
            return count > 0;
        }

        public bool CreateForeignKey(string name, string baseTable, string baseColumn, string foreignTable, string foreignColumn)
        {
            return CreateForeignKey(name, baseTable, new string[] { baseColumn }, foreignTable, new string[] { foreignColumn });
        }

        /// <summary>
        /// Each referenced column is made unique on its own, one constraint per column, before the
        /// foreign key is created. Errors from those steps propagate; only a failure of the final
        /// statement is caught, stored in LastException and reported as false. Both tables are
        /// taken from the default schema.
        /// </summary>
        public bool CreateForeignKey(string name, string baseTable, string[] baseColumns, string foreignTable, string[] foreignColumns)
        {
            lastException = null;

            var targetColumnsExistUniqueKeys = true;
            foreach (var foreignColumn in foreignColumns)
            {
                targetColumnsExistUniqueKeys &= MakeColumnUnique(foreignTable, foreignColumn);
            }

            if (!targetColumnsExistUniqueKeys)
            {
                return false;
            }

            var sql = _sqlOps.SimplifiedCreateConstraintQuery(name, _defaultSchema, baseTable, baseColumns, _defaultSchema, foreignTable, foreignColumns);
            try
            {
                this.establishedConnection.ExecuteNonQuery(sql);
            }
            catch (Exception ex)
            {
                this.lastException = ex;
                return false;
            }
            return true;
        }

        private DBManagerType getDBMgrType()
        {
            return GetDBMgrType(_baseManager);
        }

        /// <summary>
        /// Tests the manager's runtime type in the order Postgres, Access, SQL Server; any other
        /// type yields UNKNOWN.
        /// </summary>
        public static DBManagerType GetDBMgrType(IDBMBaseManager mgr)
        {
            if (mgr is DBMPostgresManager)
            {
                return DBManagerType.POSTGRES;
            }
            else if (mgr is DBMAccessManager)
            {
                return DBManagerType.ACCES;
            }
            else if (mgr is DBMSqlServerManager)
            {
                return DBManagerType.MSSQL;
            }
            return DBManagerType.UNKNOWN;
        }

        /// <summary>
        /// Gives public for PostgreSQL and dbo for SQL Server; Access and unknown types throw
        /// NotSupportedException, so any member that reads this fails for them.
        /// </summary>
        public string _defaultSchema
        {
            get
            {
                switch (getDBMgrType())
                {
                    case DBManagerType.POSTGRES:
                        return "public";
                    case DBManagerType.MSSQL:
                        return "dbo";
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Checks the state on every read and opens the connection when it is not Open; nothing
        /// here closes it again.
        /// </summary>
        private IDBMConnection establishedConnection
        {
            get
            {
                if (_baseManager.Connection.State != ConnectionState.Open)
                    _baseManager.Connection.Open();

                return _baseManager.Connection;
            }
        }

        /// <summary>
        /// Any positive count from the name search counts as found.
        /// </summary>
        public bool HasFunction(string fncName)
        {
            var searchSql = this._sqlOps.GetFunctionCountByNameQuery(fncName);
            var fncCount = DBMFunctions.GetInt32Value(establishedConnection.ExecuteScalar(searchSql));
            return fncCount > 0;
        }

        /// <summary>
        /// Acts only on a DBMSqlConnection and only when no function named TRIM is found, so a
        /// second call after the function exists does nothing.
        /// </summary>
        public void CreateMSSQL_TRIM_Equivalent()
        {
            if (!(establishedConnection is DBMSqlConnection)) return;

            if (HasFunction("TRIM")) return;

            establishedConnection.ExecuteNonQuery(DBMSchemaMgrSqlOps.CreateTrimFunctionForMSSQL_Query());
        }

        /// <summary>
        /// For Access, the OLE DB Tables schema is read with the restrictions catalog, schema, name
        /// and type, where only type is set to TABLE, and each TABLE_NAME is copied into the
        /// result. SQL Server and PostgreSQL fill the result from a query on the default schema,
        /// and any other type returns an empty table.
        /// </summary>
        public DBTablesInfo GetDefaultSchemaTableList()
        {
            var result = new DBTablesInfo();
            switch (getDBMgrType())
            {
                case DBManagerType.ACCES:
                    var accesCnn = (_baseManager.Connection as DBMOleDbConnection).OleDbConnection;
                    var accesTblList = accesCnn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    foreach (DataRow accesTblDesc in accesTblList.Rows)
                    {
                        var row = result.NewRow();
                        row[result.colTableName] = accesTblDesc["TABLE_NAME"];
                        result.Rows.Add(row);
                    }
                    break;
                case DBManagerType.MSSQL:
                case DBManagerType.POSTGRES:
                    var sql = _sqlOps.GetDefaultSchemaTablesListQuery(_defaultSchema);
                    establishedConnection.Fill(sql, result);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Works like the table list, with the OLE DB type restriction VIEW and the views query for
        /// the other databases.
        /// </summary>
        public DBTablesInfo GetDefaultSchemaViewList()
        {
            var result = new DBTablesInfo();
            switch (getDBMgrType())
            {
                case DBManagerType.ACCES:
                    var accesCnn = (_baseManager.Connection as DBMOleDbConnection).OleDbConnection;
                    var accesTblList = accesCnn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "VIEW" });
                    foreach (DataRow accesTblDesc in accesTblList.Rows)
                    {
                        var row = result.NewRow();
                        row[result.colTableName] = accesTblDesc["TABLE_NAME"];
                        result.Rows.Add(row);
                    }
                    break;
                case DBManagerType.MSSQL:
                case DBManagerType.POSTGRES:
                    var sql = _sqlOps.GetDefaultSchemaViewsListQuery(_defaultSchema);
                    establishedConnection.Fill(sql, result);
                    break;
            }
            return result;
        }

        /// <summary>
        /// The Access branch reads the columns schema with no restriction, so every column of every
        /// table is fetched and then filtered here by table name, ignoring case; DATA_TYPE holds
        /// the OLE DB type code. The SQL query gets only the table name, without a schema.
        /// </summary>
        public TableColumnsInfo GetTableColumns(string tableName)
        {
            var result = new TableColumnsInfo();
            switch (getDBMgrType())
            {
                case DBManagerType.ACCES:
                    var accesCnn = (_baseManager.Connection as DBMOleAccessConnection).OleDbConnection;
                    var accesTblList = accesCnn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, null);
                    foreach (DataRow accesTblDesc in accesTblList.Rows)
                    {
                        if (string.Compare(accesTblDesc["TABLE_NAME"].ToString(), tableName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            var row = result.NewRow();
                            row[result.colColumnName.ColumnName] = accesTblDesc["COLUMN_NAME"];
                            row[result.colDataType.ColumnName] = accesTblDesc["DATA_TYPE"];
                            result.Rows.Add(row);
                        }
                    }
                    break;
                case DBManagerType.MSSQL:
                case DBManagerType.POSTGRES:
                    var sql = _sqlOps.GetTableColumnsListQuery(tableName);
                    establishedConnection.Fill(sql, result);
                    break;
            }
            return result;
        }

        #region TABELE

        /// <summary>
        /// The base helper answers no table questions; subclasses have to override this.
        /// </summary>
        public virtual bool ContainsTable(string tableName, DBTableType type)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sets the type to TABLE and goes through the virtual overload, so an override also serves
        /// this call.
        /// </summary>
        public virtual bool ContainsTable(string tableName)
        {
            return ContainsTable(tableName, DBTableType.TABLE);
        }
        #endregion
    }

    /// <summary>
    /// Overrides ContainsTable only to throw, so both overloads still fail for SQL Server helpers.
    /// </summary>
    class DBMSqlSchemaMgr : DBMSchemaMgr
    {
        public DBMSqlSchemaMgr(TalvaVo.DBManager.IDBMBaseManager baseManager) : base(baseManager)
        {

        }

        public override bool ContainsTable(string tableName, DBTableType type)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// The factory builds this type for SQL Server managers; it adds nothing to DBMSqlSchemaMgr.
    /// </summary>
    class DBMMssqlSchemaMgr : DBMSqlSchemaMgr
    {
        public DBMMssqlSchemaMgr(TalvaVo.DBManager.IDBMBaseManager baseManager)
            : base(baseManager)
        {

        }
    }
}
