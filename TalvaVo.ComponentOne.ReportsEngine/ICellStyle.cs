using System.Drawing;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Interfejs stylu komórek wykorzystywany do renderowania tabel określonych przez
    /// ITableRenderer.
    /// </summary>
    public interface ICellStyle
    {
        /// <summary>
        /// Kolor tła komórek.
        /// </summary>
        Color BackColor { get; set; }

        /// <summary>
        /// Czcionka.
        /// </summary>
        Font Font { get; set; }

        /// <summary>
        /// Wyrównanie tekstu.
        /// </summary>
        ContentAlignment TextAlignment { get; set; }

        /// <summary>
        /// Kąt tekstu w stopniach (liczby dodatnie oznaczają rotację przeciwną do ruchu wskazówek zegara).
        /// </summary>
        int TextAngle { get; set; }

        /// <summary>
        /// Kolor tekstu komórek.
        /// </summary>
        Color TextColor { get; set; }

        /// <summary>
        /// Zawijanie tekstu w komórkach.
        /// </summary>
        bool WordWrap { get; set; }
    }
}
