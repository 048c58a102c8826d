namespace TalvaVo.ComponentOne.Print
{
    using System.Collections.Generic;

    /// <summary>
    /// Class implements matrix of data
    /// </summary>
    internal class DataMatrix
    {
        /// <summary>
        /// Rows and columns are keyed by index in sorted order, so only cells that were set take
        /// memory and enumeration through All() is always ascending.
        /// </summary>
        private readonly SortedList<int, SortedList<int, double>> _data =
            new SortedList<int, SortedList<int, double>>();

        /// <summary>
        /// Sets the specified row idx.
        /// </summary>
        /// <param name="rowIdx">Index of the row.</param>
        /// <param name="colIdx">Index of the col.</param>
        /// <param name="val">The value.</param>
        public void Set(int rowIdx, int colIdx, double val)
        {
            if (!_data.ContainsKey(rowIdx))
            {
                _data.Add(rowIdx, new SortedList<int, double>());
            }

            if (!_data[rowIdx].ContainsKey(colIdx))
            {
                _data[rowIdx].Add(colIdx, val);
            }
            else
            {
                // Set overwrites an existing cell, unlike SetSum, which adds to it.
                _data[rowIdx][colIdx] = val;
            }
        }

        /// <summary>
        /// Sets sum in the specified row idx.
        /// </summary>
        /// <param name="rowIdx">Index of the row.</param>
        /// <param name="colIdx">Index of the col.</param>
        /// <param name="val">The value.</param>
        public void SetSum(int rowIdx, int colIdx, double val)
        {
            if (!_data.ContainsKey(rowIdx))
            {
                _data.Add(rowIdx, new SortedList<int, double>());
            }

            if (!_data[rowIdx].ContainsKey(colIdx))
            {
                _data[rowIdx].Add(colIdx, val);
            }
            else
            {
                // Accumulates, so calling SetSum(0, 1, 2.5) twice leaves 5.0 in that cell.
                _data[rowIdx][colIdx] += val;
            }
        }

        public double Get(int rowIdx, int colIdx)
        {
            // Cells that were never set read as 0.0 rather than throwing, which lets GetSum cover
            // sparse rows.
            return _data.ContainsKey(rowIdx) && _data[rowIdx].ContainsKey(colIdx) ? _data[rowIdx][colIdx] : 0.0;
        }

        public void Clear()
        {
            _data.Clear();
        }

        public int RowCount()
        {
            // Counts only rows that hold at least one set cell, not the highest row index plus
            // one.
            return _data.Count;
        }

        public int ColumnsCount(int row)
        {
            return _data.ContainsKey(row) ? _data[row].Count : 0;
        }

        public SortedList<int, SortedList<int, double>> All()
        {
            // Returns the live internal list, so changes made by the caller change this matrix.
            return _data;
        }

        public double GetSum(int rowIdx, int[] columns)
        {
            var ret = 0.0d;
            foreach (var column in columns)
            {
                ret += Get(rowIdx, column);
            }

            return ret;
        }
    }
}
