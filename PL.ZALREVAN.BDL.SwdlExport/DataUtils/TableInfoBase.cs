/*
 * Pairs a table name with its filtered field list. Column values are read only for fields in that
 * list.
 */
using System.Data;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public abstract class TableInfoBase : ITableInfo
    {
        protected string _tableName;
        protected ITableFieldsInfo _fields;

        public string TableName
        {
            get { return _tableName; }
        }
        
        public ITableFieldsInfo Fields
        {
            get { return _fields; }
        }

        public TableInfoBase(string name, ITableFieldsInfo fields)
        {
            _tableName = name;
            _fields = fields;
        }
        
        /// <summary>
        /// Returns null when the field was filtered out, which a caller can tell apart from a kept
        /// column holding DBNull.Value. For a kept field, the DataRow indexer throws if the row's
        /// table has no such column.
        /// </summary>
        public object GetRowValue(DataRow row, string fieldName)
        {
            object value = null;
            if (_fields.Contains(fieldName)) value = row[fieldName];
            return value;
        }

        public object GetReaderValue(IDataReader reader, string fieldName)
        {
            object value = null;
            if (_fields.Contains(fieldName)) value = reader[fieldName];
            return value;
        }

        public void Dispose()
        {
            // Disposes the field list first and then drops it. After this, subclass FieldNames
            // returns null and value reads throw.
            if (_fields != null) { _fields.Dispose(); _fields = null; }
            _tableName = null;
        }
    }
}
