/*
 * Hosts the parcel register: a filtered parcel list on the left, a parcel editor and a filter
 * panel on the right, and Edit and Tools menus. The form switches between three modes (viewing,
 * editing and selection), which are kept in the editorMode and selectionMode flags.
 * UpdateEditorMode and UpdateSelectionMode then bring the buttons, menu items and panels in line
 * with those flags. A change of selection in the list flows through EnableByParcelIntNum into the
 * editor and into any open subarea list. Auxiliary windows (parcel check, SWDE errors, community
 * dictionary, subarea list) are created on first use, kept in fields and reused. Their Closed
 * handlers reset those fields to null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Configuration;
using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.ForesTax.ParcelList.Controls;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.Windows;
using TalvaVo.ForesTax.Windows.Components;

namespace TalvaVo.ForesTax.ParcelList.Forms {
    public class FormParcelListEditor : System.Windows.Forms.Form {
        #region private members
        /// <summary>
        /// Current community address, handed to the editor, the list and the child windows created
        /// afterwards; starts empty and is forwarded only when it changes.
        /// </summary>
        private string communityAdress;
        /// <summary>
        /// Database manager shared by every child control and auxiliary window; may stay null until
        /// the BaseManager setter is called.
        /// </summary>
        private IDBMBaseManager baseManager;
        /// <summary>
        /// True while the right-hand editor accepts changes; while it is set, the left list panel
        /// is hidden and the Save and Cancel controls are shown.
        /// </summary>
        private Boolean editorMode;
        /// <summary>
        /// Single reusable instance of the parcel check window; null when none is open, reset by
        /// frmParcelsCheck_Closed.
        /// </summary>
        private FormParcelsCheck frmParcelsCheck;
        /// <summary>
        /// Single reusable instance of the SWDE error window; null when none is open, reset by
        /// frmParcelsSwdeErrors_Closed.
        /// </summary>
        private FormParcelsSWDEError frmParcelsSwdeErrors;
        private FormCommunity frmCommunity;
        /// <summary>
        /// Owned subarea list window; stays null until ShowFormSubareaList first runs and goes back
        /// to null on close, so EnableByParcelIntNum only syncs it while it is open.
        /// </summary>
        private FormSubareaFilteredList frmSubareaList;
        // controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnApplyFilter;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnClearFilter;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.CheckBox chBoxEditor;
        private System.Windows.Forms.CheckBox chBoxSelection;
        private System.Windows.Forms.CheckBox chBoxViewer;
        private TalvaVo.Windows.Components.MessageBoxDialog msgBoxDlg;
        private ParcelFilteredList parcelFilteredList;
        private ParcelItemEditor parcelItemEditor;
        private TalvaVo.ForesTax.ParcelList.Controls.ParcelItemFilter parcelItemFilter;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Splitter splLeft;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem miEdit;
        private System.Windows.Forms.ToolStripMenuItem miEditAddNew;
        private System.Windows.Forms.ToolStripMenuItem miEditEdit;
        private System.Windows.Forms.ToolStripMenuItem miEditUpdate;
        private System.Windows.Forms.ToolStripMenuItem miEditCancel;
        private System.Windows.Forms.ToolStripMenuItem miTools;
        private System.Windows.Forms.ToolStripMenuItem miToolsAreaUseColorsEdit;
        private System.Windows.Forms.ToolStripMenuItem miToolsShowSubareaList;
        private System.Windows.Forms.ToolStripSeparator miEditSeparator;
        private System.Windows.Forms.ToolStripMenuItem miEditDelete;
        private System.Windows.Forms.ToolStripSeparator miToolsSeparator1;
        private System.Windows.Forms.ToolStripSeparator miToolsSeparator2;
        private System.Windows.Forms.ToolStripMenuItem miToolsParcelsCheck;
        // selekcja
        private bool selectionMode;
        /// <summary>
        /// Builds the controls first, because the configuration step below writes straight into
        /// parcelFilteredList and parcelItemEditor. The two extra Tools items are added here, so
        /// they follow the designer items at the end of the menu.
        /// </summary>
        public FormParcelListEditor() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // These two items are not kept in fields, so their state is not touched by
            // UpdateEditorMode or by the other code that updates menu items.
            this.miTools.DropDownItems.Add("Słownik &obrębów", null, this.miToolShowCommunity_Click);
            this.miTools.DropDownItems.Add("&Dane osobowo-adresowe", null, this.miToolShowAddress_Click);
            this.communityAdress = string.Empty;
            this.editorMode = false;
            this.selectionMode = false;
            // inicjalizacja zmiennych
            this.frmSubareaList = null;
            // Konfiguracja
            try {
                // czytanie konfiguracji programu z aktualnej lokacji
                System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // Every configuration failure is only logged: a missing file, a missing section or
                // an exception leaves the designer defaults in place, which switch the three
                // optional columns off.
                if (configuration != null) {
                    // pobranie informacji o ustawieniach konfiguracji do zmiennej listSection
                    ParcelListSection listSection = configuration.GetSection("parcelListSettings") as ParcelListSection;
                    if (listSection != null) {
                        // The section supplies three column visibility switches, one for the list
                        // and two for the editor.
                        this.parcelFilteredList.ShowParcelIntNumColumn = listSection.ShowParcelIntNumColumn;
                        this.parcelItemEditor.ShowShapeNrColumn = listSection.ShowShapeNrColumn;
                        this.parcelItemEditor.ShowArodesIntNumColumn = listSection.ShowArodesIntNumColumn;
                    }
                    else {
                        Logger.Debug("FormParcelListEditor() - Brak sekcji konfiguracji");
                    }
                }
                else {
                    Logger.Debug("FormParcelListEditor() - Brak pliku konfiguracji");
                }
            }
            catch (Exception ex) {
                Logger.Error("FormParcelListEditor()", ex);
            }
            // Both flags are false at this point, so these calls put the form in viewing mode: the
            // filter panel is hidden, the editor fills the area, and Save, Cancel and Edit's
            // Save/Cancel items are hidden.
            this.UpdateEditorMode();
            this.UpdateSelectionMode();
        }
       /// <summary>
       /// Write-only; passes the manager to the three child controls only when the reference
       /// actually changes, so setting the same manager again does nothing.
       /// </summary>
       public IDBMBaseManager BaseManager {
            set {
                if (this.baseManager != value) {
                    this.baseManager = value;
                    this.parcelItemEditor.BaseManager = this.baseManager;
                    this.parcelItemFilter.BaseManager = this.baseManager;
                    this.parcelFilteredList.BaseManager = this.baseManager;
                }
            }
        }
        /// <summary>
        /// Write-only; forwards the address to the editor and the list on change. Auxiliary windows
        /// that are already open keep the address they were given when they were created.
        /// </summary>
        public string CommunityAdress {
            set {
                if (this.communityAdress != value) {
                    this.communityAdress = value;
                    this.parcelItemEditor.CommunityAdress = value;
                    this.parcelFilteredList.CommunityAdress = value;
                }
            }
        }
        /// <summary>
        /// Reads through to the list's current selection; elsewhere in this form -1 is treated as
        /// "no parcel selected".
        /// </summary>
        public int SelectedParcelIntNum {
            get {
                return (this.parcelFilteredList.SelParcelIntNum);
            }
        }
        /// <summary>
        /// Asks the list to move to the given parcel and returns the list's own success flag.
        /// </summary>
        public bool FindParcelIntNum(int parcelIntNum) {
            return (this.parcelFilteredList.GoToParcelIntNum(parcelIntNum));
        }
        /// <summary>
        /// Exposes the form's menu objects so a host can merge or reuse them.
        /// </summary>
        public ToolStripMenuItem EditMenu {
            get {
                return (this.miEdit);
            }
        }
        public ToolStripMenuItem ToolsMenu {
            get {
                return (this.miTools);
            }
        }
        /// <summary>
        /// Removes the list and the editor from their parents before disposing of them, so neither
        /// container keeps a reference to a disposed control. Both fields are then set to null.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
                // The list is owned by pnlLeft, not by the form, so it is removed from
                // pnlLeft.Controls.
                if (this.parcelFilteredList != null) {
                    this.pnlLeft.Controls.Remove(this.parcelFilteredList);
                    this.parcelFilteredList.Dispose();
                    this.parcelFilteredList = null;
                }
                if (this.parcelItemEditor != null) {
                    this.Controls.Remove(this.parcelItemEditor);
                    this.parcelItemEditor.Dispose();
                    this.parcelItemEditor = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout. Items worth knowing: KeyPreview is on, the Viewer toggle starts
        /// checked, and btnApplyFilter occupies the same spot as btnUpdate. The two are never both
        /// visible, because one follows selectionMode and the other follows editorMode.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormParcelListEditor));
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.chBoxSelection = new System.Windows.Forms.CheckBox();
            this.btnClearFilter = new System.Windows.Forms.Button();
            this.btnApplyFilter = new System.Windows.Forms.Button();
            this.chBoxEditor = new System.Windows.Forms.CheckBox();
            this.chBoxViewer = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.parcelFilteredList = new TalvaVo.ForesTax.ParcelList.Controls.ParcelFilteredList();
            this.splLeft = new System.Windows.Forms.Splitter();
            this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.miEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditAddNew = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.miEditDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.miTools = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsAreaUseColorsEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miToolsShowSubareaList = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miToolsParcelsCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsSwdeErrors = new System.Windows.Forms.ToolStripMenuItem();
            this.parcelItemFilter = new TalvaVo.ForesTax.ParcelList.Controls.ParcelItemFilter();
            this.parcelItemEditor = new TalvaVo.ForesTax.ParcelList.Controls.ParcelItemEditor();
            this.vAddrPicker = new TalvaVo.ForesTax.Windows.Components.VAddressPicker(this.components);
            this.pnlBottom.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlBottom
            //
            this.pnlBottom.Controls.Add(this.chBoxSelection);
            this.pnlBottom.Controls.Add(this.btnClearFilter);
            this.pnlBottom.Controls.Add(this.btnApplyFilter);
            this.pnlBottom.Controls.Add(this.chBoxEditor);
            this.pnlBottom.Controls.Add(this.chBoxViewer);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnUpdate);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 625);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(1071, 32);
            this.pnlBottom.TabIndex = 1;
            //
            // chBoxSelection
            //
            this.chBoxSelection.Appearance = System.Windows.Forms.Appearance.Button;
            this.chBoxSelection.Location = new System.Drawing.Point(168, 4);
            this.chBoxSelection.Name = "chBoxSelection";
            this.chBoxSelection.Size = new System.Drawing.Size(72, 24);
            this.chBoxSelection.TabIndex = 10;
            this.chBoxSelection.Text = "Selekcja";
            this.chBoxSelection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chBoxSelection.Visible = false;
            this.chBoxSelection.Click += new System.EventHandler(this.chBoxItem_Click);
            //
            // btnClearFilter
            //
            this.btnClearFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClearFilter.Location = new System.Drawing.Point(783, 4);
            this.btnClearFilter.Name = "btnClearFilter";
            this.btnClearFilter.Size = new System.Drawing.Size(88, 24);
            this.btnClearFilter.TabIndex = 9;
            this.btnClearFilter.Text = "Czyść pola";
            this.btnClearFilter.Visible = false;
            this.btnClearFilter.Click += new System.EventHandler(this.btnClearFilter_Click);
            //
            // btnApplyFilter
            //
            this.btnApplyFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnApplyFilter.Location = new System.Drawing.Point(879, 4);
            this.btnApplyFilter.Name = "btnApplyFilter";
            this.btnApplyFilter.Size = new System.Drawing.Size(88, 24);
            this.btnApplyFilter.TabIndex = 8;
            this.btnApplyFilter.Text = "Filtruj";
            this.btnApplyFilter.Visible = false;
            this.btnApplyFilter.Click += new System.EventHandler(this.btnApplyFilter_Click);
            //
            // chBoxEditor
            //
            this.chBoxEditor.Appearance = System.Windows.Forms.Appearance.Button;
            this.chBoxEditor.Location = new System.Drawing.Point(88, 4);
            this.chBoxEditor.Name = "chBoxEditor";
            this.chBoxEditor.Size = new System.Drawing.Size(72, 24);
            this.chBoxEditor.TabIndex = 7;
            this.chBoxEditor.Text = "Edycja";
            this.chBoxEditor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chBoxEditor.Visible = false;
            this.chBoxEditor.Click += new System.EventHandler(this.chBoxItem_Click);
            //
            // chBoxViewer
            //
            this.chBoxViewer.Appearance = System.Windows.Forms.Appearance.Button;
            this.chBoxViewer.Checked = true;
            this.chBoxViewer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBoxViewer.Location = new System.Drawing.Point(8, 4);
            this.chBoxViewer.Name = "chBoxViewer";
            this.chBoxViewer.Size = new System.Drawing.Size(72, 24);
            this.chBoxViewer.TabIndex = 6;
            this.chBoxViewer.Text = "Podgląd";
            this.chBoxViewer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chBoxViewer.Visible = false;
            this.chBoxViewer.Click += new System.EventHandler(this.chBoxItem_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.Location = new System.Drawing.Point(975, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Anuluj";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // btnUpdate
            //
            this.btnUpdate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnUpdate.Location = new System.Drawing.Point(879, 4);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(88, 24);
            this.btnUpdate.TabIndex = 4;
            this.btnUpdate.Text = "Zapisz";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            //
            // pnlLeft
            //
            this.pnlLeft.Controls.Add(this.parcelFilteredList);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(288, 625);
            this.pnlLeft.TabIndex = 2;
            //
            // parcelFilteredList
            //
            this.parcelFilteredList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.parcelFilteredList.Location = new System.Drawing.Point(0, 0);
            this.parcelFilteredList.Name = "parcelFilteredList";
            this.parcelFilteredList.ParcelListContextMenu = null;
            this.parcelFilteredList.ShowParcelIntNumColumn = false;
            this.parcelFilteredList.Size = new System.Drawing.Size(288, 625);
            this.parcelFilteredList.TabIndex = 0;
            this.parcelFilteredList.SubareaListDoubleClick += new System.EventHandler(this.parcelFilteredList_SubareaListDoubleClick);
            this.parcelFilteredList.QueryBuildByFilter += new System.EventHandler(this.parcelFilteredList_QueryBuildByFilter);
            this.parcelFilteredList.SelectedParcelIntNumChanged += new System.EventHandler(this.parcelFilteredList_SelectedParcelIntNumChanged);
            //
            // splLeft
            //
            this.splLeft.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splLeft.Location = new System.Drawing.Point(288, 0);
            this.splLeft.MinSize = 264;
            this.splLeft.Name = "splLeft";
            this.splLeft.Size = new System.Drawing.Size(3, 625);
            this.splLeft.TabIndex = 3;
            this.splLeft.TabStop = false;
            //
            // msgBoxDlg
            //
            this.msgBoxDlg.OwnerForm = this;
            this.msgBoxDlg.Title = "";
            //
            // mainMenu
            //
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.miEdit,
                this.miTools});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(848, 24);
            this.mainMenu.TabIndex = 6;
            //
            // miEdit
            //
            this.miEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.miEditAddNew,
                this.miEditEdit,
                this.miEditUpdate,
                this.miEditCancel,
                this.miEditSeparator,
                this.miEditDelete});
            this.miEdit.Name = "miEdit";
            this.miEdit.Size = new System.Drawing.Size(53, 20);
            this.miEdit.Text = "&Edycja";
            //
            // miEditAddNew
            //
            this.miEditAddNew.Enabled = false;
            this.miEditAddNew.Name = "miEditAddNew";
            this.miEditAddNew.Size = new System.Drawing.Size(137, 22);
            this.miEditAddNew.Text = "&Dodaj nową";
            this.miEditAddNew.Click += new System.EventHandler(this.miEditAddNew_Click);
            //
            // miEditEdit
            //
            this.miEditEdit.Name = "miEditEdit";
            this.miEditEdit.Size = new System.Drawing.Size(137, 22);
            this.miEditEdit.Text = "&Edytuj";
            this.miEditEdit.Click += new System.EventHandler(this.miEditEdit_Click);
            //
            // miEditUpdate
            //
            this.miEditUpdate.Name = "miEditUpdate";
            this.miEditUpdate.Size = new System.Drawing.Size(137, 22);
            this.miEditUpdate.Text = "&Zapisz";
            this.miEditUpdate.Visible = false;
            this.miEditUpdate.Click += new System.EventHandler(this.miEditUpdate_Click);
            //
            // miEditCancel
            //
            this.miEditCancel.Name = "miEditCancel";
            this.miEditCancel.Size = new System.Drawing.Size(137, 22);
            this.miEditCancel.Text = "&Anuluj";
            this.miEditCancel.Visible = false;
            this.miEditCancel.Click += new System.EventHandler(this.miEditCancel_Click);
            //
            // miEditSeparator
            //
            this.miEditSeparator.Name = "miEditSeparator";
            this.miEditSeparator.Size = new System.Drawing.Size(134, 6);
            //
            // miEditDelete
            //
            this.miEditDelete.Name = "miEditDelete";
            this.miEditDelete.Size = new System.Drawing.Size(137, 22);
            this.miEditDelete.Text = "&Usuń";
            this.miEditDelete.Click += new System.EventHandler(this.miEditDelete_Click);
            //
            // miTools
            //
            this.miTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.miToolsAreaUseColorsEdit,
                this.miToolsSeparator1,
                this.miToolsShowSubareaList,
                this.miToolsSeparator2,
                this.miToolsParcelsCheck,
                this.miToolsSwdeErrors});
            this.miTools.Name = "miTools";
            this.miTools.Size = new System.Drawing.Size(70, 20);
            this.miTools.Text = "&Narzędzia";
            //
            // miToolsAreaUseColorsEdit
            //
            this.miToolsAreaUseColorsEdit.Name = "miToolsAreaUseColorsEdit";
            this.miToolsAreaUseColorsEdit.Size = new System.Drawing.Size(240, 22);
            this.miToolsAreaUseColorsEdit.Text = "&Edycja kolorów użytków...";
            this.miToolsAreaUseColorsEdit.Click += new System.EventHandler(this.miToolsAreaUseColorsEdit_Click);
            //
            // miToolsSeparator1
            //
            this.miToolsSeparator1.Name = "miToolsSeparator1";
            this.miToolsSeparator1.Size = new System.Drawing.Size(237, 6);
            //
            // miToolsShowSubareaList
            //
            this.miToolsShowSubareaList.Name = "miToolsShowSubareaList";
            this.miToolsShowSubareaList.Size = new System.Drawing.Size(240, 22);
            this.miToolsShowSubareaList.Text = "Lista &wydzieleń";
            this.miToolsShowSubareaList.Click += new System.EventHandler(this.miToolsShowSubareaList_Click);
            //
            // miToolsSeparator2
            //
            this.miToolsSeparator2.Name = "miToolsSeparator2";
            this.miToolsSeparator2.Size = new System.Drawing.Size(237, 6);
            //
            // miToolsParcelsCheck
            //
            this.miToolsParcelsCheck.Name = "miToolsParcelsCheck";
            this.miToolsParcelsCheck.Size = new System.Drawing.Size(240, 22);
            this.miToolsParcelsCheck.Text = "&Kontrola działek ewidencyjnych";
            this.miToolsParcelsCheck.Click += new System.EventHandler(this.miToolsParcelsCheck_Click);
            //
            // miToolsSwdeErrors
            //
            this.miToolsSwdeErrors.Name = "miToolsSwdeErrors";
            this.miToolsSwdeErrors.Size = new System.Drawing.Size(240, 22);
            this.miToolsSwdeErrors.Text = "&Wykaz błędów importu &SWDE";
            this.miToolsSwdeErrors.Click += new System.EventHandler(this.miToolsParcelsSwdeErrors_Click);
            //
            // parcelItemFilter
            //
            this.parcelItemFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.parcelItemFilter.Location = new System.Drawing.Point(291, 328);
            this.parcelItemFilter.Name = "parcelItemFilter";
            this.parcelItemFilter.Size = new System.Drawing.Size(780, 264);
            this.parcelItemFilter.TabIndex = 5;
            this.parcelItemFilter.Visible = false;
            //
            // parcelItemEditor
            //
            this.parcelItemEditor.AutoScroll = true;
            this.parcelItemEditor.Dock = System.Windows.Forms.DockStyle.Top;
            this.parcelItemEditor.Location = new System.Drawing.Point(291, 0);
            this.parcelItemEditor.Name = "parcelItemEditor";
            this.parcelItemEditor.ShowArodesIntNumColumn = false;
            this.parcelItemEditor.ShowShapeNrColumn = false;
            this.parcelItemEditor.Size = new System.Drawing.Size(780, 328);
            this.parcelItemEditor.TabIndex = 4;
            this.parcelItemEditor.ShowSubareaLandUse += new System.EventHandler(this.parcelItemEditor_ShowSubareaLandUse);
            //
            // vAddrPicker
            //
            this.vAddrPicker.AllowAddNew = true;
            this.vAddrPicker.AllowDelete = true;
            this.vAddrPicker.AllowSorting = true;
            this.vAddrPicker.AllowUpdate = true;
            this.vAddrPicker.BaseManager = null;
            this.vAddrPicker.LockAddressRoleFilter = true;
            this.vAddrPicker.SelectedAddrNr = resources.GetObject("vAddrPicker.SelectedAddrNr");
            this.vAddrPicker.SelectedRow = null;
            this.vAddrPicker.SelectedRowIndex = -1;
            this.vAddrPicker.SelectionMode = false;
            this.vAddrPicker.SizableDialog = true;
            //
            // FormParcelListEditor
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1071, 657);
            this.Controls.Add(this.parcelItemFilter);
            this.Controls.Add(this.parcelItemEditor);
            this.Controls.Add(this.splLeft);
            this.Controls.Add(this.pnlLeft);
            this.Controls.Add(this.pnlBottom);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormParcelListEditor";
            this.ShowIcon = false;
            this.Text = "Ewidencja";
            this.Load += new System.EventHandler(this.FormParcelListEditor_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormParcelListEditor_KeyDown);
            this.pnlBottom.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #region event publisher
        /// <summary>
        /// Raised through OnShowParcelOnMap so that a host can show the selected parcel on a map.
        /// </summary>
        public event EventHandler ShowParcelOnMap;
        #endregion
        #region Methods
        /// <summary>
        /// If an edit is already in progress, the user must confirm that the changes will be
        /// discarded; answering No leaves the current edit untouched and returns.
        /// </summary>
        private void AddNewParcel() {
            if (this.editorMode) {
                if (this.msgBoxDlg.ShowYesNoQuestion(
                    "Czy chcesz anulować wprowadzone zmiany i rozpocząć edycję nowego wydzielenia?") == DialogResult.Yes) {
                    this.CancelParcelEdition();
                }
                else {
                    return;
                }
            }
            // The flag is set directly instead of through SetEditorMode, so ReadOnly is not
            // changed here. The editor's own AddNewParcel runs before UpdateEditorMode moves focus
            // into the editor.
            this.editorMode = true;
            this.parcelItemEditor.AddNewParcel();
            this.UpdateEditorMode();
        }
        /// <summary>
        /// Leaves editor mode first, then reloads the list and the editor from the database, so
        /// that unsaved values in the editor are replaced.
        /// </summary>
        private void CancelParcelEdition() {
            this.SetEditorMode(false);
            this.parcelFilteredList.RefreshParcelList();
            this.parcelItemEditor.RefreshParcelItem();
        }
        /// <summary>
        /// Entering editor mode needs no prompt. Leaving it asks whether to save. Yes saves, and
        /// the form stays in editor mode if the save fails. No discards. Any other answer, such as
        /// Cancel, keeps editing.
        /// </summary>
        private void ChangeEditorMode(bool editor) {
            if (this.editorMode != editor) {
                if (editor == false) {
                    switch(this.msgBoxDlg.ShowQuestion("Czy chcesz zapisać dokonane zmiany?")) {
                        case DialogResult.Yes:
                            this.UpdateParcelItem();
                            break;
                        case DialogResult.No:
                            this.CancelParcelEdition();
                            break;
                        default:
                            break;
                    }
                }
                else {
                    this.SetEditorMode(editor);
                }
            }
        }
        /// <summary>
        /// Works only when a parcel is selected (number &gt;= 0). After a confirmed delete, the
        /// list and then the editor are reloaded. If the delete throws, both refreshes are skipped
        /// and the message is shown instead.
        /// </summary>
        private void DeleteParcelItem() {
            int parcelIntNum = this.parcelFilteredList.SelParcelIntNum;
            if (parcelIntNum >= 0) {
                if (this.msgBoxDlg.ShowYesNoQuestion(
                    "Czy chcesz usunąć dane powiązane ze wskazaną działką?") == DialogResult.Yes) {
                    try {
                        this.parcelItemEditor.DeleteParcelItem();
                        this.parcelFilteredList.RefreshParcelList();
                        this.parcelItemEditor.RefreshParcelItem();
                    }
                    catch (Exception ex) {
                        this.msgBoxDlg.ShowError(
                            "Wystąpił błąd przy próbie usunięcia działki:" + Environment.NewLine + ex.Message);
                    }
                }
            }
            else {
                this.msgBoxDlg.ShowWarning("Brak wybranej działki do usunięcia!");
            }
        }
        /// <summary>
        /// Runs on every change of selection in the list. With -1 (no parcel), the Editor toggle
        /// and the Edit and Delete items are disabled. Delete also stays disabled while editing.
        /// The editor and any open subarea list then follow the new parcel.
        /// </summary>
        private void EnableByParcelIntNum() {
            int parcelIntNum = this.parcelFilteredList.SelParcelIntNum;
            this.chBoxEditor.Enabled = (parcelIntNum != -1);
            this.miEditDelete.Enabled = ((parcelIntNum != -1) && (!this.editorMode));
            this.miEditEdit.Enabled = (parcelIntNum != -1);
            this.parcelItemEditor.ParcelIntNum = parcelIntNum;
            this.parcelItemEditor.RefreshParcelItem();
            if (frmSubareaList != null) {
                this.frmSubareaList.ParcelIntNum = parcelIntNum;
                this.frmSubareaList.GotoParcelIntNumBookmark();
            }
        }
        /// <summary>
        /// The only path that keeps ReadOnly as the inverse of editorMode; it does nothing when the
        /// mode is unchanged, so the UI is not refreshed twice.
        /// </summary>
        private void SetEditorMode(bool toEditorMode) {
            if (this.editorMode != toEditorMode) {
                this.editorMode = toEditorMode;
                this.parcelItemEditor.ReadOnly = !this.editorMode;
                this.UpdateEditorMode();
            }
        }
        /// <summary>
        /// Entering selection mode forces editorMode off and the editor to read-only without any
        /// prompt. The chBoxSelection toggle is disabled while editing, so this path is normally
        /// reached from viewing mode.
        /// </summary>
        private void SetSelectionMode(bool mode) {
            if (this.selectionMode != mode) {
                this.selectionMode = mode;
                if (this.selectionMode) {
                    this.editorMode = false;
                    this.parcelItemEditor.ReadOnly = true;
                }
                this.UpdateSelectionMode();
                this.UpdateEditorMode();
            }
        }
        /// <summary>
        /// Creates the owned window once and reuses it afterwards. Each call passes the current
        /// list selection and refreshes the window. The window is scrolled to the parcel's bookmark
        /// only after Show.
        /// </summary>
        private void ShowFormSubareaList() {
            if (frmSubareaList == null) {
                frmSubareaList = new FormSubareaFilteredList();
                frmSubareaList.CommunityAdress = this.communityAdress;
                frmSubareaList.BaseManager = this.baseManager;
                frmSubareaList.Owner = this;
                frmSubareaList.Closed += frmSubareaList_Closed;
            }
            frmSubareaList.ParcelIntNum = this.parcelFilteredList.SelParcelIntNum;
            frmSubareaList.RefreshSubareaFilteredList();
            frmSubareaList.Show();
            frmSubareaList.GotoParcelIntNumBookmark();
        }
        /// <summary>
        /// Derives all edit-related UI from the two flags. Example: editorMode = true and
        /// selectionMode = false give Save, Cancel, the Edit menu's Save and Cancel visible, Add
        /// New and Delete disabled, and the left panel hidden. Both flags false give only the list,
        /// plus Edit when the editor reports edit permission.
        /// </summary>
        private void UpdateEditorMode() {
            this.btnCancel.Visible = this.editorMode || this.selectionMode;
            this.btnUpdate.Visible = this.editorMode;
            this.miEditAddNew.Enabled = !this.editorMode;
            this.miEditCancel.Visible = this.editorMode;
            this.miEditDelete.Enabled = !this.editorMode;
            this.miEditEdit.Visible = (!this.editorMode) && (this.parcelItemEditor.HasEditPermission);
            this.miEditUpdate.Visible = this.editorMode;
            // The left list is hidden while editing, so the selection cannot move away from the
            // parcel being edited. It is also hidden in selection mode, where the filter panel is
            // used instead.
            if (this.editorMode) {
                this.pnlLeft.Visible = false;
                this.splLeft.Visible = false;
            }
            else {
                bool visible = (!this.selectionMode);
                this.pnlLeft.Visible = visible;
                this.splLeft.Visible = visible;
            }
            // Clicking a button-style CheckBox toggles its Checked state by itself. These lines
            // reset the three toggles to the real mode, for instance after the save prompt was
            // cancelled.
            this.chBoxEditor.Checked = this.editorMode;
            this.chBoxEditor.Enabled = !this.selectionMode;
            this.chBoxSelection.Checked = this.selectionMode;
            this.chBoxSelection.Enabled = !this.editorMode;
            this.chBoxViewer.Checked = ((!this.editorMode) && (!this.selectionMode));
            if (this.editorMode) {
                this.parcelItemEditor.SetFirstFocus();
            }
        }
        /// <summary>
        /// On success, the form leaves editor mode, reloads the list, moves back to the saved
        /// parcel and reloads the editor. Any exception leaves the form in editor mode with the
        /// user's input intact.
        /// </summary>
        private void UpdateParcelItem() {
            try {
                this.parcelItemEditor.UpdateParcelItem();
                // The number is read after the save and before the list reload, so that
                // GoToParcelIntNum can find the parcel again in the refreshed list.
                int parcelIntNum = this.parcelItemEditor.ParcelIntNum;
                this.SetEditorMode(false);
                this.parcelFilteredList.RefreshParcelList();
                this.parcelFilteredList.GoToParcelIntNum(parcelIntNum);
                this.parcelItemEditor.RefreshParcelItem();
            }
            catch (ParcelItemUpdateException ex) {
                // A ParcelItemUpdateException that the editor has already reported is not shown a
                // second time; this branch does not log it.
                if (!ex.WasHandled) {
                    this.msgBoxDlg.ShowError(
                        "Wystąpił błąd przy aktualizacji danych!" + Environment.NewLine + ex.Message);
                }
            }
            catch (Exception ex) {
                Logger.Error("UpdateParcelItem()", ex);
                this.msgBoxDlg.ShowError(
                    "Wystąpił błąd przy aktualizacji danych!" + Environment.NewLine + ex.Message);
            }
        }
        /// <summary>
        /// Swaps the editor and the filter panel. The visible one gets DockStyle.Fill and the
        /// hidden one goes back to Top, so the visible panel always fills the area to the right of
        /// the splitter.
        /// </summary>
        private void UpdateSelectionMode() {
            this.btnApplyFilter.Visible = this.selectionMode;
            this.btnClearFilter.Visible = this.selectionMode;
            if (this.chBoxSelection.Checked != this.selectionMode) {
                this.chBoxSelection.Checked = this.selectionMode;
            }
            // Checked is set only when it differs from the mode, which avoids a needless change of
            // the control's state.
            if (this.selectionMode) {
                this.parcelItemEditor.Visible = false;
                this.parcelItemEditor.Dock = DockStyle.Top;
                this.parcelItemFilter.Dock = DockStyle.Fill;
                this.parcelItemFilter.Visible = true;
            }
            else {
                this.parcelItemFilter.Visible = false;
                this.parcelItemFilter.Dock = DockStyle.Top;
                this.parcelItemEditor.Dock = DockStyle.Fill;
                this.parcelItemEditor.Visible = true;
            }
        }
        #endregion
        #region Event handlers
        /// <summary>
        /// The filter returns an array whose first two entries are passed to the list. Any failure,
        /// including an array shorter than two, is logged with its inner exception and shown as a
        /// warning, and the form stays in selection mode.
        /// </summary>
        private void btnApplyFilter_Click(object sender, EventArgs e) {
            try {
                string[] queryArray = this.parcelItemFilter.BuildQueryExpression();
                this.parcelFilteredList.BuildFilterQueryExpression(queryArray[0], queryArray[1]);
                this.parcelFilteredList.RefreshParcelList();
                // A bold Selection toggle marks that a filter is in effect.
                // parcelFilteredList_QueryBuildByFilter sets it back to regular.
                this.chBoxSelection.Font = new Font(this.chBoxSelection.Font, FontStyle.Bold);
                this.SetSelectionMode(false);
            }
            catch (Exception ex) {
                Logger.Error("btnApplyFilter_Click(...)", ex);
                if (ex.InnerException != null) {
                    Logger.Error("btnApplyFilter_Click(...)-InnerException", ex.InnerException);
                }
                this.msgBoxDlg.ShowWarning(ex.Message);
            }
        }
        /// <summary>
        /// In editor mode, changes are discarded only after a Yes answer. In selection mode, the
        /// form simply returns to viewing without applying the filter.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            if (this.editorMode) {
                if (this.msgBoxDlg.ShowYesNoQuestion(
                    "Czy chcesz anulować dokonane zmiany?") == DialogResult.Yes) {
                    this.CancelParcelEdition();
                }
            }
            else if (this.selectionMode) {
                this.SetSelectionMode(false);
            }
        }
        /// <summary>
        /// The base Closing event is raised before the prompt. While editing, any answer other than
        /// Yes cancels the close, and a Yes closes the form without saving.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            base.OnClosing(e);
            if (this.editorMode) {
                e.Cancel = (this.msgBoxDlg.ShowYesNoQuestion("Zamykanie 'Ewidencji' w trybie edycji." + Environment.NewLine + "Czy chcesz anulować wprowadzone zmiany?") != DialogResult.Yes);
            }
        }
        private void btnClearFilter_Click(object sender, EventArgs e) {
            if (this.msgBoxDlg.ShowYesNoQuestion("Czy chcesz wyczyścić wartości filtru?") == DialogResult.Yes) {
                this.parcelItemFilter.ClearFilter();
            }
        }
        private void btnUpdate_Click(object sender, EventArgs e) {
            this.UpdateParcelItem();
        }
        /// <summary>
        /// Shared handler for the three mode toggles. Selection switches into selection mode. In
        /// selection mode, Viewer or Editor only leaves it. Otherwise, Viewer asks to leave editor
        /// mode and Editor asks to enter it.
        /// </summary>
        private void chBoxItem_Click(object sender, EventArgs e) {
            if (sender == this.chBoxSelection) {
                this.SetSelectionMode(true);
                this.UpdateEditorMode();
            } // end-if - chBoxSelection
            else {
                if (!this.selectionMode) {
                    // Clicking Editor while the editor is already writable stops here, so an edit
                    // in progress is not re-entered.
                    bool continueWithChangeEditorMode = ((sender != this.chBoxEditor) || (this.parcelItemEditor.ReadOnly));
                    if (!continueWithChangeEditorMode) {
                        return;
                    }
                    // Passes true only for the Editor toggle; the Viewer toggle means "leave
                    // editor mode". UpdateEditorMode then resets the toggles even when the user
                    // cancelled the prompt.
                    this.ChangeEditorMode((sender == this.chBoxEditor));
                    this.UpdateEditorMode();
                }
                else {
                    this.SetSelectionMode(false);
                }
            }
        }
        /// <summary>
        /// Clears the owner link and the field, so the next ShowFormSubareaList creates a new
        /// window and EnableByParcelIntNum stops updating the closed one.
        /// </summary>
        private void frmSubareaList_Closed(object sender, EventArgs ea) {
            this.frmSubareaList.Owner = null;
            this.frmSubareaList = null;
        }
        private void miEditAddNew_Click(object sender, EventArgs e) {
            this.AddNewParcel();
        }
        private void miEditCancel_Click(object sender, EventArgs e) {
            if (this.editorMode) {
                if (this.msgBoxDlg.ShowYesNoQuestion("Czy chcesz anulować dotychczasowe zmiany?") == DialogResult.Yes) {
                    this.CancelParcelEdition();
                }
            }
        }
        private void miEditDelete_Click(object sender, EventArgs e) {
            this.DeleteParcelItem();
        }
        private void miEditEdit_Click(object sender, EventArgs e) {
            if (!this.editorMode) {
                this.ChangeEditorMode(true);
            }
        }
        private void miEditUpdate_Click(object sender, EventArgs e) {
            this.UpdateParcelItem();
        }
        private void miToolsParcelsSwdeErrors_Click(object sender, EventArgs e) {
            this.ShowFormParcelsSwdeErrors();
        }
        // sprawdzenie działek
        private void miToolsParcelsCheck_Click(object sender, EventArgs e) {
            this.ShowFormParcelsCheck();
        }
        /// <summary>
        /// Opens the window as an MDI sibling of this form with the parent's window state, or
        /// brings the existing one to the front. The Tools item stays checked while the window is
        /// open.
        /// </summary>
        private void ShowFormParcelsSwdeErrors() {
            if (frmParcelsSwdeErrors == null) {
                frmParcelsSwdeErrors = new FormParcelsSWDEError();
                // ustawienie własności
                frmParcelsSwdeErrors.Icon = this.Icon;
                frmParcelsSwdeErrors.BaseManager = this.baseManager;
                frmParcelsSwdeErrors.MdiParent = this.MdiParent;
                // After MdiParent, so that the MDI window manager has handled the close before the window is released.
                frmParcelsSwdeErrors.Closed += new EventHandler(frmParcelsSwdeErrors_Closed);
                // Reads the MDI parent directly, so this assumes the form is hosted as an MDI
                // child.
                frmParcelsSwdeErrors.WindowState = MdiParent.WindowState;
            }
            else {
                frmParcelsSwdeErrors.Activate();
            }
            frmParcelsSwdeErrors.Show();
            this.miToolsSwdeErrors.Checked = true;
        }

        /// <summary>
        /// Same single-instance pattern as the SWDE window. It also sets the standard check mode
        /// and passes the community address, which is fixed at creation time.
        /// </summary>
        private void ShowFormParcelsCheck() {
            if (frmParcelsCheck == null) {
                frmParcelsCheck = new FormParcelsCheck();
                frmParcelsCheck.CheckMode = ParcelCheckMode.Standard;
                // ustawienie własności
                frmParcelsCheck.Icon = this.Icon;
                frmParcelsCheck.BaseManager = this.baseManager;
                frmParcelsCheck.MdiParent = this.MdiParent;
                // After MdiParent, so that the MDI window manager has handled the close before the window is released.
                frmParcelsCheck.Closed += new EventHandler(frmParcelsCheck_Closed);
                frmParcelsCheck.WindowState = MdiParent.WindowState;
                frmParcelsCheck.CommunityAdress = communityAdress;
            }
            else {
                frmParcelsCheck.Activate();
            }
            frmParcelsCheck.Show();
            this.miToolsParcelsCheck.Checked = true;
        }
        // obsługa dodatkowych menu
        private void miToolShowCommunity_Click(object sender, EventArgs e) {
            this.ShowCommunity();
        }
        /// <summary>
        /// Single-instance MDI window for the community dictionary; reopening it while it is open
        /// only activates it.
        /// </summary>
        private void ShowCommunity() {
            if (frmCommunity == null) {
                frmCommunity = new FormCommunity();
                // opcje
                frmCommunity.Icon = this.Icon;
                frmCommunity.BaseManager = this.baseManager;
                frmCommunity.MdiParent = this.MdiParent;
                // After MdiParent, so that the MDI window manager has handled the close before the window is released.
                frmCommunity.Closed += new EventHandler(frmCommunity_Closed);
                frmCommunity.WindowState = this.MdiParent.WindowState;
            }
            else {
                frmCommunity.Activate();
            }
            frmCommunity.Show();
        }
        /// <summary>
        /// Releases the window and clears the field. If this form is still alive, it then gives the
        /// current manager to the three child controls directly. Going through the BaseManager
        /// property would do nothing, because its value has not changed.
        /// </summary>
        private void frmCommunity_Closed(object sender, EventArgs e) {
            frmCommunity.Hide();
            frmCommunity.Dispose();
            frmCommunity.MdiParent = null;
            frmCommunity = null;
            // on exit the register may have been closed and released first: nothing to refresh
            if (this.IsDisposed) return;
            // aktualizacja
            this.parcelItemEditor.BaseManager = this.baseManager;
            this.parcelItemFilter.BaseManager = this.baseManager;
            this.parcelFilteredList.BaseManager = this.baseManager;
        }
        private void miToolShowAddress_Click(object sender, EventArgs e) {
            this.ShowAddress();
        }
        private VAddressPicker vAddrPicker;
        private ToolStripMenuItem miToolsSwdeErrors;
        /// <summary>
        /// Shows the address picker modally with its OK button hidden. The picker is reused for
        /// every call, so its modified flag is cleared after each use to keep the next check
        /// accurate.
        /// </summary>
        private void ShowAddress() {
            this.vAddrPicker.BaseManager = this.baseManager;
            this.vAddrPicker.HideOkButton = true;
            this.vAddrPicker.ShowDialog(this);
            // The form only tells the user that other windows must be closed for the change to
            // take effect; it does not reload anything itself.
            if (this.vAddrPicker.WasModified) {
                this.vAddrPicker.ClearWasModifiedFlag();
                this.msgBoxDlg.ShowInfo(
                    "Dane adresowe zostały zmienione." + Environment.NewLine +
                    "Proszę zamknąć aktywne okna, aby zmiany zostały zastosowane.");
            }
        }
        /// <summary>
        /// Disposes of the window, drops the reference and unchecks the matching Tools item, so the
        /// next click creates a new window.
        /// </summary>
        private void frmParcelsSwdeErrors_Closed(object sender, EventArgs e) {
            frmParcelsSwdeErrors.Hide();
            frmParcelsSwdeErrors.Dispose();
            frmParcelsSwdeErrors.MdiParent = null;
            frmParcelsSwdeErrors = null;
            this.miToolsSwdeErrors.Checked = false;
        }
        private void frmParcelsCheck_Closed(object sender, EventArgs e) {
            frmParcelsCheck.Hide();
            frmParcelsCheck.Dispose();
            frmParcelsCheck.MdiParent = null;
            frmParcelsCheck = null;
            this.miToolsParcelsCheck.Checked = false;
        }
        /// <summary>
        /// A new color editor is created for each click and shown modally.
        /// </summary>
        private void miToolsAreaUseColorsEdit_Click(object sender, EventArgs e) {
            FormAreaUseDicColorEditor frmAreaUseDicColorEditor = new FormAreaUseDicColorEditor();
            frmAreaUseDicColorEditor.BaseManager = this.baseManager;
            frmAreaUseDicColorEditor.ShowDialog(this);
        }
        private void miToolsShowSubareaList_Click(object sender, EventArgs e) {
            this.ShowFormSubareaList();
        }
        private void parcelFilteredList_SelectedParcelIntNumChanged(object sender, EventArgs ea) {
            this.EnableByParcelIntNum();
        }
        /// <summary>
        /// A double-click in the list starts editing only if a parcel is selected and the editor
        /// reports edit permission; ChangeEditorMode needs no prompt for this direction.
        /// </summary>
        private void parcelFilteredList_SubareaListDoubleClick(object sender, EventArgs e) {
            if ((this.parcelFilteredList.SelParcelIntNum != -1) &&
                    (this.parcelItemEditor.HasEditPermission)) {
                this.ChangeEditorMode(true);
            }
        }
        private void parcelItemEditor_ShowSubareaLandUse(object sender, EventArgs ea) {
            this.ShowFormSubareaList();
        }
        private void parcelFilteredList_QueryBuildByFilter(object sender, EventArgs e) {
            this.chBoxSelection.Font = new Font(this.chBoxSelection.Font, FontStyle.Regular);
        }
        /// <summary>
        /// Raises ShowParcelOnMap only when a parcel is selected.
        /// </summary>
        private void miCtxShowOnMap_Click(object sender, EventArgs e) {
            if (this.parcelFilteredList.SelParcelIntNum >= 0) {
                this.OnShowParcelOnMap(EventArgs.Empty);
            }
        }
        protected virtual void OnShowParcelOnMap(EventArgs e) {
            if (ShowParcelOnMap != null) {
                ShowParcelOnMap(this, e);
            }
        }

        /// <summary>
        /// Because KeyPreview is on, Ctrl+1 and Ctrl+2 reach this handler even when a child control
        /// has focus. They switch the editor to tab 1 or tab 2.
        /// </summary>
        private void FormParcelListEditor_KeyDown(object sender, KeyEventArgs e) {
            if (e.Control && (e.KeyCode == Keys.D1)) {
                this.parcelItemEditor.ChangeTab(1);
            }
            if (e.Control && (e.KeyCode == Keys.D2)) {
                this.parcelItemEditor.ChangeTab(2);
            }
        }

        /// <summary>
        /// The SWDE error list is enabled only when a manager is set and the database has the
        /// FX_SWDE_LOG table the SWDE import writes. The check runs once, on Load.
        /// </summary>
        private void FormParcelListEditor_Load(object sender, EventArgs e) {
            // The && short-circuit means Connection is only read when a manager has been set.
            if ((this.baseManager != null) && this.baseManager.Connection.ContainsTable("FX_SWDE_LOG")) {
                this.miToolsSwdeErrors.Enabled = true;
                return;
            }
            this.miToolsSwdeErrors.Enabled = false;
        }
        #endregion
    }
}
