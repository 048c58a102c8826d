/*
 * A dialog that builds Excel workbooks of forest reports for one land-register community, or for
 * every community of a chosen municipality, on a background thread. SetParams supplies the
 * database manager and fills the combo list through RefreshCommunityDicFilter. The Generate button
 * calls GenerateGroupReports, which starts one of two thread entry points. Both entry points
 * funnel into GenerateGroupReportForCommunity. The worker only writes progress counters and a
 * result string into fields, and a one-second timer on the UI thread polls them and finishes the
 * run when the string becomes non-empty. Static fields keep the report choices, the sort index and
 * the target folder for the next instance of the form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Configuration;
using C1.Win.C1Preview;
using C1.C1Preview;
using TalvaVo.Configuration;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.Logging;
using TalvaVo.Windows.Components;
using C1.C1Excel;

namespace TalvaVo.ComponentOne.Print.Forms
{
    public class FormCommunityGroupReports : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lists every community that has parcels with land use tied to a subarea, with the name
        /// aliased to "name" so it lands in the fifth column of communityDicTable next to the four
        /// code columns.
        /// </summary>
        private const string c_sqlSelectFromCommunityExpression =
            "SELECT DISTINCT FP.county_cd, FP.district_cd, FP.municipality_cd, FP.community_cd, FC.community_name AS name " +
            "FROM F_AROD_LAND_USE FALU, F_PARCEL FP, F_SUBAREA FS, F_COMMUNITY FC " +
            "WHERE FALU.parcel_int_num=FP.parcel_int_num AND " +
            "FALU.arodes_int_num=FS.arodes_int_num AND " +
            "FP.county_cd=FC.county_cd AND FP.district_cd=FC.district_cd AND FP.municipality_cd=FC.municipality_cd AND FP.community_cd=FC.community_cd " +
            "ORDER BY FP.county_cd, FP.district_cd, FP.municipality_cd, FP.community_cd";
        /// <summary>
        /// Damage-degree dictionary; it is loaded into the data set of every community report,
        /// whatever reports are selected.
        /// </summary>
        private const string c_selectFromDamageDegrDicSqlExpression =
            "SELECT DAMAGE_DEGREE_CD, DAMAGE_DEGREE_NAME " +
            "FROM F_DAMAGE_DEGR_DIC " +
            "ORDER BY DAMAGE_DEGREE_CD";
        /// <summary>
        /// Municipality-level rows have no community_cd column, so the code later treats rows whose
        /// community_cd is DBNull as municipality entries.
        /// </summary>
        private const string c_sqlSelectFromMunicipalityExpression =
            "SELECT DISTINCT FP.county_cd, FP.district_cd, FP.municipality_cd, FM.municipality_name AS name " +
            "FROM F_AROD_LAND_USE FALU, F_PARCEL FP, F_SUBAREA FS, F_MUNICIPALITY FM " +
            "WHERE FALU.parcel_int_num=FP.parcel_int_num AND " +
            "FALU.arodes_int_num=FS.arodes_int_num AND " +
            "FP.county_cd=FM.county_cd AND FP.district_cd=FM.district_cd AND FP.municipality_cd=FM.municipality_cd " +
            "ORDER BY FP.county_cd, FP.district_cd, FP.municipality_cd";
        /// <summary>
        /// Placeholders {0} to {3} take county, district, municipality and community codes, passed
        /// through EscapeSqlLiteral first; rows come ordered by arodes, then storey rank, then
        /// species rank.
        /// </summary>
        private const string c_selectTaxDescArodStoreySpeciesSqlTemplate =
            "SELECT DISTINCT FAS.storey_rank_order, FAS.storey_cd, FAS.standdensity_index, FAS.density_cd, " +
            "FSS.species_rank_order, FSS.species_cd, FSS.part_cd, FSS.species_age, FSS.bhd, FSS.height, FSS.site_class_cd, FSS.volume, FAS.arodes_int_num, FAS.mixture_cd " +
            "FROM ( ( F_PARCEL FP INNER JOIN F_AROD_LAND_USE FALU ON FP.parcel_int_num=FALU.parcel_int_num ) " +
            "INNER JOIN F_AROD_STOREY FAS ON FAS.arodes_int_num=FALU.arodes_int_num ) " +
            "INNER JOIN F_STOREY_SPECIES FSS ON (FAS.arodes_int_num=FSS.arodes_int_num AND FAS.storey_cd=FSS.storey_cd) " +
            "WHERE FP.county_cd='{0}' AND FP.district_cd='{1}' AND FP.municipality_cd='{2}' AND FP.community_cd='{3}' " +
            "ORDER BY FAS.arodes_int_num, FAS.storey_rank_order, FSS.species_rank_order";
        /// <summary>
        /// Same four placeholders as the other templates; rows whose land-use area is NULL are
        /// excluded.
        /// </summary>
        private const string c_selectTaxDescALUAreaSqlTemplate =
            "SELECT FALU.arod_land_use_area, FALU.arodes_int_num, FP.parcel_int_num " +
            "FROM F_PARCEL FP INNER JOIN F_AROD_LAND_USE FALU ON FP.parcel_int_num=FALU.parcel_int_num " +
            "WHERE FP.county_cd='{0}' AND FP.district_cd='{1}' AND FP.municipality_cd='{2}' AND FP.community_cd='{3}' AND " +
            "FALU.arod_land_use_area IS NOT NULL";
        /// <summary>
        /// MID takes 12 characters of adress_forest starting at the 14th, returned as
        /// compart_adress alongside the full address; rows are ordered by order_key.
        /// </summary>
        private const string c_selectTaxDescSubareaSqlTemplate =
            "SELECT DISTINCT FA.order_key, FALU.arodes_int_num, MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, FATD.supergr_cat_name, " +
            "FS.site_type_cd, FS.veg_cover_cd, FS.relief_cd, FS.position_cd, FS.rotation_age, FS.soil_subtype_cd, FA.adress_forest, FS.sub_area, " +
            "FS.subarea_info, FS.dead_wood " +
            "FROM ( ( ( F_PARCEL AS FP INNER JOIN F_AROD_LAND_USE AS FALU ON FP.parcel_int_num=FALU.parcel_int_num) " +
            "INNER JOIN F_SUBAREA AS FS ON FALU.arodes_int_num=FS.arodes_int_num) " +
            "INNER JOIN F_ARODES AS FA ON FS.arodes_int_num=FA.arodes_int_num) " +
            "INNER JOIN F_AREA_TYPE_DIC AS FATD ON FS.area_type_cd=FATD.area_type_cd " +
            "WHERE FP.county_cd='{0}' AND FP.district_cd='{1}' AND " +
            "FP.municipality_cd='{2}' AND FP.community_cd='{3}' " +
            "ORDER BY FA.order_key";
        /// <summary>
        /// Seed value for the static c_doubleSidedExtractPrint before any form instance has stored
        /// a choice.
        /// </summary>
        private const bool DefaultDoubleSidedExtractPrint = false;
        // dynamic data
        private TalvaVo.DBManager.IDBMBaseManager m_baseManager;
        /// <summary>
        /// Set only for a whole-municipality run and then left in place until the next Generate;
        /// progressTimer_Tick uses null here to recognise a single-community run.
        /// </summary>
        private DataView m_communityFilteredView;
        /// <summary>
        /// Order must match c_reportCheckedTable, since the two are copied into each other by
        /// index.
        /// </summary>
        private CheckBox[] m_reportItemCheckBoxControls;
        /// <summary>
        /// Number of communities already started in a municipality run; written by the worker, read
        /// by the timer into communityTotalProgressBar.
        /// </summary>
        private int m_mainProgressValue;
        /// <summary>
        /// Empty while a run is in progress; the worker ends by storing "DONE", "ABORT" or error
        /// text, and the timer treats any non-empty value as completion.
        /// </summary>
        private string m_reportErrorMessage;
        /// <summary>
        /// Cleared for the rest of the process once opening a generated file fails, so the open
        /// question is not asked again.
        /// </summary>
        private static bool c_askForOpeningExcel = true;
        /// <summary>
        /// Non-null exactly while a run is active from the UI's point of view; cleared by the timer
        /// after Join or by OnFormClosing after Abort.
        /// </summary>
        private Thread m_reportGenerationThread;
        private static bool c_doubleSidedExtractPrint = DefaultDoubleSidedExtractPrint;
        /// <summary>
        /// Counts the six steps of GenerateGroupReportForCommunity, matching the Maximum of 6 set
        /// on communityReportProgressBar.
        /// </summary>
        private int m_reportProgressValue;
        /// <summary>
        /// Index into landRegLookUpSortComboBox; index 0 becomes orderByParticipants = true for the
        /// register look-up table.
        /// </summary>
        private static int c_landRegLookUpSortIndex = 0;
        /// <summary>
        /// One flag per report checkbox in m_reportItemCheckBoxControls order; the array reference
        /// is fixed but its elements are rewritten after each Generate click.
        /// </summary>
        private static readonly bool[] c_reportCheckedTable = new bool[] { true, true, true, true, true };
        private static string c_reportMunicipalityFolder = String.Empty;
        private IContainer components;
        private System.Windows.Forms.GroupBox filterGroupBox;
        private System.Windows.Forms.Label communityLabel;
        private System.Windows.Forms.ComboBox communityComboBox;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Button generateReportButton;
        private System.Windows.Forms.Button closeButton;
        private System.Data.DataView communityDicView;
        private System.Data.DataTable communityDicTable;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private System.Data.DataColumn dataColumn5;
        private System.Data.DataColumn dataColumn6;
        private System.Data.DataSet areaVolumeDictDataSet;
        private System.Windows.Forms.SaveFileDialog reportExcelSaveDialog;
        private System.Windows.Forms.FolderBrowserDialog municipalityFolderBrowserDialog;
        private TalvaVo.Windows.Components.MessageBoxDialog msgBoxDlg;
        private System.Windows.Forms.CheckBox areaVolumeTableByTreeSpeciesReportCheckBox;
        private System.Windows.Forms.CheckBox taxDescriptionReportCheckBox;
        private System.Windows.Forms.CheckBox extractFromLandRegisterReportCheckBox;
        private System.Windows.Forms.CheckBox forestLandRegisterReportCheckBox;
        private System.Windows.Forms.CheckBox areaVolumeTableByForestFuncReportCheckBox;
        private System.Windows.Forms.CheckBox doubleSidedExtractReportCheckBox;
        private System.Windows.Forms.ProgressBar communityReportProgressBar;
        private System.Windows.Forms.ComboBox landRegLookUpSortComboBox;
        private System.Windows.Forms.Label landRegLookUpSortLabel;
        private System.Windows.Forms.ProgressBar communityTotalProgressBar;
        private System.Windows.Forms.Timer progressTimer;

        /// <summary>
        /// Konstruktor - inicjalizacja wartościami domyślnymi.
        /// </summary>
        public FormCommunityGroupReports()
        {
            // Must run before anything else here because every following line uses the
            // designer-created controls.
            InitializeComponent();
            // Mono binds the list only once the combo has a binding context.
            communityComboBox.BindingContext = BindingContext;

            m_baseManager = null;
            // Restores the choices saved by an earlier instance through the static fields.
            doubleSidedExtractReportCheckBox.Checked = c_doubleSidedExtractPrint;
            m_reportItemCheckBoxControls = new CheckBox[] { taxDescriptionReportCheckBox,
                                                            areaVolumeTableByTreeSpeciesReportCheckBox,
                                                            areaVolumeTableByForestFuncReportCheckBox,
                                                            forestLandRegisterReportCheckBox,
                                                            extractFromLandRegisterReportCheckBox};
            for (int i = 0; i < m_reportItemCheckBoxControls.Length; i++)
            {
                m_reportItemCheckBoxControls[i].Checked = c_reportCheckedTable[i];
            }
            landRegLookUpSortComboBox.SelectedIndex = c_landRegLookUpSortIndex;

            m_reportGenerationThread = null;
            m_reportErrorMessage = String.Empty;
            // An empty path means no folder was chosen before, so the dialog keeps its default
            // root.
            if (c_reportMunicipalityFolder.Length > 0)
            {
                municipalityFolderBrowserDialog.SelectedPath = c_reportMunicipalityFolder;
            }

            // Syncs enabled states with the restored values; the combo list is still empty until
            // SetParams, so Generate starts disabled.
            EnableGenerateButton();
            EnableByForestLandRegisterReportChanged();
            EnableByExtractFromLandRegisterChanged();
        }

        /// <summary>
        /// Wybór w combo box z obrębem ewidencyjnym o podanym ciągu znaków.
        /// </summary>
        /// <param name="communityAddress">County-district-municipality-community.</param>
        public bool SelectCommunityAddress(string communityAddress)
        {
            // index counts rows in communityDicView order, which is the combo's order because the
            // combo is bound to that view; municipality rows are skipped but still counted.
            int index = 0;
            // Expects "county-district-municipality-community"; parts past the fourth are ignored.
            // For example "02-01-003-0004" selects the row whose four codes are exactly "02",
            // "01", "003" and "0004".
            string[] adressItems = communityAddress.Split('-');
            if (adressItems.Length >= 4)
            {
                foreach (DataRowView rowView in communityDicView)
                {
                    if (rowView[3] != DBNull.Value)
                    {
                        int j = 0;
                        for (; j < 4; j++)
                        {
                            // Exact string comparison, so codes that differ in padding or
                            // whitespace do not match.
                            if ((rowView[j] as string) != adressItems[j])
                            {
                                break;
                            }
                        }
                        if (j >= 4)
                        {
                            communityComboBox.SelectedIndex = index;
                            return true;
                        }
                    }
                    index++;
                }
            }
            // Fewer than four parts or no matching row leaves the combo selection unchanged.
            return false;
        }

        /// <summary>
        /// Ustawienie bazy danych.
        /// </summary>
        public void SetParams(TalvaVo.DBManager.IDBMBaseManager baseManager)
        {
            // The same manager instance does not re-query; passing null clears the list, because
            // RefreshCommunityDicFilter empties the table before checking for a manager.
            if (m_baseManager != baseManager)
            {
                m_baseManager = baseManager;
                RefreshCommunityDicFilter();
            }
        }
        /// <summary>
        /// Sprawdzenie zamknięcia okna przez użytkownika.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The timer is stopped before the question so a tick cannot finish the run or show its
            // own message while this dialog is open; it restarts only if it had been running.
            bool enabled = progressTimer.Enabled;
            progressTimer.Stop();
            base.OnFormClosing(e);
            // base.OnFormClosing runs first so other handlers can cancel, and the question is
            // asked only when closing is still going ahead and a worker exists.
            if (!e.Cancel && m_reportGenerationThread != null)
            {
                DialogResult result = msgBoxDlg.ShowYesNoQuestion("Generowanie raportów w toku. Czy chcesz przerwać proces i zamknąć okno?");
                if (result == DialogResult.Yes)
                {
                    // Join blocks the UI thread until the worker has left its catch block and
                    // disposed its workbook.
                    m_reportGenerationThread.Abort();
                    m_reportGenerationThread.Join();
                    m_reportGenerationThread = null;
                }
                else
                {
                    e.Cancel = true;
                    if (enabled)
                    {
                        progressTimer.Start();
                    }
                }
            }
        }


        /// <summary>
        /// These five are read on the worker thread during generation; filterGroupBox is disabled
        /// while a run is active, so the values stay fixed.
        /// </summary>
        private bool GenerateTaxDescriptionReport { get { return taxDescriptionReportCheckBox.Checked; } }

        private bool GenerateAreaVolumeGroupByForestFuncReport { get { return areaVolumeTableByForestFuncReportCheckBox.Checked; } }

        private bool GenerateAreaVolumeGroupByTreeSpeciesReport { get { return areaVolumeTableByTreeSpeciesReportCheckBox.Checked; } }

        private bool GenerateForestLandRegisterReport { get { return forestLandRegisterReportCheckBox.Checked; } }

        private bool GenerateExtractFromLandRegisterReport { get { return extractFromLandRegisterReportCheckBox.Checked; } }

        /// <summary>
        /// Trims each part and replaces path characters. For example, "003", "0004", "Las/Pole"
        /// gives "Zestawienie_003-0004-Las_Pole". No extension is added; callers or the save dialog
        /// supply it.
        /// </summary>
        private static string CreateDefaultFileName(string municipalityCd, string communityCd, string communityName)
        {
            string excelFilePath = String.Format("Zestawienie_{0}-{1}-{2}", municipalityCd.Trim(), communityCd.Trim(), communityName.Trim());
            excelFilePath = excelFilePath.Replace('\\', '_');
            excelFilePath = excelFilePath.Replace('/', '_');
            excelFilePath = excelFilePath.Replace(':', '=');
            return excelFilePath;
        }

        /// <summary>
        /// Doubles each apostrophe, so a'b becomes a''b. Used both for the SQL templates and for
        /// the DataView RowFilter, which quote strings the same way. A null input stays null, and
        /// String.Format then inserts it as an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void EnableByExtractFromLandRegisterChanged()
        {
            doubleSidedExtractReportCheckBox.Enabled = extractFromLandRegisterReportCheckBox.Checked;
        }

        private void EnableByForestLandRegisterReportChanged()
        {
            landRegLookUpSortComboBox.Enabled = forestLandRegisterReportCheckBox.Checked;
        }

        private void EnableGenerateButton()
        {
            // Generate is possible only while a combo row is selected.
            generateReportButton.Enabled = (communityComboBox.SelectedItem as DataRowView) != null;
        }

        /// <summary>
        /// Expects eight strings: file path, four codes, community name, sort flag and double-sided
        /// flag. The flags are true unless the string is exactly bool.FalseString. Forest and other
        /// areas are always included and afforestation is always excluded.
        /// </summary>
        private void GenerateCommunityRaportThreadStart(object paramsArray)
        {
            try
            {
                string[] parameters = (string[])paramsArray;
                m_reportErrorMessage = GenerateGroupReportForCommunity(parameters[0], parameters[1], parameters[2], parameters[3], parameters[4], parameters[5], true, true, false, parameters[6] != bool.FalseString, parameters[7] != bool.FalseString);
                // An empty result means success, which the timer needs as the non-empty marker
                // "DONE".
                if (m_reportErrorMessage.Length == 0)
                {
                    m_reportErrorMessage = "DONE";
                }
            }
            catch (ThreadAbortException)
            {
                // Keeps an error already recorded; otherwise marks the run as stopped by the user.
                if (m_reportErrorMessage.Length == 0)
                {
                    m_reportErrorMessage = "ABORT";
                }
            }
            catch (Exception exception)
            {
                Logger.Error("GenerateCommunityRaportThreadStart(): " + exception.GetType().ToString(), exception);
                // Any other failure becomes "Type: message", which the timer reports as an error.
                m_reportErrorMessage = exception.GetType().ToString() + ": " + exception.Message;
            }
        }

        private void GenerateGroupReports()
        {
            // Only one run at a time; the field is cleared only after the timer or OnFormClosing
            // has joined the worker.
            if (m_reportGenerationThread != null)
            {
                msgBoxDlg.ShowError("Nie zakończony wątek generowania raportów!");
            }
            else
            {
                DataRowView view = communityComboBox.SelectedItem as DataRowView;
                if (view != null)
                {
                    string countyCd = view["county_cd"] as string;
                    string districtCd = view["district_cd"] as string;
                    string municipalityCd = view["municipality_cd"] as string;
                    communityReportProgressBar.Value = 0;
                    // Six steps, matching the six increments of m_reportProgressValue in
                    // GenerateGroupReportForCommunity.
                    communityReportProgressBar.Maximum = 6;
                    try
                    {
                        m_mainProgressValue = 0;
                        m_reportProgressValue = 0;
                        m_reportErrorMessage = String.Empty;
                        // Drops the view of the previous municipality run so a single-community
                        // run is recognised by a null view.
                        if (m_communityFilteredView != null)
                        {
                            m_communityFilteredView.Dispose();
                            m_communityFilteredView = null;
                        }
                        // A DBNull community_cd marks a municipality entry, which triggers a batch
                        // over its communities.
                        if (view["community_cd"] == DBNull.Value)
                        {
                            // Built over the table rather than the sorted combo view, so the batch
                            // follows the row order in which the community query filled the table,
                            // ordered by codes.
                            m_communityFilteredView = new DataView(communityDicTable);
                            m_communityFilteredView.RowFilter = String.Format("county_cd='{0}' AND district_cd='{1}' AND municipality_cd='{2}' AND community_cd IS NOT NULL", EscapeSqlLiteral(countyCd), EscapeSqlLiteral(districtCd), EscapeSqlLiteral(municipalityCd));
                            // A municipality with no community rows starts nothing; the thread
                            // field stays null and the UI is left as it was.
                            if (m_communityFilteredView.Count > 0)
                            {
                                DialogResult result = msgBoxDlg.ShowYesNoQuestion(String.Format("Zostanie wygenerowane {0} raportów dla wybranej gminy. Może to potrwać wiele minut, a istniejące pliki raportów w folderze mogą zostać nadpisane.{1}Czy chcesz kontynuować?", m_communityFilteredView.Count, Environment.NewLine));
                                if (result != DialogResult.Yes)
                                {
                                    return;
                                }
                                if (municipalityFolderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                                {
                                    return;
                                }
                                // Remembered before the thread starts; the worker reads the folder
                                // straight from the dialog's SelectedPath.
                                c_reportMunicipalityFolder = municipalityFolderBrowserDialog.SelectedPath;
                                communityTotalProgressBar.Maximum = m_communityFilteredView.Count;
                                communityTotalProgressBar.Value = 0;
                                m_reportGenerationThread = new Thread(new ParameterizedThreadStart(GenerateMunicipalityReportThreadStart));
                                m_reportGenerationThread.Name = "Generowanie raportów";
                                // The batch thread gets only the two flag strings; paths and codes
                                // come from m_communityFilteredView.
                                m_reportGenerationThread.Start(new string[] { (landRegLookUpSortComboBox.SelectedIndex == 0).ToString(), doubleSidedExtractReportCheckBox.Checked.ToString() });
                            }
                        }
                        else
                        {
                            string communityCd = view["community_cd"] as string;
                            string communityName = view["name"] as string;
                            // Suggests a name from the codes; the dialog's DefaultExt adds .xls
                            // when the user gives no extension.
                            reportExcelSaveDialog.FileName = CreateDefaultFileName(view["municipality_cd"] as string, communityCd, communityName);
                            if (reportExcelSaveDialog.ShowDialog(this) != DialogResult.OK)
                            {
                                return;
                            }
                            // The sort choice is saved for later instances only on a
                            // single-community run.
                            c_landRegLookUpSortIndex = landRegLookUpSortComboBox.SelectedIndex;
                            m_reportGenerationThread = new Thread(new ParameterizedThreadStart(GenerateCommunityRaportThreadStart));
                            m_reportGenerationThread.Name = "Generowanie raportu";
                            // Order must match the indexes read in
                            // GenerateCommunityRaportThreadStart.
                            m_reportGenerationThread.Start(new string[] { reportExcelSaveDialog.FileName, countyCd, districtCd, municipalityCd, communityCd, communityName, (landRegLookUpSortComboBox.SelectedIndex == 0).ToString(), doubleSidedExtractReportCheckBox.Checked.ToString() });
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.Error("GenerateGroupReports(): " + exception.GetType().ToString(), exception);
                        if ((m_reportGenerationThread != null) && (m_reportGenerationThread.ThreadState == ThreadState.Running))
                        {
                            m_reportGenerationThread.Abort();
                            m_reportGenerationThread.Join();
                            m_reportGenerationThread = null;
                        }
                        msgBoxDlg.ShowError("Błąd przed wywołaniem generowania raportów!");
                        return;
                    }
                    // Every cancelled dialog returned earlier, so reaching here with a thread
                    // means a run really started and the UI switches into progress mode.
                    if (m_reportGenerationThread != null)
                    {
                        progressTimer.Start();
                        buttonsPanel.Visible = false;
                        filterGroupBox.Enabled = false;
                        communityReportProgressBar.Visible = true;
                        // The total bar is shown only for a municipality batch.
                        communityTotalProgressBar.Visible = m_communityFilteredView != null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string on success; otherwise returns the first report message or a "no
        /// reports selected" text. The four tables are loaded once into one data set shared by all
        /// reports. Each selected report writes into sheet i, and a fresh sheet is then appended,
        /// so sheet i is always the empty next one. A non-empty message from a report skips all
        /// later reports.
        /// </summary>
        private string GenerateGroupReportForCommunity(string excelFilePath, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, bool orderByParticipants, bool extractFromLandRegDoubleSided)
        {
            // Reset per community so the per-community bar restarts for each file of a batch.
            m_reportProgressValue = 0;
            string message = String.Empty;
            C1.C1Excel.C1XLBook book = new C1.C1Excel.C1XLBook();
            CommunityReportDataSet dataSet = new CommunityReportDataSet();
            int i = 0;
            try
            {
                string selectSql = String.Format(c_selectTaxDescSubareaSqlTemplate, EscapeSqlLiteral(countyCd), EscapeSqlLiteral(districtCd), EscapeSqlLiteral(municipalityCd), EscapeSqlLiteral(communityCd));
                m_baseManager.Connection.Fill(selectSql, dataSet.TaxDescSubareaTable);
                selectSql = String.Format(c_selectTaxDescArodStoreySpeciesSqlTemplate, EscapeSqlLiteral(countyCd), EscapeSqlLiteral(districtCd), EscapeSqlLiteral(municipalityCd), EscapeSqlLiteral(communityCd));
                m_baseManager.Connection.Fill(selectSql, dataSet.TaxDescArodStoreySpeciesTable);
                selectSql = String.Format(c_selectTaxDescALUAreaSqlTemplate, EscapeSqlLiteral(countyCd), EscapeSqlLiteral(districtCd), EscapeSqlLiteral(municipalityCd), EscapeSqlLiteral(communityCd));
                m_baseManager.Connection.Fill(selectSql, dataSet.TaxDescAluAreaTable);
                m_baseManager.Connection.Fill(c_selectFromDamageDegrDicSqlExpression, dataSet.DamageDegrDicTable);
                // Step 1 of 6: data loaded.
                m_reportProgressValue++;
                if (GenerateTaxDescriptionReport)
                {
                    TaxDescriptionReport taxDescriptionReport = new TaxDescriptionReport(m_baseManager);
                    message = taxDescriptionReport.GenerateExcel(book.Sheets[i], dataSet, countyCd, districtCd, municipalityCd, communityCd, communityName);
                    book.Sheets.Add();
                    i++;
                }
                m_reportProgressValue++;
                if ((message.Length == 0) && GenerateAreaVolumeGroupByTreeSpeciesReport)
                {
                    AreaVolumeByTypeOfHabitatReport areaVolumeByTypeOfHabitatReport = new AreaVolumeByTypeOfHabitatReport(m_baseManager);
                    message = areaVolumeByTypeOfHabitatReport.GenerateExcel(book.Sheets[i], dataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);
                    book.Sheets.Add();
                    i++;
                }
                m_reportProgressValue++;
                if ((message.Length == 0) && GenerateAreaVolumeGroupByForestFuncReport)
                {
                    AreaVolumeByForestFunctionReport areaVolumeByForestFuncReport = new AreaVolumeByForestFunctionReport(m_baseManager);
                    message = areaVolumeByForestFuncReport.GenerateExcel(book.Sheets[i], dataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);
                    book.Sheets.Add();
                    i++;
                }
                m_reportProgressValue++;
                if ((message.Length == 0) && GenerateForestLandRegisterReport)
                {
                    // This branch fills two sheets, the register itself and then its look-up table
                    // of owners. Only the look-up table's result is checked.
                    ForestLandRegisterReport report1 = new ForestLandRegisterReport(m_baseManager);
                    report1.GenerateExcel(book.Sheets[i], dataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, false, false, false);
                    book.Sheets.Add();
                    i++;
                    if (message.Length == 0)
                    {
                        message = report1.GenerateForestLandRegisterLookUpTable(book.Sheets[i], countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, orderByParticipants);
                        book.Sheets.Add();
                        i++;
                    }
                }
                m_reportProgressValue++;
                if ((message.Length == 0) && GenerateExtractFromLandRegisterReport)
                {
                    ForestLandRegisterReport report2 = new ForestLandRegisterReport(m_baseManager);
                    // The same report class with the extract flag set and the double-sided option
                    // passed through.
                    report2.GenerateExcel(book.Sheets[i], dataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, true, extractFromLandRegDoubleSided, false);
                    book.Sheets.Add();
                    i++;
                }
                m_reportProgressValue++;
                // A report's message is returned without saving, so no file is written for this
                // community.
                if (message.Length > 0)
                {
                    return message;
                }
                // The trailing appended sheet is always empty and is removed before saving. For
                // example, with two reports selected, sheets 0 and 1 hold data and sheet 2 is
                // removed.
                if (i >= 1)
                {
                    book.Sheets.RemoveAt(i);
                    book.Save(excelFilePath);
                    return String.Empty;
                }
                message = "Brak wybranych raportów!";
            }
            finally
            {
                // Runs on every exit path, including an abort of the worker thread.
                dataSet.Dispose();
                book.Dispose();
            }
            return message;
        }

        private void GenerateMunicipalityReportThreadStart(object paramsArray)
        {
            string[] parameters = (string[])paramsArray;
            try
            {
                // The file extension comes from the RAPORTY configuration section, key
                // raportFormat, with "xls" as the default.
                TalvaVo.Configuration.ConfigurationSection section = ((TalvaVo.Configuration.ConfigurationBase)(ApplicationConfiguration.GetConfig())).InitSection("RAPORTY", "RAPORTY");
                string reportFileExtention = section.InitString("raportFormat", "xls");
                foreach (DataRowView view in m_communityFilteredView)
                {
                    string municipalityCd = view["municipality_cd"] as string;
                    string communityCd = view["community_cd"] as string;
                    string communityName = view["name"].ToString().Trim();
                    string path = System.IO.Path.Combine(municipalityFolderBrowserDialog.SelectedPath, CreateDefaultFileName(municipalityCd, communityCd, communityName) + "." + reportFileExtention);
                    // Incremented before the community is generated, so the total bar counts
                    // communities started rather than finished.
                    m_mainProgressValue++;
                    // Earlier files in the batch stay on disk when a later community fails; the
                    // first non-empty message stops the loop and is reported as the error.
                    m_reportErrorMessage = GenerateGroupReportForCommunity(path, view["county_cd"] as string, view["district_cd"] as string, municipalityCd, communityCd, communityName, true, true, false, parameters[0] != bool.FalseString, parameters[1] != bool.FalseString);
                    if (m_reportErrorMessage.Length > 0)
                    {
                        break;
                    }
                }
                if (m_reportErrorMessage.Length == 0)
                {
                    m_reportErrorMessage = "DONE";
                }
            }
            catch (ThreadAbortException)
            {
                if (m_reportErrorMessage.Length == 0)
                {
                    m_reportErrorMessage = "ABORT";
                }
            }
            catch (Exception exception)
            {
                Logger.Error("GenerateMunicipalityReportThreadStart(): " + exception.GetType().ToString(), exception);
                m_reportErrorMessage = exception.GetType().ToString() + ": " + exception.Message;
            }
        }

        private void RefreshCommunityDicFilter()
        {
            // Cleared first so a changed or null manager never leaves stale rows.
            communityDicTable.Rows.Clear();
            if (m_baseManager != null)
            {
                // Municipality rows and community rows go into one table; rows from the
                // municipality query keep DBNull in community_cd.
                m_baseManager.Connection.Fill(c_sqlSelectFromMunicipalityExpression, communityDicTable);
                m_baseManager.Connection.Fill(c_sqlSelectFromCommunityExpression, communityDicTable);
                foreach (DataRow row in communityDicTable.Rows)
                {
                    // The desc column drives both display and sort order. Community rows get
                    // "a/b/c/d : name" and municipality rows get "a/b/c  gmina: name". Rows with
                    // neither code keep a null desc.
                    if (row[3] != DBNull.Value)
                    {
                        row[5] = String.Format("{0}/{1}/{2}/{3} : {4}", row[0], row[1], row[2], row[3], row[4]);
                    }
                    else if (row[2] != DBNull.Value)
                    {
                        row[5] = String.Format("{0}/{1}/{2}  gmina: {3}", row[0], row[1], row[2], row[4]);
                    }
                }
                // Marks the filled rows unchanged; the table is only read afterwards.
                communityDicTable.AcceptChanges();
            }
            // Selects the first entry whenever the list is not empty, which also enables Generate
            // through EnableGenerateButton.
            if (communityDicView.Count > 0)
            {
                communityComboBox.SelectedIndex = 0;
            }
            EnableGenerateButton();
        }

        private void generateReportButton_Click(object sender, System.EventArgs e)
        {
            // Only starts the worker or returns after a cancelled dialog; the checkbox states
            // below are saved in either case.
            GenerateGroupReports();
            c_doubleSidedExtractPrint = doubleSidedExtractReportCheckBox.Checked;
            for (int i = 0; i < m_reportItemCheckBoxControls.Length; i++)
            {
                c_reportCheckedTable[i] = m_reportItemCheckBoxControls[i].Checked;
            }
        }

        private void areaVolumeTableByTreeSpeciesCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
    
        }

        private void extractFromLandRegisterReportCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableByExtractFromLandRegisterChanged();
        }

        private void forestLandRegisterReportCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableByForestLandRegisterReportChanged();
        }

        private void progressTimer_Tick(object sender, EventArgs e)
        {
            // Stopped while handling so a modal message box cannot let ticks pile up; it restarts
            // only while the run is still going.
            progressTimer.Stop();
            communityReportProgressBar.Value = m_reportProgressValue;
            // For a single-community run this stays 0 against the bar's unchanged Maximum.
            communityTotalProgressBar.Value = m_mainProgressValue;
            if (m_reportErrorMessage.Length > 0)
            {
                // The worker stores its result as its last step, so Join returns once that thread
                // has ended.
                m_reportGenerationThread.Join();
                m_reportGenerationThread = null;
                if (m_reportErrorMessage == "DONE")
                {
                    // The open question applies only to single-community runs. Declining it, a
                    // batch run, or a disabled question all fall through to the plain completion
                    // message.
                    if ((m_communityFilteredView == null) && c_askForOpeningExcel && (msgBoxDlg.ShowYesNoQuestion("Czy chcesz otworzyć wygenerowany raport w domyślnym programie?") == DialogResult.Yes))
                    {
                        try
                        {
                            // Opens the saved workbook with the program the shell associates with
                            // its extension.
                            System.Diagnostics.Process.Start(reportExcelSaveDialog.FileName);
                        }
                        catch (Exception exception)
                        {
                            Logger.Error("GenerateGroupReports()", exception);
                            c_askForOpeningExcel = false;
                        }
                    }
                    else
                    {
                        msgBoxDlg.ShowInfo("Generowanie raportów zakończyło się!");
                    }
                }
                else if (m_reportErrorMessage == "ABORT")
                {
                    msgBoxDlg.ShowWarning("Generowanie zostało wstrzymane przez użytkownika.");
                }
                else
                {
                    Logger.Error("Błąd podczas generowania raportów: " + m_reportErrorMessage);
                    msgBoxDlg.ShowError("Wystąpił błąd podczas generowania raportów: " + m_reportErrorMessage);
                }
                // Restores the controls hidden or disabled when the run started.
                buttonsPanel.Visible = true;
                communityTotalProgressBar.Visible = false;
                filterGroupBox.Enabled = true;
            }
            else
            {
                progressTimer.Start();
            }
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // components holds the timer and msgBoxDlg, so both are released here along with the
            // form.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCommunityGroupReports));
            this.filterGroupBox = new System.Windows.Forms.GroupBox();
            this.landRegLookUpSortComboBox = new System.Windows.Forms.ComboBox();
            this.landRegLookUpSortLabel = new System.Windows.Forms.Label();
            this.doubleSidedExtractReportCheckBox = new System.Windows.Forms.CheckBox();
            this.extractFromLandRegisterReportCheckBox = new System.Windows.Forms.CheckBox();
            this.forestLandRegisterReportCheckBox = new System.Windows.Forms.CheckBox();
            this.areaVolumeTableByForestFuncReportCheckBox = new System.Windows.Forms.CheckBox();
            this.areaVolumeTableByTreeSpeciesReportCheckBox = new System.Windows.Forms.CheckBox();
            this.taxDescriptionReportCheckBox = new System.Windows.Forms.CheckBox();
            this.communityLabel = new System.Windows.Forms.Label();
            this.communityComboBox = new System.Windows.Forms.ComboBox();
            this.communityDicView = new System.Data.DataView();
            this.communityDicTable = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.generateReportButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.areaVolumeDictDataSet = new System.Data.DataSet();
            this.reportExcelSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.municipalityFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
            this.communityReportProgressBar = new System.Windows.Forms.ProgressBar();
            this.communityTotalProgressBar = new System.Windows.Forms.ProgressBar();
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.filterGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.communityDicView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.communityDicTable)).BeginInit();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.areaVolumeDictDataSet)).BeginInit();
            this.SuspendLayout();
            // 
            // filterGroupBox
            // 
            this.filterGroupBox.Controls.Add(this.landRegLookUpSortComboBox);
            this.filterGroupBox.Controls.Add(this.landRegLookUpSortLabel);
            this.filterGroupBox.Controls.Add(this.doubleSidedExtractReportCheckBox);
            this.filterGroupBox.Controls.Add(this.extractFromLandRegisterReportCheckBox);
            this.filterGroupBox.Controls.Add(this.forestLandRegisterReportCheckBox);
            this.filterGroupBox.Controls.Add(this.areaVolumeTableByForestFuncReportCheckBox);
            this.filterGroupBox.Controls.Add(this.areaVolumeTableByTreeSpeciesReportCheckBox);
            this.filterGroupBox.Controls.Add(this.taxDescriptionReportCheckBox);
            this.filterGroupBox.Controls.Add(this.communityLabel);
            this.filterGroupBox.Controls.Add(this.communityComboBox);
            this.filterGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.filterGroupBox.Location = new System.Drawing.Point(0, 0);
            this.filterGroupBox.Name = "filterGroupBox";
            this.filterGroupBox.Size = new System.Drawing.Size(351, 292);
            this.filterGroupBox.TabIndex = 2;
            this.filterGroupBox.TabStop = false;
            this.filterGroupBox.Text = "Filtr";
            // 
            // landRegLookUpSortComboBox
            // 
            this.landRegLookUpSortComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.landRegLookUpSortComboBox.DropDownWidth = 220;
            this.landRegLookUpSortComboBox.FormattingEnabled = true;
            this.landRegLookUpSortComboBox.Items.AddRange(new object[] {
            "nazwiska - oddziały",
            "oddziały - nazwiska"});
            this.landRegLookUpSortComboBox.Location = new System.Drawing.Point(205, 191);
            this.landRegLookUpSortComboBox.Name = "landRegLookUpSortComboBox";
            this.landRegLookUpSortComboBox.Size = new System.Drawing.Size(134, 21);
            this.landRegLookUpSortComboBox.TabIndex = 10;
            // 
            // landRegLookUpSortLabel
            // 
            this.landRegLookUpSortLabel.AutoSize = true;
            this.landRegLookUpSortLabel.Location = new System.Drawing.Point(59, 194);
            this.landRegLookUpSortLabel.Name = "landRegLookUpSortLabel";
            this.landRegLookUpSortLabel.Size = new System.Drawing.Size(140, 13);
            this.landRegLookUpSortLabel.TabIndex = 9;
            this.landRegLookUpSortLabel.Text = "Sortowanie tabeli właścicieli";
            // 
            // doubleSidedExtractReportCheckBox
            // 
            this.doubleSidedExtractReportCheckBox.Location = new System.Drawing.Point(62, 255);
            this.doubleSidedExtractReportCheckBox.Name = "doubleSidedExtractReportCheckBox";
            this.doubleSidedExtractReportCheckBox.Size = new System.Drawing.Size(258, 24);
            this.doubleSidedExtractReportCheckBox.TabIndex = 8;
            this.doubleSidedExtractReportCheckBox.Text = "opcja druku dwustronnego";
            this.doubleSidedExtractReportCheckBox.UseVisualStyleBackColor = true;
            // 
            // extractFromLandRegisterReportCheckBox
            // 
            this.extractFromLandRegisterReportCheckBox.Checked = true;
            this.extractFromLandRegisterReportCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.extractFromLandRegisterReportCheckBox.Location = new System.Drawing.Point(39, 225);
            this.extractFromLandRegisterReportCheckBox.Name = "extractFromLandRegisterReportCheckBox";
            this.extractFromLandRegisterReportCheckBox.Size = new System.Drawing.Size(300, 24);
            this.extractFromLandRegisterReportCheckBox.TabIndex = 7;
            this.extractFromLandRegisterReportCheckBox.Text = "Zadania w zakresie gospodarki leśnej dla właścicieli";
            this.extractFromLandRegisterReportCheckBox.UseVisualStyleBackColor = true;
            this.extractFromLandRegisterReportCheckBox.CheckedChanged += new System.EventHandler(this.extractFromLandRegisterReportCheckBox_CheckedChanged);
            // 
            // forestLandRegisterReportCheckBox
            // 
            this.forestLandRegisterReportCheckBox.Checked = true;
            this.forestLandRegisterReportCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.forestLandRegisterReportCheckBox.Location = new System.Drawing.Point(39, 161);
            this.forestLandRegisterReportCheckBox.Name = "forestLandRegisterReportCheckBox";
            this.forestLandRegisterReportCheckBox.Size = new System.Drawing.Size(300, 24);
            this.forestLandRegisterReportCheckBox.TabIndex = 6;
            this.forestLandRegisterReportCheckBox.Text = "Rejestr działek leśnych i gruntów do zalesienia";
            this.forestLandRegisterReportCheckBox.UseVisualStyleBackColor = true;
            this.forestLandRegisterReportCheckBox.CheckedChanged += new System.EventHandler(this.forestLandRegisterReportCheckBox_CheckedChanged);
            // 
            // areaVolumeTableByForestFuncReportCheckBox
            // 
            this.areaVolumeTableByForestFuncReportCheckBox.Checked = true;
            this.areaVolumeTableByForestFuncReportCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.areaVolumeTableByForestFuncReportCheckBox.Location = new System.Drawing.Point(39, 131);
            this.areaVolumeTableByForestFuncReportCheckBox.Name = "areaVolumeTableByForestFuncReportCheckBox";
            this.areaVolumeTableByForestFuncReportCheckBox.Size = new System.Drawing.Size(300, 24);
            this.areaVolumeTableByForestFuncReportCheckBox.TabIndex = 5;
            this.areaVolumeTableByForestFuncReportCheckBox.Text = "Tabela powierzchniowo-miąższościowa wg funkcji lasu";
            this.areaVolumeTableByForestFuncReportCheckBox.UseVisualStyleBackColor = true;
            // 
            // areaVolumeTableByTreeSpeciesReportCheckBox
            // 
            this.areaVolumeTableByTreeSpeciesReportCheckBox.Checked = true;
            this.areaVolumeTableByTreeSpeciesReportCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.areaVolumeTableByTreeSpeciesReportCheckBox.Location = new System.Drawing.Point(39, 101);
            this.areaVolumeTableByTreeSpeciesReportCheckBox.Name = "areaVolumeTableByTreeSpeciesReportCheckBox";
            this.areaVolumeTableByTreeSpeciesReportCheckBox.Size = new System.Drawing.Size(300, 24);
            this.areaVolumeTableByTreeSpeciesReportCheckBox.TabIndex = 4;
            this.areaVolumeTableByTreeSpeciesReportCheckBox.Text = "Tabela powierzchniowo-miąższościowa wg gatunków";
            this.areaVolumeTableByTreeSpeciesReportCheckBox.UseVisualStyleBackColor = true;
            this.areaVolumeTableByTreeSpeciesReportCheckBox.CheckedChanged += new System.EventHandler(this.areaVolumeTableByTreeSpeciesCheckBox_CheckedChanged);
            // 
            // taxDescriptionReportCheckBox
            // 
            this.taxDescriptionReportCheckBox.Checked = true;
            this.taxDescriptionReportCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.taxDescriptionReportCheckBox.Location = new System.Drawing.Point(39, 71);
            this.taxDescriptionReportCheckBox.Name = "taxDescriptionReportCheckBox";
            this.taxDescriptionReportCheckBox.Size = new System.Drawing.Size(269, 24);
            this.taxDescriptionReportCheckBox.TabIndex = 3;
            this.taxDescriptionReportCheckBox.Text = "Opis taksacyjny";
            this.taxDescriptionReportCheckBox.UseVisualStyleBackColor = true;
            // 
            // communityLabel
            // 
            this.communityLabel.Location = new System.Drawing.Point(12, 24);
            this.communityLabel.Name = "communityLabel";
            this.communityLabel.Size = new System.Drawing.Size(79, 20);
            this.communityLabel.TabIndex = 0;
            this.communityLabel.Text = "Obręb ewiden.";
            this.communityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // communityComboBox
            // 
            this.communityComboBox.DataSource = this.communityDicView;
            this.communityComboBox.DisplayMember = "desc";
            this.communityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.communityComboBox.Location = new System.Drawing.Point(96, 24);
            this.communityComboBox.Name = "communityComboBox";
            this.communityComboBox.Size = new System.Drawing.Size(243, 21);
            this.communityComboBox.TabIndex = 2;
            this.communityComboBox.ValueMember = "desc";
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
            this.communityDicTable.Columns.AddRange(new System.Data.DataColumn[] {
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
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.generateReportButton);
            this.buttonsPanel.Controls.Add(this.closeButton);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsPanel.Location = new System.Drawing.Point(0, 289);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(351, 52);
            this.buttonsPanel.TabIndex = 3;
            // 
            // generateReportButton
            // 
            this.generateReportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.generateReportButton.Enabled = false;
            this.generateReportButton.Location = new System.Drawing.Point(166, 17);
            this.generateReportButton.Name = "generateReportButton";
            this.generateReportButton.Size = new System.Drawing.Size(96, 23);
            this.generateReportButton.TabIndex = 0;
            this.generateReportButton.Text = "Generuj";
            this.generateReportButton.Click += new System.EventHandler(this.generateReportButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(268, 16);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(80, 24);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Zamknij";
            // 
            // areaVolumeDictDataSet
            // 
            this.areaVolumeDictDataSet.DataSetName = "AREA_VOLUME_DICT";
            this.areaVolumeDictDataSet.Locale = new System.Globalization.CultureInfo("pl-PL");
            this.areaVolumeDictDataSet.Tables.AddRange(new System.Data.DataTable[] {this.communityDicTable});
            // 
            // reportExcelSaveDialog
            // 
            this.reportExcelSaveDialog.DefaultExt = "xls";
            this.reportExcelSaveDialog.FileName = "Zestawienie";
            this.reportExcelSaveDialog.Filter = "MS Excel (*.xls)|*.xls";
            // 
            // municipalityFolderBrowserDialog
            // 
            this.municipalityFolderBrowserDialog.Description = "Folder docelowy dla dokumentów gminy:";
            this.municipalityFolderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // msgBoxDlg
            // 
            this.msgBoxDlg.OwnerForm = null;
            this.msgBoxDlg.Title = "";
            // 
            // communityReportProgressBar
            // 
            this.communityReportProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.communityReportProgressBar.Location = new System.Drawing.Point(0, 257);
            this.communityReportProgressBar.Name = "communityReportProgressBar";
            this.communityReportProgressBar.Size = new System.Drawing.Size(351, 32);
            this.communityReportProgressBar.Step = 1;
            this.communityReportProgressBar.TabIndex = 4;
            // 
            // communityTotalProgressBar
            // 
            this.communityTotalProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.communityTotalProgressBar.Location = new System.Drawing.Point(0, 237);
            this.communityTotalProgressBar.Name = "communityTotalProgressBar";
            this.communityTotalProgressBar.Size = new System.Drawing.Size(351, 20);
            this.communityTotalProgressBar.Step = 1;
            this.communityTotalProgressBar.TabIndex = 5;
            this.communityTotalProgressBar.Visible = false;
            // 
            // progressTimer
            // 
            this.progressTimer.Interval = 1000;
            this.progressTimer.Tick += new System.EventHandler(this.progressTimer_Tick);
            // 
            // FormCommunityGroupReports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(351, 341);
            this.Controls.Add(this.filterGroupBox);
            this.Controls.Add(this.communityTotalProgressBar);
            this.Controls.Add(this.communityReportProgressBar);
            this.Controls.Add(this.buttonsPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCommunityGroupReports";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Zestawienie raportów dla obrębów ewidencyjnych";
            this.filterGroupBox.ResumeLayout(false);
            this.filterGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.communityDicView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.communityDicTable)).EndInit();
            this.buttonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.areaVolumeDictDataSet)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
