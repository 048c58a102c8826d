using System;
using System.Collections;
using System.Windows.Forms;

using C1.Win.C1TrueDBGrid;

namespace TalvaVo.ComponentOne.Windows {
    /// <summary>
    /// Zapewnia obsługę błędów dla pewnej grupy kolumn w grid-zie. Obiekt tej klasy można podłączyć
    /// do grid-a kilkoma kolumnami (jedna instancja dla kilku kolumn). Wywołanie metody Add zapisuje kolumnę
    /// wewnętrznie. 
    /// </summary>
    public abstract class TrueGridErrorHandler {
        /// <summary>
        /// Keys and values are the same column index; the table works as a set for fast lookup in
        /// Error.
        /// </summary>
        private Hashtable colIndexHTab;
        
        /// <summary>
        /// Metoda abstrakcyjna do zaprogramowania obsługi błędu.
        /// </summary>
        protected abstract void OnError(C1TrueDBGrid trueGrid, ErrorEventArgs e);
        //--------

        /// <summary>
        /// Domyślny konstruktor. Informacje o kolumnach grid-a należy potem podać za pomocą metody Add.
        /// </summary>
        protected TrueGridErrorHandler() : this(new int[0]) { }
 
        /// <summary>
        /// Konstruktor określający kolumny grid-a, dla jakich jest używany obiekt tej klasy.
        /// </summary>
        protected TrueGridErrorHandler(int[] colIndices) : base() {
            // The four extra slots leave room for later Add calls. An empty array gives a table
            // with capacity 4 and no columns.
            colIndexHTab = new Hashtable(colIndices.Length + 4);
            // ustaw
            if (colIndices.Length > 0) {
                for (int i = 0; i < colIndices.Length; i++) {
                    // Hashtable.Add throws on a duplicate key, so a constructor array that repeats
                    // an index fails, unlike Add(int), which skips duplicates.
                    colIndexHTab.Add(colIndices[i], colIndices[i]);
                }
            }
        }
        //--------

        /// <summary>
        /// Zwraca ilość zdefinniowanych kolumn.
        /// </summary>
        public int Count {
            get { return colIndexHTab.Count; }
        }
        //--------
        
        /// <summary>
        /// Dodaje definicję kolumny grid-a do obsługi.
        /// </summary>
        public void Add(int colIndex) {
            if (colIndexHTab.ContainsKey(colIndex) == false) {
                colIndexHTab.Add(colIndex, colIndex);
            }
        }
        //--------

        /// <summary>
        /// Usuwa definicje kolumn grid-a.
        /// </summary>
        public void Clear() {
            colIndexHTab.Clear();
        }
        //--------

        /// <summary>
        /// Sprawdza, czy obiekt zawiera zdefiniowaną kolumnę.
        /// </summary>
        public bool Contains(int colIndex) {
            return colIndexHTab.ContainsKey(colIndex);
        }
        //--------

        /// <summary>
        /// Zwraca tablicę indeksów kolumn zdefiniowanych w obiekcie.
        /// </summary>
        public int[] GetColIndices() {
            return GetColIndices(false);
        }
        /// <summary>
        /// Zwraca tablicę indeksów kolumn zdefiniowanych w obiekcie.
        /// </summary>
        public int[] GetColIndices(bool sort) {
            int[] indices = new int[colIndexHTab.Count];
            // wypełnij tablice indeksami kolumn
            if (colIndexHTab.Count > 0) {
                // Key order in a Hashtable is unspecified, so an unsorted result may come in any
                // order; pass sort=true for ascending, for example {5, 2, 9} becomes {2, 5, 9}.
                this.colIndexHTab.Keys.CopyTo(indices, 0);
                // posortuj
                if (sort) {
                    Array.Sort(indices);
                }
            }
            // wyślij
            return indices;
        }
        //--------

        /// <summary>
        /// Usuwa z obiektu definicję dla wskazanej kolumny grid-a.
        /// </summary>
        public void Remove(int colIndex) {
            // Removing an index that was never added does nothing.
            colIndexHTab.Remove(colIndex);
        }
        //--------

        /// <summary>
        /// Metoda wywoływana przy wystąpieniu błędu. Należy ją podłączyć do zdarzenia Error grid-a.
        /// </summary>
        public virtual void Error(object sender, ErrorEventArgs e) {
            C1TrueDBGrid grid = sender as C1TrueDBGrid;
            // sprawdź, czy definicja kolumny istnieje
            if (colIndexHTab.ContainsKey(grid.Col)) {
                this.OnError(grid, e);
            }
        }
    }
    //------------=============***=============------------//

    /// <summary>
    /// Rozszerza definicje obiektu obsługi błędów grid-a o obsługę błędów formatu daty.
    /// </summary>
    public class TrueGridDateErrorHandler : TrueGridErrorHandler {
        /// <summary>
        /// Domyślny konstruktor.
        /// </summary>
        public TrueGridDateErrorHandler() : base() { }

        /// <summary>
        /// Konstruktor dla wskazanej tablicy indeksów kolumn grid-a.
        /// </summary>
        public TrueGridDateErrorHandler(int[] colIndices) : base(colIndices) { }
        //--------

        /// <summary>
        /// Obsługuje błąd daty.
        /// </summary>
        protected override void OnError(C1TrueDBGrid trueGrid, ErrorEventArgs e) {
            // Only parse failures are handled here; any other exception is left for the grid's
            // default handling because e.Handled stays unchanged.
            if (e.Exception is System.FormatException) {
                C1DataColumn col = trueGrid.Columns[trueGrid.Col];
                // A null cell is already empty, so there is nothing to clear or report and the
                // grid's default error behaviour applies.
                if (col.Value != DBNull.Value) {
                    // sprawdź, czy nie ustawia na wartość pustą
                    string val = col.Value.ToString().Trim();
                    // opanuj
                    e.Handled = true;
                    // Whitespace-only input counts as blank: it is stored as DBNull and editing
                    // continues, so the user can clear a date without a warning.
                    if (val.Length == 0) {
                        col.Value = DBNull.Value;
                        e.Continue = true;
                        return;
                    }
                    // powiedz
                    MessageBox.Show(trueGrid.FindForm(), "Wartość nie jest zgodna z formatem daty!", "UWAGA",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // skoryguj
                    trueGrid.Select();
                }
            }
        }
    }
}
