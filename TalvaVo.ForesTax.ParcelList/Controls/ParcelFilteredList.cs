/*
 * A WinForms user control that lists parcels in a grid and filters them through four cascading
 * combo boxes for county, district, municipality and community. Setting BaseManager fills four
 * dictionary tables, each with a blank row meaning "all". It binds them to the combos through
 * sorted DataViews and attaches selection handlers, and these narrow the views of the lower
 * levels. The filter button or CommunityAdress builds a SQL query from the deepest level that has
 * a selection, or the host supplies FROM/WHERE parts through BuildFilterQueryExpression. Either
 * way the query lands in lastQueryExpr, which RefreshParcelList runs to refill the grid. Row
 * changes update the selected PARCEL_INT_NUM and raise events to the host.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using C1.Win.C1TrueDBGrid;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Windows.Controls;

namespace TalvaVo.ForesTax.ParcelList.Controls
{
	/// <summary>
	/// Summary description for ParcelFilteredList.
	/// </summary>
	public class ParcelFilteredList : UserControl
	{
		/// <summary>
		/// Display text written into the info column of the blank row each dictionary table gets;
		/// that row stands for no restriction at its level.
		/// </summary>
		private const string ALL_COMBINATIONS = "(wszystkie)";
		/// <summary>
		/// Each dictionary query joins with F_PARCEL, so only codes that have at least one parcel
		/// are listed, and DISTINCT drops the repeats the join produces.
		/// </summary>
		private static readonly string SELECT_ALL_FROM_COUNTY = "SELECT DISTINCT FC.county_cd, FC.county_name" + Environment.NewLine +
			"FROM F_COUNTY FC, F_PARCEL FP" + Environment.NewLine +
			"WHERE FC.county_cd=FP.county_cd" + Environment.NewLine +
			"ORDER BY FC.county_cd";
		private static readonly string SELECT_ALL_FROM_DISTRICT = "SELECT DISTINCT FD.county_cd, FD.district_cd, FD.district_name" + Environment.NewLine +
			"FROM F_DISTRICT FD, F_PARCEL FP" + Environment.NewLine +
			"WHERE FD.county_cd=FP.county_cd AND FD.district_cd=FP.district_cd" + Environment.NewLine +
			"ORDER BY FD.county_cd, FD.district_cd";
		private static readonly string SELECT_ALL_FROM_MUNICIPALITY = "SELECT DISTINCT FM.county_cd, FM.district_cd, FM.municipality_cd, FM.municipality_name" + Environment.NewLine +
			"FROM F_MUNICIPALITY FM, F_PARCEL FP" + Environment.NewLine +
			"WHERE FM.county_cd=FP.county_cd AND FM.district_cd=FP.district_cd AND FM.municipality_cd=FP.municipality_cd" + Environment.NewLine +
			"ORDER BY FM.county_cd, FM.district_cd, FM.municipality_cd";
		private static readonly string SELECT_ALL_FROM_COMMUNITY = "SELECT DISTINCT FC.county_cd, FC.district_cd, FC.municipality_cd, FC.community_cd, FC.community_name" + Environment.NewLine +
			"FROM F_COMMUNITY FC, F_PARCEL FP" + Environment.NewLine +
			"WHERE FC.county_cd=FP.county_cd AND FC.district_cd=FP.district_cd AND FC.municipality_cd=FP.municipality_cd AND FC.community_cd=FP.community_cd" + Environment.NewLine +
			"ORDER BY FC.county_cd, FC.district_cd, FC.municipality_cd, FC.community_cd";
		/// <summary>
		/// {0} is the FROM clause and {1} is either empty or a full "WHERE ..." line ending in a
		/// newline; grouping by every selected column acts like DISTINCT, so joins passed in {0}
		/// cannot repeat a parcel row.
		/// </summary>
		private static readonly string SELECT_FROM_PARCEL_TEMPLATE = "SELECT F_PARCEL.COUNTY_CD, F_PARCEL.DISTRICT_CD, F_PARCEL.MUNICIPALITY_CD, F_PARCEL.COMMUNITY_CD, F_PARCEL.PARCEL_NR, F_PARCEL.PARCEL_AREA, F_PARCEL.PARCEL_INT_NUM, F_PARCEL.OWNERSHIP_CD, F_PARCEL.LAND_USE_CD" + Environment.NewLine +
			"FROM {0}" + Environment.NewLine +
			"{1}GROUP BY F_PARCEL.COUNTY_CD, F_PARCEL.DISTRICT_CD, F_PARCEL.MUNICIPALITY_CD, F_PARCEL.COMMUNITY_CD, F_PARCEL.PARCEL_NR, F_PARCEL.PARCEL_AREA, F_PARCEL.PARCEL_INT_NUM, F_PARCEL.OWNERSHIP_CD, F_PARCEL.LAND_USE_CD" + Environment.NewLine +
			"ORDER BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR" + Environment.NewLine;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private ComboBox cboCommunity;
		private ComboBox cboCounty;
		private ComboBox cboDistrict;
		private ComboBox cboMunicipality;
		/// <summary>
		/// Columns of the grid's list table, in query order; index 6 (PARCEL_INT_NUM) is the one
		/// the grid code reads as the parcel number.
		/// </summary>
		private DataColumn dataColumn1;
		private DataColumn dataColumn2;
		private DataColumn dataColumn3;
		private DataColumn dataColumn4;
		private DataColumn dataColumn5;
		private DataColumn dataColumn6;
		private DataColumn dataColumn7;
		private DataColumn dataColumn8;
		private DataColumn dataColumn9;
		/// <summary>
		/// Holds the list table and the four dictionary tables; its pl-PL locale is inherited by
		/// those tables.
		/// </summary>
		private DataSet dSetParcelFilteredList;
		private DataTable dTabParcelFilteredList;
		/// <summary>
		/// Views over the dictionary tables, bound to the combos; changing a view's RowFilter
		/// changes the items its combo shows.
		/// </summary>
		private DataView dViewCounty;
		private DataView dViewDistrict;
		private DataView dViewMunicipality;
		private DataView dViewCommunity;
		private GroupBox grpBoxParcelFilter;
		private Label lblCommunity;
		private Label lblCounty;
		private Label lblDistrict;
		private Label lblMunicipality;
		private C1.Win.C1TrueDBGrid.C1TrueDBGrid trueGridParcelFilteredList;

		/// <summary>
		/// Stays null until BaseManager is set; while null, RefreshParcelList and FillDictionaries
		/// do no database access.
		/// </summary>
		private IDBMBaseManager baseManager = null;
		/// <summary>
		/// Set by a header click and cleared by the next left mouse-up, so a double-click on a
		/// header is not reported as choosing a parcel.
		/// </summary>
		private bool headClicked = false;
		/// <summary>
		/// SQL run by RefreshParcelList; when empty, the next refresh builds it from the combo
		/// selections.
		/// </summary>
		private string lastQueryExpr = string.Empty;
		private DataTable dTabFCounty;
		private DataTable dTabFDistrict;
		private DataTable dTabFMunicipality;
		private DataTable dTabFCommunity;
		private DataColumn dataColumn10;
		private DataColumn dataColumn11;
		private DataColumn dataColumn12;
		private DataColumn dataColumn13;
		private DataColumn dataColumn14;
		private DataColumn dataColumn15;
		private DataColumn dataColumn16;
		private DataColumn dataColumn17;
		private DataColumn dataColumn18;
		private DataColumn dataColumn19;
		private DataColumn dataColumn20;
		private DataColumn dataColumn21;
		private DataColumn dataColumn22;
		private DataColumn dataColumn23;
		private Button filterButton;
		private DataColumn dataColumn24;
		private DataColumn dataColumn25;
		private DataColumn dataColumn26;
		private DataColumn dataColumn27;

		/// <summary>
		/// Numer IntNum aktualnie wybranej działki (-1, gdy brak).
		/// </summary>
		private int selParcelIntNum = -1;

		/// <summary>
		/// Flaga filterListSource = true, gdy aktualna zawartość listy działek została wygenerowana przez kod
		/// filtrujący zamiast przez wywołanie BuildFilterQueryExpression.
		/// </summary>
		private bool m_filterListSource = false;

		public ParcelFilteredList()
		{
			InitializeComponent();

			// These resets give the same values as the field initializers.
			baseManager = null;
			headClicked = false;
			lastQueryExpr = string.Empty;
			selParcelIntNum = -1;
			m_filterListSource = false;

			//
			// Utwórz kontrolki list wyboru
			//
			cboCounty.CreateControl();
			cboDistrict.CreateControl();
			cboMunicipality.CreateControl();
			cboCommunity.CreateControl();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The grid is unbound before the views and data set are disposed, and each field is
			// nulled so a second Dispose call skips it.
			if( disposing )
			{
				if(components != null)
					components.Dispose();

				//
				// Odłącz źródło danych od siatki
				//
				if( trueGridParcelFilteredList.DataSource != null )
					trueGridParcelFilteredList.SetDataBinding(null, string.Empty);

				if( dViewCommunity != null )
				{
					dViewCommunity.Dispose();
					dViewCommunity = null;
				}

				if( dViewCounty != null )
				{
					dViewCounty.Dispose();
					dViewCounty = null;
				}

				if( dViewDistrict != null )
				{
					dViewDistrict.Dispose();
					dViewDistrict = null;
				}

				if( dViewMunicipality != null )
				{
					dViewMunicipality.Dispose();
					dViewMunicipality = null;
				}

				if( dSetParcelFilteredList != null )
				{
					dSetParcelFilteredList.Dispose();
					dSetParcelFilteredList = null;
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParcelFilteredList));
			this.grpBoxParcelFilter = new System.Windows.Forms.GroupBox();
			this.filterButton = new System.Windows.Forms.Button();
			this.cboCommunity = new System.Windows.Forms.ComboBox();
			this.cboMunicipality = new System.Windows.Forms.ComboBox();
			this.cboDistrict = new System.Windows.Forms.ComboBox();
			this.cboCounty = new System.Windows.Forms.ComboBox();
			this.lblCommunity = new System.Windows.Forms.Label();
			this.lblMunicipality = new System.Windows.Forms.Label();
			this.lblDistrict = new System.Windows.Forms.Label();
			this.lblCounty = new System.Windows.Forms.Label();
			this.trueGridParcelFilteredList = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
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
			this.dSetParcelFilteredList = new System.Data.DataSet();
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
			this.dViewMunicipality = new System.Data.DataView();
			this.dViewCommunity = new System.Data.DataView();
			this.grpBoxParcelFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trueGridParcelFilteredList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabParcelFilteredList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dSetParcelFilteredList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabFCounty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabFDistrict)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabFMunicipality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabFCommunity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewCounty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewDistrict)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewMunicipality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewCommunity)).BeginInit();
			this.SuspendLayout();
			// 
			// grpBoxParcelFilter
			// 
			this.grpBoxParcelFilter.Controls.Add(this.filterButton);
			this.grpBoxParcelFilter.Controls.Add(this.cboCommunity);
			this.grpBoxParcelFilter.Controls.Add(this.cboMunicipality);
			this.grpBoxParcelFilter.Controls.Add(this.cboDistrict);
			this.grpBoxParcelFilter.Controls.Add(this.cboCounty);
			this.grpBoxParcelFilter.Controls.Add(this.lblCommunity);
			this.grpBoxParcelFilter.Controls.Add(this.lblMunicipality);
			this.grpBoxParcelFilter.Controls.Add(this.lblDistrict);
			this.grpBoxParcelFilter.Controls.Add(this.lblCounty);
			this.grpBoxParcelFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpBoxParcelFilter.Location = new System.Drawing.Point(0, 0);
			this.grpBoxParcelFilter.Name = "grpBoxParcelFilter";
			this.grpBoxParcelFilter.Size = new System.Drawing.Size(312, 152);
			this.grpBoxParcelFilter.TabIndex = 0;
			this.grpBoxParcelFilter.TabStop = false;
			this.grpBoxParcelFilter.Text = "Lista działek";
			// 
			// filterButton
			// 
			this.filterButton.Location = new System.Drawing.Point(88, 120);
			this.filterButton.Name = "filterButton";
			this.filterButton.Size = new System.Drawing.Size(96, 23);
			this.filterButton.TabIndex = 5;
			this.filterButton.Text = "Filtruj";
			this.filterButton.Click += new System.EventHandler(this.filterButton_Click);
			// 
			// cboCommunity
			// 
			this.cboCommunity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboCommunity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCommunity.Location = new System.Drawing.Point(88, 96);
			this.cboCommunity.Name = "cboCommunity";
			this.cboCommunity.Size = new System.Drawing.Size(216, 21);
			this.cboCommunity.TabIndex = 4;
			// 
			// cboMunicipality
			// 
			this.cboMunicipality.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboMunicipality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMunicipality.Location = new System.Drawing.Point(88, 72);
			this.cboMunicipality.Name = "cboMunicipality";
			this.cboMunicipality.Size = new System.Drawing.Size(216, 21);
			this.cboMunicipality.TabIndex = 3;
			// 
			// cboDistrict
			// 
			this.cboDistrict.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboDistrict.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDistrict.Location = new System.Drawing.Point(88, 48);
			this.cboDistrict.Name = "cboDistrict";
			this.cboDistrict.Size = new System.Drawing.Size(216, 21);
			this.cboDistrict.TabIndex = 2;
			// 
			// cboCounty
			// 
			this.cboCounty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboCounty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCounty.Location = new System.Drawing.Point(88, 24);
			this.cboCounty.Name = "cboCounty";
			this.cboCounty.Size = new System.Drawing.Size(216, 21);
			this.cboCounty.TabIndex = 1;
			// 
			// lblCommunity
			// 
			this.lblCommunity.Location = new System.Drawing.Point(8, 96);
			this.lblCommunity.Name = "lblCommunity";
			this.lblCommunity.Size = new System.Drawing.Size(80, 16);
			this.lblCommunity.TabIndex = 3;
			this.lblCommunity.Text = "Obręb";
			// 
			// lblMunicipality
			// 
			this.lblMunicipality.Location = new System.Drawing.Point(8, 72);
			this.lblMunicipality.Name = "lblMunicipality";
			this.lblMunicipality.Size = new System.Drawing.Size(80, 16);
			this.lblMunicipality.TabIndex = 2;
			this.lblMunicipality.Text = "Gmina";
			// 
			// lblDistrict
			// 
			this.lblDistrict.Location = new System.Drawing.Point(8, 48);
			this.lblDistrict.Name = "lblDistrict";
			this.lblDistrict.Size = new System.Drawing.Size(80, 16);
			this.lblDistrict.TabIndex = 1;
			this.lblDistrict.Text = "Powiat";
			// 
			// lblCounty
			// 
			this.lblCounty.Location = new System.Drawing.Point(8, 24);
			this.lblCounty.Name = "lblCounty";
			this.lblCounty.Size = new System.Drawing.Size(80, 16);
			this.lblCounty.TabIndex = 0;
			this.lblCounty.Text = "Województwo";
			// 
			// trueGridParcelFilteredList
			// 
			this.trueGridParcelFilteredList.AllowColMove = false;
			this.trueGridParcelFilteredList.AllowColSelect = false;
			this.trueGridParcelFilteredList.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
			this.trueGridParcelFilteredList.AllowUpdate = false;
			this.trueGridParcelFilteredList.AllowUpdateOnBlur = false;
			this.trueGridParcelFilteredList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.trueGridParcelFilteredList.DataSource = this.dTabParcelFilteredList;
			this.trueGridParcelFilteredList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trueGridParcelFilteredList.GroupByCaption = "Drag a column header here to group by that column";
			this.trueGridParcelFilteredList.Images.Add(((System.Drawing.Image)(resources.GetObject("trueGridParcelFilteredList.Images"))));
			this.trueGridParcelFilteredList.Location = new System.Drawing.Point(0, 152);
			this.trueGridParcelFilteredList.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightRow;
			this.trueGridParcelFilteredList.MultiSelect = C1.Win.C1TrueDBGrid.MultiSelectEnum.None;
			this.trueGridParcelFilteredList.Name = "trueGridParcelFilteredList";
			this.trueGridParcelFilteredList.PreviewInfo.Location = new System.Drawing.Point(0, 0);
			this.trueGridParcelFilteredList.PreviewInfo.Size = new System.Drawing.Size(0, 0);
			this.trueGridParcelFilteredList.PreviewInfo.ZoomFactor = 75;
			this.trueGridParcelFilteredList.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("trueGridParcelFilteredList.PrintInfo.PageSettings")));
			this.trueGridParcelFilteredList.RecordSelectors = false;
			this.trueGridParcelFilteredList.Size = new System.Drawing.Size(312, 248);
			this.trueGridParcelFilteredList.TabIndex = 0;
			this.trueGridParcelFilteredList.Text = "c1TrueDBGrid1";
			this.trueGridParcelFilteredList.PropBag = resources.GetString("trueGridParcelFilteredList.PropBag");
			this.trueGridParcelFilteredList.DoubleClick += new System.EventHandler(this.trueGridParcelFilteredList_DoubleClick);
			this.trueGridParcelFilteredList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.trueGridParcelFilteredList_KeyPress);
			this.trueGridParcelFilteredList.HeadClick += new C1.Win.C1TrueDBGrid.ColEventHandler(this.trueGridParcelFilteredList_HeadClick);
			this.trueGridParcelFilteredList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trueGridParcelFilteredList_MouseUp);
			this.trueGridParcelFilteredList.RowColChange += new C1.Win.C1TrueDBGrid.RowColChangeEventHandler(this.trueGridParcelFilteredList_RowColChange);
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
			// dViewMunicipality
			// 
			this.dViewMunicipality.AllowDelete = false;
			this.dViewMunicipality.AllowEdit = false;
			this.dViewMunicipality.AllowNew = false;
			this.dViewMunicipality.Table = this.dTabFMunicipality;
			// 
			// dViewCommunity
			// 
			this.dViewCommunity.AllowDelete = false;
			this.dViewCommunity.AllowEdit = false;
			this.dViewCommunity.AllowNew = false;
			this.dViewCommunity.Table = this.dTabFCommunity;
			// 
			// ParcelFilteredList
			// 
			this.Controls.Add(this.trueGridParcelFilteredList);
			this.Controls.Add(this.grpBoxParcelFilter);
			this.Name = "ParcelFilteredList";
			this.Size = new System.Drawing.Size(312, 400);
			this.grpBoxParcelFilter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trueGridParcelFilteredList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabParcelFilteredList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dSetParcelFilteredList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabFCounty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabFDistrict)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabFMunicipality)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabFCommunity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewCounty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewDistrict)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewMunicipality)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewCommunity)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Dodatkowe właściwości i obsługa zdarzeń kontrolera
		/// <summary>
		/// Loads the list when the control loads; with no BaseManager yet this only clears the grid
		/// and sets the selection to -1.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			RefreshParcelList();
		}

		/// <summary>
		/// Set-only; assigning the current value does nothing. Otherwise handlers are detached, the
		/// dictionaries are reloaded from the new manager, and InitializeFilter attaches the
		/// handlers again.
		/// </summary>
		public IDBMBaseManager BaseManager
		{
			set
			{
				if( baseManager != value )
				{
					RemoveCboItemHandlers();

					baseManager = value;
					FillDictionaries();
					InitializeFilter();
				}
			}
		}

		/// <summary>
		/// Passes straight through to the grid's own context menu.
		/// </summary>
		public ContextMenu ParcelListContextMenu
		{
			get
			{
				return this.trueGridParcelFilteredList.ContextMenu;
			}
			set
			{
				this.trueGridParcelFilteredList.ContextMenu = value;
			}
		}

		/// <summary>
		/// Numer IntNum aktualnie wybranej działki (-1, gdy brak).
		/// </summary>
		public int SelParcelIntNum
		{
			get
			{
				return this.selParcelIntNum;
			}
		}

		/// <summary>
		/// Column sizing is switched on and off together with visibility.
		/// </summary>
		public bool ShowParcelIntNumColumn
		{
			get
			{
				return this.trueGridParcelFilteredList.Splits[0].DisplayColumns["PARCEL_INT_NUM"].Visible;
			}
			set
			{
				this.trueGridParcelFilteredList.Splits[0].DisplayColumns["PARCEL_INT_NUM"].Visible = value;
				this.trueGridParcelFilteredList.Splits[0].DisplayColumns["PARCEL_INT_NUM"].AllowSizing = value;
			}
		}
		#endregion

		#region Metody publiczne
		/// <summary>
		/// Set-only. A non-empty address is split into parts, and its first four are used as the
		/// county, district, municipality and community codes. Each level is matched only among
		/// items whose higher codes equal the address's. Selecting a match calls the level's filter
		/// method, which narrows the next combo before its loop runs.
		/// </summary>
		public string CommunityAdress
		{
			set
			{
				if( value != null && value.Length > 0 )
				{
					string[] adrParts = AdressForestBox.GetParts(value);
					string countyCd = adrParts[0];
					string districtCd = adrParts[1];
					string municipalityCd = adrParts[2];
					string communityCd = adrParts[3];

					//
					// Wyszukaj odpowiednie obiekty w boksach z listami wyboru
					//
					string tmpCd = null;
					DataRowView itemRow = null;
					for( int i = 0; i < this.cboCounty.Items.Count; i++ )
					{
						itemRow = this.cboCounty.Items[i] as DataRowView;
						// Skips the blank "all" row, whose codes are DBNull.
						if( itemRow["county_cd"] == DBNull.Value )
							continue;

						// The as-string cast gives null for non-string values, and == compares the
						// strings ordinally.
						tmpCd = itemRow["county_cd"] as string;
						if( tmpCd == countyCd )
						{
							this.cboCounty.SelectedIndex = i;
							this.SetCountyFilter(itemRow);
						}
					}
					// If no county matched, the district view is still unfiltered, so the county
					// check here keeps districts of other counties from matching.
					for( int i = 0; i < this.cboDistrict.Items.Count; i++ )
					{
						itemRow = this.cboDistrict.Items[i] as DataRowView;
						if( itemRow["county_cd"] == DBNull.Value ||
							itemRow["district_cd"] == DBNull.Value )
							continue;

						tmpCd = itemRow["county_cd"] as string;
						if( tmpCd != countyCd )
							continue;

						tmpCd = itemRow["district_cd"] as string;
						if( tmpCd == districtCd )
						{
							this.cboDistrict.SelectedIndex = i;
							this.SetDistrictFilter(itemRow);
						}
					}
					for( int i = 0; i < this.cboMunicipality.Items.Count; i++ )
					{
						itemRow = this.cboMunicipality.Items[i] as DataRowView;
						if( itemRow["county_cd"] == DBNull.Value ||
							itemRow["district_cd"] == DBNull.Value ||
							itemRow["municipality_cd"] == DBNull.Value )
							continue;

						tmpCd = itemRow["county_cd"] as string;
						if( tmpCd != countyCd )
							continue;

						tmpCd = itemRow["district_cd"] as string;
						if( tmpCd != districtCd )
							continue;

						tmpCd = itemRow["municipality_cd"] as string;
						if( tmpCd == municipalityCd )
						{
							this.cboMunicipality.SelectedIndex = i;
							this.SetMunicipalityFilter(itemRow);
						}
					}
					for( int i = 0; i < this.cboCommunity.Items.Count; i++ )
					{
						itemRow = this.cboCommunity.Items[i] as DataRowView;
						if( itemRow["county_cd"] == DBNull.Value ||
							itemRow["district_cd"] == DBNull.Value ||
							itemRow["municipality_cd"] == DBNull.Value ||
							itemRow["community_cd"] == DBNull.Value )
							continue;

						tmpCd = itemRow["county_cd"] as string;
						if( tmpCd != countyCd )
							continue;

						tmpCd = itemRow["district_cd"] as string;
						if( tmpCd != districtCd )
							continue;

						tmpCd = itemRow["municipality_cd"] as string;
						if( tmpCd != municipalityCd )
							continue;

						tmpCd = itemRow["community_cd"] as string;
						if( tmpCd == communityCd )
						{
							// Community is the lowest level, so only the selection is set and no
							// further view is filtered.
							this.cboCommunity.SelectedIndex = i;
						}
					}
				}
				// Runs for null or empty values too; the query is then built from whatever the
				// combos currently show.
				this.FilterParcelList();
			}
		}

		/// <summary>
		/// Lets the host supply its own FROM clause and a WHERE condition without the keyword; an
		/// empty condition adds no WHERE, and whereExpr must not be null. It only stores the query
		/// and clears the combo-source flag, and the next RefreshParcelList runs it.
		/// </summary>
		public void BuildFilterQueryExpression(string fromExpr, string whereExpr)
		{
			if( whereExpr.Length > 0 )
				whereExpr = "WHERE " + whereExpr + Environment.NewLine;

			this.SetFilterListSource(false);
			// Example: "F_PARCEL" and "COUNTY_CD='02'" give "...FROM F_PARCEL", then "WHERE
			// COUNTY_CD='02'", then the GROUP BY line.
			this.lastQueryExpr = string.Format(
				SELECT_FROM_PARCEL_TEMPLATE, fromExpr, whereExpr );
		}

		/// <summary>
		/// Scans grid column 6 row by row and moves Row and Bookmark to the first match, returning
		/// true. It returns false when the table is empty or no row holds the number. Values are
		/// read by grid row index, so the index found is the one assigned to Row.
		/// </summary>
		public bool GoToParcelIntNum(int parcelIntNum)
		{
			DataRowCollection dRows = this.dTabParcelFilteredList.Rows;
			if( dRows.Count == 0 )
				return false;

			object tmpObj = null;
			C1DataColumn tmpCol = this.trueGridParcelFilteredList.Columns[6];
			for( int i = 0; i < dRows.Count; i++ )
			{
				tmpObj = tmpCol.CellValue(i);
				if( tmpObj != DBNull.Value && parcelIntNum == (int)tmpObj )
				{
					this.trueGridParcelFilteredList.Row = i;
					this.trueGridParcelFilteredList.Bookmark = i;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Remembers the grid row, clears the table and refills it from lastQueryExpr, building
		/// that from the combos first if it is empty. Without a manager the table stays empty. An
		/// empty result sets the selection to -1 and returns without focusing the grid.
		/// </summary>
		public void RefreshParcelList()
		{
			int currRow = this.trueGridParcelFilteredList.Row;

			this.dTabParcelFilteredList.Rows.Clear();
			if( this.baseManager != null )
			{
				if( this.lastQueryExpr.Length == 0 )
					this.BuildQueryFilterExpression();

				this.baseManager.Connection.Fill(this.lastQueryExpr, this.dTabParcelFilteredList);
			}

			if (this.dTabParcelFilteredList.Rows.Count == 0)
			{
				this.SetSelParcelIntNum(-1);
				return;
			}

			// If the old row still exists and the grid moved off it, setting Row raises
			// RowColChange, whose handler updates the selection. If the grid is already on it no
			// event comes, so the number is read directly.
			if (currRow >= 0 && currRow < this.dTabParcelFilteredList.Rows.Count)
			{
				if (this.trueGridParcelFilteredList.Row != currRow)
				{
					this.trueGridParcelFilteredList.Row = currRow;
				}
				else if (this.trueGridParcelFilteredList.Columns[6].Value.ToString() != "")
				{
					this.SetSelParcelIntNum((int)trueGridParcelFilteredList.Columns[6].Value);
				}
				else
				{
					this.SetSelParcelIntNum(-1);
				}
			}
			else if (this.trueGridParcelFilteredList.Columns[6].Value.ToString() != "")
			{
				this.SetSelParcelIntNum((int)trueGridParcelFilteredList.Columns[6].Value);
			}
			else
			{
				this.SetSelParcelIntNum(-1);
			}
			this.trueGridParcelFilteredList.Focus();
		}

		public void SetFilterListSource(bool filterListSource)
		{
			// A new Font is built only on a real change; bold marks a list produced by the combo
			// filter.
			if (this.m_filterListSource != filterListSource)
			{
				this.m_filterListSource = filterListSource;
				this.filterButton.Font = new Font(this.filterButton.Font, (this.m_filterListSource ? FontStyle.Bold : FontStyle.Regular));
			} 
		}
		#endregion

		#region Dodatkowe widoki danych, zdarzenia pomocnicze i metody prywatne
		/// <summary>
		/// Wyznacza kryterium filtra na podstawie danych z pudeł z listami wyboru.
		/// Zastępuje kryterium ustawione przez BuildFilterQueryExpression.
		/// </summary>
		private void BuildQueryFilterExpression()
		{
			// The deepest level with a real code wins: community, then municipality, then
			// district, then county; a blank "all" row sends the check one level up.
			string whereExpr = string.Empty;
			DataRowView itemRow = this.cboCommunity.SelectedItem as DataRowView;
			if (itemRow != null && itemRow["community_cd"] != DBNull.Value)
			{
				whereExpr = string.Format("WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}' AND COMMUNITY_CD='{3}'", 
					SqlText(itemRow["county_cd"]),
					SqlText(itemRow["district_cd"]),
					SqlText(itemRow["municipality_cd"]),
					SqlText(itemRow["community_cd"]));
			}
			else
			{
				itemRow = this.cboMunicipality.SelectedItem as DataRowView;
				if (itemRow != null && itemRow["municipality_cd"] != DBNull.Value)
				{
					whereExpr = string.Format("WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}'",
						SqlText(itemRow["county_cd"]),
						SqlText(itemRow["district_cd"]),
						SqlText(itemRow["municipality_cd"]));
				}
				else
				{
					itemRow = this.cboDistrict.SelectedItem as DataRowView;
					// Example: county '02', district '61' and municipality "all" give "WHERE
					// COUNTY_CD='02' AND DISTRICT_CD='61'"; with nothing selected there is no
					// WHERE and every parcel is listed.
					if (itemRow != null && itemRow["district_cd"] != DBNull.Value)
					{
						whereExpr = string.Format("WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}'",
							SqlText(itemRow["county_cd"]),
							SqlText(itemRow["district_cd"]));
					}
					else
					{
						itemRow = this.cboCounty.SelectedItem as DataRowView;
						if (itemRow != null && itemRow["county_cd"] != DBNull.Value)
						{
							whereExpr = string.Format("WHERE COUNTY_CD='{0}'",
								SqlText(itemRow["county_cd"]));
						}
					}
				}
			}

			if (whereExpr.Length > 0)
				whereExpr += Environment.NewLine;

			// Always uses F_PARCEL as the FROM clause and replaces any host-supplied query;
			// QueryBuildByFilter tells the host this happened.
			this.lastQueryExpr = string.Format(
				SELECT_FROM_PARCEL_TEMPLATE, "F_PARCEL", whereExpr);
			this.SetFilterListSource(true);
			this.OnQueryBuildByFilter(EventArgs.Empty);
		}

		/// <summary>
		/// Doubles single quotes so a code stays inside its SQL literal, turning O'X into O''X;
		/// DBNull converts to an empty string.
		/// </summary>
		private static string SqlText(object value)
		{
			return Convert.ToString(value).Replace("'", "''");
		}

		/// <summary>
		/// The query must be rebuilt first, because RefreshParcelList builds one only when
		/// lastQueryExpr is empty.
		/// </summary>
		private void FilterParcelList()
		{
			this.BuildQueryFilterExpression();
			this.RefreshParcelList();
		}

		/// <summary>
		/// Each table is cleared and first given one all-DBNull row, which becomes the
		/// "(wszystkie)" entry. Database rows are added only when the connection is open, otherwise
		/// only that blank row remains. The info column then gets "name (code)", so a name X with
		/// code 02 shows as "X (02)".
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

			if( this.baseManager != null && this.baseManager.Connection.State == ConnectionState.Open )
			{
				baseManager.Connection.Fill(SELECT_ALL_FROM_COUNTY, dTabFCounty);
				baseManager.Connection.Fill(SELECT_ALL_FROM_DISTRICT, dTabFDistrict);
				baseManager.Connection.Fill(SELECT_ALL_FROM_MUNICIPALITY, dTabFMunicipality);
				baseManager.Connection.Fill(SELECT_ALL_FROM_COMMUNITY, dTabFCommunity);
			}

			DataRow tempRow;
			for (int i = 0; i < dTabFCounty.Rows.Count; i++)
			{
				tempRow = dTabFCounty.Rows[i];
				if (tempRow["county_cd"] == DBNull.Value)
				{
					tempRow["county_info"] = ALL_COMBINATIONS;
				}
				else
				{
					tempRow["county_info"] = string.Format("{0} ({1})",
						tempRow["county_name"],
						tempRow["county_cd"]);
				}
			}
			for (int i = 0; i < dTabFDistrict.Rows.Count; i++)
			{
				tempRow = dTabFDistrict.Rows[i];
				if (tempRow["district_cd"] == DBNull.Value)
				{
					tempRow["district_info"] = ALL_COMBINATIONS;
				}
				else
				{
					tempRow["district_info"] = string.Format("{0} ({1})",
						tempRow["district_name"],
						tempRow["district_cd"]);
				}
			}
			for (int i = 0; i < dTabFMunicipality.Rows.Count; i++)
			{
				tempRow = dTabFMunicipality.Rows[i];
				if (tempRow["municipality_cd"] == DBNull.Value)
				{
					tempRow["municipality_info"] = ALL_COMBINATIONS;
				}
				else
				{
					tempRow["municipality_info"] = string.Format("{0} ({1})",
						tempRow["municipality_name"],
						tempRow["municipality_cd"]);
				}
			}
			for (int i = 0; i < dTabFCommunity.Rows.Count; i++)
			{
				tempRow = dTabFCommunity.Rows[i];
				if (tempRow["community_cd"] == DBNull.Value)
				{
					tempRow["community_info"] = ALL_COMBINATIONS;
				}
				else
				{
					tempRow["community_info"] = string.Format("{0} ({1})",
						tempRow["community_name"],
						tempRow["community_cd"]);
				}
			}

			// Przepisz zawartość tabel F_COUNTY itp. do obiektów dViewCounty itp.
			dViewCounty.Table = dTabFCounty;
			// Sorting by the info column orders each combo's entries by their display text.
			dViewCounty.Sort = "county_info";
			dViewDistrict.Table = dTabFDistrict;
			dViewDistrict.Sort = "district_info";
			dViewMunicipality.Table = dTabFMunicipality;
			dViewMunicipality.Sort = "municipality_info";
			dViewCommunity.Table = dTabFCommunity;
			dViewCommunity.Sort = "community_info";

			// Wypełnij wszystkie pudła z listami wyboru
			cboCounty.DataSource = dViewCounty;
			// Because the combos are bound to the views, later RowFilter changes in the
			// Set...Filter methods change the items offered.
			cboCounty.DisplayMember = "county_info";

			cboDistrict.DataSource = dViewDistrict;
			cboDistrict.DisplayMember = "district_info";

			cboMunicipality.DataSource = dViewMunicipality;
			cboMunicipality.DisplayMember = "municipality_info";

			cboCommunity.DataSource = dViewCommunity;
			cboCommunity.DisplayMember = "community_info";
		}

		/// <summary>
		/// Removing before adding leaves exactly one subscription per combo, however often
		/// BaseManager changes; removing a handler that is not attached has no effect.
		/// </summary>
		private void InitializeFilter()
		{
			this.RemoveCboItemHandlers();
			this.AddCboItemHandlers();
		}

		private void RemoveCboItemHandlers()
		{
			this.cboCommunity.SelectionChangeCommitted -=
				new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			this.cboCounty.SelectionChangeCommitted -=
				new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			this.cboDistrict.SelectionChangeCommitted -=
				new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			this.cboMunicipality.SelectionChangeCommitted -=
				new System.EventHandler(this.cboItem_SelectionChangeCommitted);

		}

		private void AddCboItemHandlers()
		{
			// The community combo is subscribed too, but the handler does nothing for it.
			cboCommunity.SelectionChangeCommitted +=
			    new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			cboCounty.SelectionChangeCommitted +=
			    new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			cboDistrict.SelectionChangeCommitted +=
			    new System.EventHandler(this.cboItem_SelectionChangeCommitted);
			cboMunicipality.SelectionChangeCommitted +=
			    new System.EventHandler(this.cboItem_SelectionChangeCommitted);
		}

		/// <summary>
		/// A Bookmark of -1 means the grid has no current row, giving -1. SelectedParcelChanged is
		/// raised on every call, even when the number stays the same.
		/// </summary>
		private void RowChangeHandler(System.EventArgs ea)
		{
			int newParcelIntNum = -1;
			if (this.dTabParcelFilteredList.Rows.Count > 0 && this.trueGridParcelFilteredList.Bookmark != -1)
			{
				int tmpIdx = this.trueGridParcelFilteredList.Row;
				if (tmpIdx >= 0)
				{
					newParcelIntNum = (int)(this.trueGridParcelFilteredList.Columns[6].CellValue(tmpIdx));
				}
			}
			this.SetSelParcelIntNum(newParcelIntNum);
			this.OnSelectedParcelChanged(ea);
		}

		private void SetCountyFilter(DataRowView countyRow)
		{
			// Keeps the blank row (district_cd IS NULL) plus that county's districts; for county
			// '02' the filter is "district_cd IS NULL OR county_cd='02'". The "all" county clears
			// the filter.
			if (countyRow == null || countyRow["county_cd"] == DBNull.Value)
				dViewDistrict.RowFilter = "";
			else
				dViewDistrict.RowFilter = string.Format("district_cd IS NULL OR county_cd='{0}'",
					countyRow["county_cd"]);

			// The first item of the narrowed view is selected and the cascade continues downward,
			// so lower levels never keep a selection from another county.
			if (dViewDistrict.Count > 0)
			{
				cboDistrict.SelectedItem = dViewDistrict[0];
				SetDistrictFilter(cboDistrict.SelectedItem as DataRowView);
			}
		}

		private void SetDistrictFilter(DataRowView districtRow)
		{
			// Upper-case column names still resolve, because DataTable column lookup falls back to
			// a case-insensitive match.
			if (districtRow == null || districtRow["district_cd"] == DBNull.Value)
				dViewMunicipality.RowFilter = "";
			else
				dViewMunicipality.RowFilter = string.Format(
					"municipality_cd IS NULL OR (COUNTY_CD='{0}' AND DISTRICT_CD='{1}')",
					districtRow["COUNTY_CD"], districtRow["DISTRICT_CD"]);

			if (dViewMunicipality.Count > 0)
			{
				cboMunicipality.SelectedItem = dViewMunicipality[0];
				SetMunicipalityFilter(cboMunicipality.SelectedItem as DataRowView);
			}
		}

		private void SetMunicipalityFilter(DataRowView municipalityRow)
		{
			// The blank community row has municipality_cd null, so this condition keeps it
			// alongside the communities of the chosen municipality.
			if (municipalityRow == null || municipalityRow["municipality_cd"] == DBNull.Value)
				dViewCommunity.RowFilter = "";
			else
				dViewCommunity.RowFilter = string.Format(
					"municipality_cd IS NULL OR (COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}')",
					municipalityRow["county_cd"],
					municipalityRow["district_cd"],
					municipalityRow["municipality_cd"]);

			if (dViewCommunity.Count > 0)
				cboCommunity.SelectedItem = dViewCommunity[0];
		}

		private void SetSelParcelIntNum(int parcelIntNum)
		{
			// The event fires only on a real change, including a change to -1.
			if (this.selParcelIntNum != parcelIntNum)
			{
				this.selParcelIntNum = parcelIntNum;
				this.OnSelectedParcelIntNumChanged(EventArgs.Empty);
			}
		}

		private void cboItem_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			ComboBox cboItem = (ComboBox)sender;
			// Only narrows the lower combos; the parcel list changes only when the filter button
			// is pressed or CommunityAdress is set.
			if (sender == this.cboCounty)
				SetCountyFilter(cboItem.SelectedItem as DataRowView);
			else if (sender == this.cboDistrict)
				SetDistrictFilter(cboItem.SelectedItem as DataRowView);
			else if (sender == this.cboMunicipality)
				SetMunicipalityFilter(cboItem.SelectedItem as DataRowView);
		}

		private void trueGridParcelFilteredList_DoubleClick(object sender, System.EventArgs e)
		{
			// Suppressed while a header click is pending, so double-clicking a header does not
			// choose a parcel.
			if (!headClicked)
				OnSubareaListDoubleClick(e);
		}

		private void trueGridParcelFilteredList_RowColChange(object sender, C1.Win.C1TrueDBGrid.RowColChangeEventArgs ea)
		{
			// Moves within the same row (column changes only) are ignored.
			if (ea.LastRow != this.trueGridParcelFilteredList.Row)
				RowChangeHandler(ea);
		}

		private void trueGridParcelFilteredList_HeadClick(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			headClicked = true;
		}

		private void trueGridParcelFilteredList_MouseUp(object sender, MouseEventArgs e)
		{
			// After a header click, the selection is re-read from the current row on left
			// mouse-up, and the flag is cleared so double-clicks work again.
			if (e.Button == MouseButtons.Left && headClicked)
			{
				RowChangeHandler(e);
				headClicked = false;
			}
		}

		// Zdarzenia polecające filtrowanie po poziomie administracyjnym
		private void filterButton_Click(object sender, EventArgs e)
		{
			this.FilterParcelList();
		}

		private void trueGridParcelFilteredList_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter acts like a double-click but does not check headClicked.
			if (e.KeyChar == '\r')
				OnSubareaListDoubleClick(e);
		}
		#endregion
		
		#region Zdarzenia do wywoływania przez zdarzenia
		/// <summary>
		/// Raised when a combo-built query replaces lastQueryExpr.
		/// </summary>
		public event System.EventHandler QueryBuildByFilter;
		protected virtual void OnQueryBuildByFilter(EventArgs e)
		{
			if (this.QueryBuildByFilter != null)
				QueryBuildByFilter(this, e);
		}

		/// <summary>
		/// Raised on every row change the grid reports, whether or not the parcel number differs.
		/// </summary>
		public event System.EventHandler SelectedParcelChanged;
		protected virtual void OnSelectedParcelChanged(EventArgs ea)
		{
			if (this.SelectedParcelChanged != null)
				this.SelectedParcelChanged(this, ea);
		}

		/// <summary>
		/// Raised only when the stored parcel number actually changes.
		/// </summary>
		public event System.EventHandler SelectedParcelIntNumChanged;
		protected virtual void OnSelectedParcelIntNumChanged(EventArgs ea)
		{
			if (this.SelectedParcelIntNumChanged != null)
				this.SelectedParcelIntNumChanged(this, ea);
		}

		/// <summary>
		/// Raised by a double-click on a data row or by pressing Enter in the grid.
		/// </summary>
		public event System.EventHandler SubareaListDoubleClick;
		protected virtual void OnSubareaListDoubleClick(EventArgs e)
		{
			if (this.SubareaListDoubleClick != null)
				this.SubareaListDoubleClick(this, e);
		}
		#endregion
	}
}
