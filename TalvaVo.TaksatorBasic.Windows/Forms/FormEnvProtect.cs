/*
 * A Windows Forms window that shows and edits protection-category rows for one community,
 * identified by four codes. Each activation first inserts any missing community and category rows,
 * then refills one DataTable with the current community's rows and binds it to the grid. When an
 * edited row is committed, BeforeUpdate writes it with its own UPDATE, and AfterUpdate then marks
 * the local table as unchanged. AfterColEdit recalculates the two percentage shares from the
 * forest and non-forest areas. FetchRowStyle and RowColChange treat a fixed list of category codes
 * as group headers. BaseManager and SetAdrAdm must both be set before the window is first
 * activated.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using TalvaVo.DBManager;
using C1.Win.C1TrueDBGrid;


namespace TalvaVo.TaksatorBasic.Windows.Forms
{
	/// <summary>
	/// Grid of natural-value protection data for one local land unit. Rows are loaded per category
	/// and saved one by one as they are edited.
	/// </summary>
	public class FormEnvProtect : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// PopulateGrid binds this grid to dTabEnvProtect. The handlers look up its columns by
        /// name, except AfterColEdit, which tests column positions.
        /// </summary>
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid tdbgEnvProtect;
        /// <summary>
        /// Read-only views, sorted by code, over the three dictionary tables of dataSetAdmDic; each
        /// one is the data source of one hidden dropdown.
        /// </summary>
        private System.Data.DataView dViewCounty;
        private System.Data.DataView dViewDistrict;
        private System.Data.DataView dViewMunicipality;
        private System.Data.DataSet dataSetAdmDic;
        private System.Data.DataTable COUNTY;
        private System.Data.DataTable DISTRICT;
        private System.Data.DataTable MUNICIPALITY;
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
        private System.Windows.Forms.PictureBox pictureBoxGroup;
        private System.Windows.Forms.Label labelGroup;

        /// <summary>
        /// Null until SetAdrAdm runs. They reach SQL only through StringToSql, both in the SELECT
        /// filter and in the UPDATE key.
        /// </summary>
        string countyCd;
        string districtCd;
        string municipalityCd;
        string communityCd;

        /// <summary>
        /// Supplies the connection and the SQL literal formatting (StringToSql, NumericToSql) used
        /// by every statement in this form.
        /// </summary>
        IDBMBaseManager baseManager;
        /// <summary>
        /// Created once and reused: PopulateGrid clears and refills this same instance, so the
        /// grid's binding always points at it.
        /// </summary>
        DataTable dTabEnvProtect;

        bool firstTime;

        /// <summary>
        /// colorGroup is used for the header-row text and for the legend swatch and label in the
        /// bottom panel, so the legend matches the rows.
        /// </summary>
        Color colorGroup = Color.FromArgb( 100, 100, 255);
        Color colorPomnP = Color.FromArgb( 50, 170, 50);
        Color colorRosl = Color.FromArgb( 190, 100, 10);
        Color colorGray = Color.FromArgb(225 , 225, 225 );

		public FormEnvProtect()
		{
            firstTime = true;
			InitializeComponent();
            baseManager = null;
            dTabEnvProtect = new DataTable();
		}

        /// <summary>
        /// components holds msgBoxDlg, which is created with that container, so disposing it here
        /// releases the dialog as well.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the controls and connects the grid, panel, button and form events to the handlers
        /// below. FetchRowStyles = true is what makes the grid raise FetchRowStyle for each row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEnvProtect));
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
            this.tdbgEnvProtect = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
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
            this.pictureBoxGroup = new System.Windows.Forms.PictureBox();
            this.labelGroup = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.tdbgEnvProtect)).BeginInit();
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
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroup)).BeginInit();
            this.SuspendLayout();
            // 
            // tdbgEnvProtect
            // 
            this.tdbgEnvProtect.AllowColMove = false;
            this.tdbgEnvProtect.AllowColSelect = false;
            this.tdbgEnvProtect.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.tdbgEnvProtect.AllowUpdateOnBlur = false;
            this.tdbgEnvProtect.CaptionHeight = 17;
            this.tdbgEnvProtect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tdbgEnvProtect.ExtendRightColumn = true;
            this.tdbgEnvProtect.FetchRowStyles = true;
            this.tdbgEnvProtect.GroupByCaption = "Drag a column header here to group by that column";
            this.tdbgEnvProtect.Images.Add(((System.Drawing.Image)(resources.GetObject("tdbgEnvProtect.Images"))));
            this.tdbgEnvProtect.Location = new System.Drawing.Point(0, 0);
            this.tdbgEnvProtect.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.FloatingEditor;
            this.tdbgEnvProtect.MultiSelect = C1.Win.C1TrueDBGrid.MultiSelectEnum.None;
            this.tdbgEnvProtect.Name = "tdbgEnvProtect";
            this.tdbgEnvProtect.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.tdbgEnvProtect.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.tdbgEnvProtect.PreviewInfo.ZoomFactor = 75D;
            this.tdbgEnvProtect.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("tdbgEnvProtect.PrintInfo.PageSettings")));
            this.tdbgEnvProtect.RowHeight = 15;
            this.tdbgEnvProtect.Size = new System.Drawing.Size(959, 327);
            this.tdbgEnvProtect.TabIndex = 4;
            this.tdbgEnvProtect.AfterColEdit += new C1.Win.C1TrueDBGrid.ColEventHandler(this.tdbgEnvProtect_AfterColEdit);
            this.tdbgEnvProtect.BeforeRowColChange += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.tdbgEnvProtect_BeforeRowColChange);
            this.tdbgEnvProtect.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.tdbgEnvProtect_BeforeUpdate);
            this.tdbgEnvProtect.AfterDelete += new System.EventHandler(this.tdbgEnvProtect_AfterDelete);
            this.tdbgEnvProtect.AfterUpdate += new System.EventHandler(this.tdbgEnvProtect_AfterUpdate);
            this.tdbgEnvProtect.FetchRowStyle += new C1.Win.C1TrueDBGrid.FetchRowStyleEventHandler(this.tdbgEnvProtect_FetchRowStyle);
            this.tdbgEnvProtect.RowColChange += new C1.Win.C1TrueDBGrid.RowColChangeEventHandler(this.tdbgEnvProtect_RowColChange);
            this.tdbgEnvProtect.PropBag = resources.GetString("tdbgEnvProtect.PropBag");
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
            this.pnlButtons.Controls.Add(this.pictureBoxGroup);
            this.pnlButtons.Controls.Add(this.labelGroup);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 327);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(959, 48);
            this.pnlButtons.TabIndex = 12;
            this.pnlButtons.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlButtons_Paint);
            // 
            // pictureBoxGroup
            // 
            this.pictureBoxGroup.Location = new System.Drawing.Point(12, 17);
            this.pictureBoxGroup.Name = "pictureBoxGroup";
            this.pictureBoxGroup.Size = new System.Drawing.Size(19, 14);
            this.pictureBoxGroup.TabIndex = 5;
            this.pictureBoxGroup.TabStop = false;
            // 
            // labelGroup
            // 
            this.labelGroup.AutoSize = true;
            this.labelGroup.Location = new System.Drawing.Point(37, 18);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Size = new System.Drawing.Size(155, 13);
            this.labelGroup.TabIndex = 4;
            this.labelGroup.Text = "Na podstawie grup powierzchni";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(859, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Zamknij";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormEnvProtect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(959, 375);
            this.Controls.Add(this.tdbgEnvProtect);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.trueCboMunicipality);
            this.Controls.Add(this.trueCboDistrict);
            this.Controls.Add(this.trueCboCounty);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormEnvProtect";
            this.ShowIcon = false;
            this.Text = "Walory przyrodnicze";
            this.Load += new System.EventHandler(this.FormEnvProtect_Load);
            this.Activated += new System.EventHandler(this.FormEnvProtect_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEnvProtect_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.tdbgEnvProtect)).EndInit();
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
            this.pnlButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroup)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Must be called before the form is activated. These codes filter the loaded rows and form
        /// the key of every UPDATE.
        /// </summary>
        public void SetAdrAdm( string countyCd, string districtCd, string municipalityCd, string communityCd)
        {
            // A pending edit belongs to the community shown so far: it is saved under that key, or
            // dropped if it cannot be, so that the next activation loads the new community.
            if( tdbgEnvProtect.DataChanged)
                tdbgEnvProtect.UpdateData();
            // If BeforeUpdate cancelled the write, the flag is still true after UpdateData.
            // Clearing it matters because Activated only calls PopulateGrid while no edit is
            // pending.
            if( tdbgEnvProtect.DataChanged)
                tdbgEnvProtect.DataChanged = false;
            // The grid is not reloaded here; the new codes take effect at the next PopulateGrid.
            this.countyCd = countyCd;
            this.districtCd = districtCd;
            this.municipalityCd = municipalityCd;
            this.communityCd = communityCd;

            // For codes "02", "01", "1" and "0001", the caption becomes "Walory przyrodnicze:
            // 02-01-1-0001".
            this.Text = string.Format("Walory przyrodnicze: {0}-{1}-{2}-{3}", this.countyCd, this.districtCd, this.municipalityCd, this.communityCd);
        }

        /// <summary>
        /// Must be set before the form is activated, because PopulateGrid and BeforeUpdate use it
        /// without a null check.
        /// </summary>
        public IDBMBaseManager BaseManager
        {
            // Write-only property. Assigning the instance it already holds changes nothing.
            set
            {
                if( baseManager != value)
                {
                    baseManager = value;
                }
            }

        }//BaseManager

         /// <summary>
         /// Requires baseManager and the four codes. It can also be called from outside to force a
         /// reload, which discards any uncommitted grid edit because the table is cleared.
         /// </summary>
         public void PopulateGrid()
        {
            // Adds one row with NULL values for every community and dictionary category pair that
            // is still missing, across all communities and not only the one shown. NOT EXISTS
            // makes repeated runs add nothing new.
            string izbySql = @"INSERT INTO F_ENV_PROTECT (COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PROTEC_AREA_CD, ENV_COUNT, TOTAL_AREA , PUL_AREA , FOREST_AREA, NFOREST_AREA, FOREST_AREA_P, NFOREST_AREA_P ) 
                                                    SELECT F_COMMUNITY.COUNTY_CD, F_COMMUNITY.DISTRICT_CD, F_COMMUNITY.MUNICIPALITY_CD, F_COMMUNITY.COMMUNITY_CD, F_ENV_PROTECT_DIC.PROTEC_AREA_CD , NULL, NULL, NULL, NULL, NULL, NULL, NULL    
                                                    FROM F_COMMUNITY, F_ENV_PROTECT_DIC
                                                    WHERE NOT EXISTS (SELECT * FROM (F_ENV_PROTECT INNER JOIN F_ENV_PROTECT_DIC AS FEPD_IN ON F_ENV_PROTECT.PROTEC_AREA_CD =  FEPD_IN.PROTEC_AREA_CD)
                                                        WHERE F_ENV_PROTECT.COUNTY_CD = F_COMMUNITY.COUNTY_CD 
                                                        AND F_ENV_PROTECT.DISTRICT_CD = F_COMMUNITY.DISTRICT_CD
                                                        AND F_ENV_PROTECT.MUNICIPALITY_CD = F_COMMUNITY.MUNICIPALITY_CD
                                                        AND F_ENV_PROTECT.COMMUNITY_CD = F_COMMUNITY.COMMUNITY_CD
                                                        AND F_ENV_PROTECT.PROTEC_AREA_CD = F_ENV_PROTECT_DIC.PROTEC_AREA_CD)";

            // Runs before the SELECT so that rows added by this insert appear in the same load. As
            // a result, a community that has never been edited still shows one row per dictionary
            // category.
            baseManager.Connection.ExecuteNonQuery(izbySql);

            // Cleared before Fill so that reloading replaces the rows instead of appending to
            // them.
            dTabEnvProtect.Clear();
            // Sorting by the dictionary's PROTEC_AREA_NR sets the row order, which keeps each
            // group header above its categories.
            String sql = String.Format("SELECT FEP.COUNTY_CD, FEP.DISTRICT_CD, FEP.MUNICIPALITY_CD, FEP.COMMUNITY_CD, FEP.PROTEC_AREA_CD , FEP.ENV_COUNT , FEP.TOTAL_AREA , FEP.PUL_AREA, FEP.FOREST_AREA, FEP.NFOREST_AREA, FEP.FOREST_AREA_P, FEP.NFOREST_AREA_P, FEPD.PROTEC_AREA_NAME " +
                                         " FROM (F_ENV_PROTECT FEP INNER JOIN F_ENV_PROTECT_DIC FEPD ON FEP.PROTEC_AREA_CD = FEPD.PROTEC_AREA_CD )" +
                                         "WHERE FEP.COUNTY_CD = {0} AND FEP.DISTRICT_CD = {1} AND FEP.MUNICIPALITY_CD = {2} AND FEP.COMMUNITY_CD = {3}  ORDER BY FEPD.PROTEC_AREA_NR, FEPD.PROTEC_AREA_CD DESC ",
            baseManager.StringToSql(countyCd),baseManager.StringToSql(districtCd),
            baseManager.StringToSql(municipalityCd),baseManager.StringToSql(communityCd)   );

            baseManager.Connection.Fill(sql, dTabEnvProtect);
            // Passing true keeps the column layout set up in the designer instead of rebuilding
            // the columns from the table.
            tdbgEnvProtect.SetDataBinding(dTabEnvProtect, "" , true);

            // Forces a repaint, during which the grid raises FetchRowStyle again for the rows just
            // loaded.
            tdbgEnvProtect.Refresh();

        }//PopulateGrid	
 
        
        private void FormEnvProtect_Activated(object sender, System.EventArgs e)
        {
            if( firstTime)
            {
                firstTime = false;
            }

            // This runs on every activation, not just the first, so returning to the window
            // repeats the insert and reloads the grid from the database, unless an edit is pending.
            if( !tdbgEnvProtect.DataChanged)
                PopulateGrid();

           

        }//FormEnvProtect_Activated

        /// <summary>
        /// Raised only after a commit that BeforeUpdate did not cancel.
        /// </summary>
        private void tdbgEnvProtect_AfterUpdate(object sender, System.EventArgs e)
        {

            // The database was already updated in BeforeUpdate. Accepting the changes marks the
            // local rows as unchanged, since nothing else saves this table.
            dTabEnvProtect.AcceptChanges();

        }//tdbgEnvProtect_AfterUpdate

        /// <summary>
        /// Only the local table changes here. No statement touches F_ENV_PROTECT, so the next
        /// PopulateGrid loads the same rows again.
        /// </summary>
        private void tdbgEnvProtect_AfterDelete(object sender, System.EventArgs e)
        {
            dTabEnvProtect.AcceptChanges();

        }//tdbgEnvProtect_AfterDelete

        private void FormEnvProtect_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
                             
            // A pending edit is committed first, and this close attempt is then cancelled. The
            // user has to close the window a second time.
            if( tdbgEnvProtect.DataChanged )
            {
                // Committing the edit raises BeforeUpdate, which writes the row to the database.
                tdbgEnvProtect.UpdateData();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Commits like FormClosing does, but hides the window whatever the outcome. If
        /// BeforeUpdate cancelled, DataChanged stays true, and the next Activated then skips the
        /// reload.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {

            if( tdbgEnvProtect.DataChanged)
            {
                tdbgEnvProtect.UpdateData();
            }

            // The window is hidden, not closed, so the instance stays alive. Showing it again
            // fires Activated, which reloads the data.
            this.Hide();
        }//btnCancel_Click
        

        /// <summary>
        /// Each edited row is written straight to the database here. The key is the form's four
        /// codes plus the row's PROTEC_AREA_CD. If the write fails, cancelling keeps the edit in
        /// the grid instead of committing it.
        /// </summary>
        private void tdbgEnvProtect_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
             // Only the category code comes from the row. The other four parts of the key come
             // from the form's fields, not from the row's own code columns.
             string protecCd = tdbgEnvProtect.Columns["PROTEC_AREA_CD"].Text;
             Object envCount = tdbgEnvProtect.Columns["ENV_COUNT"].Value;
             Object totalArea = tdbgEnvProtect.Columns["TOTAL_AREA"].Value;
            Object pulArea = tdbgEnvProtect.Columns["PUL_AREA"].Value;
            Object forestArea = tdbgEnvProtect.Columns["FOREST_AREA"].Value;
            Object nforestArea = tdbgEnvProtect.Columns["NFOREST_AREA"].Value;
             Object forestAreaP = tdbgEnvProtect.Columns["FOREST_AREA_P"].Value;
            Object nforestAreaP = tdbgEnvProtect.Columns["NFOREST_AREA_P"].Value;

            
            // Placeholders {0} to {6} are the seven measures in SET order, and {7} to {11} are the
            // key. The argument list below must follow the same order.
            String updateSql = "UPDATE F_ENV_PROTECT SET ENV_COUNT = {0}, TOTAL_AREA = {1}, PUL_AREA = {2}, FOREST_AREA = {3}, NFOREST_AREA = {4}, FOREST_AREA_P = {5}, NFOREST_AREA_P = {6} " +
                                   "WHERE COUNTY_CD = {7} AND DISTRICT_CD = {8} AND MUNICIPALITY_CD = {9} AND COMMUNITY_CD = {10} AND PROTEC_AREA_CD = {11} ";

            updateSql = string.Format(updateSql, 
                baseManager.NumericToSql(envCount), baseManager.NumericToSql(totalArea),baseManager.NumericToSql(pulArea),
                baseManager.NumericToSql(forestArea), baseManager.NumericToSql(nforestArea), baseManager.NumericToSql(forestAreaP),
                baseManager.NumericToSql(nforestAreaP), 
                baseManager.StringToSql(countyCd), baseManager.StringToSql(districtCd), baseManager.StringToSql(municipalityCd),
                baseManager.StringToSql(communityCd), baseManager.StringToSql(protecCd));

            

            try
            {
                baseManager.Connection.ExecuteNonQuery(updateSql);
            }
            catch( Exception exc)
            {
                MessageBox.Show( "Błąd\n" + exc.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // With Cancel set, the grid keeps the edit pending and DataChanged stays true,
                // which is what FormClosing, btnCancel_Click and SetAdrAdm check.
                e.Cancel = true;
            }
            

        }//tdbgEnvProtect_BeforeUpdate

        private void tdbgEnvProtect_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            
            // These are grid column positions, not names: FOREST_AREA and NFOREST_AREA in the
            // SELECT of PopulateGrid. Reordering that column list changes which edits trigger
            // the share recalculation.
            if( e.ColIndex == 8 || e.ColIndex == 9 )
            {
                double forestArea;
                double nForestArea;

                // Double.TryParse uses the current culture, so the decimal separator must match
                // it. An empty or non-numeric cell fails to parse and counts as missing.
                bool canCalculateForest = Double.TryParse(tdbgEnvProtect.Columns["FOREST_AREA"].Text, out forestArea);
                bool canCalculateNForest = Double.TryParse(tdbgEnvProtect.Columns["NFOREST_AREA"].Text, out nForestArea);
            
                // If only one area parses and it is positive, that side gets 100 and the other
                // share is cleared.
                if( canCalculateForest && ! canCalculateNForest && forestArea > 0)
                {
                    // Assigning Value edits the current row, so BeforeUpdate saves these shares
                    // together with the areas. For example, forest 5 with non-forest empty gives
                    // 100 and null.
                    tdbgEnvProtect.Columns["FOREST_AREA_P"].Value = 100;
                    tdbgEnvProtect.Columns["NFOREST_AREA_P"].Value = null;
                }
                else if( !canCalculateForest && canCalculateNForest && nForestArea > 0 )
                {
                    tdbgEnvProtect.Columns["NFOREST_AREA_P"].Value = 100;
                    tdbgEnvProtect.Columns["FOREST_AREA_P"].Value = null;
                }
                else if( canCalculateForest && canCalculateNForest && ( forestArea + nForestArea ) != 0 )
                {
                    // The share is truncated to an int, and the non-forest share takes the rest,
                    // so the two always sum to 100. For example, 2 and 1 give 66.67, which becomes
                    // 66 and 34.
                    int forestPerc = (int) ((forestArea/( forestArea+nForestArea)) * 100 );
                    // The cast truncates toward zero. Negative areas are not rejected: -1 and 3
                    // give a sum of 2, so the shares are -50 and 150.
                    tdbgEnvProtect.Columns["FOREST_AREA_P"].Value = forestPerc;

                    int nforestPerc = 100 - forestPerc;
                    tdbgEnvProtect.Columns["NFOREST_AREA_P"].Value = nforestPerc;
                }
                else
                {
                    // Reached when neither area parses, when the only parsed area is zero or
                    // negative, or when the two sum to zero, as with 3 and -3.
                    tdbgEnvProtect.Columns["FOREST_AREA_P"].Value = null;
                    tdbgEnvProtect.Columns["NFOREST_AREA_P"].Value = null;
                }
            }

        }//tdbgEnvProtect_AfterColEdit

        private void tdbgEnvProtect_FetchRowStyle(object sender, C1.Win.C1TrueDBGrid.FetchRowStyleEventArgs e)
        {
            // Negative row indexes have no data row behind them, so the cell text is read only for
            // real rows.
            if (e.Row >= 0)
            {
                // Group header rows are recognised by their category code. This list must match
                // the one in RowColChange so that greyed rows and the column jump stay in step.
                String protecNm = tdbgEnvProtect.Columns["PROTEC_AREA_CD"].CellText(e.Row).Trim();

                if (protecNm == "REZ PRZYR" || protecNm == "PARK NAR" || protecNm == "PARK KRAJ" || protecNm == "OB KRAJ" ||
                    protecNm == "N2000 OSO" || protecNm == "N2000 SOO" || protecNm == "UŻ EKOL" ||
                    protecNm == "REZ OT" || protecNm == "PARK N OT" || protecNm == "PARK K OT" || protecNm == "STAN DOK" || protecNm == "ZESP-PK")
                {
                    // Only the colours change here; header rows can still be edited like any other
                    // row.
                    e.CellStyle.ForeColor = colorGroup;
                    e.CellStyle.BackColor = colorGray;
                }

            }

        }//tdbgEnvProtect_FetchRowStyle

        private void pnlButtons_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Colours the legend in the bottom panel with colorGroup, the colour FetchRowStyle gives
        /// header text, so the label explains which rows are headers.
        /// </summary>
        private void FormEnvProtect_Load(object sender, EventArgs e)
        {
            labelGroup.ForeColor = colorGroup;
            pictureBoxGroup.BackColor = colorGroup;

        }

        private void tdbgEnvProtect_RowColChange(object sender, C1.Win.C1TrueDBGrid.RowColChangeEventArgs e)
        {

             // Reads the grid's current Row rather than the event arguments, so the check applies
             // to the row just entered.
             String protecNm = tdbgEnvProtect.Columns["PROTEC_AREA_CD"].CellText(tdbgEnvProtect.Row).Trim();

             // Same code list as in FetchRowStyle; keep the two in sync.
             if (protecNm == "REZ PRZYR" || protecNm == "PARK NAR" || protecNm == "PARK KRAJ" || protecNm == "OB KRAJ" ||
                 protecNm == "N2000 OSO" || protecNm == "N2000 SOO" || protecNm == "UŻ EKOL" ||
                 protecNm == "REZ OT" || protecNm == "PARK N OT" || protecNm == "PARK K OT" || protecNm == "STAN DOK" || protecNm == "ZESP-PK")
             {
                 // Every move onto a header row puts the cursor in column 0, whatever column the
                 // user came from.
                 tdbgEnvProtect.Col = 0;
             }


        }//tdbgEnvProtect_RowColChange

        private void tdbgEnvProtect_BeforeRowColChange(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {

        }//tdbgEnvProtect_BeforeRowColChange
    }
}
