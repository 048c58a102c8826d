using System;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// Exception raised by the database manager (e.g. an operation on a connection that is not opened).
    /// </summary>
    public class DBMException: Exception
    {
        public DBMException(string message)
            : base(message)
        {
        }
    }
}
