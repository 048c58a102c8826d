// Stand-in for ComponentOne's C1.Win.C1TrueDBGrid, written from the project's callers: data columns
// (one per bound field), display columns (one per data column in every split) and splits.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>A field of the grid's rows. Value and Text are the current row's; CellValue/CellText any row's.</summary>
	public class C1DataColumn
	{
		private string caption;
		private string dataField;
		private int dataWidth;
		private string numberFormat;
		private C1TrueDBDropdown dropDown;
		internal Frame Owner;
		internal DataGridViewColumn GridColumn;

		public C1DataColumn(string caption, string dataField, Type dataType)
		{
			this.caption = caption ?? "";
			this.dataField = dataField ?? "";
			DataType = dataType ?? typeof(string);
			ValueItems = new ValueItems(this);
		}

		public string Caption { get { return caption; } set { caption = value ?? ""; LayoutChanged(false); } }
		/// <summary>The source field shown; set before SetDataBinding(..., true) to keep this layout.</summary>
		public string DataField { get { return dataField; } set { dataField = value ?? ""; LayoutChanged(true); } }
		/// <summary>The longest text the user may type (0 = no limit).</summary>
		public int DataWidth { get { return dataWidth; } set { dataWidth = value; LayoutChanged(true); } }
		public Type DataType { get; internal set; }
		/// <summary>A .NET format string, or "FormatText Event" to have the grid's FormatText event give the text.</summary>
		public string NumberFormat { get { return numberFormat; } set { numberFormat = value; LayoutChanged(false); } }
		public string FooterText { get; set; }
		public ValueItems ValueItems { get; }
		/// <summary>The list dropped down from this column's cells (null for none).</summary>
		public C1TrueDBDropdown DropDown { get { return dropDown; } set { dropDown = value; LayoutChanged(false); } }

		public object Value
		{
			get { return Owner == null ? DBNull.Value : Owner.GetCurrentValue(this); }
			set { if (Owner != null) Owner.SetCurrentValue(this, value); }
		}

		public string Text
		{
			get { return Owner == null ? "" : Owner.GetCurrentText(this); }
			set { if (Owner != null) Owner.SetCurrentValue(this, Owner.ParseText(this, value)); }
		}

		public object CellValue(int row) { return Owner.GetCellValue(this, row); }

		public string CellText(int row) { return Owner.GetCellText(this, row); }

		internal void LayoutChanged(bool rebuild) { if (Owner != null) Owner.ColumnLayoutChanged(rebuild); }
	}

	public class C1DataColumnCollection
	{
		private readonly List<C1DataColumn> list = new List<C1DataColumn>();
		private readonly Frame owner;
		internal C1DataColumnCollection(Frame owner) { this.owner = owner; }

		public int Count { get { return list.Count; } }
		public C1DataColumn this[int index] { get { return list[index]; } }
		/// <summary>The column whose DataField (else Caption) is the name, in any letter case; null when there is none.</summary>
		public C1DataColumn this[string name]
		{
			get
			{
				C1DataColumn c = list.Find(x => string.Equals(x.DataField, name, StringComparison.OrdinalIgnoreCase));
				return c ?? list.Find(x => string.Equals(x.Caption, name, StringComparison.OrdinalIgnoreCase));
			}
		}
		public int IndexOf(C1DataColumn column) { return list.IndexOf(column); }
		/// <summary>Empties the layout (designer code that replaces the toolbox columns). [added by the 019 helper]</summary>
		public void Clear() { list.Clear(); owner.ColumnsChanged(); }
		/// <summary>Adds a column to the layout (designer code that replaces a saved layout).</summary>
		public int Add(C1DataColumn column)
		{
			column.Owner = owner;
			list.Add(column);
			owner.ColumnsChanged();
			return list.Count - 1;
		}

		internal void ClearInternal() { list.Clear(); }
		internal void AddInternal(C1DataColumn column) { column.Owner = owner; list.Add(column); }
		internal C1DataColumn ForGridColumn(int index) { return list.Find(x => x.GridColumn != null && x.GridColumn.Index == index); }
	}

	/// <summary>How a data column shows in one split.</summary>
	public class C1DisplayColumn
	{
		private bool visible = true;
		private int width = 80;
		private bool button;
		private bool allowSizing = true;
		internal readonly Split Split;

		internal C1DisplayColumn(Split split, C1DataColumn column) { Split = split; DataColumn = column; Style = new Style(); AllowFocus = true; }

		public C1DataColumn DataColumn { get; }
		public string Name { get { return DataColumn.Caption; } }
		public bool Visible { get { return visible; } set { visible = value; Split.Owner.ApplyLayout(); } }
		public int Width { get { return width; } set { width = value; Split.Owner.ApplyLayout(); } }
		public Style Style { get; set; }
		public bool AllowFocus { get; set; }
		public bool AllowSizing { get { return allowSizing; } set { allowSizing = value; Split.Owner.ApplyLayout(); } }
		/// <summary>Shows a button in the current cell; clicking it raises the grid's ButtonClick.</summary>
		public bool Button { get { return button; } set { button = value; Split.Owner.Invalidate(); } }
		/// <summary>Typing selects the first drop-down row starting with the typed text.</summary>
		public bool AutoComplete { get; set; }
		/// <summary>Typing in the cell opens the column's drop-down.</summary>
		public bool AutoDropDown { get; set; }
		/// <summary>Only values listed in the drop-down are accepted.</summary>
		public bool DropDownList { get; set; }
		/// <summary>The grid raises FetchCellStyle for this column's cells.</summary>
		public bool FetchStyle { get; set; }
	}

	public class C1DisplayColumnCollection
	{
		internal readonly List<C1DisplayColumn> List = new List<C1DisplayColumn>();
		public int Count { get { return List.Count; } }
		public C1DisplayColumn this[int index] { get { return List[index]; } }
		/// <summary>The display column of the data column with that DataField or caption (any letter case); null when none.</summary>
		public C1DisplayColumn this[string name]
		{
			get
			{
				C1DisplayColumn c = List.Find(x => string.Equals(x.DataColumn.DataField, name, StringComparison.OrdinalIgnoreCase));
				return c ?? List.Find(x => string.Equals(x.DataColumn.Caption, name, StringComparison.OrdinalIgnoreCase));
			}
		}
		internal int IndexOfData(C1DataColumn column) { return List.FindIndex(x => x.DataColumn == column); }
		/// <summary>RemoveAt and Insert reorder a split's display columns (Col counts them in this order). [added by the 019 helper]</summary>
		public void RemoveAt(int index) { List.RemoveAt(index); }
		public void Insert(int index, C1DisplayColumn column) { List.Insert(index, column); column.Split.Owner.ApplyLayout(); }
	}

	/// <summary>A view of all the grid's columns with its own visibility, widths and styles.</summary>
	public class Split
	{
		internal readonly Frame Owner;
		private bool extendRightColumn;
		internal Split(Frame owner) { Owner = owner; DisplayColumns = new C1DisplayColumnCollection(); }

		public C1DisplayColumnCollection DisplayColumns { get; }
		public int SplitSize { get; set; }
		public bool ExtendRightColumn { get { return extendRightColumn; } set { extendRightColumn = value; Owner.ApplyLayout(); } }
		/// <summary>The cell's rectangle in grid client coordinates; col is the position in this split.</summary>
		public Rectangle GetCellBounds(int row, int col)
		{
			return Owner.GetCellDisplayRectangle(DisplayColumns[col].DataColumn.GridColumn.Index, row, false);
		}

		/// <summary>Keeps one display column per data column, in the data columns' order for new ones.</summary>
		internal void Sync(C1DataColumnCollection columns)
		{
			List<C1DisplayColumn> kept = new List<C1DisplayColumn>();
			foreach (C1DisplayColumn d in DisplayColumns.List)
				if (columns.IndexOf(d.DataColumn) >= 0) kept.Add(d);
			for (int i = 0; i < columns.Count; i++)
				if (kept.Find(d => d.DataColumn == columns[i]) == null) kept.Add(new C1DisplayColumn(this, columns[i]));
			DisplayColumns.List.Clear();
			DisplayColumns.List.AddRange(kept);
		}
	}

	public class SplitCollection
	{
		internal readonly List<Split> List = new List<Split>();
		public int Count { get { return List.Count; } }
		public Split this[int index] { get { return List[index]; } }
	}
}
