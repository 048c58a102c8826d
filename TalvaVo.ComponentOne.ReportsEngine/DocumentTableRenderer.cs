/*
 * Adapts a C1PrintDocument TableBand to the ITableRenderer contract, so report code can fill a
 * printed table by row and column index and create styles for it. Callers pass row indexes in the
 * overall report's row space. Each row-addressed method subtracts the row offset fixed at
 * construction to reach the band's own rows, and RowsCount adds it back. Before most cell and row
 * operations, AutoResize may append rows when AutoAddRows is on. AddRows and InsertRows give every
 * new row the band's styles and the default height once one is set. DocumentCellStyle wraps a
 * C1DocStyle and translates ContentAlignment into the library's separate vertical and horizontal
 * alignment.
 */
using System;
using System.Drawing;
using C1.C1PrintDocument;

namespace TalvaVo.ComponentOne.ReportsEngine {
    /// <summary>
    /// Only code in the same assembly can construct it; it holds one band plus the counters that
    /// place that band within the report.
    /// </summary>
    public class DocumentTableRenderer : ITableRenderer {
        #region Pola prywatne

        /// <summary>
        /// Starts false; when true, AutoResize grows the band so an index past the end no longer
        /// reaches the range checks.
        /// </summary>
        private bool m_autoAddRows;
        /// <summary>
        /// Read once from the band's table in the constructor; columns added to the table later are
        /// not seen by the colIndex checks.
        /// </summary>
        private int m_columnsCount;
        private int m_currentTableIndex;
        private bool m_hasMoreTables;
        /// <summary>
        /// Number of report rows lying before this band, subtracted from every caller row index;
        /// e.g. with offset 5 the caller's row 7 is band row 2.
        /// </summary>
        private int m_rowOffset;
        /// <summary>
        /// Applied only by SetRowHeight; the default row height is stored and applied unscaled.
        /// </summary>
        private double m_sizeFactor;
        private TableBand m_tableBand;

        /// <summary>
        /// Zero until SetDefaultRowHeight is called, and AddRows and InsertRows apply it only when
        /// positive, so by default new rows keep the band's own height.
        /// </summary>
        private double m_defaultRowHeight;

        #endregion

        #region Konstruktory

        /// <summary>
        /// AutoAddRows and HasMoreTables both start false, while currentTableIndex and rowOffset
        /// stay fixed for the renderer's lifetime.
        /// </summary>
        internal DocumentTableRenderer(TableBand tableBand, double sizeFactor, int currentTableIndex, int rowOffset) {
            m_tableBand = tableBand;
            m_columnsCount = m_tableBand.Table.Columns.Count;
            m_sizeFactor = sizeFactor;
            m_autoAddRows = false;
            m_currentTableIndex = currentTableIndex;
            m_hasMoreTables = false;
            m_rowOffset = rowOffset;
        }

        #endregion

        #region Metody publiczne

        /// <summary>
        /// Appends at the end of the band and then prepares only the new rows, giving each the
        /// band's row and cell styles and marking it as not splittable.
        /// </summary>
        public void AddRows(int rowsCount) {
            // Zero or negative counts throw ArgumentException before the band is touched.
            if(rowsCount <= 0)
                throw new System.ArgumentException("Liczba dodawanych wierszy musi być dodatnia!");

            // Taken before AddSome so that startIndex + rowIndex addresses exactly the rows just
            // added; e.g. 4 existing rows and rowsCount 2 prepare band rows 4 and 5.
            int startIndex = m_tableBand.Rows.Count;
            m_tableBand.Rows.AddSome(rowsCount);
            for(int rowIndex = 0; rowIndex < rowsCount; rowIndex++) {
                TableRow row = m_tableBand.Rows[startIndex + rowIndex];
                row.CanSplit = false;
                row.Style = m_tableBand.Style;
                row.StyleTableCell = m_tableBand.StyleTableCell;
                if(m_defaultRowHeight > 0)
                    row.Height = m_defaultRowHeight;
            }
        }

