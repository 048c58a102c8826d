using System;
using System.Drawing;
using C1.C1PrintDocument;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Klasa służy do generowania raportów do dokumentu C1PrintDocument (starszy silnik): tytuły jako
    /// bloki tekstu, a nagłówek, ciało i stopka jako pasma jednej tabeli.
    /// </summary>
    public class DocumentTableReport : BaseTableReport
    {
        /// <summary>
        /// Konstruktor nowej instancji.
        /// </summary>
        public DocumentTableReport()
        {
            m_document = null;
            m_renderTable = null;
        }

        /// <summary>
        /// Dokument docelowy; musi być rozpoczęty (StartDoc) przed GenerateReport.
        /// </summary>
        public C1PrintDocument Document
        {
            get { return m_document; }
            set { m_document = value; }
        }

        protected override void RenderBegins()
        {
            if (m_document == null)
            {
                throw new InvalidOperationException("Nie można renderować raportu bez dokumentu!");
            }
            m_renderTable = new RenderTable(m_document);
            for (int i = 0; i < ColumnsCount; i++)
            {
                TableColumn column = new TableColumn();
                column.Width = GetColumnWidth(i) * SizeFactor;
                m_renderTable.Columns.Add(column);
            }
        }

        protected override int RenderTitles()
        {
            if (this.ReportTitleText.Length > 0)
            {
                AddText(this.ReportTitleText, this.ReportTitleFont, this.ReportTitleTextAlignment, this.ReportTitleTextColor);
            }
            if (this.ReportSubTitleText.Length > 0)
            {
                AddText(this.ReportSubTitleText, this.ReportSubTitleFont, this.ReportSubTitleTextAlignment, this.ReportSubTitleTextColor);
            }
            // The titles are text blocks, not rows of the table.
            return 0;
        }

        /// <summary>
        /// Each band counts its rows from 0, so its renderer gets a row offset of 0.
        /// </summary>
        protected override int RenderHeader(int startOffset)
        {
            DocumentTableRenderer renderer = NewRenderer(m_renderTable.Header, this.HeaderFont, this.HeaderTextAlignment, true, this.HeaderBackColor);

            // Wywołanie eventu.
            this.OnTableHeaderRendering(new TableRenderingEventArgs(renderer));

            return startOffset + renderer.RowsCount;
        }

        protected override int RenderBody(int startOffset)
        {
            DocumentTableRenderer renderer = NewRenderer(m_renderTable.Body, this.BodyFont, this.BodyTextAlignment, false, this.BodyBackColor);

            // Wywołanie eventu.
            this.OnTableBodyRendering(new TableRenderingEventArgs(renderer));

            return startOffset + renderer.RowsCount;
        }

        protected override int RenderFooter(int startOffset)
        {
            DocumentTableRenderer renderer = NewRenderer(m_renderTable.Footer, this.FooterFont, this.FooterTextAlignment, false, this.FooterBackColor);

            // Wywołanie eventu.
            this.OnTableFooterRendering(new TableRenderingEventArgs(renderer));

            return startOffset + renderer.RowsCount;
        }

        /// <summary>
        /// Tabela trafia do dokumentu za tytułami.
        /// </summary>
        protected override void RenderEnds()
        {
            m_document.RenderBlock(m_renderTable);
            m_renderTable = null;
        }

        private DocumentTableRenderer NewRenderer(TableBand band, Font font, ContentAlignment alignment, bool wordWrap, Color backColor)
        {
            band.StyleTableCell = new DocumentCellStyle(m_document, font, alignment, wordWrap, backColor).DocStyle;
            band.Style.Font = font;
            band.Style.BorderTableHorz = new LineDef(0.2, Color.Black);
            return new DocumentTableRenderer(band, SizeFactor, 0, 0);
        }

        private void AddText(string text, Font font, ContentAlignment alignment, Color color)
        {
            RenderText renderText = new RenderText(m_document);
            renderText.Text = text;
            renderText.Style = new DocumentCellStyle(m_document, font, alignment, true, null).DocStyle;
            renderText.Style.TextColor = color;
            m_document.RenderBlock(renderText);
        }

        /// <summary>
        /// Dokument, do którego renderowany jest raport.
        /// </summary>
        private C1PrintDocument m_document;

        /// <summary>
        /// Tabela bieżącego raportu.
        /// </summary>
        private RenderTable m_renderTable;
    }
}
