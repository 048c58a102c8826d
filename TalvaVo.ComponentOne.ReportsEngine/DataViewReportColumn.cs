/*
 * Describes a report column and keeps such columns in an ordered collection with lookup by name.
 * The collection stores each column twice: in a list that fixes order and indexes, and in a
 * dictionary keyed by column name, uppercased when case is ignored. Every add, insert, remove and
 * clear updates both stores together and sets or clears the column's link to its owning
 * collection. Adding a column that already belongs to another collection first removes it there.
 * The column constructor checks its arguments and picks a starting cell alignment from the value
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Describes one report column: the data column it reads, caption, value type, width, header
    /// rotation and cell alignment. A column belongs to at most one Collection at a time.
    /// </summary>
    [Serializable]
    public class DataViewReportColumn
    {
        #region [Class Collection]
        /// <summary>
        /// Ordered list of columns that also finds a column by name. No two members share a name
        /// once the key rule is applied.
        /// </summary>
        [Serializable]
        public class Collection : IList<DataViewReportColumn>
        {
            /// <summary>
            /// Holds exactly the columns in m_list, each under its ToColumnNameKey. Every method
            /// that changes m_list makes the matching change here.
            /// </summary>
            private Dictionary<string, DataViewReportColumn> m_dictionary;
            /// <summary>
            /// Only the constructor assigns this. Stored keys and later lookups are therefore
            /// always normalised the same way.
            /// </summary>
            private bool m_ignoreCase;
            /// <summary>
            /// Supplies the order for indexes, enumeration and CopyTo.
            /// </summary>
            private List<DataViewReportColumn> m_list;

            public Collection(bool ignoreCase)
            {   m_ignoreCase = ignoreCase;
                m_list = new List<DataViewReportColumn>();
                m_dictionary = new Dictionary<string, DataViewReportColumn>();
            }

            public void Add(DataViewReportColumn item)
            {   if (item == null)
                    throw new ArgumentNullException("item");

                // Duplicates by reference or by name are skipped silently here, whereas Insert
                // throws for the same case.
                if (!this.Contains(item) && !this.Contains(item.ColumnName))
                {   if (item.m_columns != null)
                        item.m_columns.Remove(item);

                    // By this point the item has left any earlier owner, so no other collection's
                    // list or dictionary still holds it.
                    m_list.Add(item);
                    // This cannot hit a duplicate key, because Contains(item.ColumnName) above has
                    // already ruled one out.
                    m_dictionary.Add(this.ToColumnNameKey(item), item);

                    // The link is set only after the item is stored in both the list and the
                    // dictionary.
                    item.m_columns = this;
                }
            }

            /// <summary>
            /// Returns the new column even when Add skipped it for a clashing name. In that case
            /// the returned column's Columns is null.
            /// </summary>
            public DataViewReportColumn Add(string columnName, string caption,
                DataViewReportColumnType columnType, double width, bool rotateBy90)
            {   DataViewReportColumn item;
                item = new DataViewReportColumn(columnName, caption, columnType, width, rotateBy90);

                this.Add(item);
                return item;
            }

            /// <summary>
            /// Each column's owner link is cleared before the stores are emptied. The cleared
            /// columns can then be added to another collection without a Remove call.
            /// </summary>
            public void Clear()
            {   foreach (DataViewReportColumn rc in m_list)
                    rc.m_columns = null;

                m_dictionary.Clear();
                m_list.Clear();
            }

            public bool Contains(DataViewReportColumn item)
            {   return m_list.Contains(item);
            }

            /// <summary>
            /// The lookup goes through the same key rule as storage. With ignoreCase set, "Price"
            /// and "PRICE" both match.
            /// </summary>
            public bool Contains(string columnName)
            {   return m_dictionary.ContainsKey(this.ToColumnNameKey(columnName));
            }

            public void CopyTo(DataViewReportColumn[] array, int arrayIndex)
            {   m_list.CopyTo(array, arrayIndex);
            }

            public int Count
            {   get { return m_list.Count; }
            }

            public IEnumerator<DataViewReportColumn> GetEnumerator()
            {   return m_list.GetEnumerator();
            }

            System.Collections.IEnumerator IEnumerable.GetEnumerator()
            {   return m_list.GetEnumerator();
            }

            public int IndexOf(DataViewReportColumn item)
            {   return m_list.IndexOf(item);
            }

            /// <summary>
            /// If no column matches, rc stays null. List.IndexOf(null) then returns -1, because Add
            /// and Insert never store null.
            /// </summary>
            public int IndexOf(string columnName)
            {   DataViewReportColumn rc;
                m_dictionary.TryGetValue(this.ToColumnNameKey(columnName), out rc);
                return m_list.IndexOf(rc);
            }

            public void Insert(int index, DataViewReportColumn item)
            {   if (item == null)
                    throw new ArgumentNullException("item");

                if (this.Contains(item) || this.Contains(item.ColumnName))
                    throw new ArgumentException("item", "The specified item exists in list or have the same ColumnName as existing!");

                if (item.m_columns != null)
                    item.m_columns.Remove(item);

                m_list.Insert(index, item);
                m_dictionary.Add(this.ToColumnNameKey(item), item);

                item.m_columns = this;
            }

            public bool IsReadOnly
            {   get { return false; }
            }

            public bool Remove(DataViewReportColumn item)
            {   if (item == null)
                    throw new ArgumentNullException("item");

                // Checks ownership first, so a column from another collection with the same name
                // is never removed from this one.
                if (item.m_columns != this)
                    return false;

                int index;

                // The match is by reference, so only this exact column object is found.
                index = m_list.IndexOf(item);

                if (index >= 0)
                {   m_list.RemoveAt(index);
                    m_dictionary.Remove(this.ToColumnNameKey(item));
                    item.m_columns = null;

                    return true;
                }
                else
                    return false;
            }

            /// <summary>
            /// The indexer reads the column first, so an index outside 0..Count-1 throws before
            /// either store changes.
            /// </summary>
            public void RemoveAt(int index)
            {   DataViewReportColumn rc = this[index];

                m_list.RemoveAt(index);
                m_dictionary.Remove(this.ToColumnNameKey(rc));
                rc.m_columns = null;
            }

            public DataViewReportColumn this[int index]
            {   get { return m_list[index]; }
                // Replacing an item by index always throws; remove and insert instead.
                set { throw new Exception("The method or operation is not implemented."); }
            }

            /// <summary>
            /// Throws KeyNotFoundException when no column has this name; check Contains(string)
            /// first to avoid that.
            /// </summary>
            public DataViewReportColumn this[string columnName]
            {   get { return m_dictionary[this.ToColumnNameKey(columnName)]; }
            }

            private string ToColumnNameKey(DataViewReportColumn column)
            {   return this.ToColumnNameKey(column.ColumnName);
            }

            /// <summary>
            /// For example, with ignoreCase set, "Price", "price" and "PRICE" all become the key
            /// "PRICE".
            /// </summary>
            private string ToColumnNameKey(string columnName)
            {   if (m_ignoreCase)
                    columnName = columnName.ToUpper();

                return columnName;
            }
        }
        #endregion

        #region [Class Members]
        private string m_caption;
        /// <summary>
        /// Owning collection, or null. Only the Collection methods set or clear it.
        /// </summary>
        private Collection m_columns;
        private string m_columnName;
        private DataViewReportColumnType m_columnType;
        private bool m_rotateBy90;
        private ContentAlignment m_textAlignment;
        private double m_width;
        #endregion

        #region [Constructors]
        /// <summary>
        /// Builds a column with no header rotation; the alignment follows from columnType as in the
        /// full constructor.
        /// </summary>
        public DataViewReportColumn(string columnName, string caption, 
            DataViewReportColumnType columnType, double width)
            : this(columnName, caption, columnType, width, false)
        {   // Nothing to do...
        }

        public DataViewReportColumn(string columnName, string caption, 
            DataViewReportColumnType columnType, double width, bool rotateBy90)
        {   // argument chcecking...
            if (columnName == null)
                throw new ArgumentNullException("columnName");
            if (caption == null)
                throw new ArgumentNullException("caption");
            // Width must be positive here, but the Width setter accepts any value including zero
            // or negative.
            if (width <= 0)
                throw new ArgumentOutOfRangeException("width");

            // A new column belongs to no collection until Add or Insert places it in one.
            m_columns = null;
            m_columnName = columnName; 
            m_columnType = columnType;
            m_caption = caption;
            m_width = width;
            m_rotateBy90 = rotateBy90;

            // Strings go left, numbers right, and Boolean and date types centred; the body
            // rendering maps these to its three shared styles.
            switch (columnType)
            {   case DataViewReportColumnType.String:
                    m_textAlignment = ContentAlignment.TopLeft;
                    break;
                case DataViewReportColumnType.Integer:
                case DataViewReportColumnType.Decimal:
                    m_textAlignment = ContentAlignment.TopRight;
                    break;
                default:
                    m_textAlignment = ContentAlignment.TopCenter;
                    break;
            }
        }
        #endregion

        #region [Properties]
        public string Caption
        {   set { m_caption = value; }
            get { return m_caption; }
        }

        /// <summary>
        /// Read-only because the name is the dictionary key; changing it would leave the owning
        /// collection's lookup stale.
        /// </summary>
        public string ColumnName
        {   get { return m_columnName; }
        }

        /// <summary>
        /// Read-only, so ownership changes only through the Add, Insert, Remove, RemoveAt and Clear
        /// methods of a collection.
        /// </summary>
        public Collection Columns
        {   get { return m_columns; }
        }

        /// <summary>
        /// Setting this does not change TextAlignment, which is derived from the type only in the
        /// constructor.
        /// </summary>
        public DataViewReportColumnType ColumnType
        {   set { m_columnType = value; }
            get { return m_columnType; }
        }

        public bool RotateBy90
        {   set { m_rotateBy90 = value; }
            get { return m_rotateBy90; }
        }

        public ContentAlignment TextAlignment
        {   set { m_textAlignment = value; }
            get { return m_textAlignment; }
        }

        public double Width
        {   set { m_width = value; }
            get { return m_width; }
        }
        #endregion
    }
}
