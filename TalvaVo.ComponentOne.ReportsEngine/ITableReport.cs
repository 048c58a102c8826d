using System.Drawing;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Interfejs klasy reprezentującej dokument tabelaryczny.
    /// </summary>
    public interface ITableReport
    {
        /// <summary>
        /// Kolor tła komórek ciała dokumentu.
        /// </summary>
        Color BodyBackColor { get; set; }

        /// <summary>
        /// Czcionka ciała dokumentu.
        /// </summary>
        Font BodyFont { get; set; }

        /// <summary>
        /// Wyrównanie tekstu komórek ciała dokumentu.
        /// </summary>
        ContentAlignment BodyTextAlignment { get; set; }

        /// <summary>
        /// Liczba kolumn generowanego raportu.
        /// </summary>
        int ColumnsCount { get; }

        /// <summary>
        /// Kolor tła komórek stopki.
        /// </summary>
        Color FooterBackColor { get; set; }

        /// <summary>
        /// Czcionka stopki.
        /// </summary>
        Font FooterFont { get; set; }

        /// <summary>
        /// Wyrównanie tekstu komórek stopki.
        /// </summary>
        ContentAlignment FooterTextAlignment { get; set; }

        /// <summary>
        /// Rozpoczyna generowanie raportu.
        /// </summary>
        void GenerateReport();

        /// <summary>
        /// Szerokości kolumn.
        /// </summary>
        double GetColumnWidth(int columnIndex);

        /// <summary>
        /// Kolor tła komórek nagłówka.
        /// </summary>
        Color HeaderBackColor { get; set; }

        /// <summary>
        /// Czcionka nagłówka.
        /// </summary>
        Font HeaderFont { get; set; }

        /// <summary>
        /// Wyrównanie tekstu komórek nagłówka.
        /// </summary>
        ContentAlignment HeaderTextAlignment { get; set; }

        /// <summary>
        /// Czcionka podtytułu dokumentu.
        /// </summary>
        Font ReportSubTitleFont { get; set; }

        /// <summary>
        /// Tekst podtytułu raportu.
        /// </summary>
        string ReportSubTitleText { get; set; }

        /// <summary>
        /// Wyrównanie podtytułu dokumentu.
        /// </summary>
        ContentAlignment ReportSubTitleTextAlignment { get; set; }

        /// <summary>
        /// Kolor tekstu podtytułu raportu.
        /// </summary>
        Color ReportSubTitleTextColor { get; set; }

        /// <summary>
        /// Czcionka tytułu dokumentu.
        /// </summary>
        Font ReportTitleFont { get; set; }

        /// <summary>
        /// Tekst tytułu raportu.
        /// </summary>
        string ReportTitleText { get; set; }

        /// <summary>
        /// Wyrównanie tytułu dokumentu.
        /// </summary>
        ContentAlignment ReportTitleTextAlignment { get; set; }

        /// <summary>
        /// Kolor tekstu tytułu raportu.
        /// </summary>
        Color ReportTitleTextColor { get; set; }

        /// <summary>
        /// Ustawia szerokości kolumn.
        /// </summary>
        void SetColumnWidths(double[] columnWidths);

        /// <summary>
        /// Współczynnik skalowania wymiarów tabeli.
        /// </summary>
        double SizeFactor { get; set; }

        /// <summary>
        /// Event rozpoczęcia renderowania ciała.
        /// </summary>
        TableRenderingEventHandler TableBodyRendering { get; set; }

        /// <summary>
        /// Event rozpoczęcia renderowania stopki.
        /// </summary>
        TableRenderingEventHandler TableFooterRendering { get; set; }

        /// <summary>
        /// Event rozpoczęcia renderowania nagłówka.
        /// </summary>
        TableRenderingEventHandler TableHeaderRendering { get; set; }
    }
}
