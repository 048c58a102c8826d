// Stand-in for ComponentOne's C1.Win.C1TrueDBGrid, written from the project's callers: the editable grid.
// It raises the grid events at the moments the callers' handlers expect them (cell edit, cell update,
// row update, insert, delete, current cell change), drops down a C1TrueDBDropdown from columns that have
// one, shows the new-row line of a grid that allows adding, and offers a filter bar.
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
		private bool leaving;
		private bool moving;
		private bool colEditPending;
		private char refusedKey;
		private int refusedAt;
		private C1TrueDBDropdown openDropDown;
		private Control editor;
		private bool filterBar;
		private readonly List<TextBox> filterBoxes = new List<TextBox>();
		private string baseFilter;
		private const int ButtonWidth = 16;
		private bool allowAddNew;
		private string editStartText;
		private DataGridViewCell clickedCurrent;
		private bool sourceUnsettled;

		public C1TrueDBGrid()
		{
			// Edits start here (key, F2, click on the current cell), so BeforeColEdit knows the key typed.
			EditMode = DataGridViewEditMode.EditProgrammatically;
		}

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
		public event ErrorEventHandler Error;

		/// <summary>A click on the new-row line under the rows, or Down from the last row, starts a new row
		/// (BeforeInsert; saved as the other rows are).</summary>
		public bool AllowAddNew { get { return allowAddNew; } set { allowAddNew = value; } }
		public bool AllowDelete { get { return AllowUserToDeleteRows; } set { AllowUserToDeleteRows = value; } }
		public bool AllowUpdate { get { return !ReadOnly; } set { ReadOnly = !value; } }
		public bool AllowUpdateOnBlur { get; set; }

		/// <summary>The current row has changes not yet saved (setting false drops them).</summary>
		public bool DataChanged
		{
			get { return RowDirty || EditDirty; }
			set
			{
				if (value) { RowDirty = true; return; }
				if (IsCurrentCellInEditMode) CancelCellEdit();
				// Cleared first: dropping a new row moves the current cell, which must not save it.
				RowDirty = false;
				if (Manager != null && Manager.Position >= 0) Manager.CancelCurrentEdit();
				Invalidate();
			}
		}

		/// <summary>A cell is being edited; setting false ends the edit, keeping the typed value.</summary>
		public bool EditActive
		{
			get { return IsCurrentCellInEditMode; }
			set { if (value) BeginOwnEdit(); else CommitCellEdit(); }
		}

		public AddNewModeEnum AddNewMode
		{
			get
			{
				int r = CurrentCell == null ? -1 : CurrentCell.RowIndex;
				if (r < 0 || r >= Rows.Count) return AddNewModeEnum.NoAddNew;
				DataRowView drv = Rows[r].DataBoundItem as DataRowView;
				return drv != null && drv.IsNew ? AddNewModeEnum.AddNewPending : AddNewModeEnum.NoAddNew;
			}
		}

		/// <summary>The cell being edited holds text other than it started with.</summary>
		private bool EditDirty
		{
			get { return IsCurrentCellInEditMode && (IsCurrentCellDirty || (EditingControl != null && EditingControl.Text != editStartText)); }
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
			if (IsCurrentCellInEditMode) CancelCellEdit();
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
			if (colEditPending)
			{
				// An edit the DataGridView began on a key that typed nothing is dropped.
				colEditPending = false;
				if (IsCurrentCellInEditMode) CancelCellEdit();
				return true;
			}
			if (!EditDirty || colUpdateChecked) return true;
			BeforeColUpdateEventArgs a = new BeforeColUpdateEventArgs(Col, DisplayColumnOf(CurrentDataColumn));
			Raise(() => { if (BeforeColUpdate != null) BeforeColUpdate(this, a); });
			if (a.Cancel)
			{
				// The old value goes back into the cell, which stays in edit.
				if (EditingControl != null) EditingControl.Text = editStartText;
				return false;
			}
			colUpdateChecked = true;
			cellUpdated = true;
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
			return StartNewRow(CurrentGridColumn(0));
		}

		private bool StartNewRow(int col)
		{
			if (!AllowAddNew || Manager == null) return false;
			CancelEventArgs a = new CancelEventArgs();
			Raise(() => { if (BeforeInsert != null) BeforeInsert(this, a); });
			if (a.Cancel) return false;
			Raise(() => Manager.AddNew());
			int r = Manager.Count - 1;
			RowDirty = true;
			if (r >= 0 && r < Rows.Count) MoveTo(r, col);
			return true;
		}
		#endregion

		#region DataGridView events turned into grid events
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.Handled || IsCurrentCellInEditMode || CurrentCell == null || char.IsControl(e.KeyChar)) return;
			// The DataGridView may pass on a key whose edit was just refused.
			if (e.KeyChar == refusedKey && Environment.TickCount - refusedAt < 200) { e.Handled = true; return; }
			pendingKey = e.KeyChar;
			try
			{
				if (StartEdit() && EditingControl != null)
				{
					EditingControl.Text = e.KeyChar.ToString();
					TextBoxBase tb = EditingControl as TextBoxBase;
					if (tb != null) tb.SelectionStart = tb.Text.Length;
					NotifyCurrentCellDirty(true);
				}
			}
			finally { pendingKey = '\0'; }
			e.Handled = true;
		}

		private bool ownBegin;

		/// <summary>Edits begun here raise BeforeColEdit at once; those the DataGridView begins on a key wait for its character.</summary>
		private bool BeginOwnEdit()
		{
			ownBegin = true;
			try { return BeginEdit(false) && IsCurrentCellInEditMode; }
			finally { ownBegin = false; }
		}

		/// <summary>The DataGridView's own handling of the user's keys: Down below the last row saves the row
		/// and starts a new one; Escape drops a new row; Delete deletes the rows selected with the record
		/// selectors.</summary>
		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			if (e.KeyData == Keys.Escape && !IsCurrentCellInEditMode && AddNewMode == AddNewModeEnum.AddNewPending)
			{
				DataChanged = false;
				return true;
			}
			if (e.KeyData == Keys.Down && allowAddNew && !ReadOnly && Manager != null && Row == RowCount - 1)
			{
				int col = CurrentGridColumn(0);
				if (CommitCellEdit() && CommitRow()) StartNewRow(col);
				return true;
			}
			if (e.KeyData == Keys.Delete && AllowDelete && !ReadOnly && !IsCurrentCellInEditMode && SelectedRows.Count > 0)
			{
				List<int> selected = new List<int>();
				foreach (DataGridViewRow r in SelectedRows) selected.Add(r.Index);
				selected.Sort();
				for (int i = selected.Count - 1; i >= 0; i--)
				{
					MoveTo(selected[i], -1);
					if (Row == selected[i]) Delete();
				}
				return true;
			}
			return base.ProcessDataGridViewKey(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled) return;
			if (e.KeyCode == Keys.F2 && !IsCurrentCellInEditMode) { StartEdit(); e.Handled = true; }
		}

		/// <summary>Starts editing the current cell (a check box cell toggles instead).</summary>
		private bool StartEdit()
		{
			if (ReadOnly || CurrentCell == null || CurrentCell.ReadOnly) return false;
			if (CurrentCell is DataGridViewCheckBoxCell)
			{
				C1DataColumn c = CurrentDataColumn;
				object v = c.Value;
				c.Value = !(v is bool && (bool)v);
				return false;
			}
			return BeginOwnEdit();
		}

		/// <summary>The line under the last row into which a new record is typed (AllowAddNew); empty when there
		/// is none or it lies out of view.</summary>
		private Rectangle NewRowLine()
		{
			if (!allowAddNew || ReadOnly || Manager == null || AddNewMode == AddNewModeEnum.AddNewPending) return Rectangle.Empty;
			int top = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
			if (Rows.Count > 0)
			{
				Rectangle last = GetRowDisplayRectangle(Rows.Count - 1, false);
				if (last.IsEmpty) return Rectangle.Empty;
				top = last.Bottom;
			}
			int width = (RowHeadersVisible ? RowHeadersWidth : 0) - HorizontalScrollingOffset;
			foreach (DataGridViewColumn gc in GridColumns) if (gc.Visible) width += gc.Width;
			Rectangle line = new Rectangle(0, top, Math.Min(width, ClientSize.Width), RowTemplate.Height);
			return line.Bottom <= ClientSize.Height ? line : Rectangle.Empty;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle line = NewRowLine();
			if (line.IsEmpty) return;
			e.Graphics.FillRectangle(SystemBrushes.Window, line);
			using (Pen pen = new Pen(GridColor))
			{
				if (RowHeadersVisible)
				{
					Rectangle header = new Rectangle(0, line.Top, RowHeadersWidth - 1, line.Height - 1);
					e.Graphics.FillRectangle(SystemBrushes.Control, header);
					TextRenderer.DrawText(e.Graphics, "*", Font, header, ForeColor);
					e.Graphics.DrawRectangle(pen, header);
				}
				foreach (DataGridViewColumn gc in GridColumns)
				{
					Rectangle c = gc.Visible ? GetColumnDisplayRectangle(gc.Index, false) : Rectangle.Empty;
					if (!c.IsEmpty) e.Graphics.DrawRectangle(pen, c.X, line.Top, c.Width - 1, line.Height - 1);
				}
			}
		}

		/// <summary>A click on the new-row line starts a new record in the clicked column; a click on a record
		/// selector makes its row the current one, selected.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Rectangle line = NewRowLine();
			if (e.Button == MouseButtons.Left && line.Contains(e.Location))
			{
				int col = CurrentGridColumn(0);
				foreach (DataGridViewColumn gc in GridColumns)
				{
					Rectangle c = gc.Visible ? GetColumnDisplayRectangle(gc.Index, false) : Rectangle.Empty;
					if (e.X >= c.Left && e.X < c.Right) col = gc.Index;
				}
				if (!Focused) Focus();
				if (CommitCellEdit() && CommitRow()) StartNewRow(col);
				return;
			}
			HitTestInfo hit = HitTest(e.X, e.Y);
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.RowHeader && hit.RowIndex >= 0 && hit.RowIndex < Rows.Count)
			{
				MoveTo(hit.RowIndex, -1);
				if (Row == hit.RowIndex) Rows[hit.RowIndex].Selected = true;
			}
		}

		protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
		{
			clickedCurrent = CurrentCell != null && e.RowIndex == CurrentCell.RowIndex && e.ColumnIndex == CurrentCell.ColumnIndex ? CurrentCell : null;
			base.OnCellMouseDown(e);
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			base.OnCellBeginEdit(e);
			colUpdateChecked = false;
			cellUpdated = false;
			C1DataColumn c = CurrentDataColumn;
			// A translated cell is edited as its value.
			if (c != null && c.DropDown != null && c.DropDown.ValueTranslate && EditingControl != null)
			{
				object v = GetCellValue(c, e.RowIndex);
				EditingControl.Text = v == DBNull.Value ? "" : Convert.ToString(v);
			}
			editStartText = EditingControl != null ? EditingControl.Text : null;
			if (!ownBegin)
			{
				// Started by a key press: BeforeColEdit is raised with the character it types.
				colEditPending = true;
				return;
			}
			if (!RaiseBeforeColEdit(pendingKey)) e.Cancel = true;
		}

		/// <summary>Drops the cell edit; the grid keeps the focus its editor had.</summary>
		private void CancelCellEdit()
		{
			bool focused = EditingControl != null && EditingControl.ContainsFocus;
			CancelEdit();
			if (focused || (ContainsFocus && !Focused)) Focus();
		}

		/// <summary>Raises BeforeColEdit; a refusal ends the edit.</summary>
		private bool RaiseBeforeColEdit(char key)
		{
			colEditPending = false;
			BeforeColEditEventArgs a = new BeforeColEditEventArgs(Col, DisplayColumnOf(CurrentDataColumn), key);
			Raise(() => { if (BeforeColEdit != null) BeforeColEdit(this, a); });
			if (a.Cancel)
			{
				refusedKey = key;
				refusedAt = Environment.TickCount;
				if (IsCurrentCellInEditMode) CancelCellEdit();
			}
			return !a.Cancel;
		}

		protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
		{
			base.OnCellValidating(e);
			if (!CheckColUpdate()) e.Cancel = true;
		}

		/// <summary>Leaving a cell: the edit is committed (BeforeColUpdate), BeforeRowColChange may keep the cell,
		/// and leaving a changed row saves it (BeforeUpdate may keep the row).</summary>
		protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
		{
			Point cur = CurrentCellAddress;
			bool outer = !moving;
			moving = true;
			try
			{
				if (!committing && !leaving && cur.X >= 0 && cur.Y >= 0 && columnIndex >= 0 && rowIndex >= 0 && (columnIndex != cur.X || rowIndex != cur.Y))
				{
					leaving = true;
					try
					{
						if (!CommitCellEdit()) return false;
						CancelEventArgs a = new CancelEventArgs();
						Raise(() => { if (BeforeRowColChange != null) BeforeRowColChange(this, a); });
						if (a.Cancel) return false;
						if (rowIndex != cur.Y && !CommitRow()) return false;
					}
					finally { leaving = false; }
				}
				return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
			}
			finally
			{
				if (outer) { moving = false; ReportRowColChange(); }
			}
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
		}

		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			base.OnCellEndEdit(e);
			ColEventArgs a = CurrentColArgs();
			if (cellUpdated) Raise(() => { if (AfterColUpdate != null) AfterColUpdate(this, a); });
			cellUpdated = false;
			Raise(() => { if (AfterColEdit != null) AfterColEdit(this, a); });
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
			ReportRowColChange();
		}

		/// <summary>RowColChange once the move is complete (steps the DataGridView makes on the way are not reported).</summary>
		private void ReportRowColChange()
		{
			if (committing || moving || CurrentCell == null || (sourceUnsettled && !CodeMove)) return;
			int row = Row, col = Col;
			if (row == lastRow && col == lastCol) return;
			RowColChangeEventArgs a = new RowColChangeEventArgs(lastRow, lastCol);
			lastRow = row;
			lastCol = col;
			Raise(() => { if (RowColChange != null) RowColChange(this, a); });
		}

		/// <summary>Rows the source adds or reloads (a Fill, a reset) move the current cell by themselves: that
		/// move is reported once the source has settled, not while it is still being read.</summary>
		protected override void OnSourceListChanged(object sender, ListChangedEventArgs e)
		{
			if (sourceUnsettled || !IsHandleCreated || (e.ListChangedType != ListChangedType.Reset && e.ListChangedType != ListChangedType.ItemAdded)) return;
			sourceUnsettled = true;
			BeginInvoke((Action)(() => { sourceUnsettled = false; if (!IsDisposed) ReportRowColChange(); }));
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
			if (FetchRowStyles && ReadingText == 0)
			{
				Style s = new Style();
				Raise(() => { if (FetchRowStyle != null) FetchRowStyle(this, new FetchRowStyleEventArgs(e.RowIndex, split, s)); });
				ApplyStyle(e.CellStyle, s);
			}
			if (dc.FetchStyle && ReadingText == 0)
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
			if (e.RowIndex < 0 || CurrentCell == null || e.RowIndex != CurrentCell.RowIndex || e.ColumnIndex != CurrentCell.ColumnIndex) return;
			bool onButton = HasButton(e.ColumnIndex, out c, out dc) && e.X >= GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Width - ButtonWidth - 2;
			if (!onButton)
			{
				if (e.Button == MouseButtons.Left && (clickedCurrent == CurrentCell || CurrentCell is DataGridViewCheckBoxCell) && !IsCurrentCellInEditMode) StartEdit();
				return;
			}
			ButtonPressed(c);
		}

		/// <summary>The editing box covers the cell: a click on its right end is a click on the cell's button.</summary>
		private void EditorMouseDown(object sender, MouseEventArgs e)
		{
			C1DataColumn c;
			C1DisplayColumn dc;
			if (e.Button == MouseButtons.Left && CurrentCell != null && HasButton(CurrentCell.ColumnIndex, out c, out dc)
				&& e.X >= editor.Width - ButtonWidth - 2) ButtonPressed(c);
		}

		private void ButtonPressed(C1DataColumn c)
		{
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
			dd.ChosenRow = -1;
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
			if (IsCurrentCellInEditMode && colEditPending) { if (!RaiseBeforeColEdit('\0')) { CloseDropDown(); return; } }
			else if (!IsCurrentCellInEditMode) BeginOwnEdit();
			if (!IsCurrentCellInEditMode) { CloseDropDown(); return; }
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
			editor.KeyPress -= EditorKeyPress;
			editor.KeyPress += EditorKeyPress;
			editor.MouseDown -= EditorMouseDown;
			editor.MouseDown += EditorMouseDown;
		}

		private void EditorKeyPress(object sender, KeyPressEventArgs e)
		{
			if (colEditPending && !RaiseBeforeColEdit(e.KeyChar)) e.Handled = true;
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
			if (CommitCellEdit() && AllowUpdateOnBlur) CommitRow();
			base.OnLeave(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (openDropDown != null)
			{
				int r = openDropDown.Row;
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
