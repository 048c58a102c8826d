/*
 * Filters a table's required column names down to those the caller supplied. It then answers the
 * membership checks used before reading a value, and hands the kept names out for query building.
 */
using System;
using System.Collections.Generic;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public abstract class TableFieldsInfoBase : ITableFieldsInfo
    {
        private List<string> _fields;

        protected List<string> _contFields;
        
        public List<string> Names
        {
            get { return _fields; }
        }

        /// <summary>
        /// Walks fieldsFilter and drops each name not found in fields. The result keeps the
        /// filter's order and ignores extra caller names: required [A,B,C] with fields [C,A,X]
        /// gives [A,C]. fieldsFilter itself is changed and kept, so each caller passes its own
        /// copy.
        /// </summary>
        public TableFieldsInfoBase(List<string> fields, List<string> fieldsFilter)
        {
            List<string> excludedFieldsList = new List<string>();

            foreach (string reqField in fieldsFilter)
                if (!fields.Contains(reqField)) excludedFieldsList.Add(reqField);

            foreach (string excluded in excludedFieldsList)
                fieldsFilter.Remove(excluded);

            _fields = fieldsFilter;

            excludedFieldsList.Clear();
            excludedFieldsList = null;
        }

        public bool Contains(string fieldName)
        {
            // Also checks _contFields when a subclass has set it; while it is null it is ignored.
            return _fields.Contains(fieldName) || (_contFields != null ? _contFields.Contains(fieldName) : false);
        }

        public string[] ToArray()
        {
            return _fields.ToArray();
        }

        public void Dispose()
        {
            // After this, Names returns null and Contains and ToArray throw.
            if (_fields != null) { _fields.Clear(); _fields = null; }
        }
    }
}