        /// <summary>
        /// The style starts with the band's cell background color. Only the horizontal border is
        /// copied, from the band's cell style when set, otherwise from the band style.
        /// </summary>
        public ICellStyle CreateCellStyle(Font font, ContentAlignment textAlignment, bool wordWrap) {
            DocumentCellStyle cellStyle = new DocumentCellStyle(m_tableBand.Document, font, textAlignment, wordWrap, m_tableBand.StyleTableCell.BackColor);

            if(m_tableBand.StyleTableCell.BorderTableHorz != null)
                cellStyle.DocStyle.BorderTableHorz = m_tableBand.StyleTableCell.BorderTableHorz;
            else
                cellStyle.DocStyle.BorderTableHorz = m_tableBand.Style.BorderTableHorz;
            
            return cellStyle;
        }

        /// <summary>
        /// Unlike AddRows, rowIndex is in report coordinates and is shifted by the row offset. No
        /// AutoResize or range check runs here.
        /// </summary>
        public void InsertRows(int rowIndex, int rowsCount) {
            if(rowsCount <= 0)
                throw new System.ArgumentException("Liczba dodawanych wierszy musi być dodatnia!");

            int realIndex = rowIndex - m_rowOffset;
            // Each Insert at the same realIndex pushes the previously inserted row down, so the
            // rowsCount new rows end up contiguous from realIndex, each prepared like rows from
            // AddRows.
            for(int i = 0; i < rowsCount; i++) {
                m_tableBand.Rows.Insert(realIndex);
                TableRow row = m_tableBand.Rows[realIndex];
                row.CanSplit = false;
                row.Style = m_tableBand.Style;
                row.StyleTableCell = m_tableBand.StyleTableCell;
                if(m_defaultRowHeight > 0)
                    row.Height = m_defaultRowHeight;
            }
        }

        /// <summary>
        /// Only the top-left row is auto-added here, not the other rows covered by mergedRows, and
        /// no range check runs before Cell is called.
        /// </summary>
        public void MergeCells(int rowIndex, int colIndex, int mergedRows, int mergedColumns) {
            rowIndex -= m_rowOffset;
            AutoResize(rowIndex);

            TableCell cell = m_tableBand.Cell(rowIndex, colIndex);
            cell.SpanRows = mergedRows;
            cell.SpanColumns = mergedColumns;

        }

        public void MergeColumns(int rowIndex, int colIndex, int mergedColumns) {
            rowIndex -= m_rowOffset;
            AutoResize(rowIndex);

            m_tableBand.Cell(rowIndex, colIndex).SpanColumns = mergedColumns;
        }

        public void MergeRows(int rowIndex, int colIndex, int mergedRows) {
            rowIndex -= m_rowOffset;
            // AutoResize targets rowIndex + mergedRows, one past the last merged band row; e.g.
            // rowIndex 2 and mergedRows 3 ensure rows up to 5 exist when AutoAddRows is on.
            AutoResize(rowIndex + mergedRows);

            m_tableBand.Cell(rowIndex, colIndex).SpanRows = mergedRows;
        }

        public void SetCellStyle(int rowIndex, int colIndex, ICellStyle style) {
            rowIndex -= m_rowOffset;
            // AutoResize runs before the bounds checks, so with AutoAddRows on, an index past the
            // end grows the band instead of throwing; negative indexes still throw.
            AutoResize(rowIndex);

            if(rowIndex < 0 || rowIndex >= m_tableBand.Rows.Count)
                throw new System.ArgumentOutOfRangeException("rowIndex");
            if(colIndex < 0 || colIndex >= m_columnsCount)
                throw new System.ArgumentOutOfRangeException("colIndex");

            // The cell receives the C1DocStyle wrapped by the DocumentCellStyle. Its Borders are
            // set AllEmpty only after the assignment, acting on the style the cell now holds.
            m_tableBand.Cell(rowIndex, colIndex).StyleTableCell = (style as DocumentCellStyle).DocStyle;
            m_tableBand.Cell(rowIndex, colIndex).StyleTableCell.Borders.AllEmpty = true;
        }

