using System.Data;
using TalvaVo.DBManager;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    /// <summary>
    /// Read access to the Access (.mdb) file the SWDL export is given: 005's OLE DB Access manager
    /// with the open/close and query calls of TaksatorDocument forwarded to its
    /// DBMOleAccessConnection. SQL values go through the inherited StringToSql/NumericToSql.
    /// </summary>
    public class DBMAccessManager : DBMOleAccessManager
    {
        /// <param name="mdbPath">Path of the .mdb file.</param>
        public DBMAccessManager(string mdbPath)
            : base(mdbPath)
        {
        }

        public ConnectionState ConnectionState
        {
            get { return OleAccessConnection.State; }
        }

        public void OpenConnection()
        {
            OleAccessConnection.Open();
        }

        public void CloseConnection()
        {
            OleAccessConnection.Close();
        }

        public object ExecuteScalar(string sql)
        {
            return OleAccessConnection.ExecuteScalar(sql);
        }

        public IDataReader ExecuteReader(string sql)
        {
            return OleAccessConnection.ExecuteReader(sql);
        }

        public int Fill(string sql, DataTable dataTable)
        {
            return OleAccessConnection.Fill(sql, dataTable);
        }

        public bool ContainsTable(string tableName)
        {
            return OleAccessConnection.ContainsTable(tableName);
        }
    }
}
