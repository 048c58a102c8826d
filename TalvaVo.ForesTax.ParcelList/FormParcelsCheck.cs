/*
 * Shows a list of data errors found in parcel records, either for a chosen region or for one
 * parcel, and lets the user filter and print it. Four combos are filled by FillDictionaries from
 * the database and narrow each other from county down to community, through DataView row filters
 * driven by SelectionChangeCommitted. PopulateList turns the combo texts, or the single parcel
 * number, into extra SQL conditions. It then runs the Standard checks or the SWDE error query into
 * dTabParcelsCheck and binds the grid to it. The caller sets BaseManager and, as needed,
 * CheckMode, SetParcelFilter and CommunityAdress; the first activation then loads the list and
 * Filtruj reloads it. Each successful load records the combo texts in the m_ fields, which feed
 * the print header and are put back into the combos when the grid gets focus.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.ComponentOne.Print;
using TalvaVo.DBManager;
using TalvaVo.Logging;

#endregion

namespace TalvaVo.ForesTax.ParcelList
{
    /// <summary>
    /// Okno listy kontrolnej działek ewidencyjnych oraz wykazu błędów SWDE
    /// </summary>
    public class FormParcelsCheck : Form
    {
        /// <summary>
        /// This is the display text of the "all" option. PopulateList, btnPrint_Click and the m_
        /// fields compare combo text against it, so it must match what FillDictionaries writes.
        /// </summary>
        private const string ALL_COMBINATIONS = "(wszystkie)";

        /// <summary>
        /// The join with F_PARCEL and DISTINCT list only regions that have at least one parcel. The
        /// selected column names must match the designer tables F_COUNTY, F_DISTRICT,
        /// F_MUNICIPALITY and F_COMMUNITY.
        /// </summary>
        private static readonly string SELECT_ALL_FROM_COUNTY =
            @"SELECT DISTINCT FC.county_cd, FC.county_name" + Environment.NewLine +
            @"FROM F_COUNTY FC, F_PARCEL FP" + Environment.NewLine +
            @"WHERE FC.county_cd=FP.county_cd" + Environment.NewLine +
            @"ORDER BY FC.county_cd";

        /// <summary>
        /// county_cd is selected next to district_cd because SetCountyFilter filters districts by
        /// it and CommunityAdress matches a district on both codes together.
        /// </summary>
        private static readonly string SELECT_ALL_FROM_DISTRICT =
            @"SELECT DISTINCT FD.county_cd, FD.district_cd, FD.district_name" + Environment.NewLine +
            @"FROM F_DISTRICT FD, F_PARCEL FP" + Environment.NewLine +
            @"WHERE FD.county_cd=FP.county_cd AND FD.district_cd=FP.district_cd" + Environment.NewLine +
            @"ORDER BY FD.county_cd, FD.district_cd";

        /// <summary>
        /// Carries the county and district codes of each municipality, which SetDistrictFilter and
        /// CommunityAdress compare against.
        /// </summary>
        private static readonly string SELECT_ALL_FROM_MUNICIPALITY =
            @"SELECT DISTINCT FM.county_cd, FM.district_cd, FM.municipality_cd, FM.municipality_name" + Environment.NewLine +
            @"FROM F_MUNICIPALITY FM, F_PARCEL FP" + Environment.NewLine +
            @"WHERE FM.county_cd=FP.county_cd AND FM.district_cd=FP.district_cd AND FM.municipality_cd=FP.municipality_cd" + Environment.NewLine +
            @"ORDER BY FM.county_cd, FM.district_cd, FM.municipality_cd";

        /// <summary>
        /// Carries all three parent codes of each community, which SetMunicipalityFilter uses to
        /// show only the communities of the chosen municipality.
        /// </summary>
        private static readonly string SELECT_ALL_FROM_COMMUNITY =
            @"SELECT DISTINCT FC.county_cd, FC.district_cd, FC.municipality_cd, FC.community_cd, FC.community_name" + Environment.NewLine +
            @"FROM F_COMMUNITY FC, F_PARCEL FP" + Environment.NewLine +
            @"WHERE FC.county_cd=FP.county_cd AND FC.district_cd=FP.district_cd AND FC.municipality_cd=FP.municipality_cd AND FC.community_cd=FP.community_cd" + Environment.NewLine +
            @"ORDER BY FC.county_cd, FC.district_cd, FC.municipality_cd, FC.community_cd";

        /// <summary>
        /// Standard runs the six UNION ALL checks in PopulateList, and Swde reads the rows of
        /// FX_SWDE_ERROR joined to their parcels. SetParcelFilter resets it to Standard.
        /// </summary>
        private ParcelCheckMode parcelCheckMode = ParcelCheckMode.Standard;
        /// <summary>
        /// Zero selects region mode. SetParcelFilter stores here the number of the one parcel to be
        /// checked on its own.
        /// </summary>
        private int intParcelIntNum;
        /// <summary>
        /// Stays null until the BaseManager setter is given a manager. If PopulateList runs while
        /// it is null, the exception is raised inside its try block, so it is caught there and
        /// shown like a failed query.
        /// </summary>
        private IDBMBaseManager baseManager;
        /// <summary>
        /// Holds the result of the last PopulateList query and is the grid's data source after the
        /// first load. Its rows are cleared before each new fill, while the table object itself is
        /// reused.
        /// </summary>
        private DataTable dTabParcelsCheck;
        /// <summary>
        /// True from Load until the first Activated has run, so the automatic load happens once.
        /// </summary>
        private bool bFirstTime;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.GroupBox groupBoxFilter;
        private System.Windows.Forms.Button filterButton;
        /// <summary>
        /// The four region combos are DropDownList boxes bound to the dView views in
        /// FillDictionaries. Their Text is the "name (code)" display string that PopulateList and
        /// the m_ fields work with.
        /// </summary>
        private System.Windows.Forms.ComboBox cboCommunity;
        private System.Windows.Forms.ComboBox cboMunicipality;
        private System.Windows.Forms.ComboBox cboDistrict;
        private System.Windows.Forms.ComboBox cboCounty;
        private System.Windows.Forms.Label lblCommunity;
        private System.Windows.Forms.Label lblMunicipality;
        private System.Windows.Forms.Label lblDistrict;
        private System.Windows.Forms.Label lblCounty;
        /// <summary>
        /// The grid starts bound to the empty designer table PARCEL_FILTERED_LIST and is rebound to
        /// dTabParcelsCheck by PopulateList.
        /// </summary>
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid tdbdParcelsCheckList;
        private System.Windows.Forms.Button btnCheckExecute;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button btnPrint;
        /// <summary>
        /// Zestaw danych
        /// </summary>
        private System.Data.DataSet dSetParcelFilteredList;
        /// <summary>
        /// Tabela treści zapytania
        /// </summary>
        private System.Data.DataTable dTabParcelFilteredList;

        /// <summary>
        /// Designer columns of PARCEL_FILTERED_LIST. Their MaxLength values follow the code widths
        /// 2, 2, 3 and 4 that CommunityAdress cuts from its input.
        /// </summary>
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
        /// Lookup table for counties: one all-null row plus the rows from SELECT_ALL_FROM_COUNTY,
        /// with county_info computed in FillDictionaries.
        /// </summary>
        private DataTable dTabFCounty;
        private DataColumn dataColumn10;
        private DataColumn dataColumn11;
        /// <summary>
        /// No RowFilter is set on the county view anywhere in this class, so every loaded county
        /// stays listed.
        /// </summary>
        private DataView dViewCounty;

        /// <summary>
        /// District lookup; its view is narrowed by SetCountyFilter.
        /// </summary>
        private DataTable dTabFDistrict;
        private DataColumn dataColumn12;
        private DataColumn dataColumn13;
        private DataColumn dataColumn14;
        private DataView dViewDistrict;

        /// <summary>
        /// Municipality lookup; its view is narrowed by SetDistrictFilter.
        /// </summary>
        private DataTable dTabFMunicipality;
        private DataColumn dataColumn15;
        private DataColumn dataColumn16;
        private DataColumn dataColumn17;
        private DataColumn dataColumn18;
        private DataView dViewMunicipality;

        /// <summary>
        /// Community lookup; its view is narrowed by SetMunicipalityFilter.
        /// </summary>
        private DataTable dTabFCommunity;
        private DataColumn dataColumn19;
        private DataColumn dataColumn20;
        private DataColumn dataColumn21;
        private DataColumn dataColumn22;
        private DataColumn dataColumn23;
        private DataView dViewCommunity;

        /// <summary>
        /// These are the info columns of the four lookup tables, one each. They are filled only in
        /// FillDictionaries and serve as both display member and sort key.
        /// </summary>
        private DataColumn dataColumn24;
        private DataColumn dataColumn25;
        private DataColumn dataColumn26;
        private DataColumn dataColumn27;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        /// <summary>
        /// Wymagany projektantowi obiekt private System.ComponentModel.Container
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Shown to the user as a bold or regular font on filterButton; it is changed only through
        /// SetFilterListSource.
        /// </summary>
        private bool m_filterListSource;

        /// <summary>
        /// The mode is read by the next PopulateList. Setting it also changes the window title.
        /// </summary>
        public ParcelCheckMode CheckMode
        {
            set
            {
                parcelCheckMode = value;
                if (parcelCheckMode == ParcelCheckMode.Swde) this.Text = "Wykaz błędów ostatniego importu z formatu SWDE";
                else this.Text = "Kontrola działek ewidencyjnych";
            }
        }

        /// <summary>
        /// Write-only. The value is an 11-character region code that picks matching entries in all
        /// four combos before the list is reloaded. BaseManager has to be set first, because the
        /// combos are filled, and PopulateList queries, only through it.
        /// </summary>
        public string CommunityAdress
        {
            set
            {
                if (value != null)
                {
                    if (value.Length > 0)
                    {
                        DataRowView drView;
                        string strCounty_cd;
                        string strDistrict_cd;
                        string strMunicipality_cd;
                        string strCommunity_cd;

                        string strTemp = value;
                        // value is read as fixed-width codes: 2 for county, 2 for district, 3 for
                        // municipality and 4 for community, 11 characters in all. For example,
                        // "12345678901" gives "12", "34", "567" and "8901". A non-empty value
                        // shorter than 11 characters makes Substring throw.
                        string strCountyValue = strTemp.Substring(0, 2);
                        string strDistrictValue = strTemp.Substring(2, 2);
                        string strMunicipalityValue = strTemp.Substring(4, 3);
                        string strCommunityValue = strTemp.Substring(7, 4);

                        // Setting SelectedIndex from code does not raise SelectionChangeCommitted.
                        // The dependent views therefore keep their current RowFilter, and each
                        // level is matched on its own.
                        for (int i = 0; i < cboCounty.Items.Count; i++)
                        {
                            // Items are the DataRowViews of dViewCounty. The "(wszystkie)" row has
                            // a null code and is skipped by the DBNull test. There is no break: if
                            // several rows match, the last one stays selected, and if none
                            // matches, the previous selection is kept.
                            drView = (System.Data.DataRowView) cboCounty.Items[i];
                            if (drView["county_cd"] != System.DBNull.Value)
                            {
                                strCounty_cd = drView["county_cd"] as string;
                                if (strCounty_cd == strCountyValue)
                                {
                                    cboCounty.SelectedIndex = i;
                                }
                            }
                        }

                        // Only rows the district view currently shows can be matched, because its
                        // RowFilter is not changed here. A district outside that filter finds no
                        // match and leaves cboDistrict as it was.
                        for (int i = 0; i < cboDistrict.Items.Count; i++)
                        {
                            drView = (DataRowView) cboDistrict.Items[i];
                            if (drView["county_cd"] != System.DBNull.Value && drView["district_cd"] != System.DBNull.Value)
                            {
                                strCounty_cd = drView["county_cd"] as string;
                                strDistrict_cd = drView["district_cd"] as string;
                                if (strCounty_cd == strCountyValue && strDistrict_cd == strDistrictValue)
                                {
                                    cboDistrict.SelectedIndex = i;
                                }
                            }
                        }

                        // Matched on the county, district and municipality codes together, within
                        // the rows the municipality view currently shows.
                        for (int i = 0; i < cboMunicipality.Items.Count; i++)
                        {
                            drView = (DataRowView) cboMunicipality.Items[i];
                            if (drView["county_cd"] != System.DBNull.Value && drView["district_cd"] != System.DBNull.Value && drView["municipality_cd"] != System.DBNull.Value)
                            {
                                strCounty_cd = drView["county_cd"] as string;
                                strDistrict_cd = drView["district_cd"] as string;
                                strMunicipality_cd = drView["municipality_cd"] as string;
                                if (strCounty_cd == strCountyValue && strDistrict_cd == strDistrictValue && strMunicipality_cd == strMunicipalityValue)
                                {
                                    cboMunicipality.SelectedIndex = i;
                                }
                            }
                        }

                        // Same search on all four codes. A match here is what later narrows
                        // PopulateList to a single community.
                        for (int i = 0; i < cboCommunity.Items.Count; i++)
                        {
                            drView = (DataRowView) cboCommunity.Items[i];
                            if (drView["county_cd"] != System.DBNull.Value && drView["district_cd"] != System.DBNull.Value && drView["municipality_cd"] != System.DBNull.Value && drView["community_cd"] != System.DBNull.Value)
                            {
                                strCounty_cd = drView["county_cd"] as string;
                                strDistrict_cd = drView["district_cd"] as string;
                                strMunicipality_cd = drView["municipality_cd"] as string;
                                strCommunity_cd = drView["community_cd"] as string;
                                if (strCounty_cd == strCountyValue && strDistrict_cd == strDistrictValue && strMunicipality_cd == strMunicipalityValue && strCommunity_cd == strCommunityValue)
                                {
                                    cboCommunity.SelectedIndex = i;
                                }
                            }
                        }
                    }
                }
                // The list is reloaded even for a null or empty value, using whatever the combos
                // show.
                if (PopulateList())
                {
                    // Remembers the filter the displayed list was built from. It is used for the
                    // print header and is restored when the grid gets focus.
                    m_County = cboCounty.Text;
                    m_District = cboDistrict.Text;
                    m_Municipality = cboMunicipality.Text;
                    m_Community = cboCommunity.Text;
                }
            }
        }

        /// <summary>
        /// All four start as "(wszystkie)". A print before any successful load therefore gets
        /// asterisks in every position, and entering the grid resets the combos to the "all"
        /// entries.
        /// </summary>
        private string m_County = ALL_COMBINATIONS;
        private string m_District = ALL_COMBINATIONS;
        private string m_Municipality = ALL_COMBINATIONS;
        private string m_Community = ALL_COMBINATIONS;

        /// <summary>
        /// Builds the controls and an empty result table. Nothing is queried until BaseManager is
        /// set and the form is activated or CommunityAdress is assigned.
        /// </summary>
        public FormParcelsCheck()
        {
            InitializeComponent();
            intParcelIntNum = 0;
            baseManager = null;
            dTabParcelsCheck = new DataTable();
            m_filterListSource = false;
            // This creates the combo controls before the form is shown, since CommunityAdress and
            // BaseManager may already bind and select in them.
            cboCounty.CreateControl();
            cboDistrict.CreateControl();
            cboMunicipality.CreateControl();
            cboCommunity.CreateControl();
        }

        /// <summary>
        /// This switches to single-parcel mode and forces Standard checks. It hides grid columns 0
        /// to 4, the region codes and parcel number, which are the same on every row for one
        /// parcel.
        /// </summary>
        public void SetParcelFilter(int iParcelIntNum)
        {
            // This must run before the form loads. Load reads intParcelIntNum to hide the filter
            // panel and Print, and the first activation then checks just this parcel.
            intParcelIntNum = iParcelIntNum;
            parcelCheckMode = ParcelCheckMode.Standard;
            // No row highlight and taller rows for the short single-parcel list.
            tdbdParcelsCheckList.MarqueeStyle = MarqueeEnum.NoMarquee;
            tdbdParcelsCheckList.RowHeight = 20;
            // These columns stay hidden after PopulateList, because SetDataBinding is called with
            // its last argument true, which keeps the grid's existing column layout.
            tdbdParcelsCheckList.Splits[0].DisplayColumns[0].Visible = false;
            tdbdParcelsCheckList.Splits[0].DisplayColumns[1].Visible = false;
            tdbdParcelsCheckList.Splits[0].DisplayColumns[2].Visible = false;
            tdbdParcelsCheckList.Splits[0].DisplayColumns[3].Visible = false;
            tdbdParcelsCheckList.Splits[0].DisplayColumns[4].Visible = false;
            Text = "Kontrola działki ewidencyjnej";
        }

        /// <summary>
        /// Disposes the designer container's components when called from Dispose() and not from a
        /// finalizer, then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Kod generaowany przez Projektanta formularzy Windows
        /// <summary>
        /// Metoda wymagana do obsługi projektanta - nie należy modyfikować
        /// jej zawartości w edytorze kodu.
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
            this.tdbdParcelsCheckList = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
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
            // tdbdParcelsCheckList
            // 
            this.tdbdParcelsCheckList.AllowColMove = false;
            this.tdbdParcelsCheckList.AllowColSelect = false;
            this.tdbdParcelsCheckList.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.tdbdParcelsCheckList.AllowUpdate = false;
            this.tdbdParcelsCheckList.AllowUpdateOnBlur = false;
            this.tdbdParcelsCheckList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tdbdParcelsCheckList.CaptionHeight = 17;
            this.tdbdParcelsCheckList.DataSource = this.dTabParcelFilteredList;
            this.tdbdParcelsCheckList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tdbdParcelsCheckList.ExtendRightColumn = true;
            this.tdbdParcelsCheckList.GroupByCaption = "Drag a column header here to group by that column";
            this.tdbdParcelsCheckList.Images.Add(((System.Drawing.Image)(resources.GetObject("tdbdParcelsCheckList.Images"))));
            this.tdbdParcelsCheckList.Location = new System.Drawing.Point(0, 58);
            this.tdbdParcelsCheckList.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightRow;
            this.tdbdParcelsCheckList.MultiSelect = C1.Win.C1TrueDBGrid.MultiSelectEnum.None;
            this.tdbdParcelsCheckList.Name = "tdbdParcelsCheckList";
            this.tdbdParcelsCheckList.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.tdbdParcelsCheckList.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.tdbdParcelsCheckList.PreviewInfo.ZoomFactor = 75;
            this.tdbdParcelsCheckList.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("tdbdParcelsCheckList.PrintInfo.PageSettings")));
            this.tdbdParcelsCheckList.RecordSelectors = false;
            this.tdbdParcelsCheckList.RowHeight = 15;
            this.tdbdParcelsCheckList.Size = new System.Drawing.Size(811, 227);
            this.tdbdParcelsCheckList.TabIndex = 3;
            this.tdbdParcelsCheckList.Text = "c1TrueDBGrid1";
            this.tdbdParcelsCheckList.Enter += new System.EventHandler(this.tdbdParcelsCheckList_Enter);
            this.tdbdParcelsCheckList.PropBag = resources.GetString("tdbdParcelsCheckList.PropBag");
            // 
            // FormParcelsCheck
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(811, 341);
            this.Controls.Add(this.tdbdParcelsCheckList);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormParcelsCheck";
            this.ShowIcon = false;
            this.Text = "Kontrola działek ewidencyjnych";
            this.Load += new System.EventHandler(this.FormParcelsCheck_Load);
            this.Activated += new System.EventHandler(this.FormParcelsCheck_Activated);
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
        #endregion

        /// <summary>
        /// Write-only. Assigning a different instance reloads every combo from its connection.
        /// Assigning the same instance again does nothing, so the lists are not refreshed that way.
        /// Assigning null leaves only the "(wszystkie)" rows.
        /// </summary>
        public IDBMBaseManager BaseManager
        {
            set
            {
                // This only acts when a different manager is assigned. Handlers are detached
                // before the lists are refilled and attached again afterwards.
                if (this.baseManager != value)
                {
                    RemoveCboItemHandlers();
                    this.baseManager = value;
                    FillDictionaries();
                    InitializeFilter();
                }
            }
        }

        /// <summary>
        /// One shared handler serves all four combos and tells them apart by sender.
        /// </summary>
        private void AddCboItemHandlers()
        {
            cboCommunity.SelectionChangeCommitted += new EventHandler(cboItem_SelectionChangeCommitted);
            cboCounty.SelectionChangeCommitted += new EventHandler(cboItem_SelectionChangeCommitted);
            cboDistrict.SelectionChangeCommitted += new EventHandler(cboItem_SelectionChangeCommitted);
            cboMunicipality.SelectionChangeCommitted += new EventHandler(cboItem_SelectionChangeCommitted);
        }

        private void BuildQueryFilterExpression()
        {
            string expr = string.Empty;
            System.Data.DataRowView cboRowView;

            cboRowView = cboCommunity.SelectedItem as System.Data.DataRowView;
            if (cboRowView != null && cboRowView["community_cd"] != DBNull.Value)
            {
                expr = string.Format(@"WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}' AND COMMUNITY_CD='{3}'", cboRowView["county_cd"], cboRowView["district_cd"], cboRowView["municipality_cd"], cboRowView["community_cd"]);
            }
            else
            {
                cboRowView = cboMunicipality.SelectedItem as System.Data.DataRowView;
                if (cboRowView != null && cboRowView["municipality_cd"] != DBNull.Value)
                {
                    expr = string.Format(@"WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}'", cboRowView["county_cd"], cboRowView["district_cd"], cboRowView["municipality_cd"]);
                }
                else
                {
                    cboRowView = cboDistrict.SelectedItem as System.Data.DataRowView;
                    if (cboRowView != null && cboRowView["district_cd"] != DBNull.Value)
                    {
                        expr = string.Format(@"WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}'", cboRowView["county_cd"], cboRowView["district_cd"]);
                    }
                    else
                    {
                        cboRowView = cboDistrict.SelectedItem as System.Data.DataRowView;
                        if (cboRowView != null) if (cboRowView["county_cd"] != DBNull.Value) expr = string.Format(@"WHERE COUNTY_CD='{0}'", cboRowView["county_cd"]);
                    }
                }
            }

            if (expr.Length > 0) expr += Environment.NewLine;

            SetFilterListSource(true);
        }

        /// <summary>
        /// Rebuilds the four lookup tables and rebinds the combos. It is run from the BaseManager
        /// setter while the selection handlers are detached.
        /// </summary>
        private void FillDictionaries()
        {
            // Each table first gets one row whose codes are all null. It becomes the "(wszystkie)"
            // entry, and the cascade filters keep it through their "IS NULL" terms.
            dTabFCounty.Rows.Clear();
            dTabFCounty.Rows.Add(dTabFCounty.NewRow());
            dTabFDistrict.Rows.Clear();
            dTabFDistrict.Rows.Add(dTabFDistrict.NewRow());
            dTabFMunicipality.Rows.Clear();
            dTabFMunicipality.Rows.Add(dTabFMunicipality.NewRow());
            dTabFCommunity.Rows.Clear();
            dTabFCommunity.Rows.Add(dTabFCommunity.NewRow());

            // With no open connection the combos hold only the "(wszystkie)" row.
            if (baseManager != null && baseManager.Connection.State == ConnectionState.Open)
            {
                // The fetched rows are added after the all-null row. Their SQL ORDER BY does not
                // decide the display order, because the views below sort on the info text.
                baseManager.Connection.Fill(SELECT_ALL_FROM_COUNTY, dTabFCounty);
                baseManager.Connection.Fill(SELECT_ALL_FROM_DISTRICT, dTabFDistrict);
                baseManager.Connection.Fill(SELECT_ALL_FROM_MUNICIPALITY, dTabFMunicipality);
                baseManager.Connection.Fill(SELECT_ALL_FROM_COMMUNITY, dTabFCommunity);
            }

            // PopulateList and btnPrint_Click read the code back from the first parenthesised part
            // of this text, so the format must stay "name (code)". For example, the name X with
            // code 07 gives "X (07)".
            for (int i = 0; i < dTabFCounty.Rows.Count; i++)
            {
                DataRow r = dTabFCounty.Rows[i];
                if (r["county_cd"] == DBNull.Value) r["county_info"] = ALL_COMBINATIONS;
                else r["county_info"] = string.Format("{0} ({1})", r["county_name"], r["county_cd"]);
            }

            // Same rule on each level. The all-null row gets exactly ALL_COMBINATIONS, which is
            // what the text comparisons elsewhere test for.
            for (int i = 0; i < dTabFDistrict.Rows.Count; i++)
            {
                DataRow r = dTabFDistrict.Rows[i];
                r["district_info"] = (r["district_cd"] == DBNull.Value ? ALL_COMBINATIONS : string.Format("{0} ({1})", r["district_name"], r["district_cd"]));
            }

            for (int i = 0; i < dTabFMunicipality.Rows.Count; i++)
            {
                DataRow r = dTabFMunicipality.Rows[i];
                r["municipality_info"] = (r["municipality_cd"] == DBNull.Value ? ALL_COMBINATIONS : string.Format("{0} ({1})", r["municipality_name"], r["municipality_cd"]));
            }

            for (int i = 0; i < dTabFCommunity.Rows.Count; i++)
            {
                DataRow r = dTabFCommunity.Rows[i];
                r["community_info"] = (r["community_cd"] == DBNull.Value ? ALL_COMBINATIONS : string.Format("{0} ({1})", r["community_name"], r["community_cd"]));
            }

            // Sorting by the display text decides which entry is row 0 of each filtered view, and
            // the filter methods select that row after every cascade.
            dViewCounty.Table = dTabFCounty;
            dViewCounty.Sort = "county_info";
            dViewDistrict.Table = dTabFDistrict;
            dViewDistrict.Sort = "district_info";
            dViewMunicipality.Table = dTabFMunicipality;
            dViewMunicipality.Sort = "municipality_info";
            dViewCommunity.Table = dTabFCommunity;
            dViewCommunity.Sort = "community_info";

            // The combos bind to the views and not to the tables, so a RowFilter change on a view
            // changes the entries the combo offers.
            cboCounty.DataSource = dViewCounty;
            cboCounty.DisplayMember = "county_info";
            cboDistrict.DataSource = dViewDistrict;
            cboDistrict.DisplayMember = "district_info";
            cboMunicipality.DataSource = dViewMunicipality;
            cboMunicipality.DisplayMember = "municipality_info";
            cboCommunity.DataSource = dViewCommunity;
            cboCommunity.DisplayMember = "community_info";
        }

        private void InitializeFilter()
        {
            // Removing first means the handlers are never attached twice, because removing a
            // delegate that is not attached does nothing.
            RemoveCboItemHandlers();
            AddCboItemHandlers();
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegates compare equal when they wrap
        /// the same method on the same instance.
        /// </summary>
        private void RemoveCboItemHandlers()
        {
            cboCommunity.SelectionChangeCommitted -= new EventHandler(cboItem_SelectionChangeCommitted);
            cboCounty.SelectionChangeCommitted -= new EventHandler(cboItem_SelectionChangeCommitted);
            cboDistrict.SelectionChangeCommitted -= new EventHandler(cboItem_SelectionChangeCommitted);
            cboMunicipality.SelectionChangeCommitted -= new EventHandler(cboItem_SelectionChangeCommitted);
        }

        private void cboItem_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            ComboBox cbo = (ComboBox) sender;

            // Only county, district and municipality cascade. cboCommunity is subscribed but has
            // no branch here.
            if (sender == cboCounty) SetCountyFilter(cbo.SelectedItem as System.Data.DataRowView); else if (sender == cboDistrict) SetDistrictFilter(cbo.SelectedItem as System.Data.DataRowView); else if (sender == cboMunicipality) SetMunicipalityFilter(cbo.SelectedItem as System.Data.DataRowView);
        }

        private void SetFilterListSource(bool filterListSource)
        {
            if (m_filterListSource != filterListSource)
            {
                m_filterListSource = filterListSource;

                // A new Font is built only when the flag actually changes. Bold marks the on
                // state.
                this.filterButton.Font = new Font(this.filterButton.Font, m_filterListSource ? FontStyle.Bold : FontStyle.Regular);
            }
        }

        private void SetCountyFilter(System.Data.DataRowView countyRow)
        {
            // Districts are limited to the "all" row plus those of the chosen county. An empty or
            // "all" county shows every district. The first row is then selected and the filter
            // cascades down.
            if (countyRow == null || countyRow["county_cd"] == DBNull.Value) dViewDistrict.RowFilter = "";
            else dViewDistrict.RowFilter = string.Format("district_cd IS NULL OR county_cd='{0}'", countyRow["county_cd"]);

            // The all-null row passes "district_cd IS NULL", so after FillDictionaries the view
            // holds at least that row. The guard covers a view with no rows at all.
            if (dViewDistrict.Count > 0)
            {
                // Assigning SelectedItem from code raises no SelectionChangeCommitted, so the next
                // level is filtered by the explicit call below.
                cboDistrict.SelectedItem = dViewDistrict[0];
                SetDistrictFilter(cboDistrict.SelectedItem as System.Data.DataRowView);
            }
        }

        /// <summary>
        /// Column names here are written in upper case while the tables use lower case. DataTable
        /// column lookup falls back to a case-insensitive match, so both forms reach the same
        /// columns.
        /// </summary>
        private void SetDistrictFilter(System.Data.DataRowView districtRow)
        {
            // The municipality filter is reached by this cascade as well as directly from
            // cboDistrict.
            if (districtRow == null || districtRow["district_cd"] == DBNull.Value) dViewMunicipality.RowFilter = "";
            else dViewMunicipality.RowFilter = string.Format("municipality_cd IS NULL OR (COUNTY_CD='{0}' AND DISTRICT_CD='{1}')", districtRow["COUNTY_CD"], districtRow["DISTRICT_CD"]);

            // Same guard as in SetCountyFilter: the all-null row passes "municipality_cd IS NULL".
            if (dViewMunicipality.Count > 0)
            {
                cboMunicipality.SelectedItem = dViewMunicipality[0];
                SetMunicipalityFilter(cboMunicipality.SelectedItem as System.Data.DataRowView);
            }
        }

        /// <summary>
        /// For a municipality row with codes 14, 65 and 011, the community view gets
        /// "municipality_cd IS NULL OR (COUNTY_CD='14' AND DISTRICT_CD='65' AND
        /// MUNICIPALITY_CD='011')". That keeps the all-null row and the communities of that
        /// municipality.
        /// </summary>
        private void SetMunicipalityFilter(System.Data.DataRowView municipalityRow)
        {
            // The community choice is the last level, and a change in cboCommunity does not
            // trigger any filter.
            if (municipalityRow == null || municipalityRow["municipality_cd"] == DBNull.Value)
                dViewCommunity.RowFilter = "";
            else
                dViewCommunity.RowFilter =
                    string.Format("municipality_cd IS NULL OR (COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}')", municipalityRow["county_cd"], municipalityRow["district_cd"], municipalityRow["municipality_cd"]);
            if (dViewCommunity.Count > 0)
            {
                // The community choice is reset to the first sorted entry each time a parent level
                // changes.
                cboCommunity.SelectedItem = dViewCommunity[0];
            }
        }

        /// <summary>
        /// Runs before the first Activated, which does the initial load.
        /// </summary>
        private void FormParcelsCheck_Load(object sender, System.EventArgs e)
        {
            bFirstTime = true;
            // Single-parcel mode hides the region filter and Print and offers Save and Cancel
            // instead.
            if (intParcelIntNum > 0)
            {
                pnlTop.Visible = false;
                btnCancel.Visible = true;
                btnSave.Visible = true;
                btnPrint.Visible = false;
            }
            else
            {
                // Region mode shows the filter and Print and hides Save and Cancel.
                pnlTop.Visible = true;
                btnCancel.Visible = false;
                btnSave.Visible = false;
                btnPrint.Visible = true;
            }
        }

        /// <summary>
        /// Builds the SQL for the current mode and filter, fills dTabParcelsCheck and rebinds the
        /// grid. It returns false after a failed query, which callers use to keep the m_ fields
        /// unchanged. Otherwise it returns true, even when the form has just closed itself.
        /// </summary>
        private bool PopulateList()
        {
            // Every condition is added with a leading " AND", so each SQL branch must already have
            // a WHERE clause for it to attach to. That is why most branches carry "WHERE 1 = 1".
            string strWhere = "";
            // A value of 0 means region mode, which filters by the combos. Any other value checks
            // only that one parcel and ignores the combos.
            if (intParcelIntNum == 0)
            {
                // The code is read back from the display text "name (code)" built in
                // FillDictionaries. For example, "Mazowieckie (14)" gives COUNTY_CD = '14'. Single
                // quotes are doubled before the code is put into the SQL text.
                if (cboCounty.Text != ALL_COMBINATIONS) strWhere = strWhere + " AND COUNTY_CD = '" + FindTextInBrackets(cboCounty.Text).Replace("'", "''") + "' ";
                // Conditions add up level by level. With county text "A (14)" and district text "B
                // (65)", strWhere becomes " AND COUNTY_CD = '14'  AND DISTRICT_CD = '65' ". Levels
                // showing "(wszystkie)" add nothing.
                if (cboDistrict.Text != ALL_COMBINATIONS) strWhere = strWhere + " AND DISTRICT_CD = '" + FindTextInBrackets(cboDistrict.Text).Replace("'", "''") + "' ";
                if (cboMunicipality.Text != ALL_COMBINATIONS) strWhere = strWhere + " AND MUNICIPALITY_CD = '" + FindTextInBrackets(cboMunicipality.Text).Replace("'", "''") + "' ";
                if (cboCommunity.Text != ALL_COMBINATIONS) strWhere = strWhere + " AND COMMUNITY_CD = '" + FindTextInBrackets(cboCommunity.Text).Replace("'", "''") + "' ";
            }
            else
            {
                // The column is qualified with F_PARCEL because the joined tables also have
                // PARCEL_INT_NUM. The region filters above stay unqualified.
                strWhere = " AND F_PARCEL.PARCEL_INT_NUM = " + intParcelIntNum.ToString();
            }

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            // Rows from the previous filter are removed before the new query fills the table.
            dTabParcelsCheck.Clear();
            // Areas are compared after rounding to four decimals. For example, a parcel area of
            // 1.23456 and land uses summing to 1.23461 both round to 1.2346, so UZT11 does not
            // report that parcel.
            string strSQL = "";
            // Every branch of the UNION ALL returns the same ten columns: the four region codes,
            // PARCEL_NR, ERROR_CD, ERROR_MESSAGE, area, TAG and POW2. A branch added here must
            // keep that count and order. ORDER BY 1,2,3,4,5 then sorts by region and parcel
            // number.
            if (parcelCheckMode == ParcelCheckMode.Standard)
                strSQL = "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, 'DZI13' AS ERROR_CD, " +
                         "'Brak właściciela działki' as ERROR_MESSAGE, F_PARCEL.PARCEL_AREA, CAST(NULL AS DOUBLE PRECISION) as TAG, CAST(NULL AS DOUBLE PRECISION) as POW2 " +
                         "FROM F_PARCEL WHERE NOT EXISTS " +
                         "(SELECT PARCEL_NR FROM V_PARCEL_PARTICIPATION" +
                         " WHERE V_PARCEL_PARTICIPATION.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM ) " + strWhere +

                         " UNION ALL " +
                         "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, 'DZI14' AS ERROR_CD, " +
                         "'Suma współudziałów różna od 1' as ERROR_MESSAGE, F_PARCEL.PARCEL_AREA, NULL as TAG, NULL as POW2 " +
                         "FROM F_PARCEL INNER JOIN V_PARCEL_PARTICIPATION ON V_PARCEL_PARTICIPATION.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM " +
                         " WHERE 1 = 1 " + strWhere +
                         " GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " +
                         "F_PARCEL.PARCEL_AREA HAVING round(SUM(part_numerator/part_denominator),4) <> 1" +

                         " UNION ALL " +
                         "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, 'UZT11' AS ERROR_CD, " +
                         "'Suma powierzchni użytków różna od powierzchni działki' as ERROR_MESSAGE, " +
                         "round(F_PARCEL.PARCEL_AREA,4), round(SUM(round(F_PARCEL_LAND_USE.LAND_USE_AREA,4)),4) as TAG, NULL as POW2   " +
                         "FROM F_PARCEL INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM " +
                         " WHERE 1 = 1 " + strWhere +
                         " GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " +
                         "F_PARCEL.PARCEL_AREA " +
                         "HAVING round(F_PARCEL.PARCEL_AREA,4) <> round(SUM(round(F_PARCEL_LAND_USE.LAND_USE_AREA,4)),4)" +

                         " UNION ALL " +
                         "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, 'UZT13' AS ERROR_CD, " +
                         "'Dla danego użytku należy podać klasę gleby' as ERROR_MESSAGE, F_PARCEL.PARCEL_AREA,  NULL as TAG, NULL as POW2    " +
                         "FROM F_PARCEL INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM " +
                         " WHERE UCASE(F_PARCEL_LAND_USE.AREA_USE_CD) IN ('R','PS','Ł') AND SOIL_QUALITY_CD IS NULL " + strWhere +
                         " GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " +
                         "F_PARCEL.PARCEL_AREA" +

                         " UNION ALL " +
                         "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, 'PRZ12' AS ERROR_CD, " +
                         "'Suma powierzchni przywiązanych wydzieleń większa od powierzchni użytku' as ERROR_MESSAGE, " +
                         "F_PARCEL.PARCEL_AREA, NULL as TAG, LAND_USE_AREA as POW2 " +
                         "FROM ((F_PARCEL INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM) " +
                         " INNER JOIN F_AROD_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.PARCEL_INT_NUM AND " +
                         "F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR) " +
                         " WHERE 1 = 1 " + strWhere +
                         " GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, " +
                         "F_PARCEL.PARCEL_AREA, F_PARCEL_LAND_USE.SHAPE_NR, " +
                         "LAND_USE_AREA HAVING ROUND(LAND_USE_AREA,4) < ROUND(SUM(ROUND(AROD_LAND_USE_AREA,4)),4)" +

                         " UNION ALL " +
                         "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, 'PRZ13' AS ERROR_CD, " +
                         "'Niezgodność kodu użytku z rodzajem powierzchni wydzielenia' as ERROR_MESSAGE, " +
                         "F_PARCEL.PARCEL_AREA, NULL as TAG, NULL as POW2 " +
                         "FROM ((((F_PARCEL INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM) " +
                         " INNER JOIN F_AROD_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.PARCEL_INT_NUM AND " +
                         "F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR) " +
                         " INNER JOIN F_SUBAREA ON F_AROD_LAND_USE.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM) " +
                         " INNER JOIN F_AREA_TYPE_DIC ON F_AREA_TYPE_DIC.AREA_TYPE_CD = F_SUBAREA.AREA_TYPE_CD) " +
                         " WHERE F_PARCEL_LAND_USE.AREA_USE_CD <>  F_AREA_TYPE_DIC.AREA_USE_CD " + strWhere +
                         " GROUP BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, " +
                         "PARCEL_NR, " +
                         "F_PARCEL.PARCEL_AREA" +

                         " ORDER BY 1,2,3,4,5 ";
            else
                strSQL = "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, PARCEL_NR, 'SWDE' AS ERROR_CD, " +
                         " FX_SWDE_ERROR.OPIS as ERROR_MESSAGE  FROM F_PARCEL INNER JOIN FX_SWDE_ERROR ON F_PARCEL.PARCEL_INT_NUM  = " +
                         "VAL(FX_SWDE_ERROR.PARCELINTNUM) WHERE 1 = 1 " + strWhere + " ORDER BY 1,2,3,4,5 ";
            // The inner block reports query or binding failures and returns false. The outer
            // finally restores the cursor on every path, including that early return.
            try
            {
                try
                {
                    baseManager.Connection.Fill(strSQL, dTabParcelsCheck);
                    tdbdParcelsCheckList.SetDataBinding(dTabParcelsCheck, "", true);
                }
                catch (Exception ex)
                {
                    Logger.Error("filterButton_Click()", ex);
                    MessageBox.Show("Wystąpił błąd przy odczycie listy błędów!" + Environment.NewLine + ex.Message, "Błąd", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                    // On failure the m_ fields are left unchanged. They keep describing the last
                    // list that loaded.
                    return false;
                }
            }
            finally
            {
                // The cursor is restored whether the query succeeds or fails.
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }

            // In single-parcel mode a parcel with no errors closes the window at once with OK. The
            // caller can read OK as "passed" without the user seeing the list.
            if (intParcelIntNum != 0 && dTabParcelsCheck.Rows.Count == 0)
            {
                // Setting DialogResult before Close makes a caller waiting in ShowDialog receive
                // OK, the same value btnSave_Click returns.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }

            return true;
        }

        /// <summary>
        /// Reloads with the current combo texts, and records that filter only when the query
        /// succeeds.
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

        private void FormParcelsCheck_Activated(object sender, System.EventArgs e)
        {
            // Activated fires every time the window regains focus. bFirstTime, set in Load, limits
            // the automatic load to the first activation.
            if (bFirstTime)
            {
                if (PopulateList())
                {
                    m_County = cboCounty.Text;
                    m_District = cboDistrict.Text;
                    m_Municipality = cboMunicipality.Text;
                    m_Community = cboCommunity.Text;
                }
                // Cleared even when the load fails, so a failed first load is retried only through
                // Filtruj or CommunityAdress.
                bFirstTime = false;
            }
        }

        /// <summary>
        /// strHeader2 is the region line built by btnPrint_Click, and the main title follows the
        /// check mode.
        /// </summary>
        private void PrintGrid(string strHeader2)
        {
            DialogResult dr;
            // Above 500 rows the user is asked first. Yes is the default button.
            if (this.tdbdParcelsCheckList.RowCount > 500)
            {
                dr = MessageBox.Show(this, "Przygotowanie wydruku może potrwać kilka minut. Czy chcesz kontynuować?", this.Text, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                // Choosing No cancels printing before anything is disabled.
                if (dr != System.Windows.Forms.DialogResult.Yes) return;
            }

            string strHeader;
            if (parcelCheckMode == ParcelCheckMode.Swde)
                strHeader = "WYKAZ BŁĘDÓW IMPORTU Z FORMATU SWDE";
            else
                strHeader = "KONTROLA DZIAŁEK EWIDENCYJNYCH";

            // The buttons and grid are disabled during printing and re-enabled in finally, even if
            // printing throws.
            pnlBottom.Enabled = false;
            this.tdbdParcelsCheckList.Enabled = false;
            try
            {
                TalvaVo.ComponentOne.Print.PrintDocument.PrintTrueGrid(strHeader, strHeader2, tdbdParcelsCheckList, false);
            }
            finally
            {
                pnlBottom.Enabled = true;
                this.tdbdParcelsCheckList.Enabled = true;
            }
        }

        /// <summary>
        /// Uses the m_ fields rather than the combo texts, so the header describes the list
        /// actually shown even if the combos were changed since.
        /// </summary>
        private void btnPrint_Click(object sender, System.EventArgs e)
        {
            string strHeader = "";

            // The header joins the remembered codes with "-" and uses asterisks for "all". For
            // example, county "14" with every other level "all" gives "14-**-***-**".
            if (m_County != ALL_COMBINATIONS) strHeader = FindTextInBrackets(m_County);
            else strHeader = strHeader + "**";
            if (m_District != ALL_COMBINATIONS) strHeader = strHeader + "-" + FindTextInBrackets(m_District);
            else strHeader = strHeader + "-**";
            if (m_Municipality != ALL_COMBINATIONS) strHeader = strHeader + "-" + FindTextInBrackets(m_Municipality);
            else strHeader = strHeader + "-***";
            if (m_Community != ALL_COMBINATIONS) strHeader = strHeader + "-" + FindTextInBrackets(m_Community);
            else strHeader = strHeader + "-**";

            PrintGrid(strHeader);
        }

        /// <summary>
        /// Callers test for "(wszystkie)" before calling, because that text would otherwise return
        /// the word inside its own brackets.
        /// </summary>
        private string FindTextInBrackets(string sText)
        {
            int HPos;
            int FPos;
            string strReturn = "";
            // This returns the text between the first "(" and the first ")". It returns an empty
            // string when either is missing or ")" comes first. For example, "Kraków (1261)" gives
            // "1261".
            HPos = sText.IndexOf("(");
            FPos = sText.IndexOf(")");
            if (HPos >= 0 && FPos >= 0 && FPos > HPos) strReturn = sText.Substring(HPos + 1, FPos - HPos - 1);
            return strReturn;
        }

        private void tdbdParcelsCheckList_Enter(object sender, System.EventArgs e)
        {
            // Uncommitted combo changes are dropped when the user moves to the grid, so the combos
            // again show the filter the list was built with.
            if (cboCounty.Text != m_County) cboCounty.Text = m_County;
            // Setting Text from code raises no SelectionChangeCommitted, so the district,
            // municipality and community views keep the row filters from the last committed
            // choice.
            if (cboDistrict.Text != m_District) cboDistrict.Text = m_District;
            if (cboMunicipality.Text != m_Municipality) cboMunicipality.Text = m_Municipality;
            if (cboCommunity.Text != m_Community) cboCommunity.Text = m_Community;
        }

        /// <summary>
        /// OK here matches the result of the automatic close in PopulateList when the parcel shows
        /// no errors.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // In single-parcel mode Save returns OK and Cancel returns Cancel to the caller.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Returns Cancel to a caller waiting in ShowDialog.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
    }
}