        public void SetCellText(int rowIndex, int colIndex, string text) {
            rowIndex -= m_rowOffset;
            // Same sequence of offset, AutoResize and bounds checks as SetCellStyle; only the text
            // is written.
            AutoResize(rowIndex);

            if(rowIndex < 0 || rowIndex >= m_tableBand.Rows.Count)
                throw new System.ArgumentOutOfRangeException("rowIndex");
            if(colIndex < 0 || colIndex >= m_columnsCount)
                throw new System.ArgumentOutOfRangeException("colIndex");

            m_tableBand.Cell(rowIndex, colIndex).RenderText.Text = text;
        }

        /// <summary>
        /// Stored as is and applied only to rows added or inserted afterwards; existing rows keep
        /// their heights, and the value is not multiplied by SizeFactor.
        /// </summary>
        public void SetDefaultRowHeight(double height) {
            m_defaultRowHeight = height;
        }

        public void SetRowHeight(int rowIndex, double height) {
            rowIndex -= m_rowOffset;
            AutoResize(rowIndex);

            if(rowIndex < 0 || rowIndex >= m_tableBand.Rows.Count)
                throw new System.ArgumentOutOfRangeException("rowIndex");

            // Explicit heights are scaled; e.g. height 20 with SizeFactor 1.5 gives 30.
            m_tableBand.Rows[rowIndex].Height = height * m_sizeFactor;
        }

        public void SetRowStyle(int rowIndex, ICellStyle style) {
            rowIndex -= m_rowOffset;
            AutoResize(rowIndex);

            if(rowIndex < 0 || rowIndex >= m_tableBand.Rows.Count)
                throw new System.ArgumentOutOfRangeException("rowIndex");

            // Unlike SetCellStyle, the borders of the assigned style are left unchanged.
            m_tableBand.Rows[rowIndex].StyleTableCell = (style as DocumentCellStyle).DocStyle;
        }

        #endregion

        #region Metody prywatne

        /// <summary>
        /// Adds just enough rows for rowIndex to become the last row; e.g. 3 rows and rowIndex 5
        /// add 3 rows. Does nothing when AutoAddRows is off or the row already exists.
        /// </summary>
        private void AutoResize(int rowIndex) {
            if(m_autoAddRows && rowIndex >= m_tableBand.Rows.Count)
                AddRows(rowIndex - m_tableBand.Rows.Count + 1);
        }

        #endregion

        #region Właściwości publiczne

        public bool AutoAddRows {
            get { return m_autoAddRows; }
            set { m_autoAddRows = value; }
        }

        /// <summary>
        /// Read from the band's cell style on each call, so it follows later changes to the band.
        /// </summary>
        public Color BackColorDefault {
            get { return m_tableBand.StyleTableCell.BackColor; }
        }

        /// <summary>
        /// Always zero: this renderer never shifts columns.
        /// </summary>
        public int ColumnOffset {
            get { return 0; }
        }

        public int ColumnsCount {
            get { return m_columnsCount; }
        }

        public int CurrentTableIndex {
            get { return m_currentTableIndex; }
        }

        public Font FontDefault {
            get { return m_tableBand.StyleTableCell.Font; }
        }

        /// <summary>
        /// The renderer never reads this flag itself; it only stores what the caller sets.
        /// </summary>
        public bool HasMoreTables {
            get { return m_hasMoreTables; }
            set { m_hasMoreTables = value; }
        }

        public double SizeFactor {
            get { return m_sizeFactor; }
        }

        public int RowOffset {
            get { return m_rowOffset; }
        }

        /// <summary>
        /// Counts in report coordinates; e.g. offset 5 plus 3 band rows gives 8, the first caller
        /// index not yet in the band.
        /// </summary>
        public int RowsCount {
            get { return m_tableBand.Rows.Count + m_rowOffset; }
        }

        public bool WordWrapDefault {
            get { return m_tableBand.StyleTableCell.WordWrap; }
        }

        #endregion

    }

    #region Klasa DocumentCellStyle

    /// <summary>
    /// Wraps one C1DocStyle created for the given document, and its properties read and write that
    /// style directly.
    /// </summary>
    public class DocumentCellStyle : ICellStyle {
        #region Pola prywatne

        private C1DocStyle m_style;

        #endregion

        #region Konstruktory

