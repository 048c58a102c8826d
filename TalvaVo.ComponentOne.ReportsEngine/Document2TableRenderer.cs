using System;
using C1.C1Preview;
using System.Drawing;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Klasa służy do renderowania tabeli do dokumentu C1PrintDocument.
    /// </summary>
    public class Document2TableRenderer : ITableRenderer
    {
        /// <summary>
        /// Konstruktor nowej instancji.
        /// </summary>
        /// <param name="renderTable">Tabela renderowana.</param>
        /// <param name="sizeFactor">Współczynnik skalowania wymiarów tabeli.</param>
        /// <param name="currentTableIndex">Indeks bierzącej tabeli.</param>
        /// <param name="rowOffset">Offset indeksu wiersza.</param>
        /// <param name="defaultStyle">Domyślny styl wierszy.</param>
        internal Document2TableRenderer(RenderTable renderTable, double sizeFactor, int currentTableIndex, int rowOffset,
            Document2CellStyle defaultStyle)
        {
            m_renderTable = renderTable;
            m_columnsCount = renderTable.Cols.Count;
            m_sizeFactor = sizeFactor;
            m_autoAddRows = false;
            m_currentTableIndex = currentTableIndex;
            m_hasMoreTables = false;
            m_rowOffset = rowOffset;
            m_defaultStyle = defaultStyle;
        }

        #region ITableRenderer Members

        /// <summary>
        /// Dodaje wiersze do arkusza.
        /// </summary>
        /// <param name="rowsCount">Dodawanych wierszy.</param>
        public void AddRows(int rowsCount)
        {
            // Zero or negative counts are rejected, which also keeps the touched index from
            // landing before the row offset.
            if (!(rowsCount > 0))
            {
                throw new ArgumentException("Liczba dodawanych wierszy musi być dodatnia!");
            }
            // Rows are appended after the rows already in the table, but never before the row
            // offset, so calling this again leaves the existing rows as they are.
            int index = Math.Max(m_rowOffset, m_renderTable.Rows.Count);
            // Touching the cell at the last new row makes the table grow to hold it, so the row
            // indexes read in the loop below exist. For a row offset of 2 and 3 rows, cell (4, 0)
            // is touched and rows 2 to 4 are styled.
            m_renderTable.Cells[index + rowsCount - 1, 0].Tag = null;
            for (int i = 0; i < rowsCount; i++)
            {
                TableRow row = m_renderTable.Rows[index + i];
                // Rows added here never split across pages.
                row.CanSplit = false;
                if (m_defaultStyle != null)
                {
                    m_defaultStyle.AssignStyleTo(row.CellStyle);
                }
                // A height of zero or less means no default was set, and the row keeps the height
                // the table gives it.
                if (m_defaultRowHeight > 0)
                {
                    // The height is given in the document's default unit, with no size factor
                    // applied.
                    row.Height = new Unit(m_defaultRowHeight, m_renderTable.Document.DefaultUnit);
                }
            }
        }

        /// <summary>
        /// Określa, czy tabela może się rozciągać o dodane wiersze.
        /// </summary>
        public bool AutoAddRows
        {
            get { return m_autoAddRows; }
            set { m_autoAddRows = value; }
        }

        /// <summary>
        /// Domyślny kolor tła komórek.
        /// </summary>
        public Color BackColorDefault
        {
            get { return m_renderTable.Style.BackColor; }
        }

        /// <summary>
        /// Offset indeksu kolumny.
        /// </summary>
        public int ColumnOffset
        {
            // This table always starts at column 0, so there is no column offset.
            get { return 0; }
        }

        /// <summary>
        /// Liczba kolumn zdefiniowanych w tabeli.
        /// </summary>
        public int ColumnsCount
        {
            get { return m_columnsCount; }
        }

        /// <summary>
        /// Tworzy nową instancję ICellStyle.
        /// </summary>
        /// <param name="font">Czcionka.</param>
        /// <param name="textAlignment">Wyrównanie tekstu.</param>
        /// <param name="wordWrap">Zawijanie tekstu.</param>
        /// <returns>Style komórek.</returns>
        public ICellStyle CreateCellStyle(Font font, ContentAlignment textAlignment, bool wordWrap)
        {
            // With no default row style, the new style takes the table cell background instead.
            return new Document2CellStyle(font, textAlignment, wordWrap,
                m_defaultStyle == null ? m_renderTable.CellStyle.BackColor : m_defaultStyle.BackColor, null);
        }

        /// <summary>
        /// Indeks bierzącej tabeli.
        /// </summary>
        public int CurrentTableIndex
        {
            get { return m_currentTableIndex; }
        }

        /// <summary>
        /// Domyślna czcionka komórek.
        /// </summary>
        public Font FontDefault
        {
            get { return m_renderTable.Style.Font; }
        }

        /// <summary>
        /// Określa, czy istnieją dalsze tabele, gdy dana tabela nie zmieści się na stronie.
        /// </summary>
        public bool HasMoreTables
        {
            get { return m_hasMoreTables; }
            set { m_hasMoreTables = value; }
        }

        /// <summary>
        /// Wstawia wiersze do arkusza na wskazanej pozycji.
        /// </summary>
        /// <param name="rowIndex">Pozycja od której wstawiane są wiersze.</param>
        /// <param name="rowsCount">Liczba wierszy logicznych jakie są wstawiane.</param>
        public void InsertRows(int rowIndex, int rowsCount)
        {
            if (!(rowsCount > 0))
            {
                throw new ArgumentException("Liczba dodawanych wierszy musi być dodatnia!");
            }
            // The caller's index is logical; the row offset turns it into the real table row, and
            // each pass inserts at that same index.
            int index = rowIndex + m_rowOffset;
            for (int i = 0; i < rowsCount; i++)
            {
                m_renderTable.Rows.Insert(index, 1);
                // Touching the cell makes sure the freshly inserted row has a cell in column 0
                // before its style and height are set.
                m_renderTable.Cells[index, 0].Tag = null;
                TableRow row = m_renderTable.Rows[index];
                row.CanSplit = false;
                if (m_defaultStyle != null)
                {
                    m_defaultStyle.AssignStyleTo(row.CellStyle);
                }
                if (m_defaultRowHeight > 0)
                {
                    row.Height = new Unit(m_defaultRowHeight, m_renderTable.Document.DefaultUnit);
                }
            }
        }

        /// <summary>
        /// Scala komórki.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza logicznego.</param>
        /// <param name="colIndex">Indeks kolumny logicznej.</param>
        /// <param name="mergedRows">Liczba wierszy logicznych do scalenia.</param>
        /// <param name="mergedColumns">Liczba kolumn logicznych do scalenia.</param>
        public void MergeCells(int rowIndex, int colIndex, int mergedRows, int mergedColumns)
        {
            rowIndex += m_rowOffset;
            // The table is grown to the last row the span covers, so the span fits inside it.
            AutoResize(rowIndex + mergedRows - 1);
            TableCell cell = m_renderTable.Cells[rowIndex, colIndex];
            cell.SpanRows = mergedRows;
            cell.SpanCols = mergedColumns;
        }

        /// <summary>
        /// Scala kolumny.
        /// </summary>
        /// <param name="rowIndex">Indeks komórki logicznej, od której następuje scalenie.</param>
        /// <param name="colIndex">Indeks kolumny logicznej w tym wierszu, od której następuje scalenie.</param>
        /// <param name="mergedColumns">Liczba kolumn logicznych do scalenia.</param>
        public void MergeColumns(int rowIndex, int colIndex, int mergedColumns)
        {
            rowIndex += m_rowOffset;
            AutoResize(rowIndex);
            m_renderTable.Cells[rowIndex, colIndex].SpanCols = mergedColumns;
        }

        /// <summary>
        /// Scala wiersze.
        /// </summary>
        /// <param name="rowIndex">Indeks komórki logicznej, od której następuje scalenie.</param>
        /// <param name="colIndex">Indeks kolumny logicznej w tym wierszu, od której następuje scalenie.</param>
        /// <param name="mergedRows">Liczba wierszy logicznych do scalenia.</param>
        public void MergeRows(int rowIndex, int colIndex, int mergedRows)
        {
            rowIndex += m_rowOffset;
            AutoResize(rowIndex + mergedRows - 1);
            m_renderTable.Cells[rowIndex, colIndex].SpanRows = mergedRows;
        }

        /// <summary>
        /// Obramowuje ze sobą komórki o tym samym stylu w jednej kolumnie.
        /// </summary>
        /// <param name="rowIndex">Indeks komórki logicznej, od której następuje scalenie.</param>
        /// <param name="colIndex">Indeks kolumny logicznej w tym wierszu, od której następuje scalenie.</param>
        /// <param name="mergedRows">Liczba wierszy logicznych do scalenia.</param>
        public void MergeRowsByStyle(int rowIndex, int colIndex, int mergedRows)
        {
            // A single row or fewer has no inner borders to remove.
            if (mergedRows <= 1)
            {
                return;
            }

            rowIndex += m_rowOffset;
            AutoResize(rowIndex + mergedRows - 1);
            int lastIndex = mergedRows - 1;
            // The first cell keeps its top border and the last keeps its bottom one, so the group
            // looks like one framed block. Inner cells lose both borders.
            for (int i = 0; i <= lastIndex; i++)
            {
                TableCell cell = m_renderTable.Cells[rowIndex + i, colIndex];
                Style style = cell.Style;
                Style style2 = null;
                // A cell that holds a render object has its own style, and it is changed as well
                // so its borders match the cell.
                if (cell.RenderObject != null)
                {
                    style2 = cell.RenderObject.Style;
                }

                if (i == 0)
                {
                    style.Borders.Bottom = LineDef.Empty;
                    if (style2 != null)
                    {
                        style2.Borders.Bottom = LineDef.Empty;
                    }
                }
                else if (i == lastIndex)
                {
                    style.Borders.Top = LineDef.Empty;
                    if (style2 != null)
                    {
                        style2.Borders.Top = LineDef.Empty;
                    }
                }
                else
                {
                    style.Borders.Top = LineDef.Empty;
                    style.Borders.Bottom = LineDef.Empty;
                    if (style2 != null)
                    {
                        style2.Borders.Top = LineDef.Empty;
                        style2.Borders.Bottom = LineDef.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Tabela renderowana.
        /// </summary>
        public RenderTable RenderTable
        {
            get { return m_renderTable; }
        }

        /// <summary>
        /// Offset indeksu wiersza.
        /// </summary>
        public int RowOffset
        {
            get { return m_rowOffset; }
        }

        /// <summary>
        /// Liczba wierszy tabeli.
        /// </summary>
        public int RowsCount
        {
            // Rows before the row offset are left out, so logical row 0 is table row RowOffset.
            get { return m_renderTable.Rows.Count - m_rowOffset; }
        }

        /// <summary>
        /// Ustawia style komórki.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza.</param>
        /// <param name="colIndex">Indeks kolumny.</param>
        /// <param name="style">Styl komórki.</param>
        public void SetCellStyle(int rowIndex, int colIndex, ICellStyle style)
        {
            rowIndex += m_rowOffset;
            // The table is grown before the range check, so with AutoAddRows on, an index past the
            // end is added instead of rejected.
            AutoResize(rowIndex);
            if (rowIndex < 0 || rowIndex >= m_renderTable.Rows.Count)
            {
                throw new ArgumentOutOfRangeException("rowIndex");
            }
            if (colIndex < 0 || colIndex >= m_columnsCount)
            {
                throw new ArgumentOutOfRangeException("colIndex");
            }

            (style as Document2CellStyle).AssignStyleTo(m_renderTable.Cells[rowIndex, colIndex].Style);
            RenderObject renderObject = m_renderTable.Cells[rowIndex, colIndex].RenderObject;
            // A render object in the cell has its own style, so it gets the style too, or it would
            // keep its old look.
            if (renderObject != null && renderObject.Style != null)
            {
                (style as Document2CellStyle).AssignStyleTo(renderObject.Style);
            }
        }

        /// <summary>
        /// Ustawia tekst komórki.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza.</param>
        /// <param name="colIndex">Indeks kolumny.</param>
        /// <param name="text">Tekst komórki.</param>
        public void SetCellText(int rowIndex, int colIndex, string text)
        {
            rowIndex += m_rowOffset;
            AutoResize(rowIndex);
            if (rowIndex < 0 || rowIndex >= m_renderTable.Rows.Count)
            {
                throw new ArgumentOutOfRangeException("rowIndex");
            }
            if (colIndex < 0 || colIndex >= m_columnsCount)
            {
                throw new ArgumentOutOfRangeException("colIndex");
            }

            m_renderTable.Cells[rowIndex, colIndex].Text = text;
        }

        /// <summary>
        /// Ustawia domyślną wysokość wierszy.
        /// </summary>
        /// <param name="height">Wysokość w jednostkach dokumentu.</param>
        public void SetDefaultRowHeight(double height)
        {
            m_defaultRowHeight = height;
        }

        /// <summary>
        /// Ustawia wysokość wiersza.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza.</param>
        /// <param name="height">Wysokość.</param>
        public void SetRowHeight(int rowIndex, double height)
        {
            rowIndex += m_rowOffset;
            AutoResize(rowIndex);
            if (rowIndex < 0 || rowIndex >= m_renderTable.Rows.Count)
            {
                throw new ArgumentOutOfRangeException("rowIndex");
            }
            // The height is scaled by the size factor; for example, 2.0 with a factor of 1.5 gives
            // 3.0.
            m_renderTable.Rows[rowIndex].Height = (double)(height * m_sizeFactor);
        }

        /// <summary>
        /// Ustawia, czy dana grupa wierszy może lub nie zostać rozdzielona na kolejną stronę dokumentu.
        /// </summary>
        /// <param name="rowIndex">Indeks komórki logicznej, od której zaczyna się grupa.</param>
        /// <param name="rowsCount">Liczba wierszy w grupie.</param>
        /// <param name="canSplit">Określa, czy grupa może zostać rozdzielona.</param>
        public void SetRowGroupCanSplit(int rowIndex, int rowsCount, bool canSplit)
        {
            rowIndex += m_rowOffset;
            // The table is grown to the group's last row before the group is looked up.
            AutoResize(rowIndex + rowsCount - 1);
            if (rowIndex < 0 || rowIndex >= m_renderTable.Rows.Count)
            {
                throw new ArgumentOutOfRangeException("rowIndex");
            }
            m_renderTable.RowGroups[rowIndex, rowsCount].CanSplit = canSplit;
        }

        /// <summary>
        /// Ustawia domyślny styl komórek wiersza.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza.</param>
        /// <param name="style">Styl wierszu.</param>
        public void SetRowStyle(int rowIndex, ICellStyle style)
        {
            rowIndex += m_rowOffset;
            AutoResize(rowIndex);
            if (rowIndex < 0 || rowIndex >= m_renderTable.Rows.Count)
            {
                throw new ArgumentOutOfRangeException("rowIndex");
            }
            (style as Document2CellStyle).AssignStyleTo(m_renderTable.Rows[rowIndex].Style);
        }

        /// <summary>
        /// Współczynnik skalowania wymiarów tabeli.
        /// </summary>
        public double SizeFactor
        {
            get { return m_sizeFactor; }
        }

        /// <summary>
        /// Domyślne zawijanie tekstu komórek.
        /// </summary>
        public bool WordWrapDefault
        {
            get { return m_renderTable.Style.WordWrap; }
        }

        #endregion ITableRenderer Members

        #region Reprezentacja wewnętrzna

        /// <summary>
        /// Automatycznie ustawia ilość wierszy, gdy odwoływanie się do wiersza
        /// poza zakresem i określone jest AutoAddRows.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza.</param>
        private void AutoResize(int rowIndex)
        {
            // When automatic growth is off, nothing is added, and an index past the end fails the
            // range check of the caller or the table.
            if (!m_autoAddRows)
            {
                return;
            }
            // Callers pass the index with the offset already added, so it is taken off again to
            // compare with RowsCount, which leaves the offset out.
            rowIndex -= m_rowOffset;
            if (rowIndex >= (this.RowsCount))
            {
                // The count passed is the number of rows missing up to that index, so rows up to
                // that index exist. AddRows appends after the rows already present.
                AddRows(1 + rowIndex - Math.Max(0, this.RowsCount));
            }
        }

        /// <summary>
        /// Określa, czy tabela może się rozciągać o dodane wiersze.
        /// </summary>
        private bool m_autoAddRows;

        /// <summary>
        /// Liczba kolumn w tej tabeli.
        /// </summary>
        private int m_columnsCount;

        /// <summary>
        /// Indeks bierzącej tabeli.
        /// </summary>
        private int m_currentTableIndex;

        /// <summary>
        /// Określa, czy istnieją dalsze tabele, gdy dana tabela nie zmieści się na stronie.
        /// </summary>
        private bool m_hasMoreTables;

        /// <summary>
        /// Tabela renderowana.
        /// </summary>
        private RenderTable m_renderTable;

        /// <summary>
        /// Offset indeksu wiersza.
        /// </summary>
        private int m_rowOffset;

        /// <summary>
        /// Współczynnik skalowania wymiarów tabeli.
        /// </summary>
        private double m_sizeFactor;
        private double m_defaultRowHeight;
        private Document2CellStyle m_defaultStyle;
        #endregion Reprezentacja wewnętrzna
    }
}
