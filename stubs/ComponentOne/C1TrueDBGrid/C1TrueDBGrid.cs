// Stand-in for ComponentOne's C1.Win.C1TrueDBGrid, written from the project's callers: the editable grid.
// It raises the grid events at the moments the callers' handlers expect them (cell edit, cell update,
// row update, insert, delete, current cell change), drops down a C1TrueDBDropdown from columns that have
// one, and offers a filter bar.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	public class C1TrueDBGrid : Frame
	{
		private int lastRow = -1;
		private int lastCol = -1;
		private char pendingKey;
		private bool colUpdateChecked;
		private bool cellUpdated;
		private bool committing;
		private bool ownEndEdit;
		private C1TrueDBDropdown openDropDown;
		private Control editor;
		private bool filterBar;
		private readonly List<TextBox> filterBoxes = new List<TextBox>();
		private string baseFilter;
		private const int ButtonWidth = 16;

		public event ColEventHandler AfterColEdit;
		public event ColEventHandler AfterColUpdate;
		public event ColEventHandler ButtonClick;
		public event ColEventHandler HeadClick;
		public event EventHandler AfterDelete;
		public event EventHandler AfterInsert;
		public event EventHandler AfterUpdate;
		public event EventHandler SplitChange;
		public event BeforeColEditEventHandler BeforeColEdit;
		public event BeforeColUpdateEventHandler BeforeColUpdate;
		public event CancelEventHandler BeforeDelete;
		public event CancelEventHandler BeforeInsert;
		public event CancelEventHandler BeforeRowColChange;
		public event CancelEventHandler BeforeUpdate;
		public event FetchCellStyleEventHandler FetchCellStyle;
		public event FetchRowStyleEventHandler FetchRowStyle;
		public event FormatTextEventHandler FormatText;
		public event RowColChangeEventHandler RowColChange;
		public new event ErrorEventHandler Error;

		public bool AllowAddNew { get { return AllowUserToAddRows; } set { AllowUserToAddRows = value; } }
		public bool AllowDelete { get { return AllowUserToDeleteRows; } set { AllowUserToDeleteRows = value; } }
		public bool AllowUpdate { get { return !ReadOnly; } set { ReadOnly = !value; } }
		public bool AllowUpdateOnBlur { get; set; }

		/// <summary>The current row has changes not yet saved (setting false drops them).</summary>
		public bool DataChanged
		{
			get { return RowDirty || (IsCurrentCellInEditMode && IsCurrentCellDirty); }
			set
			{
				if (value) { RowDirty = true; return; }
				if (IsCurrentCellInEditMode) CancelEdit();
				if (Manager != null && Manager.Position >= 0) Manager.CancelCurrentEdit();
				RowDirty = false;
				Invalidate();
			}
		}

		/// <summary>A cell is being edited; setting false ends the edit, keeping the typed value.</summary>
		public bool EditActive
		{
			get { return IsCurrentCellInEditMode; }
			set { if (value) BeginEdit(true); else CommitCellEdit(); }
		}

		public AddNewModeEnum AddNewMode
		{
			get
			{
				int r = CurrentCell == null ? -1 : CurrentCell.RowIndex;
				if (r < 0 || r >= Rows.Count) return AddNewModeEnum.NoAddNew;
				if (Rows[r].IsNewRow) return AddNewModeEnum.AddNewCurrent;
				DataRowView drv = Rows[r].DataBoundItem as DataRowView;
				return drv != null && drv.IsNew ? AddNewModeEnum.AddNewPending : AddNewModeEnum.NoAddNew;
			}
		}

		private C1DataColumn CurrentDataColumn { get { return CurrentCell == null ? null : Columns.ForGridColumn(CurrentCell.ColumnIndex); } }

		private C1DisplayColumn DisplayColumnOf(C1DataColumn c)
		{
			Split s = Splits[SplitIndexValue];
			int k = s.DisplayColumns.IndexOfData(c);
			return k < 0 ? null : s.DisplayColumns[k];
		}

		private ColEventArgs CurrentColArgs()
		{
			return new ColEventArgs(Col, DisplayColumnOf(CurrentDataColumn));
		}

		private void Raise(Action a)
		{
			EventDepth++;
			try { a(); }
			finally { EventDepth--; }
		}

		#region saving
		/// <summary>Ends the cell edit and writes the current row to the source (BeforeUpdate may refuse it).</summary>
		public void UpdateData()
		{
			if (CommitCellEdit()) CommitRow();
		}

		/// <summary>Deletes the current row after BeforeDelete.</summary>
		public void Delete()
		{
			int r = Row;
			if (r < 0 || r >= Rows.Count || Rows[r].IsNewRow) return;
			CancelEventArgs a = new CancelEventArgs();
			Raise(() => { if (BeforeDelete != null) BeforeDelete(this, a); });
			if (a.Cancel) return;
			if (IsCurrentCellInEditMode) CancelEdit();
			Raise(() =>
			{
				if (Manager != null && r < Manager.Count) Manager.RemoveAt(r);
				else Rows.RemoveAt(r);
			});
			RowDirty = false;
			Raise(() => { if (AfterDelete != null) AfterDelete(this, EventArgs.Empty); });
		}

		public void RefreshCol(int col)
		{
			C1DisplayColumnCollection dcs = Splits[SplitIndexValue].DisplayColumns;
			if (col >= 0 && col < dcs.Count && dcs[col].DataColumn.GridColumn != null) InvalidateColumn(dcs[col].DataColumn.GridColumn.Index);
		}

		/// <summary>Raises BeforeColUpdate once per edit; a refusal puts the old value back.</summary>
		private bool CheckColUpdate()
		{
			if (!IsCurrentCellInEditMode || !IsCurrentCellDirty || colUpdateChecked) return true;
			BeforeColUpdateEventArgs a = new BeforeColUpdateEventArgs(Col, DisplayColumnOf(CurrentDataColumn));
			Raise(() => { if (BeforeColUpdate != null) BeforeColUpdate(this, a); });
			if (a.Cancel)
			{
				CancelEdit();
				return false;
			}
			colUpdateChecked = true;
			return true;
		}

		internal bool CommitCellEdit()
		{
			if (!IsCurrentCellInEditMode) return true;
			if (!CheckColUpdate()) return false;
			ownEndEdit = true;
			try { return EndEdit(); }
			finally { ownEndEdit = false; }
		}

		/// <summary>Writes a changed current row: BeforeUpdate (cancel keeps the row in edit), then AfterUpdate
		/// and, for a new row, AfterInsert.</summary>
		private bool CommitRow()
		{
			if (!RowDirty || committing) return true;
			bool isNew = AddNewMode == AddNewModeEnum.AddNewPending;
			CancelEventArgs a = new CancelEventArgs();
			Raise(() => { if (BeforeUpdate != null) BeforeUpdate(this, a); });
			if (a.Cancel) return false;
			committing = true;
			try { if (Manager != null && Manager.Position >= 0) Manager.EndCurrentEdit(); }
			finally { committing = false; }
			RowDirty = false;
			Raise(() => { if (AfterUpdate != null) AfterUpdate(this, EventArgs.Empty); });
			if (isNew) Raise(() => { if (AfterInsert != null) AfterInsert(this, EventArgs.Empty); });
			return true;
		}

		protected override bool StartNewRow()
		{
			if (!AllowAddNew || Manager == null) return false;
			CancelEventArgs a = new CancelEventArgs();
			Raise(() => { if (BeforeInsert != null) BeforeInsert(this, a); });
			if (a.Cancel) return false;
			int col = CurrentGridColumn(0);
			Raise(() => Manager.AddNew());
			int r = Manager.Position;
			if (r >= 0 && r < Rows.Count) MoveTo(r, col);
			RowDirty = true;
			return true;
		}
		#endregion

		#region DataGridView events turned into grid events
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			pendingKey = e.KeyChar;
			try { base.OnKeyPress(e); }
			finally { pendingKey = '\0'; }
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			base.OnCellBeginEdit(e);
			colUpdateChecked = false;
			cellUpdated = false;
			if (Rows[e.RowIndex].IsNewRow)
			{
				CancelEventArgs ia = new CancelEventArgs();
				Raise(() => { if (BeforeInsert != null) BeforeInsert(this, ia); });
				if (ia.Cancel) { e.Cancel = true; return; }
			}
			BeforeColEditEventArgs a = new BeforeColEditEventArgs(Col, DisplayColumnOf(CurrentDataColumn), pendingKey);
			Raise(() => { if (BeforeColEdit != null) BeforeColEdit(this, a); });
			if (a.Cancel) e.Cancel = true;
		}

		protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
		{
			base.OnCellValidating(e);
			if (!CheckColUpdate()) { e.Cancel = true; return; }
			if (ownEndEdit || committing) return;
			CancelEventArgs a = new CancelEventArgs();
			Raise(() => { if (BeforeRowColChange != null) BeforeRowColChange(this, a); });
			if (a.Cancel) e.Cancel = true;
		}

		protected override void OnCellParsing(DataGridViewCellParsingEventArgs e)
		{
			base.OnCellParsing(e);
			C1DataColumn c = Columns.ForGridColumn(e.ColumnIndex);
			if (c != null && c.DropDown != null && c.DropDown.ValueTranslate && e.Value is string)
			{
				object v = c.DropDown.Untranslate((string)e.Value);
				if (v != null) { e.Value = v; e.ParsingApplied = true; }
			}
		}

		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			base.OnCellValueChanged(e);
			if (e.RowIndex < 0 || CurrentCell == null || e.RowIndex != CurrentCell.RowIndex) return;
			RowDirty = true;
			if (IsCurrentCellInEditMode && e.ColumnIndex == CurrentCell.ColumnIndex) cellUpdated = true;
		}

		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			base.OnCellEndEdit(e);
			ColEventArgs a = CurrentColArgs();
			if (cellUpdated) Raise(() => { if (AfterColUpdate != null) AfterColUpdate(this, a); });
			cellUpdated = false;
			Raise(() => { if (AfterColEdit != null) AfterColEdit(this, a); });
		}

		protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
		{
			base.OnUserAddedRow(e);
			RowDirty = true;
		}

		protected override void OnRowValidating(DataGridViewCellCancelEventArgs e)
		{
			base.OnRowValidating(e);
			if (!committing && RowDirty && CurrentCell != null && e.RowIndex == CurrentCell.RowIndex && !CommitRow()) e.Cancel = true;
		}

		protected override void OnUserDeletingRow(DataGridViewRowCancelEventArgs e)
		{
			base.OnUserDeletingRow(e);
			CancelEventArgs a = new CancelEventArgs();
			Raise(() => { if (BeforeDelete != null) BeforeDelete(this, a); });
			if (a.Cancel) e.Cancel = true;
		}

		protected override void OnUserDeletedRow(DataGridViewRowEventArgs e)
		{
			base.OnUserDeletedRow(e);
			RowDirty = false;
			Raise(() => { if (AfterDelete != null) AfterDelete(this, EventArgs.Empty); });
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			CloseDropDown();
			Invalidate();
			if (CurrentCell == null) return;
			C1DataColumn c = CurrentDataColumn;
			if (c != null)
			{
				int si = Splits.List.IndexOf(SplitOf(c));
				if (si >= 0 && si != SplitIndexValue)
				{
					SplitIndexValue = si;
					Raise(() => { if (SplitChange != null) SplitChange(this, EventArgs.Empty); });
				}
			}
			int row = Row, col = Col;
			if (row == lastRow && col == lastCol) return;
			RowColChangeEventArgs a = new RowColChangeEventArgs(lastRow, lastCol);
			lastRow = row;
			lastCol = col;
			Raise(() => { if (RowColChange != null) RowColChange(this, a); });
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			C1DataColumn c = Columns.ForGridColumn(e.ColumnIndex);
			if (c == null) return;
			Split s = SplitOf(c);
			ColEventArgs a = new ColEventArgs(s.DisplayColumns.IndexOfData(c), s.DisplayColumns[s.DisplayColumns.IndexOfData(c)]);
			Raise(() => { if (HeadClick != null) HeadClick(this, a); });
		}

		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
		{
			ErrorEventArgs a = new ErrorEventArgs(e.Exception);
			Raise(() => { if (Error != null) Error(this, a); });
			e.ThrowException = false;
			if (!a.Handled)
			{
				MessageBox.Show(FindForm(), e.Exception == null ? "" : e.Exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Cancel = true;
			}
			else e.Cancel = !a.Continue;
		}

		protected override void FormatCell(DataGridViewCellFormattingEventArgs e, C1DataColumn c, C1DisplayColumn dc, int split)
		{
			int k = Splits[split].DisplayColumns.IndexOfData(c);
			if (c.NumberFormat == "FormatText Event")
			{
				FormatTextEventArgs a = new FormatTextEventArgs(k, e.RowIndex, e.Value == null || e.Value == DBNull.Value ? "" : Convert.ToString(e.Value));
				Raise(() => { if (FormatText != null) FormatText(this, a); });
				e.Value = a.Value;
				e.FormattingApplied = true;
			}
			else if (c.DropDown != null && c.DropDown.ValueTranslate)
			{
				string t = c.DropDown.Translate(e.Value);
				if (t != null) { e.Value = t; e.FormattingApplied = true; }
			}
			if (FetchRowStyles)
			{
				Style s = new Style();
				Raise(() => { if (FetchRowStyle != null) FetchRowStyle(this, new FetchRowStyleEventArgs(e.RowIndex, split, s)); });
				ApplyStyle(e.CellStyle, s);
			}
			if (dc.FetchStyle)
			{
				Style s = new Style();
				Raise(() => { if (FetchCellStyle != null) FetchCellStyle(this, new FetchCellStyleEventArgs(e.RowIndex, split, k, s)); });
				ApplyStyle(e.CellStyle, s);
			}
		}
		#endregion

		#region cell buttons and drop-downs
		private bool HasButton(int gridCol, out C1DataColumn c, out C1DisplayColumn dc)
		{
			c = Columns.ForGridColumn(gridCol);
			dc = c == null ? null : DisplayColumnOf(c);
			return c != null && (c.DropDown != null || (dc != null && dc.Button));
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			C1DataColumn c;
			C1DisplayColumn dc;
			if (e.Handled || e.RowIndex < 0 || e.ColumnIndex < 0 || CurrentCell == null || e.RowIndex != CurrentCell.RowIndex
				|| e.ColumnIndex != CurrentCell.ColumnIndex || !HasButton(e.ColumnIndex, out c, out dc)) return;
			e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
			Rectangle b = new Rectangle(e.CellBounds.Right - ButtonWidth - 1, e.CellBounds.Top + 1, ButtonWidth, e.CellBounds.Height - 3);
			if (c.DropDown != null) ControlPaint.DrawComboButton(e.Graphics, b, ButtonState.Normal);
			else
			{
				ControlPaint.DrawButton(e.Graphics, b, ButtonState.Normal);
				TextRenderer.DrawText(e.Graphics, "...", Font, b, ForeColor);
			}
			e.Handled = true;
		}

		protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnCellMouseClick(e);
			C1DataColumn c;
			C1DisplayColumn dc;
			if (e.RowIndex < 0 || CurrentCell == null || e.RowIndex != CurrentCell.RowIndex || e.ColumnIndex != CurrentCell.ColumnIndex
				|| !HasButton(e.ColumnIndex, out c, out dc)) return;
			Rectangle cell = GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
			if (e.X < cell.Width - ButtonWidth - 2) return;
			if (c.DropDown != null) OpenDropDown();
			else
			{
				ColEventArgs a = CurrentColArgs();
				Raise(() => { if (ButtonClick != null) ButtonClick(this, a); });
			}
		}

		/// <summary>Shows the current column's drop-down under the cell, on the current value's row.</summary>
		private void OpenDropDown()
		{
			C1DataColumn c = CurrentDataColumn;
			if (c == null || c.DropDown == null || CurrentCell == null || openDropDown != null) return;
			C1TrueDBDropdown dd = c.DropDown;
			Control host = dd.Parent;
			if (host == null)
			{
				host = FindForm();
				if (host == null) return;
				host.Controls.Add(dd);
			}
			Rectangle cell = GetCellDisplayRectangle(CurrentCell.ColumnIndex, CurrentCell.RowIndex, false);
			Point p = host.PointToClient(PointToScreen(new Point(cell.Left, cell.Bottom)));
			if (p.Y + dd.Height > host.ClientSize.Height)
			{
				int above = host.PointToClient(PointToScreen(new Point(cell.Left, cell.Top))).Y - dd.Height;
				if (above >= 0) p.Y = above;
			}
			dd.Location = p;
			dd.OwnerGrid = this;
			dd.OwnerColumn = c;
			openDropDown = dd;
			dd.Visible = true;
			dd.BringToFront();
			dd.SelectRow(dd.FindValue(c.Value));
			dd.RaiseOpen();
		}

		private void CloseDropDown()
		{
			C1TrueDBDropdown dd = openDropDown;
			if (dd == null) return;
			openDropDown = null;
			dd.OwnerGrid = null;
			dd.Visible = false;
			dd.RaiseClose();
		}

		/// <summary>The user picked a drop-down row: its DataField value goes into the cell and is committed
		/// (BeforeColUpdate, AfterColUpdate, AfterColEdit), then the list closes.</summary>
		internal void DropDownChosen(C1TrueDBDropdown dd)
		{
			if (dd != openDropDown) return;
			object v = dd.SelectedValue;
			if (!IsCurrentCellInEditMode && !BeginEdit(false)) { CloseDropDown(); return; }
			if (EditingControl != null) EditingControl.Text = v == null || v == DBNull.Value ? "" : Convert.ToString(v);
			NotifyCurrentCellDirty(true);
			CommitCellEdit();
			CloseDropDown();
			Focus();
		}

		protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
		{
			base.OnEditingControlShowing(e);
			if (editor != null) editor.TextChanged -= EditorTextChanged;
			editor = e.Control;
			editor.TextChanged += EditorTextChanged;
		}

		/// <summary>Typing opens an AutoDropDown list and moves to the first row starting with the text.</summary>
		private void EditorTextChanged(object sender, EventArgs e)
		{
			if (!IsCurrentCellInEditMode || !IsCurrentCellDirty) return;
			C1DataColumn c = CurrentDataColumn;
			C1DisplayColumn dc = c == null ? null : DisplayColumnOf(c);
			if (c == null || c.DropDown == null || dc == null) return;
			if (openDropDown == null && dc.AutoDropDown) OpenDropDown();
			if (openDropDown != null && dc.AutoComplete) openDropDown.SelectRow(openDropDown.FindPrefix(editor.Text));
		}

		protected override void OnLeave(EventArgs e)
		{
			CloseDropDown();
			base.OnLeave(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (openDropDown != null)
			{
				int r = openDropDown.CurrentCell == null ? -1 : openDropDown.CurrentCell.RowIndex;
				switch (keyData)
				{
					case Keys.Down: openDropDown.SelectRow(Math.Min(r + 1, openDropDown.RowCount - 1)); return true;
					case Keys.Up: openDropDown.SelectRow(Math.Max(r - 1, 0)); return true;
					case Keys.Enter: DropDownChosen(openDropDown); return true;
					case Keys.Escape: CloseDropDown(); return true;
				}
			}
			else if ((keyData == Keys.F4 || keyData == (Keys.Alt | Keys.Down)) && CurrentDataColumn != null && CurrentDataColumn.DropDown != null)
			{
				OpenDropDown();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion

		#region filter bar
		/// <summary>A row of boxes under the column headers; typing in one shows only rows whose field starts
		/// with the text.</summary>
		public bool FilterBar
		{
			get { return filterBar; }
			set { filterBar = value; BuildFilterBar(); }
		}

		/// <summary>The user is typing in the filter bar.</summary>
		public bool FilterActive
		{
			get { return filterBoxes.Exists(t => t.Focused); }
		}

		protected override void LayoutApplied()
		{
			if (filterBar && filterBoxes.Count != GridColumns.Count) BuildFilterBar();
			else PlaceFilterBoxes();
		}

		private void BuildFilterBar()
		{
			foreach (TextBox t in filterBoxes) { Controls.Remove(t); t.Dispose(); }
			filterBoxes.Clear();
			ColumnHeadersHeight = filterBar ? 44 : 22;
			ColumnHeadersDefaultCellStyle.Alignment = filterBar ? DataGridViewContentAlignment.TopLeft : DataGridViewContentAlignment.MiddleLeft;
			if (!filterBar) return;
			foreach (DataGridViewColumn gc in GridColumns)
			{
				TextBox t = new TextBox();
				t.Tag = gc;
				t.BorderStyle = BorderStyle.FixedSingle;
				t.TextChanged += (s, e) => ApplyFilter();
				filterBoxes.Add(t);
				Controls.Add(t);
			}
			PlaceFilterBoxes();
		}

		private void PlaceFilterBoxes()
		{
			foreach (TextBox t in filterBoxes)
			{
				DataGridViewColumn gc = (DataGridViewColumn)t.Tag;
				Rectangle r = gc.DataGridView == this ? GetCellDisplayRectangle(gc.Index, -1, false) : Rectangle.Empty;
				t.Visible = gc.Visible && r.Width > 4;
				if (t.Visible) t.SetBounds(r.X + 1, r.Y + r.Height / 2, r.Width - 2, r.Height / 2 - 1);
			}
		}

		private void ApplyFilter()
		{
			IBindingListView list = Manager == null ? null : Manager.List as IBindingListView;
			if (list == null || !list.SupportsFiltering) return;
			if (baseFilter == null) baseFilter = list.Filter ?? "";
			List<string> parts = new List<string>();
			if (baseFilter.Length > 0) parts.Add("(" + baseFilter + ")");
			foreach (TextBox t in filterBoxes)
			{
				DataGridViewColumn gc = (DataGridViewColumn)t.Tag;
				if (t.Text.Length == 0 || gc.DataPropertyName.Length == 0) continue;
				string text = t.Text.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
				parts.Add("CONVERT([" + gc.DataPropertyName + "], 'System.String') LIKE '" + text + "*'");
			}
			list.Filter = string.Join(" AND ", parts.ToArray());
		}

		protected override void OnScroll(ScrollEventArgs e) { base.OnScroll(e); PlaceFilterBoxes(); }
		protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e) { base.OnColumnDisplayIndexChanged(e); PlaceFilterBoxes(); }
		protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); PlaceFilterBoxes(); }
		#endregion
	}
}