        /// <summary>
        /// A null backColorDefault leaves the new style's background at whatever C1DocStyle starts
        /// with.
        /// </summary>
        internal DocumentCellStyle(C1PrintDocument printDoc, Font font, ContentAlignment textAlignment, bool wordWrap, Color? backColorDefault) {
            m_style = new C1DocStyle(printDoc);
            m_style.Font = font;
            SetTextAlignment(textAlignment);
            m_style.WordWrap = wordWrap;
            if(backColorDefault.HasValue)
                m_style.BackColor = backColorDefault.Value;
        }

        #endregion

        #region Metody prywatne

        /// <summary>
        /// Splits the nine ContentAlignment values into a vertical part from the first word and a
        /// horizontal part from the second; e.g. BottomRight gives Bottom and Right. Any other
        /// value leaves both alignments unchanged.
        /// </summary>
        private void SetTextAlignment(ContentAlignment alignment) {
            if(alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.TopRight)
                m_style.TextAlignVert = AlignVertEnum.Top;
            else if(alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.MiddleRight)
                m_style.TextAlignVert = AlignVertEnum.Center;
            else if(alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.BottomRight)
                m_style.TextAlignVert = AlignVertEnum.Bottom;

            if(alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.BottomLeft)
                m_style.TextAlignHorz = AlignHorzEnum.Left;
            else if(alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.BottomCenter)
                m_style.TextAlignHorz = AlignHorzEnum.Center;
            else if(alignment == ContentAlignment.TopRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.BottomRight)
                m_style.TextAlignHorz = AlignHorzEnum.Right;
        }

        #endregion

        #region Właściwości publiczne

        public Color BackColor {
            get { return m_style.BackColor; }
            set { m_style.BackColor = value; }
        }

        public Font Font {
            get { return m_style.Font; }
            set { m_style.Font = value; }
        }

        /// <summary>
        /// Rebuilds the ContentAlignment from the two library alignments. Any combination not
        /// covered, such as a horizontal value other than Left, Center or Right, falls back to
        /// MiddleCenter.
        /// </summary>
        public ContentAlignment TextAlignment {
            get {
                if(m_style.TextAlignVert == AlignVertEnum.Top) {
                    if(m_style.TextAlignHorz == AlignHorzEnum.Left)
                        return ContentAlignment.TopLeft;
                    else if(m_style.TextAlignHorz == AlignHorzEnum.Right)
                        return ContentAlignment.TopRight;
                    else if(m_style.TextAlignHorz == AlignHorzEnum.Center)
                        return ContentAlignment.TopCenter;
                } else if(m_style.TextAlignVert == AlignVertEnum.Bottom) {
                    if(m_style.TextAlignHorz == AlignHorzEnum.Left)
                        return ContentAlignment.BottomLeft;
                    else if(m_style.TextAlignHorz == AlignHorzEnum.Right)
                        return ContentAlignment.BottomRight;
                    else if(m_style.TextAlignHorz == AlignHorzEnum.Center)
                        return ContentAlignment.BottomCenter;
                } else if(m_style.TextAlignVert == AlignVertEnum.Center) {
                    if(m_style.TextAlignHorz == AlignHorzEnum.Left)
                        return ContentAlignment.MiddleLeft;
                    else if(m_style.TextAlignHorz == AlignHorzEnum.Right)
                        return ContentAlignment.MiddleRight;
                    else if(m_style.TextAlignHorz == AlignHorzEnum.Center)
                        return ContentAlignment.MiddleCenter;
                }
                return ContentAlignment.MiddleCenter;
            }
            set { SetTextAlignment(value); }
        }

        public int TextAngle {
            // The double angle is truncated to int; e.g. 45.7 reads back as 45.
            get { return (int)m_style.TextAngle; }
            set { m_style.TextAngle = (double)value; }
        }

        public Color TextColor {
            get { return m_style.TextColor; }
            set { m_style.TextColor = value; }
        }

        public bool WordWrap {
            get { return m_style.WordWrap; }
            set { m_style.WordWrap = value; }
        }

        /// <summary>
        /// Exposed so DocumentTableRenderer can assign the underlying style to cells and rows.
        /// </summary>
        public C1DocStyle DocStyle {
            get { return m_style; }
        }

        #endregion
    }

    #endregion
}
