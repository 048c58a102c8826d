/*
 * Collects a location and area filters from the user, turns them into one or more Excel sheets,
 * and then saves the workbook and offers to open it. The constructor loads the precinct list and
 * the last calculation and update dates through m_baseManager, which every later query of the form
 * also uses. A click on Generate reaches GenerateReport. It turns the radio buttons and the combo
 * into county, district, municipality and community codes plus three area flags, then calls
 * GenerateAllRaport for the All mode or GenerateReportFile for any other mode. Both call the
 * static Generate...Sheet helpers, some of which first fill CommunityReportDataSet tables from SQL
 * built by the getSelect... methods, and treat an empty returned string as success and any other
 * text as a message that stops the save. ReportMode fixes the window title and the prefix of the
 * proposed file name.
 */
namespace TalvaVo.ComponentOne.Print.Forms
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using C1.C1Excel;
    using TalvaVo.Configuration;
    using TalvaVo.DBManager;
    using TalvaVo.Logging;
    using TalvaVo.Windows.Components;
    
    /// <summary>
    /// Dialog that generates forestry reports and saves them as Excel workbooks through C1Excel. A
    /// report covers one land-registry precinct, the arods flagged for reporting (community code
    /// 9999) or all data (community code 0000), filtered by land-use type and afforestation.
    /// </summary>
    public class FormCommunityReports : Form
    {
        /// <summary>
        /// Reads the precinct list and the stale-results dates from the database during
        /// construction, so baseManager must be usable at once.
        /// </summary>
        public FormCommunityReports(TalvaVo.DBManager.IDBMBaseManager baseManager)
        {
            // Creates every control, the communityDicTable columns and the communityDicView
            // binding. Everything below touches those fields, so this call has to come first.
            this.InitializeComponent();
            // The combo is created before any data reaches it. RefreshParallelFilter sets its
            // selection and EnableGenerateButton reads it, both inside this constructor and before
            // the form is shown.
            this.communityComboBox.CreateControl();
            // Mono binds the list only once the combo has a binding context.
            this.communityComboBox.BindingContext = this.BindingContext;
            // Hides every row with a null community code: the blank placeholder row and the
            // municipality rows that share communityDicTable. The list therefore offers precincts
            // only.
            this.communityDicView.RowFilter = "community_cd IS NOT NULL";
            // Must be set before the two calls below, which both query through it.
            this.m_baseManager = baseManager;
            // Hides the stale-results warning and shrinks the form when F_GLOBAL holds a
            // calculation date later than the data update date. Otherwise the warning stays
            // visible.
            this.EnabledWarningMessage();
            // Fills communityDicTable with precinct rows and then municipality rows, builds each
            // row's desc text and selects the first precinct in the combo's sorted, filtered view.
            this.RefreshParallelFilter();
            // Runs after the list is filled, so the button reflects the first selected precinct.
            // With no precincts it stays disabled.
            this.EnableGenerateButton();
            // The report file format comes from the raportFormat key of the RAPORTY section of the
            // application configuration, read with xls passed as the fallback argument.
            ConfigurationSection raportyCfg = ApplicationConfiguration.GetConfig().InitSection("RAPORTY", "RAPORTY");
            string extension = raportyCfg.InitString("raportFormat", "xls").ToString();
            // Any configured value other than exactly "xlsx" falls back to .xls.
            if (extension == "xlsx")
            {
                // DefaultExt and Filter change together, so the extension the dialog adds matches
                // the one it offers. The chosen name, extension included, is what book.Save later
                // receives.
                this.reportExcelSaveDialog.DefaultExt = "xlsx";
                this.reportExcelSaveDialog.Filter = "MS Excel (*.xlsx)|*.xlsx";
            }
            else
            {
                // These are the same values InitializeComponent sets. Reapplying them keeps the
                // two branches symmetrical.
                this.reportExcelSaveDialog.DefaultExt = "xls";
                this.reportExcelSaveDialog.Filter = "MS Excel (*.xls)|*.xls";
            }
        }
        
        /// <summary>
        /// Chooses what Generate builds. All produces one workbook with every sheet; any other mode
        /// produces a single-sheet workbook. Setting it also retitles the dialog and picks the
        /// default file-name prefix.
        /// </summary>
        public CommunityReportMode ReportMode
        {
            get
            {
                return this.m_reportMode;
            }
            set
            {
                // Assigning the current mode again does nothing, so the title and prefix change
                // only on a real change.
                if (this.m_reportMode != value)
                {
                    // The mode is stored before the switch, so GenerateReport sees the new value
                    // even for a mode whose case changes neither the title nor the prefix.
                    this.m_reportMode = value;
                    // Reset first so that a mode with no case of its own, such as All, gets the
                    // generic prefix. Such modes leave the window title as it was.
                    this.m_excelFilePrefix = "RaportObEw";
                    // Each case pairs a window title with the prefix GenerateReportFile puts
                    // before the location suffix. For example, HODReport with all data proposes
                    // Hodowla_Pelne, and with code 9999 it proposes Hodowla_Wybrane.
                    switch (this.m_reportMode)
                    {
                        // All keeps the generic prefix, but that prefix is never used for it:
                        // GenerateAllRaport builds its own file name, Pelne, Wybrane or
                        // municipality-precinct-name, with no prefix.
                        case CommunityReportMode.All:
                            break;
                        case CommunityReportMode.TaxDescriptionReport:
                            this.Text = "Opis taksacyjny";
                            this.m_excelFilePrefix = "OpisTaks";
                            break;
                        case CommunityReportMode.AreaVolumeGroupByForestFuncReport:
                            this.Text = "Zestawienie powierzchni i miąższości gatunków panujących w klasach i podklasach wieku według głównych funkcji lasu";
                            this.m_excelFilePrefix = "TabelaWgFunk";
                            break;
                        case CommunityReportMode.AreaVolumeGroupBySpeciesReport:
                            this.Text = "ZESTAWIENIE POWIERZCHNI I MIĄŻSZOŚCI GATUNKÓW PANUJĄCYCH W TYPACH SIEDLISKOWYCH LASU WG. KLAS I PODKLAS WIEKU";
                            this.m_excelFilePrefix = "TabelaWgSiedl";
                            break;
                        case CommunityReportMode.ForestLandRegisterReport:
                            this.Text = "Rejestr działek leśnych i gruntów do zalesienie wg właścicieli";
                            this.m_excelFilePrefix = "RejDzialLes";
                            break;
                        case CommunityReportMode.ExtractFromForestLandRegister:
                            this.Text = "Zadania w zakresie gospodarki leśnej dla właścicieli";
                            this.m_excelFilePrefix = "WycZUprPlanu";
                            break;
                        case CommunityReportMode.EconomicTasksDesignedToPerform:
                            this.Text = "Zestawienie zadań gospodarczych projektowanych do wykonania";
                            this.m_excelFilePrefix = "ZestZadanGosp";
                            break;
                        case CommunityReportMode.ParcelList:
                            this.Text = "Wykaz działek";
                            this.m_excelFilePrefix = "WykazDzialek";
                            break;
                        case CommunityReportMode.OwnersList:
                            this.Text = "Wykaz właścicieli";
                            this.m_excelFilePrefix = "WykazWlascicieli";
                            break;
                        // This mode is reached only through GenerateReportFile. The chain in
                        // GenerateAllRaport builds no sheet for it.
                        case CommunityReportMode.ListOfChangesInForestArea:
                            this.Text = "Wykaz zmian powierzchni leśnej w stosunku do rejestru gruntów";
                            this.m_excelFilePrefix = "WykazZmianPowLesnej";
                            break;
                        case CommunityReportMode.ListOfSymbols:
                            this.Text = "Wykaz skrótów i symboli";
                            this.m_excelFilePrefix = "WykazSkrotow";
                            break;
                        case CommunityReportMode.ListOfForestAreaWithoutForests:
                            this.Text = "Wykaz powierzchni leśnych niezalesionych";
                            this.m_excelFilePrefix = "WykazPowLesNiezales";
                            break;
                        case CommunityReportMode.ListOfLandForAfforestation:
                            this.Text = "Wykaz gruntów do zalesienia";
                            this.m_excelFilePrefix = "WykazDoZal";
                            break;
                        case CommunityReportMode.EnviroProtect:
                            this.Text = "Zestawienie walorów przyrodniczych urządzanego obiektu";
                            this.m_excelFilePrefix = "OchronaPrzyrody";
                            break;
                        case CommunityReportMode.EtatReport:
                            this.Text = "Etaty oraz maksymalne miąższości do pozyskania w użytkowaniu rębnym";
                            this.m_excelFilePrefix = "Etaty";
                            break;
                        case CommunityReportMode.HODReport:
                            this.Text = "Zestawienie zabiegów hodowli lasu";
                            this.m_excelFilePrefix = "Hodowla";
                            break;
                        case CommunityReportMode.PRebReport:
                            this.Text = "Miąższość drzewostanów zaprojektowanych do użytkowania przedrębnego";
                            this.m_excelFilePrefix = "Przedrebne";
                            break;
                        // Like ListOfChangesInForestArea, this sheet is built only by
                        // GenerateReportFile and is not part of the all-reports workbook.
                        case CommunityReportMode.ZwiazZGospLes:
                            this.Text = "Grunty związane z gospodarką leśną";
                            this.m_excelFilePrefix = "ZwiazaneZGospLes";
                            break;
                        // A mode that has no case here, such as
                        // SummaryOfForestAreaOnNonForestLandArable, ends with the reset prefix
                        // RaportObEw and the window title left from before.
                        default:
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Selects the precinct that matches a forest address. Null or empty leaves the selection
        /// unchanged. Only the first four parts returned by GetParts are compared, and only against
        /// rows whose four codes are all present.
        /// </summary>
        public string CommunityAdress
        {
            set
            {
                if ((value != null) && (value.Length > 0))
                {
                    // Only indexes 0 to 3 of the returned array are read, so GetParts must return
                    // at least four parts for any non-empty address passed in.
                    string[] parts = TalvaVo.ForesTax.Windows.Controls.AdressForestBox.GetParts(value);
                    string county = parts[0];
                    string district = parts[1];
                    string municipality = parts[2];
                    string community = parts[3];
                    // The items come from communityDicView, so only rows that pass its
                    // community_cd filter are searched, and they are visited in the view's desc
                    // order, not table order.
                    for (int i = 0; i < this.communityComboBox.Items.Count; i++)
                    {
                        // With the combo bound to a DataView, each item is a DataRowView, and
                        // columns can be read by name as below.
                        DataRowView rowView = this.communityComboBox.Items[i] as DataRowView;
                        // A row missing any of the four codes is skipped, which also means the as
                        // string casts below never meet a DBNull value.
                        if (((rowView["county_cd"] != System.DBNull.Value) && (rowView["district_cd"] != System.DBNull.Value)) && ((rowView["municipality_cd"] != System.DBNull.Value) && (rowView["community_cd"] != System.DBNull.Value)))
                        {
                            string otherCounty = rowView["county_cd"] as string;
                            string otherDistrict = rowView["district_cd"] as string;
                            string otherMunicipality = rowView["municipality_cd"] as string;
                            string otherCommunity = rowView["community_cd"] as string;
                            // Plain ordinal string equality. The codes must match exactly, leading
                            // zeros included: 0004 does not match 4.
                            if (county == otherCounty && district == otherDistrict && municipality == otherMunicipality && community == otherCommunity)
                            {
                                // There is no break, so if several rows match, the last one stays
                                // selected.
                                this.communityComboBox.SelectedIndex = i;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lists each precinct that has at least one land-use piece joined to a subarea. DISTINCT
        /// removes the repeats this join produces. The precinct name is aliased to name to line up
        /// with the communityDicTable column.
        /// </summary>
        public const string c_selectFromCommunitySqlExpression = "SELECT DISTINCT FP.county_cd, FP.district_cd, FP.municipality_cd, FP.community_cd, FC.community_name AS name " +
            "FROM F_AROD_LAND_USE FALU, F_PARCEL FP, F_SUBAREA FS, F_COMMUNITY FC " +
            "WHERE FALU.parcel_int_num=FP.parcel_int_num AND FALU.arodes_int_num=FS.arodes_int_num " +
            "AND FP.county_cd=FC.county_cd " +
            "AND FP.district_cd=FC.district_cd " +
            "AND FP.municipality_cd=FC.municipality_cd " +
            "AND FP.community_cd=FC.community_cd " +
            "ORDER BY FP.county_cd, FP.district_cd, FP.municipality_cd, FP.community_cd";
        
        /// <summary>
        /// {0} sits inside single quotes. A value put there has to have its quotes doubled first,
        /// as EscapeSqlValue does.
        /// </summary>
        public const string c_selectFromCommunityWhereSqlExpression = "SELECT DISTINCT FP.county_cd, FP.district_cd, FP.municipality_cd, FP.community_cd, FC.community_name AS name\r\nFROM F_AROD_LAND_USE FALU, F_PARCEL FP, F_SUBAREA FS, F_COMMUNITY FC\r\nWHERE FALU.parcel_int_num=FP.parcel_int_num\r\nAND FALU.arodes_int_num=FS.arodes_int_num\r\nAND FP.county_cd=FC.county_cd\r\nAND FP.district_cd=FC.district_cd\r\nAND FP.municipality_cd=FC.municipality_cd\r\nAND FP.community_cd=FC.community_cd\r\nAND FP.community_cd = \'{0}\'";
        
        /// <summary>
        /// Damage-degree dictionary, loaded into DamageDegrDicTable for the tax description.
        /// </summary>
        public const string c_selectFromDamageDegrDicSqlExpression = "SELECT DAMAGE_DEGREE_CD, DAMAGE_DEGREE_NAME " +
            "FROM F_DAMAGE_DEGR_DIC " +
            "ORDER BY DAMAGE_DEGREE_CD";
        
        /// <summary>
        /// Same join, one row per municipality. It selects no community_cd, so these rows land in
        /// communityDicTable with that column null, which is how the view and RefreshParallelFilter
        /// tell them apart from precinct rows.
        /// </summary>
        public const string c_selectFromMunicipalitySqlExpression = "SELECT DISTINCT FP.county_cd, FP.district_cd, FP.municipality_cd, FM.municipality_name AS name " +
            "FROM F_AROD_LAND_USE FALU, F_PARCEL FP, F_SUBAREA FS, F_MUNICIPALITY FM " +
            "WHERE FALU.parcel_int_num=FP.parcel_int_num AND FALU.arodes_int_num=FS.arodes_int_num " +
            "AND FP.county_cd=FM.county_cd " +
            "AND FP.district_cd=FM.district_cd " +
            "AND FP.municipality_cd=FM.municipality_cd " +
            "ORDER BY FP.county_cd, FP.district_cd, FP.municipality_cd";
        
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Button generateReportButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.GroupBox filterGroupBox;
        /// <summary>
        /// Holds communityDicTable as its only table. Its pl-PL locale, set in InitializeComponent,
        /// governs the table's comparisons and sorting.
        /// </summary>
        private System.Data.DataSet areaVolumeDictDataSet;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private System.Data.DataColumn dataColumn5;
        private System.Data.DataColumn dataColumn6;
        /// <summary>
        /// The view the combo is bound to. The constructor filters it to precinct rows, and
        /// InitializeComponent sorts it by desc and makes it read-only.
        /// </summary>
        private System.Data.DataView communityDicView;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox communityComboBox;
        private System.Windows.Forms.SaveFileDialog reportExcelSaveDialog;
        private TalvaVo.Windows.Components.MessageBoxDialog msgBoxDlg;
        /// <summary>
        /// A second read-only view over the same table. InitializeComponent creates it with the
        /// filter 1=0, which matches no row.
        /// </summary>
        private System.Data.DataView communityInMunicipalityDataView;
        private System.Windows.Forms.FolderBrowserDialog municipalityFolderBrowserDialog;
        /// <summary>
        /// Holds precinct and municipality rows together. GenerateReport and RefreshParallelFilter
        /// read it by position: county 0, district 1, municipality 2, community 3, name 4, desc 5.
        /// Any column reordering must keep that layout.
        /// </summary>
        private System.Data.DataTable communityDicTable;
        /// <summary>
        /// Set once in the constructor. Every query this form runs, and every Generate...Sheet call
        /// made from it, goes through this manager's Connection.
        /// </summary>
        private TalvaVo.DBManager.IDBMBaseManager m_baseManager;
        private System.Windows.Forms.Panel dataSourcePanel;
        private System.Windows.Forms.RadioButton rbAllData;
        /// <summary>
        /// Checked by default, so a new dialog reports on the selected precinct rather than on all
        /// data.
        /// </summary>
        private System.Windows.Forms.RadioButton rbObrebEw;
        private System.Windows.Forms.Panel areaTypePanel;
        private System.Windows.Forms.RadioButton rbAreaTypeOther;
        private System.Windows.Forms.RadioButton rbAreaTypeForest;
        /// <summary>
        /// Checked by default. It is the only area option under which the afforestation box is
        /// enabled, through rbAreaTypeAll_CheckedChanged.
        /// </summary>
        private System.Windows.Forms.RadioButton rbAreaTypeAll;
        private System.Windows.Forms.CheckBox ckbForAfforestation;
        /// <summary>
        /// Top-docked panel that holds the stale-results warning. EnabledWarningMessage hides it
        /// and takes its height off the form.
        /// </summary>
        private System.Windows.Forms.Panel dateMessagePanel;
        private System.Windows.Forms.Panel plInfo;
        private System.Windows.Forms.Label lblInfo;
        /// <summary>
        /// Status text shown while a report is built. GenerateAllRaport writes the title of the
        /// sheet in progress into it, and GenerateReport resets it.
        /// </summary>
        private System.Windows.Forms.Label messageProgressLabel;
        /// <summary>
        /// Advanced only by GenerateAllRaport, one step per sheet after the first. For any other
        /// mode GenerateReport keeps it hidden.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// Starts at the enum's zero value. Because the ReportMode setter ignores an assignment of
        /// the current value, setting that value first leaves the title and prefix untouched.
        /// </summary>
        private CommunityReportMode m_reportMode;
        /// <summary>
        /// Same text the ReportMode setter resets to, so a form whose mode never changes, or
        /// changes to a mode without its own case, proposes RaportObEw_ file names.
        /// </summary>
        private string m_excelFilePrefix = "RaportObEw";
        
        /// <summary>
        /// Designer layout. Logic depends on a few settings here: the generate button starts
        /// disabled, and the combo's DisplayMember and ValueMember are both desc. communityDicView
        /// sorts by desc, and Esc closes through CancelButton. The panels are 92, 166 and 42 pixels
        /// high and together fill the 300-pixel client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCommunityReports));
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.generateReportButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.filterGroupBox = new System.Windows.Forms.GroupBox();
            this.areaTypePanel = new System.Windows.Forms.Panel();
            this.ckbForAfforestation = new System.Windows.Forms.CheckBox();
            this.rbAreaTypeOther = new System.Windows.Forms.RadioButton();
            this.rbAreaTypeForest = new System.Windows.Forms.RadioButton();
            this.rbAreaTypeAll = new System.Windows.Forms.RadioButton();
            this.dataSourcePanel = new System.Windows.Forms.Panel();
            this.rbObrebEw = new System.Windows.Forms.RadioButton();
            this.communityComboBox = new System.Windows.Forms.ComboBox();
            this.communityDicView = new System.Data.DataView();
            this.communityDicTable = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.rbAllData = new System.Windows.Forms.RadioButton();
            this.areaVolumeDictDataSet = new System.Data.DataSet();
            this.reportExcelSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
            this.communityInMunicipalityDataView = new System.Data.DataView();
            this.municipalityFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.dateMessagePanel = new System.Windows.Forms.Panel();
            this.plInfo = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.messageProgressLabel = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.buttonsPanel.SuspendLayout();
            this.filterGroupBox.SuspendLayout();
            this.areaTypePanel.SuspendLayout();
            this.dataSourcePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.communityDicView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.communityDicTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.areaVolumeDictDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.communityInMunicipalityDataView)).BeginInit();
            this.dateMessagePanel.SuspendLayout();
            this.plInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.progressBar1);
            this.buttonsPanel.Controls.Add(this.messageProgressLabel);
            this.buttonsPanel.Controls.Add(this.generateReportButton);
            this.buttonsPanel.Controls.Add(this.closeButton);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsPanel.Location = new System.Drawing.Point(0, 258);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(457, 42);
            this.buttonsPanel.TabIndex = 1;
            // 
            // generateReportButton
            // 
            this.generateReportButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.generateReportButton.Enabled = false;
            this.generateReportButton.Location = new System.Drawing.Point(265, 9);
            this.generateReportButton.Name = "generateReportButton";
            this.generateReportButton.Size = new System.Drawing.Size(96, 23);
            this.generateReportButton.TabIndex = 0;
            this.generateReportButton.Text = "Generuj raport";
            this.generateReportButton.Click += new System.EventHandler(this.generateReportButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(367, 8);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(80, 24);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Zamknij";
            // 
            // filterGroupBox
            // 
            this.filterGroupBox.Controls.Add(this.areaTypePanel);
            this.filterGroupBox.Controls.Add(this.dataSourcePanel);
            this.filterGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filterGroupBox.Location = new System.Drawing.Point(0, 92);
            this.filterGroupBox.Name = "filterGroupBox";
            this.filterGroupBox.Size = new System.Drawing.Size(457, 166);
            this.filterGroupBox.TabIndex = 0;
            this.filterGroupBox.TabStop = false;
            this.filterGroupBox.Text = "Filtr";
            // 
            // areaTypePanel
            // 
            this.areaTypePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.areaTypePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.areaTypePanel.Controls.Add(this.ckbForAfforestation);
            this.areaTypePanel.Controls.Add(this.rbAreaTypeOther);
            this.areaTypePanel.Controls.Add(this.rbAreaTypeForest);
            this.areaTypePanel.Controls.Add(this.rbAreaTypeAll);
            this.areaTypePanel.Location = new System.Drawing.Point(12, 92);
            this.areaTypePanel.Name = "areaTypePanel";
            this.areaTypePanel.Size = new System.Drawing.Size(433, 67);
            this.areaTypePanel.TabIndex = 6;
            // 
            // ckbForAfforestation
            // 
            this.ckbForAfforestation.AutoSize = true;
            this.ckbForAfforestation.Location = new System.Drawing.Point(6, 33);
            this.ckbForAfforestation.Name = "ckbForAfforestation";
            this.ckbForAfforestation.Size = new System.Drawing.Size(89, 17);
            this.ckbForAfforestation.TabIndex = 7;
            this.ckbForAfforestation.Text = "Do zalesienia";
            this.ckbForAfforestation.UseVisualStyleBackColor = true;
            // 
            // rbAreaTypeOther
            // 
            this.rbAreaTypeOther.Location = new System.Drawing.Point(294, -2);
            this.rbAreaTypeOther.Name = "rbAreaTypeOther";
            this.rbAreaTypeOther.Size = new System.Drawing.Size(137, 41);
            this.rbAreaTypeOther.TabIndex = 6;
            this.rbAreaTypeOther.Text = "Powierzchnie nieleśle (Użytek ew. inny niż Ls)";
            this.rbAreaTypeOther.UseVisualStyleBackColor = true;
            // 
            // rbAreaTypeForest
            // 
            this.rbAreaTypeForest.Location = new System.Drawing.Point(151, 1);
            this.rbAreaTypeForest.Name = "rbAreaTypeForest";
            this.rbAreaTypeForest.Size = new System.Drawing.Size(137, 38);
            this.rbAreaTypeForest.TabIndex = 5;
            this.rbAreaTypeForest.Text = "Powierzchnie leśne  (Użytek ew. Ls)";
            this.rbAreaTypeForest.UseVisualStyleBackColor = true;
            // 
            // rbAreaTypeAll
            // 
            this.rbAreaTypeAll.AutoSize = true;
            this.rbAreaTypeAll.Checked = true;
            this.rbAreaTypeAll.Location = new System.Drawing.Point(6, 10);
            this.rbAreaTypeAll.Name = "rbAreaTypeAll";
            this.rbAreaTypeAll.Size = new System.Drawing.Size(138, 17);
            this.rbAreaTypeAll.TabIndex = 4;
            this.rbAreaTypeAll.TabStop = true;
            this.rbAreaTypeAll.Text = "Wszystkie powierzchnie";
            this.rbAreaTypeAll.UseVisualStyleBackColor = true;
            this.rbAreaTypeAll.CheckedChanged += new System.EventHandler(this.rbAreaTypeAll_CheckedChanged);
            // 
            // dataSourcePanel
            // 
            this.dataSourcePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataSourcePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataSourcePanel.Controls.Add(this.rbObrebEw);
            this.dataSourcePanel.Controls.Add(this.communityComboBox);
            this.dataSourcePanel.Controls.Add(this.rbAllData);
            this.dataSourcePanel.Location = new System.Drawing.Point(12, 19);
            this.dataSourcePanel.Name = "dataSourcePanel";
            this.dataSourcePanel.Size = new System.Drawing.Size(433, 67);
            this.dataSourcePanel.TabIndex = 5;
            // 
            // rbObrebEw
            // 
            this.rbObrebEw.AutoSize = true;
            this.rbObrebEw.Checked = true;
            this.rbObrebEw.Location = new System.Drawing.Point(3, 7);
            this.rbObrebEw.Name = "rbObrebEw";
            this.rbObrebEw.Size = new System.Drawing.Size(115, 17);
            this.rbObrebEw.TabIndex = 3;
            this.rbObrebEw.TabStop = true;
            this.rbObrebEw.Text = "Obręb ewidencyjny";
            this.rbObrebEw.UseVisualStyleBackColor = true;
            // 
            // communityComboBox
            // 
            this.communityComboBox.DataSource = this.communityDicView;
            this.communityComboBox.DisplayMember = "desc";
            this.communityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.communityComboBox.Location = new System.Drawing.Point(148, 6);
            this.communityComboBox.Name = "communityComboBox";
            this.communityComboBox.Size = new System.Drawing.Size(272, 21);
            this.communityComboBox.TabIndex = 2;
            this.communityComboBox.ValueMember = "desc";
            this.communityComboBox.SelectionChangeCommitted += new System.EventHandler(this.communityComboBox_SelectionChangeCommitted);
            // 
            // communityDicView
            // 
            this.communityDicView.AllowDelete = false;
            this.communityDicView.AllowEdit = false;
            this.communityDicView.AllowNew = false;
            this.communityDicView.Sort = "desc";
            this.communityDicView.Table = this.communityDicTable;
            // 
            // communityDicTable
            // 
            this.communityDicTable.Columns.AddRange(new DataColumn[] {
                                                                         this.dataColumn1,
                                                                         this.dataColumn2,
                                                                         this.dataColumn3,
                                                                         this.dataColumn4,
                                                                         this.dataColumn5,
                                                                         this.dataColumn6});
            this.communityDicTable.TableName = "COMMUNITY_DIC";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "county_cd";
            this.dataColumn1.MaxLength = 2;
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "district_cd";
            this.dataColumn2.MaxLength = 2;
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "municipality_cd";
            this.dataColumn3.MaxLength = 3;
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "community_cd";
            this.dataColumn4.MaxLength = 4;
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "name";
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "desc";
            // 
            // rbAllData
            // 
            this.rbAllData.AutoSize = true;
            this.rbAllData.Location = new System.Drawing.Point(3, 36);
            this.rbAllData.Name = "rbAllData";
            this.rbAllData.Size = new System.Drawing.Size(100, 17);
            this.rbAllData.TabIndex = 4;
            this.rbAllData.Text = "Wszystkie dane";
            this.rbAllData.UseVisualStyleBackColor = true;
            this.rbAllData.CheckedChanged += new System.EventHandler(this.rbAllData_CheckedChanged);
            // 
            // areaVolumeDictDataSet
            // 
            this.areaVolumeDictDataSet.DataSetName = "AREA_VOLUME_DICT";
            this.areaVolumeDictDataSet.Locale = new System.Globalization.CultureInfo("pl-PL");
            this.areaVolumeDictDataSet.Tables.AddRange(new DataTable[] {
                                                                           this.communityDicTable});
            // 
            // reportExcelSaveDialog
            // 
            this.reportExcelSaveDialog.DefaultExt = "xls";
            this.reportExcelSaveDialog.Filter = "MS Excel (*.xls)|*.xls";
            // 
            // msgBoxDlg
            // 
            this.msgBoxDlg.OwnerForm = this;
            this.msgBoxDlg.Title = "";
            // 
            // communityInMunicipalityDataView
            // 
            this.communityInMunicipalityDataView.AllowDelete = false;
            this.communityInMunicipalityDataView.AllowEdit = false;
            this.communityInMunicipalityDataView.AllowNew = false;
            this.communityInMunicipalityDataView.RowFilter = "1=0";
            this.communityInMunicipalityDataView.Sort = "desc";
            this.communityInMunicipalityDataView.Table = this.communityDicTable;
            // 
            // municipalityFolderBrowserDialog
            // 
            this.municipalityFolderBrowserDialog.Description = "Folder docelowy dla dokumentów gminy:";
            this.municipalityFolderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // dateMessagePanel
            // 
            this.dateMessagePanel.Controls.Add(this.plInfo);
            this.dateMessagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.dateMessagePanel.Location = new System.Drawing.Point(0, 0);
            this.dateMessagePanel.Name = "dateMessagePanel";
            this.dateMessagePanel.Size = new System.Drawing.Size(457, 92);
            this.dateMessagePanel.TabIndex = 2;
            // 
            // plInfo
            // 
            this.plInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.plInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.plInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.plInfo.Controls.Add(this.lblInfo);
            this.plInfo.Location = new System.Drawing.Point(12, 3);
            this.plInfo.Name = "plInfo";
            this.plInfo.Size = new System.Drawing.Size(433, 83);
            this.plInfo.TabIndex = 1;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.Location = new System.Drawing.Point(4, 4);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(424, 67);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Uwaga! \r\n      Przed wygenerowaniem raportu należy ponownie wykonać obliczenia końcowe. Dane zostały zaktualizowane i obecnie wygenerowany raport może zawierać nieaktualne wyniki. " +
                "";
            // 
            // messageProgressLabel
            // 
            this.messageProgressLabel.AutoSize = true;
            this.messageProgressLabel.Location = new System.Drawing.Point(14, 8);
            this.messageProgressLabel.Name = "messageProgressLabel";
            this.messageProgressLabel.Size = new System.Drawing.Size(86, 13);
            this.messageProgressLabel.TabIndex = 3;
            this.messageProgressLabel.Text = "Proszę czekać...";
            this.messageProgressLabel.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 27);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(457, 15);
            this.progressBar1.TabIndex = 4;
            this.progressBar1.Visible = false;
            // 
            // FormCommunityReports
            // 
            this.AcceptButton = this.generateReportButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(457, 300);
            this.Controls.Add(this.filterGroupBox);
            this.Controls.Add(this.dateMessagePanel);
            this.Controls.Add(this.buttonsPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCommunityReports";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Raporty dla obrębu ewidencyjnego";
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.filterGroupBox.ResumeLayout(false);
            this.areaTypePanel.ResumeLayout(false);
            this.areaTypePanel.PerformLayout();
            this.dataSourcePanel.ResumeLayout(false);
            this.dataSourcePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.communityDicView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.communityDicTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.areaVolumeDictDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.communityInMunicipalityDataView)).EndInit();
            this.dateMessagePanel.ResumeLayout(false);
            this.plInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Null when the list is empty.
        /// </summary>
        public DataRowView SelectedCommunityRow
        {
            get
            {
                // The as cast yields null both when nothing is selected and when the item is not a
                // DataRowView. Callers such as GenerateReport check for null before indexing.
                return this.communityComboBox.SelectedItem as DataRowView;
            }
        }
        
        /// <summary>
        /// components is the container passed to msgBoxDlg's constructor in InitializeComponent, so
        /// disposing it takes that dialog component with it.
        /// </summary>
        protected override void  Dispose(bool disposing)
        {
            // Guards against a container that was never created, for example when disposal runs
            // after construction failed.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // Runs whether disposing is true or false, so the base form always gets to release its
            // own window resources.
            base.Dispose(disposing);
        }
        
        private void EnableGenerateButton()
        {
            // SelectedValue is the desc column. It is null with no item selected and DBNull for a
            // row whose desc was never filled; both cases disable the button.
            this.generateReportButton.Enabled = !(this.communityComboBox.SelectedValue==null || this.communityComboBox.SelectedValue==DBNull.Value);
        }
        
        /// <summary>
        /// SelectionChangeCommitted is raised for user changes only, not when SelectedIndex is set
        /// in code. That is why the constructor calls EnableGenerateButton itself after
        /// RefreshParallelFilter picks the first precinct.
        /// </summary>
        private void communityComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            this.EnableGenerateButton();
        }
        
        /// <summary>
        /// Reached by a click or, because the button is the form's AcceptButton, by Enter while it
        /// is enabled.
        /// </summary>
        private void generateReportButton_Click(object sender, System.EventArgs e)
        {
            this.GenerateReport();
        }
        
        private void checkBoxItem_CheckedChanged(object sender, System.EventArgs e)
        {
            this.EnableGenerateButton();
        }
        
        private void EnabledWarningMessage()
        {
            // Only the first F_GLOBAL row is consulted.
            string sqlGlobalDate = "SELECT OBLICZENIA_DATA, AKTUALIZACJA_DANYCH_DATA FROM F_GLOBAL";
            // The table is filled in one round trip and then read through a DataTableReader, so
            // Null2DateTime can take column values by name from an IDataReader.
            DataTable globalDateDT = new DataTable();
            // ReportUtils.Null2DateTime reads from an IDataReader, hence the DataTableReader over
            // the filled table.
            this.m_baseManager.Connection.Fill(sqlGlobalDate, globalDateDT);
            using (IDataReader reader = new DataTableReader(globalDateDT))
            {
                bool isDatesEnable = false;
                if (reader.Read())
                {
                    DateTime obliczenia_date = ReportUtils.Null2DateTime(reader, "OBLICZENIA_DATA");
                    DateTime aktulizacja_date = ReportUtils.Null2DateTime(reader, "AKTUALIZACJA_DANYCH_DATA");
                    // An unset date comes back as DateTime.MinValue. The warning is hidden only
                    // when at least one date is set and the calculation date is strictly later
                    // than the update date. So a calculation date with no update date hides it.
                    // Both dates unset, equal dates, a later update or no F_GLOBAL row all keep it
                    // visible.
                    isDatesEnable = obliczenia_date != DateTime.MinValue || aktulizacja_date != DateTime.MinValue;
                    isDatesEnable = isDatesEnable ? obliczenia_date > aktulizacja_date : false;
                }
                if (isDatesEnable)
                {
                    int heightControl = this.dateMessagePanel.Height;
                    // With the Top-docked panel hidden, the filter group, docked Fill, moves up
                    // into the freed space before the form height is reduced.
                    this.dateMessagePanel.Visible = false;
                    // Shrinks the form by the panel height so the Fill-docked filter group keeps
                    // its size instead of growing into the freed space. With the designer sizes,
                    // the client height drops from 300 to 208.
                    this.Height = this.Height - heightControl;
                }
            }
        }
        
        private void RefreshForm()
        {
            // Repaints the whole form and its children at once. This way the area the closed save
            // dialog covered is redrawn before the long, blocking generation starts.
            this.Invalidate(true);
            // Invalidate only queues repainting. Refresh forces it to happen now, before the
            // caller blocks the UI thread with report generation.
            this.Refresh();
        }
        
        /// <summary>
        /// Builds every report into one workbook and one file, on the UI thread. GenerateReport
        /// disables the form first, so the DoEvents calls below repaint the progress without
        /// accepting input on this form.
        /// </summary>
        public void GenerateAllRaport(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            string excelFileName = string.Empty;
            string excelFilePath = string.Empty;
            // Filled by the switch below and only proposed to the user, who may pick any name and
            // folder in the save dialog.
            string defaultFileName = "";
            // Default file name: Pelne for all data, Wybrane for code 9999, otherwise
            // municipality-precinct-name. For example, 011, 0004 and Lipki give 011-0004-Lipki.
            switch (communityCd)
            {
                case "0000":
                    {
                        // string.Format with no format items returns the text unchanged. Only the
                        // default case actually substitutes values.
                        defaultFileName = string.Format("Pelne", new object[0]);
                    }
                    break;
                case "9999":
                    {
                        defaultFileName = string.Format("Wybrane", new object[0]);
                    }
                    break;
                default:
                    {
                        defaultFileName = string.Format("{0}-{1}-{2}", municipalityCd, communityCd, communityName);
                    }
                    break;
            }
            // Only the name is proposed. When the user types a name without an extension, the
            // dialog adds the DefaultExt set in the constructor.
            this.reportExcelSaveDialog.FileName = defaultFileName;
            // ShowDialog(this) makes the save dialog modal over this form. Any result other than
            // OK, such as Cancel, leaves excelFileName empty.
            if (this.reportExcelSaveDialog.ShowDialog(this) == DialogResult.OK)
            {
                excelFileName = this.reportExcelSaveDialog.FileName;
                RefreshForm();
            }
            // Empty when the save dialog was cancelled; then nothing is generated.
            if (!string.IsNullOrEmpty(excelFileName))
            {
                // The whole workbook stays in memory until book.Save near the end. Nothing reaches
                // the disk while sheets are built or when a sheet fails.
                C1XLBook book = new C1XLBook();
                // A new C1XLBook already holds one sheet, and the tax description fills it. Every
                // later step appends a sheet and writes into the last one, so the sheet order in
                // the workbook follows the order of these blocks.
                XLSheet taxDescSheet = book.Sheets[book.Sheets.Count - 1];
                // Each block below replaces this text before its DoEvents, so the label names the
                // sheet whose queries are running.
                this.messageProgressLabel.Text = "Opis taksacyjny";
                // Fifteen steps follow this first sheet and each adds 1 to Value, so Value ends
                // exactly at 15. ProgressBar throws when Value goes past Maximum, so adding a
                // sheet step needs this number raised. Value itself is reset to 0 by
                // GenerateReport, not here.
                this.progressBar1.Maximum = 15;
                this.progressBar1.Minimum = 0;
                // Without DoEvents the label and bar would not repaint, because every query and
                // sheet build below runs on the UI thread.
                System.Windows.Forms.Application.DoEvents();
                // The tax description writes to the default sheet, so this step has no Sheets.Add
                // and no progress increment before it.
                excelFilePath = GenerateTaxDescriptionReportSheet(taxDescSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                // The chain treats an empty return as success and any text as an error message.
                // Once a message comes back, every later step is skipped, the message is shown
                // below and nothing is saved.
                if (excelFilePath.Length == 0)
                {
                    XLSheet sumAreaVolumeSheetByHabType;
                    this.messageProgressLabel.Text = "Zestawienie powierzchniowo-miąższościowe w typach siedliskowych lasu";
                    // Value rises before the work, so the bar counts steps started, not finished.
                    // After the last block it reads 15 of 15.
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    // Sheets.Add appends at the end, which is why the next line takes the last
                    // sheet rather than a fixed index.
                    book.Sheets.Add();
                    sumAreaVolumeSheetByHabType = book.Sheets[book.Sheets.Count - 1];
                    // Both area-volume sheets use the same helper and the same two tables. They
                    // differ only in the grouping flag passed here and in the next block.
                    excelFilePath = GenerateAreaVolumeReportSheet(sumAreaVolumeSheetByHabType, countyCd, districtCd, municipalityCd, communityCd, communityName, true, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet sumAreaVolumeSheetByForestFunc;
                    this.messageProgressLabel.Text = "Zestawienie powierzchniowo-miąższościowe wg funkcji lasu";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    sumAreaVolumeSheetByForestFunc = book.Sheets[book.Sheets.Count - 1];
                    excelFilePath = GenerateAreaVolumeReportSheet(sumAreaVolumeSheetByForestFunc, countyCd, districtCd, municipalityCd, communityCd, communityName, false, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet forestLandRegisterSheet;
                    this.messageProgressLabel.Text = "Rejestr działek leśnych i gruntów do zalesienia wg właścicieli";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    forestLandRegisterSheet = book.Sheets[book.Sheets.Count - 1];
                    // false builds the register by owner. The next block passes true to the same
                    // helper and builds the owners' task extract from identically filtered data.
                    excelFilePath = GenerateForestLandRegisterReportSheet(forestLandRegisterSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, false, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet extractFromForestLandRegisterReport;
                    this.messageProgressLabel.Text = "Zadania w zakresie gospodarki leśnej dla właścicieli";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    extractFromForestLandRegisterReport = book.Sheets[book.Sheets.Count - 1];
                    // The helper loads the subarea, storey-species and area tables again for this
                    // sheet, because each call works on a fresh data set.
                    excelFilePath = GenerateForestLandRegisterReportSheet(extractFromForestLandRegisterReport, countyCd, districtCd, municipalityCd, communityCd, communityName, true, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet economicTasksDesignedToPerformReport;
                    this.messageProgressLabel.Text = "Zestawienie zadań gospodarczych projektowanych do wykonania";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    economicTasksDesignedToPerformReport = book.Sheets[book.Sheets.Count - 1];
                    // This sheet loads the same three tables as the forest land register, through
                    // the same SQL builders and filters.
                    excelFilePath = GenerateEconomicTasksDesignedToPerformReportSheet(economicTasksDesignedToPerformReport, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet wykazDzialekReportSheet;
                    this.messageProgressLabel.Text = "Wykaz działek";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    wykazDzialekReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // The parcel list helper, like the other list sheets after it, passes a new,
                    // unfilled CommunityReportDataSet and the manager to its report class.
                    excelFilePath = GenerateParcelListReportSheet(wykazDzialekReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet wykazWlascicieliReportSheet;
                    this.messageProgressLabel.Text = "Wykaz właścicieli";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    wykazWlascicieliReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // The owners list gets the same inputs as the parcel list: an empty data set,
                    // the location codes and the three area flags.
                    excelFilePath = GenerateOwnersListReportSheet(wykazWlascicieliReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet wykazSkrotowISymboliReportSheet;
                    this.messageProgressLabel.Text = "Wykaz skrótów i symboli";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    wykazSkrotowISymboliReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // The list of symbols still receives the location codes and area flags, like
                    // every other sheet in the chain.
                    excelFilePath = GenerateListOfSymbolsReportSheet(wykazSkrotowISymboliReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet wykazPowLesNiezalesReportSheet;
                    this.messageProgressLabel.Text = "Wykaz powierzchni leśnych niezalesionych";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    wykazPowLesNiezalesReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // Same pattern as the other list sheets: a fresh empty data set, the manager
                    // and the unchanged filter values.
                    excelFilePath = GenerateListOfForestAreaWithoutForestsReportSheet(wykazPowLesNiezalesReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet wykazGruntowDoZalesieniaReportSheet;
                    this.messageProgressLabel.Text = "Wykaz gruntów do zalesienia";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    wykazGruntowDoZalesieniaReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // Built whatever the afforestation box shows. The box state reaches the report
                    // only as the forAfforestation flag.
                    excelFilePath = GenerateListOfLandForAfforestationReportSheet(wykazGruntowDoZalesieniaReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet sumOfForestAreaOnNonForestLandArableReportSheet;
                    this.messageProgressLabel.Text = "Zestawienie powierzchni lasu na nieleśnych użytkach";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    sumOfForestAreaOnNonForestLandArableReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // This sheet is part of the chain even though ReportMode has no title case for
                    // its own mode.
                    excelFilePath = GenerateSummaryOfForestAreaOnNonForestLandArableReportSheet(sumOfForestAreaOnNonForestLandArableReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet hodReportSheet;
                    this.messageProgressLabel.Text = "Zestawienie zabiegów hodowli lasu";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    hodReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // The forest-management sheet takes no data set, only the manager, the
                    // location codes and the flags.
                    excelFilePath = GenerateHODReportSheet(hodReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet prebReportSheet;
                    this.messageProgressLabel.Text = "Miąższość drzewostanów zaprojektowanych do użytkowania przedrębnego";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    prebReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // The pre-felling sheet is built the same way as the forest-management sheet,
                    // with no data set.
                    excelFilePath = GeneratePRebReportSheet(prebReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet enviroProtectReportSheet;
                    this.messageProgressLabel.Text = "Zestawienie walorów przyrodniczych";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    enviroProtectReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // The nature-values sheet gets a fresh empty data set, unlike the sheets just
                    // before and after it.
                    excelFilePath = GenerateEnviroProtectReportSheet(enviroProtectReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                if (excelFilePath.Length == 0)
                {
                    XLSheet etatReportSheet;
                    this.messageProgressLabel.Text = "Etaty";
                    this.progressBar1.Value = this.progressBar1.Value + 1;
                    System.Windows.Forms.Application.DoEvents();
                    book.Sheets.Add();
                    etatReportSheet = book.Sheets[book.Sheets.Count - 1];
                    // Last step of the chain. If it succeeds, excelFilePath is still empty and the
                    // save below goes ahead.
                    excelFilePath = GenerateEtatReportSheet(etatReportSheet, countyCd, districtCd, municipalityCd, communityCd, communityName, this.m_baseManager, forestArea, otherArea, forAfforestation);
                }
                // Cleared whether or not a sheet failed, so no sheet title is left on screen
                // during the message or the save.
                this.messageProgressLabel.Text = "";
                // Hidden here so the bar is gone before any message box. GenerateReport hides it
                // again after this method returns.
                this.progressBar1.Visible = false;
                System.Windows.Forms.Application.DoEvents();
                // A sheet failed. Its message is shown, and the partly built book is dropped
                // unsaved.
                if (excelFilePath.Length > 0)
                {
                    // At this point excelFilePath holds the failing sheet's message, not a path.
                    // It is shown as a warning, and the return skips the save.
                    this.msgBoxDlg.ShowWarning(excelFilePath);
                    return;
                }
                try
                {
                    // Reached only when every sheet succeeded.
                    book.Save(excelFileName);
                    // Asked only after book.Save has returned without throwing, so the file exists
                    // on disk when it is opened.
                    if (this.msgBoxDlg.ShowYesNoQuestion("Czy chcesz otworzyć wygenerowany raport w domyślnym programie?") == DialogResult.Yes)
                    {
                        try
                        {
                            // Process.Start with a document path opens it with the program
                            // registered for its extension, so no spreadsheet application is named
                            // here.
                            Process.Start(excelFileName);
                        }
                        catch (System.ComponentModel.Win32Exception wex)
                        {
                            // For code 1155 the user is told that no program is associated with
                            // the file. Any other Win32 failure is rethrown to the catch below,
                            // which logs it.
                            if (wex.NativeErrorCode == 1155)
                            {
                                MessageBox.Show("Plik nie może zostać otworzony. Brak skojarzonego programu do otwierania pliku!", "Błąd podglądu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            else
                            {
                                // A bare throw keeps the original stack trace, which the outer
                                // catch then passes to the logger.
                                throw;
                            }
                        }
                    }
                    
                }
                catch (Exception exception)
                {
                    // This catch covers both a failed save and a rethrown start failure.
                    TalvaVo.Logging.Logger.Error("GenerateAllReports(...)", exception);
                    this.msgBoxDlg.ShowWarning("Nie udało się zapisać pliku raportu! Proszę sprawdzić czy plik nie jest otwarty.");
                }
            }
        }
        
        private static string municipalityDirPath = string.Empty;
        
        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so the value stays inside its quoted SQL literal, e.g. O'Hara
            // becomes O''Hara. A null passes through, and string.Format writes it as nothing
            // between the quotes.
            return value == null ? null : value.Replace("'", "''");
        }
        
        /// <summary>
        /// Tax description sheet. Fills four tables with the same location, afforestation and
        /// land-use filters, plus the damage-degree dictionary, then hands them to
        /// TaxDescriptionReport.
        /// </summary>
        public static string GenerateTaxDescriptionReportSheet(XLSheet xlSheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // A new data set for every call, so tables filled for one sheet never carry over into
            // another.
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            // All four builders receive identical location codes and flags, so every table is
            // restricted by the same location and afforestation choices.
            string sqlExpression = getSelectTaxDescSubareaSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescSubareaTable);
            sqlExpression = getSelectTaxDescArodStoreySpeciesSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescArodStoreySpeciesTable);
            sqlExpression = getSelectTaxDescALUAreaSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescAluAreaTable);
            sqlExpression = getSelectTaxDescTempArodesSet(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TempArodessSetTable);
            // The damage-degree dictionary is loaded whole, with no location or area filter.
            manager.Connection.Fill(c_selectFromDamageDegrDicSqlExpression, areaVolumeDataSet.DamageDegrDicTable);
            // The report receives the manager as well as the filled tables, so it can run further
            // database access of its own.
            TaxDescriptionReport report = new TaxDescriptionReport(manager);
            // Its string result is passed back unchanged. Callers treat an empty string as success
            // and any other text as a message to show.
            return report.GenerateExcel(
                xlSheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName
            );
        }
        
        /// <summary>
        /// Protected-area data from TEMP_ARODES_SET for the arods in scope. The GROUP BY over all
        /// three selected columns yields one row per arod and protected area, even when an arod
        /// spans several parcels or land-use pieces.
        /// </summary>
        private static string getSelectTaxDescTempArodesSet(string countyCd, string districtCd, string municipalityCd, string communityCd, bool forestArea, bool otherArea, bool forAfforest)
        {
            // WHERE 1=1 lets every optional condition below start with AND.
            string sqlSelect = "SELECT TAS.arodes_int_num , TAS.protec_area_cd , TAS.land_protect_name  FROM ((((F_PARCEL FP " +
                " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.parcel_int_num = FPLU.parcel_int_num)" +
                " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.parcel_int_num = FALU.parcel_int_num AND FPLU.shape_nr = FALU.shape_nr)" +
                " INNER JOIN F_ARODES FA ON FA.arodes_int_num = FALU.arodes_int_num)" +
                " INNER JOIN TEMP_ARODES_SET TAS ON FA.arodes_int_num = TAS.arodes_int_num) WHERE 1=1 ";
            // 9999 limits the report to arods flagged TEMP_RAPORT = 1. Both 9999 and 0000 skip the
            // location filter further down.
            if (communityCd == "9999")
            {
                sqlSelect += " AND FA.TEMP_RAPORT = 1 ";
            }
            // Afforestation is a flag on the parcel land-use piece (FPLU), not on the arod. An
            // arod matches when at least one of its pieces is flagged.
            if (forAfforest)
            {
                sqlSelect += " AND FPLU.AFFORESTATION = TRUE ";
            }
            // Forest only keeps land use LS; other only keeps everything else. UCASE makes the
            // match ignore case. With both flags set, or both clear, no land-use condition is
            // added.
            if (forestArea && (!otherArea))
            {
                // This condition and the one below exclude each other. For example, forestArea
                // true and otherArea false adds only the = 'LS' test.
                sqlSelect += " AND UCASE(FPLU.AREA_USE_CD) = 'LS' ";
            }
            if (otherArea && (!forestArea))
            {
                sqlSelect += " AND UCASE(FPLU.AREA_USE_CD) <> 'LS' ";
            }
            // All four codes must match, each escaped and single-quoted. A precinct code alone is
            // not enough, because the same code can recur under other municipalities.
            if ((communityCd != "9999") && (communityCd != "0000"))
            {
                sqlSelect = sqlSelect + string.Format(" AND FP.county_cd='{0}' AND FP.district_cd='{1}' "
                     + " AND FP.municipality_cd='{2}' "
                     + " AND FP.community_cd='{3}' ", new object[]
                                           {
                                               EscapeSqlValue(countyCd),
                                               EscapeSqlValue(districtCd),
                                               EscapeSqlValue(municipalityCd),
                                               EscapeSqlValue(communityCd)
                                           });
            }
            // GROUP BY comes after every WHERE condition and before ORDER BY, so the filters above
            // must all be appended before this point.
            sqlSelect += " GROUP BY TAS.arodes_int_num , TAS.protec_area_cd , TAS.land_protect_name ";
            sqlSelect += " ORDER BY TAS.arodes_int_num " ;
            // Example: with code 0000, forestArea true, otherArea false and forAfforest false, the
            // statement is the join, WHERE 1=1 AND UCASE(FPLU.AREA_USE_CD) = 'LS', then the GROUP
            // BY and the ORDER BY by arod.
            return sqlSelect;
        }
        
        /// <summary>
        /// extractFromLandRegister false builds the parcel register by owner, and true builds the
        /// owners' task extract. Both read the same three tables.
        /// </summary>
        public static string GenerateForestLandRegisterReportSheet(XLSheet xlSheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool extractFromLandRegister, TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // Unlike the tax description, this helper loads neither the protected-area table nor
            // the damage-degree dictionary.
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            string sqlExpression = getSelectTaxDescSubareaSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescSubareaTable);
            sqlExpression = getSelectTaxDescArodStoreySpeciesSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescArodStoreySpeciesTable);
            sqlExpression = getSelectTaxDescALUAreaSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescAluAreaTable);
            // One report class serves both the register and the extract; the
            // extractFromLandRegister argument picks between them.
            ForestLandRegisterReport report = new ForestLandRegisterReport(manager);
            return report.GenerateExcel(
                xlSheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation, extractFromLandRegister, false, false);
        }
        
        /// <summary>
        /// Storey and species rows for every arod in scope. DISTINCT collapses the copies produced
        /// when an arod lies on several parcels or land-use pieces. All ORDER BY columns are in the
        /// select list, as DISTINCT requires.
        /// </summary>
        private static string getSelectTaxDescArodStoreySpeciesSql(string countyCd, string districtCd, string municipalityCd, string communityCd, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // True only when both area kinds are wanted; then no land-use condition is added.
            bool otherParameter = forestArea && otherArea;
            string sqlSelect = string.Empty;
            // The afforestation test is appended inline, so when it is used it is the first
            // condition after WHERE 1=1, before the land-use and location tests.
            string taxDescSqlExpression = "SELECT DISTINCT FAS.storey_rank_order, FAS.storey_cd, FAS.standdensity_index, FAS.density_cd, FSS.species_rank_order, \r\n" +
                "FSS.species_cd, FSS.part_cd, FSS.species_age, FSS.bhd, FSS.height, FSS.site_class_cd, FSS.volume, FAS.arodes_int_num, FTS.VOLUME_NET_GRP, FAS.mixture_cd,FSS.increment_current \r\n" +
                "FROM ( ( ( ( ( (F_PARCEL FP\r\n" +
                "INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) \r\n" +
                "INNER JOIN F_AROD_LAND_USE FALU ON (FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM) AND (FPLU.SHAPE_NR=FALU.SHAPE_NR))\r\n" +
                "INNER JOIN F_ARODES FAROD ON FAROD.arodes_int_num=FALU.arodes_int_num )\r\n" +
                "INNER JOIN F_AROD_STOREY FAS ON FAS.arodes_int_num=FALU.arodes_int_num )\r\n" +
                "INNER JOIN F_STOREY_SPECIES FSS ON (FAS.arodes_int_num=FSS.arodes_int_num AND FAS.storey_cd=FSS.storey_cd))\r\n" +
                "INNER JOIN F_TREE_SPECIES FTS ON FTS.species_cd = FSS.species_cd)\r\n" +
                "WHERE 1=1" + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "");
            string orderSql = " ORDER BY FAS.arodes_int_num, FAS.storey_rank_order, FSS.species_rank_order";
            if (!otherParameter) // [...] obsłużony zostanie przypadek brany pod uwagę obie powierzchnie (nie ma zastosowania warunek dotyczący rodzaju użytku ewidencyjnego).
            {
                // forestArea alone picks the operator, so with both flags false this becomes <>
                // 'LS', the same as other only.
                taxDescSqlExpression += string.Format(" AND UCASE(FPLU.AREA_USE_CD){0}'LS'", (forestArea ? "=" : "<>"));
            }
            // The three cases differ only in what goes between the base statement and orderSql.
            // 0000 adds nothing.
            switch (communityCd)
            {
                case "0000":
                    {
                        // No location filter, so with all data the statement covers every arod
                        // that passes the land-use and afforestation tests.
                        sqlSelect = taxDescSqlExpression + orderSql;
                    }
                    break;
                case "9999":
                    {
                        // TEMP_RAPORT is checked on the arod table, which is joined as FAROD here.
                        sqlSelect = taxDescSqlExpression + " AND FAROD.TEMP_RAPORT=1" + orderSql;
                    }
                    break;
                default:
                    {
                        // Example: codes 12, 34, 567 and 8901 end the statement with AND
                        // FP.county_cd='12' AND FP.district_cd='34' AND FP.municipality_cd='567'
                        // AND FP.community_cd='8901' followed by the ORDER BY.
                        sqlSelect = taxDescSqlExpression 
                            + " AND FP.county_cd='{0}' AND FP.district_cd='{1}'" 
                            + " AND FP.municipality_cd='{2}' AND FP.community_cd='{3}'" 
                            + orderSql;
                        // string.Format runs over the whole statement here, not just the filter
                        // fragment. Any literal brace added to the base SQL above must be written
                        // doubled, or Format will throw.
                        sqlSelect = string.Format(sqlSelect, new object[] { EscapeSqlValue(countyCd), EscapeSqlValue(districtCd), EscapeSqlValue(municipalityCd), EscapeSqlValue(communityCd) });
                    }
                    break;
            }
            // Returns a complete statement for every communityCd value; unknown codes take the
            // default branch and filter by location.
            return sqlSelect;
        }
        
        /// <summary>
        /// One row per arod land-use piece, with its area and parcel. There is no DISTINCT and no
        /// ordering, and pieces with a null area are left out. The same arod appears once for each
        /// of its pieces.
        /// </summary>
        private static string getSelectTaxDescALUAreaSql(string countyCd, string districtCd, string municipalityCd, string communityCd, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // Same both-flags test as the storey-species query. Only when both are true is the
            // land-use condition left out.
            bool otherParameter = forestArea && otherArea;
            string sqlSelect = string.Empty;
            // The afforestation test is appended to the IS NOT NULL condition, so this builder
            // needs no WHERE 1=1.
            string sqlExpression = "SELECT FALU.arod_land_use_area, FALU.arodes_int_num, FP.parcel_int_num \r\n" +
                "FROM (((F_PARCEL FP\r\n" +
                "INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) \r\n" +
                "INNER JOIN F_AROD_LAND_USE FALU ON (FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM) AND (FPLU.SHAPE_NR=FALU.SHAPE_NR))\r\n" +
                "INNER JOIN F_ARODES FAROD ON FAROD.arodes_int_num=FALU.arodes_int_num)\r\n" +
                "WHERE FALU.arod_land_use_area IS NOT NULL" + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "");
            if (!otherParameter) // [...] obsłużony zostanie przypadek brany pod uwagę obie powierzchnie (nie ma zastosowania warunek dotyczący rodzaju użytku ewidencyjnego).
            {
                // Same land-use rule as the storey-species query, including <> 'LS' when both
                // flags are false.
                sqlExpression += string.Format(" AND UCASE(FPLU.AREA_USE_CD){0}'LS'", (forestArea ? "=" : "<>"));
            }
            // Same three-way switch as the storey-species query: 0000 for all data, 9999 for arods
            // flagged for reporting, anything else for one precinct.
            switch (communityCd)
            {
                case "0000":
                    {
                        // All data: no location and no TEMP_RAPORT condition are added.
                        sqlSelect = sqlExpression;
                    }
                    break;
                case "9999":
                    {
                        sqlSelect = sqlExpression + " AND FAROD.TEMP_RAPORT=1";
                    }
                    break;
                default:
                    {
                        sqlSelect = sqlExpression + " AND FP.county_cd='{0}' AND FP.district_cd='{1}' " +
                            "AND FP.municipality_cd='{2}' AND FP.community_cd='{3}'";
                        // As in the storey-species query, Format covers the whole statement, so
                        // braces in the base SQL must be doubled.
                        sqlSelect = string.Format(sqlSelect,
                            new object[]
                                                                                                        {
                                                                                                            EscapeSqlValue(countyCd),
                                                                                                            EscapeSqlValue(districtCd),
                                                                                                            EscapeSqlValue(municipalityCd),
                                                                                                            EscapeSqlValue(communityCd)
                                                                                                        });
                    }
                    break;
            }
            // Unlike the other builders, this statement has no ORDER BY, so the row order is left
            // to the database.
            return sqlSelect;
        }
        
        /// <summary>
        /// Subarea description rows, with the same TEMP_RAPORT, afforestation, land-use and
        /// location filters as the other builders. DISTINCT collapses the repeats from the parcel
        /// joins.
        /// </summary>
        private static string getSelectTaxDescSubareaSql(
            string countyCd, string districtCd, string municipalityCd,
            string communityCd, bool forestArea, bool otherArea, bool forAfforest)
        {
            // MID takes 12 characters of adress_forest, starting at the 14th, as compart_adress.
            string selectSqlExpression = "SELECT DISTINCT FA.order_key, FALU.arodes_int_num, " +
                                        "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, FS.site_type_cd, " +
                                         "FS.veg_cover_cd, FS.relief_cd, FS.position_cd, FS.rotation_age, " +
                                         "FS.soil_subtype_cd, FA.adress_forest, FS.sub_area, FS.cause_cd, FS.damage_degree_cd, " +
                                         "FS.subarea_info, FS.dead_wood, FS.stand_struct_cd, FS.forest_func_cd " +
                                         " FROM ((((F_PARCEL FP " +
                                         " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.parcel_int_num = FPLU.parcel_int_num)" +
                                         " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.parcel_int_num = FALU.parcel_int_num AND FPLU.shape_nr = FALU.shape_nr)" +
                                         " INNER JOIN F_ARODES FA ON FA.arodes_int_num = FALU.arodes_int_num)" +
                                         " INNER JOIN F_SUBAREA FS ON FA.arodes_int_num = FS.arodes_int_num) WHERE 1=1 ";
            // 9999 adds only the TEMP_RAPORT test. The location block further down skips both 9999
            // and 0000.
            if (communityCd=="9999")
            {
                selectSqlExpression += " AND FA.TEMP_RAPORT = 1 ";
            }
            // Applied to the parcel land-use piece, as in the other builders, so an arod with one
            // flagged piece qualifies.
            if (forAfforest)
            {
                selectSqlExpression += " AND FPLU.AFFORESTATION = TRUE  " ;
            }
            // Both flags set, or both clear, add no land-use condition here.
            if (forestArea && (!otherArea))
            {
                selectSqlExpression += " AND UCASE(FPLU.AREA_USE_CD) = 'LS' ";
            }
            if (otherArea && (!forestArea))
            {
                selectSqlExpression += " AND UCASE(FPLU.AREA_USE_CD) <> 'LS' ";
            }
            // Same four escaped, quoted codes as in the protected-area query, appended before the
            // ORDER BY.
            if ((communityCd != "9999") && (communityCd!="0000"))
            {
                selectSqlExpression = selectSqlExpression + string.Format(" AND FP.county_cd='{0}' AND FP.district_cd='{1}' " 
                    + " AND FP.municipality_cd='{2}' "
                    + " AND FP.community_cd='{3}' ", new object[]
                                          {
                                              EscapeSqlValue(countyCd),
                                              EscapeSqlValue(districtCd),
                                              EscapeSqlValue(municipalityCd),
                                              EscapeSqlValue(communityCd)
                                          });
            }
            // order_key is in the DISTINCT select list, which is what allows ordering by it.
            selectSqlExpression += " ORDER BY FA.order_key" ;
            // Example: code 9999 with both area flags true and no afforestation gives the join,
            // WHERE 1=1 AND FA.TEMP_RAPORT = 1, then ORDER BY FA.order_key.
            return selectSqlExpression;
        }
        
        /// <summary>
        /// Area and volume summary built only from the storey-species and area rows.
        /// groupForestFuncSelected true picks the forest-function grouping; false picks the
        /// habitat-type grouping.
        /// </summary>
        public static string GenerateAreaVolumeReportSheet(XLSheet sheet, string countyCd, string districtCd, string municipalityCd, string communityCd,
            string communityName, bool groupForestFuncSelected, TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // Only two tables are filled here; the subarea table in this data set stays empty.
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            string sqlExpression = getSelectTaxDescArodStoreySpeciesSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescArodStoreySpeciesTable);
            sqlExpression = getSelectTaxDescALUAreaSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescAluAreaTable);
            // Both branches pass the same arguments; only the report class, chosen by
            // groupForestFuncSelected, differs.
            if (groupForestFuncSelected)
            {
                AreaVolumeByForestFunctionReport report = new AreaVolumeByForestFunctionReport(manager);
                return report.GenerateExcel(
                    sheet,
                    areaVolumeDataSet,
                    countyCd, districtCd, municipalityCd, communityCd,
                    communityName, forestArea, otherArea, forAfforestation);
            }
            else
            {
                AreaVolumeByTypeOfHabitatReport report = new AreaVolumeByTypeOfHabitatReport(manager);
                return report.GenerateExcel(
                    sheet,
                    areaVolumeDataSet,
                    countyCd, districtCd, municipalityCd, communityCd,
                    communityName, forestArea, otherArea, forAfforestation);
            }
        }
        
        /// <summary>
        /// Builds one report into a single-sheet workbook. An empty destFileName asks for a file
        /// through form's save dialog, proposing prefix plus suffix, e.g. Etaty_011-0004-Lipki.
        /// form is also used when a sheet returns a message; only the open-report question checks
        /// it for null.
        /// </summary>
        public static void GenerateReportFile(CommunityReportMode communityReportMode,
            string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
            string excelFilePrefix, TalvaVo.DBManager.IDBMBaseManager manager,
            string destFileName,
            bool forestArea,
            bool otherArea,
            bool forAfforestation,
            FormCommunityReports form)
        {
            // A non-empty destFileName is used as given, with no dialog.
            string excelFilePath = destFileName;
            // A null or empty destFileName leads to the save dialog; the proposed name is built
            // from the prefix and the location.
            if (string.IsNullOrEmpty(excelFilePath))
            {
                // Same suffix rule as GenerateAllRaport, with the prefix and an underscore in
                // front. For example, HODReport with 011, 0004 and Lipki proposes
                // Hodowla_011-0004-Lipki.
                switch (communityCd)
                {
                    case "0000":
                        {
                            destFileName = string.Format("{0}_Pelne", excelFilePrefix);
                        }
                        break;
                    case "9999":
                        {
                            destFileName = string.Format("{0}_Wybrane", excelFilePrefix);
                        }
                        break;
                    default:
                        {
                            destFileName = string.Format("{0}_{1}-{2}-{3}", excelFilePrefix, municipalityCd, communityCd, communityName);
                        }
                        break;
                }
                // The dialog is reached through form, so this path needs a form instance. It uses
                // the extension and filter the constructor configured.
                form.reportExcelSaveDialog.FileName = destFileName;
                if (form.reportExcelSaveDialog.ShowDialog(form) == DialogResult.OK)
                {
                    // Only an OK result gives a path. Cancel leaves excelFilePath empty, and the
                    // method then ends without building anything.
                    excelFilePath = form.reportExcelSaveDialog.FileName;
                    // Repaints the area the dialog covered before the blocking sheet generation
                    // starts.
                    form.RefreshForm();
                }
            }
            // Empty here means the dialog was cancelled.
            if (!string.IsNullOrEmpty(excelFilePath))
            {
                // Stays empty when no check below matches the mode, for example with All. The book
                // is then saved with only its default, unfilled sheet.
                string message = "";
                // A new C1XLBook brings one sheet, which is the only sheet any mode below writes
                // to.
                C1XLBook book = new C1XLBook();
                // These checks are independent, and at most one matches the mode. Each writes into
                // the book's first, default sheet.
                if (communityReportMode == CommunityReportMode.TaxDescriptionReport)
                {
                    message = GenerateTaxDescriptionReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.AreaVolumeGroupByForestFuncReport)
                {
                    message = GenerateAreaVolumeReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, true, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.AreaVolumeGroupBySpeciesReport)
                {
                    message = GenerateAreaVolumeReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, false, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.ForestLandRegisterReport)
                {
                    message = GenerateForestLandRegisterReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, false, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.ExtractFromForestLandRegister)
                {
                    message = GenerateForestLandRegisterReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, true, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.EconomicTasksDesignedToPerform)
                {
                    message = GenerateEconomicTasksDesignedToPerformReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.ParcelList)
                {
                    message = GenerateParcelListReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.OwnersList)
                {
                    message = GenerateOwnersListReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.ListOfSymbols)
                {
                    message = GenerateListOfSymbolsReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.ListOfForestAreaWithoutForests)
                {
                    message = GenerateListOfForestAreaWithoutForestsReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.ListOfLandForAfforestation)
                {
                    message = GenerateListOfLandForAfforestationReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.SummaryOfForestAreaOnNonForestLandArable)
                {
                    message = GenerateSummaryOfForestAreaOnNonForestLandArableReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.ListOfChangesInForestArea)
                {
                    // This mode builds its report inline, with a fresh empty data set and a
                    // trailing false, instead of going through a Generate...Sheet helper.
                    message = new ListOfChangesInForestAreaReport(manager).GenerateExcel(book.Sheets[0], new CommunityReportDataSet(),
                        countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, false);
                }
                if (communityReportMode == CommunityReportMode.HODReport)
                {
                    message = GenerateHODReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.PRebReport)
                {
                    message = GeneratePRebReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.EnviroProtect)
                {
                    message = GenerateEnviroProtectReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.EtatReport)
                {
                    message = GenerateEtatReportSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                if (communityReportMode == CommunityReportMode.ZwiazZGospLes)
                {
                    // The only mode that uses GenerateZwiazZGospLesSheet; GenerateAllRaport never
                    // calls it.
                    message = GenerateZwiazZGospLesSheet(book.Sheets[0], countyCd, districtCd, municipalityCd, communityCd, communityName, manager, forestArea, otherArea, forAfforestation);
                }
                // Any message means the sheet failed, and the book is not saved.
                if (message.Length > 0)
                {
                    form.msgBoxDlg.ShowWarning(message);
                    return;
                }
                else
                {
                    // There is no local catch. A save failure propagates to GenerateReport, which
                    // logs it and shows a general error.
                    book.Save(excelFilePath);
                    // The form != null test comes first, so a null form skips the question and the
                    // file is saved without being opened.
                    if (form != null && form.msgBoxDlg.ShowYesNoQuestion("Czy pokazać wygenerowany raport?") == DialogResult.Yes)
                    {
                        try
                        {
                            // Opens the saved file with the program registered for its extension,
                            // as in GenerateAllRaport.
                            Process.Start(excelFilePath);
                        }
                        catch (System.ComponentModel.Win32Exception wex)
                        {
                            if (wex.NativeErrorCode == 1155)
                            {
                                MessageBox.Show("Plik nie może zostać otworzony. Brak skojarzonego programu do otwierania pliku!", "Błąd podglądu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            else
                            {
                                // Any other start failure propagates out of this method, as a save
                                // failure does, to the caller's handler.
                                throw;
                            }
                        }
                    }
                }
            }
        }
        
        public static string GenerateEconomicTasksDesignedToPerformReportSheet(
            XLSheet sheet, string countyCd, string districtCd, string municipalityCd,
            string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // Same three tables as the forest land register.
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            // The subarea, storey-species and area tables get identical location codes and flags.
            string sqlExpression = getSelectTaxDescSubareaSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescSubareaTable);
            sqlExpression = getSelectTaxDescArodStoreySpeciesSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescArodStoreySpeciesTable);
            sqlExpression = getSelectTaxDescALUAreaSql(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
            manager.Connection.Fill(sqlExpression, areaVolumeDataSet.TaxDescAluAreaTable);
            // The trailing false is passed unchanged to this report class.
            EconomicTasksDesignedToPerformReport report = new EconomicTasksDesignedToPerformReport(manager);
            return report.GenerateExcel(
                sheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation, false);
        }
        
        public static string GenerateListOfLandForAfforestationReportSheet(
            XLSheet sheet, string countyCd, string districtCd, string municipalityCd,
            string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // No tables are filled here; the report receives an empty data set.
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            // The report receives the empty data set and the manager, along with the location
            // codes and the area flags.
            ListOfLandForAfforestationReport report = new ListOfLandForAfforestationReport(manager);
            return report.GenerateExcel(
                sheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation, false);
        }
        
        public static string GenerateEnviroProtectReportSheet(XLSheet sheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // A fresh, unfilled data set, as for the list reports.
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            EnviroProtectionReport report = new EnviroProtectionReport(manager);
            return report.GenerateExcel(
                sheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation);
        }
        
        public static string GenerateEtatReportSheet(
            XLSheet sheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // This report and the next three take no data set, only the location and filter
            // values.
            EtatReport report = new EtatReport(manager);
            // The report's string result is passed back unchanged to GenerateAllRaport or
            // GenerateReportFile.
            return report.GenerateExcel(
                sheet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation);
        }
        
        public static string GeneratePRebReportSheet(
            XLSheet sheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // Same shape as the forest-management report: a manager, then only codes, name and
            // flags.
            PRebReport report = new PRebReport(manager);
            return report.GenerateExcel(
                sheet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation);
        }
        
        public static string GenerateZwiazZGospLesSheet(
            XLSheet sheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // Called only from GenerateReportFile, for the ZwiazZGospLes mode.
            ZwiazZGospLes report = new ZwiazZGospLes(manager);
            return report.GenerateExcel(
                sheet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation);
        }
        
        public static string GenerateHODReportSheet(
            XLSheet sheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // The forest-management report gets no data set, only the manager, the location and
            // the flags.
            HODReport report = new HODReport(manager);
            return report.GenerateExcel(
                sheet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation);
        }
        
        public static string GenerateSummaryOfForestAreaOnNonForestLandArableReportSheet(XLSheet sheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // An unfilled data set goes to the report together with a trailing false.
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            SummaryOfForestAreaOnNonForestLandArableReport report = new SummaryOfForestAreaOnNonForestLandArableReport(manager);
            return report.GenerateExcel(
                sheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation, false);
        }
        
        public static string GenerateParcelListReportSheet(XLSheet sheet, string countyCd, string districtCd,
            string municipalityCd, string communityCd,
            string communityName, TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            // The parcel list report gets an empty data set and the manager; no query is run in
            // this helper.
            ParcelListReport report = new ParcelListReport(manager);
            return report.GenerateExcel(
                sheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation, false);
        }
        
        public static string GenerateOwnersListReportSheet(XLSheet sheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            // Same inputs as the parcel list: an empty data set, the codes, the name and the
            // flags.
            OwnersListReport report = new OwnersListReport(manager);
            return report.GenerateExcel(
                sheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation, false);
        }
        
        public static string GenerateListOfSymbolsReportSheet(XLSheet sheet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            // The symbols list receives the location and flags like every other sheet.
            ListOfSymbolsReport report = new ListOfSymbolsReport(manager);
            return report.GenerateExcel(
                sheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation, false);
        }
        
        public static string GenerateListOfForestAreaWithoutForestsReportSheet(
            XLSheet sheet, string countyCd, string districtCd, string municipalityCd,
            string communityCd, string communityName,
            TalvaVo.DBManager.IDBMBaseManager manager, bool forestArea, bool otherArea, bool forAfforestation)
        {
            CommunityReportDataSet areaVolumeDataSet = new CommunityReportDataSet();
            // No query is run here either; the report gets an empty data set and the manager.
            ListOfForestAreaWithoutForestsReport report = new ListOfForestAreaWithoutForestsReport(manager);
            return report.GenerateExcel(
                sheet,
                areaVolumeDataSet,
                countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation, false);
        }

        /// <summary>
        /// Reads the filters, hides the buttons and runs the chosen mode. The progress bar is shown
        /// only for All, the only mode that advances it.
        /// </summary>
        private void GenerateReport()
        {
            // Set on every run because the All chain overwrites this label with sheet titles.
            this.messageProgressLabel.Text = "Proszę czekać...";
            this.messageProgressLabel.Visible = true;
            this.generateReportButton.Visible = false;
            this.closeButton.Visible = false;
            // Only the All mode shows the bar; GenerateAllRaport sets its Maximum and steps it.
            if (this.m_reportMode == CommunityReportMode.All)
            {
                // Value is reset before Minimum. Both are 0, so neither assignment can fall
                // outside the bar's range, whatever Maximum was.
                this.progressBar1.Value = 0;
                this.progressBar1.Minimum = 0;
                this.progressBar1.Visible = true;
            }
            else
            {
                this.progressBar1.Visible = false;
            }
            // Refresh and DoEvents paint the hidden buttons and the status text before the
            // blocking work starts.
            this.Refresh();
            System.Windows.Forms.Application.DoEvents();
            // With all data these codes stay empty, and only communityCd, set to 0000, tells the
            // SQL builders which case applies.
            string countyCd = string.Empty;
            string districtCd = string.Empty;
            string municipalityCd = string.Empty;
            string communityCd = string.Empty;
            string communityName = string.Empty;
            // Reads the data-source radio pair. Only the precinct option reads the combo.
            if (!this.rbAllData.Checked)
            {
                DataRowView drv = this.SelectedCommunityRow;
                // Positional columns follow communityDicTable: county, district, municipality,
                // community, name. A row without a community code is refused.
                if ((drv != null) && (drv[3] != System.DBNull.Value))
                {
                    countyCd = (string)drv[0];
                    districtCd = (string)drv[1];
                    municipalityCd = (string)drv[2];
                    communityCd = (string)drv[3];
                    // A DBNull name turns into an empty string through ToString, and Trim strips
                    // any padding from the stored name.
                    communityName = drv[4].ToString().Trim();
                }
                else
                {
                    return;
                }
            }
            else
            {
                // All data is marked by community code 0000, with the other codes left empty. The
                // SQL builders then add no location filter.
                communityCd = "0000";
            }
            // The cursor is saved here and restored in finally, and the form is re-enabled there
            // too, whether generation succeeds or throws.
            Cursor cursor = this.Cursor;
            // Disabling the whole form blocks clicks and keys while the DoEvents calls inside the
            // generators pump messages.
            this.Enabled = false;
            // The wait cursor shows the UI thread is busy; the finally below restores the previous
            // cursor.
            this.Cursor = Cursors.WaitCursor;
            this.Invalidate(true);
            // All areas sets both flags; forest or other sets just one. The afforestation box can
            // only be ticked with all areas, so a true third flag always comes with both flags
            // true.
            bool forestParameter = this.rbAreaTypeAll.Checked || this.rbAreaTypeForest.Checked;
            // Example: the forest option gives forest true and other false, and the other option
            // gives forest false and other true. All areas gives both true.
            bool otherParameter = this.rbAreaTypeAll.Checked || this.rbAreaTypeOther.Checked;
            // Read as it stands; rbAreaTypeAll_CheckedChanged has already cleared it if another
            // area option is selected.
            bool forAfforestParameter = this.ckbForAfforestation.Checked;
            try
            {
                // The mode decides between one workbook holding every sheet and a single-sheet
                // file.
                if (this.m_reportMode == CommunityReportMode.All)
                {
                    GenerateAllRaport(countyCd, districtCd, municipalityCd, communityCd, communityName, forestParameter, otherParameter, forAfforestParameter);
                }
                else
                {
                    // string.Empty as destFileName makes GenerateReportFile show the save dialog,
                    // and passing this supplies the dialog and the message box.
                    GenerateReportFile(
                        this.m_reportMode,
                        countyCd, districtCd, municipalityCd, communityCd, communityName,
                        this.m_excelFilePrefix,
                        this.m_baseManager, /*destFileName*/ string.Empty, forestParameter, otherParameter, forAfforestParameter,
                        this);
                }
            }
            catch (Exception ex)
            {
                // The inner exception, when present, is logged as its own entry before the outer
                // one.
                if (ex.InnerException != null)
                {
                    Logger.Error("GenerateReport()-inner", ex.InnerException);
                }
                // Logged under a fixed tag so entries from this dialog can be told apart.
                Logger.Error("GenerateReport()", ex);
                // The user sees one general message whatever failed; the details are only in the
                // log.
                this.msgBoxDlg.ShowError("Wystąpił błąd przy próbie wygenerowania raportu!");
            }
            finally
            {
                // Runs on success and on failure, so the form never stays disabled after an
                // exception.
                this.Enabled = true;
                this.Cursor = cursor;
            }
            // Puts back the default text for the next run before hiding the label.
            this.messageProgressLabel.Text = "Proszę czekać...";
            this.messageProgressLabel.Visible = false;
            this.generateReportButton.Visible = true;
            this.closeButton.Visible = true;
            // Hidden again, covering runs where GenerateAllRaport returned early or threw before
            // hiding it.
            this.progressBar1.Visible = false;
            System.Windows.Forms.Application.DoEvents();
            // Forces the restored buttons to paint at once, after DoEvents has processed the
            // pending messages.
            this.Refresh();
        }
        
        /// <summary>
        /// Reloads the location list. Precinct rows and then municipality rows go into the same
        /// table, and desc is built for each as its display text.
        /// </summary>
        private void RefreshParallelFilter()
        {
            // Clearing first means each call rebuilds the list instead of appending to earlier
            // rows.
            this.communityDicTable.Rows.Clear();
            // An all-null first row. The view's community_cd filter keeps it out of the combo.
            this.communityDicTable.Rows.Add(this.communityDicTable.NewRow());
            // Municipalities are loaded only when at least one precinct was found.
            if (this.m_baseManager.Connection.Fill(c_selectFromCommunitySqlExpression, this.communityDicTable) > 0)
            {
                // Fill appends to the same table, so municipality rows follow the precinct rows.
                // Their community_cd stays null, which keeps them out of the combo.
                this.m_baseManager.Connection.Fill(c_selectFromMunicipalitySqlExpression, this.communityDicTable);
                // The loop also visits the placeholder row. With all codes null it matches neither
                // branch, and its desc stays null.
                foreach (DataRow row in this.communityDicTable.Rows)
                {
                    // A community code marks a precinct row; a municipality code without one marks
                    // a municipality row.
                    if (row[3] != System.DBNull.Value)
                    {
                        // Precinct text, e.g. 12/34/567/8901 : Lipki. Because it starts with the
                        // codes, the view's sort on desc orders precincts by code.
                        row[5] = string.Format("{0}/{1}/{2}/{3} : {4}", new object[]
                                                                                          {
                                                                                              row[0],
                                                                                              row[1],
                                                                                              row[2],
                                                                                              row[3],
                                                                                              row[4]
                                                                                          });
                    }
                    else if (row[2] != System.DBNull.Value)
                    {
                        // Municipality text carries the gmina label. These rows stay out of the
                        // combo because of its filter.
                        row[5] = string.Format("{0}/{1}/{2}  gmina: {3}", new object[]
                                                                                          {
                                                                                              row[0],
                                                                                              row[1],
                                                                                              row[2],
                                                                                              row[4]
                                                                                          });
                    }
                }
                // Always true, because the placeholder row is counted. Index 0 is the first
                // precinct in the sorted view.
                if (this.communityDicTable.Rows.Count > 0)
                {
                    // Setting the index in code raises no SelectionChangeCommitted, so the
                    // constructor updates the button itself afterwards.
                    this.communityComboBox.SelectedIndex = 0;
                }
            }
        }
        
        private void rbAllData_CheckedChanged(object sender, System.EventArgs e)
        {
            // The handler runs when rbAllData is checked or unchecked, the only two states of this
            // radio pair. The precinct list is usable only while the precinct option is on.
            this.communityComboBox.Enabled = this.rbObrebEw.Checked;
        }
        
        private void rbAreaTypeAll_CheckedChanged(object sender, System.EventArgs e)
        {
            // Afforestation filtering is offered only with all areas. When the box is disabled it
            // is also cleared, so a hidden tick cannot narrow the report.
            this.ckbForAfforestation.Enabled = this.rbAreaTypeAll.Checked;
            if (!this.ckbForAfforestation.Enabled)
            {
                // Clearing the box triggers no other code, because InitializeComponent subscribes
                // no CheckedChanged handler on ckbForAfforestation.
                this.ckbForAfforestation.Checked = false;
            }
        }
    }
}
