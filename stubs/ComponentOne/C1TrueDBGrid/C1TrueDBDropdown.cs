// Stand-in for ComponentOne's C1.Win.C1TrueDBGrid, written from the project's callers: the drop-down list
// a grid column opens (DataField value goes into the cell; ValueTranslate shows the ListField text).
using System;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	public class C1TrueDBDropdown : Frame
	{
		private string dataField = "";
		private string listField = "";
		/// <summary>The grid and column the list is open for.</summary>
		internal C1TrueDBGrid OwnerGrid;
		internal C1DataColumn OwnerColumn;

		public C1TrueDBDropdown()
		{
			ReadOnly = true;
			TabStop = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			RowHeadersVisible = false;
			// The list never takes the focus from the grid that opened it; keys are passed on by the grid.
			SetStyle(ControlStyles.Selectable, false);
		}

		/// <summary>The field whose value the chosen row writes into the grid's cell.</summary>
		public string DataField { get { return dataField; } set { dataField = value ?? ""; } }
		/// <summary>The field shown in the grid's cell when ValueTranslate is set (DataField when empty).</summary>
		public string ListField { get { return listField; } set { listField = value ?? ""; } }
		public bool ValueTranslate { get; set; }
		public C1DisplayColumnCollection DisplayColumns { get { return Splits[0].DisplayColumns; } }

		public event EventHandler DropDownOpen;
		public event EventHandler DropDownClose;

		internal bool IsOpen { get { return OwnerGrid != null; } }

		internal void RaiseOpen() { if (DropDownOpen != null) DropDownOpen(this, EventArgs.Empty); }
		internal void RaiseClose() { if (DropDownClose != null) DropDownClose(this, EventArgs.Empty); }

		private C1DataColumn KeyColumn { get { return Columns[dataField] ?? (Columns.Count > 0 ? Columns[0] : null); } }

		/// <summary>The row whose DataField holds the value, -1 when none does.</summary>
		internal int FindValue(object value)
		{
			C1DataColumn key = KeyColumn;
			if (key == null || value == null || value == DBNull.Value) return -1;
			string text = Convert.ToString(value).Trim();
			for (int r = 0; r < RowCount; r++)
			{
				object v = key.CellValue(r);
				if (Equals(v, value) || string.Equals(Convert.ToString(v).Trim(), text, StringComparison.OrdinalIgnoreCase)) return r;
			}
			return -1;
		}

		/// <summary>The first row whose DataField text starts with the typed text, -1 when none.</summary>
		internal int FindPrefix(string text)
		{
			C1DataColumn key = KeyColumn;
			if (key == null || string.IsNullOrEmpty(text)) return -1;
			for (int r = 0; r < RowCount; r++)
				if (key.CellText(r).StartsWith(text, StringComparison.OrdinalIgnoreCase)) return r;
			return -1;
		}

		internal object SelectedValue
		{
			get { C1DataColumn key = KeyColumn; return key == null || Row < 0 ? DBNull.Value : key.CellValue(Row); }
		}

		/// <summary>The text shown for a cell value: the ListField text of the row holding that value.</summary>
		internal string Translate(object value)
		{
			int r = FindValue(value);
			C1DataColumn shown = listField.Length > 0 ? Columns[listField] : KeyColumn;
			if (r < 0 || shown == null) return null;
			return shown.CellText(r);
		}

		/// <summary>The value whose translated text was typed; null when no row shows it.</summary>
		internal object Untranslate(string text)
		{
			C1DataColumn shown = listField.Length > 0 ? Columns[listField] : null;
			C1DataColumn key = KeyColumn;
			if (shown == null || key == null) return null;
			for (int r = 0; r < RowCount; r++)
				if (shown.CellText(r) == text) return key.CellValue(r);
			return null;
		}

		internal void SelectRow(int r)
		{
			if (r < 0 || r >= RowCount) return;
			// The chosen row is kept here: a list without the focus does not always move its current cell.
			ChosenRow = r;
			ClearSelection();
			Rows[r].Selected = true;
			if (IsHandleCreated && DisplayedRowCount(false) > 0 && (r < FirstDisplayedScrollingRowIndex || r >= FirstDisplayedScrollingRowIndex + DisplayedRowCount(false)))
				FirstDisplayedScrollingRowIndex = r;
			Invalidate();
		}

		protected override void OnCellClick(DataGridViewCellEventArgs e)
		{
			base.OnCellClick(e);
			if (e.RowIndex < 0) return;
			SelectRow(e.RowIndex);
			if (OwnerGrid != null) OwnerGrid.DropDownChosen(this);
		}
	}
}
