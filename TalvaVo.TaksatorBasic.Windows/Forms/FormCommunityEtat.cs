/*
 * Shows the staffing rows of F_ETAT, one per community key, in an editable grid and writes edited
 * P and maximum values back to the database. Loading is driven by the firstTime flag. The
 * constructor, a change of BaseManager and the close button set it, and the next Activated event
 * clears it and calls PopulateGrid. PopulateGrid seeds missing rows from F_COMMUNITY, recomputes
 * ETAT_MAX, refills the shared dTabCommunity and rebinds the grid. Editing P makes AfterColEdit
 * put P plus POZ into the maximum cell, and committing the row makes BeforeUpdate issue one UPDATE
 * for P and one for ETAT_MAX, both keyed on the four codes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using C1.Win.C1TrueDBGrid;

using TalvaVo.DBManager;


namespace TalvaVo.TaksatorBasic.Windows.Forms
{
    /// <summary>
    /// Etaty w gminie
    /// </summary>
    public class FormCommunityEtat : System.Windows.Forms.Form
    {
        /// <summary>
        /// Supplies the Connection for every query in this form; it stays null until the
        /// BaseManager setter receives a different instance.
        /// </summary>
        private IDBMBaseManager baseManager;
        /// <summary>
        /// Created once and reused for every load. PopulateGrid empties and refills this same
        /// table, and the grid and the Accept handlers work on it.
        /// </summary>
        private System.Data.DataTable dTabCommunity;
        /// <summary>
        /// Reload flag read by the Activated handler. The constructor, the BaseManager setter and
        /// the close button set it, and the handler clears it before loading.
        /// </summary>
        private bool firstTime;
        private System.ComponentModel.IContainer components;
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid tdbgCommunity;
        /// <summary>
        /// Read-only sorted views over the designer tables, used as data sources for the three
        /// hidden dropdowns.
        /// </summary>
        private System.Data.DataView dViewCounty;
        private System.Data.DataView dViewDistrict;
        private System.Data.DataView dViewMunicipality;
        private System.Data.DataSet dataSetAdmDic;
        private System.Data.DataTable COUNTY;
        private System.Data.DataTable DISTRICT;
        private System.Data.DataTable MUNICIPALITY;
        /// <summary>
        /// Hidden dropdowns with ValueTranslate on, each bound to one code field and one of the
        /// views above.
        /// </summary>
        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown trueCboCounty;
        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown trueCboDistrict;
        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown trueCboMunicipality;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private System.Data.DataColumn dataColumn5;
        private System.Data.DataColumn dataColumn6;
        private System.Data.DataColumn dataColumn7;
        private System.Data.DataColumn dataColumn8;
        private System.Data.DataColumn dataColumn9;
        private TalvaVo.Windows.Components.MessageBoxDialog msgBoxDlg;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnCancel;

        public FormCommunityEtat()
        {
            // Set before InitializeComponent wires the Activated handler, so the first activation
            // always loads the grid.
            firstTime = true;

            InitializeComponent();

            baseManager = null;
            dTabCommunity = new DataTable();
        }
        /// <summary>
        /// Set-only. It must be assigned before the form is first activated, because PopulateGrid
        /// uses it.
        /// </summary>
        public IDBMBaseManager BaseManager
        {
            set
            {
                // A reference comparison, so assigning the same manager again does not force a
                // reload.
                if (baseManager != value)
                {
                    baseManager = value;
                    // another database: the grid is reloaded on the next activation
                    firstTime = true;
                }
            }
        }
        //=========================
        public void PopulateGrid()
        {
            // Adds one F_ETAT row for each F_COMMUNITY key (all four codes) not yet present.
            // Existing rows are left alone, so running this again adds nothing.
            baseManager.Connection.ExecuteNonQuery(@"INSERT INTO F_ETAT (COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME) 
                                                    SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME 
                                                    FROM F_COMMUNITY
                                                    WHERE NOT EXISTS (SELECT * FROM F_ETAT 
                                                        WHERE F_ETAT.COUNTY_CD = F_COMMUNITY.COUNTY_CD 
                                                        AND F_ETAT.DISTRICT_CD = F_COMMUNITY.DISTRICT_CD
                                                        AND F_ETAT.MUNICIPALITY_CD = F_COMMUNITY.MUNICIPALITY_CD
                                                        AND F_ETAT.COMMUNITY_CD = F_COMMUNITY.COMMUNITY_CD)");

            // Only rows with at least one component get a new maximum, and a missing component
            // counts as 0. For example, P = 3 and POZ null give MAX = 3. Rows with both components
            // null keep their stored ETAT_MAX.
            baseManager.Connection.ExecuteNonQuery(@"UPDATE F_ETAT SET ETAT_MAX = IIF(ETAT_P IS NULL,0,ETAT_P) + IIF(ETAT_POZ IS NULL, 0, ETAT_POZ) WHERE ETAT_P IS NOT NULL OR ETAT_POZ IS NOT NULL");

            // Without the clear, the fill on a second activation would add the rows again next to
            // the earlier load.
            dTabCommunity.Clear();
            string query = @"SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME,  
                            ETAT_OKW, ETAT_POKW, ETAT_WSK, ETAT_P, ETAT_POZ, ETAT_MAX
                            FROM F_ETAT ORDER BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD ";
            baseManager.Connection.Fill(query, dTabCommunity);

            // The table is rebound on every load, so the grid picks up the refreshed rows and
            // columns.
            tdbgCommunity.SetDataBinding(dTabCommunity, "", true);
            tdbgCommunity.Refresh();
        }
        //=========================
        private void FormCommunity_Activated(object sender, System.EventArgs e)
        {
            if (firstTime)
            {
                // Cleared before loading, so if PopulateGrid throws, no retry happens until the
                // close button or a new manager sets the flag again.
                firstTime = false;
                // Runs on the first activation after the form is shown, so the grid is reloaded
                // from the database each time the form is shown again.
                PopulateGrid();
            }

        }
        //==================================
        private void tdbgCommunity_AfterUpdate(object sender, System.EventArgs e)
        {
            // The row was already written in BeforeUpdate, so the local changes are only marked as
            // accepted.
            dTabCommunity.AcceptChanges();
        }
        //==================================
        private void tdbgCommunity_AfterDelete(object sender, System.EventArgs e)
        {
            // Same as after an update: the delete is only marked as accepted in the local table.
            dTabCommunity.AcceptChanges();
        }
        //==================================

        private void FormCommunity_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // DataChanged is true while the grid still holds edits to the current row that have
            // not been committed.
            if (tdbgCommunity.DataChanged)
            {
                // Committing the row raises BeforeUpdate, which runs the two UPDATE statements
                // against the database.
                tdbgCommunity.UpdateData();

                // Pending edits are pushed through BeforeUpdate first. The close is then
                // cancelled, so a second close is needed.
                e.Cancel = true;
            }
        }
        //==================================
        private void btnCancel_Click(object sender, System.EventArgs e)
        {

            if (tdbgCommunity.DataChanged) // w chwili zamykania zatwierdzam to co wybrane co znajduje sie jeszcze w pamieci
            {
                tdbgCommunity.UpdateData();
            }
            
            // Hidden rather than closed, so the instance and its table can be shown again and are
            // reloaded on activation.
            firstTime = true;
            // Unlike FormClosing, the edits are pushed and the form is hidden in the same click.
            // Hide does not raise FormClosing.
            Hide();
        }
        //==================================
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so that a value can sit between quotes in a SQL literal;
            // null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
        //==================================
        private void tdbgCommunity_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
            // Key codes are embedded as SQL literals, so each quote is doubled. For example, A'B
            // becomes A''B. A null code stays null and is formatted as an empty literal.
            string county = EscapeSql(tdbgCommunity.Columns["county_cd"].Text);
            string district = EscapeSql(tdbgCommunity.Columns["district_cd"].Text);
            string municipality = EscapeSql(tdbgCommunity.Columns["municipality_cd"].Text);
            string community = EscapeSql(tdbgCommunity.Columns["community_cd"].Text);
            // These two are not escaped, because only their parsed integers reach the query text.
            string etatP = tdbgCommunity.Columns["ETAT_P"].Text;
            string etatMax = tdbgCommunity.Columns["ETAT_MAX"].Text;
            
            // Both values start at 0, so any failed parse below leaves 0, which selects the NULL
            // branch.
            int iEtatP = 0;
            int iEtatMax = 0;
            
            try
            {
                // int.Parse throws on null, empty, non-numeric or out-of-range text, and the empty
                // catch swallows it. For example, "5000000000" overflows and ends up as NULL in
                // ETAT_P.
                iEtatP = int.Parse(etatP);
            }
            catch
            {
            }
            try
            {
                iEtatMax = int.Parse(etatMax);
            }
            catch
            {
            }

            string query;
            // Zero, negative, blank or unparsable input all end up as 0 here and are stored as
            // NULL. For example, "-2" and "abc" both clear ETAT_P.
            if (iEtatP > 0)
            {
                // The four codes together form the same key that the seeding insert in
                // PopulateGrid matches on, so each code combination selects one F_ETAT row. For P
                // 7 and codes 02, 01, 03, 004, this yields SET ETAT_P = 7 WHERE COUNTY_CD = '02'
                // and so on.
                query = string.Format(@"UPDATE F_ETAT SET ETAT_P = {0}  WHERE COUNTY_CD = '{1}' AND DISTRICT_CD = '{2}' AND MUNICIPALITY_CD = '{3}' AND COMMUNITY_CD = '{4}'", iEtatP, county, district,municipality,community);
            }
            else 
            {
                query = string.Format(@"UPDATE F_ETAT SET ETAT_P = NULL  WHERE COUNTY_CD = '{0}' AND DISTRICT_CD = '{1}' AND MUNICIPALITY_CD = '{2}' AND COMMUNITY_CD = '{3}'", county, district, municipality, community);
            }
            string query2;
            // The maximum shown in the grid is written as is. The recalculation in PopulateGrid
            // overwrites it on the next load whenever P or POZ is set.
            if (iEtatMax > 0)
            {
                // ETAT_MAX comes from the grid text, which AfterColEdit may have just set to P
                // plus POZ.
                query2 = string.Format(@"UPDATE F_ETAT SET ETAT_MAX = {0}  WHERE COUNTY_CD = '{1}' AND DISTRICT_CD = '{2}' AND MUNICIPALITY_CD = '{3}' AND COMMUNITY_CD = '{4}'", iEtatMax, county, district, municipality, community);
            }
            else
            {
                query2 = string.Format(@"UPDATE F_ETAT SET ETAT_MAX = NULL  WHERE COUNTY_CD = '{0}' AND DISTRICT_CD = '{1}' AND MUNICIPALITY_CD = '{2}' AND COMMUNITY_CD = '{3}'", county, district, municipality, community);
            }

            try
            {
                // The statements run one after another on the connection, each as its own call.
                // ETAT_POZ is not written here.
                baseManager.Connection.ExecuteNonQuery(query);
                baseManager.Connection.ExecuteNonQuery(query2);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Błąd\n" + ex.Message, "Błąd", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                // Cancelling keeps the row in edit so the user can correct it. The first statement
                // may already have run if only the second failed.
                e.Cancel = true;
            }

            
        }

        /// <summary>
        /// Raised after a cell edit ends. It only updates the grid cell; the database is written
        /// later, when the row is committed.
        /// </summary>
        private void tdbgCommunity_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            // Index 8 is ETAT_P as the ninth field of the SELECT in PopulateGrid. Reordering that
            // column list changes which column triggers this.
            if (e.ColIndex == 8) // P
            {
                // Reads the current row's cell texts as shown in the grid, which may be blank.
                string etatP = tdbgCommunity.Columns["ETAT_P"].Text;
                string etatPoz = tdbgCommunity.Columns["ETAT_POZ"].Text;

                int iEtatP = 0;
                int iEtatPoz = 0;

                try
                {
                    iEtatP = int.Parse(etatP);
                }
                catch
                {
                }
                try
                {
                    iEtatPoz = int.Parse(etatPoz);
                }
                catch
                {
                }

                // Text that is blank or not a number counts as 0. For example, P "4" and POZ ""
                // give 4.
                int iEtatMax = iEtatP + iEtatPoz;
                // Only the grid cell changes here. Editing POZ does not reach this branch, so the
                // maximum then stays as it was until the next load recomputes it.
                tdbgCommunity.Columns["ETAT_MAX"].Text = iEtatMax.ToString();
            }
        }
        //==================================

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls. The grid fills the client area above a bottom panel holding the
        /// close button. AfterColEdit, BeforeUpdate, Activated and FormClosing are wired here, and
        /// the grid's column layout comes from the PropBag resource string.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCommunityEtat));
            C1.Win.C1TrueDBGrid.Style style1 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style2 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style3 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style4 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style5 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style6 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style7 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style8 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style9 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style10 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style11 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style12 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style13 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style14 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style15 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style16 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style17 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style18 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style19 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style20 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style21 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style22 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style23 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style24 = new C1.Win.C1TrueDBGrid.Style();
            this.tdbgCommunity = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.dViewCounty = new System.Data.DataView();
            this.COUNTY = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dViewDistrict = new System.Data.DataView();
            this.DISTRICT = new System.Data.DataTable();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dViewMunicipality = new System.Data.DataView();
            this.MUNICIPALITY = new System.Data.DataTable();
            this.dataColumn6 = new System.Data.DataColumn();
            this.dataColumn7 = new System.Data.DataColumn();
            this.dataColumn8 = new System.Data.DataColumn();
            this.dataColumn9 = new System.Data.DataColumn();
            this.dataSetAdmDic = new System.Data.DataSet();
            this.trueCboCounty = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            this.trueCboDistrict = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            this.trueCboMunicipality = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.tdbgCommunity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewCounty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.COUNTY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewDistrict)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DISTRICT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewMunicipality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MUNICIPALITY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSetAdmDic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trueCboCounty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trueCboDistrict)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trueCboMunicipality)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tdbgCommunity
            // 
            this.tdbgCommunity.AllowColMove = false;
            this.tdbgCommunity.AllowColSelect = false;
            this.tdbgCommunity.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.tdbgCommunity.AllowUpdateOnBlur = false;
            this.tdbgCommunity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tdbgCommunity.ExtendRightColumn = true;
            this.tdbgCommunity.FetchRowStyles = true;
            this.tdbgCommunity.GroupByCaption = "Drag a column header here to group by that column";
            this.tdbgCommunity.Images.Add(((System.Drawing.Image)(resources.GetObject("tdbgCommunity.Images"))));
            this.tdbgCommunity.Location = new System.Drawing.Point(0, 0);
            this.tdbgCommunity.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.SolidCellBorder;
            this.tdbgCommunity.MultiSelect = C1.Win.C1TrueDBGrid.MultiSelectEnum.None;
            this.tdbgCommunity.Name = "tdbgCommunity";
            this.tdbgCommunity.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.tdbgCommunity.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.tdbgCommunity.PreviewInfo.ZoomFactor = 75;
            this.tdbgCommunity.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("tdbgCommunity.PrintInfo.PageSettings")));
            this.tdbgCommunity.Size = new System.Drawing.Size(924, 267);
            this.tdbgCommunity.TabIndex = 4;
            this.tdbgCommunity.AfterColEdit += new C1.Win.C1TrueDBGrid.ColEventHandler(this.tdbgCommunity_AfterColEdit);
            this.tdbgCommunity.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.tdbgCommunity_BeforeUpdate);
            this.tdbgCommunity.PropBag = resources.GetString("tdbgCommunity.PropBag");
            // 
            // dViewCounty
            // 
            this.dViewCounty.AllowDelete = false;
            this.dViewCounty.AllowEdit = false;
            this.dViewCounty.AllowNew = false;
            this.dViewCounty.Sort = "COUNTY_CD";
            this.dViewCounty.Table = this.COUNTY;
            // 
            // COUNTY
            // 
            this.COUNTY.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2});
            this.COUNTY.TableName = "COUNTY";
            // 
            // dataColumn1
            // 
            this.dataColumn1.Caption = "COUNTY_CD";
            this.dataColumn1.ColumnName = "COUNTY_CD";
            // 
            // dataColumn2
            // 
            this.dataColumn2.Caption = "COUNTY_NAME";
            this.dataColumn2.ColumnName = "COUNTY_NAME";
            // 
            // dViewDistrict
            // 
            this.dViewDistrict.AllowDelete = false;
            this.dViewDistrict.AllowEdit = false;
            this.dViewDistrict.AllowNew = false;
            this.dViewDistrict.Sort = "DISTRICT_CD";
            this.dViewDistrict.Table = this.DISTRICT;
            // 
            // DISTRICT
            // 
            this.DISTRICT.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn3,
            this.dataColumn4,
            this.dataColumn5});
            this.DISTRICT.TableName = "DISTRICT";
            // 
            // dataColumn3
            // 
            this.dataColumn3.Caption = "COUNTY_CD";
            this.dataColumn3.ColumnName = "COUNTY_CD";
            // 
            // dataColumn4
            // 
            this.dataColumn4.Caption = "DISTRICT_CD";
            this.dataColumn4.ColumnName = "DISTRICT_CD";
            // 
            // dataColumn5
            // 
            this.dataColumn5.Caption = "DISTRICT_NAME";
            this.dataColumn5.ColumnName = "DISTRICT_NAME";
            // 
            // dViewMunicipality
            // 
            this.dViewMunicipality.AllowDelete = false;
            this.dViewMunicipality.AllowEdit = false;
            this.dViewMunicipality.AllowNew = false;
            this.dViewMunicipality.Sort = "MUNICIPALITY_CD";
            this.dViewMunicipality.Table = this.MUNICIPALITY;
            // 
            // MUNICIPALITY
            // 
            this.MUNICIPALITY.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn6,
            this.dataColumn7,
            this.dataColumn8,
            this.dataColumn9});
            this.MUNICIPALITY.TableName = "MUNICIPALITY";
            // 
            // dataColumn6
            // 
            this.dataColumn6.Caption = "COUNTY_CD";
            this.dataColumn6.ColumnName = "COUNTY_CD";
            // 
            // dataColumn7
            // 
            this.dataColumn7.Caption = "DISTRICT_CD";
            this.dataColumn7.ColumnName = "DISTRICT_CD";
            // 
            // dataColumn8
            // 
            this.dataColumn8.Caption = "MUNICIPALITY_CD";
            this.dataColumn8.ColumnName = "MUNICIPALITY_CD";
            // 
            // dataColumn9
            // 
            this.dataColumn9.Caption = "MUNICIPALITY_NAME";
            this.dataColumn9.ColumnName = "MUNICIPALITY_NAME";
            // 
            // dataSetAdmDic
            // 
            this.dataSetAdmDic.DataSetName = "dataSetAdmDic";
            this.dataSetAdmDic.Tables.AddRange(new System.Data.DataTable[] {
            this.COUNTY,
            this.DISTRICT,
            this.MUNICIPALITY});
            // 
            // trueCboCounty
            // 
            this.trueCboCounty.AllowColMove = false;
            this.trueCboCounty.AllowColSelect = false;
            this.trueCboCounty.AllowFilter = false;
            this.trueCboCounty.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.trueCboCounty.AllowSort = false;
            this.trueCboCounty.AlternatingRows = false;
            this.trueCboCounty.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trueCboCounty.CaptionStyle = style1;
            this.trueCboCounty.ColumnCaptionHeight = 17;
            this.trueCboCounty.ColumnFooterHeight = 17;
            this.trueCboCounty.DataField = "COUNTY_CD";
            this.trueCboCounty.DataSource = this.dViewCounty;
            this.trueCboCounty.EvenRowStyle = style2;
            this.trueCboCounty.FetchRowStyles = false;
            this.trueCboCounty.FooterStyle = style3;
            this.trueCboCounty.HeadingStyle = style4;
            this.trueCboCounty.HighLightRowStyle = style5;
            this.trueCboCounty.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboCounty.Images"))));
            this.trueCboCounty.Location = new System.Drawing.Point(35, 34);
            this.trueCboCounty.Name = "trueCboCounty";
            this.trueCboCounty.OddRowStyle = style6;
            this.trueCboCounty.RecordSelectorStyle = style7;
            this.trueCboCounty.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.trueCboCounty.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.trueCboCounty.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.trueCboCounty.ScrollTips = false;
            this.trueCboCounty.Size = new System.Drawing.Size(256, 128);
            this.trueCboCounty.Style = style8;
            this.trueCboCounty.TabIndex = 9;
            this.trueCboCounty.TabStop = false;
            this.trueCboCounty.ValueTranslate = true;
            this.trueCboCounty.Visible = false;
            this.trueCboCounty.PropBag = resources.GetString("trueCboCounty.PropBag");
            // 
            // trueCboDistrict
            // 
            this.trueCboDistrict.AllowColMove = false;
            this.trueCboDistrict.AllowColSelect = false;
            this.trueCboDistrict.AllowFilter = false;
            this.trueCboDistrict.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.trueCboDistrict.AllowSort = false;
            this.trueCboDistrict.AlternatingRows = false;
            this.trueCboDistrict.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trueCboDistrict.CaptionStyle = style9;
            this.trueCboDistrict.ColumnCaptionHeight = 17;
            this.trueCboDistrict.ColumnFooterHeight = 17;
            this.trueCboDistrict.DataField = "DISTRICT_CD";
            this.trueCboDistrict.DataSource = this.dViewDistrict;
            this.trueCboDistrict.EvenRowStyle = style10;
            this.trueCboDistrict.FetchRowStyles = false;
            this.trueCboDistrict.FooterStyle = style11;
            this.trueCboDistrict.HeadingStyle = style12;
            this.trueCboDistrict.HighLightRowStyle = style13;
            this.trueCboDistrict.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboDistrict.Images"))));
            this.trueCboDistrict.Location = new System.Drawing.Point(79, 83);
            this.trueCboDistrict.Name = "trueCboDistrict";
            this.trueCboDistrict.OddRowStyle = style14;
            this.trueCboDistrict.RecordSelectorStyle = style15;
            this.trueCboDistrict.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.trueCboDistrict.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.trueCboDistrict.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.trueCboDistrict.ScrollTips = false;
            this.trueCboDistrict.Size = new System.Drawing.Size(256, 128);
            this.trueCboDistrict.Style = style16;
            this.trueCboDistrict.TabIndex = 10;
            this.trueCboDistrict.TabStop = false;
            this.trueCboDistrict.ValueTranslate = true;
            this.trueCboDistrict.Visible = false;
            this.trueCboDistrict.PropBag = resources.GetString("trueCboDistrict.PropBag");
            // 
            // trueCboMunicipality
            // 
            this.trueCboMunicipality.AllowColMove = false;
            this.trueCboMunicipality.AllowColSelect = false;
            this.trueCboMunicipality.AllowFilter = false;
            this.trueCboMunicipality.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.trueCboMunicipality.AllowSort = false;
            this.trueCboMunicipality.AlternatingRows = false;
            this.trueCboMunicipality.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trueCboMunicipality.CaptionStyle = style17;
            this.trueCboMunicipality.ColumnCaptionHeight = 17;
            this.trueCboMunicipality.ColumnFooterHeight = 17;
            this.trueCboMunicipality.DataField = "MUNICIPALITY_CD";
            this.trueCboMunicipality.DataSource = this.dViewMunicipality;
            this.trueCboMunicipality.EvenRowStyle = style18;
            this.trueCboMunicipality.FetchRowStyles = false;
            this.trueCboMunicipality.FooterStyle = style19;
            this.trueCboMunicipality.HeadingStyle = style20;
            this.trueCboMunicipality.HighLightRowStyle = style21;
            this.trueCboMunicipality.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboMunicipality.Images"))));
            this.trueCboMunicipality.Location = new System.Drawing.Point(170, 133);
            this.trueCboMunicipality.Name = "trueCboMunicipality";
            this.trueCboMunicipality.OddRowStyle = style22;
            this.trueCboMunicipality.RecordSelectorStyle = style23;
            this.trueCboMunicipality.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.trueCboMunicipality.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.trueCboMunicipality.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.trueCboMunicipality.ScrollTips = false;
            this.trueCboMunicipality.Size = new System.Drawing.Size(256, 128);
            this.trueCboMunicipality.Style = style24;
            this.trueCboMunicipality.TabIndex = 11;
            this.trueCboMunicipality.TabStop = false;
            this.trueCboMunicipality.ValueTranslate = true;
            this.trueCboMunicipality.Visible = false;
            this.trueCboMunicipality.PropBag = resources.GetString("trueCboMunicipality.PropBag");
            // 
            // msgBoxDlg
            // 
            this.msgBoxDlg.OwnerForm = null;
            this.msgBoxDlg.Title = "";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 267);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(924, 41);
            this.pnlButtons.TabIndex = 12;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(825, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Zamknij";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormCommunityEtat
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(924, 308);
            this.Controls.Add(this.tdbgCommunity);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.trueCboMunicipality);
            this.Controls.Add(this.trueCboDistrict);
            this.Controls.Add(this.trueCboCounty);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormCommunityEtat";
            this.ShowIcon = false;
            this.Text = "Wielkości etatów";
            this.Activated += new System.EventHandler(this.FormCommunity_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCommunity_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.tdbgCommunity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewCounty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.COUNTY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewDistrict)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DISTRICT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewMunicipality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MUNICIPALITY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSetAdmDic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trueCboCounty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trueCboDistrict)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trueCboMunicipality)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
