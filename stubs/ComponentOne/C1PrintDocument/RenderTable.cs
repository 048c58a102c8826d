// Stand-in for ComponentOne C1.C1PrintDocument, written from the project's callers (part 014
// DocumentTableRenderer and DocumentTableReport): a table of columns and three bands (header, body, footer),
// each band keeping its rows and cells (text, spans, styles).
using System;
using System.Collections.Generic;

namespace C1.C1PrintDocument
{
    public class TableColumn
    {
        /// <summary>Width in the document's unit.</summary>
        public double Width { get; set; }
    }

    public class TableColumnCollection : List<TableColumn>
    {
    }

    public class TableCell
    {
        private readonly RenderText m_renderText;

        internal TableCell(C1PrintDocument document)
        {
            m_renderText = new RenderText(document);
            SpanRows = 1;
            SpanColumns = 1;
        }

        public int SpanRows { get; set; }
        public int SpanColumns { get; set; }
        public C1DocStyle StyleTableCell { get; set; }

        public RenderText RenderText
        {
            get { return m_renderText; }
        }
    }

    public class TableRow
    {
        internal readonly Dictionary<int, TableCell> Cells = new Dictionary<int, TableCell>();

        public TableRow()
        {
            CanSplit = true;
        }

        public bool CanSplit { get; set; }
        public C1DocStyle Style { get; set; }
        public C1DocStyle StyleTableCell { get; set; }
        /// <summary>Height in the document's unit; 0 = as the content needs.</summary>
        public double Height { get; set; }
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
            get { return m_list[index]; }
        }

        /// <summary>Appends count rows.</summary>
        public void AddSome(int count)
        {
            for (int i = 0; i < count; i++)
                m_list.Add(new TableRow());
        }

        /// <summary>Inserts one row at index; the rows below move down.</summary>
        public void Insert(int index)
        {
            m_list.Insert(index, new TableRow());
        }
    }

    /// <summary>The header, body or footer of a table.</summary>
    public class TableBand
    {
        private readonly RenderTable m_table;
        private readonly TableRowCollection m_rows = new TableRowCollection();

        internal TableBand(RenderTable table)
        {
            m_table = table;
            Style = new C1DocStyle(table.Document);
            StyleTableCell = new C1DocStyle(table.Document);
            StyleTableCell.Font = table.Document.StyleTableCell.Font;
            StyleTableCell.BackColor = table.Document.StyleTableCell.BackColor;
        }

        public RenderTable Table
        {
            get { return m_table; }
        }

        public C1PrintDocument Document
        {
            get { return m_table.Document; }
        }

        public TableRowCollection Rows
        {
            get { return m_rows; }
        }

        public C1DocStyle Style { get; set; }
        public C1DocStyle StyleTableCell { get; set; }

        /// <summary>The cell at a row of this band (the row must exist) and a column.</summary>
        public TableCell Cell(int row, int col)
        {
            if (col < 0 || col >= m_table.Columns.Count)
                throw new ArgumentOutOfRangeException("col");
            TableRow r = m_rows[row];
            TableCell cell;
            if (!r.Cells.TryGetValue(col, out cell))
            {
                cell = new TableCell(Document);
                r.Cells.Add(col, cell);
            }
            return cell;
        }
    }

    public class RenderTable : RenderObject
    {
        private readonly TableColumnCollection m_columns = new TableColumnCollection();
        private readonly TableBand m_header, m_body, m_footer;

        public RenderTable(C1PrintDocument document)
            : base(document)
        {
            m_header = new TableBand(this);
            m_body = new TableBand(this);
            m_footer = new TableBand(this);
        }

        public TableColumnCollection Columns
        {
            get { return m_columns; }
        }

        public TableBand Header
        {
            get { return m_header; }
        }

        public TableBand Body
        {
            get { return m_body; }
        }

        public TableBand Footer
        {
            get { return m_footer; }
        }

        /// <summary>
        /// In this stub a table is only turned into plain text lines for the text preview, unlike
        /// ComponentOne's engine, which lays tables out on printed pages: header, body and footer
        /// rows are stacked in that order in one text grid, a column with no cell in a row stays
        /// blank with left alignment, and the width argument is not used.
        /// </summary>
        internal override void AppendText(List<string> lines, int width)
        {
            TableBand[] bands = { m_header, m_body, m_footer };
            int rows = m_header.Rows.Count + m_body.Rows.Count + m_footer.Rows.Count;
            C1.C1Preview.TextGrid g = new C1.C1Preview.TextGrid(rows, m_columns.Count);
            int r = 0;
            foreach (TableBand band in bands)
                for (int i = 0; i < band.Rows.Count; i++, r++)
                    for (int c = 0; c < g.Cols; c++)
                    {
                        TableCell cell;
                        g.RowSpan[r, c] = g.ColSpan[r, c] = 1;
                        g.Align[r, c] = -1;
                        if (!band.Rows[i].Cells.TryGetValue(c, out cell))
                            continue;
                        // a span never reaches past its own band
                        g.Text[r, c] = cell.RenderText.Text;
                        g.RowSpan[r, c] = Math.Min(cell.SpanRows, band.Rows.Count - i);
                        g.ColSpan[r, c] = cell.SpanColumns;
                        C1DocStyle s = cell.StyleTableCell ?? band.Rows[i].StyleTableCell ?? band.StyleTableCell;
                        g.Align[r, c] = s.TextAlignHorz == AlignHorzEnum.Center ? 0 : s.TextAlignHorz == AlignHorzEnum.Right ? 1 : -1;
                    }
            lines.AddRange(C1.C1Preview.TextLayout.Table(g));
        }
    }
}
