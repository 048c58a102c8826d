using System;
using System.Collections.Generic;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    /// <summary>
    /// The required columns of a table that exist in the database, in SELECT order.
    /// </summary>
    public interface ITableFieldsInfo : IDisposable
    {
        List<string> Names { get; }

        bool Contains(string fieldName);

        string[] ToArray();
    }
}
