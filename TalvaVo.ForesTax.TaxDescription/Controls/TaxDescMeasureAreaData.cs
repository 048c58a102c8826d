/*
 * A user control that edits one sample plot of one stand as grid rows of species, height, count
 * and volume. The grid is bound through a sorted DataView to an in-memory DataTable. Setting
 * BaseManager loads three lookup dictionaries from the database. Setting SpeciesTable binds the
 * species dropdown, and row validation reads that table, so both must be set before editing,
 * loading or saving. After each cell edit the row's volume is computed from the lookups, then
 * volume and count totals are written to the column footers and volumeChanged is raised. LoadData
 * fills the table with a SELECT, and UpdateData writes every row back as an INSERT.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using IDBMBaseManager = TalvaVo.DBManager.IDBMBaseManager;

namespace TalvaVo.ForesTax.TaxDescription.Controls {
    public partial class TaxDescMeasureAreaData : UserControl {
       
        #region  metody - udostępnione
        public TaxDescMeasureAreaData()
            : base() {
            InitializeComponent();
        }
        #endregion
        #region metody - prywatne
        /// <summary>
        /// Only raises RemoveAreaData and leaves any removal or clearing to the subscriber. The
        /// button is shown only when Area_order_nr is not 1 and the control is not read-only.
        /// </summary>
        private void btnUsun_Click(object sender, EventArgs e) {
            if (RemoveAreaData != null)
                RemoveAreaData(this, EventArgs.Empty);
        }
        /// <summary>
        /// Clear drops every row, and AcceptChanges then leaves the table with no pending changes.
        /// Footers and calcV are not recomputed here.
        /// </summary>
        public void ClearData() {
            dTabArodMeasureAreaData.Clear();
            dTabArodMeasureAreaData.AcceptChanges();

        }
        /// <summary>
        /// Stand and plot numbers are formatted straight into the SQL text and the result is filled
        /// into the grid's table. Afterwards IsNew becomes false, and calcVArea refreshes the
        /// footers and calcV and raises volumeChanged.
        /// </summary>
        public void LoadData() {

            string selectArodData =
                string.Format(
                    "SELECT * FROM F_AROD_MEASURE_DATA WHERE ARODES_INT_NUM = {0} AND AREA_ID = {1}"
                    , this.Arodes_int_num, this.Area_id);
            this.baseManager.Connection.Fill(selectArodData, this.dTabArodMeasureAreaData);
            IsNew = false;
            calcVArea();
        }
        /// <summary>
        /// Returns at once for an empty view. Otherwise it issues one INSERT per row in the view's
        /// sort order. AREA_ID is written as Area_order_nr - 1, not from Area_id, so plot 3 is
        /// stored with AREA_ID 2, the same value BeforeColUpdate puts into the grid.
        /// </summary>
        public void UpdateData() {
            if (this.dViewArodMeasureAreaData.Count==0) return;
            foreach (DataRowView dRowView in this.dViewArodMeasureAreaData) {
                string insertArodMeasureDataString = "INSERT INTO F_AROD_MEASURE_DATA (ARODES_INT_NUM, AREA_ID, SPECIES_CD, AREA_ORDER_NR, HEIGHT, QTY, VOLUME)\r\n    "
                    + "Values({0}, {1}, {2}, {3}, {4}, {5}, {6} )";
                string commandInsertArodMeasureDataString =
                    string.Format(insertArodMeasureDataString
                           , this.baseManager.NumericToSql(this.Arodes_int_num)
                           , this.baseManager.NumericToSql(this.Area_order_nr-1)
                           , this.baseManager.StringToSql(dRowView["SPECIES_CD"].ToString().Trim())
                           , this.baseManager.NumericToSql(this.Area_order_nr)
                           , this.baseManager.NumericToSql(dRowView["HEIGHT"])
                           , this.baseManager.NumericToSql(dRowView["QTY"])
                           , this.baseManager.NumericToSql(dRowView["VOLUME"])
                           );
                this.baseManager.Connection.ExecuteNonQuery(commandInsertArodMeasureDataString);
            }

        }
        /// <summary>
        /// Binds the dropdown to a read-only view of SpeciesTable sorted by SPECIES_CD. Its first
        /// three columns are mapped to code, number and name, so the dropdown layout must provide
        /// at least three columns. Column 1 is hidden only when the number and key columns are the
        /// same, which they are not here.
        /// </summary>
        private void loadDictionary() { 
            string numberColumn, foreignKey, expression;
            numberColumn = "BUL_SPECIES_NR";
            foreignKey = "SPECIES_CD";
            expression = "SPECIES_NAME";

            m_SpeciesDictView.Table = this.SpeciesTable;


            m_SpeciesDictView.Sort = foreignKey;

            this.speciesDictTrueDBDropdown.SetDataBinding(this.m_SpeciesDictView, string.Empty, true);

            this.speciesDictTrueDBDropdown.Columns[0].DataField = foreignKey;
            this.speciesDictTrueDBDropdown.Columns[1].DataField = numberColumn;
            this.speciesDictTrueDBDropdown.Columns[2].DataField = expression;

            this.speciesDictTrueDBDropdown.DataField = foreignKey;
            this.speciesDictTrueDBDropdown.DisplayColumns[1].Visible = !(numberColumn == foreignKey);

            // Finds the grid column shown third in split 0. IndexOf gives -1 when it is absent,
            // and then no dropdown is attached.
            int colIndex = this.trueGridArodMeasureAreaData.Columns.IndexOf(this.trueGridArodMeasureAreaData.Splits[0].DisplayColumns[2].DataColumn);
            if (colIndex >= 0) {
                this.trueGridArodMeasureAreaData.Columns[colIndex].DropDown = this.speciesDictTrueDBDropdown;
            }


        }

        /// <summary>
        /// When read-only the button is always hidden; otherwise it is hidden only for plot 1. Grid
        /// editing is switched to match.
        /// </summary>
        private void setReadOnly(bool isReadOnly) {
            if (isReadOnly) {
                this.btnUsun.Visible = false;
            } else {
                if (this.Area_order_nr == 1) {
                    this.btnUsun.Visible = false;
                } else {
                    this.btnUsun.Visible = true;
                }
            }
            EnableTrueGridAddUpdate(this.trueGridArodMeasureAreaData, !isReadOnly);
        }

        /// <summary>
        /// Toggles adding, deleting and editing together. Disabling also ends any active cell
        /// editor and changes the marquee style, so an edit in progress is not left open.
        /// </summary>
        private static void EnableTrueGridAddUpdate(C1.Win.C1TrueDBGrid.C1TrueDBGrid trueGrid, bool enable) {   
            trueGrid.AllowAddNew = enable;
            trueGrid.AllowDelete = enable;
            trueGrid.AllowUpdate = enable;
            trueGrid.AllowUpdateOnBlur = enable;
            trueGrid.TabStop = enable;
            if (enable) {
                trueGrid.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.FloatingEditor;
            } else {
                trueGrid.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.DottedCellBorder;
                trueGrid.EditActive = false;
            }
        }
        /// <summary>
        /// Runs before the grid commits a row, with checks in this order: species given, species
        /// present in SpeciesTable, height given, species and height not already used, count given.
        /// The first failure cancels the commit, shows a warning and moves the cursor to the column
        /// at fault.
        /// </summary>
        private void trueGridArodMeasureAreaData_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e) {
            C1.Win.C1TrueDBGrid.C1DataColumnCollection dataColumns = this.trueGridArodMeasureAreaData.Columns;
            if (dataColumns["SPECIES_CD"].Value == DBNull.Value) {
                e.Cancel = true;
                ShowWarningMessage("Konieczne jest podanie Gatunku!");
                this.trueGridArodMeasureAreaData.Col = 2;
                this.trueGridArodMeasureAreaData.Select();
                return;
            }
            string selectedSpecies = dataColumns["SPECIES_CD"].Value.ToString();
            System.Data.DataRow[] foundRows;
            // SpeciesTable must be set before rows are committed, since the code is looked up in
            // it. The trimmed code is quoted into a DataTable filter expression.
            foundRows = SpeciesTable.Select(string.Format("SPECIES_CD='{0}'",selectedSpecies.Trim()));
            if (foundRows.Length == 0) {
                ShowWarningMessage("Nieprawidłowy kod gatunku");
                e.Cancel = true;
                this.trueGridArodMeasureAreaData.Col = 2;
                this.trueGridArodMeasureAreaData.Select();
                return;
            }

            if (dataColumns["HEIGHT"].Value == DBNull.Value) {
                e.Cancel = true;
                ShowWarningMessage("Konieczne jest podanie wysokości!");
                this.trueGridArodMeasureAreaData.Col = 4;
                this.trueGridArodMeasureAreaData.Select();
                return;
            }
            double selectedHeight = Convert.ToDouble(dataColumns["HEIGHT"].Value);
            // Height is formatted with the invariant culture so the filter always gets a '.'
            // decimal point; 12.5 becomes "12.5" even where the locale writes "12,5".
            foundRows = dTabArodMeasureAreaData.Select(string.Format("SPECIES_CD = '{0}' AND HEIGHT = {1} ", selectedSpecies, selectedHeight.ToString(System.Globalization.CultureInfo.InvariantCulture)));

            // While the grid is adding a new row, any match for this species and height is
            // refused as a duplicate. In any other mode the edited row matches itself, so one
            // match is tolerated.
            if (foundRows.Length > (trueGridArodMeasureAreaData.AddNewMode == C1.Win.C1TrueDBGrid.AddNewModeEnum.NoAddNew ? 1 : 0)) {
                ShowWarningMessage("Nie można dwukrotnie wybrać tego samego gatunku z tą samą wysokością");
                e.Cancel = true;
                this.trueGridArodMeasureAreaData.Col = 3;
                this.trueGridArodMeasureAreaData.Select();
                return;
            }
            if (dataColumns["QTY"].Value == DBNull.Value) {
                e.Cancel = true;
                ShowWarningMessage("Konieczne jest podanie Liczby!");
                this.trueGridArodMeasureAreaData.Col = 5;
                this.trueGridArodMeasureAreaData.Select();
                return;
            }
        }
        /// <summary>
        /// On every column edit it stamps the current row's key columns from the control's
        /// properties. For Area_order_nr 2 that gives AREA_ID 1 and AREA_ORDER_NR 2, so the user
        /// never types these values.
        /// </summary>
        private void trueGridArodMeasureAreaData_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e) {
            object colValue = e.Column.DataColumn.Value;
            C1.Win.C1TrueDBGrid.C1DataColumnCollection dataColumns = this.trueGridArodMeasureAreaData.Columns;
            dataColumns["ARODES_INT_NUM"].Value = this.Arodes_int_num;
            dataColumns["AREA_ID"].Value = this.Area_order_nr-1;
            dataColumns["AREA_ORDER_NR"].Value = this.Area_order_nr;
        }
        /// <summary>
        /// The message box is owned by the form that contains this control.
        /// </summary>
        private void ShowWarningMessage(string message) {
            Form myParent = this.FindForm();
            MessageBox.Show(myParent, message, "UWAGA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void trueGridArodMeasureAreaData_BeforeInsert(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e) {
            C1.Win.C1TrueDBGrid.C1DataColumnCollection dataColumns = this.trueGridArodMeasureAreaData.Columns;
        }
        /// <summary>
        /// Sums VOLUME and QTY over every grid row and treats null or DBNull cells as 0. The casts
        /// expect the double and int types the columns declare. Footers show the totals rounded to
        /// whole numbers, so volumes 12.4 and 7.3 display as "20".
        /// </summary>
        private void calcVArea() {
            double calcV = 0;
            int calcQty = 0;
            for (int i = 0; i < trueGridArodMeasureAreaData.RowCount; i++) {
                double volume = 0;
                int qty = 0;
                if (trueGridArodMeasureAreaData.Columns["VOLUME"].CellValue(i) != null && trueGridArodMeasureAreaData.Columns["VOLUME"].CellValue(i) != System.DBNull.Value) {
                    volume = (double)trueGridArodMeasureAreaData.Columns["VOLUME"].CellValue(i);
                }

                if (trueGridArodMeasureAreaData.Columns["QTY"].CellValue(i) != null && trueGridArodMeasureAreaData.Columns["QTY"].CellValue(i) != System.DBNull.Value) {
                    qty = (int)trueGridArodMeasureAreaData.Columns["QTY"].CellValue(i);
                }
                calcV = calcV + volume;
                calcQty = calcQty + qty;
            }
            
            // getV returns this stored total.
            this.calcV = calcV;
            trueGridArodMeasureAreaData.Columns["VOLUME"].FooterText = calcV.ToString("0");
            trueGridArodMeasureAreaData.Columns["QTY"].FooterText   = calcQty.ToString("0");

            //UWAGA! nie zawsze jest podpięty receiver eventu volumeChanged
            if (this.volumeChanged != null)
                this.volumeChanged(this, new EventArgs());

        }

        /// <summary>
        /// The shown code never assigns components, so only base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the volume total from the last calcVArea run, or 0 if it has not run.
        /// </summary>
        public double getV() { return this.calcV; }

        /// <summary>
        /// Computes the current row's volume. The species code maps to a group, and that group code
        /// is used to find the height bounds and the fa factor. If any lookup, the height or the
        /// count is missing, VOLUME is set to DBNull.
        /// </summary>
        private void calRelaskop() {
            string spbl = this.trueGridArodMeasureAreaData.Columns["SPECIES_CD"].Text.Trim();
            if (this.speciesGroup.ContainsKey(spbl) &&
                this.minHGat.ContainsKey(this.speciesGroup[spbl]) &&
                this.maxHGat.ContainsKey(this.speciesGroup[spbl])) {

                    string grp = this.speciesGroup[spbl];
                    int minH = this.minHGat[grp];
                    int maxH = this.maxHGat[grp];



                    if ((this.trueGridArodMeasureAreaData.Columns["HEIGHT"].Value != System.DBNull.Value) &&
                        (this.trueGridArodMeasureAreaData.Columns["QTY"].Value != System.DBNull.Value)) {
                        // Convert.ToInt32 rounds to the nearest even integer on a tie, so a height
                        // of 22.5 becomes 22 and 23.5 becomes 24 before clamping.
                        int height = Convert.ToInt32(this.trueGridArodMeasureAreaData.Columns["HEIGHT"].Value);
                        int qty = Convert.ToInt32(this.trueGridArodMeasureAreaData.Columns["QTY"].Value);

                        // Height is clamped into the group's range from f_fa, so it should always
                        // fall on a height stored there.
                        if (height < minH) height = minH;
                        if (height > maxH) height = maxH;

                        // The key is the group code followed directly by the height digits, so
                        // group "G" at height 25 gives "G25", the same form fillDicsFaFactors
                        // builds.
                        if (this.faFactors.ContainsKey(grp + height.ToString().Trim())) {

                            double fa = this.faFactors[grp + height.ToString().Trim()];
                            double r = 4; //założenie że promień prób = 4m
                            // With height 25, count 8 and fa 0.5 the result is 25 * 8 * 4 * 0.5 =
                            // 400. With a count of 6 or less the radius becomes 3.7.
                            if (qty <= 6) r = 3.7;

                            double v = height * qty * r * fa;

                            // The value is written as text rounded to a whole number, so the grid
                            // parses it back into the double column.
                            this.trueGridArodMeasureAreaData.Columns["VOLUME"].Text = v.ToString("0");

                        } else {
                            this.trueGridArodMeasureAreaData.Columns["VOLUME"].Value = System.DBNull.Value;
                        }
                    } else {
                        this.trueGridArodMeasureAreaData.Columns["VOLUME"].Value = System.DBNull.Value;
                    }
            } else {
                this.trueGridArodMeasureAreaData.Columns["VOLUME"].Value = System.DBNull.Value;
            }

        }

        /// <summary>
        /// Loads, for each f_fa code, the lowest and highest stored height. Rows with any null are
        /// skipped. The reader is closed in finally even when a read or Add throws.
        /// </summary>
        private void fillDicsMinMax() {
            string sql = "SELECT species_cd, min(h) as min_h, max(h) as max_h  FROM f_fa GROUP BY species_cd";
            IDataReader dataReader = baseManager.Connection.ExecuteReader(sql);
            try {
                while (dataReader.Read()) {
                    if ((!dataReader.IsDBNull(0)) && (!dataReader.IsDBNull(1)) && (!dataReader.IsDBNull(2))) {
                        string spbl = Convert.ToString(dataReader.GetValue(0)).Trim();
                        int minH = Convert.ToInt32(dataReader.GetValue(1));
                        int maxH = Convert.ToInt32(dataReader.GetValue(2));
                        this.minHGat.Add(spbl, minH);
                        this.maxHGat.Add(spbl, maxH);
                    }
                }
            }
            finally {
                dataReader.Close();
            }

        }

        /// <summary>
        /// Maps each trimmed species code to its trimmed group code; species without a group are
        /// excluded by the query. Dictionary.Add throws if a code appears twice in the result.
        /// </summary>
        private void fillDicsSpeciesGrp() {
            string sql = "SELECT SPECIES_CD, ACT_TREE_GRP FROM F_TREE_SPECIES WHERE ACT_TREE_GRP IS NOT NULL ";
            IDataReader dataReader = baseManager.Connection.ExecuteReader(sql);
            try {
                while (dataReader.Read()) {
                    string spbl = Convert.ToString(dataReader.GetValue(0)).Trim();
                    string grp = Convert.ToString(dataReader.GetValue(1)).Trim();
                    this.speciesGroup.Add(spbl,grp);
                }
            }
            finally {
                dataReader.Close();
            }

        }
        /// <summary>
        /// Keys combine the code with the height converted to an integer, so fractional heights are
        /// rounded. Two rows that round to the same key make Add throw.
        /// </summary>
        private void fillDicsFaFactors() {
            string sql = "SELECT SPECIES_CD, H, FA FROM F_FA WHERE H IS NOT NULL AND FA IS NOT NULL";
            IDataReader dataReader = baseManager.Connection.ExecuteReader(sql);
            try {
                while (dataReader.Read()) {
                    string spbl = Convert.ToString(dataReader.GetValue(0)).Trim();
                    int height = Convert.ToInt32(dataReader.GetValue(1));
                    double fa = Convert.ToDouble(dataReader.GetValue(2));

                    faFactors.Add(spbl + height.ToString().Trim(), fa);
                }
            }
            finally {
                dataReader.Close();
            }

        }

        /// <summary>
        /// The row's volume must be recalculated before the totals, otherwise the footers and calcV
        /// would miss the new value.
        /// </summary>
        private void trueGridArodMeasureAreaData_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e) {

            calRelaskop();
            calcVArea();
        }

        /// <summary>
        /// After a row is removed, the totals are recomputed so the footers and calcV drop its
        /// volume and count.
        /// </summary>
        private void trueGridArodMeasureAreaData_AfterDelete(object sender, EventArgs e) {
            calcVArea();
        }

        #endregion
        #region Kod generowany przez Projektanta formularzy systemu Windows

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private C1.Win.C1TrueDBGrid.C1TrueDBGrid trueGridArodMeasureAreaData;
        private DataView dViewArodMeasureAreaData;
        private DataTable dTabArodMeasureAreaData;
        private DataColumn dcArodesIntNum;
        private DataColumn dcAreaId;
        private DataColumn dcAreaOrderId;
        private DataColumn dcSpeciesCd;
        private DataColumn dcHeight;
        private DataColumn dcQty;
        private DataColumn dcVolume;
        private Label lblTitle;
        private Label lblAreaOrderNr;
        private Button btnUsun;


        private DataView m_SpeciesDictView;
        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown speciesDictTrueDBDropdown;
        #region events

        /// <summary>
        /// Raised at the end of calcVArea, after calcV is updated, so handlers can read the new
        /// total through getV.
        /// </summary>
        public event EventHandler volumeChanged;

        #endregion events

        #region properties

        /// <summary>
        /// Write-only. The dictionaries are loaded only when a different, non-null manager is
        /// assigned. LoadData, UpdateData and the lookups all depend on it, so it must be set
        /// before any of them.
        /// </summary>
        public IDBMBaseManager BaseManager {
            set {
                if (this.baseManager != value) {
                    this.baseManager = value;
                    if (this.baseManager != null) {
                        

                        this.fillDicsMinMax();
                        this.fillDicsSpeciesGrp();
                        this.fillDicsFaFactors();
                    }

                }

            }
        }

        /// <summary>
        /// Raised by the button; the control does not remove or clear anything itself.
        /// </summary>
        public event EventHandler RemoveAreaData;
        
        /// <summary>
        /// The setter applies the state at once through setReadOnly, and Area_order_nr reads it
        /// when choosing button visibility.
        /// </summary>
        public bool ReadOnly {
            get { return _readOnly;}
            set {
                _readOnly = value;
                setReadOnly(value);
            }
        }
        /// <summary>
        /// A non-null value rebinds the species dropdown at once. Row validation in BeforeUpdate
        /// reads this table directly.
        /// </summary>
        public DataTable SpeciesTable {
            get {return _speciesTable; }
            set {
                _speciesTable = value;
                if (value != null) {
                    loadDictionary();
                }
            }
        }

        public int Arodes_int_num {
            get {return _arodes_int_num;}
            set {_arodes_int_num = value; }
        }
        public int Area_id {
            get { return _area_id; }
            set { _area_id = value; }
        }
        /// <summary>
        /// Besides updating the label, the value sets the button: plot 1 gets a hidden "Wyczyść"
        /// button, and any other plot gets "Usuń", shown unless read-only. The value minus 1 is
        /// also used as AREA_ID.
        /// </summary>
        public int Area_order_nr {
            get { return _area_order_nr; }
            set {

                _area_order_nr = value;
                this.lblAreaOrderNr.Text = _area_order_nr.ToString();
                if (value == 1) {
                    this.btnUsun.Visible = false;
                    this.btnUsun.Text = "Wyczyść";
                } else {
                    this.btnUsun.Visible = !this._readOnly;
                    this.btnUsun.Text = "Usuń";
                }
                
            }
        }

        /// <summary>
        /// These two dictionaries hold the height bounds per f_fa code, which calRelaskop looks up
        /// by group code to clamp heights.
        /// </summary>
        private Dictionary<string, int> minHGat = new Dictionary<string, int>();
        private Dictionary<string, int> maxHGat = new Dictionary<string, int>();

        //przypisanie właściwego gatunku gospodarczego
        private Dictionary<string, string> speciesGroup = new Dictionary<string, string>();
        //współczynnik fa: załączono dla wszystkich wysokości współczynniki
        //w zakresie od minH do maxH w przypadku jeśli danego współczynnika nie
        //było w zbiorach rozdzielczych, to sztucznie nadano mu wartość fa = 1
        private Dictionary<string, double> faFactors = new Dictionary<string, double>();

        #endregion
 
 

        private int _arodes_int_num;
        private int _area_id;
        private int _area_order_nr = 1;

        #endregion properties

        /// <summary>
        /// Total volume from the last calcVArea run, returned by getV.
        /// </summary>
        private double calcV;
        private TalvaVo.DBManager.IDBMBaseManager baseManager;
        private bool _readOnly = false;
        private System.Data.DataTable _speciesTable;

        /// <summary>
        /// True until LoadData has run once.
        /// </summary>
        private bool _isNew = true;
        public bool IsNew {
            get {
                return _isNew;
            }
            set {
                _isNew = value;
            }
        }




    }
}
