using System;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// Summary description for DBMOleAccessManager.
    /// </summary>
    public class DBMOleAccessManager: DBMAccessManager
    {
        /// <summary>
        /// Initializes the DBMOleAccessManager class.
        /// </summary>
        /// <param name="dataSource">The path to a MS Access database.</param>
        public DBMOleAccessManager(string dataSource):
            this(new DBMOleAccessConnection(dataSource), true)
        {
        }

        /// <summary>
        /// Initializes the DBMOleAccessManager class.
        /// </summary>
        /// <param name="dataSource">The path to a MS Access database.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="password">The password.</param>
        public DBMOleAccessManager(string dataSource, string userId, string password):this(new DBMOleAccessConnection(dataSource, userId, password), true)
        {
        }

        /// <summary>
        ///  Initializes the DBMOleAccessManager class.
        /// </summary>
        /// <param name="connection">The database connection to use.</param>
        public DBMOleAccessManager(DBMOleAccessConnection connection):this(connection, false)
        {
        }

        /// <summary>
        /// disposeConnection tells the base manager whether it owns the connection and must dispose
        /// it with itself.
        /// </summary>
        protected DBMOleAccessManager(DBMOleAccessConnection connection, bool disposeConnection):
            base(connection, disposeConnection)
        {
        }

        [Obsolete("The property is obsolated! Use the OleAccessConnection.DataSource property instead.", false)]
        public string DataSource
        {
            // Throws NullReferenceException if the connection is not a DBMOleDbConnection.
            get { return (Connection as DBMOleDbConnection).DataSource; }
        }

        public DBMOleAccessConnection OleAccessConnection{
            get { return Connection as DBMOleAccessConnection; }
        }

        [Obsolete("The property is obsolated! The password can not be stored for the security reasons.", false)]
        public string Password
        {
            // Always returns null; the password is not kept.
            get { return null; }
        }

        [Obsolete("The property is obsolated! Use the OleAccessConnection.UserId property instead.", false)]
        public string UserId
        {
            get { return (Connection as DBMOleAccessConnection).UserId; }
        }

        public override string Coalesce(string fieldName, string replaceValue){
            // Builds an IIF expression with IsNull(fieldName) as the condition, fieldName as the
            // false branch, and the replacement as the true branch.
            return String.Format(" IIF(IsNull({0}),{1},{0}) ", fieldName, replaceValue);
        }
    }
}
