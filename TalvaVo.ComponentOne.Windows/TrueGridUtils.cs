using System.Drawing;

using C1.Win.C1TrueDBGrid;

namespace TalvaVo.ComponentOne.Windows {
    /// <summary>
    /// Helpers for placing things over the cells of one C1TrueDBGrid.
    /// </summary>
    public class TrueGridUtils {
        private C1TrueDBGrid m_trueGrid;

        public TrueGridUtils(C1TrueDBGrid trueGrid) {
            m_trueGrid = trueGrid;
        }

        /// <summary>
        /// Top-left corner of a cell in the grid's client coordinates; col is the column's position in the
        /// split. A cell that is scrolled out of view gives (0, 0).
        /// </summary>
        public Point FindCellLocation(int splitIndex, int row, int col) {
            return m_trueGrid.Splits[splitIndex].GetCellBounds(row, col).Location;
        }
    }
}
