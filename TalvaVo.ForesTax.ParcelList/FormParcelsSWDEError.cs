/*
 * Shows SWDE import log entries joined to their parcels in a grid. It works in one of two modes: a
 * list mode filtered by a four-level location cascade (county, district, municipality, community),
 * or a single-parcel mode filtered by one parcel number. Assigning BaseManager fills the four
 * dictionary tables, binds them to the combos through DataViews and wires the cascade handlers.
 * Load lays out the form for the mode, the first Activated runs PopulateList, and the Filter
 * button or CommunityAdress runs it again. Each successful load copies the combo texts into the m_
 * fields, which printing and the grid's Enter handler read. SetParcelFilter must run before Load,
 * and BaseManager must be set before the first query, because PopulateList reads
 * baseManager.Connection inside its try block.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.ComponentOne.Print;
using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.Windows.Components;
using TalvaVo.ForesTax.ParcelList;

namespace TalvaVo.ForesTax.ParcelList
{
	/// <summary>
	/// Summary description for FormParcelsSWDEError.
	/// </summary>
	public class FormParcelsSWDEError : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the filter group box. Load hides it in single-parcel mode.
		/// </summary>
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// After the first successful PopulateList the grid is bound to dTabParcelsCheck, not to
        /// the designer table it starts with.
        /// </summary>
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid tdbdParcelsSWDEErrorList;

		/// <summary>
		/// Load reads it to choose the layout and PopulateList reads it to choose between the combo
		/// filter and the parcel-number filter.
		/// </summary>
		private int intParcelIntNum;
		/// <summary>
		/// Set in Load and cleared by the first Activated, so the automatic query runs once per
		/// Load.
		/// </summary>
		private bool bFirstTime;
		
		#region QUERIES
		/// <summary>
		/// The join with F_PARCEL limits the list to counties that have at least one parcel, and
		/// DISTINCT removes the repeats the join produces.
		/// </summary>
		static private readonly string SELECT_ALL_FROM_COUNTY = 
			"SELECT DISTINCT FC.county_cd, FC.county_name" + Environment.NewLine +
			"FROM F_COUNTY FC, F_PARCEL FP" + Environment.NewLine +
			"WHERE FC.county_cd=FP.county_cd" + Environment.NewLine +
			"ORDER BY FC.county_cd";
		/// <summary>
		/// Districts are matched to parcels on both county and district codes, because a district
		/// code alone repeats across counties.
		/// </summary>
		static private readonly string SELECT_ALL_FROM_DISTRICT =
			"SELECT DISTINCT FD.county_cd, FD.district_cd, FD.district_name" + Environment.NewLine +
			"FROM F_DISTRICT FD, F_PARCEL FP" + Environment.NewLine +
			"WHERE FD.county_cd=FP.county_cd AND FD.district_cd=FP.district_cd" + Environment.NewLine +
			"ORDER BY FD.county_cd, FD.district_cd";
		/// <summary>
		/// Same pattern one level down: a municipality must match all three codes of some parcel.
		/// </summary>
		static private readonly string SELECT_ALL_FROM_MUNICIPALITY =
			"SELECT DISTINCT FM.county_cd, FM.district_cd, FM.municipality_cd, FM.municipality_name" + Environment.NewLine +
			"FROM F_MUNICIPALITY FM, F_PARCEL FP" + Environment.NewLine +
			"WHERE FM.county_cd=FP.county_cd AND FM.district_cd=FP.district_cd AND FM.municipality_cd=FP.municipality_cd" + Environment.NewLine +
			"ORDER BY FM.county_cd, FM.district_cd, FM.municipality_cd";
		/// <summary>
		/// Communities are matched on all four codes. The ORDER BY here is replaced by the DataView
		/// sort in FillDictionaries.
		/// </summary>
		static private readonly string SELECT_ALL_FROM_COMMUNITY =
			"SELECT DISTINCT FC.county_cd, FC.district_cd, FC.municipality_cd, FC.community_cd, FC.community_name" + Environment.NewLine +
			"FROM F_COMMUNITY FC, F_PARCEL FP" + Environment.NewLine +
			"WHERE FC.county_cd=FP.county_cd AND FC.district_cd=FP.district_cd AND FC.municipality_cd=FP.municipality_cd AND FC.community_cd=FP.community_cd" + Environment.NewLine +
			"ORDER BY FC.county_cd, FC.district_cd, FC.municipality_cd, FC.community_cd";
		#endregion

		#region DATABASE
		/// <summary>
		/// Null until BaseManager is assigned. Its Connection serves both the dictionary fills and
		/// the error-list query.
		/// </summary>
		private IDBMBaseManager baseManager;
        /// <summary>
        /// Sets the four filter combos from one concatenated code and then reloads the list. The
        /// layout is 2+2+3+4 characters, so "02030010004" gives county "02", district "03",
        /// municipality "001" and community "0004". A non-empty value shorter than 11 characters
        /// makes Substring throw. A null or empty value changes no selection but still reloads the
        /// list.
        /// </summary>
        public string CommunityAdress
        {
            set
            {
                if ((value != null) && (value.Length > 0))
                {
                    string sFullCode = value;
                    string sFindCounty = sFullCode.Substring(0, 2);
                    string sFindDistrict = sFullCode.Substring(2, 2);
                    string sFindMunicipality = sFullCode.Substring(4, 3);
                    string sFindCommunity = sFullCode.Substring(7, 4);

                    string sCounty, sDistrict, sMunicipality, sCommunity;

                    DataRowView dRowView;

                    // Every match assigns SelectedIndex and the loop never breaks, so with
                    // duplicates the last matching row wins. If nothing matches, the previous
                    // selection stays.
                    for (int i = 0; i < cboCounty.Items.Count; i++)
                    {
                        // The combos are bound to DataViews, so each item is a DataRowView over a
                        // dictionary row.
                        dRowView = (DataRowView)cboCounty.Items[i];
                        // The placeholder row has DBNull codes, so this check skips it and the
                        // loop never selects it.
                        if (dRowView["county_cd"] != DBNull.Value)
                        {
                            // The cast assumes the filled column holds strings. A value of another
                            // type would throw here.
                            sCounty = (string)dRowView["county_cd"];
                            if (sCounty == sFindCounty)
                            { cboCounty.SelectedIndex = i; }
                        }
                    }

                    // Assigning SelectedIndex in code does not raise SelectionChangeCommitted, so
                    // the district, municipality and community views keep their current RowFilter.
                    // The matched row is therefore looked up among the rows those filters leave
                    // visible.
                    for (int i = 0; i < cboDistrict.Items.Count; i++)
                    {
                        dRowView = (DataRowView)cboDistrict.Items[i];
                        if ((dRowView["county_cd"] != DBNull.Value) &&
                            (dRowView["district_cd"] != DBNull.Value))
                        {
                            sCounty = (string)dRowView["county_cd"];
                            sDistrict = (string)dRowView["district_cd"];
                            if ((sCounty == sFindCounty) && (sDistrict == sFindDistrict))
                            { cboDistrict.SelectedIndex = i; }
                        }
                    }

                    // Matched the same way as districts, among the rows left visible by the
                    // current municipality RowFilter.
                    for (int i = 0; i < cboMunicipality.Items.Count; i++)
                    {
                        dRowView = (DataRowView)cboMunicipality.Items[i];
                        if ((dRowView["county_cd"] != DBNull.Value) &&
                            (dRowView["district_cd"] != DBNull.Value) &&
                            (dRowView["municipality_cd"] != DBNull.Value))
                        {
                            sCounty = (string)dRowView["county_cd"];
                            sDistrict = (string)dRowView["district_cd"];
                            sMunicipality = (string)dRowView["municipality_cd"];
                            if ((sCounty == sFindCounty) && (sDistrict == sFindDistrict) && (sMunicipality == sFindMunicipality))
                            { cboMunicipality.SelectedIndex = i; }
                        }
                    }

                    // All four codes must match. As with the other levels, a community hidden by
                    // the current view filter cannot be found.
                    for (int i = 0; i < cboCommunity.Items.Count; i++)
                    {
                        dRowView = (DataRowView)cboCommunity.Items[i];
                        if ((dRowView["county_cd"] != DBNull.Value) &&
                            (dRowView["district_cd"] != DBNull.Value) &&
                            (dRowView["municipality_cd"] != DBNull.Value) &&
                            (dRowView["community_cd"] != DBNull.Value))
                        {
                            sCounty = (string)dRowView["county_cd"];
                            sDistrict = (string)dRowView["district_cd"];
                            sMunicipality = (string)dRowView["municipality_cd"];
                            sCommunity = (string)dRowView["community_cd"];
                            if ((sCounty == sFindCounty) && (sDistrict == sFindDistrict) && (sMunicipality == sFindMunicipality) && (sCommunity == sFindCommunity))
                            { cboCommunity.SelectedIndex = i; }
                        }
                    }
                }

                // The m_ snapshots change only when the query succeeds, so printing and the grid's
                // Enter handler keep using the last filter that loaded without error.
                if (PopulateList())
                {
                    m_County = cboCounty.Text;
                    m_District = cboDistrict.Text;
                    m_Municipality = cboMunicipality.Text;
                    m_Community = cboCommunity.Text;
                }
            }
        }

        /// <summary>
        /// Snapshots of the combo texts from the last successful load. The print header and the
        /// grid Enter handler read these rather than the live combos.
        /// </summary>
        private string m_County = ALL_COMBINATIONS;
        private string m_District = ALL_COMBINATIONS;
        private string m_Municipality = ALL_COMBINATIONS;
        private string m_Community = ALL_COMBINATIONS;
		/// <summary>
		/// Starts empty. PopulateList clears it, fills it from the error query and binds the grid
		/// to it.
		/// </summary>
		private DataTable dTabParcelsCheck;
		#endregion

		#region CONSTANTS
		/// <summary>
		/// Display text of the blank first row in each dictionary. Callers compare against it
		/// before calling FindTextInBrackets, because the parentheses in it would otherwise yield
		/// "wszystkie" as a code.
		/// </summary>
		private const string ALL_COMBINATIONS = "(wszystkie)";
		#endregion

		#region FORM CONTROLS
		/// <summary>
		/// Shown only in list mode.
		/// </summary>
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.GroupBox groupBoxFilter;
		/// <summary>
		/// Its font turns bold through SetFilterListSource.
		/// </summary>
		private System.Windows.Forms.Button filterButton;
		private System.Windows.Forms.ComboBox cboCommunity;
		private System.Windows.Forms.ComboBox cboMunicipality;
		private System.Windows.Forms.ComboBox cboDistrict;
		/// <summary>
		/// All four combos use DropDownList, so their Text can only be the display text of an
		/// existing item. The comparisons against ALL_COMBINATIONS depend on this.
		/// </summary>
		private System.Windows.Forms.ComboBox cboCounty;
		private System.Windows.Forms.Label lblCommunity;
		private System.Windows.Forms.Label lblMunicipality;
		private System.Windows.Forms.Label lblDistrict;
		private System.Windows.Forms.Label lblCounty;
		#endregion

		#region DATASET/TABLE/VIEWS
		/// <summary>
		/// Uses the pl-PL locale, which affects culture-aware comparison and sorting in its tables
		/// and views.
		/// </summary>
		private System.Data.DataSet dSetParcelFilteredList;
		/// <summary>
		/// Gives the grid its designer column layout before the first load replaces the data
		/// source.
		/// </summary>
		private System.Data.DataTable dTabParcelFilteredList;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataColumn dataColumn7;
		private System.Data.DataColumn dataColumn8;
		private System.Data.DataColumn dataColumn9;
		/// <summary>
		/// The county dictionary. county_info is filled in code, not by the query.
		/// </summary>
		private System.Data.DataTable dTabFCounty;
		private System.Data.DataColumn dataColumn10;
		private System.Data.DataColumn dataColumn11;
		private System.Data.DataColumn dataColumn24;
		private System.Data.DataTable dTabFDistrict;
		private System.Data.DataColumn dataColumn12;
		private System.Data.DataColumn dataColumn13;
		private System.Data.DataColumn dataColumn14;
		private System.Data.DataColumn dataColumn25;
		private System.Data.DataTable dTabFMunicipality;
		private System.Data.DataColumn dataColumn15;
		private System.Data.DataColumn dataColumn16;
		private System.Data.DataColumn dataColumn17;
		private System.Data.DataColumn dataColumn18;
		private System.Data.DataColumn dataColumn26;
		private System.Data.DataTable dTabFCommunity;
		private System.Data.DataColumn dataColumn19;
		private System.Data.DataColumn dataColumn20;
		private System.Data.DataColumn dataColumn21;
		private System.Data.DataColumn dataColumn22;
		private System.Data.DataColumn dataColumn23;
		private System.Data.DataColumn dataColumn27;
		/// <summary>
		/// All four views are read-only. The cascade methods narrow them through RowFilter.
		/// </summary>
		private System.Data.DataView dViewCounty;
		private System.Data.DataView dViewDistrict;
		private System.Data.DataView dViewCommunity;
		private System.Data.DataView dViewMunicipality;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		private Button btnCancel;
		private Button btnSave;
        private Button btnCheckExecute;


		#region C'TOR/D'TOR
		/// <summary>
		/// Builds a form in list mode with no database manager. Nothing is queried until
		/// BaseManager is set and the form is activated.
		/// </summary>
		public FormParcelsSWDEError()
		{
			InitializeComponent();
			
			// Zero means list mode with the filter panel. SetParcelFilter switches to
			// single-parcel mode and must run before Load, which reads this field.
			intParcelIntNum = 0;

			// Kept null so that the first BaseManager assignment differs by reference and fills
			// the dictionaries.
			baseManager = null;
			dTabParcelsCheck = new DataTable();
            
			// Forces each combo's window handle to be created now rather than when the form is
			// first shown.
			cboCounty.CreateControl();
			cboDistrict.CreateControl();
			cboMunicipality.CreateControl();
			cboCommunity.CreateControl();
		}

		/// <summary>
		/// Switches the form to single-parcel mode for the given parcel number and adjusts the grid
		/// and caption.
		/// </summary>
		public void SetParcelFilter(int iParcelIntNum )
		{
			intParcelIntNum = iParcelIntNum;

            // Removes the row highlight and makes the rows taller, since this mode shows the
            // messages of one parcel only.
            tdbdParcelsSWDEErrorList.MarqueeStyle = MarqueeEnum.NoMarquee;
            tdbdParcelsSWDEErrorList.RowHeight = 20;

			// Hides the first five columns, which hold the four location codes and the parcel
			// number. In single-parcel mode they would repeat on every row.
			tdbdParcelsSWDEErrorList.Splits[0].DisplayColumns[0].Visible = false;
			tdbdParcelsSWDEErrorList.Splits[0].DisplayColumns[1].Visible = false;
			tdbdParcelsSWDEErrorList.Splits[0].DisplayColumns[2].Visible = false;
			tdbdParcelsSWDEErrorList.Splits[0].DisplayColumns[3].Visible = false;
			tdbdParcelsSWDEErrorList.Splits[0].DisplayColumns[4].Visible = false;

			// The caption replaces the list-mode title set in InitializeComponent.
			Text = "Kontrola działki ewidencyjnej";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region WINDOWS FORM DESIGNER
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormParcelsSWDEError));
            this.pnlTop = new System.Windows.Forms.Panel();
            this.groupBoxFilter = new System.Windows.Forms.GroupBox();
            this.btnCheckExecute = new System.Windows.Forms.Button();
            this.filterButton = new System.Windows.Forms.Button();
            this.cboCommunity = new System.Windows.Forms.ComboBox();
            this.cboMunicipality = new System.Windows.Forms.ComboBox();
            this.cboDistrict = new System.Windows.Forms.ComboBox();
            this.cboCounty = new System.Windows.Forms.ComboBox();
            this.lblCommunity = new System.Windows.Forms.Label();
            this.lblMunicipality = new System.Windows.Forms.Label();
            this.lblDistrict = new System.Windows.Forms.Label();
            this.lblCounty = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.dSetParcelFilteredList = new System.Data.DataSet();
            this.dTabParcelFilteredList = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.dataColumn7 = new System.Data.DataColumn();
            this.dataColumn8 = new System.Data.DataColumn();
            this.dataColumn9 = new System.Data.DataColumn();
            this.dTabFCounty = new System.Data.DataTable();
            this.dataColumn10 = new System.Data.DataColumn();
            this.dataColumn11 = new System.Data.DataColumn();
            this.dataColumn24 = new System.Data.DataColumn();
            this.dTabFDistrict = new System.Data.DataTable();
            this.dataColumn12 = new System.Data.DataColumn();
            this.dataColumn13 = new System.Data.DataColumn();
            this.dataColumn14 = new System.Data.DataColumn();
            this.dataColumn25 = new System.Data.DataColumn();
            this.dTabFMunicipality = new System.Data.DataTable();
            this.dataColumn15 = new System.Data.DataColumn();
            this.dataColumn16 = new System.Data.DataColumn();
            this.dataColumn17 = new System.Data.DataColumn();
            this.dataColumn18 = new System.Data.DataColumn();
            this.dataColumn26 = new System.Data.DataColumn();
            this.dTabFCommunity = new System.Data.DataTable();
            this.dataColumn19 = new System.Data.DataColumn();
            this.dataColumn20 = new System.Data.DataColumn();
            this.dataColumn21 = new System.Data.DataColumn();
            this.dataColumn22 = new System.Data.DataColumn();
            this.dataColumn23 = new System.Data.DataColumn();
            this.dataColumn27 = new System.Data.DataColumn();
            this.dViewCounty = new System.Data.DataView();
            this.dViewDistrict = new System.Data.DataView();
            this.dViewCommunity = new System.Data.DataView();
            this.dViewMunicipality = new System.Data.DataView();
            this.tdbdParcelsSWDEErrorList = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.pnlTop.SuspendLayout();
            this.groupBoxFilter.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dSetParcelFilteredList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabParcelFilteredList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabFCounty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabFDistrict)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabFMunicipality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabFCommunity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewCounty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewDistrict)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewCommunity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewMunicipality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tdbdParcelsSWDEErrorList)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.groupBoxFilter);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(811, 58);
            this.pnlTop.TabIndex = 0;
            // 
            // groupBoxFilter
            // 
            this.groupBoxFilter.Controls.Add(this.btnCheckExecute);
            this.groupBoxFilter.Controls.Add(this.filterButton);
            this.groupBoxFilter.Controls.Add(this.cboCommunity);
            this.groupBoxFilter.Controls.Add(this.cboMunicipality);
            this.groupBoxFilter.Controls.Add(this.cboDistrict);
            this.groupBoxFilter.Controls.Add(this.cboCounty);
            this.groupBoxFilter.Controls.Add(this.lblCommunity);
            this.groupBoxFilter.Controls.Add(this.lblMunicipality);
            this.groupBoxFilter.Controls.Add(this.lblDistrict);
            this.groupBoxFilter.Controls.Add(this.lblCounty);
            this.groupBoxFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFilter.Location = new System.Drawing.Point(0, 0);
            this.groupBoxFilter.Name = "groupBoxFilter";
            this.groupBoxFilter.Size = new System.Drawing.Size(811, 58);
            this.groupBoxFilter.TabIndex = 1;
            this.groupBoxFilter.TabStop = false;
            this.groupBoxFilter.Text = "Filtr";
            // 
            // btnCheckExecute
            // 
            this.btnCheckExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckExecute.Location = new System.Drawing.Point(725, 51);
            this.btnCheckExecute.Name = "btnCheckExecute";
            this.btnCheckExecute.Size = new System.Drawing.Size(80, 24);
            this.btnCheckExecute.TabIndex = 0;
            this.btnCheckExecute.Text = "Kontrola";
            this.btnCheckExecute.Visible = false;
            // 
            // filterButton
            // 
            this.filterButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.filterButton.Location = new System.Drawing.Point(703, 17);
            this.filterButton.Name = "filterButton";
            this.filterButton.Size = new System.Drawing.Size(96, 23);
            this.filterButton.TabIndex = 17;
            this.filterButton.Text = "Filtruj";
            this.filterButton.Click += new System.EventHandler(this.filterButton_Click);
            // 
            // cboCommunity
            // 
            this.cboCommunity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboCommunity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCommunity.Location = new System.Drawing.Point(515, 18);
            this.cboCommunity.Name = "cboCommunity";
            this.cboCommunity.Size = new System.Drawing.Size(118, 21);
            this.cboCommunity.TabIndex = 16;
            // 
            // cboMunicipality
            // 
            this.cboMunicipality.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboMunicipality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMunicipality.Location = new System.Drawing.Point(351, 18);
            this.cboMunicipality.Name = "cboMunicipality";
            this.cboMunicipality.Size = new System.Drawing.Size(118, 21);
            this.cboMunicipality.TabIndex = 15;
            // 
            // cboDistrict
            // 
            this.cboDistrict.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboDistrict.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDistrict.Location = new System.Drawing.Point(195, 18);
            this.cboDistrict.Name = "cboDistrict";
            this.cboDistrict.Size = new System.Drawing.Size(118, 21);
            this.cboDistrict.TabIndex = 14;
            // 
            // cboCounty
            // 
            this.cboCounty.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboCounty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCounty.Location = new System.Drawing.Point(41, 18);
            this.cboCounty.Name = "cboCounty";
            this.cboCounty.Size = new System.Drawing.Size(118, 21);
            this.cboCounty.TabIndex = 13;
            // 
            // lblCommunity
            // 
            this.lblCommunity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCommunity.Location = new System.Drawing.Point(475, 21);
            this.lblCommunity.Name = "lblCommunity";
            this.lblCommunity.Size = new System.Drawing.Size(80, 16);
            this.lblCommunity.TabIndex = 12;
            this.lblCommunity.Text = "Obr:";
            // 
            // lblMunicipality
            // 
            this.lblMunicipality.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMunicipality.Location = new System.Drawing.Point(319, 22);
            this.lblMunicipality.Name = "lblMunicipality";
            this.lblMunicipality.Size = new System.Drawing.Size(26, 14);
            this.lblMunicipality.TabIndex = 11;
            this.lblMunicipality.Text = "Gm:";
            // 
            // lblDistrict
            // 
            this.lblDistrict.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDistrict.Location = new System.Drawing.Point(165, 22);
            this.lblDistrict.Name = "lblDistrict";
            this.lblDistrict.Size = new System.Drawing.Size(39, 16);
            this.lblDistrict.TabIndex = 10;
            this.lblDistrict.Text = "Pow:";
            // 
            // lblCounty
            // 
            this.lblCounty.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCounty.Location = new System.Drawing.Point(6, 22);
            this.lblCounty.Name = "lblCounty";
            this.lblCounty.Size = new System.Drawing.Size(46, 16);
            this.lblCounty.TabIndex = 9;
            this.lblCounty.Text = "Woj:";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnSave);
            this.pnlBottom.Controls.Add(this.btnPrint);
            this.pnlBottom.Controls.Add(this.progressBar1);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 285);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(811, 56);
            this.pnlBottom.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(725, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Wróć";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(647, 10);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(72, 24);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Zapisz";
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(8, 8);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(72, 24);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "Drukuj";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(811, 16);
            this.progressBar1.TabIndex = 0;
            this.progressBar1.Visible = false;
            // 
            // dSetParcelFilteredList
            // 
            this.dSetParcelFilteredList.DataSetName = "NewDataSet";
            this.dSetParcelFilteredList.Locale = new System.Globalization.CultureInfo("pl-PL");
            this.dSetParcelFilteredList.Tables.AddRange(new System.Data.DataTable[] {
            this.dTabParcelFilteredList,
            this.dTabFCounty,
            this.dTabFDistrict,
            this.dTabFMunicipality,
            this.dTabFCommunity});
            // 
            // dTabParcelFilteredList
            // 
            this.dTabParcelFilteredList.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4,
            this.dataColumn5,
            this.dataColumn6,
            this.dataColumn7,
            this.dataColumn8,
            this.dataColumn9});
            this.dTabParcelFilteredList.TableName = "PARCEL_FILTERED_LIST";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "COUNTY_CD";
            this.dataColumn1.MaxLength = 2;
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "DISTRICT_CD";
            this.dataColumn2.MaxLength = 2;
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "MUNICIPALITY_CD";
            this.dataColumn3.MaxLength = 3;
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "COMMUNITY_CD";
            this.dataColumn4.MaxLength = 4;
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "PARCEL_NR";
            this.dataColumn5.MaxLength = 20;
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "PARCEL_AREA";
            this.dataColumn6.DataType = typeof(double);
            // 
            // dataColumn7
            // 
            this.dataColumn7.ColumnName = "PARCEL_INT_NUM";
            this.dataColumn7.DataType = typeof(int);
            // 
            // dataColumn8
            // 
            this.dataColumn8.ColumnName = "OWNERSHIP_CD";
            this.dataColumn8.MaxLength = 9;
            // 
            // dataColumn9
            // 
            this.dataColumn9.ColumnName = "LAND_USE_CD";
            this.dataColumn9.MaxLength = 9;
            // 
            // dTabFCounty
            // 
            this.dTabFCounty.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn10,
            this.dataColumn11,
            this.dataColumn24});
            this.dTabFCounty.TableName = "F_COUNTY";
            // 
            // dataColumn10
            // 
            this.dataColumn10.ColumnName = "county_cd";
            this.dataColumn10.MaxLength = 2;
            // 
            // dataColumn11
            // 
            this.dataColumn11.ColumnName = "county_name";
            // 
            // dataColumn24
            // 
            this.dataColumn24.ColumnName = "county_info";
            // 
            // dTabFDistrict
            // 
            this.dTabFDistrict.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn12,
            this.dataColumn13,
            this.dataColumn14,
            this.dataColumn25});
            this.dTabFDistrict.TableName = "F_DISTRICT";
            // 
            // dataColumn12
            // 
            this.dataColumn12.ColumnName = "county_cd";
            this.dataColumn12.MaxLength = 2;
            // 
            // dataColumn13
            // 
            this.dataColumn13.ColumnName = "district_cd";
            this.dataColumn13.MaxLength = 2;
            // 
            // dataColumn14
            // 
            this.dataColumn14.ColumnName = "district_name";
            // 
            // dataColumn25
            // 
            this.dataColumn25.ColumnName = "district_info";
            // 
            // dTabFMunicipality
            // 
            this.dTabFMunicipality.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn15,
            this.dataColumn16,
            this.dataColumn17,
            this.dataColumn18,
            this.dataColumn26});
            this.dTabFMunicipality.TableName = "F_MUNICIPALITY";
            // 
            // dataColumn15
            // 
            this.dataColumn15.ColumnName = "county_cd";
            this.dataColumn15.MaxLength = 2;
            // 
            // dataColumn16
            // 
            this.dataColumn16.ColumnName = "district_cd";
            this.dataColumn16.MaxLength = 2;
            // 
            // dataColumn17
            // 
            this.dataColumn17.ColumnName = "municipality_cd";
            this.dataColumn17.MaxLength = 3;
            // 
            // dataColumn18
            // 
            this.dataColumn18.ColumnName = "municipality_name";
            // 
            // dataColumn26
            // 
            this.dataColumn26.ColumnName = "municipality_info";
            // 
            // dTabFCommunity
            // 
            this.dTabFCommunity.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn19,
            this.dataColumn20,
            this.dataColumn21,
            this.dataColumn22,
            this.dataColumn23,
            this.dataColumn27});
            this.dTabFCommunity.TableName = "F_COMMUNITY";
            // 
            // dataColumn19
            // 
            this.dataColumn19.ColumnName = "county_cd";
            this.dataColumn19.MaxLength = 2;
            // 
            // dataColumn20
            // 
            this.dataColumn20.ColumnName = "district_cd";
            this.dataColumn20.MaxLength = 2;
            // 
            // dataColumn21
            // 
            this.dataColumn21.ColumnName = "municipality_cd";
            this.dataColumn21.MaxLength = 3;
            // 
            // dataColumn22
            // 
            this.dataColumn22.ColumnName = "community_cd";
            this.dataColumn22.MaxLength = 4;
            // 
            // dataColumn23
            // 
            this.dataColumn23.ColumnName = "community_name";
            // 
            // dataColumn27
            // 
            this.dataColumn27.ColumnName = "community_info";
            // 
            // dViewCounty
            // 
            this.dViewCounty.AllowDelete = false;
            this.dViewCounty.AllowEdit = false;
            this.dViewCounty.AllowNew = false;
            this.dViewCounty.Table = this.dTabFCounty;
            // 
            // dViewDistrict
            // 
            this.dViewDistrict.AllowDelete = false;
            this.dViewDistrict.AllowEdit = false;
            this.dViewDistrict.AllowNew = false;
            this.dViewDistrict.Table = this.dTabFDistrict;
            // 
            // dViewCommunity
            // 
            this.dViewCommunity.AllowDelete = false;
            this.dViewCommunity.AllowEdit = false;
            this.dViewCommunity.AllowNew = false;
            this.dViewCommunity.Table = this.dTabFCommunity;
            // 
            // dViewMunicipality
            // 
            this.dViewMunicipality.AllowDelete = false;
            this.dViewMunicipality.AllowEdit = false;
            this.dViewMunicipality.AllowNew = false;
            this.dViewMunicipality.Table = this.dTabFMunicipality;
            // 
            // tdbdParcelsSWDEErrorList
            // 
            this.tdbdParcelsSWDEErrorList.AllowColMove = false;
            this.tdbdParcelsSWDEErrorList.AllowColSelect = false;
            this.tdbdParcelsSWDEErrorList.AllowUpdate = false;
            this.tdbdParcelsSWDEErrorList.AllowUpdateOnBlur = false;
            this.tdbdParcelsSWDEErrorList.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.tdbdParcelsSWDEErrorList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tdbdParcelsSWDEErrorList.CaptionHeight = 17;
            this.tdbdParcelsSWDEErrorList.DataSource = this.dTabParcelFilteredList;
            this.tdbdParcelsSWDEErrorList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tdbdParcelsSWDEErrorList.ExtendRightColumn = true;
            this.tdbdParcelsSWDEErrorList.GroupByCaption = "Drag a column header here to group by that column";
            this.tdbdParcelsSWDEErrorList.Images.Add(((System.Drawing.Image)(resources.GetObject("tdbdParcelsSWDEErrorList.Images"))));
            this.tdbdParcelsSWDEErrorList.Location = new System.Drawing.Point(0, 58);
            this.tdbdParcelsSWDEErrorList.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightRow;
            this.tdbdParcelsSWDEErrorList.MultiSelect = C1.Win.C1TrueDBGrid.MultiSelectEnum.None;
            this.tdbdParcelsSWDEErrorList.Name = "tdbdParcelsSWDEErrorList";
            this.tdbdParcelsSWDEErrorList.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.tdbdParcelsSWDEErrorList.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.tdbdParcelsSWDEErrorList.PreviewInfo.ZoomFactor = 75;
            this.tdbdParcelsSWDEErrorList.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("tdbdParcelsSWDEErrorList.PrintInfo.PageSettings")));
            this.tdbdParcelsSWDEErrorList.RecordSelectors = false;
            this.tdbdParcelsSWDEErrorList.RowHeight = 15;
            this.tdbdParcelsSWDEErrorList.Size = new System.Drawing.Size(811, 227);
            this.tdbdParcelsSWDEErrorList.TabIndex = 3;
            this.tdbdParcelsSWDEErrorList.Text = "c1TrueDBGrid1";
            this.tdbdParcelsSWDEErrorList.PropBag = resources.GetString("tdbdParcelsSWDEErrorList.PropBag");
            this.tdbdParcelsSWDEErrorList.Enter += new System.EventHandler(this.tdbdParcelsCheckList_Enter);
            // 
            // FormParcelsSWDEError
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(811, 341);
            this.Controls.Add(this.tdbdParcelsSWDEErrorList);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormParcelsSWDEError";
            this.ShowIcon = false;
            this.Text = "Lista błędów importu SWDE";
            this.Load += new System.EventHandler(this.FormParcelsSWDEError_Load);
            this.Activated += new System.EventHandler(this.FormParcelsSWDEError_Activated);
            this.pnlTop.ResumeLayout(false);
            this.groupBoxFilter.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dSetParcelFilteredList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabParcelFilteredList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabFCounty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabFDistrict)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabFMunicipality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabFCommunity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewCounty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewDistrict)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewCommunity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewMunicipality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tdbdParcelsSWDEErrorList)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		#region Properties
		/// <summary>
		/// Write-only. Any change of manager rebuilds the whole filter state.
		/// </summary>
		public IDBMBaseManager BaseManager
		{
			set
			{
				// Assigning the same manager again does nothing, so the dictionaries are not
				// refetched. Null clears them to the placeholder rows only.
				if (!object.ReferenceEquals(baseManager, value))
				{
					// The handlers are detached while the dictionaries are rebuilt, and
					// InitializeFilter attaches them again afterwards.
					RemoveCboItemHandlers();
					baseManager = value;
					FillDictionaries();
					InitializeFilter();
				}
			}
		}
		#endregion
		#region FILTER
		/// <summary>
		/// All four combos share one handler. The community combo is subscribed too, but the
		/// handler does nothing for it.
		/// </summary>
		private void AddCboItemHandlers()
		{
			cboCommunity.SelectionChangeCommitted += new EventHandler(cboItem_SelectionChangeCommitted);
			cboCounty.SelectionChangeCommitted += new EventHandler(cboItem_SelectionChangeCommitted);
			cboDistrict.SelectionChangeCommitted += new EventHandler(cboItem_SelectionChangeCommitted);
			cboMunicipality.SelectionChangeCommitted += new EventHandler(cboItem_SelectionChangeCommitted);
		}

		#region FillCBOs
		private void BuildQueryFilterExpression()
		{
			string sFilter = string.Empty;
			DataRowView rowView;
			rowView = cboCommunity.SelectedItem as DataRowView;
			if ((rowView != null) && (rowView["community_cd"] != DBNull.Value)) 
			{
				sFilter = string.Format(
					"WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}' AND COMMUNITY_CD='{3}'",
					rowView["county_cd"],rowView["district_cd"],rowView["municipality_cd"],rowView["community_cd"]);
			}
			else
			{
				rowView = cboMunicipality.SelectedItem as DataRowView;
				if ((rowView != null) && (rowView["municipality_cd"] != DBNull.Value)) 
				{
					sFilter = string.Format(
						"WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}'",
						rowView["county_cd"],rowView["district_cd"],rowView["municipality_cd"]);
				}
				else
				{
					rowView = cboDistrict.SelectedItem as DataRowView;
					if ((rowView != null) && (rowView["district_cd"] != DBNull.Value)) 
					{
						sFilter = string.Format(
							"WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}'",
							rowView["county_cd"],rowView["district_cd"]);
					}
					else
					{
						rowView = cboDistrict.SelectedItem as DataRowView;
						if ((rowView != null) && (rowView["county_cd"] != DBNull.Value)) 
						{
							sFilter = string.Format(
								"WHERE COUNTY_CD='{0}'",
								rowView["county_cd"]);
						}
					}
				}
			}
			if (sFilter.Length > 0)
			{
				sFilter += Environment.NewLine;
			}
			SetFilterListSource(true);
		}

		/// <summary>
		/// Rebuilds the four dictionary tables, fills each display column and rebinds the combos.
		/// Selections and view filters from before a rebuild are not restored.
		/// </summary>
		private void FillDictionaries()
		{
			// Clearing first makes repeated calls produce one placeholder row plus the query rows,
			// not a growing list.
			dTabFCounty.Rows.Clear();
			// Each dictionary gets one row with every column DBNull before the query results. That
			// row becomes the ALL_COMBINATIONS entry.
			dTabFCounty.Rows.Add(dTabFCounty.NewRow());
			dTabFDistrict.Rows.Clear();
			dTabFDistrict.Rows.Add(dTabFDistrict.NewRow());
			dTabFMunicipality.Rows.Clear();
			dTabFMunicipality.Rows.Add(dTabFMunicipality.NewRow());
			dTabFCommunity.Rows.Clear();
			dTabFCommunity.Rows.Add(dTabFCommunity.NewRow());
			// With no manager or a connection that is not open, the combos offer only the
			// placeholder entry.
			if ((baseManager != null) && (baseManager.Connection.State == ConnectionState.Open))
			{
				baseManager.Connection.Fill(SELECT_ALL_FROM_COUNTY,dTabFCounty);
				baseManager.Connection.Fill(SELECT_ALL_FROM_DISTRICT,dTabFDistrict);
				baseManager.Connection.Fill(SELECT_ALL_FROM_MUNICIPALITY,dTabFMunicipality);
				baseManager.Connection.Fill(SELECT_ALL_FROM_COMMUNITY,dTabFCommunity);
			}
			// The info column is what the combos display and sort by. Its "name (code)" form is
			// what FindTextInBrackets later parses back into the code.
			for (int i=0; i<dTabFCounty.Rows.Count; i++)
			{
				DataRow row = dTabFCounty.Rows[i];
				if (row["county_cd"] == DBNull.Value)
				{
					row["county_info"] = ALL_COMBINATIONS;
				}
				else
				{
					row["county_info"] = string.Format("{0} ({1})",row["county_name"],row["county_cd"]);
				}
			}
			for (int i=0; i<dTabFDistrict.Rows.Count; i++)
			{
				DataRow row = dTabFDistrict.Rows[i];
				row["district_info"] = row["district_cd"] == DBNull.Value 
					? ALL_COMBINATIONS			
					: string.Format("{0} ({1})",row["district_name"],row["district_cd"]);
			}
			for (int i=0; i<dTabFMunicipality.Rows.Count; i++)
			{
				DataRow row = dTabFMunicipality.Rows[i];
				row["municipality_info"] = row["municipality_cd"] == DBNull.Value 
					? ALL_COMBINATIONS			
					: string.Format("{0} ({1})",row["municipality_name"],row["municipality_cd"]);
			}
			for (int i=0; i<dTabFCommunity.Rows.Count; i++)
			{
				DataRow row = dTabFCommunity.Rows[i];
				row["community_info"] = row["community_cd"] == DBNull.Value 
					? ALL_COMBINATIONS			
					: string.Format("{0} ({1})",row["community_name"],row["community_cd"]);
			}
			// Reattaching the tables and sorting by the display text means combo order follows the
			// names rather than the codes.
			dViewCounty.Table = dTabFCounty;
			dViewCounty.Sort = "county_info";
			dViewDistrict.Table = dTabFDistrict;
			dViewDistrict.Sort = "district_info";
			dViewMunicipality.Table = dTabFMunicipality;
			dViewMunicipality.Sort = "municipality_info";
			dViewCommunity.Table = dTabFCommunity;
			dViewCommunity.Sort = "community_info";
			// DataSource is set before DisplayMember on each combo, so the display column is named
			// once the list is bound.
			cboCounty.DataSource = dViewCounty;
			cboCounty.DisplayMember = "county_info";
			cboDistrict.DataSource = dViewDistrict;
			cboDistrict.DisplayMember = "district_info";
			cboMunicipality.DataSource = dViewMunicipality;
			cboMunicipality.DisplayMember = "municipality_info";
			cboCommunity.DataSource = dViewCommunity;
			cboCommunity.DisplayMember = "community_info";
		}
		#endregion
		#region initializing CBOs filter items
		/// <summary>
		/// Removing before adding keeps exactly one subscription per combo however often this runs.
		/// Removing a delegate that was never attached is a no-op.
		/// </summary>
		private void InitializeFilter()
		{
			RemoveCboItemHandlers();
			AddCboItemHandlers();
		}

		/// <summary>
		/// Each new EventHandler over the same instance method compares equal to the one added, so
		/// -= finds and removes it.
		/// </summary>
		private void RemoveCboItemHandlers()
		{
			cboCommunity.SelectionChangeCommitted -= new EventHandler(cboItem_SelectionChangeCommitted);
			cboCounty.SelectionChangeCommitted -= new EventHandler(cboItem_SelectionChangeCommitted);
			cboDistrict.SelectionChangeCommitted -= new EventHandler(cboItem_SelectionChangeCommitted);
			cboMunicipality.SelectionChangeCommitted -= new EventHandler(cboItem_SelectionChangeCommitted);
		}

		/// <summary>
		/// A community change needs no cascade, since no level lies below it.
		/// </summary>
		private void cboItem_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Only the four combos subscribe to this handler, so sender is always a ComboBox and
			// the cast cannot fail.
			ComboBox cboSender = (ComboBox)sender;
			if (sender == cboCounty)
			{
				SetCountyFilter(cboSender.SelectedItem as DataRowView);
			}
			else if (sender == cboDistrict)
			{
				SetDistrictFilter(cboSender.SelectedItem as DataRowView);
			}
			else if (sender == cboMunicipality)
			{
				SetMunicipalityFilter(cboSender.SelectedItem as DataRowView);
			}
		}
		#endregion
		#region set local filter according to currently applied CBOs filter
		/// <summary>
		/// Records whether the Filter button is currently drawn bold.
		/// </summary>
		private bool m_filterListSource = false;
		/// <summary>
		/// Rebuilds the font only when the flag changes, so repeated calls don't create new Font
		/// objects.
		/// </summary>
		private void SetFilterListSource(bool filterListSource)
		{
			if (m_filterListSource != filterListSource)
			{
				m_filterListSource = filterListSource;
				// Builds a new Font from the current one with only the style changed.
				filterButton.Font = new Font(filterButton.Font,m_filterListSource ? FontStyle.Bold : FontStyle.Regular);
			}
		}
		/// <summary>
		/// Narrows the district list to the chosen county and then cascades through the
		/// municipality and community levels. The IS NULL term keeps the placeholder row in the
		/// filtered view.
		/// </summary>
		private void SetCountyFilter(DataRowView countyRow)
		{
			if ((countyRow == null) || (countyRow["county_cd"] == DBNull.Value))
			{
				dViewDistrict.RowFilter = "";
			}
			else
			{
				dViewDistrict.RowFilter = string.Format("district_cd IS NULL OR county_cd='{0}'",countyRow["county_cd"]);
			}
			// Row 0 of the filtered view is selected and passed down, so every lower level is
			// re-filtered on each change.
			if (dViewDistrict.Count > 0)
			{
				cboDistrict.SelectedItem = dViewDistrict[0];
				SetDistrictFilter(cboDistrict.SelectedItem as DataRowView);
			}
		}
		/// <summary>
		/// Narrows the municipality list to the chosen district and cascades on to the community
		/// level. A null row or the placeholder row removes the filter.
		/// </summary>
		private void SetDistrictFilter(DataRowView districtRow)
		{
			if ((districtRow == null) || (districtRow["district_cd"] == DBNull.Value))
			{
				dViewMunicipality.RowFilter = "";
			}
			else
			{
				// A district code is unique only within its county, so both codes are matched.
				dViewMunicipality.RowFilter = string.Format("municipality_cd IS NULL OR (COUNTY_CD='{0}' AND DISTRICT_CD='{1}')",districtRow["COUNTY_CD"],districtRow["DISTRICT_CD"]);
			}
			if (dViewMunicipality.Count > 0)
			{
				cboMunicipality.SelectedItem = dViewMunicipality[0];
				SetMunicipalityFilter(cboMunicipality.SelectedItem as DataRowView);
			}
		}

		/// <summary>
		/// Narrows the community list to the chosen municipality and selects the first visible
		/// community. The cascade ends here.
		/// </summary>
		private void SetMunicipalityFilter(DataRowView municipalityRow)
		{
			if ((municipalityRow == null) || (municipalityRow["municipality_cd"] == DBNull.Value))
			{
				dViewCommunity.RowFilter = "";
			}
			else
			{
				// The community placeholder row has municipality_cd null as well, so this term
				// keeps it.
				dViewCommunity.RowFilter = string.Format("municipality_cd IS NULL OR (COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}')",municipalityRow["county_cd"],municipalityRow["district_cd"],municipalityRow["municipality_cd"]);
			}
			if (dViewCommunity.Count > 0)
			{
				// Only the selection is set here. No further filter depends on the community
				// choice.
				cboCommunity.SelectedItem = dViewCommunity[0];
			}
		}
		#endregion

		#endregion

		#region Button Click Handlers
        private void FormParcelsSWDEError_Load(object sender, System.EventArgs e)
		{
			// Lets Activated run the first query only once, on the first activation after Load.
			bFirstTime = true;

			// In single-parcel mode the filter panel and Print are hidden and the Save/Back pair
			// is shown instead.
			if (intParcelIntNum > 0)
			{
				// Single-parcel layout: the filter and Print are hidden and Save/Back are shown,
				// so the caller gets OK or Cancel back.
				pnlTop.Visible = false;
				btnCancel.Visible = true;
				btnSave.Visible = true;
				btnPrint.Visible = false;
			}
			else
			{
				pnlTop.Visible = true;
				btnCancel.Visible = false;
				btnSave.Visible = false;
				btnPrint.Visible= true;
			}
		}

		/// <summary>
		/// Returns false only when the query throws. In single-parcel mode the combos are ignored
		/// and only the parcel number filters.
		/// </summary>
		private bool PopulateList()
		{
			// An empty filter in list mode with all combos at ALL_COMBINATIONS leaves only "WHERE
			// 1 = 1", so every log entry is listed.
			string sFilter = "";
			if (intParcelIntNum == 0)
			{
				// The text comparison works because the placeholder row displays exactly
				// ALL_COMBINATIONS. For example, "Name (02)" in the county combo and placeholders
				// elsewhere add only the COUNTY_CD term.
				if (cboCounty.Text != ALL_COMBINATIONS)
				{
					// The code sits inside the brackets of the combo text, e.g. "Name (02)" gives
					// "02". It is escaped before being spliced into the SQL.
					sFilter = sFilter + " AND COUNTY_CD = '" + EscapeSqlLiteral(FindTextInBrackets(cboCounty.Text)) + "' ";
				}
				if (cboDistrict.Text != ALL_COMBINATIONS)
				{
					sFilter = sFilter + " AND DISTRICT_CD = '" + EscapeSqlLiteral(FindTextInBrackets(cboDistrict.Text)) + "' ";
				}
				if (cboMunicipality.Text != ALL_COMBINATIONS)
				{
					sFilter = sFilter + " AND MUNICIPALITY_CD = '" + EscapeSqlLiteral(FindTextInBrackets(cboMunicipality.Text)) + "' ";
				}
				if (cboCommunity.Text != ALL_COMBINATIONS)
				{
					sFilter = sFilter + " AND COMMUNITY_CD = '" + EscapeSqlLiteral(FindTextInBrackets(cboCommunity.Text)) + "' ";
				}
			}
			else
			{
				// The parcel number is an int, so it is appended without quotes. For parcel 57 the
				// term becomes " AND F_PARCEL.PARCEL_INT_NUM = 57".
				sFilter = " AND F_PARCEL.PARCEL_INT_NUM = " + intParcelIntNum.ToString();
			}
			

            // The wait cursor is reset on both the success and error paths, and again in finally.
            Cursor = Cursors.WaitCursor;

			// Cleared so that rows from a previous filter do not remain in the grid.
			dTabParcelsCheck.Clear();

            #region Query

            // "WHERE 1 = 1" lets every filter term start with AND. ORDER BY 1..5 sorts by the four
            // location codes and then the parcel number. An OBJECT_TYPE other than 'ERROR' shows
            // as a warning.
            string strSql = "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, createTime, session_id, file_name, iif(TRIM(OBJECT_TYPE) = 'ERROR', 'Błąd','Ostrzeżenie') as OBJECT_TYPE, dze_idd , TRIM(DESCRIPTION) AS DESCRIPTION FROM F_PARCEL INNER JOIN FX_SWDE_LOG ON F_PARCEL.PARCEL_INT_NUM  = FX_SWDE_LOG.PARCEL_INT_NUM WHERE 1 = 1 " + sFilter + " ORDER BY 1,2,3,4,5 ";

            #endregion

            try
            {
                // The binding that follows passes true as its last argument. In C1TrueDBGrid this
                // keeps the existing column layout, including columns hidden by SetParcelFilter.
                baseManager.Connection.Fill(strSql, dTabParcelsCheck);
                ((C1.Win.C1TrueDBGrid.BaseGrid.Frame)tdbdParcelsSWDEErrorList).SetDataBinding(dTabParcelsCheck, "", true);
                this.Cursor = Cursors.Default;
            }
            catch (Exception eEx)
            {
                // The log tag names the Filter button, although this method also runs from
                // Activated and CommunityAdress.
                Logger.Error("filterButton_Click()", eEx);
                MessageBox.Show("Wystąpił błąd przy odczycie listy błędów!" + Environment.NewLine + eEx.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Cursor = Cursors.Default;
                return false;
            }
            finally
            {
                this.Cursor = Cursors.Default;

            }


			// A parcel with no log entries closes the window with OK, the same result as Save. The
			// method still returns true after the close.
			if (intParcelIntNum != 0 && dTabParcelsCheck.Rows.Count == 0) 
			{
				// In single-parcel mode, parcel 57 with zero log rows ends the dialog with OK
				// before the user sees the grid.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}

            return true;
		}

		/// <summary>
		/// The snapshots change only when the query succeeds, so a failed filter leaves printing
		/// and the grid Enter revert on the previous filter.
		/// </summary>
		private void filterButton_Click(object sender, System.EventArgs e)
		{
			if (PopulateList())
			{
				m_County = cboCounty.Text;
				m_District = cboDistrict.Text;
				m_Municipality = cboMunicipality.Text;
				m_Community = cboCommunity.Text;
			}
		}

		private void FormParcelsSWDEError_Activated(object sender, System.EventArgs e)
		{
			if (bFirstTime)
			{
				if (PopulateList())
				{
					m_County = cboCounty.Text;
					m_District = cboDistrict.Text;
					m_Municipality = cboMunicipality.Text;
					m_Community = cboCommunity.Text;
				}
				// Cleared even after a failed query, so later activations never retry
				// automatically.
				bFirstTime = false;
			}
		}

		/// <summary>
		/// Prints the grid with a fixed first header line and the caller's location code as the
		/// second header line.
		/// </summary>
		private void PrintGrid(string strHeader2)
		{
			// Above 500 rows the user must confirm, because preparing the printout may take
			// minutes.
			if (tdbdParcelsSWDEErrorList.RowCount > 500)
			{
				DialogResult dr = MessageBox.Show(this,"Przygotowanie wydruku może potrwać kilka minut. Czy chcesz kontynuować?",Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dr != DialogResult.Yes)
				{
					return;
				}
			}
			string strHeader = "WYKAZ BŁĘDÓW IMPORTU Z FORMATU SWDE";

			// The bottom panel and the grid are disabled during printing and re-enabled in
			// finally, even if printing throws.
			this.pnlBottom.Enabled = false;
			this.tdbdParcelsSWDEErrorList.Enabled = false;
			try
			{
				// The grid is printed as it is currently bound, so the printout shows the rows
				// from the last successful load.
				PrintDocument.PrintTrueGrid(strHeader, strHeader2, tdbdParcelsSWDEErrorList, false);
			}
			finally
			{
				this.pnlBottom.Enabled = true;
				this.tdbdParcelsSWDEErrorList.Enabled = true;
			}
		}

		/// <summary>
		/// The second header line comes from the snapshots of the last successful load, not from
		/// the live combos. County "Name (02)" with every other level at ALL_COMBINATIONS gives
		/// "02-**-***-**".
		/// </summary>
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			// With every level chosen, for example "A (02)", "B (03)", "C (001)" and "D (0004)",
			// the header becomes "02-03-001-0004".
			string strHeader2 = "";
			if (m_County != ALL_COMBINATIONS)
			{
				strHeader2 = FindTextInBrackets(m_County);
			}
			else
			{
				strHeader2 += "**";
			}
			if (m_District != ALL_COMBINATIONS)
			{
				strHeader2 = strHeader2 + "-" + FindTextInBrackets(m_District);
			}
			else
			{
				strHeader2 += "-**";
			}
			if (m_Municipality != ALL_COMBINATIONS)
			{
				strHeader2 = strHeader2 + "-" + FindTextInBrackets(m_Municipality);
			}
			else
			{
				strHeader2 += "-***";
			}
			if (m_Community != ALL_COMBINATIONS)
			{
				strHeader2 = strHeader2 + "-" + FindTextInBrackets(m_Community);
			}
			else
			{
				strHeader2 += "-**";
			}
			PrintGrid(strHeader2);
		}
		#endregion

		#region tools
		/// <summary>
		/// Znajduje tekst w nawiasach.
		/// </summary>
		private string FindTextInBrackets(string sText)
		{
			// Returns the code part of a "name (code)" display text. For "Name (02)", "(" is at
			// index 5 and ")" at index 8, so Substring(6, 2) gives "02".
			int indexStart;
			int indexEnd;
			// Uses the first "(" and the first ")". Text with no such pair, or with ")" before
			// "(", returns an empty string.
			indexStart = sText.IndexOf(@"(");
			indexEnd = sText.IndexOf(@")");
			if (indexStart >= 0 && indexEnd >=0 && indexEnd > indexStart)
			{
				return sText.Substring(indexStart+1,indexEnd-indexStart-1);
			}
			else
			{
				return "";
			}
		}

		private static string EscapeSqlLiteral(string sText)
		{
			// Doubles each quote so the text stays a single SQL literal, e.g. a'b becomes a''b.
			// Null gives an empty string.
			return sText == null ? "" : sText.Replace("'", "''");
		}
		#endregion

		/// <summary>
		/// When the grid takes focus, the combos revert to the filter that produced its rows.
		/// Changes the user made without pressing Filter are discarded.
		/// </summary>
		private void tdbdParcelsCheckList_Enter(object sender, System.EventArgs e)
		{
			// Assigning Text on a DropDownList combo selects the item with that display text. It
			// does not raise SelectionChangeCommitted, so the cascade view filters are not
			// reapplied.
			if (cboCounty.Text != m_County)
			{
				cboCounty.Text = m_County;
			}
			if (cboDistrict.Text != m_District)
			{
				cboDistrict.Text = m_District;
			}
			if (cboMunicipality.Text != m_Municipality)
			{
				cboMunicipality.Text = m_Municipality;
			}
			if (cboCommunity.Text != m_Community)
			{
				cboCommunity.Text = m_Community;
			}
		}

		/// <summary>
		/// The caller tells Save from Back only by DialogResult.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Closing a modal form after setting DialogResult returns that value from ShowDialog.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Back reports Cancel, and the caller treats it as distinct from Save only by this
			// result.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
