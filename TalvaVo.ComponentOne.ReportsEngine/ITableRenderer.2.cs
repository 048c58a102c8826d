using C1.C1Excel;
using System.Drawing;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Interfejs obiektu wykorzystywanego do renderowania raportów w tabeli zdefiniowanej dość ogólnie.
    /// </summary>
    public interface ITableRenderer
    {
        /// <summary>
        /// Dodaje wiersze do tabeli.
        /// </summary>
        /// <param name="rowsCount">Dodawanych wierszy.</param>
        void AddRows(int rowsCount);

        /// <summary>
        /// Domyślny kolor tła komórek.
        /// </summary>
        Color BackColorDefault { get; }

        /// <summary>
        /// Offset indeksu kolumny.
        /// </summary>
        int ColumnOffset { get; }

        /// <summary>
        /// Liczba kolumn zdefiniowanych w tabeli.
        /// </summary>
        int ColumnsCount { get; }

        /// <summary>
        /// Tworzy nową instancję ICellStyle.
        /// </summary>
        /// <param name="font">Czcionka.</param>
        /// <param name="textAlignment">Wyrównanie tekstu.</param>
        /// <param name="wordWrap">Zawijanie tekstu.</param>
        /// <returns>Style komórek.</returns>
        ICellStyle CreateCellStyle(Font font, ContentAlignment textAlignment, bool wordWrap);

        /// <summary>
        /// Domyślna czcionka komórek.
        /// </summary>
        Font FontDefault { get; }

        /// <summary>
        /// Wstawia wiersze do tabeli na wskazanej pozycji.
        /// </summary>
        /// <param name="rowIndex">Pozycja od której wstawiane są wiersze.</param>
        /// <param name="rowsCount">Liczba wierszy logicznych jakie są wstawiane.</param>
        void InsertRows(int rowIndex, int rowsCount);

        /// <summary>
        /// Scala komórki.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza logicznego.</param>
        /// <param name="colIndex">Indeks kolumny logicznej.</param>
        /// <param name="mergedRows">Liczba wierszy logicznych do scalenia.</param>
        /// <param name="mergedColumns">Liczba kolumn logicznych do scalenia.</param>
        void MergeCells(int rowIndex, int colIndex, int mergedRows, int mergedColumns);

        /// <summary>
        /// Scala kolumny.
        /// </summary>
        /// <param name="rowIndex">Indeks komórki logicznej, od której następuje scalenie.</param>
        /// <param name="colIndex">Indeks kolumny logicznej w tym wierszu, od której następuje scalenie.</param>
        /// <param name="mergedColumns">Liczba kolumn logicznych do scalenia.</param>
        void MergeColumns(int rowIndex, int colIndex, int mergedColumns);
        
        /// <summary>
        /// Scala wiersze.
        /// </summary>
        /// <param name="rowIndex">Indeks komórki logicznej, od której następuje scalenie.</param>
        /// <param name="colIndex">Indeks kolumny logicznej w tym wierszu, od której następuje scalenie.</param>
        /// <param name="mergedRows">Liczba wierszy logicznych do scalenia.</param>
        void MergeRows(int rowIndex, int colIndex, int mergedRows);

        /// <summary>
        /// Offset indeksu wiersza.
        /// </summary>
        int RowOffset { get; }

        /// <summary>
        /// Liczba wierszy tabeli.
        /// </summary>
        int RowsCount { get; }

        /// <summary>
        /// Ustawia style komórki.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza.</param>
        /// <param name="colIndex">Indeks kolumny.</param>
        /// <param name="style">Styl komórki.</param>
        void SetCellStyle(int rowIndex, int colIndex, ICellStyle style);

        /// <summary>
        /// Ustawia tekst komórki.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza.</param>
        /// <param name="colIndex">Indeks kolumny.</param>
        /// <param name="text">Tekst komórki.</param>
        void SetCellText(int rowIndex, int colIndex, string text);

        /// <summary>
        /// Ustawia wysokość wiersza.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza.</param>
        /// <param name="height">Wysokość.</param>
        void SetRowHeight(int rowIndex, double height);

        /// <summary>
        /// Ustawia domyślną wysokość wierszy.
        /// </summary>
        /// <param name="height">Wysokość w jednostkach dokumentu.</param>
        void SetDefaultRowHeight(double height);

        /// <summary>
        /// Ustawia domyślny styl komórek wiersza.
        /// </summary>
        /// <param name="rowIndex">Indeks wiersza.</param>
        /// <param name="style">Styl wierszu.</param>
        void SetRowStyle(int rowIndex, ICellStyle style);

        /// <summary>
        /// Współczynnik skalowania wymiarów tabeli.
        /// </summary>
        double SizeFactor { get; }

        /// <summary>
        /// Domyślne zawijanie tekstu komórek.
        /// </summary>
        bool WordWrapDefault { get; }
    }
}
