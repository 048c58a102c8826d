/*
 * Adds no behaviour of its own; every schema operation is inherited from its base manager.
 */
using TalvaVo.DBManager;
using System.Data.SqlClient;

namespace TalvaVo.DBManager.SchemaOperations
{
	internal class DBMPostgresSchemaMgr : DBMSqlSchemaMgr
	{
		public DBMPostgresSchemaMgr(IDBMBaseManager baseManager) : base(baseManager)
		{
		}

	}

}
