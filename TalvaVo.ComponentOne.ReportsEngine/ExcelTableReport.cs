/*
 * Renders a tabular report onto a C1Excel sheet, placing everything at a configurable row and
 * column offset. RenderBegins checks that a sheet was assigned, removes existing merged regions
 * and sets column widths. RenderTitles writes the title and subtitle rows. The header, body and
 * footer steps each create an ExcelTableRenderer at the current row, let event handlers fill it,
 * and return the row offset that follows. The offsets and the sheet are the state shared by all
 * these steps.
 */
using System;
using C1.C1Excel;
using System.Drawing;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Klasa służy do generowania raportów w formacie znanym z programu
    /// Microsoft Excel.
    /// </summary>
    public class ExcelTableReport : BaseTableReport
    {
        /// <summary>
        /// Konstruktor nowej instancji.
        /// </summary>
        public ExcelTableReport()
        {
            m_columnOffset = 0;
            m_rowOffset = 0;
            m_sheet = null;
            // Column widths in RenderBegins are the report's column widths multiplied by this
            // factor.
            this.SizeFactor = 61.0;
        }

        /// <summary>
        /// Offset indeksu kolumny.
        /// </summary>
        public int ColumnOffset
        {
            get { return m_columnOffset; }
            set
            {
                // Negative offsets are rejected because they would address cells before the
                // sheet's first row or column.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("ColumnOffset");
                }
                m_columnOffset = value;
            }
        }

        /// <summary>
        /// Offset indeksu wiersza.
        /// </summary>
        public int RowOffset
        {
            get { return m_rowOffset; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("RowOffset");
                }
                m_rowOffset = value;
            }
        }

        /// <summary>
        /// Arkusz docelowy.
        /// </summary>
        public XLSheet Sheet
        {
            get { return m_sheet; }
            set { m_sheet = value; }
        }

        /// <summary>
        /// Wykonywane w momencie rozpoczęcia renderowania raportu.
        /// </summary>
        protected override void RenderBegins()
        {
            // Rendering cannot begin until Sheet is assigned, and every later step writes to it.
            if (m_sheet == null)
            {
                throw new InvalidOperationException("Nie można renderować raportu bez arkusza!");
            }
            // Merged regions already on the sheet are removed, so only the merges added by this
            // render remain.
            if (m_sheet.MergedCells.Count > 0)
            {
                m_sheet.MergedCells.Clear();
            }

            int columnsCount = ColumnsCount;
            // For example, with ColumnOffset 2 and three report columns, the sheet is extended to
            // at least five columns, and sheet columns 2 to 4 receive widths.
            for (int i = 0; i < columnsCount; i++)
            {
                // The sheet gets more columns until it reaches the report's columns past the offset.
                while (m_columnOffset + i >= m_sheet.Columns.Count)
                {
                    m_sheet.Columns.Add();
                }
                // The product is truncated to an int. For example, a width of 2.5 gives 2.5 * 61 =
                // 152.5, which becomes 152.
                m_sheet.Columns[m_columnOffset + i].Width = (int)(GetColumnWidth(i) * SizeFactor);
            }
        }

        /// <summary>
        /// Wykonywane w momencie renderowania tytułów.
        /// </summary>
        /// <returns>Liczba wierszy wyrenderowana.</returns>
        protected override int RenderTitles()
        {
            // The count starts at 0, so when both the title and the subtitle are empty, no rows
            // are written and header rendering starts at offset 0.
            int rowsRenderedCount = 0;
            ExcelCellStyle excelStyle;
            XLCell xlCell;

            // Renderowanie podstawowego tytułu.
            if (this.ReportTitleText.Length > 0)
            {
                m_sheet.Rows.Add();
                excelStyle = new ExcelCellStyle(m_sheet.Book, this.ReportTitleFont,
                    this.ReportTitleTextAlignment, false, null, 0, 0);
                excelStyle.TextColor = this.ReportTitleTextColor;

                // The title cell is merged into one row spanning every report column, starting at
                // the column offset. For example, with RowOffset 3, ColumnOffset 1 and 4 columns,
                // cells (3,1) to (3,4) are merged.
                m_sheet.MergedCells.Add(m_rowOffset + rowsRenderedCount, m_columnOffset, 1, ColumnsCount);
                xlCell = m_sheet[m_rowOffset + rowsRenderedCount, m_columnOffset]; 
                xlCell.Style = excelStyle.ExcelStyle;
                xlCell.Value = this.ReportTitleText;

                rowsRenderedCount++;
            }

            // Renderowanie podtytułu.
            if (this.ReportSubTitleText.Length > 0)
            {
                m_sheet.Rows.Add();
                excelStyle = new ExcelCellStyle(m_sheet.Book, this.ReportSubTitleFont,
                    this.ReportSubTitleTextAlignment, false, null, 0, 0);
                excelStyle.TextColor = this.ReportSubTitleTextColor;

                // The subtitle row sits directly below the title when a title was rendered, and
                // takes the title's row when it was not.
                m_sheet.MergedCells.Add(m_rowOffset + rowsRenderedCount, m_columnOffset, 1, ColumnsCount);
                xlCell = m_sheet[m_rowOffset + rowsRenderedCount, m_columnOffset]; 
                xlCell.Style = excelStyle.ExcelStyle;
                xlCell.Value = this.ReportSubTitleText;

                rowsRenderedCount++;
            }

            return rowsRenderedCount;
        }

        protected override int RenderHeader(int startOffset)
        {
            // startOffset is relative to RowOffset and counts the rows rendered so far. The
            // renderer receives the absolute sheet row.
            int rowIndex = m_rowOffset + startOffset;
            ExcelTableRenderer renderer = new ExcelTableRenderer(m_sheet,
                0, this.ColumnsCount, rowIndex, m_columnOffset, this.HeaderFont,
                ContentAlignment.MiddleCenter, true, this.HeaderBackColor,
                XLLineStyleEnum.Medium, XLLineStyleEnum.Thin,
                this.SizeFactor);

            // Wywołanie eventu.
            this.OnTableHeaderRendering(new TableRenderingEventArgs(renderer));

            // The returned value is the relative offset of the first row after the header, and it
            // becomes the body's startOffset.
            return startOffset + renderer.RowsCount;
        }

        protected override int RenderBody(int startOffset)
        {
            int rowIndex = m_rowOffset + startOffset;
            ExcelTableRenderer renderer = new ExcelTableRenderer(m_sheet,
                0, this.ColumnsCount, rowIndex, m_columnOffset, this.BodyFont,
                this.BodyTextAlignment, false, this.BodyBackColor,
                XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                this.SizeFactor);

            // Wywołanie eventu.
            this.OnTableBodyRendering(new TableRenderingEventArgs(renderer));

            // Body rows follow the header in the same way, and the result is passed on to the
            // footer.
            return startOffset + renderer.RowsCount;
        }

        /// <summary>
        /// Dodaje wiersze stopki do arkusza.
        /// </summary>
        /// <returns>Offset wiersza następującego po stopce.</returns>
        protected override int RenderFooter(int startOffset)
        {
            int rowIndex = m_rowOffset + startOffset;
            ExcelTableRenderer renderer = new ExcelTableRenderer(m_sheet, 
                0, this.ColumnsCount, rowIndex, m_columnOffset, this.FooterFont,
                ContentAlignment.MiddleRight, false, this.FooterBackColor,
                XLLineStyleEnum.Medium, XLLineStyleEnum.Thin,
                SizeFactor);
            renderer.CreateCellStyle(this.FooterFont, ContentAlignment.MiddleCenter, true);

            // Wywołanie eventu.
            this.OnTableFooterRendering(new TableRenderingEventArgs(renderer));
            
            // The returned offset points just past the last footer row, which marks where the
            // report ends relative to RowOffset.
            return startOffset + renderer.RowsCount;
        }

        /// <summary>
        /// Wykonywane w momencie zakończenia generowania raportu.
        /// </summary>
        protected override void RenderEnds()
        {
        }

        /// <summary>
        /// Offset indeksu kolumny.
        /// </summary>
        private int m_columnOffset;
        
        /// <summary>
        /// Offset indeksu wiersza.
        /// </summary>
        private int m_rowOffset;

        /// <summary>
        /// Arkusz, na którym odbywa się renderowanie raportu.
        /// </summary>
        private XLSheet m_sheet;
    }
}
