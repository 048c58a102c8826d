/*
 * Attaches one shared C1TrueDBDropdown to a C1TrueDBGrid and uses it as a key/description lookup
 * list for the columns configured in DictionarySplits. DictionarySplitsInitialize wires each
 * enabled configured column to the drop-down, binds the drop-down to a first item's data, and
 * hooks the grid's RowColChange and SplitChange events. Those handlers rebind the drop-down when
 * the current cell moves to a column whose item uses another source. DictionarySplitsTerminate
 * removes the hooks and the binding. wasDictionaryInitialized guards both grid reassignment and
 * repeated initialization, and the drop-down's open and close events are re-raised as this
 * component's own.
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace TalvaVo.ComponentOne.Windows.Components
{
	public class DictionaryDropDown : System.ComponentModel.Component
	{

		/// <summary>
		/// Added to the two column widths to get the drop-down's total width, e.g. 80 + 160 + 22 =
		/// 262 with the default widths.
		/// </summary>
		private const int DROP_DOWN_EXTRA_WIDTH = 22;

		private int descriptionFieldWidth;

		/// <summary>
		/// A single view reused for DataSet and DataTable sources and sorted by the key field, so
		/// those lists appear in key order. It is re-pointed at each new table rather than
		/// recreated.
		/// </summary>
		private DataView dViewSorter;

		private int keyFieldWidth;

		/// <summary>
		/// Starts at -1 so that the first SplitChange to any valid split triggers a rebind.
		/// </summary>
		private int lastSplitIndex;

		private DictionarySplitCollection splitColl;

		private C1TrueDBDropdown trueCboMain;
		private C1TrueDBGrid trueGridMain;

		/// <summary>
		/// True from DictionarySplitsInitialize until DictionarySplitsTerminate; while it is set,
		/// TrueGridMain cannot be reassigned.
		/// </summary>
		private bool wasDictionaryInitialized;

		public DictionaryDropDown(System.ComponentModel.IContainer container) : this()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
		}

		public DictionaryDropDown()
		{
			///
			/// This call is required by the Windows.Forms Designer.
			///
			InitializeComponent();

            // Widths are set here, after InitializeComponent has created trueCboMain, because
            // UpdateDropDownWidth writes them into its columns.
            this.lastSplitIndex = -1;
            this.splitColl = new DictionarySplitCollection();
            this.wasDictionaryInitialized = false;
            this.descriptionFieldWidth = 160;
            this.keyFieldWidth = 80;
            
			///
			/// Calculate the comboBox width
			///
			this.UpdateDropDownWidth();
		}

		/// <summary>
		/// Gets or sets the width of the description field column in the drop-down list.
		/// </summary>
		public int DescriptionFieldWidth
		{
			get
			{
				return this.descriptionFieldWidth;
			}
			set
			{
				// The drop-down is resized only when the value actually changes; KeyFieldWidth
				// behaves the same way.
				if (this.descriptionFieldWidth != value)
				{
					this.descriptionFieldWidth = value;
					this.UpdateDropDownWidth();
				}
			}
		}

		/// <summary>
		/// Gets the collection of Dictionary Splits within the components.
		/// </summary>
		public DictionarySplitCollection DictionarySplits
		{
			get
			{
				return this.splitColl;
			}
		}

		/// <summary>
		/// Gets or sets the height of the drop-down portion of the component.
		/// </summary>
		[DefaultValue(120)]
		public int DropDownHeight
		{
			get
			{
				return this.trueCboMain.Height;
			}
			set
			{
				this.trueCboMain.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the Id field column in the drop-down list.
		/// </summary>
		public int KeyFieldWidth
		{
			get
			{
				return this.keyFieldWidth;
			}
			set
			{
				if (this.keyFieldWidth != value)
				{
					this.keyFieldWidth = value;
					this.UpdateDropDownWidth();
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.C1TrueDBGrid.C1TrueDBGrid">C1TrueDBGrid</see>
		/// that the component is binded to.
		/// </summary>
		public C1TrueDBGrid TrueGridMain
		{
			get
			{
				return this.trueGridMain;
			}
			set
			{
				// Reassignment is ignored while initialized, because the event hooks and the
				// column DropDown links belong to the current grid. The drop-down control moves to
				// the new grid's Controls so that it stays a child of the grid it serves.
				if (!this.wasDictionaryInitialized)
				{
					if (this.trueGridMain != value)
					{
						if (this.trueGridMain != null)
						{
							this.trueGridMain.Controls.Remove(this.trueCboMain);
						}
						this.trueGridMain = value;
						if (this.trueGridMain != null)
						{
							this.trueGridMain.Controls.Add(this.trueCboMain);
						}
					}
				}
			}
		}

		public void DictionarySplitsInitialize()
		{
			/// DictionarySplitsInitialize initializes the grid columns listed
			/// in the collection of DictionarySplits and should be called
			/// whenever a new Layout is needed - or should be refreshed.
			///
			if (this.trueGridMain == null)
			{
				// Without a grid there are no columns to wire and no events to hook.
				throw new Exception("Próba zainicjowania komponentu przy własności TrueGridMain==null!");
			}
			if (this.wasDictionaryInitialized)
			{
				// Re-initializing first unhooks the handlers, so they are never attached twice.
				this.DictionarySplitsTerminate();
			}
			/// Initialize if a valid grid has been found associated with the
			/// Component (this)
			///
			ICollection splitIndices;
			int[] colIndices = null;
			int i = 0;
			int j = 0;
			// MaxValue marks that no split or column has been seen yet.
			int lowSplitIndex = Int32.MaxValue;
			int lowColIndex = Int32.MaxValue;

			splitIndices = this.splitColl.SplitIndices;
			int[] sortedSplitIndices = new int[splitIndices.Count];
			// With no splits the loop does nothing; only the events get hooked.
			if (splitIndices.Count > 0)
			{
				splitIndices.CopyTo(sortedSplitIndices, 0);
			}

			for (i = 0; i < sortedSplitIndices.Length; i++)
			{
				DictionaryColumnCollection cols = this.splitColl[sortedSplitIndices[i]];
				ICollection columnIndices = cols.ColumnIndices;
				colIndices = new int[columnIndices.Count];
				if (columnIndices.Count > 0)
				{
					columnIndices.CopyTo(colIndices, 0);
					// Only splits that contain at least one column compete for the lowest split
					// index.
					if (lowSplitIndex > sortedSplitIndices[i])
					{
						lowSplitIndex = sortedSplitIndices[i];
					}
				}
				for (j = 0; j < colIndices.Length; j++)
				{
					// Records the lowest column index within the split currently held as lowest.
					// Disabled items count here too, but UpdateDropDownDataSource ignores them.
					if (lowSplitIndex == sortedSplitIndices[i] && lowColIndex > colIndices[j])
					{
						lowColIndex = colIndices[j];
					}
					DictionaryColumnItem item = cols[colIndices[j]];
					if (item.Enabled)
					{
						// Collection indices are used directly as grid split and display-column
						// indices, so they must exist in the grid's current layout.
						C1DisplayColumn c = this.trueGridMain.Splits[sortedSplitIndices[i]].DisplayColumns[colIndices[j]];
						c.DataColumn.DropDown = this.trueCboMain;
						c.AutoComplete = true;
						c.AutoDropDown = true;
						c.DropDownList = item.DictionaryItemsOnly;
					}
				}
			}
			// When no configured column was found, the drop-down stays unbound until a grid event
			// rebinds it.
			if (lowColIndex != Int32.MaxValue)
			{
				/// We have a valid initial split and col for the DataSource
				///
				this.UpdateDropDownDataSource(lowSplitIndex,lowColIndex,true);
			}
			/// Hook the grid for needed dropDown updates
			///
			this.trueGridMain.RowColChange += new RowColChangeEventHandler(this.trueGridMain_RowColChange);
			this.trueGridMain.SplitChange += new System.EventHandler(this.trueGridMain_SplitChange);
			this.wasDictionaryInitialized = true;
		}

		public void DictionarySplitsTerminate()
		{

			/// DictionarySplitsTerminate terminates and cleans up info on
			/// Dictionary splits and is called when the TrueDBGrid.Layout
			/// property is initialized - or may be called whenever the
			/// DictionarySplits collection is Cleared.
			///
			if (this.wasDictionaryInitialized)
			{
				// Removal works with a new delegate because delegates compare equal by target and
				// method.
				this.trueGridMain.RowColChange -= new RowColChangeEventHandler(this.trueGridMain_RowColChange);
				this.trueGridMain.SplitChange -= new System.EventHandler(this.trueGridMain_SplitChange);
				// Clearing the binding drops the drop-down's link to the last dictionary source.
				this.trueCboMain.SetDataBinding(null, string.Empty, true);
				this.wasDictionaryInitialized = false;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Termination must run before TrueGridMain is cleared, because the setter ignores
				// changes while initialized. This order lets the drop-down be detached from the
				// grid's controls.
				this.DictionarySplitsTerminate();
				if (this.trueGridMain != null)
				{
					this.TrueGridMain = null;
				}
				if (this.dViewSorter != null)
				{
					this.dViewSorter.Dispose();
					this.dViewSorter = null;
				}
				if (this.splitColl != null)
				{
					this.splitColl.Clear();
					this.splitColl = null;
				}
				if (this.trueCboMain != null)
				{
					this.trueCboMain.Dispose();
					this.trueCboMain = null;
				}
			}
			base.Dispose( disposing );
		}

		public event EventHandler DropDownOpen;

		protected virtual void OnDropDownOpen(EventArgs e)
		{
			if (DropDownOpen != null)
			{
				DropDownOpen(this, e);
			}
		}

		public event EventHandler DropDownClose;

		protected virtual void OnDropDownClose(EventArgs e)
		{
			if (DropDownClose != null)
			{
				DropDownClose(this, e);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            C1.Win.C1TrueDBGrid.Style style1 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style2 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style3 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style4 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style5 = new C1.Win.C1TrueDBGrid.Style();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DictionaryDropDown));
            C1.Win.C1TrueDBGrid.Style style6 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style7 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style8 = new C1.Win.C1TrueDBGrid.Style();
            this.trueCboMain = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            this.dViewSorter = new System.Data.DataView();
            ((System.ComponentModel.ISupportInitialize)(this.trueCboMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewSorter)).BeginInit();
            // 
            // trueCboMain
            // 
            this.trueCboMain.AllowColMove = false;
            this.trueCboMain.AllowColSelect = false;
            this.trueCboMain.AllowFilter = false;
            this.trueCboMain.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.trueCboMain.AllowSort = false;
            this.trueCboMain.AlternatingRows = false;
            this.trueCboMain.CaptionStyle = style1;
            this.trueCboMain.ColumnCaptionHeight = 17;
            this.trueCboMain.ColumnFooterHeight = 17;
            this.trueCboMain.EvenRowStyle = style2;
            this.trueCboMain.ExtendRightColumn = true;
            this.trueCboMain.FetchRowStyles = false;
            this.trueCboMain.FooterStyle = style3;
            this.trueCboMain.HeadingStyle = style4;
            this.trueCboMain.HighLightRowStyle = style5;
            this.trueCboMain.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboMain.Images"))));
            this.trueCboMain.Location = new System.Drawing.Point(17, 17);
            this.trueCboMain.Name = "trueCboMain";
            this.trueCboMain.OddRowStyle = style6;
            this.trueCboMain.RecordSelectorStyle = style7;
            this.trueCboMain.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.trueCboMain.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.trueCboMain.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.trueCboMain.ScrollTips = false;
            this.trueCboMain.Size = new System.Drawing.Size(200, 120);
            this.trueCboMain.Style = style8;
            this.trueCboMain.TabIndex = 0;
            this.trueCboMain.ValueTranslate = true;
            this.trueCboMain.Visible = false;
            this.trueCboMain.DropDownClose += new System.EventHandler(this.trueCboMain_DropDownClose);
            this.trueCboMain.DropDownOpen += new System.EventHandler(this.trueCboMain_DropDownOpen);
            this.trueCboMain.PropBag = resources.GetString("trueCboMain.PropBag");
            // 
            // dViewSorter
            // 
            this.dViewSorter.AllowDelete = false;
            this.dViewSorter.AllowEdit = false;
            this.dViewSorter.AllowNew = false;
            ((System.ComponentModel.ISupportInitialize)(this.trueCboMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewSorter)).EndInit();

		}
		#endregion

		private void UpdateDropDownDataSource(int splitIndex, int columnIndex, bool forceUpdate)
		{
			// Cells that have no item, or only a disabled one, leave the current binding
			// unchanged.
			DictionaryColumnItem item = this.splitColl[splitIndex,columnIndex];
			if (item != null && item.Enabled)
			{
				// Without forceUpdate, a rebind happens only when the source or member differs
				// from the drop-down's current ones. Moving between columns that share a
				// dictionary therefore causes no reset.
				if (forceUpdate || 
					this.trueCboMain.DataSource != item.DataSource || 
					this.trueCboMain.DataMember != item.DataMember)
				{
					// Column 0 is fed by the key field and column 1 by the description field.
					// Widths are reapplied from the current settings on every rebind.
					this.trueCboMain.Columns[0].DataField = item.KeyFieldName;
					this.trueCboMain.Columns[1].DataField = item.DescriptionFieldName;
					this.trueCboMain.DataField = item.KeyFieldName;
					this.trueCboMain.DisplayColumns[0].Width = this.keyFieldWidth;
					this.trueCboMain.DisplayColumns[1].Width = this.descriptionFieldWidth;
					if (item.DataSource is DataSet)
					{
						// For a DataSet, DataMember names the table. The view wraps that table, so
						// the view itself is bound with an empty member.
						this.dViewSorter.Table = ((DataSet)item.DataSource).Tables[item.DataMember];
						this.dViewSorter.Sort = item.KeyFieldName;
						this.trueCboMain.SetDataBinding(this.dViewSorter, string.Empty, true);
					}
					else if (item.DataSource is DataTable)
					{
						this.dViewSorter.Table = (DataTable)item.DataSource;
						this.dViewSorter.Sort = item.KeyFieldName;
						this.trueCboMain.SetDataBinding(this.dViewSorter, string.Empty, true);

					}
					else
					{
						// Any other source type is bound as given, with its own member and no
						// sorting.
						this.trueCboMain.SetDataBinding(item.DataSource, item.DataMember, true);
					}

				}
			}
		}

		/// <summary>
		/// Called from the constructor and from both width setters, so a width change takes effect
		/// immediately rather than on the next rebind.
		/// </summary>
		private void UpdateDropDownWidth()
		{
			this.trueCboMain.DisplayColumns[0].Width = this.keyFieldWidth;
			this.trueCboMain.DisplayColumns[1].Width = this.descriptionFieldWidth;
			this.trueCboMain.Width = this.keyFieldWidth + this.descriptionFieldWidth + DROP_DOWN_EXTRA_WIDTH;
		}
		
		private void trueGridMain_RowColChange(object sender, RowColChangeEventArgs ea)
		{
			// Reacts only to a move to a different, valid column; a row-only move keeps the same
			// dictionary.
			if (this.trueGridMain.Col >= 0 && this.trueGridMain.Col != ea.LastCol)
			{
				/// The row number should not change and Col != last - row or col change
				///
				this.UpdateDropDownDataSource(this.trueGridMain.SplitIndex,this.trueGridMain.Col,false);
			}
		}
		
		private void trueGridMain_SplitChange(object sender, System.EventArgs ea)
		{
			// Covers a split change without a column change; lastSplitIndex remembers the split
			// already served so that repeated events do nothing.
			if (this.trueGridMain.SplitIndex >= 0 && this.trueGridMain.SplitIndex != this.lastSplitIndex)
			{
				/// Split need only change. Forth case - Row , col AND Split change -
				/// Is already covered in the RowCOlChange event.
				///
				this.UpdateDropDownDataSource(this.trueGridMain.SplitIndex,this.trueGridMain.Col,false);
				this.lastSplitIndex = this.trueGridMain.SplitIndex;
			}
		}
		
		/// <summary>
		/// Re-raises the drop-down's close as this component's DropDownClose event; the open
		/// handler below does the same for DropDownOpen.
		/// </summary>
		private void trueCboMain_DropDownClose(object sender, System.EventArgs e)
		{
			this.OnDropDownClose(e);
		}
		
		private void trueCboMain_DropDownOpen(object sender, System.EventArgs e)
		{
			this.OnDropDownOpen(e);
		}
	}
}
