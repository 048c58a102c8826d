using System;
using System.Drawing;
using C1.C1Preview;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Klasa służy do generowania raportów do dokumentu C1PrintDocument (C1Preview).
    /// </summary>
    public class Document2TableReport : BaseTableReport
    {
        /// <summary>
        /// Konstruktor nowej instancji.
        /// </summary>
        public Document2TableReport()
        {
            m_document = null;
            m_renderTable = null;
        }

        /// <summary>
        /// Dokument docelowy.
        /// </summary>
        public C1PrintDocument Document
        {
            get { return m_document; }
            set { m_document = value; }
        }

        /// <summary>
        /// Wykonywane w momencie rozpoczęcia renderowania raportu: tworzy tabelę o szerokościach kolumn
        /// przemnożonych przez SizeFactor, w jednostkach dokumentu.
        /// </summary>
        protected override void RenderBegins()
        {
            if (m_document == null)
            {
                throw new InvalidOperationException("Nie można renderować raportu bez dokumentu!");
            }
            m_renderTable = new RenderTable(m_document);
            m_renderTable.Style.Font = this.BodyFont;
            m_renderTable.CellStyle.BackColor = this.BodyBackColor;
            for (int i = 0; i < ColumnsCount; i++)
            {
                m_renderTable.Cols[i].Width = new Unit(GetColumnWidth(i) * SizeFactor, m_document.DefaultUnit);
            }
        }

        /// <summary>
        /// Tytuł i podtytuł trafiają do dokumentu jako osobne teksty, nie jako wiersze tabeli.
        /// </summary>
        /// <returns>Liczba wierszy tabeli wyrenderowana (zawsze 0).</returns>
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
            return 0;
        }

        protected override int RenderHeader(int startOffset)
        {
            Document2TableRenderer renderer = new Document2TableRenderer(m_renderTable, SizeFactor, 0, startOffset,
                new Document2CellStyle(this.HeaderFont, this.HeaderTextAlignment, true, this.HeaderBackColor, null));

            // Wywołanie eventu.
            this.OnTableHeaderRendering(new TableRenderingEventArgs(renderer));

            return startOffset + renderer.RowsCount;
        }

        protected override int RenderBody(int startOffset)
        {
            Document2TableRenderer renderer = new Document2TableRenderer(m_renderTable, SizeFactor, 0, startOffset,
                new Document2CellStyle(this.BodyFont, this.BodyTextAlignment, false, this.BodyBackColor, null));

            // Wywołanie eventu.
            this.OnTableBodyRendering(new TableRenderingEventArgs(renderer));

            return startOffset + renderer.RowsCount;
        }

        protected override int RenderFooter(int startOffset)
        {
            Document2TableRenderer renderer = new Document2TableRenderer(m_renderTable, SizeFactor, 0, startOffset,
                new Document2CellStyle(this.FooterFont, this.FooterTextAlignment, false, this.FooterBackColor, null));

            // Wywołanie eventu.
            this.OnTableFooterRendering(new TableRenderingEventArgs(renderer));

            return startOffset + renderer.RowsCount;
        }

        /// <summary>
        /// Wykonywane w momencie zakończenia generowania raportu: tabela trafia do dokumentu za tytułami.
        /// </summary>
        protected override void RenderEnds()
        {
            m_document.Body.Children.Add(m_renderTable);
            m_renderTable = null;
        }

        private void AddText(string text, Font font, ContentAlignment alignment, Color color)
        {
            RenderText renderText = new RenderText(text);
            new Document2CellStyle(font, alignment, true, Color.Empty, null).AssignStyleTo(renderText.Style);
            renderText.Style.TextColor = color;
            m_document.Body.Children.Add(renderText);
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
