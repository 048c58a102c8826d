/*
 * A WinForms user control for viewing and editing a stand's taxation description. It binds several
 * C1 TrueDBGrid grids to tables of a typed DataSet, reads single values and lookup lists directly
 * through an IDBMBaseManager connection, and adds or deletes whole descriptions. The host must
 * assign BaseManager first, because that fills the dictionaries and every later query uses its
 * connection. CommunityAdress then resolves county, district, municipality and community codes to
 * names, and ArodesIntNum picks the record. The control starts read-only; AddNewSubarea switches
 * it to editing with a prepared forest address, DeleteTaxDescription removes a record and its
 * related rows in one transaction, and setGtdDict rebuilds a species-list drop-down from the
 * forest objective table.
 */
using System;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.Logging;
using TalvaVo.Windows.Components;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.ComponentOne.Windows;
using TalvaVo.ForesTax.Windows.Controls;

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
    public partial class TaxDescriptionEditor : UserControl
    {
        public const string CONFIGURATION_SECTION_NAME = "taxDescriptionSection";

        /// <summary>
        /// Phenomena code values kept as fixed text; they must match the stored codes character for
        /// character, including the Polish letter and the space in the second one.
        /// </summary>
        private const string PHENOMENA_CD_TREE_SPECIES = "DRZEWO";
        private const string PHENOMENA_CD_PLANT_DIC = "PŁAT ROŚ";

        private System.ComponentModel.IContainer components;
        private ContextMenu ctxMnuArodCue;
        private ContextMenu ctxMnuArodStoreySpecies;
        private DataColumn dataColumn4;
        private DataColumn dataColumn5;
        private DataColumn dataColumn6;
        private DataColumn dataColumn7;
        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataColumn dataColumn3;
        private DataColumn dataColumn8;
        private DataColumn dataColumn9;
        private DataColumn dataColumn10;
        private DataColumn dataColumn11;
        private DataColumn dataColumn13;
        private DataColumn dataColumn12;
        private DataColumn dataColumn14;
        private DataColumn dataColumn16;
        private DataColumn dataColumn18;
        private DataColumn dataColumn20;
        private DataColumn dataColumn21;
        private DataColumn dataColumn22;
        private DataColumn dataColumn23;
        private DataColumn dataColumn24;
        private DataColumn dataColumn25;
        private DataColumn dataColumn27;
        private DataColumn dataColumnVolumeTemp;
        private DataColumn dataColumn28;
        private DataColumn dataColumn29;
        private DataColumn dataColumn30;
        private DataColumn dataColumn31;
        private DataColumn dataColumn32;
        private DataColumn dataColumn33;
        private DataColumn dataColumn34;
        private DataColumn dataColumn35;
        private DataColumn dataColumn36;
        private DataColumn dataColumn37;
        private DataColumn dataColumn38;
        private DataColumn dataColumn39;
        private DataColumn dataColumn40;
        private DataColumn dataColumn41;
        private DataColumn dataColumn42;
        private DataColumn dataColumn47;
        private DataColumn dataColumn49;
        private DataColumn dataColumn50;
        private DataColumn dataColumn52;
        private DataColumn dataColumn53;
        private DataColumn dataColumn54;
        private DataColumn dataColumn55;
        private DataColumn dataColumn56;
        private DataColumn dataColumn57;
        private DataColumn dataColumn58;
        private DataColumn dataColumn59;
        private DataColumn dcZageszczenie;
        private DataColumn dcJakHod;
        private DataColumn dcLokaliz;
        private DataColumn dcJakTechn;
        private DataColumn dcPrzyrost;
        private DataColumn dColSubareaArodesIntNum;
        private DataColumn dColSubareaSubArea;
        private DataColumn dColSubareaAreaTypeCD;
        private DataColumn dColSubareaStandStructCd;
        private DataColumn dColSubareaDamageDegreeCd;
        private DataColumn dColSubareaCauseCd;
        private DataColumn dColSubareaSiteTypeCd;
        private DataColumn dColSubareaMoistureCd;
        private DataColumn dColDegradationCd;
        private DataColumn dColSubareaSoilSubtypeCd;
        private DataColumn dColSoilPecCd;
        private DataColumn dColSubareaReliefCd;
        private DataColumn dColSubareaPositionCd;
        private DataColumn dColSubareaSlopeCd;
        private DataColumn dColSubareaExposureCd;
        private DataColumn dColSubareaVegCoverCd;
        private DataColumn dColSubareaPlantCommCd;
        private DataColumn dColSiteTypeArodSoilId;
        private ComponentOne.Windows.Components.DictionaryDropDown dictCboArodStoreySpecies;
        private ComponentOne.Windows.Components.DictionaryDropDown dictCboSiteTypeDesc;
        private ComponentOne.Windows.Components.DictionaryDropDown dictCboSubareaDesc;
        private ComponentOne.Windows.Components.DictionaryDropDown dictCboArodCue;
        private DataSet dSetTaxDesc;
        private DataTable dTabArodCue;
        private DataTable dTabArodStoreySpecies;
        private DataTable dTabSiteTypeArodGoal;
        private DataTable dTabSubareaArodCategory;
        private DataTable dTabSubarea;
        private DataTable dTabSubareaArodStandPec;
        private DataTable dTabSiteTypeArodSoil;
        private DataTable dTabArodPhenomena;
        private DataTable dTabArodSpecAreaSparea;
        private DataTable dTabArodLandUse;
        private DataView dViewArodCue;
        private DataView dViewArodStoreySpecies;
        private DataView dViewSubareaProtFormDic;
        private DataView dViewSiteTypeArodSoilDict;
        private DataView dViewSiteTypeArodGoalDict;
        private DataView dViewArodLandUse;
        private ForesTaxDictionariesDS foresTaxDictDS;
        private MenuItem miArodCueInsertBefore;
        private MenuItem miArodCueInsertAfter;
        private MenuItem miArodStoreySpeciesInsertBefore;
        private MenuItem miArodStoreySpeciesInsertAfter;
        private Label lblArodStoreySpecies;
        private Label lblSiteTypeDesc;
        private Label lblSubareaDescription;
        private MessageBoxDialog msgBoxDlg;
        private Panel pnlArodStoreySpecies;
        private Panel pnlSubareaDescription;
        private Panel pnlSiteTypeDesc;
        private TabControl tabCtlPages;
        private TabPage tabPgFirst;
        private C1TrueDBGrid trueGridArodStoreySpecies;
        private C1TrueDBGrid trueGridSiteTypeDesc;
        private C1TrueDBGrid trueGridSubareaDesc;
        private TrueGridUtils trueGridSubareaDescUtils;
        private TrueGridUtils trueGridSiteTypeDescUtils;
        private C1TrueDBDropdown trueCboSiteTypeArodGoalDict;
        private C1TrueDBGrid trueGridSiteTypeArodGoal;
        private C1TrueDBDropdown trueCboSiteTypeArodSoilDict;
        private C1TrueDBGrid trueGridSiteTypeArodSoil;

        /// <summary>
        /// True while a new description is being added; AddNewSubarea sets it and AddNewRecordMode
        /// reports it.
        /// </summary>
        private bool addNewRecord;
        private string adressForest;
        private string communityAdress;

        /// <summary>
        /// Database access behind every query in this control; null until the host assigns
        /// BaseManager, and AddNewSubarea and DeleteTaxDescription refuse to run unless it is set
        /// and its connection is open.
        /// </summary>
        IDBMBaseManager baseManager = null;
        private string dViewArodPhenomenaDictRowFilter;
        bool isSubareaSelected;
        /// <summary>
        /// Starts true, so a first call setGtdDict(true, false) changes nothing; pass force as true
        /// to build the list the first time.
        /// </summary>
        bool isGtdDict = true;
        int lastTabPageIndex;
        /// <summary>
        /// Current edit state; the constructor leaves it true, and AddNewSubarea refuses to start
        /// while it is false.
        /// </summary>
        bool readOnly;
        /// <summary>
        /// Backing table for the species-list drop-down; setGtdDict adds its single column on first
        /// use and clears its rows on each rebuild.
        /// </summary>
        System.Data.DataTable gtdDictTab = new System.Data.DataTable();
        /// <summary>
        /// -1 means no record is selected; DeleteTaxDescription only acts when this is zero or
        /// more.
        /// </summary>
        int arodesIntNum = -1;

        DataColumn dataColumn79;
        DataColumn dataColumn82;
        DataColumn dataColumn83;
        DataColumn dataColumn85;
        DataColumn dataColumn86;
        DataColumn dataColumn87;
        DataView dViewSubareaArodStandPecDict;
        private Panel pnlArodLandUse;
        private C1TrueDBGrid trueGridArodLandUse;
        private Label lblArodLandUse;
        private TabPage tabPgSecond;
        private C1TrueDBDropdown trueCboArodPhenomenaDict;
        private System.Data.DataView dViewArodSpecAreaSparea;
        private Panel pnlArodPhenomena;
        private Label lblArodPhenomena;
        private C1TrueDBGrid trueGridArodPhenomena;
        private Panel pnlArodSpecAreaSparea;
        private Label lblArodSpecAreaSparea;
        private C1TrueDBGrid trueGridArodSpecAreaSparea;
        private System.Data.DataView dViewArodPhenomenaDict;
        private Panel pnlSubareaInfo;
        private TextBox txtSubareaInfo;
        private Label lblSubareaInfo;
        private Panel pnlArodExperArea;
        private C1TrueDBGrid trueGridArodCue;
        private Label lblArodCue;
        DataColumn dataColumn61;
        /// <summary>
        /// Visibility switches; the last four start true and the others start false.
        /// </summary>
        private bool m_showDamageDesc;
        private bool m_showHabitatDesc;
        private bool m_showTerrainDesc;
        private bool m_showDeadWood = true;
        private bool m_showLocal = true;
        private bool m_showSilvQuality = true;
        private bool m_showTreeStock = true;
        private bool m_showArodCategory;
        /// <summary>
        /// Codes parsed from CommunityAdress; they stay empty until that setter gets a non-empty
        /// value, and AddNewSubarea builds the new forest address from them.
        /// </summary>
        private string m_strCountyNr = string.Empty;
        private string m_strDistrictNr = string.Empty;
        private string m_strMunicipalityNr = string.Empty;
        private string m_strCommunityNr = string.Empty;
        /// <summary>
        /// Names looked up from the codes in the CommunityAdress setter; empty when no matching row
        /// exists.
        /// </summary>
        private string m_strCommunityName = string.Empty;
		private string m_strMunicipalityName = string.Empty;
        System.Data.DataView dViewArodSpecAreaSpareaDict;
		System.Data.DataView dViewSubareaArodCategoryDict;
        private C1TrueDBDropdown trueCboSubareaArodCategoryDict;
        private C1TrueDBGrid trueGridSubareaArodCategory;
        private Timer timer;
        private ComponentOne.Windows.Components.DictionaryDropDown dictCboArodPhenomena;
        DataColumn dataColumn60;
        DataColumn dataColumn63;
        DataColumn dcLTValue;

        private int m_dropDownColumn;
        private int m_dropDownSplit;
        private C1TrueDBGrid m_dropDownDataGrid;
        private C1TrueDBDropdown trueCboParcelLandUseDict;
        private System.Data.DataView dViewSoilQualityDic;
        private Panel pnlSubareaProperties;
        private TextBox txtCommunity;
        private Label lblCommunity;
        private TextBox txtMunicipality;
        private Label label1;
        private AdressForestBox adrBoxAdressForest;
        private Label lblAdressForest;
        private TextBox txtSubArea;
        private Label lblSubArea;
        private ForesTaxFilteredArodesDS foresTaxFilteredArodesDS1;
        private C1TrueDBDropdown trueCboParcelDict;
        private System.Data.DataView dViewParcelDict;
        private DataTable dTabParcel;
        private DataColumn dataColumn15;
        private DataColumn dataColumn17;
        private DataTable dTabParcelLandUse;
        private DataColumn dataColumn19;
        private DataColumn dataColumn26;
        private DataColumn dataColumn43;
        private DataColumn dataColumn44;
        private DataColumn dataColumn45;
        private DataColumn dataColumn46;
        private DataColumn dataColumn48;
        private TabPage tabPgThird;
        private C1TrueDBGrid trueGridParcelParticipation;
        private DataView dViewVParcelParticipation;
        private DataTable dTabVParcelParticipation;
        private DataColumn dataColumn51;
        private DataColumn dataColumn62;
        private DataColumn dataColumn64;
        private DataColumn dataColumn65;
        private DataColumn dataColumn66;
        private DataColumn dataColumn67;
        private DataColumn dataColumn68;
        private DataColumn dataColumn69;
        private DataColumn dataColumn70;
        private DataColumn dataColumn71;
        private DataColumn dataColumn72;
        private DataColumn dataColumn73;
        private Label label2;
        private MenuItem miArodStoreySpeciesInsertGBefore;
        private MenuItem miArodStoreySpeciesInsertGAfter;
        private MenuItem miArodStoreySpeciesSeparator2;
        DataView m_siteTypeDescDictView;
        DataView m_arodStoreySpeciesDictView;
        DataView m_subareaDescDictView;

        C1TrueDBDropdown arodStoreySpeciesDictTrueDBDropdown;
        C1TrueDBDropdown siteTypeDescTrueDBDropdown;
        C1TrueDBDropdown arodCueDictTrueDBDropdown;
        DataView m_arodCueDictView;
        C1TrueDBDropdown arodSpecSpareaDictTrueDBDropdown;
        DataView m_arodSpecSpareaDictView;
        C1TrueDBDropdown subareaDescTrueDBDropdown;
        private C1TrueDBGrid trueGridSubareaArodStandPec;
        private C1TrueDBDropdown trueCboSubareaArodStandPecDict;
        DataColumn dataColumn74;
        private TabPage tabPage1;
        private TaxDescMeasureData taxDescMeasureData1;
        private DataView dViewParcelLandUseDict;
        DataColumn dataColumn75;
        /// <summary>
        /// Drop-down that setGtdDict binds to gtdDictView and attaches to column 7 of
        /// trueGridSubareaDesc while the species-list mode is on.
        /// </summary>
        C1TrueDBDropdown gtdDictDropDown;
        private DataView gtdDictView;
        
        private bool fullSpecDict = false;
        #region Constructors

        public TaxDescriptionEditor()
        {
            // Designer setup must run first, because every later statement uses the grids and
            // tables it creates.
            InitializeComponent();

            this.addNewRecord = false;
            this.adressForest = string.Empty;
            this.dViewArodPhenomenaDictRowFilter = string.Empty;
            this.isSubareaSelected = false;

            // Helper objects wrapping the two description grids; they are created once here and
            // live as long as the control.
            trueGridSubareaDescUtils = new TrueGridUtils(trueGridSubareaDesc);
            trueGridSiteTypeDescUtils = new TrueGridUtils(trueGridSiteTypeDesc);

            // The control starts read-only; ApplyReadOnly at the end pushes this state onto the
            // controls after the four grids are bound and the two dictionary drop-downs are set
            // up.
            this.readOnly = true;
            // zaladowanie danych w odpowiednich zakladkach
            trueGridSubareaArodCategory.SetDataBinding(dTabSubareaArodCategory, string.Empty, true);
            trueGridSubareaArodStandPec.SetDataBinding(dTabSubareaArodStandPec, string.Empty, true);
            trueGridSiteTypeArodSoil.SetDataBinding(dTabSiteTypeArodSoil, string.Empty, true);
            trueGridSiteTypeArodGoal.SetDataBinding(dTabSiteTypeArodGoal, string.Empty, true); 

            InitializeDictCboSubareaDesc();
            InitializeDictCboSiteTypeDesc();

            ApplyReadOnly();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Data akceptacji opisu taksacyjnego
        /// </summary>
        public object AcceptDat
        {
            get
            {
                // Only the first row of dTabSubarea is read; with no rows the result is null, and
                // an empty column in that row yields DBNull.Value rather than null.
                DataRowCollection dataRows = dTabSubarea.Rows;
                if (dataRows.Count == 0) return null;
                DataRow dataRow = dataRows[0];
                return dataRow["ACCEPT_DAT"];
            }
        }

        /// <summary>
        /// Uzyskanie informacji czy bieżący tryb to tryb dodawania nowego opisu taksacyjnego (strata wydzieleń).
        /// </summary>
        /// <remarks>Zwraca true jeżeli bieżący tryb to tryb dodawania.</remarks>
        public bool AddNewRecordMode
        {
            get { return addNewRecord; }
        }

        // Properties
        public string AdressForest
        {
            // Nothing in this file assigns the field, so it stays an empty string; AddNewSubarea
            // declares a local of the same name.
            get { return adressForest; }
        }

        public string CommunityAdress
        {
            set
            {
                this.communityAdress = value;

                // An empty value stores the text but leaves the earlier codes and names as they
                // were.
                if (this.communityAdress.Length > 0)
                {
                    // The parts are taken by position: index 0 is the county, 1 the district, 2
                    // the municipality and 3 the community.
                    string[] comParts = AdressForestBox.GetPartsCommunity(value);

                    m_strCountyNr = comParts[0];
                    m_strDistrictNr = comParts[1];
                    m_strMunicipalityNr = comParts[2];
                    m_strCommunityNr = comParts[3];

                    // Names are cleared before the lookups so that codes with no matching row end
                    // with an empty name instead of the previous community's name.
                    m_strCommunityName = string.Empty;
					m_strMunicipalityName = string.Empty;

                     // Each code goes through EscapeSqlLiteral before it is placed inside a quoted
                     // literal of the query text; the query runs on baseManager, which must
                     // already be assigned.
                     string sqlCommand = string.Format("SELECT MUNICIPALITY_NAME FROM F_MUNICIPALITY WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}'", 
                        EscapeSqlLiteral(m_strCountyNr), 
                        EscapeSqlLiteral(m_strDistrictNr), 
                        EscapeSqlLiteral(m_strMunicipalityNr));

                    object municDesc = baseManager.Connection.ExecuteScalar(sqlCommand);
                    // ExecuteScalar gives null when no row matches and DBNull.Value for a NULL
                    // column; both leave the name empty.
                    if (municDesc != null && municDesc != DBNull.Value)
                    {
                        m_strMunicipalityName = (string)municDesc;
                    }

					sqlCommand = string.Format(
                        "SELECT COMMUNITY_NAME FROM F_COMMUNITY WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}' AND COMMUNITY_CD='{3}'",
                        EscapeSqlLiteral(m_strCountyNr),
                        EscapeSqlLiteral(m_strDistrictNr),
                        EscapeSqlLiteral(m_strMunicipalityNr),
                        EscapeSqlLiteral(m_strCommunityNr));

                    object commDesc = baseManager.Connection.ExecuteScalar(sqlCommand);
                    if (commDesc != null && commDesc != DBNull.Value)
                    {
                        m_strCommunityName = (string)commDesc;
                    }

					// The land-use dictionary is rebuilt after the codes and names change, so it
					// is built with the new community.
					InitializeDictCboArodLandUse();
                }
            }
        }

        /// <summary>
        /// Klucz podstawowy tablicy "Opis taksacyjny wydzielenia w opisie gospodarczym"
        /// </summary>
        public int ArodesIntNum
        {
            get { return arodesIntNum; }
            set
            { 
                // HasViewPermission returns true, so the value is stored whenever it differs;
                // assigning the same number does nothing, and the setter itself loads no data.
                if (HasViewPermission && arodesIntNum != value) 
                {
                    this.arodesIntNum = value;
                }
            }
        }

        /// <summary>
        /// Ustawienie parametru zawierającego połączenie do bazy danych
        /// </summary>
        /// <value>Obiekt klasy implementującej IDBMBaseManager</value>
        public IDBMBaseManager BaseManager
        {
            set 
            {
                // Dictionaries are filled only when a different, non-null manager is assigned;
                // assigning null drops the reference but keeps what was already loaded.
                if (baseManager != value)
                {
                    baseManager = value;
                    if (baseManager != null)
                    {
                        FillDictionaries();
                    }
                }
            }
        }

        /// <summary>
        /// Data sprawdzenia opisu taksacyjnego przez okręgowego urzędnika nadzoru nad lasami
        /// </summary>
        public object CheckDat
        {
            get
            {
                DataRowCollection dataRows = dTabSubarea.Rows;
                if (dataRows.Count == 0) return null;

                DataRow dataRow = dataRows[0];
                return dataRow["CHECK_DAT"];
            }
        }

        /// <summary>
        /// Uzyskanie informacji czy użytkownik ma uprawnienia do dodawania rekordów do tablicy opisów taksacyjnych.
        /// </summary>
        public bool HasAddNewPermission
        {
            get
            {
                // Returns true unconditionally, so the permission check in AddNewSubarea never
                // throws.
                return true;
            }
        }

        /// <summary>
        /// Uzyskanie informacji czy użytkownik ma uprawnienia do usuwania rekordów w tablicy opisów taksacyjnych.
        /// </summary>
        public bool HasDeletePermission
        {
            // Returns true unconditionally, so DeleteTaxDescription never stops at its permission
            // check.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Uzyskanie informacji czy użytkownik ma uprawnienia do edycji rekordów w tablicy opisów taksacyjnych.
        /// </summary>
        public bool HasEditPermission
        {
            // Returns true unconditionally, which lets the ReadOnly setter switch to editing
            // without throwing.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Uzyskanie informacji czy użytkownik ma uprawnienia do czytania rekordów w tablicy opisów taksacyjnych.
        /// </summary>
        public bool HasViewPermission
        {
            // Returns true unconditionally, so ArodesIntNum accepts every new value.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Uzyskanie informacji czy wybrano wydzielenie.
        /// </summary>
        public bool IsSubareaSelected
        {
            get { return isSubareaSelected; }
        }

        // Properties
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                // Only switching to editable is checked; making the control read-only is always
                // allowed, and the actual switching is left to SetReadOnly.
                if (!value && !this.HasEditPermission)
                {
                    throw new Exception("Brak uprawnień do edycji opisu taksacyjnego!");
                }
                SetReadOnly(value);
            }
        }

        public int ActivePage
        {
            get
            {
                // ActivePage is one-based: tab index 0 reads as 1 and setting 3 selects index 2;
                // with no tab selected SelectedIndex is -1, which reads as 0.
                return this.tabCtlPages.SelectedIndex + 1;
            }

            set
            {
                if (this.tabCtlPages.SelectedIndex != value - 1)
                {
                    this.tabCtlPages.SelectedIndex = value - 1;
                }
            }
        }
        #endregion Public Properties

        /// <summary>
        /// Switches column 7 of the subarea description grid between a drop-down of species lists
        /// and a plain button, rebuilding the list each time it is turned on.
        /// </summary>
        public void setGtdDict(bool dict, bool force)
        {
            // Since != binds tighter than the non-short-circuit |, this reads (isGtdDict != dict)
            // | force: work is done when the mode changes or when force is true.
            if (this.isGtdDict != dict | force)
            {
                this.isGtdDict = dict;
                // Rows are cleared first, so a failed read leaves an empty or partial list, not
                // the previous one.
                gtdDictTab.Clear();
                if (this.isGtdDict)
                {
                    if (gtdDictTab.Columns.Count == 0)
                    {
                        gtdDictTab.Columns.Add("AROD_GOAL_SPEC_CD_LIST");
                    }

                    // gtdList collects one group's species, prevCond holds that group's
                    // CONDITION_NR with -1 meaning none yet, and gtd is the one-element array
                    // reused for each Rows.Add.
                    string gtdList = "";
                    int prevCond = -1;
                    string[] gtd = new string[1];

                    IDataReader gtdDataReader = null;
                    try
                    {
                        // Ordering by CONDITION_NR and then OBJ_RANK_ORDER keeps each condition's
                        // species together and in rank order, which the grouping below depends on.
                        gtdDataReader = baseManager.Connection.ExecuteReader("SELECT CONDITION_NR, SPECIES_CD, OBJ_RANK_ORDER FROM F_FOREST_OBJECTIVE ORDER BY CONDITION_NR, OBJ_RANK_ORDER ");
                        while (gtdDataReader.Read())
                        {
                            int actCond = gtdDataReader.GetInt32(0);
                            string spec = "";
                            if (!gtdDataReader.IsDBNull(1))
                            {
                                spec = gtdDataReader.GetString(1).Trim();
                            }
                            // A new condition number closes the previous group: its list is added
                            // unless it is empty or already present, and a new group starts with
                            // this row's species.
                            if (prevCond != actCond)
                            {
                                if (gtdList.Length > 0 && !FindInGtd(gtdDictTab, gtdList))
                                {
                                    if (gtdList.Length > 0)
                                    {
                                        gtd[0] = gtdList;
                                        gtdDictTab.Rows.Add(gtd);
                                    }
                                }
                                if (spec.Length > 0)
                                {
                                    gtdList = spec;
                                }
                                prevCond = actCond;
                            }
                            else
                            {
                                // Rows with the same condition are appended after a single space,
                                // so species keep their rank order within the string.
                                gtdList += " " + spec;
                            }
                        }
                        // The last group has no following condition to close it, so it is added
                        // here under the same rules. Example: rows (1,SO), (1,DB), (2,BK), (3,SO),
                        // (3,DB) give "SO DB" and "BK"; group 3 repeats "SO DB" and is skipped.
                        if (gtdList.Length > 0 && !FindInGtd(gtdDictTab, gtdList))
                        {
                            gtd[0] = gtdList;
                            gtdDictTab.Rows.Add(gtd);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Read errors are shown to the user and not rethrown; the view below is
                        // still built from whatever rows were added before the failure.
                        System.Windows.Forms.MessageBox.Show(ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        if (gtdDataReader != null)
                        {
                            // The reader is disposed on both the success and the error path,
                            // releasing it before the view is bound.
                            gtdDataReader.Dispose();
                        }
                    }

                    // A new sorted view is bound on every rebuild, so the drop-down lists the
                    // species strings in sort order rather than by condition number.
                    gtdDictView = new DataView(gtdDictTab);
                    gtdDictView.Sort = "AROD_GOAL_SPEC_CD_LIST";
                    gtdDictDropDown.SetDataBinding(gtdDictView, "", true);
                    // Column 7 of the first split loses its button and gets the drop-down; the
                    // index must match the grid's column layout.
                    trueGridSubareaDesc.Splits[0].DisplayColumns[7].Button = false;
                    trueGridSubareaDesc.Columns[7].DropDown = gtdDictDropDown;
                }
                else
                {
                    // Turning the list off reverses both settings: the drop-down is detached and
                    // the button shown again.
                    trueGridSubareaDesc.Columns[7].DropDown = null;
                    trueGridSubareaDesc.Splits[0].DisplayColumns[7].Button = true;
                }
            }
        }

        /// <summary>
        /// Linear scan that compares the first column's text with ordinal, case-sensitive ==; with
        /// n groups, building the list takes on the order of n squared comparisons.
        /// </summary>
        private bool FindInGtd(System.Data.DataTable gtdDictTab, string gtdString)
        {
            for (int j = 0; j < gtdDictTab.Rows.Count; j++)
            {
                if (gtdDictTab.Rows[j][0].ToString() == gtdString)
                {
                    return true;
                }
            }
            return false;
        }

        #region Public Methods

        //Metody publiczne UserControl'a :
        //  - dodanie nowego opisu taksacyjnego (strata wydzieleń),
        //  - usunięcie opisu taksacyjngo,

        /// <summary>
        /// Dodawanie nowego opisu taksacyjngo (straty wydzieleń)
        /// </summary>
        public void AddNewSubarea()
        {
            // The three checks (permission, open connection, no edit in progress) run before any
            // state changes, so a throw leaves the control as it was.
            if (!HasAddNewPermission)
            {
                throw new Exception("Brak uprawnień do dodania opisu taksacyjnego!");
            }

            if (baseManager == null || baseManager.Connection.State != System.Data.ConnectionState.Open)
            {
                throw new Exception("Brak otwartego połączenia z bazą danych!");
            }
           
            if (!this.readOnly)
            {
                throw new Exception("Nie można dodać nowego opisu do czasu zakończenia bieżącej edycji!");
            }

            // The add flag is set before SetReadOnly(false), so whatever runs during that switch
            // already sees add mode.
            this.addNewRecord = true;
            //Zmiana trybu edycji
            SetReadOnly(false);

            // ustawienie adresu leśnego
            string adressForest = string.Empty;

            // fieldArea joins the county text from DBUtils.GetCounty, the district, municipality
            // and community codes, a dash and two spaces; the full address then adds "-", an empty
            // part, "-", another empty part and "00". With county text C and codes 02, 03, 04 this
            // gives "C020304-  --00".
            string fieldArea = string.Concat(DBUtils.GetCounty(DBUtils.CountyEnum.Nr, m_strCountyNr), m_strDistrictNr, m_strMunicipalityNr, m_strCommunityNr, @"-", @"  ");
            
            adressForest = string.Concat(
                fieldArea,
                @"-",
                string.Empty,
                @"-",
                string.Empty,
                @"00");

            // The address box is made editable, the grid cursor parked and the description
            // refreshed; only after that is the prepared address written into the box and given
            // focus.
            adrBoxAdressForest.ReadOnly = false;
            this.ParkGridCursorPosition();
            this.RefreshTaxDescription();
            
            adrBoxAdressForest.SetAdressForest(adressForest);
            adrBoxAdressForest.Focus();
        }

        /// <summary>
        /// Usuniecie opisu taksacyjngo
        /// </summary>
        public void DeleteTaxDescription()
        {
            if (!HasDeletePermission)
            {
                throw new Exception("Brak uprawnień do usuwania opisu taksacyjnego!");
            }

            if (baseManager == null || baseManager.Connection.State != System.Data.ConnectionState.Open)
            {
                throw new Exception("Brak otwartego połączenia z bazą danych!");
            }

            // With no record selected (arodesIntNum still -1) the method returns without touching
            // the database.
            if (arodesIntNum >= 0)
            {
                IDBMConnection connection = baseManager.Connection;
                // All deletions and the update call share this one transaction, so either all of
                // them take effect or none does.
                IDbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Order: rows related to the subarea first, then the subarea row, then the
                    // arodes row, all keyed by arodesIntNum, followed by
                    // ForesTaxUtility.Update_AKTUALIZACJA_DANYCH_DATA.
                    DeleteSubareaRelated(connection, arodesIntNum, true);
                    // The templates are formatted with the integer key, so that part of the SQL
                    // text holds only the number's digits.
                    connection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_SUBAREA_TEMPLATE, arodesIntNum));
                    baseManager.Connection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_ARODES_TEMPLATE, arodesIntNum));
                    ForesTaxUtility.Update_AKTUALIZACJA_DANYCH_DATA(baseManager);
                    transaction.Commit();
                }
                catch (Exception exc)
                {
                    // Any failure is logged, the transaction rolled back and the exception
                    // rethrown with its original stack; on both paths the control's fields,
                    // arodesIntNum included, stay unchanged.
                    Logger.Error("DeleteTaxDescription()", exc);
                    transaction.Rollback();
                    throw;
                }
            }
        }

        #endregion Public Methods
    }
}
