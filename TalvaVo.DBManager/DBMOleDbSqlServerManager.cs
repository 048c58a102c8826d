/*
 * Applies the SQL Server dialect over an OLE DB connection that it builds from a connection string
 * and exposes typed.
 */
namespace TalvaVo.DBManager
{
    /// <summary>
    /// Summary description for DBMOleDbSqlServerManager.
    /// </summary>
    public class DBMOleDbSqlServerManager: DBMSqlServerManager
    {
        public DBMOleDbSqlServerManager(string oleDbConnectionString):
            base(new DBMOleDbConnection(oleDbConnectionString), true)
        {
        }

        public DBMOleDbConnection OleDbConnection{
            get { return Connection as DBMOleDbConnection; }
        }
    }
}
