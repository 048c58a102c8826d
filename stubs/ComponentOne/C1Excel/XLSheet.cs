// Stand-in for ComponentOne C1.C1Excel, written from the project's callers (parts 002, 013, 014): sheets, rows,
// columns, cells, merged ranges and print settings, kept in memory until C1XLBook.Save writes them.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace C1.C1Excel
{
    /// <summary>One sheet. The indexer grows the rows and columns so that the addressed cell exists.</summary>
    public class XLSheet
    {
        private readonly C1XLBook m_book;
        private readonly XLRowCollection m_rows;
        private readonly XLColumnCollection m_columns;
        private readonly XLCellRangeCollection m_mergedCells;
        private readonly XLPrintSettings m_printSettings;

        internal XLSheet(C1XLBook book, string name)
        {
            m_book = book;
            Name = name;
            DefaultRowHeight = -1;
            m_rows = new XLRowCollection(this);
            m_columns = new XLColumnCollection();
            m_mergedCells = new XLCellRangeCollection();
            m_printSettings = new XLPrintSettings();
        }

        public string Name { get; set; }

        public C1XLBook Book
        {
            get { return m_book; }
        }

        /// <summary>Default row height in twips; -1 keeps the application's default.</summary>
        public int DefaultRowHeight { get; set; }

        public XLRowCollection Rows
        {
            get { return m_rows; }
        }

        public XLColumnCollection Columns
        {
            get { return m_columns; }
        }

        public XLCellRangeCollection MergedCells
        {
            get { return m_mergedCells; }
        }

        public XLPrintSettings PrintSettings
        {
            get { return m_printSettings; }
        }

        public XLCell this[int row, int col]
        {
            get
            {
                if (row < 0)
                    throw new ArgumentOutOfRangeException("row");
                if (col < 0)
                    throw new ArgumentOutOfRangeException("col");
                m_columns.EnsureCount(col + 1);
                return m_rows[row].GetCell(col);
            }
        }
    }

    public class XLCell
    {
        public object Value { get; set; }

        public XLStyle Style { get; set; }
    }

    public class XLRow
    {
        private readonly Dictionary<int, XLCell> m_cells = new Dictionary<int, XLCell>();

        public XLRow()
        {
            Height = -1;
        }

        /// <summary>Row height in twips; -1 (or 0 and less) means the sheet's default.</summary>
        public int Height { get; set; }

        /// <summary>The row starts a new printed page.</summary>
        public bool PageBreak { get; set; }

        internal XLCell GetCell(int col)
        {
            XLCell cell;
            if (!m_cells.TryGetValue(col, out cell))
            {
                cell = new XLCell();
                m_cells.Add(col, cell);
            }
            return cell;
        }

        internal IEnumerable<KeyValuePair<int, XLCell>> Cells
        {
            get { return m_cells; }
        }
    }

    /// <summary>Rows of a sheet; the indexer adds rows up to the one asked for.</summary>
    public class XLRowCollection
    {
        private readonly XLSheet m_sheet;
        private readonly List<XLRow> m_list = new List<XLRow>();

        internal XLRowCollection(XLSheet sheet)
        {
            m_sheet = sheet;
        }

        public int Count
        {
            get { return m_list.Count; }
        }

        public XLRow this[int index]
        {
            get
            {
                if (index < 0)
                    throw new ArgumentOutOfRangeException("index");
                while (m_list.Count <= index)
                    m_list.Add(new XLRow());
                return m_list[index];
            }
        }

        public XLRow Add()
        {
            XLRow row = new XLRow();
            m_list.Add(row);
            return row;
        }

        /// <summary>Inserts a row; the rows below and the merged ranges starting there move down by one.</summary>
        public void Insert(int index, XLRow row)
        {
            if (row == null)
                throw new ArgumentNullException("row");
            while (m_list.Count < index)
                m_list.Add(new XLRow());
            m_list.Insert(index, row);
            m_sheet.MergedCells.ShiftRows(index, 1);
        }
    }

    public class XLColumn
    {
        public XLColumn()
        {
            Width = -1;
        }

        /// <summary>Column width in twips; -1 (or 0 and less) means the sheet's default.</summary>
        public int Width { get; set; }
    }

    public class XLColumnCollection
    {
        private readonly List<XLColumn> m_list = new List<XLColumn>();

        public int Count
        {
            get { return m_list.Count; }
        }

        public XLColumn this[int index]
        {
            get
            {
                if (index < 0)
                    throw new ArgumentOutOfRangeException("index");
                EnsureCount(index + 1);
                return m_list[index];
            }
        }

        public XLColumn Add()
        {
            XLColumn column = new XLColumn();
            m_list.Add(column);
            return column;
        }

        public void Clear()
        {
            m_list.Clear();
        }

        internal void EnsureCount(int count)
        {
            while (m_list.Count < count)
                m_list.Add(new XLColumn());
        }
    }

    /// <summary>A block of cells: first row and column, and how many rows and columns it covers.</summary>
    public class XLCellRange
    {
        public XLCellRange(int rowFrom, int colFrom, int rowCount, int colCount)
        {
            RowFrom = rowFrom;
            ColumnFrom = colFrom;
            RowCount = rowCount;
            ColumnCount = colCount;
        }

        public int RowFrom { get; internal set; }
        public int ColumnFrom { get; private set; }
        public int RowCount { get; private set; }
        public int ColumnCount { get; private set; }
    }

    public class XLCellRangeCollection
    {
        private readonly List<XLCellRange> m_list = new List<XLCellRange>();

        public int Count
        {
            get { return m_list.Count; }
        }

        public XLCellRange this[int index]
        {
            get { return m_list[index]; }
        }

        public XLCellRange Add(int rowFrom, int colFrom, int rowCount, int colCount)
        {
            if (rowFrom < 0 || colFrom < 0 || rowCount < 1 || colCount < 1)
                throw new ArgumentOutOfRangeException("rowCount");
            XLCellRange range = new XLCellRange(rowFrom, colFrom, rowCount, colCount);
            m_list.Add(range);
            return range;
        }

        public void Clear()
        {
            m_list.Clear();
        }

        internal void ShiftRows(int fromRow, int count)
        {
            foreach (XLCellRange range in m_list)
                if (range.RowFrom >= fromRow)
                    range.RowFrom += count;
        }
    }

    public class XLPrintSettings
    {
        public XLPrintSettings()
        {
            PaperKind = PaperKind.A4;
            MarginLeft = MarginRight = 0.75;
            MarginTop = MarginBottom = 1.0;
        }

        public PaperKind PaperKind { get; set; }
        public bool Landscape { get; set; }
        /// <summary>Pages across the printout is scaled to; 0 = no scaling.</summary>
        public int FitPagesAcross { get; set; }
        /// <summary>Margins in inches.</summary>
        public double MarginTop { get; set; }
        public double MarginLeft { get; set; }
        public double MarginRight { get; set; }
        public double MarginBottom { get; set; }
    }
}
