/*
 * Hosts a modal grid dialog for viewing, picking and editing personal/address records held by a
 * VAddressPicker object, which the caller assigns through VAddressPickerObj before showing the
 * form. Assigning the picker loads the dictionary tables, binds the grid to the picker's DataView,
 * configures columns and menus from the picker's static column tables, and restores the role
 * filter and the previously selected ADDR_NR. Grid events then keep button and menu states in step
 * with the current row, attach cascading dictionary drop-downs to the current column, validate
 * rows before they are committed, and route deletes and address-number changes through the picker.
 * Edits are pushed with ExportData, either after each grid change when ImmediateUpdate is set or
 * on OK when UpdateOnApply is set; OK writes SelectedRowIndex and Cancel may call ImportData.
 */
using System;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.ForesTax.Windows.Components;
using TalvaVo.Logging;

namespace TalvaVo.ForesTax.Windows.Forms
{
  /// <summary>
  /// Okno dialogowe do edycji danych osobowo-adresowych
  /// </summary>
  internal class FormVAddressPicker : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOk;
    /// <summary>
    /// Wymagana zmienna projektanta.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Panel pnlButtons;
    private C1.Win.C1TrueDBGrid.C1TrueDBGrid trueGridVAddress;
    /// <summary>
    /// Not attached to any control by the designer; RefreshAddressData fills it with one item per
    /// display column and merges those items into the Columns submenu of ctxMenuEdit.
    /// </summary>
    private System.Windows.Forms.ContextMenu ctxMenuHeaders;
    /// <summary>
    /// Single drop-down shared by every dictionary column; SetColumnDropDown rebinds it to
    /// whichever column is current.
    /// </summary>
    private C1.Win.C1TrueDBGrid.C1TrueDBDropdown trueCboVAddressDict;
    /// <summary>
    /// Shared view over whichever dictionary table the current column uses; its table, sort and
    /// filter are replaced on each column or row change.
    /// </summary>
    private System.Data.DataView dViewVAddressDict;
    private TalvaVo.ForesTax.Data.ForesTaxParcelDictionariesDS parcelDictDS;
    private ComboBox cboAddressRoleFl;
    private Label lblAddressRoleFl;
    private GroupBox grpBoxFilter;
    private DataSet dSetMain;
    /// <summary>
    /// Local flag-to-name table built by InitializeFilter and used as the drop-down source for the
    /// ADDRESS_ROLE_FL column.
    /// </summary>
    private DataTable dTabAddressRoleDict;
    private DataColumn dataColumn1;
    private DataColumn dataColumn2;
    private System.Windows.Forms.ContextMenu ctxMenuEdit;
    private System.Windows.Forms.MenuItem miEditChangeAddrNr;
    private System.Windows.Forms.MenuItem miEditSeparator1;
    private System.Windows.Forms.MenuItem miEditDelete;
    /// <summary>
    /// Null until VAddressPickerObj is set; several grid event handlers dereference it without a
    /// null check.
    /// </summary>
    private VAddressPicker vAddressPicker;
    private System.Windows.Forms.MenuItem miEditSeparator2;
    private System.Windows.Forms.MenuItem miEditColumns;

    /// <summary>
    /// Set after a grid update or delete and cleared on refresh and on OK; it decides whether
    /// Cancel calls ImportData and whether changing an address number first asks to discard
    /// changes.
    /// </summary>
    private bool wasDataChanged;

    public FormVAddressPicker()
    {
      // InitializeFilter must run after InitializeComponent because it appends to the combo box
      // and the role table that the designer code creates.
      this.InitializeComponent();

      this.vAddressPicker = null;
      this.wasDataChanged = false;

      this.InitializeFilter();
    }

