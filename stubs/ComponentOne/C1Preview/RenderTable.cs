// Stand-in for ComponentOne C1.C1Preview, written from the project's callers (part 014 Document2TableRenderer
// and Document2TableReport): a table that keeps its rows, columns, cells (text, spans, styles) and row groups.
// Reading Cells[r, c] or Rows[r] past the end grows the table, as the real one does.
using System;
using System.Collections.Generic;

namespace C1.C1Preview
{
    public class TableCell
    {
        public object Tag { get; set; }
        public string Text { get; set; }
        public int SpanRows { get; set; }
        public int SpanCols { get; set; }
        public RenderObject RenderObject { get; set; }

        private readonly Style m_style = new Style();

        public TableCell()
        {
            SpanRows = 1;
            SpanCols = 1;
        }

        public Style Style
        {
            get { return m_style; }
        }
    }

    public class TableRow
    {
        private readonly Style m_style = new Style();
        private readonly Style m_cellStyle = new Style();
        internal readonly Dictionary<int, TableCell> Cells = new Dictionary<int, TableCell>();

        public TableRow()
        {
            CanSplit = true;
        }

        public bool CanSplit { get; set; }
        /// <summary>Row height; a zero-valued unit means "as the content needs".</summary>
        public Unit Height { get; set; }

        public Style Style
        {
            get { return m_style; }
        }

        /// <summary>The style the row's cells take by default.</summary>
        public Style CellStyle
        {
            get { return m_cellStyle; }
        }
    }

    public class TableCol
    {
        public Unit Width { get; set; }
    }

    public class TableRowCollection
    {
        private readonly List<TableRow> m_list = new List<TableRow>();

        public int Count
        {
            get { return m_list.Count; }
        }

        public TableRow this[int index]
        {
            get
            {
                if (index < 0)
                    throw new ArgumentOutOfRangeException("index");
                while (m_list.Count <= index)
                    m_list.Add(new TableRow());
                return m_list[index];
            }
        }

        /// <summary>Inserts count empty rows at index; the rows below move down.</summary>
        public void Insert(int index, int count)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index");
            while (m_list.Count < index)
                m_list.Add(new TableRow());
            for (int i = 0; i < count; i++)
                m_list.Insert(index, new TableRow());
        }
    }

    public class TableColCollection
    {
        private readonly List<TableCol> m_list = new List<TableCol>();

        public int Count
        {
            get { return m_list.Count; }
        }

        public TableCol this[int index]
        {
            get
            {
                if (index < 0)
                    throw new ArgumentOutOfRangeException("index");
                while (m_list.Count <= index)
                    m_list.Add(new TableCol());
                return m_list[index];
            }
        }
    }

    public class TableCellCollection
    {
        private readonly RenderTable m_table;

        internal TableCellCollection(RenderTable table)
        {
            m_table = table;
        }

        public TableCell this[int row, int col]
        {
            get
            {
                if (col < 0)
                    throw new ArgumentOutOfRangeException("col");
                TableRow r = m_table.Rows[row];
                TableCol c = m_table.Cols[col];
                TableCell cell;
                if (!r.Cells.TryGetValue(col, out cell))
                {
                    cell = new TableCell();
                    r.Cells.Add(col, cell);
                }
                return cell;
            }
        }
    }

    /// <summary>A group of rows that may or may not be split across pages.</summary>
    public class TableVectorGroup
    {
        internal TableVectorGroup(int first, int count)
        {
            First = first;
            Count = count;
            CanSplit = true;
        }

        public int First { get; private set; }
        public int Count { get; private set; }
        public bool CanSplit { get; set; }
    }

    public class TableVectorGroupCollection
    {
        private readonly List<TableVectorGroup> m_list = new List<TableVectorGroup>();

        public TableVectorGroup this[int first, int count]
        {
            get
            {
                TableVectorGroup g = m_list.Find(x => x.First == first && x.Count == count);
                if (g == null)
                {
                    g = new TableVectorGroup(first, count);
                    m_list.Add(g);
                }
                return g;
            }
        }
    }

    public class RenderTable : RenderObject
    {
        private readonly TableRowCollection m_rows = new TableRowCollection();
        private readonly TableColCollection m_cols = new TableColCollection();
        private readonly TableVectorGroupCollection m_rowGroups = new TableVectorGroupCollection();
        private readonly TableCellCollection m_cells;
        private readonly Style m_cellStyle = new Style();

        public RenderTable()
        {
            m_cells = new TableCellCollection(this);
        }

        public RenderTable(C1PrintDocument document)
            : this()
        {
            Document = document;
        }

        public TableRowCollection Rows
        {
            get { return m_rows; }
        }

        public TableColCollection Cols
        {
            get { return m_cols; }
        }

        public TableCellCollection Cells
        {
            get { return m_cells; }
        }

        public TableVectorGroupCollection RowGroups
        {
            get { return m_rowGroups; }
        }

        /// <summary>The style every cell of the table takes by default.</summary>
        public Style CellStyle
        {
            get { return m_cellStyle; }
        }

        internal override void AppendText(List<string> lines, int width)
        {
            TextGrid g = new TextGrid(m_rows.Count, m_cols.Count);
            for (int r = 0; r < g.Rows; r++)
                for (int c = 0; c < g.Cols; c++)
                {
                    TableCell cell;
                    g.RowSpan[r, c] = g.ColSpan[r, c] = 1;
                    g.Align[r, c] = -1;
                    if (!m_rows[r].Cells.TryGetValue(c, out cell))
                        continue;
                    // Only Text is read: a cell whose content is given through its RenderObject
                    // shows empty here, though the real table draws that object in the cell.
                    g.Text[r, c] = cell.Text;
                    g.RowSpan[r, c] = cell.SpanRows;
                    g.ColSpan[r, c] = cell.SpanCols;
                    // Alignment comes from the cell's own Style alone; an alignment set on the
                    // row's or the table's CellStyle, which the real table passes on to its cells,
                    // is not seen here. Column widths, row heights, CanSplit and the row groups
                    // are ignored as well.
                    g.Align[r, c] = cell.Style.TextAlignHorz == AlignHorzEnum.Center ? 0 : cell.Style.TextAlignHorz == AlignHorzEnum.Right ? 1 : -1;
                }
            lines.AddRange(TextLayout.Table(g));
        }
    }
}
