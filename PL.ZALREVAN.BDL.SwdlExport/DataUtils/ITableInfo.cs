using System;
using System.Data;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    /// <summary>
    /// A table of the exported database with the required columns it really has.
    /// </summary>
    public interface ITableInfo : IDisposable
    {
        string TableName { get; }

        ITableFieldsInfo Fields { get; }

        object GetRowValue(DataRow row, string fieldName);

        object GetReaderValue(IDataReader reader, string fieldName);
    }
}
