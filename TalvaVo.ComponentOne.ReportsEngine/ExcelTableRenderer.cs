/*
 * Writes one part of a table, such as a header, body or footer, into an XLSheet. Logical row and
 * column indices become sheet cells by adding RowOffset and ColumnOffset. A row only exists for
 * this part once AddRows or InsertRows has prepared it with the default style and, when set, the
 * default height; m_rowsCount counts them. The cell, row and merge setters first call AutoResize,
 * which grows the part only when AutoAddRows is true. They then call CheckCell, which throws for
 * indices outside the prepared rows or the table's columns.
 */
using System;
using System.Drawing;
using C1.C1Excel;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Klasa służy do renderowania tabeli do arkusza XLSheet. Indeksy wierszy są logiczne: wiersz 0
    /// to wiersz arkusza podany w konstruktorze (RowOffset), kolumna 0 to kolumna ColumnOffset.
    /// </summary>
    public class ExcelTableRenderer : ITableRenderer
    {
        /// <summary>
        /// Konstruktor nowej instancji.
        /// </summary>
        /// <param name="sheet">Arkusz docelowy.</param>
        /// <param name="currentTableIndex">Indeks bierzącej tabeli.</param>
        /// <param name="columnsCount">Liczba kolumn tabeli.</param>
        /// <param name="rowIndex">Wiersz arkusza, od którego zaczyna się ta część tabeli.</param>
        /// <param name="columnOffset">Kolumna arkusza, od której zaczyna się tabela.</param>
        /// <param name="font">Domyślna czcionka.</param>
        /// <param name="textAlignment">Domyślne wyrównanie tekstu.</param>
        /// <param name="wordWrap">Domyślne zawijanie tekstu.</param>
        /// <param name="backColor">Domyślny kolor tła.</param>
        /// <param name="horizontalLineStyle">Linie poziome (góra, dół) komórek.</param>
        /// <param name="verticalLineStyle">Linie pionowe (lewo, prawo) komórek.</param>
        /// <param name="sizeFactor">Współczynnik skalowania wymiarów (wysokości wierszy).</param>
        internal ExcelTableRenderer(XLSheet sheet, int currentTableIndex, int columnsCount, int rowIndex, int columnOffset,
            Font font, ContentAlignment textAlignment, bool wordWrap, Color backColor,
            XLLineStyleEnum horizontalLineStyle, XLLineStyleEnum verticalLineStyle, double sizeFactor)
        {
            m_sheet = sheet;
            m_currentTableIndex = currentTableIndex;
            m_columnsCount = columnsCount;
            m_rowOffset = rowIndex;
            m_columnOffset = columnOffset;
            m_font = font;
            m_wordWrap = wordWrap;
            m_backColor = backColor;
            m_horizontalLineStyle = horizontalLineStyle;
            m_verticalLineStyle = verticalLineStyle;
            m_sizeFactor = sizeFactor;
            // Starting at zero rows means every setter throws until rows are added or AutoAddRows
            // is switched on.
            m_rowsCount = 0;
            m_autoAddRows = false;
            m_hasMoreTables = false;
            // Built once and given to every row PrepareRow handles; CreateCellStyle makes further
            // styles with the same back color and lines.
            m_defaultStyle = new ExcelCellStyle(sheet.Book, font, textAlignment, wordWrap, backColor,
                horizontalLineStyle, verticalLineStyle);
        }

        #region ITableRenderer Members

        /// <summary>
        /// Dodaje wiersze na końcu tej części tabeli, z domyślnym stylem i wysokością.
        /// </summary>
        public void AddRows(int rowsCount)
        {
            // Zero and negative counts are both rejected.
            if (!(rowsCount > 0))
            {
                throw new ArgumentException("Liczba dodawanych wierszy musi być dodatnia!");
            }
            for (int i = 0; i < rowsCount; i++)
            {
                // Rows are appended at sheet row RowOffset + RowsCount, styled in place rather
                // than inserted: with offset 5 and 2 rows, AddRows(3) prepares sheet rows 7, 8 and
                // 9 and RowsCount becomes 5.
                PrepareRow(m_rowOffset + m_rowsCount);
                m_rowsCount++;
            }
        }

        public bool AutoAddRows
        {
            get { return m_autoAddRows; }
            set { m_autoAddRows = value; }
        }

        public Color BackColorDefault
        {
            get { return m_backColor; }
        }

        public int ColumnOffset
        {
            get { return m_columnOffset; }
        }

        public int ColumnsCount
        {
            get { return m_columnsCount; }
        }

        public ICellStyle CreateCellStyle(Font font, ContentAlignment textAlignment, bool wordWrap)
        {
            // Only font, alignment and wrapping can differ from the default style; back color and
            // line styles always come from this renderer.
            return new ExcelCellStyle(m_sheet.Book, font, textAlignment, wordWrap, m_backColor,
                m_horizontalLineStyle, m_verticalLineStyle);
        }

        public int CurrentTableIndex
        {
            get { return m_currentTableIndex; }
        }

        public Font FontDefault
        {
            get { return m_font; }
        }

        public bool HasMoreTables
        {
            get { return m_hasMoreTables; }
            set { m_hasMoreTables = value; }
        }

        /// <summary>
        /// Wstawia wiersze przed wierszem logicznym rowIndex; wiersze arkusza poniżej przesuwają się w dół.
        /// </summary>
        public void InsertRows(int rowIndex, int rowsCount)
        {
            if (!(rowsCount > 0))
            {
                throw new ArgumentException("Liczba dodawanych wierszy musi być dodatnia!");
            }
            // rowIndex equal to RowsCount is allowed and inserts after the last row.
            if (rowIndex < 0 || rowIndex > m_rowsCount)
            {
                throw new ArgumentOutOfRangeException("rowIndex");
            }
            for (int i = 0; i < rowsCount; i++)
            {
                // Each pass inserts at the same sheet row, so the new rows form one block before
                // the old row, and everything below shifts down while RowOffset stays. With offset
                // 5, InsertRows(1, 2) fills sheet rows 6 and 7, and the old logical row 1 becomes
                // row 3.
                m_sheet.Rows.Insert(m_rowOffset + rowIndex, new XLRow());
                PrepareRow(m_rowOffset + rowIndex);
                m_rowsCount++;
            }
        }

        public void MergeCells(int rowIndex, int colIndex, int mergedRows, int mergedColumns)
        {
            // The range's last row is passed so that AutoResize makes the whole span exist; the
            // index checks cover the top-left cell only.
            AutoResize(rowIndex + mergedRows - 1);
            CheckCell(rowIndex, colIndex);
            // The merge is registered with the top-left cell in sheet coordinates and the spans in
            // rows and columns.
            m_sheet.MergedCells.Add(m_rowOffset + rowIndex, m_columnOffset + colIndex, mergedRows, mergedColumns);
        }

        public void MergeColumns(int rowIndex, int colIndex, int mergedColumns)
        {
            MergeCells(rowIndex, colIndex, 1, mergedColumns);
        }

        public void MergeRows(int rowIndex, int colIndex, int mergedRows)
        {
            MergeCells(rowIndex, colIndex, mergedRows, 1);
        }

        public int RowOffset
        {
            get { return m_rowOffset; }
        }

        /// <summary>
        /// Liczba wierszy tej części tabeli (bez wierszy przed RowOffset).
        /// </summary>
        public int RowsCount
        {
            get { return m_rowsCount; }
        }

        public void SetCellStyle(int rowIndex, int colIndex, ICellStyle style)
        {
            AutoResize(rowIndex);
            CheckCell(rowIndex, colIndex);
            // The style must be an ExcelCellStyle, such as one from CreateCellStyle; any other
            // ICellStyle makes the cast give null and the member access throw.
            m_sheet[m_rowOffset + rowIndex, m_columnOffset + colIndex].Style = (style as ExcelCellStyle).ExcelStyle;
        }

        public void SetCellText(int rowIndex, int colIndex, string text)
        {
            AutoResize(rowIndex);
            CheckCell(rowIndex, colIndex);
            m_sheet[m_rowOffset + rowIndex, m_columnOffset + colIndex].Value = text;
        }

        public void SetDefaultRowHeight(double height)
        {
            // Only stored: rows prepared later by AddRows or InsertRows get this height, rows
            // already in the part keep theirs.
            m_defaultRowHeight = height;
        }

        public void SetRowHeight(int rowIndex, double height)
        {
            AutoResize(rowIndex);
            // Column 0 is passed only so that CheckCell validates the row index.
            CheckCell(rowIndex, 0);
            // Height is scaled then truncated to int: 15.5 with size factor 1.5 gives 23.25 and
            // sets 23.
            m_sheet.Rows[m_rowOffset + rowIndex].Height = (int)(height * m_sizeFactor);
        }

        public void SetRowStyle(int rowIndex, ICellStyle style)
        {
            AutoResize(rowIndex);
            CheckCell(rowIndex, 0);
            // The same style goes to every column of the table in this row, starting at
            // ColumnOffset.
            for (int i = 0; i < m_columnsCount; i++)
            {
                m_sheet[m_rowOffset + rowIndex, m_columnOffset + i].Style = (style as ExcelCellStyle).ExcelStyle;
            }
        }

        public double SizeFactor
        {
            get { return m_sizeFactor; }
        }

        public bool WordWrapDefault
        {
            get { return m_wordWrap; }
        }

        #endregion ITableRenderer Members

        #region Reprezentacja wewnętrzna

        /// <summary>
        /// Nadaje wierszowi arkusza domyślny styl komórek i wysokość.
        /// </summary>
        private void PrepareRow(int sheetRow)
        {
            for (int i = 0; i < m_columnsCount; i++)
            {
                m_sheet[sheetRow, m_columnOffset + i].Style = m_defaultStyle.ExcelStyle;
            }
            // A default height of zero, the value until SetDefaultRowHeight is called, leaves the
            // sheet row's height as it was.
            if (m_defaultRowHeight > 0)
            {
                m_sheet.Rows[sheetRow].Height = (int)(m_defaultRowHeight * m_sizeFactor);
            }
        }

        private void AutoResize(int rowIndex)
        {
            // Adds just enough rows to make rowIndex the last one: with 3 rows, index 5 adds 3
            // rows (3, 4 and 5). Indices already present or negative add nothing and go on to
            // CheckCell.
            if (m_autoAddRows && rowIndex >= m_rowsCount)
            {
                AddRows(rowIndex - m_rowsCount + 1);
            }
        }

        private void CheckCell(int rowIndex, int colIndex)
        {
            // Runs after AutoResize, so with AutoAddRows off any index at or beyond RowsCount
            // throws.
            if (rowIndex < 0 || rowIndex >= m_rowsCount)
            {
                throw new ArgumentOutOfRangeException("rowIndex");
            }
            if (colIndex < 0 || colIndex >= m_columnsCount)
            {
                throw new ArgumentOutOfRangeException("colIndex");
            }
        }

        private XLSheet m_sheet;
        private int m_currentTableIndex;
        private int m_columnsCount;
        private int m_rowOffset;
        private int m_columnOffset;
        private Font m_font;
        private bool m_wordWrap;
        private Color m_backColor;
        private XLLineStyleEnum m_horizontalLineStyle;
        private XLLineStyleEnum m_verticalLineStyle;
        private double m_sizeFactor;
        private int m_rowsCount;
        private bool m_autoAddRows;
        private bool m_hasMoreTables;
        private double m_defaultRowHeight;
        private ExcelCellStyle m_defaultStyle;

        #endregion Reprezentacja wewnętrzna
    }
}
