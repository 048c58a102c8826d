/*
 * Shows the parcel errors found by a set of SQL checks. It runs either for all parcels, narrowed
 * by a county, district, municipality and community filter, or for the single parcel given in
 * intParcelIntNum. The caller first sets BaseManager, which loads the four lookup tables, binds
 * them to the cascading combo boxes and attaches their change handler; SetParcelFilter, CheckMode
 * and CommunityAdress can then narrow or redirect the run. PopulateList turns the combo texts or
 * the parcel number into an SQL condition, fills the result table and rebinds the grid. It runs on
 * the first activation, on the filter button and when CommunityAdress is set. The texts of the
 * last successful run are kept for the print header and put back into the combos when the grid
 * gets focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

using TalvaVo.ComponentOne.Print;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.Logging;

namespace TalvaVo.ForesTax.ParcelList
{
	/// <summary>
	/// Podsumowanie opisu FormParcelsCheck.
	/// </summary>
	public class FormParcelsCheck : Form
	{
		/// <summary>
		/// Display text of the blank lookup row that means no restriction at that level.
		/// PopulateList, btnPrint_Click and tdbdParcelsCheckList_Enter compare texts against it, so
		/// it must equal what FillDictionaries writes into each *_info column.
		/// </summary>
		private const string ALL_COMBINATIONS = "(wszystkie)";

		/// <summary>
		/// Chooses the query in PopulateList and the print header. SetParcelFilter resets it to
		/// Standard, so CheckMode has to be set after SetParcelFilter to take effect.
		/// </summary>
		private ParcelCheckMode parcelCheckMode  = ParcelCheckMode.Standard;

		/// <summary>
		/// Zero means filter mode, where the combo texts build the SQL condition. A positive value
		/// (see FormParcelsCheck_Load) checks only that parcel, hides the filter panel, and lets an
		/// error-free result close the form.
		/// </summary>
		private int intParcelIntNum;

		/// <summary>
		/// Combo texts of the last PopulateList run that finished without an exception.
		/// btnPrint_Click builds the print header from them and tdbdParcelsCheckList_Enter restores
		/// them into the combos.
		/// </summary>
		private string m_County = ALL_COMBINATIONS;
		private string m_District = ALL_COMBINATIONS;
		private string m_Municipality = ALL_COMBINATIONS;
		private string m_Community = ALL_COMBINATIONS;

		/// <summary>
		/// Set in Load and cleared on the first Activated event, so the list is queried once when
		/// the form first appears and not on every reactivation.
		/// </summary>
		private bool bFirstTime;

		/// <summary>
		/// Lookup queries assigned in the static constructor; each joins with F_PARCEL and uses
		/// DISTINCT, so only units that have at least one parcel are offered.
		/// </summary>
		private static readonly string SELECT_ALL_FROM_COUNTY;
		private static readonly string SELECT_ALL_FROM_DISTRICT;
		private static readonly string SELECT_ALL_FROM_MUNICIPALITY;
		private static readonly string SELECT_ALL_FROM_COMMUNITY;

		/// <summary>
		/// Assigned only through the BaseManager property. If it is still null when PopulateList
		/// runs, the access throws inside its try block and the user gets the read-error message
		/// instead of a list.
		/// </summary>
		private IDBMBaseManager baseManager = null;

		/// <summary>
		/// Result table for the error queries. It is cleared, refilled and rebound to the grid on
		/// every PopulateList call, replacing the designer table as the grid's source.
		/// </summary>
		private System.Data.DataTable dTabParcelsCheck;

		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.GroupBox groupBoxFilter;
		private Button filterButton;
		private ComboBox cboCommunity;
		private ComboBox cboMunicipality;
		private ComboBox cboDistrict;
		private ComboBox cboCounty;
		private Label lblCommunity;
		private Label lblMunicipality;
		private Label lblDistrict;
		private Label lblCounty;
		private Button btnCheckExecute;
        /// <summary>
        /// Designer data: PARCEL_FILTERED_LIST is the grid's initial source, and its first five
        /// columns match the first five columns the error queries return. The four F_* tables back
        /// the filter combos through the DataViews below.
        /// </summary>
        private System.Data.DataSet dSetParcelFilteredList;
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
		/// Sorted by the *_info text; the cascade methods set RowFilter on the district,
		/// municipality and community views to narrow each combo to the level chosen above it.
		/// </summary>
		private System.Data.DataView dViewCounty;
		private System.Data.DataView dViewDistrict;
		private System.Data.DataView dViewCommunity;
		private System.Data.DataView dViewMunicipality;

		/// <summary>
		/// Wymagana zmienna projektanta.
		/// </summary>
		private System.ComponentModel.Container components;

		private C1.Win.C1TrueDBGrid.C1TrueDBGrid tdbdParcelsCheckList;
		private Button btnCancel;
		private Button btnSave;

		/// <summary>
		/// Mirrors whether the filter button is shown in bold; SetFilterListSource only builds a
		/// new Font when this value actually changes.
		/// </summary>
		private bool m_filterListSource;

		/// <summary>
		/// konstruktor
		/// </summary>
		public FormParcelsCheck()
		{
			//
			// Wymagane dla obsługi formularzy systemu Windows Forms
			//
			InitializeComponent();

			intParcelIntNum = 0;
			baseManager = null;

			dTabParcelsCheck = new DataTable();
			m_filterListSource = false;

			// Creates the combo controls before the form is shown, since the BaseManager and
			// CommunityAdress setters bind and select them from outside before Load runs.
			cboCounty.CreateControl();
			cboDistrict.CreateControl();
			cboMunicipality.CreateControl();
			cboCommunity.CreateControl();			
		}

		/// <summary>
		/// Switches to single-parcel mode and must be called before the form loads, because
		/// FormParcelsCheck_Load reads intParcelIntNum. It forces Standard mode, drops the row
		/// highlight and hides the first five display columns, which in the bound column order are
		/// COUNTY_CD to PARCEL_NR and hold the same values on every row of one parcel.
		/// </summary>
		public void SetParcelFilter(int iParcelIntNum)
		{
			intParcelIntNum = iParcelIntNum;
			parcelCheckMode = ParcelCheckMode.Standard;

			tdbdParcelsCheckList.MarqueeStyle = MarqueeEnum.NoMarquee;
			tdbdParcelsCheckList.RowHeight = 20;

			tdbdParcelsCheckList.Splits[0].DisplayColumns[0].Visible = false;
			tdbdParcelsCheckList.Splits[0].DisplayColumns[1].Visible = false;
			tdbdParcelsCheckList.Splits[0].DisplayColumns[2].Visible = false;
			tdbdParcelsCheckList.Splits[0].DisplayColumns[3].Visible = false;
			tdbdParcelsCheckList.Splits[0].DisplayColumns[4].Visible = false;

			Text = "Kontrola działki ewidencyjnej";
		}

		/// <summary>
		/// Czyszczenie wszystkich używanych zasobów.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Kod generowany przez Projektanta Windows Forms
		/// <summary>
		/// Metoda wymagana do obsługi projektanta -- nie należy modyfikować
		/// zawartości tej metody z edytorem kodu.
		/// </summary>
		private void InitializeComponent()
		{
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormParcelsCheck));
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
            this.tdbdParcelsCheckList = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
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
            ((System.ComponentModel.ISupportInitialize)(this.tdbdParcelsCheckList)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.groupBoxFilter);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0,0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(811,58);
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
            this.groupBoxFilter.Location = new System.Drawing.Point(0,0);
            this.groupBoxFilter.Name = "groupBoxFilter";
            this.groupBoxFilter.Size = new System.Drawing.Size(811,58);
            this.groupBoxFilter.TabIndex = 1;
            this.groupBoxFilter.TabStop = false;
            this.groupBoxFilter.Text = "Filtr";
            // 
            // btnCheckExecute
            // 
            this.btnCheckExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckExecute.Location = new System.Drawing.Point(725,51);
            this.btnCheckExecute.Name = "btnCheckExecute";
            this.btnCheckExecute.Size = new System.Drawing.Size(80,24);
            this.btnCheckExecute.TabIndex = 0;
            this.btnCheckExecute.Text = "Kontrola";
            this.btnCheckExecute.Visible = false;
            // 
            // filterButton
            // 
            this.filterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.filterButton.Location = new System.Drawing.Point(703,17);
            this.filterButton.Name = "filterButton";
            this.filterButton.Size = new System.Drawing.Size(96,23);
            this.filterButton.TabIndex = 17;
            this.filterButton.Text = "Filtruj";
            this.filterButton.Click += new System.EventHandler(this.filterButton_Click);
            // 
            // cboCommunity
            // 
            this.cboCommunity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.cboCommunity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCommunity.Location = new System.Drawing.Point(515,18);
            this.cboCommunity.Name = "cboCommunity";
            this.cboCommunity.Size = new System.Drawing.Size(118,21);
            this.cboCommunity.TabIndex = 16;
            // 
            // cboMunicipality
            // 
            this.cboMunicipality.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.cboMunicipality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMunicipality.Location = new System.Drawing.Point(351,18);
            this.cboMunicipality.Name = "cboMunicipality";
            this.cboMunicipality.Size = new System.Drawing.Size(118,21);
            this.cboMunicipality.TabIndex = 15;
            // 
            // cboDistrict
            // 
            this.cboDistrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.cboDistrict.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDistrict.Location = new System.Drawing.Point(195,18);
            this.cboDistrict.Name = "cboDistrict";
            this.cboDistrict.Size = new System.Drawing.Size(118,21);
            this.cboDistrict.TabIndex = 14;
            // 
            // cboCounty
            // 
            this.cboCounty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.cboCounty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCounty.Location = new System.Drawing.Point(41,18);
            this.cboCounty.Name = "cboCounty";
            this.cboCounty.Size = new System.Drawing.Size(118,21);
            this.cboCounty.TabIndex = 13;
            // 
            // lblCommunity
            // 
            this.lblCommunity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.lblCommunity.Location = new System.Drawing.Point(475,21);
            this.lblCommunity.Name = "lblCommunity";
            this.lblCommunity.Size = new System.Drawing.Size(80,16);
            this.lblCommunity.TabIndex = 12;
            this.lblCommunity.Text = "Obr:";
            // 
            // lblMunicipality
            // 
            this.lblMunicipality.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.lblMunicipality.Location = new System.Drawing.Point(319,22);
            this.lblMunicipality.Name = "lblMunicipality";
            this.lblMunicipality.Size = new System.Drawing.Size(26,14);
            this.lblMunicipality.TabIndex = 11;
            this.lblMunicipality.Text = "Gm:";
            // 
            // lblDistrict
            // 
            this.lblDistrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.lblDistrict.Location = new System.Drawing.Point(165,22);
            this.lblDistrict.Name = "lblDistrict";
            this.lblDistrict.Size = new System.Drawing.Size(39,16);
            this.lblDistrict.TabIndex = 10;
            this.lblDistrict.Text = "Pow:";
            // 
            // lblCounty
            // 
            this.lblCounty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.lblCounty.Location = new System.Drawing.Point(6,22);
            this.lblCounty.Name = "lblCounty";
            this.lblCounty.Size = new System.Drawing.Size(46,16);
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
            this.pnlBottom.Location = new System.Drawing.Point(0,285);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(811,56);
            this.pnlBottom.TabIndex = 2;
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(8,8);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(72,24);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "Drukuj";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0,40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(811,16);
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
            // tdbdParcelsCheckList
            // 
            this.tdbdParcelsCheckList.AllowColMove = false;
            this.tdbdParcelsCheckList.AllowColSelect = false;
            this.tdbdParcelsCheckList.AllowRowSizing = RowSizingEnum.None;
            this.tdbdParcelsCheckList.AllowUpdate = false;
            this.tdbdParcelsCheckList.AllowUpdateOnBlur = false;
            this.tdbdParcelsCheckList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tdbdParcelsCheckList.CaptionHeight = 17;
            this.tdbdParcelsCheckList.DataSource = this.dTabParcelFilteredList;
            this.tdbdParcelsCheckList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tdbdParcelsCheckList.ExtendRightColumn = true;
            this.tdbdParcelsCheckList.GroupByCaption = "Drag a column header here to group by that column";
            this.tdbdParcelsCheckList.Images.Add(((System.Drawing.Image)(resources.GetObject("tdbdParcelsCheckList.Images"))));
            this.tdbdParcelsCheckList.Location = new System.Drawing.Point(0,58);
            this.tdbdParcelsCheckList.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightRow;
            this.tdbdParcelsCheckList.MultiSelect = C1.Win.C1TrueDBGrid.MultiSelectEnum.None;
            this.tdbdParcelsCheckList.Name = "tdbdParcelsCheckList";
            this.tdbdParcelsCheckList.PreviewInfo.Location = new System.Drawing.Point(0,0);
            this.tdbdParcelsCheckList.PreviewInfo.Size = new System.Drawing.Size(0,0);
            this.tdbdParcelsCheckList.PreviewInfo.ZoomFactor = 75;
            this.tdbdParcelsCheckList.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("tdbdParcelsCheckList.PrintInfo.PageSettings")));
            this.tdbdParcelsCheckList.RecordSelectors = false;
            this.tdbdParcelsCheckList.RowHeight = 15;
            this.tdbdParcelsCheckList.Size = new System.Drawing.Size(811,227);
            this.tdbdParcelsCheckList.TabIndex = 3;
            this.tdbdParcelsCheckList.Text = "c1TrueDBGrid1";
            this.tdbdParcelsCheckList.Enter += new System.EventHandler(this.tdbdParcelsCheckList_Enter);
            this.tdbdParcelsCheckList.PropBag = resources.GetString("tdbdParcelsCheckList.PropBag");
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.btnSave.Location = new System.Drawing.Point(647,10);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(72,24);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Zapisz";
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.btnCancel.Location = new System.Drawing.Point(725,10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72,24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Wróć";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormParcelsCheck
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(811,341);
            this.Controls.Add(this.tdbdParcelsCheckList);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormParcelsCheck";
            this.ShowIcon = false;
            this.Text = "Kontrola działek ewidencyjnych";
            this.Activated += new System.EventHandler(this.FormParcelsCheck_Activated);
            this.Load += new System.EventHandler(this.FormParcelsCheck_Load);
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
            ((System.ComponentModel.ISupportInitialize)(this.tdbdParcelsCheckList)).EndInit();
            this.ResumeLayout(false);

        }

		/// <summary>
		/// Write-only. Swde makes PopulateList read the SWDE import error table instead of running
		/// the standard checks, and the window title follows the chosen mode.
		/// </summary>
		public ParcelCheckMode CheckMode
		{
			set
			{
				parcelCheckMode = value;

				if( parcelCheckMode == ParcelCheckMode.Swde)
				{
                    Text = "Wykaz błędów ostatniego importu z formatu SWDE";
				}
				else
				{
					Text = "Kontrola działek ewidencyjnych";
				}
			}
		}

		/// <summary>
		/// Expects an 11-character code laid out as county (2), district (2), municipality (3),
		/// community (4); for example "01020030004" splits into 01, 02, 003, 0004. A shorter
		/// non-empty value makes Substring throw ArgumentOutOfRangeException. Null or empty skips
		/// the selection and just reruns the list with the current combos.
		/// </summary>
		public string CommunityAdress
		{
			set
			{
				if ((value != null) && (value.Length > 0))
				{
					string strCom = value;

					string county_cd = strCom.Substring(0,2);
					string district_cd = strCom.Substring(2,2);
					string municipality_cd = strCom.Substring(4,3);
					string community_cd = strCom.Substring(7,4);

					// Each loop scans the combo's current items, skips the all row with its null
					// codes, and keeps the last matching index. Setting SelectedIndex in code does
					// not raise SelectionChangeCommitted, so the cascading RowFilters are not
					// reapplied. A lower combo matches only if its view currently holds that row.
					for (int i=0; i< cboCounty.Items.Count; i++)
					{
						System.Data.DataRowView drw = cboCounty.Items[i] as System.Data.DataRowView;
						if (drw["county_cd"] != DBNull.Value)
						{
							string c_cd   = drw["county_cd"] as string;

							if (c_cd == county_cd)
							{
								cboCounty.SelectedIndex = i;
							}
						}
					}

					// Lower levels match on the whole code path, county and district together
					// here, not on their own code alone.
					for (int i=0; i< cboDistrict.Items.Count; i++)
					{
						System.Data.DataRowView drw = cboDistrict.Items[i] as System.Data.DataRowView;
						if ((drw["county_cd"] != DBNull.Value) && (drw["district_cd"] != DBNull.Value))
						{
							string c_cd   = drw["county_cd"] as string;
							string d_cd   = drw["district_cd"] as string;
						
							if ((c_cd == county_cd) && (d_cd == district_cd))
							{
								cboDistrict.SelectedIndex = i;
							}
						}
					}

					for (int i=0; i< cboMunicipality.Items.Count; i++)
					{
						System.Data.DataRowView drw = cboMunicipality.Items[i] as System.Data.DataRowView;
						if ((drw["county_cd"] != DBNull.Value) && (drw["district_cd"] != DBNull.Value) && (drw["municipality_cd"] != DBNull.Value))
						{
							string c_cd   = drw["county_cd"] as string;
							string d_cd   = drw["district_cd"] as string;
							string m_cd   = drw["municipality_cd"] as string;

							if ((c_cd == county_cd) && (d_cd == district_cd) && (m_cd == municipality_cd))
							{
								cboMunicipality.SelectedIndex = i;
							}
						}
					}

					for (int i=0; i< cboCommunity.Items.Count; i++)
					{
						System.Data.DataRowView drw = cboCommunity.Items[i] as System.Data.DataRowView;
						if ((drw["county_cd"] != DBNull.Value) && (drw["district_cd"] != DBNull.Value) && (drw["municipality_cd"] != DBNull.Value) && (drw["community_cd"] != DBNull.Value))
						{
							string c_cd   = drw["county_cd"] as string;
							string d_cd   = drw["district_cd"] as string;
							string m_cd   = drw["municipality_cd"] as string;
							string p_cd   = drw["community_cd"] as string;

							if ((c_cd == county_cd) && (d_cd == district_cd) && (m_cd == municipality_cd) && (p_cd == community_cd))
							{
								cboCommunity.SelectedIndex = i;
							}
						}
					}
				}

                // Runs even when no address was given; the applied texts are stored only if the
                // query succeeded.
                if (PopulateList())
				{
					m_County = cboCounty.Text;
					m_District =cboDistrict.Text;
					m_Municipality = cboMunicipality.Text;
					m_Community = cboCommunity.Text;
				}
			}
		}

		/// <summary>
		/// Only a different instance does anything. Handlers are detached, the lookups reloaded and
		/// rebound, and the handlers attached once more through InitializeFilter. Assigning the
		/// same manager again does not reload the lookups.
		/// </summary>
		public TalvaVo.DBManager.IDBMBaseManager BaseManager
		{
			set
			{
				if (! ReferenceEquals(baseManager,value))
				{
					RemoveCboItemHandlers();
					baseManager = value;
					FillDictionaries();
					InitializeFilter();
				}
			}
		}

		#endregion

		/// <summary>
		/// All four combos share one handler, which dispatches on the sender.
		/// </summary>
		private void AddCboItemHandlers()
		{
			cboCommunity.SelectionChangeCommitted += new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			cboCounty.SelectionChangeCommitted += new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			cboDistrict.SelectionChangeCommitted += new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			cboMunicipality.SelectionChangeCommitted += new System.EventHandler(this.cboItem_SelectionChangeCommitted);
		}

		/// <summary>
		/// Picks the most specific selected level, community first, and formats a WHERE clause from
		/// that row's codes. A row whose code at a level is DBNull is the all row and falls through
		/// to the next level up. It ends by marking the filter button bold.
		/// </summary>
		private void BuildQueryFilterExpression()
		{
			string queryFilter = String.Empty;

			DataRowView communityRow = (cboCommunity.SelectedItem as DataRowView);
			if ((communityRow != null) && (communityRow["community_cd"] != DBNull.Value))
			{
				queryFilter =
					String.Format("WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}' AND COMMUNITY_CD='{3}'",
					communityRow["county_cd"], communityRow["district_cd"], communityRow["municipality_cd"], communityRow["community_cd"]);
			}
			else
			{
				DataRowView municipalityRow = (cboMunicipality.SelectedItem as DataRowView);
				if ((municipalityRow != null) && (municipalityRow["municipality_cd"] != DBNull.Value))
				{
					queryFilter =
						String.Format("WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}'",
						municipalityRow["county_cd"], municipalityRow["district_cd"], municipalityRow["municipality_cd"]);
				}
				else
				{
					DataRowView districtRow = (cboDistrict.SelectedItem as DataRowView);
					if ((districtRow != null) && (districtRow["district_cd"] != DBNull.Value))
					{
						queryFilter =
							String.Format("WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}'",
							districtRow["county_cd"], districtRow["district_cd"]);
					}
					else
					{
						DataRowView countyRow = (cboDistrict.SelectedItem as DataRowView);
						if ((countyRow != null) && (countyRow["county_cd"] != DBNull.Value))
						{
							queryFilter =
								String.Format("WHERE COUNTY_CD='{0}'",
								countyRow["county_cd"]);
						}
					}
				}
			}
			if (queryFilter.Length > 0)
				queryFilter += Environment.NewLine;

			SetFilterListSource(true);
		}

		/// <summary>
		/// Each table is cleared and given one blank row first. Its DBNull codes make it the all
		/// entry, and the cascade filters keep it visible through their IS NULL terms. Database
		/// rows are added only when the connection is open; otherwise each combo holds just the all
		/// entry.
		/// </summary>
		private void FillDictionaries()
		{
			dTabFCounty.Rows.Clear();
			dTabFCounty.Rows.Add(dTabFCounty.NewRow());
			dTabFDistrict.Rows.Clear();
			dTabFDistrict.Rows.Add(dTabFDistrict.NewRow());
			dTabFMunicipality.Rows.Clear();
			dTabFMunicipality.Rows.Add(dTabFMunicipality.NewRow());
			dTabFCommunity.Rows.Clear();
			dTabFCommunity.Rows.Add(dTabFCommunity.NewRow());

			if ((baseManager != null) && (baseManager.Connection.State == System.Data.ConnectionState.Open))
			{
				baseManager.Connection.Fill(SELECT_ALL_FROM_COUNTY, dTabFCounty);
				baseManager.Connection.Fill(SELECT_ALL_FROM_DISTRICT, dTabFDistrict);
				baseManager.Connection.Fill(SELECT_ALL_FROM_MUNICIPALITY, dTabFMunicipality);
				baseManager.Connection.Fill(SELECT_ALL_FROM_COMMUNITY, dTabFCommunity);
			}

			// Display text is the name followed by the code in brackets; for example, name "North"
			// with code "12" gives "North (12)". FindTextInBrackets reads the code back from this
			// text for the SQL and the print header, so the format and that parser must stay in
			// step.
			for (int i = 0; i < dTabFCounty.Rows.Count; i++)
			{
				DataRow drw = dTabFCounty.Rows[i];
				if (drw["county_cd"] == DBNull.Value)
				{
					drw["county_info"] = ALL_COMBINATIONS;
				}
				else
				{
					drw["county_info"] = String.Format("{0} ({1})", drw["county_name"], drw["county_cd"]);
				}
			}
			for (int i = 0; i < dTabFDistrict.Rows.Count; i++)
			{
				DataRow drw = dTabFDistrict.Rows[i];
				drw["district_info"] = (drw["district_cd"] == DBNull.Value) ? ALL_COMBINATIONS : String.Format("{0} ({1})", drw["district_name"], drw["district_cd"]);
			}
			for (int i = 0; i < dTabFMunicipality.Rows.Count; i++)
			{
				DataRow drw = dTabFMunicipality.Rows[i];
				drw["municipality_info"] = (drw["municipality_cd"] == DBNull.Value) ? ALL_COMBINATIONS : String.Format("{0} ({1})", drw["municipality_name"], drw["municipality_cd"]);
			}
			for (int i = 0; i < dTabFCommunity.Rows.Count; i++)
			{
				DataRow drw = dTabFCommunity.Rows[i];
				drw["community_info"] = (drw["community_cd"] == DBNull.Value) ? ALL_COMBINATIONS : String.Format("{0} ({1})", drw["community_name"], drw["community_cd"]);
			}

			// The combos bind to the views rather than the tables, so RowFilter changes made by
			// the cascade show up in the drop-down lists.
			dViewCounty.Table = dTabFCounty;
			dViewCounty.Sort = "county_info";
			dViewDistrict.Table = dTabFDistrict;
			dViewDistrict.Sort = "district_info";
			dViewMunicipality.Table = dTabFMunicipality;
			dViewMunicipality.Sort = "municipality_info";
			dViewCommunity.Table = dTabFCommunity;
			dViewCommunity.Sort = "community_info";

			cboCounty.DataSource = dViewCounty;
			cboCounty.DisplayMember = "county_info";
			cboDistrict.DataSource = dViewDistrict;
			cboDistrict.DisplayMember = "district_info";
			cboMunicipality.DataSource = dViewMunicipality;
			cboMunicipality.DisplayMember = "municipality_info";
			cboCommunity.DataSource = dViewCommunity;
			cboCommunity.DisplayMember = "community_info";
		}

		/// <summary>
		/// Removing before adding leaves exactly one subscription per combo even when called
		/// repeatedly, because removing a delegate that is not subscribed does nothing.
		/// </summary>
		private void InitializeFilter()
		{
			RemoveCboItemHandlers();
			AddCboItemHandlers();
		}

		private void RemoveCboItemHandlers()
		{
			cboCommunity.SelectionChangeCommitted -= new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			cboCounty.SelectionChangeCommitted -= new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			cboDistrict.SelectionChangeCommitted -= new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			cboMunicipality.SelectionChangeCommitted -= new System.EventHandler(this.cboItem_SelectionChangeCommitted);
		}

		/// <summary>
		/// Each level narrows the levels below it. A community choice needs no cascade and is only
		/// read when PopulateList runs.
		/// </summary>
		private void cboItem_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			ComboBox cbSource = (ComboBox) sender;

			if (ReferenceEquals(sender, cboCounty))
			{
				SetCountyFilter(cbSource.SelectedItem as DataRowView);
			}
			else if (ReferenceEquals(sender, cboDistrict))
			{
				SetDistrictFilter(cbSource.SelectedItem as DataRowView);
			}
			else if (ReferenceEquals(sender, cboMunicipality))
			{
				SetMunicipalityFilter(cbSource.SelectedItem as DataRowView);
			}
			else if (ReferenceEquals(sender, cboCommunity))
			{
			}
		}

		private void SetFilterListSource(bool filterListSource)
		{
			if (m_filterListSource != filterListSource)
			{
				m_filterListSource = filterListSource;
				filterButton.Font = new Font(filterButton.Font, (m_filterListSource) ? FontStyle.Bold : FontStyle.Regular);
			}
		}

		/// <summary>
		/// An all or missing county clears the district filter. Otherwise the view keeps the all
		/// row plus that county's districts; county 12 gives "district_cd IS NULL OR
		/// county_cd='12'". It then selects the first row of the filtered view and cascades, so one
		/// user choice refilters every lower level.
		/// </summary>
		private void SetCountyFilter(DataRowView countyRow)
		{
			if ((countyRow == null) || (countyRow["county_cd"] == DBNull.Value))
				dViewDistrict.RowFilter = "";
			else
				dViewDistrict.RowFilter = String.Format("district_cd IS NULL OR county_cd='{0}'", countyRow["county_cd"]);

			// The count check guards the index 0 access; an empty view leaves the district
			// selection and the lower levels untouched.
			if (dViewDistrict.Count > 0)
			{
				cboDistrict.SelectedItem = dViewDistrict[0];
				SetDistrictFilter(cboDistrict.SelectedItem as DataRowView);
			}
		}

		/// <summary>
		/// Same pattern one level down. The upper-case column names in the expression and the row
		/// indexer resolve because DataTable column lookup falls back to a case-insensitive match.
		/// </summary>
		private void SetDistrictFilter(DataRowView districtRow)
		{
			if ((districtRow == null) || (districtRow["district_cd"] == DBNull.Value))
				dViewMunicipality.RowFilter = "";
			else
				dViewMunicipality.RowFilter = String.Format("municipality_cd IS NULL OR (COUNTY_CD='{0}' AND DISTRICT_CD='{1}')",
					districtRow["COUNTY_CD"], districtRow["DISTRICT_CD"]);

			if (dViewMunicipality.Count > 0)
			{
				cboMunicipality.SelectedItem = dViewMunicipality[0];
				SetMunicipalityFilter(cboMunicipality.SelectedItem as DataRowView);
			}
		}

		/// <summary>
		/// Last step of the cascade. The community view keeps the all row through municipality_cd
		/// IS NULL, since that row has every code null; the first row is selected without further
		/// cascading.
		/// </summary>
		private void SetMunicipalityFilter(DataRowView municipalityRow)
		{
			if ((municipalityRow == null) || (municipalityRow["municipality_cd"] == DBNull.Value))
				dViewCommunity.RowFilter = "";
			else
				dViewCommunity.RowFilter = String.Format("municipality_cd IS NULL OR (COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}')",
					municipalityRow["county_cd"], municipalityRow["district_cd"], municipalityRow["municipality_cd"]);

			if (dViewCommunity.Count > 0)
				cboCommunity.SelectedItem = dViewCommunity[0];
		}


		/// <summary>
		/// Load runs before Activated, so bFirstTime is set here for FormParcelsCheck_Activated.
		/// Single-parcel mode swaps the filter panel and Print for Save and Cancel, whose
		/// DialogResult the caller reads.
		/// </summary>
		private void FormParcelsCheck_Load(object sender, System.EventArgs e)
		{
			bFirstTime = true;
			if (intParcelIntNum > 0)
			{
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
				btnPrint.Visible = true;
			}
		}

		/// <summary>
		/// Returns false only when the query or binding throws, after logging and showing the
		/// message; callers store the combo texts only on true. In filter mode each combo not on
		/// the all text adds an AND with the code from its brackets, quotes doubled; district "Name
		/// (05)" adds " AND DISTRICT_CD = '05' ". Single-parcel mode ignores the combos.
		/// </summary>
		private bool PopulateList()
		{
			string strCondition = "";
			if (intParcelIntNum == 0)
			{
				// A text without brackets yields an empty code, so the condition becomes a
				// comparison with ''.
				if (this.cboCounty.Text != ALL_COMBINATIONS)
				{
					strCondition += " AND COUNTY_CD = '" + FindTextInBrackets(this.cboCounty.Text).Replace("'", "''") + "' ";
				}
				if (this.cboDistrict.Text != ALL_COMBINATIONS)
				{
					strCondition += " AND DISTRICT_CD = '" + FindTextInBrackets(this.cboDistrict.Text).Replace("'", "''") + "' ";
				}
				if (this.cboMunicipality.Text != ALL_COMBINATIONS)
				{
					strCondition += " AND MUNICIPALITY_CD = '" + FindTextInBrackets(this.cboMunicipality.Text).Replace("'", "''") + "' ";
				}
				if (this.cboCommunity.Text != ALL_COMBINATIONS)
				{
					strCondition += " AND COMMUNITY_CD = '" + FindTextInBrackets(this.cboCommunity.Text).Replace("'", "''") + "' ";
				}
			}
			else
			{
				// Qualified with F_PARCEL because the tables joined in the standard checks also
				// have a PARCEL_INT_NUM column.
				strCondition = " AND F_PARCEL.PARCEL_INT_NUM = " + intParcelIntNum.ToString();
			}

			this.Cursor = Cursors.WaitCursor;		

			// Clearing first keeps rows from an earlier run from mixing with this one.
			dTabParcelsCheck.Clear();

			string strProc;
			// Six checks joined by UNION ALL, each returning the same ten columns so they stack.
			// They cover: a parcel with no participation rows (DZI13), shares whose rounded sum is
			// not 1 (DZI14), land-use areas not summing to the parcel area, kept in TAG (UZT11),
			// and land use R, PS or Ł without a soil class (UZT13). Also summed AROD_LAND_USE_AREA
			// above LAND_USE_AREA, kept in POW2 (PRZ12), and a land-use code differing from the
			// subarea's area type (PRZ13). strCondition starts with AND, hence the WHERE 1 = 1
			// before it.
			if (parcelCheckMode == ParcelCheckMode.Standard)
			{
				strProc = "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " + 
					"'DZI13' AS ERROR_CD, 'Brak właściciela działki' as ERROR_MESSAGE, F_PARCEL.PARCEL_AREA, NULL as TAG, NULL as POW2 " +
					"FROM F_PARCEL " +
					"WHERE NOT EXISTS " +
					"(SELECT PARCEL_NR FROM V_PARCEL_PARTICIPATION WHERE V_PARCEL_PARTICIPATION.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM ) " + strCondition +
					" UNION ALL " +
					"SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " + 
					"'DZI14' AS ERROR_CD, 'Suma współudziałów różna od 1' as ERROR_MESSAGE, F_PARCEL.PARCEL_AREA, NULL as TAG, NULL as POW2 " +
					"FROM F_PARCEL INNER JOIN V_PARCEL_PARTICIPATION " + 
					"ON V_PARCEL_PARTICIPATION.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM " +
					" WHERE 1 = 1 " + strCondition + " GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, " +
					"PARCEL_NR, 'DZI14', 'Suma współudziałów różna od 1', F_PARCEL.PARCEL_AREA " +
					"HAVING round(SUM(part_numerator/part_denominator),4) <> 1 " +
					"UNION ALL " +
					"SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " +
					"'UZT11' AS ERROR_CD, 'Suma powierzchni użytków różna od powierzchni działki' as ERROR_MESSAGE, " +
					"round(F_PARCEL.PARCEL_AREA,4), round(SUM(round(F_PARCEL_LAND_USE.LAND_USE_AREA,4)),4) as TAG, NULL as POW2   " +
					"FROM F_PARCEL INNER JOIN F_PARCEL_LAND_USE " +
					"ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM " +
					" WHERE 1 = 1 " + strCondition + " GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, " +
					"PARCEL_NR, 'UZT11', 'Suma powierzchni użytków współudziałów różna od powierzchni działki', " +
					"F_PARCEL.PARCEL_AREA HAVING round(F_PARCEL.PARCEL_AREA,4) <> round(SUM(round(F_PARCEL_LAND_USE.LAND_USE_AREA,4)),4) " +
					"UNION ALL " +
					"SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " +
					"'UZT13' AS ERROR_CD, 'Dla danego użytku należy podać klasę gleby' as ERROR_MESSAGE, " +
					"F_PARCEL.PARCEL_AREA, " +
					" NULL as TAG, NULL as POW2    " +
					"FROM F_PARCEL INNER JOIN F_PARCEL_LAND_USE " +
					"ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM " +
					" WHERE UCASE(F_PARCEL_LAND_USE.AREA_USE_CD) IN ('R','PS','Ł') AND SOIL_QUALITY_CD IS NULL " + strCondition + 
					" GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, " + 
					"PARCEL_NR, 'UZT13', 'Dla danego użytku należy podać klasę gleby', F_PARCEL.PARCEL_AREA " +
					"UNION ALL " +
					"SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " +
					"'PRZ12' AS ERROR_CD, 'Suma powierzchni przywiązanych wydzieleń większa od powierzchni użytku' as ERROR_MESSAGE, " +
					"F_PARCEL.PARCEL_AREA, NULL as TAG, LAND_USE_AREA as POW2 " +
					"FROM ((F_PARCEL INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM) " +
					" INNER JOIN F_AROD_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.PARCEL_INT_NUM " +
					"AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR) " +
					" WHERE 1 = 1 " + strCondition + " GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, " +
					"PARCEL_NR, 'PRZ12', 'Suma powierzchni przywiązanych wydzieleń większa od powierzchni użytku', " +
					"F_PARCEL.PARCEL_AREA, LAND_USE_AREA HAVING ROUND(SUM(ROUND(LAND_USE_AREA,4)),4) < ROUND(SUM(ROUND(AROD_LAND_USE_AREA,4)),4) " +
					"UNION ALL " +
					"SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " +
					"'PRZ13' AS ERROR_CD, 'Niezgodność kodu użytku z rodzajem powierzchni wydzielenia' as ERROR_MESSAGE, " +
					"F_PARCEL.PARCEL_AREA, NULL as TAG, NULL as POW2 " +
					"FROM ((((F_PARCEL INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM) " +
					" INNER JOIN F_AROD_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.PARCEL_INT_NUM " +
					"AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR) " +
					" INNER JOIN F_SUBAREA ON F_AROD_LAND_USE.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM) " +
					" INNER JOIN F_AREA_TYPE_DIC ON F_AREA_TYPE_DIC.AREA_TYPE_CD = F_SUBAREA.AREA_TYPE_CD) " +
					" WHERE F_PARCEL_LAND_USE.AREA_USE_CD <>  F_AREA_TYPE_DIC.AREA_USE_CD " + strCondition + " " +
					"GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, 'PRZ13', " +
					"'Niezgodność kodu użytku z rodzajem powierzchni wydzielenia', F_PARCEL.PARCEL_AREA ORDER BY 1,2,3,4,5 ";
			}
			else
			{
				// Lists stored SWDE import errors. FX_SWDE_ERROR.PARCELINTNUM goes through VAL
				// before matching F_PARCEL.PARCEL_INT_NUM, and only seven columns come back,
				// without the area columns of the standard query.
				strProc = "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " +
					"'SWDE' AS ERROR_CD,  FX_SWDE_ERROR.OPIS as ERROR_MESSAGE " +
					" FROM F_PARCEL " +
					"INNER JOIN FX_SWDE_ERROR " +
					"ON F_PARCEL.PARCEL_INT_NUM  = VAL(FX_SWDE_ERROR.PARCELINTNUM) WHERE 1 = 1 " + strCondition + " ORDER BY 1,2,3,4,5 ";
			}
			try
			{
				// The last SetDataBinding argument true keeps the grid's existing column layout,
				// so columns hidden by SetParcelFilter stay hidden after the rebind.
				baseManager.Connection.Fill(strProc, dTabParcelsCheck);

				// REFRESH DATA
				tdbdParcelsCheckList.SetDataBinding(dTabParcelsCheck, "", true);
			}
			catch (Exception exExeption)
			{
				Logger.Error("filterButton_Click()",exExeption);
				MessageBox.Show("Wystąpił błąd przy odczycie listy błędów!" + Environment.NewLine + exExeption.Message, "Błąd",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			finally
			{
				// Restores the cursor on both success and failure.
				this.Cursor = Cursors.Default;
			}

			// Procedure MESSAGE sending... ONLY if parameter: intParcelIntNum is not ZERO
			// In fact... this function could be called to CHECK for a SINGLE Parcel, as in Edit Form procedure
			if ((intParcelIntNum != 0) && (dTabParcelsCheck.Rows.Count == 0))
			{
				// A single-parcel check with no error rows ends the dialog as OK right after the
				// run; PopulateList still returns true to its caller.
				DialogResult = DialogResult.OK;
				Close();
			}
			return true;
		}

		/// <summary>
		/// Manual rerun with the current combos; the texts are recorded only on success.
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

		/// <summary>
		/// The flag is cleared even when PopulateList fails, so a failed first run is not retried
		/// when the form is activated again.
		/// </summary>
		private void FormParcelsCheck_Activated(object sender, System.EventArgs e)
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
				bFirstTime = false;
			}
		}

        /// <summary>
        /// Above 500 grid rows the user must confirm first. The bottom panel and the grid are
        /// disabled while printing and re-enabled in finally, so a failing print still leaves them
        /// usable. strHeader2 is the location line from btnPrint_Click.
        /// </summary>
        private void PrintGrid(string strHeader2)
        {
			DialogResult result;
			if (this.tdbdParcelsCheckList.RowCount > 500)
			{
				result = MessageBox.Show(this, "Przygotowanie wydruku może potrwać kilka minut. Czy chcesz kontynuować?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result != DialogResult.Yes)
					return;
			}

            string strHeader1;

            if (parcelCheckMode == ParcelCheckMode.Swde)
            {
                strHeader1 = "WYKAZ BŁĘDÓW IMPORTU Z FORMATU SWDE";
            }
            else
            {
                strHeader1 = "KONTROLA DZIAŁEK EWIDENCYJNYCH";
            }


            this.pnlBottom.Enabled = false;
            this.tdbdParcelsCheckList.Enabled = false;
            try
            {
				TalvaVo.ComponentOne.Print.PrintDocument.PrintTrueGrid(strHeader1, strHeader2, tdbdParcelsCheckList, false);
            }
            finally
            {
                this.pnlBottom.Enabled = true;
                this.tdbdParcelsCheckList.Enabled = true;
            }
		}

		/// <summary>
		/// Uses the saved texts of the last successful run rather than the current combos, so the
		/// header matches the printed list. Each all level becomes asterisks; county "Name (12)"
		/// with all other levels gives "12-**-***-**".
		/// </summary>
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			string strTemp = "";
			if (m_County != ALL_COMBINATIONS)
			{
				strTemp = FindTextInBrackets(this.m_County);
			}
			else
			{
				strTemp += "**";
			}
			if (m_District != ALL_COMBINATIONS)
			{
				strTemp += "-" + FindTextInBrackets(m_District);
			}
			else
			{
				strTemp += "-**";
			}
			if (this.m_Municipality != ALL_COMBINATIONS)
			{
				strTemp += "-" + FindTextInBrackets(this.m_Municipality);
			}
			else
			{
				strTemp += "-***";
			}
			if (this.m_Community != ALL_COMBINATIONS)
			{
				strTemp += "-" + FindTextInBrackets(this.m_Community);
			}
			else
			{
				strTemp += "-**";
			}
			this.PrintGrid(strTemp);
		}

		/// <summary>
		/// Returns the text between the first "(" and the first ")", or an empty string when either
		/// is missing or ")" comes first; "Name (0003)" gives "0003".
		/// </summary>
		private string FindTextInBrackets(string sText)
		{
			int iStart = sText.IndexOf("(");
			int iEnd = sText.IndexOf(")");
			if (iStart >= 0 && iEnd >= 0 && iEnd > iStart)
			{
				string temp = sText.Substring(iStart + 1, iEnd - iStart - 1);
				return temp;
			}
			return "";
		}

		/// <summary>
		/// When the grid gets focus, combos changed but not applied are put back to the last
		/// successful run's texts, so the filter shown matches the list. Setting Text selects the
		/// matching item without raising SelectionChangeCommitted, so the views' RowFilters are
		/// left as they were.
		/// </summary>
		private void tdbdParcelsCheckList_Enter(object sender, System.EventArgs e)
		{
			if (cboCounty.Text != m_County)
				cboCounty.Text = m_County;

			if (cboDistrict.Text != m_District)
				cboDistrict.Text = m_District;

			if (cboMunicipality.Text != m_Municipality)
				cboMunicipality.Text = m_Municipality;

			if (cboCommunity.Text != m_Community)
				cboCommunity.Text = m_Community;
		}

		/// <summary>
		/// Only accepts the dialog; nothing is written here, and the caller acts on DialogResult
		/// OK.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Runs once before the type is first used and assigns the readonly lookup queries. Their
		/// selected columns match the columns of the F_* designer tables, and each is ordered by
		/// its code path.
		/// </summary>
		static FormParcelsCheck()
		{
			SELECT_ALL_FROM_COUNTY = "SELECT DISTINCT FC.county_cd, FC.county_name" +
			                         Environment.NewLine +
			                         "FROM F_COUNTY FC, F_PARCEL FP" +
			                         Environment.NewLine +
			                         "WHERE FC.county_cd=FP.county_cd" +
			                         Environment.NewLine +
			                         "ORDER BY FC.county_cd";

			SELECT_ALL_FROM_DISTRICT = "SELECT DISTINCT FD.county_cd, FD.district_cd, FD.district_name" +
			                           Environment.NewLine +
			                           "FROM F_DISTRICT FD, F_PARCEL FP" +
			                           Environment.NewLine +
			                           "WHERE FD.county_cd=FP.county_cd AND FD.district_cd=FP.district_cd" +
			                           Environment.NewLine +
			                           "ORDER BY FD.county_cd, FD.district_cd";

			SELECT_ALL_FROM_MUNICIPALITY = "SELECT DISTINCT FM.county_cd, FM.district_cd, FM.municipality_cd, FM.municipality_name" +
			                               Environment.NewLine +
			                               "FROM F_MUNICIPALITY FM, F_PARCEL FP" +
			                               Environment.NewLine +
			                               "WHERE FM.county_cd=FP.county_cd AND FM.district_cd=FP.district_cd AND FM.municipality_cd=FP.municipality_cd" +
			                               Environment.NewLine +
			                               "ORDER BY FM.county_cd, FM.district_cd, FM.municipality_cd";

			SELECT_ALL_FROM_COMMUNITY = "SELECT DISTINCT FC.county_cd, FC.district_cd, FC.municipality_cd, FC.community_cd, FC.community_name" +
			                            Environment.NewLine +
			                            "FROM F_COMMUNITY FC, F_PARCEL FP" +
			                            Environment.NewLine +
			                            "WHERE FC.county_cd=FP.county_cd AND FC.district_cd=FP.district_cd AND FC.municipality_cd=FP.municipality_cd AND FC.community_cd=FP.community_cd" +
			                            Environment.NewLine +
			                            "ORDER BY FC.county_cd, FC.district_cd, FC.municipality_cd, FC.community_cd";
		}
	}
}
