/*
 * A WinForms user control that lists F_ARODES rows filtered by a forest address pattern and by
 * four type toggle buttons, and tracks one selected unit by its ARODES_INT_NUM. FilterAddressList
 * turns the buttons and the AdressForestBox parts into a WHERE fragment through BuildAddressFilter
 * and fills ForesTaxFilteredArodesDS with it. The grid shows the data set's table through a
 * DataView that is sorted by ORDER_KEY and hides PODODDZ rows. The selected number lives in the
 * data set: grid row changes write it, and the data set's Filled and SelectedArodesIntNumChanged
 * handlers move the grid row back to it and cache its address and type code. BaseManager has to be
 * set first, since FilterAddressList and RefreshAddressList do nothing without it. Users of the
 * control are told of a double click or Enter, a finished filter, a row change and a module start
 * through four events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.Windows.Components;
using TalvaVo.ForesTax.Windows.Controls;
using DataView = System.Data.DataView;

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
    public class AddressFilteredList : UserControl
    {
        /// <summary>
        /// Eight placeholders: parts 0 to 3 are separated by %, and parts 4 and 5 sit side by side
        /// between dashes. For example, parts {"12","__","___","____","__","ab__","",""} give LIKE
        /// '12%__%___%____%-__ab__-%-%'.
        /// </summary>
        private const string ADRESS_FOREST_LIKE_TEMPLATE = "F_ARODES.ADRESS_FOREST LIKE '{0}%{1}%{2}%{3}%-{4}{5}-{6}%-{7}%'";
        private const string AND_OPERATOR = " AND ";
        /// <summary>
        /// Filled with a comma-separated quoted list built in BuildAddressFilter, e.g. IN
        /// ('L-CTWO','WYDZIEL').
        /// </summary>
        private static readonly string ARODES_TYP_CD_IN_TEMPLATE = "F_ARODES.ARODES_TYP_CD IN ({0})";
        /// <summary>
        /// The view's RowFilter hides PODODDZ rows, and this list never asks for them.
        /// </summary>
        private static readonly string[] ARODES_TYP_CD_TAB = { "OBRĘB", "L-CTWO", "ODDZ", "WYDZIEL" };
        private const string FALSE_EXPR = "1=0";
        private const string INSIDE_BRACKETS_TEMPLATE = "'{0}'";
        private const int MINIMUM_WIDTH = 232;
        private const string OR_OPERATOR = " OR ";
        /// <summary>
        /// Colour per ARODES_INT_NUM, read by FetchRowStyle; null means that no row is coloured.
        /// </summary>
        private Dictionary<int, Color> arodesColors;
        private AdressForestBox adrBoxAdressForestFilter;
        private Button btnFilterList;
        private CheckBox chBoxForestDistrict;
        private CheckBox chBoxSubarea;
        private CheckBox chBoxCompartment;
        private CheckBox chBoxForestRange;
        private IContainer components;
        private ForesTaxFilteredArodesDS filteredArodesDS;
        private GroupBox grpBoxFilter;
        private C1TrueDBGrid trueGridAddressList;
        private IDBMBaseManager baseManager;
        private CheckBox[] chBoxItemTab;
        /// <summary>
        /// Set by a header click and cleared by the next left mouse-up, which then re-reads the
        /// selection.
        /// </summary>
        private bool headClicked;
        private DataView dViewArodes;
        /// <summary>
        /// Cached ADRESS_FOREST and ARODES_TYP_CD of the selected row, both empty while nothing is
        /// selected.
        /// </summary>
        private string selAdressForest = string.Empty;
        private string selArodesTypCd = string.Empty;
        /// <summary>
        /// Backing delegates for the four public events, raised through the On... methods.
        /// </summary>
        private EventHandler adressListDoubleClick;
        private EventHandler adressListFiltered;
        private EventHandler selectedRowChanged;
        private ModuleStarterArodesIntNumEventHandler startModuleByArodesIntNum;

        public AddressFilteredList()
        {
            InitializeComponent();

            baseManager = null;
            // This order is the one used by ARODES_TYP_CD_TAB in BuildAddressFilter.
            chBoxItemTab = new CheckBox[] { chBoxForestDistrict, chBoxForestRange, chBoxCompartment, chBoxSubarea };
            headClicked = false;

            // Attached after InitializeComponent, so the designer's assignment of -1 to
            // SelectedArodesIntNum happens before any handler is listening.
            filteredArodesDS.Filled += filteredArodesDS_Filled;
            filteredArodesDS.SelectedArodesIntNumChanged += filteredArodesDS_SelectedArodesIntNumChanged;

            // The view sorts by ORDER_KEY, which ScrollToArodes needs because DataView.Find
            // searches the sort column.
            dViewArodes.Table = filteredArodesDS.ArodesTable;
            dViewArodes.Sort = "ORDER_KEY";
            // The true argument keeps the four columns set up in InitializeComponent instead of
            // rebuilding them from the table.
            trueGridAddressList.SetDataBinding(dViewArodes, string.Empty, true);
        }

        public string CommunityAdress
        {
            get { return adrBoxAdressForestFilter.GetAdressForest(); }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    adrBoxAdressForestFilter.SetAdressForest(string.Empty);
                }
                else
                {
                    var adresParts =
                        AdressForestBox.GetPartsCommunity(value);
                    // GetPartsCommunity has to return at least four parts, since indexes 0 to 3
                    // are read.
                    var countyPart = adresParts[0];
                    var districtPart = adresParts[1];
                    var municipalityPart = adresParts[2];
                    var communityPart = adresParts[3];
                    var adressForest = string.Empty;
                    // Only the four community parts are set; the rest stay empty, so the filter
                    // covers the whole community.
                    adressForest = string.Concat(DBUtils.GetCounty(DBUtils.CountyEnum.Code, countyPart), districtPart, municipalityPart, communityPart, "-", string.Empty, string.Empty, "-", string.Empty, "-", string.Empty);
                    adrBoxAdressForestFilter.SetAdressForest(adressForest);
                }
                // The county part is locked and the other community parts stay editable; the list
                // is then filtered at once, so setting this property runs a query whenever
                // BaseManager is set.
                EnableAdressForestFilter();
                FilterAddressList();
            }
        }

        /// <summary>
        /// There is no getter. Assigning the same manager again does nothing, so the type buttons
        /// keep the user's choice.
        /// </summary>
        public IDBMBaseManager BaseManager
        {
            set
            {
                // When the manager changes, the type buttons go back to showing only subareas.
                if (baseManager != value)
                {
                    baseManager = value;

                    chBoxCompartment.Checked = false;
                    chBoxForestDistrict.Checked = false;
                    chBoxForestRange.Checked = false;
                    chBoxSubarea.Checked = true;

                    // The address box gets the same manager.
                    adrBoxAdressForestFilter.SetBaseManager(value);
                }
            }
        }

        public string SelAdressForest
        {
            get { return selAdressForest; }
        }

        /// <summary>
        /// Setting the number goes through the data set, whose SelectedArodesIntNumChanged handler
        /// here moves the grid row and refreshes SelAdressForest and SelArodesTypCd.
        /// </summary>
        public int SelArodesIntNum
        {
            get { return filteredArodesDS.SelectedArodesIntNum; }

            set { filteredArodesDS.SelectedArodesIntNum = value; }
        }

        public string SelArodesTypCd
        {
            get { return selArodesTypCd; }
        }

        public void FilterAddressList()
        {
            if (baseManager != null)
            {
                // For example, with only the subarea button pressed and no address typed, the
                // fragment is F_ARODES.ARODES_TYP_CD IN ('WYDZIEL'); with no button pressed it is
                // 1=0.
                var wherePart = BuildAddressFilter();
                if (wherePart.Length > 0)
                {
                    wherePart = AND_OPERATOR + wherePart;
                }

                // The appended fragment starts with AND, so FULL_SELECT_QUERY has to end with a
                // WHERE clause.
                var selectStatement = ForesTaxFilteredArodesDS.FULL_SELECT_QUERY + wherePart + Environment.NewLine;
                selectStatement += "ORDER BY F_ARODES.ORDER_KEY";

                // filteredArodesDS_Filled, attached to the data set's Filled event, picks the
                // first row when nothing is selected and caches the selected row's fields.
                filteredArodesDS.Fill(baseManager, selectStatement);
                OnAdressListFiltered(EventArgs.Empty);
                // Calls FindArodesIntNum after AdressListFiltered has been raised, so the grid row
                // moves to the selection kept by the data set.
                FindArodesIntNum(filteredArodesDS.SelectedArodesIntNum);
            }
        }

        /// <summary>
        /// Returns false when there is no manager, the connection is not open, or the unit has no
        /// address. On success the box shows the unit's address, all four type buttons are pressed
        /// and the list is filtered again.
        /// </summary>
        public bool FilterByArodesIntNum(int arodesIntNum)
        {
            if (baseManager != null && baseManager.Connection.State == ConnectionState.Open)
            {
                // The number is an int, so formatting it into the SQL text inserts only digits.
                var selectStatement = string.Format(TaxDescriptionSqls.SELECT_ADRESS_FOREST_BY_ARODES_INT_NUM_TEMPLATE, arodesIntNum);
                var selAdrFor = baseManager.Connection.ExecuteScalar(selectStatement);
                if (selAdrFor != null && selAdrFor != DBNull.Value)
                {
                    FilterByAdressForest((string)selAdrFor);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks through the grid rows in display order for the unit number in column 2 and moves
        /// the current row to it. Returns false for -1 or when the number is not found.
        /// </summary>
        public bool FindArodesIntNum(int arodesIntNum)
        {
            // -1 means no selection.
            if (arodesIntNum != -1)
            {
                // Row indexes are grid display rows, and the row count comes from the view the
                // grid is bound to.
                var rowsCount = dViewArodes.Count;
                object cellValue;
                var col = trueGridAddressList.Columns[2];
                for (var i = 0; i < rowsCount; i++)
                {
                    cellValue = col.CellValue(i);
                    // A string cell ends the scan, and no row is selected.
                    if (cellValue is string)
                    {
                        break;
                    }
                    else if (arodesIntNum == (int)cellValue)
                    {
                        trueGridAddressList.Row = i;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Re-reads through ReFill without rebuilding the filter from the controls. It then puts
        /// the grid row back on the kept selection and, unlike FilterAddressList, raises no
        /// AdressListFiltered.
        /// </summary>
        public void RefreshAddressList()
        {
            if (baseManager != null)
            {
                filteredArodesDS.ReFill(baseManager);
                FindArodesIntNum(filteredArodesDS.SelectedArodesIntNum);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Unbinds the grid before the data set is disposed.
                if (trueGridAddressList.DataSource != null)
                {
                    trueGridAddressList.SetDataBinding(null, string.Empty);
                }

                if (filteredArodesDS != null)
                {
                    // Handlers are detached before the data set is disposed, so its events can no
                    // longer reach this control.
                    filteredArodesDS.Filled -= filteredArodesDS_Filled;
                    filteredArodesDS.SelectedArodesIntNumChanged -= filteredArodesDS_SelectedArodesIntNumChanged;
                    filteredArodesDS.Dispose();
                    // Nulled so that a second Dispose call skips this block.
                    filteredArodesDS = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each On... method checks its delegate for null, so raising an event with no subscribers
        /// does nothing.
        /// </summary>
        protected virtual void OnAdressListDoubleClick(EventArgs e)
        {
            if (adressListDoubleClick != null)
            {
                adressListDoubleClick(this, e);
            }
        }

        protected virtual void OnAdressListFiltered(EventArgs e)
        {
            if (adressListFiltered != null)
            {
                adressListFiltered(this, e);
            }
        }

        protected override void OnLoad(EventArgs ea)
        {
            base.OnLoad(ea);

            // Attached in OnLoad, not in the constructor, so row changes during designer setup and
            // the first binding do not report a selection.
            trueGridAddressList.RowColChange += trueGridAddressList_RowColChange;
            // Gives the grid focus when the control loads, so arrow keys and Enter act on the list
            // straight away.
            trueGridAddressList.Focus();
            trueGridAddressList.Select();
        }

        protected virtual void OnSelectedRowChanged(EventArgs ea)
        {
            if (selectedRowChanged != null)
            {
                selectedRowChanged(this, ea);
            }
        }

        protected virtual void OnStartModuleByArodesIntNum(ModuleStarterArodesIntNumEventArgs e)
        {
            if (startModuleByArodesIntNum != null)
            {
                startModuleByArodesIntNum(this, e);
            }
        }

        /// <summary>
        /// Explicit accessors store handlers in the private delegate fields that the On... methods
        /// invoke.
        /// </summary>
        public event EventHandler AdressListDoubleClick { add { adressListDoubleClick += value; } remove { adressListDoubleClick -= value; } }

        public event EventHandler AdressListFiltered { add { adressListFiltered += value; } remove { adressListFiltered -= value; } }

        public event EventHandler SelectedRowChanged { add { selectedRowChanged += value; } remove { selectedRowChanged -= value; } }

        public event ModuleStarterArodesIntNumEventHandler StartModuleByArodesIntNum { add { startModuleByArodesIntNum += value; } remove { startModuleByArodesIntNum -= value; } }

        /// <summary>
        /// Designer setup: the filter group docks at the top and the grid fills the rest. The
        /// view's RowFilter drops PODODDZ rows, and the data set starts with SelectedArodesIntNum =
        /// -1. The grid's context menu starts one of two modules for the current row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TalvaVo.ForesTax.TaxDescription.Controls.AddressFilteredList));
            this.grpBoxFilter = new System.Windows.Forms.GroupBox();
            this.adrBoxAdressForestFilter = new TalvaVo.ForesTax.Windows.Controls.AdressForestBox();
            this.btnFilterList = new System.Windows.Forms.Button();
            this.chBoxSubarea = new System.Windows.Forms.CheckBox();
            this.chBoxCompartment = new System.Windows.Forms.CheckBox();
            this.chBoxForestRange = new System.Windows.Forms.CheckBox();
            this.chBoxForestDistrict = new System.Windows.Forms.CheckBox();
            this.trueGridAddressList = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.dViewArodes = new System.Data.DataView();
            this.filteredArodesDS = new TalvaVo.ForesTax.Data.ForesTaxFilteredArodesDS(this.components);
            this.grpBoxFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trueGridAddressList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewArodes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filteredArodesDS)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBoxFilter
            // 
            this.grpBoxFilter.Controls.Add(this.adrBoxAdressForestFilter);
            this.grpBoxFilter.Controls.Add(this.btnFilterList);
            this.grpBoxFilter.Controls.Add(this.chBoxSubarea);
            this.grpBoxFilter.Controls.Add(this.chBoxCompartment);
            this.grpBoxFilter.Controls.Add(this.chBoxForestRange);
            this.grpBoxFilter.Controls.Add(this.chBoxForestDistrict);
            this.grpBoxFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpBoxFilter.Location = new System.Drawing.Point(0, 0);
            this.grpBoxFilter.Name = "grpBoxFilter";
            this.grpBoxFilter.Size = new System.Drawing.Size(337, 96);
            this.grpBoxFilter.TabIndex = 1;
            this.grpBoxFilter.TabStop = false;
            this.grpBoxFilter.Text = "Filtr";
            // 
            // adrBoxAdressForestFilter
            // 
            this.adrBoxAdressForestFilter.AdressForestParts = new string[] {
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        ""};
            this.adrBoxAdressForestFilter.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.adrBoxAdressForestFilter.BackColorReadOnly = System.Drawing.SystemColors.Control;
            this.adrBoxAdressForestFilter.BackColorTextEmpty = System.Drawing.SystemColors.Window;
            this.adrBoxAdressForestFilter.BackColorTextNotEmpty = System.Drawing.SystemColors.Info;
            this.adrBoxAdressForestFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.adrBoxAdressForestFilter.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.adrBoxAdressForestFilter.Location = new System.Drawing.Point(8, 46);
            this.adrBoxAdressForestFilter.Name = "adrBoxAdressForestFilter";
            this.adrBoxAdressForestFilter.PartsTabStop = false;
            this.adrBoxAdressForestFilter.Size = new System.Drawing.Size(317, 24);
            this.adrBoxAdressForestFilter.TabIndex = 0;
            this.adrBoxAdressForestFilter.WithEmpty = true;
            // 
            // btnFilterList
            // 
            this.btnFilterList.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnFilterList.Location = new System.Drawing.Point(112, 72);
            this.btnFilterList.Name = "btnFilterList";
            this.btnFilterList.Size = new System.Drawing.Size(112, 20);
            this.btnFilterList.TabIndex = 1;
            this.btnFilterList.Text = "Filtruj";
            this.btnFilterList.Click += new System.EventHandler(this.btnFilterList_Click);
            // 
            // chBoxSubarea
            // 
            this.chBoxSubarea.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chBoxSubarea.Appearance = System.Windows.Forms.Appearance.Button;
            this.chBoxSubarea.Checked = true;
            this.chBoxSubarea.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBoxSubarea.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.chBoxSubarea.Location = new System.Drawing.Point(216, 16);
            this.chBoxSubarea.Name = "chBoxSubarea";
            this.chBoxSubarea.Size = new System.Drawing.Size(48, 24);
            this.chBoxSubarea.TabIndex = 4;
            this.chBoxSubarea.TabStop = false;
            this.chBoxSubarea.Text = "Wydz.";
            this.chBoxSubarea.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chBoxCompartment
            // 
            this.chBoxCompartment.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chBoxCompartment.Appearance = System.Windows.Forms.Appearance.Button;
            this.chBoxCompartment.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.chBoxCompartment.Location = new System.Drawing.Point(168, 16);
            this.chBoxCompartment.Name = "chBoxCompartment";
            this.chBoxCompartment.Size = new System.Drawing.Size(48, 24);
            this.chBoxCompartment.TabIndex = 2;
            this.chBoxCompartment.TabStop = false;
            this.chBoxCompartment.Text = "Oddz.";
            this.chBoxCompartment.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chBoxForestRange
            // 
            this.chBoxForestRange.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chBoxForestRange.Appearance = System.Windows.Forms.Appearance.Button;
            this.chBoxForestRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.chBoxForestRange.Location = new System.Drawing.Point(120, 16);
            this.chBoxForestRange.Name = "chBoxForestRange";
            this.chBoxForestRange.Size = new System.Drawing.Size(48, 24);
            this.chBoxForestRange.TabIndex = 1;
            this.chBoxForestRange.TabStop = false;
            this.chBoxForestRange.Text = "R.wł.";
            this.chBoxForestRange.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chBoxForestDistrict
            // 
            this.chBoxForestDistrict.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chBoxForestDistrict.Appearance = System.Windows.Forms.Appearance.Button;
            this.chBoxForestDistrict.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.chBoxForestDistrict.Location = new System.Drawing.Point(72, 16);
            this.chBoxForestDistrict.Name = "chBoxForestDistrict";
            this.chBoxForestDistrict.Size = new System.Drawing.Size(48, 24);
            this.chBoxForestDistrict.TabIndex = 0;
            this.chBoxForestDistrict.TabStop = false;
            this.chBoxForestDistrict.Text = "Obręb";
            this.chBoxForestDistrict.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // trueGridAddressList
            // 
            this.trueGridAddressList.AllowColMove = false;
            this.trueGridAddressList.AllowColSelect = false;
            this.trueGridAddressList.AllowUpdate = false;
            this.trueGridAddressList.AllowUpdateOnBlur = false;
            this.trueGridAddressList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trueGridAddressList.DataSource = this.dViewArodes;
            this.trueGridAddressList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trueGridAddressList.FetchRowStyles = true;
            this.trueGridAddressList.GroupByCaption = "Drag a column header here to group by that column";
            this.trueGridAddressList.Images.Add(((System.Drawing.Image)(resources.GetObject("trueGridAddressList.Images"))));
            this.trueGridAddressList.Location = new System.Drawing.Point(0, 96);
            this.trueGridAddressList.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.DottedCellBorder;
            this.trueGridAddressList.MultiSelect = C1.Win.C1TrueDBGrid.MultiSelectEnum.None;
            this.trueGridAddressList.Name = "trueGridAddressList";
            this.trueGridAddressList.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.trueGridAddressList.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.trueGridAddressList.PreviewInfo.ZoomFactor = 75D;
            this.trueGridAddressList.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("trueGridAddressList.PrintInfo.PageSettings")));
            this.trueGridAddressList.RecordSelectors = false;
            this.trueGridAddressList.Size = new System.Drawing.Size(337, 328);
            this.trueGridAddressList.TabIndex = 0;
            this.trueGridAddressList.Text = "c1TrueDBGrid1";
            this.trueGridAddressList.DoubleClick += new System.EventHandler(this.trueGridAddressList_DoubleClick);
            this.trueGridAddressList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trueGridAddressList_KeyDown);
            this.trueGridAddressList.HeadClick += new C1.Win.C1TrueDBGrid.ColEventHandler(this.trueGridAddressList_HeadClick);
            this.trueGridAddressList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trueGridAddressList_MouseUp);
            this.trueGridAddressList.FormatText += new FormatTextEventHandler(this.trueGridAddressList_FormatText);
            this.trueGridAddressList.FetchRowStyle += new C1.Win.C1TrueDBGrid.FetchRowStyleEventHandler(this.trueGridAddressList_FetchRowStyle);
            this.trueGridAddressList.PropBag = resources.GetString("trueGridAddressList.PropBag");
            // The layout the PropBag held: column 1 shows the address (FormatText), column 2 holds the unit's number.
            this.trueGridAddressList.Columns.Clear();
            this.trueGridAddressList.Columns.Add(new C1.Win.C1TrueDBGrid.C1DataColumn("Adres", "ADRESS_FOREST", typeof(string)));
            this.trueGridAddressList.Columns.Add(new C1.Win.C1TrueDBGrid.C1DataColumn("Adres leśny", "ORDER_KEY", typeof(string)));
            this.trueGridAddressList.Columns.Add(new C1.Win.C1TrueDBGrid.C1DataColumn("Nr", "ARODES_INT_NUM", typeof(int)));
            this.trueGridAddressList.Columns.Add(new C1.Win.C1TrueDBGrid.C1DataColumn("Typ", "ARODES_TYP_NAME", typeof(string)));
            this.trueGridAddressList.Columns[1].NumberFormat = "FormatText Event";
            this.trueGridAddressList.Splits[0].DisplayColumns[0].Visible = false;
            this.trueGridAddressList.Splits[0].DisplayColumns[1].Width = 190;
            this.trueGridAddressList.Splits[0].DisplayColumns[2].Visible = false;
            this.trueGridAddressList.ContextMenu = new System.Windows.Forms.ContextMenu(new System.Windows.Forms.MenuItem[] {
                new System.Windows.Forms.MenuItem("Opis taksacyjny", (s, e) => modStarterMenu_ModuleStartClick(s, new ModuleStarterEventArgs(ModuleStarterModuleId.TaxDescription))),
                new System.Windows.Forms.MenuItem("Ewidencja działek", (s, e) => modStarterMenu_ModuleStartClick(s, new ModuleStarterEventArgs(ModuleStarterModuleId.ParcelList))) });
            // 
            // dViewArodes
            // 
            this.dViewArodes.AllowDelete = false;
            this.dViewArodes.AllowEdit = false;
            this.dViewArodes.AllowNew = false;
            this.dViewArodes.RowFilter = "ARODES_TYP_CD<>\'PODODDZ\'";
            // 
            // filteredArodesDS
            // 
            this.filteredArodesDS.SelectedArodesIntNum = -1;
            // 
            // AddressFilteredList
            // 
            this.Controls.Add(this.trueGridAddressList);
            this.Controls.Add(this.grpBoxFilter);
            this.Name = "AddressFilteredList";
            this.Size = new System.Drawing.Size(337, 424);
            this.grpBoxFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trueGridAddressList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewArodes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filteredArodesDS)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Builds the WHERE fragment without a leading AND; an empty string means no extra
        /// condition, and FilterAddressList prepends AND when the fragment is not empty.
        /// </summary>
        public string BuildAddressFilter()
        {
            // With the forest range and subarea buttons pressed and every address part blank,
            // sTypCd is 'L-CTWO','WYDZIEL', no LIKE clause is built and part 5 becomes "____", so
            // no MID clause is added either. The result is F_ARODES.ARODES_TYP_CD IN
            // ('L-CTWO','WYDZIEL').
            var result = string.Empty;
            var sTypCd = string.Empty;
            var isEmptyAdrFilter = true;
            int i;
            // chBoxItemTab and ARODES_TYP_CD_TAB are matched by index, so both arrays have to keep
            // the same order.
            for (i = 0; i < chBoxItemTab.Length; i++)
            {
                if (chBoxItemTab[i].Checked)
                {
                    if (sTypCd.Length > 0)
                    {
                        sTypCd += ",";
                    }

                    // Codes come from the constant table, so they are quoted without escaping.
                    sTypCd += string.Format(INSIDE_BRACKETS_TEMPLATE, ARODES_TYP_CD_TAB[i]);
                    isEmptyAdrFilter = false;
                }
            }

            // With no type button pressed the filter is "1=0", so the query returns no rows
            // instead of every unit.
            if (isEmptyAdrFilter)
            {
                return FALSE_EXPR;
            }

            // True only when the user typed at least one address part; otherwise only the type
            // filter applies and no LIKE clause is added.
            var wherePart = false;

            // AdressForestParts is expected to hold at least six parts, since indexes 1 to 5 are
            // read and written below without a length check.
            var adrParts = adrBoxAdressForestFilter.AdressForestParts;
            // Whitespace-only parts count as empty, and every part, including 0, 6 and 7, can
            // switch the LIKE clause on.
            for (i = 0; i < adrParts.Length; i++)
            {
                if (adrParts[i].Trim().Length > 0)
                {
                    wherePart = true;
                    break;
                }
            }

            // Blank parts become '_' runs so each part still fills its fixed width in the LIKE
            // pattern and matches any single character per position.
            if (adrParts[1].Trim().Length == 0)
            {
                adrParts[1] = "__";
            }

            if (adrParts[2].Trim().Length == 0)
            {
                adrParts[2] = "___";
            }

            if (adrParts[3].Trim().Length == 0)
            {
                adrParts[3] = "____";
            }

            if (adrParts[4].Trim().Length == 0)
            {
                adrParts[4] = "__";
            }

            // Part 5 is padded to four characters because it also feeds the fixed 4-character MID
            // comparison below.
            adrParts[5] = adrParts[5].PadRight(4, '_');

            // Quotes are doubled after the blanks are filled, so every part goes into the SQL
            // string literal with its apostrophes escaped.
            for (i = 0; i < adrParts.Length; i++)
            {
                adrParts[i] = adrParts[i].Replace("'", "''");
            }

            if (sTypCd.Length > 0)
            {
                // sTypCd is never empty here, because the case with no pressed button returned
                // FALSE_EXPR above.
                result = string.Format(ARODES_TYP_CD_IN_TEMPLATE, sTypCd);
            }

            if (wherePart)
            {
                // The template takes eight parts ({0} to {7}), so fewer parts in adrParts would
                // make string.Format throw.
                var where = string.Format(ADRESS_FOREST_LIKE_TEMPLATE, adrParts);
                if (result.Length == 0)
                {
                    result = where;
                }
                else
                {
                    // For example: (F_ARODES.ARODES_TYP_CD IN ('WYDZIEL')) AND
                    // F_ARODES.ADRESS_FOREST LIKE '...'.
                    result = string.Format("({0}){1}{2}", result, AND_OPERATOR, where);
                }
            }

            // Added whenever part 5 holds a real character, even when no LIKE clause was built;
            // underscores are turned back into spaces to match the stored text.
            var typeDescr = "";
            // For example, part 5 typed as "ab" was padded to "ab__", and the clause compares
            // against 'ab  '. The compared text has already had its quotes doubled.
            if (adrParts[5].Replace("_", "").Length > 0)
                typeDescr = " AND (MID(F_ARODES.ADRESS_FOREST,14,4) = '"+ adrParts[5].Replace("_"," ") + "') ";

            // typeDescr starts with AND, so it always follows the type condition in result.
            return result + typeDescr;
        }

        /// <summary>
        /// The county stays locked, while district, municipality and community can be edited.
        /// </summary>
        private void EnableAdressForestFilter()
        {
            var parts = adrBoxAdressForestFilter.AdressForestParts;
            adrBoxAdressForestFilter.ReadOnlyCounty = true;
            adrBoxAdressForestFilter.ReadOnlyDistrict = false;
            adrBoxAdressForestFilter.ReadOnlyMunicipality = false;
            adrBoxAdressForestFilter.ReadOnlyCommunity = false;
        }

        private void FilterByAdressForest(string adressForest)
        {
            adrBoxAdressForestFilter.SetAdressForest(adressForest);
            // All four types are pressed so that the unit's row matches whatever its listed type;
            // PODODDZ rows stay hidden by the view's RowFilter.
            chBoxCompartment.Checked = true;
            chBoxForestDistrict.Checked = true;
            chBoxForestRange.Checked = true;
            chBoxSubarea.Checked = true;
            FilterAddressList();
        }

        /// <summary>
        /// Reads the number from column 2 of the current grid row and writes it into the data set,
        /// then raises SelectedRowChanged.
        /// </summary>
        private void RowColChangeHandle(EventArgs ea)
        {
            int val;
            // With an empty view there is no row to read, so the selection is cleared to -1.
            if (dViewArodes.Count == 0)
            {
                val = -1;
            }
            else
            {
                var arodesCol = trueGridAddressList.Columns[2];
                val = (int)arodesCol.CellValue(trueGridAddressList.Row);
            }

            filteredArodesDS.SelectedArodesIntNum = val;
            OnSelectedRowChanged(ea);
        }

        private void StartSelectedModule(ModuleStarterModuleId moduleId)
        {
            if (dViewArodes.Count > 0)
            {
                // Reads the current row's value by field name; a DBNull value starts no module.
                var value = trueGridAddressList.Columns["ARODES_INT_NUM"].Value;
                if (value != DBNull.Value)
                {
                    OnStartModuleByArodesIntNum(new ModuleStarterArodesIntNumEventArgs(moduleId, (int)value));
                }
            }
        }

        private void btnFilterList_Click(object sender, EventArgs e)
        {
            FilterAddressList();
        }

        private void filteredArodesDS_Filled(object sender, EventArgs e)
        {
            // After a fill with no selection, the first row becomes the selection; when the result
            // is empty the selection is cleared.
            if (dViewArodes.Count > 0)
            {
                // An existing selection is kept even if that unit is not in the new result.
                if (filteredArodesDS.SelectedArodesIntNum == -1)
                {
                    var col = trueGridAddressList.Columns[2];
                    // CellValue(0) is the first row in current display order.
                    filteredArodesDS.SelectedArodesIntNum = (int)col.CellValue(0);
                }
            }
            else
            {
                filteredArodesDS.SelectedArodesIntNum = -1;
            }

            if (filteredArodesDS.SelectedArodesIntNum == -1)
            {
                selAdressForest = string.Empty;
                selArodesTypCd = string.Empty;
            }
            else
            {
                var selRow = filteredArodesDS.SelectedRow;
                // SelectedRow is used here only when SelectedArodesIntNum is not -1.
                selAdressForest = (string)selRow["ADRESS_FOREST"];
                selArodesTypCd = (string)selRow["ARODES_TYP_CD"];
            }
        }

        /// <summary>
        /// Keeps SelAdressForest and SelArodesTypCd in step with any assignment that raises this
        /// event, whether it comes from the grid, the SelArodesIntNum setter or the Filled handler.
        /// </summary>
        private void filteredArodesDS_SelectedArodesIntNumChanged(object sender, EventArgs e)
        {
            FindArodesIntNum(filteredArodesDS.SelectedArodesIntNum);

            if (filteredArodesDS.SelectedArodesIntNum == -1)
            {
                selAdressForest = string.Empty;
                selArodesTypCd = string.Empty;
            }
            else
            {
                var selRow = filteredArodesDS.SelectedRow;
                selAdressForest = (string)selRow["ADRESS_FOREST"];
                selArodesTypCd = (string)selRow["ARODES_TYP_CD"];
            }
        }

        /// <summary>
        /// Both context menu items end here, each with its own module id.
        /// </summary>
        private void modStarterMenu_ModuleStartClick(object sender, ModuleStarterEventArgs e)
        {
            StartSelectedModule(e.ModuleId);
        }

        private void trueGridAddressList_DoubleClick(object sender, EventArgs e)
        {
            OnAdressListDoubleClick(e);
        }

        private void trueGridAddressList_FormatText(object sender, FormatTextEventArgs ea)
        {
            // Column 1 is bound to ORDER_KEY and its NumberFormat routes its display through this
            // event, so the grid keeps ORDER_KEY as its value but shows the address text of hidden
            // column 0.
            if (ea.ColIndex == 1)
            {
                // Column 1 shows the formatted text of column 0 in place of its own value.
                ea.Value = trueGridAddressList.Columns[0].CellText(ea.Row);
            }
        }

        /// <summary>
        /// Attached only in OnLoad, so before loading no row change reports a selection.
        /// </summary>
        private void trueGridAddressList_RowColChange(object sender, RowColChangeEventArgs ea)
        {
            // Reacts only when the row changes, so moving between columns does not raise
            // SelectedRowChanged again.
            if (ea.LastRow != trueGridAddressList.Row)
            {
                RowColChangeHandle(ea);
            }
        }

        /// <summary>
        /// A header click can re-sort the view and move a different unit under the current row, so
        /// the selection is read again when the mouse button is released.
        /// </summary>
        private void trueGridAddressList_HeadClick(object sender, ColEventArgs e)
        {
            headClicked = true;
        }

        private void trueGridAddressList_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left release after a header click re-reads the selection, and the flag is
            // cleared so later cell clicks skip it.
            if (e.Button == MouseButtons.Left && headClicked)
            {
                RowColChangeHandle(e);
                headClicked = false;
            }
        }

        private void trueGridAddressList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter is treated like a double-click, but it passes null event args.
                OnAdressListDoubleClick(null);
            }
        }

        /// <summary>
        /// Pass null to stop colouring rows; Refresh redraws the grid so FetchRowStyle runs again.
        /// </summary>
        public void SerArodesColors(Dictionary<int,Color> arodesColors)
        {
            // The dictionary is kept by reference, so later changes to it show at the next redraw.
            this.arodesColors = arodesColors;
            trueGridAddressList.Refresh();
        }

        /// <summary>
        /// Numbers of 0 or less are ignored.
        /// </summary>
        public void ScrollToArodes(int arodesIntNum)
        {
            if (arodesIntNum > 0)
            {
                // Find looks up the ORDER_KEY sort value, so the database ORDER_KEY of the unit is
                // used as the key.
                var filterString = findOrderKeyByArodesIntNum(arodesIntNum);

                // Find matches the exact ORDER_KEY value and returns the row's index in the view,
                // which becomes the grid bookmark.
                var rowindex = dViewArodes.Find(filterString);

                // Find returns -1 when the key is missing, including the empty key returned for an
                // unknown unit, and then the grid does not move.
                if (rowindex >= 0)
                    trueGridAddressList.Bookmark = rowindex;
            }
        }

        /// <summary>
        /// Returns an empty string when the unit has no row or its ORDER_KEY is NULL.
        /// </summary>
        private string findOrderKeyByArodesIntNum(int arodesIntNum)
        {
            // The number is an int, so only digits enter the SQL text.
            var selectStatement = String.Format("SELECT ORDER_KEY FROM F_ARODES WHERE ARODES_INT_NUM = {0}", arodesIntNum);
            // The cast expects ORDER_KEY to come back as a string.
            object selResult = baseManager.Connection.ExecuteScalar(selectStatement);
            if (selResult != null && selResult != DBNull.Value)
            {
                return (string)selResult;
            }
            return "";
        }

        /// <summary>
        /// e.Row is the grid row being drawn; its ARODES_INT_NUM chooses the colour.
        /// </summary>
        private void trueGridAddressList_FetchRowStyle(object sender, FetchRowStyleEventArgs e)
        {
            if (arodesColors != null)
            { 
                // Runs only because FetchRowStyles is enabled; units missing from the dictionary
                // keep their default style.
                var arodesIntNum = (int)trueGridAddressList.Columns["ARODES_INT_NUM"].CellValue(e.Row);
                if (arodesColors.ContainsKey(arodesIntNum))
                {
                    e.CellStyle.BackColor = arodesColors[arodesIntNum];
                }
            }
        }
    }
}
