// Stand-in for ComponentOne's C1.Win.C1TrueDBGrid, written from the project's callers: the part the grid
// and the drop-down share, built on WinForms' DataGridView (binding, columns, splits, current cell, cell
// access, styles). Designer-only settings (PropBag, Images, PrintInfo, PreviewInfo, heights) are kept
// and ignored; the layout comes from the bound data.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public class Frame : DataGridView, ISupportInitialize
	{
		private readonly C1DataColumnCollection columns;
		private readonly SplitCollection splits = new SplitCollection();
		private object dataSource;
		private string dataMember = "";
		private bool initializing;
		private bool extendRightColumn;
		private bool allowSort = true;
		private bool applyingLayout;
		private CurrencyManager manager;
		/// <summary>The current row holds values not yet written to the source.</summary>
		internal bool RowDirty;
		/// <summary>Set while the DataGridView is inside one of its own events (moving the cell then is deferred).</summary>
		internal int EventDepth;
		internal int SplitIndexValue;
		/// <summary>The row a drop-down list has chosen (-1 = follow the current cell).</summary>
		internal int ChosenRow = -1;
		private int wantedCol;
		/// <summary>The columns were made from the source's fields (not added in code), so a new schema remakes them.</summary>
		private bool generatedLayout;
		/// <summary>The current cell is being moved by code (Row, Bookmark, Col), not by the source's changes.</summary>
		internal bool CodeMove;
		/// <summary>Set while CellText reads a cell's formatted text.</summary>
		internal int ReadingText;

		public Frame()
		{
			// Own position keeping, so rows and values can be read before the control is on a form.
			BindingContext = new BindingContext();
			AutoGenerateColumns = false;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToResizeRows = false;
			base.MultiSelect = false;
			RowHeadersWidth = 22;
			BackgroundColor = SystemColors.Window;
			ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			Images = new List<Image>();
			PrintInfo = new PrintInfo();
			PreviewInfo = new PreviewInfo();
			RowDivider = new GridLines();
			columns = new C1DataColumnCollection(this);
			splits.List.Add(new Split(this));
			// An empty layout has two unbound columns, as a grid fresh from the toolbox.
			columns.AddInternal(new C1DataColumn("", "", typeof(string)));
			columns.AddInternal(new C1DataColumn("", "", typeof(string)));
			ColumnsChanged();
		}

		void ISupportInitialize.BeginInit() { initializing = true; }
		void ISupportInitialize.EndInit()
		{
			initializing = false;
			if (dataSource != null) Bind(true);
		}

		#region designer settings kept as given
		public bool AllowColSelect { get; set; }
		public bool AllowFilter { get; set; }
		public bool AllowRowSelect { get; set; }
		public bool AlternatingRows { get; set; }
		public bool FetchRowStyles { get; set; }
		public bool ScrollTips { get; set; }
		public bool WrapCellPointer { get; set; }
		public bool TabAcrossSplits { get; set; }
		public bool ColumnFooters { get; set; }
		public string Caption { get; set; }
		public int CaptionHeight { get; set; }
		public int ColumnCaptionHeight { get; set; }
		public int ColumnFooterHeight { get; set; }
		public string GroupByCaption { get; set; }
		/// <summary>The saved layout of the original control; layouts here come from the data.</summary>
		public string PropBag { get; set; }
		public List<Image> Images { get; }
		public PrintInfo PrintInfo { get; }
		public PreviewInfo PreviewInfo { get; }
		public GridLines RowDivider { get; }
		public Color RowSubDividerColor { get; set; }
		public Style Style { get; set; }
		public Style CaptionStyle { get; set; }
		public Style EvenRowStyle { get; set; }
		public Style OddRowStyle { get; set; }
		public Style FooterStyle { get; set; }
		public Style HeadingStyle { get; set; }
		public Style HighLightRowStyle { get; set; }
		public Style RecordSelectorStyle { get; set; }
		public MarqueeEnum MarqueeStyle
		{
			get { return marquee; }
			set { marquee = value; SelectionMode = value == MarqueeEnum.HighlightRow || value == MarqueeEnum.HighlightRowRaiseCell ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect; }
		}
		private MarqueeEnum marquee = MarqueeEnum.DottedCellBorder;
		public new MultiSelectEnum MultiSelect
		{
			get { return base.MultiSelect ? MultiSelectEnum.Extended : MultiSelectEnum.None; }
			set { base.MultiSelect = value != MultiSelectEnum.None; }
		}
		#endregion

		public bool AllowColMove { get { return AllowUserToOrderColumns; } set { AllowUserToOrderColumns = value; } }
		public RowSizingEnum AllowRowSizing { get { return AllowUserToResizeRows ? RowSizingEnum.AllRows : RowSizingEnum.None; } set { AllowUserToResizeRows = value != RowSizingEnum.None; } }
		public bool AllowSort { get { return allowSort; } set { allowSort = value; ApplyLayout(); } }
		public bool ColumnHeaders { get { return ColumnHeadersVisible; } set { ColumnHeadersVisible = value; } }
		public bool RecordSelectors { get { return RowHeadersVisible; } set { RowHeadersVisible = value; } }
		/// <summary>At least the font's height and a margin: a lower row draws no text in a DataGridView cell.</summary>
		public int RowHeight { get { return RowTemplate.Height; } set { if (value > 0) RowTemplate.Height = Math.Max(value, Font.Height + 5); } }
		/// <summary>The last visible column takes the rest of the width.</summary>
		public bool ExtendRightColumn { get { return extendRightColumn; } set { extendRightColumn = value; ApplyLayout(); } }

		public new C1DataColumnCollection Columns { get { return columns; } }
		internal DataGridViewColumnCollection GridColumns { get { return base.Columns; } }
		public SplitCollection Splits { get { return splits; } }
		/// <summary>The split the current cell belongs to; Col counts display columns of this split.</summary>
		public int SplitIndex { get { return SplitIndexValue; } set { if (value >= 0 && value < splits.Count) SplitIndexValue = value; } }

		#region binding
		public new object DataSource
		{
			get { return dataSource; }
			set { dataSource = value; if (!initializing) Bind(true); }
		}

		public new string DataMember
		{
			get { return dataMember; }
			set { dataMember = value ?? ""; if (!initializing && dataSource != null) Bind(true); }
		}

		public void SetDataBinding(object dataSource, string dataMember)
		{
			SetDataBinding(dataSource, dataMember, false);
		}

		/// <summary>Binds to the source. holdFields keeps a layout whose columns name their DataField; otherwise
		/// (or when no column names one) there is a column per field of the source.</summary>
		public void SetDataBinding(object dataSource, string dataMember, bool holdFields)
		{
			this.dataSource = dataSource;
			this.dataMember = dataMember ?? "";
			Bind(holdFields);
		}

		public void Rebind(bool holdFields) { Bind(holdFields); }

		internal CurrencyManager Manager { get { return manager; } }

		private void Bind(bool holdFields)
		{
			if (IsCurrentCellInEditMode) CancelEdit();
			RowDirty = false;
			ChosenRow = -1;
			if (manager != null) { manager.MetaDataChanged -= OnSourceSchemaChanged; manager.ListChanged -= OnSourceListChanged; }
			base.DataSource = null;
			manager = dataSource == null ? null : BindingContext[dataSource, dataMember] as CurrencyManager;
			PropertyDescriptorCollection props = SourceFields();
			bool keep = holdFields && HasBoundLayout() && !generatedLayout;
			if (!keep && props != null && props.Count > 0)
			{
				// Columns of fields shown before keep their settings (visibility, widths); the order is the source's.
				List<C1DataColumn> old = new List<C1DataColumn>();
				for (int ci = 0; ci < columns.Count; ci++) old.Add(columns[ci]);
				columns.ClearInternal();
				foreach (PropertyDescriptor pd in props)
				{
					C1DataColumn c = old.Find(x => string.Equals(x.DataField, pd.Name, StringComparison.OrdinalIgnoreCase));
					if (c != null) c.DataType = pd.PropertyType;
					columns.AddInternal(c ?? new C1DataColumn(pd.Name, pd.Name, pd.PropertyType));
				}
				foreach (Split s in splits.List) { s.Sync(columns); s.DisplayColumns.List.Sort((a, b) => columns.IndexOf(a.DataColumn) - columns.IndexOf(b.DataColumn)); }
				generatedLayout = true;
			}
			else if (props != null)
			{
				for (int ci = 0; ci < columns.Count; ci++)
				{
					C1DataColumn c = columns[ci];
					PropertyDescriptor pd = c.DataField.Length > 0 ? props.Find(c.DataField, true) : null;
					if (pd != null) c.DataType = pd.PropertyType;
				}
			}
			BuildGridColumns(props);
			// Before the DataGridView's own handler, so the grid knows of a change before the current cell moves.
			if (manager != null) manager.ListChanged += OnSourceListChanged;
			base.DataMember = dataMember;
			base.DataSource = dataSource;
			if (manager != null) manager.MetaDataChanged += OnSourceSchemaChanged;
			ApplyLayout();
		}

		/// <summary>A source whose table got its fields after binding gets its columns then.</summary>
		private void OnSourceSchemaChanged(object sender, EventArgs e)
		{
			if (!HasBoundLayout() || generatedLayout) BeginInvokeOrRun(() => Bind(false));
		}

		protected virtual void OnSourceListChanged(object sender, ListChangedEventArgs e) { }

		private PropertyDescriptorCollection SourceFields()
		{
			return manager == null ? null : manager.GetItemProperties();
		}

		private bool HasBoundLayout()
		{
			for (int ci = 0; ci < columns.Count; ci++)
				if (columns[ci].DataField.Length > 0) return true;
			return false;
		}

		internal void ColumnsChanged()
		{
			generatedLayout = false;
			foreach (Split s in splits.List) s.Sync(columns);
			BuildGridColumns(SourceFields());
		}

		internal void ColumnLayoutChanged(bool rebuild)
		{
			if (rebuild)
			{
				object ds = base.DataSource;
				base.DataSource = null;
				BuildGridColumns(SourceFields());
				base.DataMember = dataMember;
				base.DataSource = ds;
			}
			ApplyLayout();
			Invalidate();
		}

		private void BuildGridColumns(PropertyDescriptorCollection props)
		{
			foreach (Split s in splits.List) s.Sync(columns);
			applyingLayout = true;
			try
			{
				base.Columns.Clear();
				List<C1DataColumn> order = DisplayOrder();
				for (int i = 0; i < order.Count; i++)
				{
					C1DataColumn c = order[i];
					DataGridViewColumn gc;
					if (c.ValueItems.Presentation == PresentationEnum.CheckBox)
						gc = new DataGridViewCheckBoxColumn();
					else
					{
						DataGridViewTextBoxColumn tc = new DataGridViewTextBoxColumn();
						if (c.DataWidth > 0) tc.MaxInputLength = c.DataWidth;
						gc = tc;
					}
					PropertyDescriptor pd = props != null && c.DataField.Length > 0 ? props.Find(c.DataField, true) : null;
					gc.DataPropertyName = pd != null ? pd.Name : "";
					gc.Name = "col" + columns.IndexOf(c);
					gc.HeaderText = c.Caption;
					if (pd != null) gc.ValueType = pd.PropertyType;
					c.GridColumn = gc;
					base.Columns.Add(gc);
				}
			}
			finally { applyingLayout = false; }
			ApplyLayout();
		}

		/// <summary>Puts the splits' visibility, widths and order onto the DataGridView columns.</summary>
		internal void ApplyLayout()
		{
			if (applyingLayout || columns == null) return;
			applyingLayout = true;
			bool reorder = false;
			try
			{
				DataGridViewColumn last = null;
				for (int i = 0; i < columns.Count; i++)
				{
					C1DataColumn c = columns[i];
					DataGridViewColumn gc = c.GridColumn;
					if (gc == null || gc.DataGridView != this) continue;
					bool visible = false;
					int width = -1;
					bool sizing = true;
					foreach (Split s in splits.List)
					{
						int k = s.DisplayColumns.IndexOfData(c);
						if (k >= 0 && s.DisplayColumns[k].Visible && !visible) { visible = true; width = s.DisplayColumns[k].Width; sizing = s.DisplayColumns[k].AllowSizing; }
					}
					gc.HeaderText = c.Caption;
					gc.SortMode = allowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
					gc.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
					if (width > 0) gc.Width = width;
					gc.Resizable = sizing ? DataGridViewTriState.True : DataGridViewTriState.False;
					gc.Visible = visible;
				}
				// The DataGridView's columns stand in display order (Mono's DisplayIndex does not keep an order).
				reorder = !DisplayOrder().Select(c => c.GridColumn).Where(gc => gc != null && gc.DataGridView == this && gc.Visible)
					.SequenceEqual(base.Columns.Cast<DataGridViewColumn>().Where(gc => gc.Visible));
				bool extend = extendRightColumn;
				foreach (Split s in splits.List) extend |= s.ExtendRightColumn;
				last = base.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
				if (extend && last != null) last.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}
			finally { applyingLayout = false; }
			if (reorder) ColumnLayoutChanged(true);
			LayoutApplied();
		}

		/// <summary>The data columns as shown: split after split, each in its display order, the columns a split
		/// shows first, then the hidden ones.</summary>
		private List<C1DataColumn> DisplayOrder()
		{
			List<C1DataColumn> order = new List<C1DataColumn>();
			foreach (bool shown in new[] { true, false })
				foreach (Split s in splits.List)
					foreach (C1DisplayColumn d in s.DisplayColumns.List)
						if (d.Visible == shown && !order.Contains(d.DataColumn)) order.Add(d.DataColumn);
			for (int i = 0; i < columns.Count; i++) if (!order.Contains(columns[i])) order.Add(columns[i]);
			return order;
		}

		protected virtual void LayoutApplied() { }

		protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			if (applyingLayout || e.Column.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill) return;
			C1DataColumn c = columns.ForGridColumn(e.Column.Index);
			if (c == null) return;
			Split s = splits[Math.Min(SplitIndexValue, splits.Count - 1)];
			int k = s.DisplayColumns.IndexOfData(c);
			applyingLayout = true;
			if (k >= 0) s.DisplayColumns[k].Width = e.Column.Width;
			applyingLayout = false;
			LayoutApplied();
		}

		/// <summary>Adds a split showing every column (designer code that replaces a saved layout).</summary>
		public void InsertHorizontalSplit(int index)
		{
			Split s = new Split(this);
			s.Sync(columns);
			splits.List.Insert(index, s);
			ApplyLayout();
		}
		#endregion

		#region current cell and cell access
		/// <summary>The current row (index into the bound list); -1 when there is none.</summary>
		public int Row
		{
			get
			{
				if (ChosenRow >= 0 && ChosenRow < Rows.Count) return ChosenRow;
				if (CurrentCell != null) return CurrentCell.RowIndex;
				return manager != null ? manager.Position : -1;
			}
			set { MoveTo(value, -1); }
		}

		public int Bookmark { get { return Row; } set { MoveTo(value, -1); } }

		/// <summary>Rows of data (the empty add-new row is not counted).</summary>
		public new int RowCount { get { return Rows.Count - (NewRowIndex >= 0 ? 1 : 0); } }

		/// <summary>The current column's position among the current split's display columns.</summary>
		public int Col
		{
			get
			{
				C1DataColumn c = CurrentCell == null ? null : columns.ForGridColumn(CurrentCell.ColumnIndex);
				if (c == null) return wantedCol;
				int k = splits[SplitIndexValue].DisplayColumns.IndexOfData(c);
				return k >= 0 ? k : wantedCol;
			}
			set
			{
				wantedCol = value;
				C1DisplayColumnCollection dcs = splits[SplitIndexValue].DisplayColumns;
				if (value < 0 || value >= dcs.Count) return;
				DataGridViewColumn gc = dcs[value].DataColumn.GridColumn;
				if (gc != null && gc.DataGridView == this && gc.Visible) MoveTo(Row, gc.Index);
			}
		}

		internal int CurrentGridColumn(int fallback)
		{
			if (CurrentCell != null) return CurrentCell.ColumnIndex;
			DataGridViewColumn gc = base.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
			return gc == null ? fallback : gc.Index;
		}

		/// <summary>Moves the current cell; inside the DataGridView's own events the move is made right after.</summary>
		internal void MoveTo(int row, int gridCol)
		{
			if (row == -1 && gridCol < 0)
			{
				BeginInvokeOrRun(() => { try { CurrentCell = null; } catch (InvalidOperationException) { } });
				return;
			}
			if (gridCol < 0) gridCol = CurrentGridColumn(-1);
			if (row < 0 || row >= Rows.Count || gridCol < 0)
			{
				if (manager != null && row >= 0 && row < manager.Count) manager.Position = row;
				return;
			}
			Action move = () =>
			{
				if (row < Rows.Count && gridCol < base.Columns.Count && base.Columns[gridCol].Visible)
				{
					CodeMove = true;
					try { CurrentCell = this[gridCol, row]; }
					finally { CodeMove = false; }
				}
			};
			if (EventDepth > 0 && IsHandleCreated) BeginInvoke(move);
			else
			{
				try { move(); }
				catch (InvalidOperationException) { if (IsHandleCreated) BeginInvoke(move); }
			}
		}

		internal void BeginInvokeOrRun(Action a)
		{
			if (EventDepth > 0 && IsHandleCreated) BeginInvoke(a); else a();
		}

		private bool IsEditing(C1DataColumn c)
		{
			return IsCurrentCellInEditMode && CurrentCell != null && c.GridColumn != null && CurrentCell.ColumnIndex == c.GridColumn.Index;
		}

		internal object GetCellValue(C1DataColumn c, int row)
		{
			if (c.GridColumn == null || row < 0 || row >= Rows.Count || Rows[row].IsNewRow) return DBNull.Value;
			object v = Rows[row].Cells[c.GridColumn.Index].Value;
			return v ?? DBNull.Value;
		}

		internal string GetCellText(C1DataColumn c, int row)
		{
			if (c.GridColumn == null || row < 0 || row >= Rows.Count) return "";
			// The text alone is wanted: style events (whose handlers may read CellText) are not raised for it.
			ReadingText++;
			try { object v = Rows[row].Cells[c.GridColumn.Index].FormattedValue; return v == null ? "" : v.ToString(); }
			finally { ReadingText--; }
		}

		internal object GetCurrentValue(C1DataColumn c)
		{
			// While the cell is edited its value is the typed text (DBNull when empty), as BeforeColUpdate reads it.
			if (IsEditing(c)) { string t = EditingControl != null ? EditingControl.Text : Convert.ToString(CurrentCell.EditedFormattedValue); return t.Length == 0 ? (object)DBNull.Value : t; }
			return GetCellValue(c, Row);
		}

		internal string GetCurrentText(C1DataColumn c)
		{
			if (IsEditing(c) && EditingControl != null) return EditingControl.Text;
			return GetCellText(c, Row);
		}

		/// <summary>Text typed for a column as a value of its type; empty text is DBNull; text that does not
		/// parse stays text.</summary>
		internal object ParseText(C1DataColumn c, string text)
		{
			if (string.IsNullOrEmpty(text)) return DBNull.Value;
			Type t = c.DataType;
			if (t == null || t == typeof(string) || t == typeof(object)) return text;
			try
			{
				Type u = Nullable.GetUnderlyingType(t) ?? t;
				return Convert.ChangeType(text, u, System.Globalization.CultureInfo.CurrentCulture);
			}
			catch (FormatException) { return text; }
			catch (InvalidCastException) { return text; }
			catch (OverflowException) { return text; }
		}

		/// <summary>Writes a value into the current row: into the editor while the cell is edited, else into
		/// the row (which then waits for UpdateData or leaving the row to be saved).</summary>
		internal void SetCurrentValue(C1DataColumn c, object value)
		{
			if (value == null) value = DBNull.Value;
			if (IsEditing(c))
			{
				if (EditingControl != null) EditingControl.Text = value == DBNull.Value ? "" : Convert.ToString(value);
				NotifyCurrentCellDirty(true);
				return;
			}
			int row = Row;
			if (c.GridColumn == null || row < 0 || row >= Rows.Count) return;
			if (Rows[row].IsNewRow)
			{
				// A value put into the empty add-new row starts a new record, as typing does.
				if (!StartNewRow()) return;
				row = Row;
			}
			object typed = value;
			if (typed is string && c.DataType != typeof(string) && c.DataType != typeof(object)) typed = ParseText(c, (string)typed);
			EventDepth++;
			try { Rows[row].Cells[c.GridColumn.Index].Value = typed; }
			finally { EventDepth--; }
			RowDirty = true;
			InvalidateRow(row);
		}

		/// <summary>Turns the add-new row into a new record of the source (for the grid).</summary>
		protected virtual bool StartNewRow() { return false; }
		#endregion

		#region painting
		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			base.OnCellFormatting(e);
			if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
			C1DataColumn c = columns.ForGridColumn(e.ColumnIndex);
			if (c == null) return;
			Split split = SplitOf(c);
			int splitNr = splits.List.IndexOf(split);
			C1DisplayColumn dc = split.DisplayColumns[split.DisplayColumns.IndexOfData(c)];
			ApplyStyle(e.CellStyle, dc.Style);
			if (!string.IsNullOrEmpty(c.NumberFormat) && c.NumberFormat != "FormatText Event") e.CellStyle.Format = c.NumberFormat;
			FormatCell(e, c, dc, splitNr);
		}

		/// <summary>The grid adds its events and translations here.</summary>
		protected virtual void FormatCell(DataGridViewCellFormattingEventArgs e, C1DataColumn c, C1DisplayColumn dc, int split) { }

		/// <summary>The split a column shows in: the current one when it shows it there, else the first that does.</summary>
		internal Split SplitOf(C1DataColumn c)
		{
			Split cur = splits[SplitIndexValue];
			int k = cur.DisplayColumns.IndexOfData(c);
			if (k >= 0 && cur.DisplayColumns[k].Visible) return cur;
			foreach (Split s in splits.List)
			{
				k = s.DisplayColumns.IndexOfData(c);
				if (k >= 0 && s.DisplayColumns[k].Visible) return s;
			}
			return cur;
		}

		internal static void ApplyStyle(DataGridViewCellStyle target, Style style)
		{
			if (style == null) return;
			if (!style.BackColor.IsEmpty) target.BackColor = style.BackColor;
			if (!style.ForeColor.IsEmpty) target.ForeColor = style.ForeColor;
			switch (style.HorizontalAlignment)
			{
				case AlignHorzEnum.Near: target.Alignment = DataGridViewContentAlignment.MiddleLeft; break;
				case AlignHorzEnum.Center: target.Alignment = DataGridViewContentAlignment.MiddleCenter; break;
				case AlignHorzEnum.Far: target.Alignment = DataGridViewContentAlignment.MiddleRight; break;
			}
		}
		#endregion
	}
}