    public VAddressPicker VAddressPickerObj
    {
      set
      {
        // Reassigning the same picker does nothing, so no dictionary reload or grid rebind
        // happens.
        if (this.vAddressPicker != value)
        {
          this.vAddressPicker = value;

          // Przy podglądzie danych osobowo-adresowych oraz edycji i próbie zmiany
          // numeru adresowego komunikuje się bezpośrednio z bazą przez obiekt 
          // VAddressPicker (a więc nie ma dokonywane żadne stronicowanie po 
          // tym obiekcie). Zatem ten obiekt jest wyposażony w DataSet 
          // tabel-słowników, które muszą być załadownane.
          this.btnOk.Visible = true;
          if (this.vAddressPicker != null)
          {
            this.parcelDictDS.FillTables(this.vAddressPicker.BaseManager);

            // With any edit permission Enter is not mapped to OK, so pressing Enter in the grid
            // does not close the dialog while a row is being edited; a read-only picker lets Enter
            // act as OK.
            if (this.vAddressPicker.AllowAddNew ||
              this.vAddressPicker.AllowDelete ||
              this.vAddressPicker.AllowUpdate)
            {
              this.btnOk.Visible = !this.vAddressPicker.HideOkButton;
              this.AcceptButton = null;
            }
            else
              this.AcceptButton = this.btnOk;
            this.cboAddressRoleFl.Enabled = !this.vAddressPicker.LockAddressRoleFilter;
          }
          else
            this.cboAddressRoleFl.Enabled = false;

          this.RefreshAddressData();
        }
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only designer-owned components are disposed here; the picker assigned from outside is not
      // disposed by this form.
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Yes/No question box owned by this form and titled with the form caption; callers go on only
    /// on Yes.
    /// </summary>
    private System.Windows.Forms.DialogResult ShowQuestionMessage(string message)
    {
      return MessageBox.Show(this, message, this.Text,
        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVAddressPicker));
      C1.Win.C1TrueDBGrid.Style style1 = new C1.Win.C1TrueDBGrid.Style();
      C1.Win.C1TrueDBGrid.Style style2 = new C1.Win.C1TrueDBGrid.Style();
      C1.Win.C1TrueDBGrid.Style style3 = new C1.Win.C1TrueDBGrid.Style();
      C1.Win.C1TrueDBGrid.Style style4 = new C1.Win.C1TrueDBGrid.Style();
      C1.Win.C1TrueDBGrid.Style style5 = new C1.Win.C1TrueDBGrid.Style();
      C1.Win.C1TrueDBGrid.Style style6 = new C1.Win.C1TrueDBGrid.Style();
      C1.Win.C1TrueDBGrid.Style style7 = new C1.Win.C1TrueDBGrid.Style();
      C1.Win.C1TrueDBGrid.Style style8 = new C1.Win.C1TrueDBGrid.Style();
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.trueGridVAddress = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
      this.ctxMenuEdit = new System.Windows.Forms.ContextMenu();
      this.miEditChangeAddrNr = new System.Windows.Forms.MenuItem();
      this.miEditSeparator1 = new System.Windows.Forms.MenuItem();
      this.miEditColumns = new System.Windows.Forms.MenuItem();
      this.miEditSeparator2 = new System.Windows.Forms.MenuItem();
      this.miEditDelete = new System.Windows.Forms.MenuItem();
      this.ctxMenuHeaders = new System.Windows.Forms.ContextMenu();
      this.trueCboVAddressDict = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
      this.dViewVAddressDict = new System.Data.DataView();
      this.parcelDictDS = new TalvaVo.ForesTax.Data.ForesTaxParcelDictionariesDS(this.components);
      this.grpBoxFilter = new System.Windows.Forms.GroupBox();
      this.cboAddressRoleFl = new System.Windows.Forms.ComboBox();
      this.lblAddressRoleFl = new System.Windows.Forms.Label();
      this.dSetMain = new System.Data.DataSet();
      this.dTabAddressRoleDict = new System.Data.DataTable();
      this.dataColumn1 = new System.Data.DataColumn();
      this.dataColumn2 = new System.Data.DataColumn();
      this.pnlButtons.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trueGridVAddress)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.trueCboVAddressDict)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dViewVAddressDict)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.parcelDictDS)).BeginInit();
      this.grpBoxFilter.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dSetMain)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dTabAddressRoleDict)).BeginInit();
      this.SuspendLayout();
      // 
      // pnlButtons
      // 
      this.pnlButtons.Controls.Add(this.btnOk);
      this.pnlButtons.Controls.Add(this.btnCancel);
      this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlButtons.Location = new System.Drawing.Point(0, 231);
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Size = new System.Drawing.Size(482, 40);
      this.pnlButtons.TabIndex = 100;
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.Enabled = false;
      this.btnOk.Location = new System.Drawing.Point(288, 8);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(88, 24);
      this.btnOk.TabIndex = 1;
      this.btnOk.Text = "OK";
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.Location = new System.Drawing.Point(384, 8);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(88, 24);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Zamknij";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // trueGridVAddress
      // 
      this.trueGridVAddress.AllowColMove = false;
      this.trueGridVAddress.AllowColSelect = false;
      this.trueGridVAddress.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
      this.trueGridVAddress.ContextMenu = this.ctxMenuEdit;
      this.trueGridVAddress.Dock = System.Windows.Forms.DockStyle.Fill;
      this.trueGridVAddress.GroupByCaption = "Drag a column header here to group by that column";
      this.trueGridVAddress.Images.Add(((System.Drawing.Image)(resources.GetObject("trueGridVAddress.Images"))));
      this.trueGridVAddress.Location = new System.Drawing.Point(0, 56);
      this.trueGridVAddress.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightRow;
      this.trueGridVAddress.MultiSelect = C1.Win.C1TrueDBGrid.MultiSelectEnum.None;
      this.trueGridVAddress.Name = "trueGridVAddress";
      this.trueGridVAddress.PreviewInfo.Location = new System.Drawing.Point(0, 0);
      this.trueGridVAddress.PreviewInfo.Size = new System.Drawing.Size(0, 0);
      this.trueGridVAddress.PreviewInfo.ZoomFactor = 75;
      this.trueGridVAddress.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("trueGridVAddress.PrintInfo.PageSettings")));
      this.trueGridVAddress.Size = new System.Drawing.Size(482, 175);
      this.trueGridVAddress.TabIndex = 0;
      this.trueGridVAddress.Text = "c1TrueDBGrid1";
      this.trueGridVAddress.WrapCellPointer = true;
      this.trueGridVAddress.BeforeColEdit += new C1.Win.C1TrueDBGrid.BeforeColEditEventHandler(this.trueGridVAddress_BeforeColEdit);
      this.trueGridVAddress.DoubleClick += new System.EventHandler(this.trueGridVAddress_DoubleClick);
      this.trueGridVAddress.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridVAddress_BeforeUpdate);
      this.trueGridVAddress.BeforeDelete += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridVAddress_BeforeDelete);
      this.trueGridVAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trueGridVAddress_KeyDown);
      this.trueGridVAddress.AfterDelete += new System.EventHandler(this.trueGridVAddress_AfterDelete);
      this.trueGridVAddress.AfterUpdate += new System.EventHandler(this.trueGridVAddress_AfterUpdate);
      this.trueGridVAddress.AfterColUpdate += new C1.Win.C1TrueDBGrid.ColEventHandler(this.trueGridVAddress_AfterColUpdate);
      this.trueGridVAddress.RowColChange += new C1.Win.C1TrueDBGrid.RowColChangeEventHandler(this.trueGridVAddress_RowColChange);
      this.trueGridVAddress.PropBag = ((string)(resources.GetObject("trueGridVAddress.PropBag")));
      // 
      // ctxMenuEdit
      // 
      this.ctxMenuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miEditChangeAddrNr,
            this.miEditSeparator1,
            this.miEditColumns,
            this.miEditSeparator2,
            this.miEditDelete});
      // 
      // miEditChangeAddrNr
      // 
      this.miEditChangeAddrNr.Index = 0;
      this.miEditChangeAddrNr.Text = "Zmień &numer adresowy";
      this.miEditChangeAddrNr.Click += new System.EventHandler(this.miEditChangeAddrNr_Click);
      // 
      // miEditSeparator1
      // 
      this.miEditSeparator1.Index = 1;
      this.miEditSeparator1.Text = "-";
      // 
      // miEditColumns
      // 
      this.miEditColumns.Index = 2;
      this.miEditColumns.Text = "&Kolumny";
      // 
      // miEditSeparator2
      // 
      this.miEditSeparator2.Index = 3;
      this.miEditSeparator2.Text = "-";
      // 
      // miEditDelete
      // 
      this.miEditDelete.Index = 4;
      this.miEditDelete.Text = "&Usuń";
      this.miEditDelete.Click += new System.EventHandler(this.miEditDelete_Click);
      // 
      // trueCboVAddressDict
      // 
      this.trueCboVAddressDict.AllowColMove = false;
      this.trueCboVAddressDict.AllowColSelect = false;
      this.trueCboVAddressDict.AllowFilter = false;
      this.trueCboVAddressDict.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
      this.trueCboVAddressDict.AlternatingRows = false;
      this.trueCboVAddressDict.CaptionStyle = style1;
      this.trueCboVAddressDict.ColumnCaptionHeight = 17;
      this.trueCboVAddressDict.ColumnFooterHeight = 17;
      this.trueCboVAddressDict.ColumnHeaders = false;
      this.trueCboVAddressDict.DataField = "COUNTY_CD";
      this.trueCboVAddressDict.EvenRowStyle = style2;
      this.trueCboVAddressDict.FetchRowStyles = false;
      this.trueCboVAddressDict.FooterStyle = style3;
      this.trueCboVAddressDict.HeadingStyle = style4;
      this.trueCboVAddressDict.HighLightRowStyle = style5;
      this.trueCboVAddressDict.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboVAddressDict.Images"))));
      this.trueCboVAddressDict.Location = new System.Drawing.Point(125, 87);
      this.trueCboVAddressDict.Name = "trueCboVAddressDict";
      this.trueCboVAddressDict.OddRowStyle = style6;
      this.trueCboVAddressDict.RecordSelectorStyle = style7;
      this.trueCboVAddressDict.RowDivider.Color = System.Drawing.Color.DarkGray;
      this.trueCboVAddressDict.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
      this.trueCboVAddressDict.RowSubDividerColor = System.Drawing.Color.DarkGray;
      this.trueCboVAddressDict.ScrollTips = false;
      this.trueCboVAddressDict.Size = new System.Drawing.Size(259, 113);
      this.trueCboVAddressDict.Style = style8;
      this.trueCboVAddressDict.TabIndex = 34;
      this.trueCboVAddressDict.TabStop = false;
      this.trueCboVAddressDict.Text = "c1TrueDBDropdown1";
      this.trueCboVAddressDict.Visible = false;
      this.trueCboVAddressDict.PropBag = ((string)(resources.GetObject("trueCboVAddressDict.PropBag")));
      // 
      // dViewVAddressDict
      // 
      this.dViewVAddressDict.AllowDelete = false;
      this.dViewVAddressDict.AllowEdit = false;
      this.dViewVAddressDict.AllowNew = false;
      // 
      // grpBoxFilter
      // 
      this.grpBoxFilter.Controls.Add(this.cboAddressRoleFl);
      this.grpBoxFilter.Controls.Add(this.lblAddressRoleFl);
      this.grpBoxFilter.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpBoxFilter.Location = new System.Drawing.Point(0, 0);
      this.grpBoxFilter.Name = "grpBoxFilter";
      this.grpBoxFilter.Size = new System.Drawing.Size(482, 56);
      this.grpBoxFilter.TabIndex = 35;
      this.grpBoxFilter.TabStop = false;
      this.grpBoxFilter.Text = "Filtr";
      this.grpBoxFilter.Visible = false;
      // 
      // cboAddressRoleFl
      // 
      this.cboAddressRoleFl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboAddressRoleFl.Items.AddRange(new object[] {
            "<Wszystkie>",
            "Pracownicy i usługodawcy"});
      this.cboAddressRoleFl.Location = new System.Drawing.Point(112, 24);
      this.cboAddressRoleFl.Name = "cboAddressRoleFl";
      this.cboAddressRoleFl.Size = new System.Drawing.Size(136, 21);
      this.cboAddressRoleFl.TabIndex = 3;
      this.cboAddressRoleFl.SelectionChangeCommitted += new System.EventHandler(this.cboAddressRoleFl_SelectionChangeCommitted);
      // 
      // lblAddressRoleFl
      // 
      this.lblAddressRoleFl.Location = new System.Drawing.Point(16, 24);
      this.lblAddressRoleFl.Name = "lblAddressRoleFl";
      this.lblAddressRoleFl.Size = new System.Drawing.Size(96, 23);
      this.lblAddressRoleFl.TabIndex = 0;
      this.lblAddressRoleFl.Text = "Rodzaj adresu";
      this.lblAddressRoleFl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // dSetMain
      // 
      this.dSetMain.DataSetName = "NewDataSet";
      this.dSetMain.Locale = new System.Globalization.CultureInfo("pl-PL");
      this.dSetMain.Tables.AddRange(new System.Data.DataTable[] {
            this.dTabAddressRoleDict});
      // 
      // dTabAddressRoleDict
      // 
      this.dTabAddressRoleDict.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2});
      this.dTabAddressRoleDict.TableName = "ADDRESS_ROLE_DICT";
      // 
      // dataColumn1
      // 
      this.dataColumn1.ColumnName = "ADDRESS_ROLE_FL";
      this.dataColumn1.MaxLength = 1;
      // 
      // dataColumn2
      // 
      this.dataColumn2.ColumnName = "ADDRESS_ROLE_NAME";
      // 
      // FormVAddressPicker
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(482, 271);
      this.Controls.Add(this.trueCboVAddressDict);
      this.Controls.Add(this.trueGridVAddress);
      this.Controls.Add(this.pnlButtons);
      this.Controls.Add(this.grpBoxFilter);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(400, 250);
      this.Name = "FormVAddressPicker";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Dane osobowo-adresowe";
      this.pnlButtons.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.trueGridVAddress)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.trueCboVAddressDict)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dViewVAddressDict)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.parcelDictDS)).EndInit();
      this.grpBoxFilter.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dSetMain)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dTabAddressRoleDict)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Clamps the grid row to the picker's range before storing it: with RowCount 3 and grid row 5
    /// the stored index is 2, and any negative row becomes -1, meaning nothing selected.
    /// </summary>
    private void ApplySelectedRow()
    {
      int trueGridRow = this.trueGridVAddress.Row;

      if (trueGridRow >= this.vAddressPicker.RowCount)
        trueGridRow = this.vAddressPicker.RowCount - 1;   // Zaszła zmiana w trakcie przeglądania?
      else if (trueGridRow < 0)
        trueGridRow = -1;

      // When UpdateOnApply is set a failed export returns early, so the dialog stays open with its
      // edits and no selection is written.
      if (this.vAddressPicker.UpdateOnApply)
      {
        if (!this.UpdateCurrentData())
          return;
      }

      this.vAddressPicker.SelectedRowIndex = trueGridRow;
      this.wasDataChanged = false;
      // Setting DialogResult closes the modal dialog and returns OK to the caller.
      this.DialogResult = DialogResult.OK;
    }

    private void EnableByRowChange()
    {
      int trueGridRow = this.trueGridVAddress.Row;

      // A row counts only if it lies inside the picker's current DataView; the new-row position
      // past the last row, or no picker, disables OK and both edit menu items.
      bool rowOk = (trueGridRow >= 0 && this.vAddressPicker != null &&
        trueGridRow < this.vAddressPicker.DataView.Count);

      this.btnOk.Enabled = rowOk;
      // Changing an address number is tied to the AllowAddNew permission, not to AllowUpdate.
      this.miEditChangeAddrNr.Enabled = (rowOk && this.vAddressPicker.AllowAddNew);
      this.miEditDelete.Enabled = (rowOk && this.vAddressPicker.AllowDelete);
    }

    private void FindSelectedAddrNr()
    {
      // Scans grid rows in display order and stops at the first whose ADDR_NR equals the picker's
      // SelectedAddrNr; a null or DBNull selection, or no match, clears the grid position to -1.
      object selectedAddrNr = this.vAddressPicker.SelectedAddrNr;
      if (selectedAddrNr != null && selectedAddrNr != System.DBNull.Value)
      {
        int count = this.vAddressPicker.DataView.Count;
        C1DataColumn dataColumn = this.trueGridVAddress.Columns["ADDR_NR"];
        for (int idx = 0; idx < count; idx++)
        {
          if ((int)selectedAddrNr == (int)dataColumn.CellValue(idx))
          {
            this.trueGridVAddress.Bookmark = idx;
            this.trueGridVAddress.Row = idx;
            return;
          }
        }
      }

      this.trueGridVAddress.Bookmark = -1;
      this.trueGridVAddress.Row = -1;
    }

    private void InitializeFilter()
    {
      // The designer already put two fixed entries at combo indexes 0 and 1, so the flags appended
      // here start at index 2; RefreshAddressData and UpdateAddressRoleFilter both depend on this
      // offset of 2.
      this.cboAddressRoleFl.Items.AddRange(VAddressPicker.ADDRESS_ROLE_FL_TAB);

      // Rows.Add builds a new DataRow from the array's values, so one buffer array serves every
      // iteration; ADDRESS_ROLE_NAME_TAB must be at least as long as ADDRESS_ROLE_FL_TAB.
      object[] filterRoleRow = new object[2];
      for (int idx = 0; idx < VAddressPicker.ADDRESS_ROLE_FL_TAB.Length; idx++)
      {
        filterRoleRow[0] = VAddressPicker.ADDRESS_ROLE_FL_TAB[idx];
        filterRoleRow[1] = VAddressPicker.ADDRESS_ROLE_NAME_TAB[idx];
        this.dTabAddressRoleDict.Rows.Add(filterRoleRow);
      }
    }

    private void RefreshAddressData()
    {
      this.wasDataChanged = false;
      string addressRoleFilter = string.Empty;

      if (this.vAddressPicker != null)
      {
        // The row filter is cleared before binding so the grid starts from the unfiltered view;
        // the role filter is read first and reapplied at the end of this method.
        this.vAddressPicker.DataView.RowFilter = string.Empty;
        addressRoleFilter = this.vAddressPicker.AddressRoleFilter;

        this.trueGridVAddress.SetDataBinding(this.vAddressPicker.DataView, string.Empty);

        // Konfiguracja canvasa
        C1DataColumnCollection columns = this.trueGridVAddress.Columns;
        C1DisplayColumnCollection displayCols = this.trueGridVAddress.Splits[0].DisplayColumns;

        this.ctxMenuHeaders.MenuItems.Clear();
        int columnsCount = columns.Count;
        if (columnsCount > 0)
        {
          // The COLUMN_ tables are parallel arrays indexed together; names missing from the bound
          // view are skipped, and DataWidth is set only for positive maximum lengths.
          for (int idx = 0; idx < VAddressPicker.COLUMN_NAMES.Length; idx++)
          {
            C1DataColumn column = columns[VAddressPicker.COLUMN_NAMES[idx]];
            if (column != null)
            {
              column.Caption = VAddressPicker.COLUMN_CAPTIONS[idx];
              if (VAddressPicker.COLUMN_MAX_LENGTHS[idx] > 0)
                column.DataWidth = VAddressPicker.COLUMN_MAX_LENGTHS[idx];
              if (VAddressPicker.COLUMN_TYPES[idx] == typeof(bool))
                column.ValueItems.Presentation = C1.Win.C1TrueDBGrid.PresentationEnum.CheckBox;

              displayCols[VAddressPicker.COLUMN_NAMES[idx]].Visible = VAddressPicker.COLUMN_VISIBLE_DEF_TAB[idx];

              if (idx == 0)
                displayCols[VAddressPicker.COLUMN_NAMES[idx]].Width = 48;
            }
          }

          EventHandler showClickHandler = new EventHandler(this.miHeaderItem_Click);
          // Menu items are created in display-column order, so miHeaderItem_Click can use a menu
          // item's Index as the display column index.
          for (int idx = 0; idx < displayCols.Count; idx++)
          {
            MenuItem menuItem = new MenuItem(displayCols[idx].Name, showClickHandler);
            menuItem.Checked = displayCols[idx].Visible;
            this.ctxMenuHeaders.MenuItems.Add(menuItem);
          }
        }

        // The Columns submenu is cleared before merging so repeated refreshes do not pile up
        // duplicate items.
        this.miEditColumns.MenuItems.Clear();
        this.miEditColumns.MergeMenu(this.ctxMenuHeaders);

        this.trueGridVAddress.AllowAddNew = this.vAddressPicker.AllowAddNew;
        this.trueGridVAddress.AllowDelete = this.vAddressPicker.AllowDelete;
        this.trueGridVAddress.AllowSort = this.vAddressPicker.AllowSorting;
        this.trueGridVAddress.AllowUpdate = this.vAddressPicker.AllowUpdate;
        this.trueGridVAddress.AllowUpdateOnBlur = this.vAddressPicker.AllowUpdate;
        this.trueGridVAddress.FilterBar = this.vAddressPicker.ShowFilterBar;

        if (this.vAddressPicker.SelectionMode)
          this.trueGridVAddress.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightRowRaiseCell;
        else
          this.trueGridVAddress.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.DottedCellBorder;

        this.FindSelectedAddrNr();
      }
      else
        this.trueGridVAddress.SetDataBinding(null, string.Empty);

      // Filtry
      int filterIdx;
      // Maps the stored filter back to a combo index: "" gives 0; "'P','U'" is trimmed to P','U,
      // whose comma gives 1; a single quoted flag at position i of ADDRESS_ROLE_FL_TAB gives i +
      // 2; an unknown flag falls back to 0.
      addressRoleFilter = addressRoleFilter.Trim('\'');
      if (addressRoleFilter.Length == 0)
        this.cboAddressRoleFl.SelectedIndex = 0;
      else if (addressRoleFilter.IndexOf(',') > 0)
        this.cboAddressRoleFl.SelectedIndex = 1;
      else
      {
        filterIdx = Array.IndexOf<string>(VAddressPicker.ADDRESS_ROLE_FL_TAB, addressRoleFilter);
        if (filterIdx >= 0)
          filterIdx += 2;
        else
          filterIdx = 0;
        this.cboAddressRoleFl.SelectedIndex = filterIdx;
      }

      // Writing the filter back from the combo stores it in the form UpdateAddressRoleFilter
      // produces, so an unknown flag becomes an empty filter.
      if (this.vAddressPicker != null)
        this.UpdateAddressRoleFilter();
    }

    /// <summary>
    /// Picks the dictionary for the current column; district and municipality lists are filtered by
    /// the current row's county (and district) codes, so a row with county 02 sees only districts
    /// where [COUNTY_CD]='02'. Columns not listed keep whatever drop-down they already had.
    /// </summary>
    private void SetColumnDictionary(int columnIndex)
    {
      if (columnIndex >= 0)
      {
        C1DataColumnCollection columns = this.trueGridVAddress.Columns;
        string columnName = columns[columnIndex].DataField.ToUpper();

        switch (columnName)
        {
          case "COUNTY_CD":
            this.SetColumnDropDown(columns[columnIndex],
              this.parcelDictDS.DataSet.Tables["COUNTY"],
              columnName, "COUNTY_NAME", string.Empty);
            break;

          case "DISTRICT_CD":
            this.SetColumnDropDown(columns[columnIndex],
              this.parcelDictDS.DataSet.Tables["DISTRICT"],
              columnName, "DISTRICT_NAME", string.Format("[COUNTY_CD]='{0}'", columns["COUNTY_CD"].Value));
            break;

          case "MUNICIPALITY_CD":
            this.SetColumnDropDown(columns[columnIndex],
              this.parcelDictDS.DataSet.Tables["MUNICIPALITY"],
              columnName, "MUNICIPALITY_NAME",
              string.Format("[COUNTY_CD]='{0}' AND [DISTRICT_CD]='{1}'",
              columns["COUNTY_CD"].Value, columns["DISTRICT_CD"].Value));
            break;

          case "ADDRESS_ROLE_FL":
            this.SetColumnDropDown(columns[columnIndex],
              this.dTabAddressRoleDict,
              columnName,
              "ADDRESS_ROLE_NAME",
              string.Empty);
            break;
        }
      }
    }

    private void SetColumnDropDown(C1.Win.C1TrueDBGrid.C1DataColumn column,
      System.Data.DataTable table, string keyFieldName, string descFieldName, string rowFilter)
    {
      this.dViewVAddressDict.Table = table;
      this.dViewVAddressDict.Sort = keyFieldName;
      this.dViewVAddressDict.RowFilter = rowFilter;

      // A drop-down is attached only when the filtered dictionary has rows; an empty list detaches
      // it so the cell is edited as plain text.
      if (this.dViewVAddressDict.Count > 0)
      {
        this.trueGridVAddress.Splits[0].DisplayColumns[column.DataField].AutoComplete = true;
        this.trueGridVAddress.Splits[0].DisplayColumns[column.DataField].AutoDropDown = true;

        // The shared drop-down is expected to have at least two columns: key first, description
        // second.
        this.trueCboVAddressDict.Columns[0].DataField = keyFieldName;
        this.trueCboVAddressDict.Columns[1].DataField = descFieldName;
        this.trueCboVAddressDict.DataField = keyFieldName;
        this.trueCboVAddressDict.SetDataBinding(this.dViewVAddressDict, string.Empty, true);

        column.DropDown = this.trueCboVAddressDict;
      }
      else
        column.DropDown = null;
    }

    /// <summary>
    /// Returns false after a failed ExportData, so ApplySelectedRow keeps the dialog open; the
    /// after-delete and after-update handlers ignore the result.
    /// </summary>
    private bool UpdateCurrentData()
    {
      try
      {
        this.vAddressPicker.ExportData();

        return true;
      }
      catch (Exception ex)
      {
        Logger.Error("ShowDialog(...)", ex);
        if (ex.InnerException != null)
          Logger.Error("ShowDialog(...): InnerException", ex.InnerException);

        // After a failed export the picker's data is imported again before the warning is shown.
        this.vAddressPicker.ImportData();
        MessageBox.Show(this,
          "Błąd podczas próby aktualizacji danych osobowo-adresowych: " + ex.Message,
          this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      return false;
    }

    /// <summary>
    /// Inverse of the mapping at the end of RefreshAddressData: index 0 clears the filter, index 1
    /// selects the two flags P and U, and index n selects ADDRESS_ROLE_FL_TAB[n - 2] wrapped in
    /// single quotes.
    /// </summary>
    private void UpdateAddressRoleFilter()
    {
      int selIdx = this.cboAddressRoleFl.SelectedIndex;
      if (selIdx == 0)
        this.vAddressPicker.AddressRoleFilter = string.Empty;
      else if (selIdx == 1)
        this.vAddressPicker.AddressRoleFilter = "'P','U'";
      else
        this.vAddressPicker.AddressRoleFilter = string.Format("'{0}'", VAddressPicker.ADDRESS_ROLE_FL_TAB[selIdx - 2]);
    }

    private void btnOk_Click(object sender, System.EventArgs e)
    {
      this.ApplySelectedRow();
    }

    private void miHeaderItem_Click(object sender, EventArgs e)
    {
      MenuItem menuItem = (MenuItem)sender;
      // The checked state is the source of truth: it is flipped first and then copied to the
      // column's visibility.
      menuItem.Checked = !menuItem.Checked;

      this.trueGridVAddress.Splits[0].DisplayColumns[menuItem.Index].Visible = menuItem.Checked;
    }

    private void trueGridVAddress_RowColChange(object sender, RowColChangeEventArgs e)
    {
      int trueGridRow = this.trueGridVAddress.Row;

      // Button and menu states depend only on the row, while the dictionary must be rebound on a
      // row change too, because the district and municipality filters use the current row's codes.
      bool isRowChanged = (trueGridRow != e.LastRow);
      if (isRowChanged)
        this.EnableByRowChange();

      int trueGridCol = this.trueGridVAddress.Col;
      if (trueGridCol != e.LastCol || isRowChanged)
        this.SetColumnDictionary(trueGridCol);
    }

    private void trueGridVAddress_AfterColUpdate(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
    {
      object colValue = e.Column.DataColumn.Value;
      // Empty text is stored as DBNull so cleared cells hold no value rather than an empty string.
      if (colValue is string && ((string)colValue).Length == 0)
        e.Column.DataColumn.Value = System.DBNull.Value;

      // Runs only for a row being added, once column 0 has a value, and only in forest-range
      // editing mode.
      if (this.trueGridVAddress.AddNewMode != AddNewModeEnum.NoAddNew &&
        this.trueGridVAddress.Columns[0].Value != System.DBNull.Value &&
        this.vAddressPicker.IsForestRangeEditor)
      {
        // Uzupełnienie FR_ADDR_NR = ADDR_NR
        this.trueGridVAddress.Columns["FR_ADDR_NR"].Value =
          this.trueGridVAddress.Columns[0].Value;
      }
    }

    private void trueGridVAddress_DoubleClick(object sender, System.EventArgs e)
    {
      // Double-click and Enter pick a row only in selection mode and only when the view has rows.
      if (this.vAddressPicker.DataView.Count > 0 && this.vAddressPicker.SelectionMode)
        this.ApplySelectedRow();
    }

    private void trueGridVAddress_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (this.vAddressPicker.DataView.Count > 0 &&
        this.vAddressPicker.SelectionMode && e.KeyCode == System.Windows.Forms.Keys.Enter)
      {
        this.ApplySelectedRow();
      }
    }

    private void trueGridVAddress_BeforeColEdit(object sender, C1.Win.C1TrueDBGrid.BeforeColEditEventArgs e)
    {
      // Column 0 is read-only for existing rows; it can be typed in the filter bar or while a new
      // row is being added.
      if (e.ColIndex == 0 && !this.trueGridVAddress.FilterActive && this.trueGridVAddress.AddNewMode == AddNewModeEnum.NoAddNew)
        e.Cancel = true;
    }

    private void cboAddressRoleFl_SelectionChangeCommitted(object sender, EventArgs e)
    {
      if (this.vAddressPicker != null)
        this.UpdateAddressRoleFilter();
    }

    private void miEditChangeAddrNr_Click(object sender, EventArgs e)
    {
      if (this.vAddressPicker != null)
      {
        // Existing unsaved grid changes must be discarded by the user before the address number is
        // changed.
        if (this.wasDataChanged)
        {
          if (ShowQuestionMessage("Czy chcesz anulować zmiany dokonane do tej pory!") != DialogResult.Yes)
            return;
        }

        object addrNrValue = this.trueGridVAddress.Columns["ADDR_NR"].Value;
        // A null or DBNull ADDR_NR is not boxed as int, so the command does nothing for an empty
        // row.
        if (addrNrValue is int)
        {
          FormSelectNewAddrNr formSelNewAddrNr = new FormSelectNewAddrNr();
          formSelNewAddrNr.OldAddrNr = (int)addrNrValue;

          if (formSelNewAddrNr.ShowDialog(this) == DialogResult.OK)
          {
            try
            {
              if (!this.vAddressPicker.ChangeAddrNr((int)addrNrValue, formSelNewAddrNr.NewAddrNr))
              {
                MessageBox.Show(this,
                  "Nie udało się zmienić numeru adresowego!",
                  this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
              }
            }
            catch (Exception ex)
            {
              Logger.Error("miEditChangeAddrNr_Click(...)", ex);

              MessageBox.Show(this,
                "Wystąpił błąd przy zmianie numeru adresowego!" + Environment.NewLine +
                ex.Message,
                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
          }
        }
      }
    }

    private void miEditDelete_Click(object sender, System.EventArgs e)
    {
      if (this.vAddressPicker != null && this.vAddressPicker.AllowDelete)
      {
        if (ShowQuestionMessage("Czy na pewno chcesz usunąć wybrany wpis?") != DialogResult.Yes)
          return;

        // If the row lookup throws, the message still shows -1 as the number.
        int addrNr = -1;   // na przyszłość w formacie wyjątku
        try
        {
          int row = this.trueGridVAddress.Row;
          addrNr = (int)this.vAddressPicker.DataView[row]["ADDR_NR"];

          this.vAddressPicker.DeleteByAddrNr(addrNr);
        }
        catch (Exception ex)
        {
          Logger.Error("trueGridVAddress_BeforeDelete(...)", ex);

          MessageBox.Show(this,
            string.Format(
            "Nie udało się usunąć danych osobowo-adresowych o numerze {0}!" + Environment.NewLine +
            "Prawdopodobnie zostały one użyte w relacji z inną tabelą.", addrNr),
            this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
    }

    private void trueGridVAddress_BeforeDelete(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
    {
      if (this.vAddressPicker != null && this.vAddressPicker.AllowDelete)
      {
        // The grid's own delete is cancelled on every path; removal happens only through
        // DeleteByAddrNr on the picker.
        e.Cancel = !(
          this.ShowQuestionMessage("Czy na pewno chcesz usunąć wybrany wpis?") == DialogResult.Yes);

        if (!e.Cancel)
        {
          int addrNr = -1;   // na przyszłość w formacie wyjątku
          try
          {
            int row = this.trueGridVAddress.Row;
            addrNr = (int)this.vAddressPicker.DataView[row]["ADDR_NR"];

            this.vAddressPicker.DeleteByAddrNr(addrNr);
            e.Cancel = true;          // Pesymizm, pesymizm ...
          }
          catch (Exception ex)
          {
            Logger.Error("trueGridVAddress_BeforeDelete(...)", ex);

            e.Cancel = true;
            MessageBox.Show(this,
              string.Format(
              "Nie udało się usunąć danych osobowo-adresowych o numerze {0}!" + Environment.NewLine +
              "Prawdopodobnie zostały one użyte w relacji z inną tabelą.", addrNr),
              this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }
      }
    }

    private void trueGridVAddress_AfterDelete(object sender, System.EventArgs e)
    {
      this.wasDataChanged = true;
      // With ImmediateUpdate every delete or row commit is exported at once; otherwise changes
      // wait for OK (when UpdateOnApply is set) or for Cancel.
      if (this.vAddressPicker.ImmediateUpdate)
        this.UpdateCurrentData();
    }

    private void trueGridVAddress_AfterUpdate(object sender, System.EventArgs e)
    {
      this.wasDataChanged = true;
      if (this.vAddressPicker.ImmediateUpdate)
      {
        int trueGridRow = this.trueGridVAddress.Row;
        this.UpdateCurrentData();
        this.trueGridVAddress.Row = this.trueGridVAddress.Row; // wymuszenie update'u!?
      }
    }

    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      // ImportData is called only when edits were made and not already exported by
      // ImmediateUpdate.
      if (this.wasDataChanged && this.vAddressPicker != null && !this.vAddressPicker.ImmediateUpdate)
        this.vAddressPicker.ImportData();

      this.DialogResult = DialogResult.Cancel;
    }

    private void trueGridVAddress_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
    {
      // Column 2 must hold non-blank text; a DBNull value converts to an empty string and is
      // rejected as well, and focus moves to that column.
      if (this.trueGridVAddress.Columns[2].Value.ToString().Trim().Length == 0)
      {
        MessageBox.Show("Podaj nazwę/ nazwisko", "Błąd",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
        this.trueGridVAddress.Col = 2;
        e.Cancel = true;
        return;
      }

      if (this.trueGridVAddress.AddNewMode == C1.Win.C1TrueDBGrid.AddNewModeEnum.AddNewPending)
      {
        int addrNr = 0;
        // A value that cannot be converted leaves addrNr at 0, which skips the uniqueness check.
        try
        {
          addrNr = Convert.ToInt32(this.trueGridVAddress.Columns[0].Value);
        }
        catch
        { }

        if (addrNr > 0)
        {
          System.Data.DataRow dataRow = this.vAddressPicker.FindRowByAddrNr(addrNr);
          // A Detached result is treated as no conflict, and a number whose row is marked Deleted
          // may be reused; any other existing row makes the number a duplicate and the new row is
          // not committed.
          if (dataRow.RowState != System.Data.DataRowState.Detached)
          {
            if (dataRow.RowState == System.Data.DataRowState.Deleted)
              return;

            MessageBox.Show("Wprowadzony numer nie jest unikalny", "Błąd",
              MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.trueGridVAddress.Col = 0;
            e.Cancel = true;
          }
        }
      }
    }
  }
}
