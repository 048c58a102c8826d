using System.Collections;

namespace TalvaVo.ComponentOne.Windows.Components
{
	/// <summary>
	/// The dictionary items of one grid split, keyed by column index (kept in ascending order).
	/// </summary>
	public class DictionaryColumnCollection
	{
		private SortedList columns = new SortedList();

		/// <summary>
		/// The column indices that have an item, in ascending order.
		/// </summary>
		public ICollection ColumnIndices
		{
			get { return this.columns.Keys; }
		}

		/// <summary>
		/// The item of a column, or null when the column has none.
		/// </summary>
		public DictionaryColumnItem this[int columnIndex]
		{
			get { return (DictionaryColumnItem)this.columns[columnIndex]; }
		}

		/// <summary>
		/// Sets (or replaces) the item of a column.
		/// </summary>
		public void Add(int columnIndex, DictionaryColumnItem item)
		{
			this.columns[columnIndex] = item;
		}

		public void Clear()
		{
			this.columns.Clear();
		}
	}

	/// <summary>
	/// The dictionary items of a grid, per split and column (split indices kept in ascending order).
	/// </summary>
	public class DictionarySplitCollection
	{
		private SortedList splits = new SortedList();

		/// <summary>
		/// The split indices that have items, in ascending order.
		/// </summary>
		public ICollection SplitIndices
		{
			get { return this.splits.Keys; }
		}

		/// <summary>
		/// The items of a split, or null when the split has none.
		/// </summary>
		public DictionaryColumnCollection this[int splitIndex]
		{
			get { return (DictionaryColumnCollection)this.splits[splitIndex]; }
		}

		/// <summary>
		/// The item of a cell column, or null when there is none.
		/// </summary>
		public DictionaryColumnItem this[int splitIndex, int columnIndex]
		{
			get
			{
				DictionaryColumnCollection cols = this[splitIndex];
				return cols == null ? null : cols[columnIndex];
			}
		}

		/// <summary>
		/// Sets (or replaces) the item of a column in a split.
		/// </summary>
		public void Add(int splitIndex, int columnIndex, DictionaryColumnItem item)
		{
			DictionaryColumnCollection cols = this[splitIndex];
			if (cols == null)
			{
				cols = new DictionaryColumnCollection();
				this.splits[splitIndex] = cols;
			}
			cols.Add(columnIndex, item);
		}

		public void Clear()
		{
			foreach (DictionaryColumnCollection cols in this.splits.Values)
			{
				cols.Clear();
			}
			this.splits.Clear();
		}
	}
}
