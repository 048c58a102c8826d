/*
 * Schema managers that hand the given base manager up to DBMSchemaMgr.
 */
using System;
using TalvaVo.Exceptions;
using TalvaVo.Utils;

namespace TalvaVo.DBManager.SchemaOperations
{
	internal class DBMNoSqlSchemaMgr : DBMSchemaMgr
	{
		public DBMNoSqlSchemaMgr(IDBMBaseManager baseManager)
			: base(baseManager)
		{
		}

        public override bool ContainsTable(string tableName, DBTableType type)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

	/// <summary>
	/// Adds nothing of its own, so it behaves exactly like DBMNoSqlSchemaMgr, including
	/// ContainsTable.
	/// </summary>
	internal class DBMAccesSchemaMgr : DBMNoSqlSchemaMgr
	{
		public DBMAccesSchemaMgr(IDBMBaseManager baseManager)
			: base(baseManager)
		{}
	}
}
