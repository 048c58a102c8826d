/*
 * Lets the user copy community records in either direction between the program's main database,
 * reached through the IDBMBaseManager given to SetParams, and a separate Access .mdb file. The
 * user picks export or import, a file and communities in a checked list. Execute then builds a
 * string list, the file path followed by each checked community key, and hands it to a worker
 * thread. The worker creates an ArodesParcelRelationDBCopy, loads relation data from the empty
 * template database and runs ImportDBData from source to target. A one-second UI timer polls the
 * copier's progress and the shared error message, and while the worker lives the form refuses to
 * close.
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.Logging;
#endregion

namespace TalvaVo.ForesTax.Windows.Forms
{
    /// <summary>
    /// Formularz zarządzania importem/exportem danych z/do bazy LasInfo
    /// </summary>
    public class FormCommunityDataExportImport : System.Windows.Forms.Form
    {
        //Atrybuty--------------------------------------------------------------
        #region Private variables
            private System.Windows.Forms.GroupBox workModeGroupBox;
            private System.Windows.Forms.RadioButton exportModeRadioButton;
            private System.Windows.Forms.RadioButton importModeRadioButton;
            private System.Windows.Forms.GroupBox exportDataGroupBox;
            private System.Windows.Forms.Label exportDestDBLabel;
            private System.Windows.Forms.TextBox exportDBFilePathTextBox;
            private System.Windows.Forms.Button executeButton;
            private System.Windows.Forms.Button closeButton;
            private System.Windows.Forms.ProgressBar mainProgressBar;
            private System.Windows.Forms.Label progressInfoLabel;
            private System.Windows.Forms.Button exportDBPathChangeButton;
            private System.Windows.Forms.SaveFileDialog exportSaveFileDialog;
            private System.Windows.Forms.Panel mainPanel;
            private System.Windows.Forms.Panel bottomPanel;
            private System.ComponentModel.IContainer components = null;
            /// <summary>
            /// Ticks every 1000 ms while an operation runs; its handler stops it on entry and
            /// starts it again only while polling should go on.
            /// </summary>
            private System.Windows.Forms.Timer threadControlTimer;
            private DataSet importExportFilterDataSet;
            private DataColumn dataColumn4;
            private DataColumn dataColumn5;
            /// <summary>
            /// Dictionary table with five columns in this order: MUNICIPALITY_CD, COMMUNITY_CD,
            /// MUNICIPALITY_NAME, COMMUNITY_NAME, and the built MUNICIPALITY_COMMUNITY_INFO text at
            /// index 4.
            /// </summary>
            private DataTable communityMunicipalityDictTable;
            private DataColumn dataColumn6;
            private DataColumn dataColumn7;
            private DataColumn dataColumn8;
            /// <summary>
            /// Read-only view over the dictionary table, sorted by MUNICIPALITY_CD then
            /// COMMUNITY_CD; its row count is what FillImportExportDataSet returns.
            /// </summary>
            private DataView communityMunicipalityDictView;
            private System.Windows.Forms.GroupBox importDataGroupBox;
            private System.Windows.Forms.Button importDBPathChangeButton;
            private System.Windows.Forms.TextBox importDBFilePathTextBox;
            private System.Windows.Forms.Label importSrcDBLabel;
            private System.Windows.Forms.OpenFileDialog importOpenFileDialog;
            /// <summary>
            /// Copier of the running operation; assigned by the worker thread, polled by
            /// threadControlTimer_Tick on the UI thread, and set back to null when the run ends.
            /// </summary>
            private ArodesParcelRelationDBCopy m_arodParcRelCopy;
            /// <summary>
            /// Main program database; null until SetParams is called, and the execute button stays
            /// disabled while it is null.
            /// </summary>
            private TalvaVo.DBManager.IDBMBaseManager m_baseManager;
            /// <summary>
            /// Exception message written by a worker thread and read by the timer; an empty string
            /// means no failure, so it is reset before each thread starts.
            /// </summary>
            private string m_threadErrorMessage;
            private CheckBox chBoxExportCheckAll;
            private CheckedListBox listCommunityExport;
            private CheckedListBox listCommunityImport;
            private CheckBox chBoxSelectAllImport;
            /// <summary>
            /// Non-null from thread start until the timer joins the thread; OnClosing refuses to
            /// close the form while it is set.
            /// </summary>
            private Thread m_workingThread;

            #region Constant
            /// <summary>
            /// Distinct municipalities that have at least one F_PARCEL row with the same county,
            /// district and municipality codes; these rows fill MUNICIPALITY_CD and
            /// MUNICIPALITY_NAME of the dictionary table.
            /// </summary>
            private const string SQL_SELECT_ALL_FROM_MUNICIPALITY_PARCEL =
                "SELECT DISTINCT FM.MUNICIPALITY_CD, FM.MUNICIPALITY_NAME " +
                "FROM F_MUNICIPALITY FM, F_PARCEL FP WHERE FM.COUNTY_CD=FP.COUNTY_CD " +
                "AND FM.DISTRICT_CD=FP.DISTRICT_CD AND FM.MUNICIPALITY_CD=FP.MUNICIPALITY_CD " +
                "ORDER BY FM.MUNICIPALITY_CD, FM.MUNICIPALITY_NAME";

            /// <summary>
            /// Distinct communities paired with F_PARCEL rows on county and district codes, giving
            /// MUNICIPALITY_CD, COMMUNITY_CD and COMMUNITY_NAME for the dictionary table; the view
            /// re-sorts them by municipality and community code.
            /// </summary>
            private const string SQL_SELECT_ALL_FROM_COMMUNITY_PARCEL =
                "SELECT DISTINCT FC.MUNICIPALITY_CD, FC.COMMUNITY_CD, FC.COMMUNITY_NAME " +
                "FROM F_COMMUNITY FC, F_PARCEL FP WHERE FC.COUNTY_CD=FP.COUNTY_CD " +
                "AND FC.DISTRICT_CD=FP.DISTRICT_CD AND FC.MUNICIPALITY_CD=FC.MUNICIPALITY_CD " +
                "ORDER BY FC.COMMUNITY_CD, FC.COMMUNITY_NAME";
            #endregion
        #endregion
        //Metody----------------------------------------------------------------
        #region Public methods
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public FormCommunityDataExportImport()
        {
            // Designer setup must run first, since the steps below and EnableExecuteButton read
            // the controls it creates.
            InitializeComponent();
            //inicjuj
            m_arodParcRelCopy = null;
            m_baseManager = null;
            m_threadErrorMessage = String.Empty;
            m_workingThread = null;
            // With m_baseManager still null, both branches of EnableExecuteButton yield false, so
            // the form always opens with the execute button disabled.
            EnableExecuteButton();
        }

        /// <summary>
        /// Ustaw dla formularza parametry.
        /// </summary>
        /// <param name="baseManager">Manager zarządzania bazą danych.</param>
        public void SetParams(IDBMBaseManager baseManager)
        {
            // Passing the same manager again does nothing; a different one, including null,
            // re-evaluates the execute button.
            if (m_baseManager != baseManager)
            {
                m_baseManager = baseManager;
                EnableExecuteButton();
            }
        }
        #endregion

        #region Protected methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The base call raises the Closing event first, so if a handler already cancelled the
            // close, no warning is shown.
            base.OnClosing(e);
            //czy wątek roboczy istnieje
            if (!e.Cancel && (m_workingThread != null))
            { //włączony wątek roboczy - informuj
                // A worker thread is still copying; the form stays open until the timer joins that
                // thread and clears m_workingThread.
                MessageBox.Show(this, "Operacja jest wykonywana i nie może zostać " +
                    "wstrzymana!" + Environment.NewLine +
                    "Proszę poczekać do zakończenia operacji.", Text, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                //anuluj zamykanie formularza
                e.Cancel = true;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises the Load event, whose handler fills the export community list
            // from m_baseManager.Connection, so SetParams must have been given a non-null manager
            // before the form loads.
            base.OnLoad(e);
            Show();
            if (m_baseManager != null)
            {
                RefreshCommunityMunicipalityDict();
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Połącz z bazą importowaną.
        /// </summary>
        private void ConnectToImportDBFile()
        {
            try
            {
                // create new connection on the basis on the file name
                DBMOleAccessConnection connection = new DBMOleAccessConnection(importOpenFileDialog.FileName);
                // Opened here and closed in the finally below, even when filling the dictionary
                // throws.
                connection.Open();
                try
                {
                    FillImportExportDataSet(connection);
                }
                finally
                {
                    connection.Close();
                }
            }
            catch (Exception ex)
            { //w przypadku błędu informuj
                // Any failure, whether opening the file or running the queries, is logged and
                // shown to the user, and the method returns normally, so the caller carries on
                // either way.
                Logger.Error("importDBPathChangeButton_Click(...)", ex);
                ShowErrorMessageBox("Błąd przy próbie połączenia z bazą danych." + Environment.NewLine +
                            "Proszę sprawdzić czy baza jest bazą LasInfo?");
            }
        }

        /// <summary>
        /// Utwórz puste połączenie do bazy danych/arkusza.
        /// </summary>
        /// <returns>Metoda zwraca zainicjowane połączenie.</returns>
        private static IDBMConnection CreateEmptyDBConnection()
        {
            // Points at the template database returned by EmptyDBUtils.GetEmptyDBFilePath; the
            // connection is returned unopened, so callers open it and close it in a finally.
            DBMOleAccessConnection connection = new DBMOleAccessConnection(EmptyDBUtils.GetEmptyDBFilePath());
            return connection;
        }

        /// <summary>
        /// Włącz/wyłącz przycisk operacji.
        /// </summary>
        private void EnableExecuteButton()
        {
            //flaga czy włączyć przycisk operacji
            bool enable = false;
            //czy eksport danych
            if (exportModeRadioButton.Checked)
            {
                // Export needs a main database, a target path and at least one checked community;
                // the target file need not exist yet, because ExecuteExportData creates it.
                enable = ((m_baseManager != null) && (exportDBFilePathTextBox.Text.Length > 0)
                        && (listCommunityExport.CheckedItems.Count > 0));
            }
            else if (importModeRadioButton.Checked)
            {
                // Import does not look at the path here; whether the source file exists is checked
                // only when execution starts.
                enable = ((m_baseManager != null) && (listCommunityImport.CheckedItems.Count > 0));
            }
            // Called after every change to mode, path, manager or checks, so the button state
            // follows those inputs.
            executeButton.Enabled = enable;
        }

        /// <summary>
        /// Wykonaj eksport danych.
        /// </summary>
        private void ExecuteExportData()
        {
            //pobierz istniejąca nazwę pliku
            string fileName = exportDBFilePathTextBox.Text;
            // All file work runs on the UI thread before any thread is created, so a failure here
            // returns with the controls unchanged.
            try
            {
                //sprawdź czy baza istnieje
                if (!File.Exists(fileName))
                {
                    //kopiuj pustą bazę
                    File.Copy(EmptyDBUtils.GetEmptyDBFilePath(), fileName, true);
                }
                else
                {
                    //co zrobić z aktualna bazą
                    DialogResult result = MessageBox.Show(this,
                        "Czy chcesz wyeksportować dane do istniejącej bazy danych [Tak], " +
                        "czy utworzyć nową bazę danych [Nie]?" + Environment.NewLine +
                        "[Anuluj] wstrzyma wykonanie operacji eksportu.",
                        Text,
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question);
                    //czy wstrzymać wykonanie operacji eksportu
                    if (result == DialogResult.Cancel)
                    { //nie wykonuj operacji
                        // Cancel leaves the existing file untouched and starts nothing; Yes falls
                        // through and exports into the existing file as it is.
                        return;
                    }
                    else if (result == DialogResult.No)
                    {
                        // No replaces the file with a fresh copy of the empty template.
                        File.Delete(fileName);
                        File.Copy(EmptyDBUtils.GetEmptyDBFilePath(), fileName, true);
                    }
                }
            }
            catch (Exception ex)
            { //w przypadku błędu operacji dyskowej informuj użytkownika
                // Any I/O error ends the method before a thread exists, so the progress controls
                // are never switched on.
                Logger.Error("ExecuteExportData()", ex);
                ShowErrorMessageBox("Wystąpił błąd przy próbie eksportu danych!");
                //zakończ metodę
                return;
            }
            //utwórz nowy wątek
            Thread thread = new Thread(new ParameterizedThreadStart(ExportDataThreadStart));
            //ustaw nazwę wątku
            thread.Name = "EksportZLasInfo";
            //pokaż lub ukryj informację o przebiegu wątku
            ShowProgressControls(true);
            // Thread argument: index 0 is the target path and every later entry a community key.
            // Example: the checked item "02-01-1-0005  Lasowice" splits on spaces, word[0] is
            // "02-01-1-0005", so the list becomes [path, "02-01-1-0005", ...].
            List<string> exportDataTab = new List<string>();
            exportDataTab.Add(exportDBFilePathTextBox.Text);
            string[] word;
            foreach (object comm in listCommunityExport.CheckedItems) {
                string comm_item = comm.ToString();
                // Only the part before the first space is kept, which is the dash-joined code
                // built by FillCommunityList; a code containing a space would be cut there.
                word = comm_item.Split(' ');
                exportDataTab.Add(word[0].ToString());
            }
            //reset informacji o błędzie
            m_threadErrorMessage = String.Empty;
            //włącz wątek
            thread.Start(exportDataTab);
            // The thread is stored after Start, but the timer is started only after this line and
            // its Tick runs on this UI thread, so the first tick always sees m_workingThread set.
            m_workingThread = thread;
            //włącz timer - włącz sprawdzanie aktywności
            threadControlTimer.Start();
        }

        /// <summary>
        /// Wykonaj import danych.
        /// </summary>
        private void ExecuteImportData()
        {
            string fileName = importDBFilePathTextBox.Text;
            // The execute button in import mode does not depend on the path, so a missing or empty
            // path is caught here.
            if (!File.Exists(fileName))
            {
                ShowErrorMessageBox("Brak pliku z bazą źródłową dla importu!");
                return;
            }
            //potwierdź operację/kontynuuj
            DialogResult operationQuestion =
                MessageBox.Show(this, "Aktualna baza programu zostanie " +
                "zmodyfikowana. Czy chcesz kontynuować operację?", Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Any answer but Yes cancels without touching the database.
            if (operationQuestion != DialogResult.Yes)
            {
                return;
            }

            //utwórz nowy wątek
            Thread thread = new Thread(new ParameterizedThreadStart(ImportDataThreadStart));
            //ustaw nazwę wątku
            thread.Name = "ImportDoLasInfo";
            //pokaż lub ukryj informację o przebiegu wątku
            ShowProgressControls(true);

            // Same argument layout as export: the source path first, then each community key taken
            // before the first space of a checked item.
            List<string> importDataTab = new List<string>();
            importDataTab.Add(importDBFilePathTextBox.Text);
            string[] word;
            foreach (object comm in listCommunityImport.CheckedItems)
            {
                string comm_item = comm.ToString();
                word = comm_item.Split(' ');
                importDataTab.Add(word[0].ToString());
            }
            //reset informacji o błędzie
            m_threadErrorMessage = String.Empty;
            //włącz wątek
            thread.Start(importDataTab);
            m_workingThread = thread;
            //włącz timer - włącz sprawdzanie aktywności
            threadControlTimer.Start();
        }

        /// <summary>
        /// Rozpoczęcie działania wątku eksportu danych.
        /// </summary>
        /// <param name="exportDataTab">Informacja o ścieżce pliku eksportu.</param>
        private void ExportDataThreadStart(object exportDataTab)
        {
            try
            {
                // The list built by ExecuteExportData; the path is removed so that only community
                // keys reach ImportDBData.
                List<string> list = exportDataTab as List<string>;
                string destPathFile = list[0];
                list.RemoveAt(0);

                // Opens the target .mdb file, which the outer finally closes whatever happens
                // during the copy.
                DBMOleAccessManager destArodDBManage = new DBMOleAccessManager(destPathFile);
                destArodDBManage.Connection.Open();
                try
                { //utwórz egzemplarz klasy wymiany danych

                    // Assigned to the shared field before the copy starts so the timer can show
                    // progress; once it is set, the timer's finish branch handles the end of the
                    // run.
                    m_arodParcRelCopy = new ArodesParcelRelationDBCopy(destArodDBManage);
                    //utwórz puste połączenie do bazy danych
                    IDBMConnection emptyDBFileConnection = CreateEmptyDBConnection();
                    //otwórz połączenie
                    emptyDBFileConnection.Open();
                    try
                    {
                        // Relation data is loaded from the template database, whose connection is
                        // closed before the copy itself runs.
                        m_arodParcRelCopy.FillTableRelation(emptyDBFileConnection);
                    }
                    finally
                    {
                        emptyDBFileConnection.Close();
                    }
                    // In export the main database is the source, and the opened file, given to the
                    // constructor, is the target.
                    m_arodParcRelCopy.ImportDBData(m_baseManager, list);
                }
                finally
                {
                    destArodDBManage.Connection.Close();
                }
            }
            catch (ThreadAbortException abortEx)
            { //zapisz informację o wystąpieniu wyjątku
                // On .NET Framework the runtime raises a ThreadAbortException again at the end of
                // this block, so only its message is kept for the timer.
                m_threadErrorMessage = abortEx.Message;
            }
            catch  (Exception ex)
            {
                //zapisz informację o wystąpieniu wyjątku
                m_threadErrorMessage = ex.Message;
                // The message reaches the user through the timer, which reports it only while
                // m_arodParcRelCopy is null, that is when the failure came before the copier was
                // assigned.
                Logger.Error("ExportDataThreadStart(...)" + ex.GetType(), ex);
            }
        }

        /// <summary>
        /// Wypełnij zestaw danych narzędzia filtrowania danych.
        /// </summary>
        /// <param name="connection">Połączenie do bazy danych lub pliku arkusza excel.</param>
        /// <returns>Zwraca ilość wierszy znalezionych w drzewie filtrów.</returns>
        private int FillImportExportDataSet(IDBMConnection connection)
        {
            // Cleared even when connection is null, which leaves an empty dictionary and a
            // returned count of 0.
            communityMunicipalityDictTable.Rows.Clear();

            if (connection != null)
            {
                //wczytaj dane filtrowania gmin/obrębów ewidencyjnych ----------------------------------
                connection.Fill(SQL_SELECT_ALL_FROM_MUNICIPALITY_PARCEL, communityMunicipalityDictTable);
                // Both queries fill the same table, so municipality rows and community rows sit
                // together, and the view's sort interleaves them by municipality code.
                connection.Fill(SQL_SELECT_ALL_FROM_COMMUNITY_PARCEL, communityMunicipalityDictTable);

                //utwórz tekst informacji dla wiersza
                foreach (DataRow row in communityMunicipalityDictTable.Rows)
                {
                    // Builds column 4. A row without COMMUNITY_CD gets "MUNICIPALITY_CD -
                    // MUNICIPALITY_NAME", any other row gets "MUNICIPALITY_CD/COMMUNITY_CD -
                    // COMMUNITY_NAME". Example: municipality "12", community "0003", name "Borek"
                    // gives "12/0003 - Borek". A null name formats as empty, giving "12/0003 - ",
                    // and TrimEnd strips the trailing spaces and dash to "12/0003".
                    row[4] =
                        ((row[1] == DBNull.Value) ?
                            String.Format("{0} - {1}", row[0], row[2]) :
                            String.Format("{0}/{1} - {2}", row[0], row[1], row[3])).TrimEnd(new char[] { ' ', '-' });
                }
            }

            // Counted through the view rather than the table; ConnectToImportDBFile ignores this
            // value.
            return communityMunicipalityDictView.Count;
        }

        /// <summary>
        /// Rozpoczęcie działania wątku imortu danych.
        /// </summary>
        /// <param name="importDataTab">Informacja o ścieżce pliku importu.</param>
        private void ImportDataThreadStart(object importDataTab)
        {
            try
            {
                // The source path comes first; after RemoveAt only the community keys are left for
                // ImportDBData.
                List<string> list = importDataTab as List<string>;
                string sourcePathFile = list[0];
                list.RemoveAt(0);

                // Opened here and closed in the finally below, even if the copy fails.
                DBMOleAccessManager sourceArodDBManager = new DBMOleAccessManager(sourcePathFile);
                sourceArodDBManager.Connection.Open();
                try
                { 
                    //utwórz egzemplarz klasy wymiany danych
                    m_arodParcRelCopy = new ArodesParcelRelationDBCopy(m_baseManager);
                    //utwórz puste połączenie do bazy danych
                    IDBMConnection emptyDBFileConnection = CreateEmptyDBConnection();
                    //otwórz połączenie
                    emptyDBFileConnection.Open();
                    try
                    {
                        // Template relation data is loaded the same way as in export, and the
                        // template connection is closed before the copy.
                        m_arodParcRelCopy.FillTableRelation(emptyDBFileConnection);
                    }
                    finally
                    {
                        emptyDBFileConnection.Close();
                    }
                    // Here the file opened above is the source, and the main database is the
                    // target given to the constructor.
                    m_arodParcRelCopy.ImportDBData(sourceArodDBManager, list);
                }
                finally
                {
                    //zamknij połączenie do bazy docelowej
                    sourceArodDBManager.Connection.Close();
                }
            }
            catch (ThreadAbortException abortEx)
            { //zapisz informację o wystąpieniu wyjątku
                // As in the export thread, an abort keeps only its message, and the runtime
                // re-raises it when this block ends.
                m_threadErrorMessage = abortEx.Message;
            }
            catch (Exception ex)
            { //zapisz informację o wystąpieniu wyjątku
                m_threadErrorMessage = ex.Message;
                // The log entry adds the exception type; only the message is shown to the user,
                // through the timer.
                Logger.Error("ImportDataThreadStart(...): " + ex.GetType(), ex);
            }
        }

        /// <summary>
        /// Odśwież słownik relacji gmina/obręb ewidencyjny.
        /// </summary>
        private void RefreshCommunityMunicipalityDict()
        {
            }

        /// <summary>
        /// Pokaż okno wystąpienia błędu.
        /// </summary>
        /// <param name="message">Tekst z informacją o wystąpieniu błędu.</param>
        private void ShowErrorMessageBox(string message)
        { //wyświetl informację w okienku
            // Modal box titled with the form's caption; it blocks the UI thread until dismissed.
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Pokaż/ukryj kontrolki informacji o postępie operacji.
        /// </summary>
        private void ShowProgressControls(bool showProgress)
        {
            //pokaż informację o postępie/ukryj kontrolki importu i eksportu
            bottomPanel.Visible = !showProgress;
            // While an operation runs, the bottom panel with the execute and close buttons is
            // hidden and every option group is disabled, so settings cannot change under the
            // worker; passing false restores them.
            exportDataGroupBox.Enabled = !showProgress;
            importDataGroupBox.Enabled = !showProgress;
            workModeGroupBox.Enabled = !showProgress;
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.importDataGroupBox = new System.Windows.Forms.GroupBox();
            this.chBoxSelectAllImport = new System.Windows.Forms.CheckBox();
            this.listCommunityImport = new System.Windows.Forms.CheckedListBox();
            this.importDBPathChangeButton = new System.Windows.Forms.Button();
            this.importDBFilePathTextBox = new System.Windows.Forms.TextBox();
            this.importSrcDBLabel = new System.Windows.Forms.Label();
            this.exportDataGroupBox = new System.Windows.Forms.GroupBox();
            this.listCommunityExport = new System.Windows.Forms.CheckedListBox();
            this.chBoxExportCheckAll = new System.Windows.Forms.CheckBox();
            this.exportDBPathChangeButton = new System.Windows.Forms.Button();
            this.exportDBFilePathTextBox = new System.Windows.Forms.TextBox();
            this.exportDestDBLabel = new System.Windows.Forms.Label();
            this.workModeGroupBox = new System.Windows.Forms.GroupBox();
            this.importModeRadioButton = new System.Windows.Forms.RadioButton();
            this.exportModeRadioButton = new System.Windows.Forms.RadioButton();
            this.progressInfoLabel = new System.Windows.Forms.Label();
            this.mainProgressBar = new System.Windows.Forms.ProgressBar();
            this.communityMunicipalityDictView = new System.Data.DataView();
            this.communityMunicipalityDictTable = new System.Data.DataTable();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.dataColumn7 = new System.Data.DataColumn();
            this.dataColumn8 = new System.Data.DataColumn();
            this.bottomPanel = new System.Windows.Forms.Panel();
            closeButton = new System.Windows.Forms.Button();
            executeButton = new System.Windows.Forms.Button();
            this.exportSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.threadControlTimer = new System.Windows.Forms.Timer(this.components);
            this.importExportFilterDataSet = new System.Data.DataSet();
            this.importOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.mainPanel.SuspendLayout();
            this.importDataGroupBox.SuspendLayout();
            this.exportDataGroupBox.SuspendLayout();
            this.workModeGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.communityMunicipalityDictView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.communityMunicipalityDictTable)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.importExportFilterDataSet)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.importDataGroupBox);
            this.mainPanel.Controls.Add(this.exportDataGroupBox);
            this.mainPanel.Controls.Add(this.workModeGroupBox);
            this.mainPanel.Controls.Add(this.progressInfoLabel);
            this.mainPanel.Controls.Add(this.mainProgressBar);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(553, 309);
            this.mainPanel.TabIndex = 0;
            // 
            // importDataGroupBox
            // 
            this.importDataGroupBox.Controls.Add(this.chBoxSelectAllImport);
            this.importDataGroupBox.Controls.Add(this.listCommunityImport);
            this.importDataGroupBox.Controls.Add(this.importDBPathChangeButton);
            this.importDataGroupBox.Controls.Add(this.importDBFilePathTextBox);
            this.importDataGroupBox.Controls.Add(this.importSrcDBLabel);
            this.importDataGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.importDataGroupBox.Location = new System.Drawing.Point(0, 308);
            this.importDataGroupBox.Name = "importDataGroupBox";
            this.importDataGroupBox.Size = new System.Drawing.Size(553, 257);
            this.importDataGroupBox.TabIndex = 4;
            this.importDataGroupBox.TabStop = false;
            this.importDataGroupBox.Text = "Ustawienia importu";
            this.importDataGroupBox.Visible = false;
            // 
            // chBoxSelectAllImport
            // 
            this.chBoxSelectAllImport.AutoSize = true;
            this.chBoxSelectAllImport.Location = new System.Drawing.Point(6, 216);
            this.chBoxSelectAllImport.Name = "chBoxSelectAllImport";
            this.chBoxSelectAllImport.Size = new System.Drawing.Size(114, 17);
            this.chBoxSelectAllImport.TabIndex = 7;
            this.chBoxSelectAllImport.Text = "Zaznacz wszystkie";
            this.chBoxSelectAllImport.UseVisualStyleBackColor = true;
            this.chBoxSelectAllImport.CheckedChanged += new System.EventHandler(this.chBoxSelectAllImport_CheckedChanged);
            // 
            // listCommunityImport
            // 
            this.listCommunityImport.CheckOnClick = true;
            this.listCommunityImport.FormattingEnabled = true;
            this.listCommunityImport.Location = new System.Drawing.Point(6, 46);
            this.listCommunityImport.Name = "listCommunityImport";
            this.listCommunityImport.Size = new System.Drawing.Size(346, 164);
            this.listCommunityImport.TabIndex = 6;
            this.listCommunityImport.SelectedIndexChanged += new System.EventHandler(this.listCommunityImport_SelectedIndexChanged);
            // 
            // importDBPathChangeButton
            // 
            this.importDBPathChangeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.importDBPathChangeButton.Location = new System.Drawing.Point(511, 20);
            this.importDBPathChangeButton.Name = "importDBPathChangeButton";
            this.importDBPathChangeButton.Size = new System.Drawing.Size(32, 23);
            this.importDBPathChangeButton.TabIndex = 2;
            this.importDBPathChangeButton.Text = "...";
            this.importDBPathChangeButton.Click += new System.EventHandler(this.importDBPathChangeButton_Click);
            // 
            // importDBFilePathTextBox
            // 
            this.importDBFilePathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importDBFilePathTextBox.Location = new System.Drawing.Point(90, 19);
            this.importDBFilePathTextBox.Name = "importDBFilePathTextBox";
            this.importDBFilePathTextBox.ReadOnly = true;
            this.importDBFilePathTextBox.Size = new System.Drawing.Size(415, 21);
            this.importDBFilePathTextBox.TabIndex = 1;
            // 
            // importSrcDBLabel
            // 
            this.importSrcDBLabel.Location = new System.Drawing.Point(6, 17);
            this.importSrcDBLabel.Name = "importSrcDBLabel";
            this.importSrcDBLabel.Size = new System.Drawing.Size(77, 23);
            this.importSrcDBLabel.TabIndex = 0;
            this.importSrcDBLabel.Text = "Baza źródłowa";
            this.importSrcDBLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // exportDataGroupBox
            // 
            this.exportDataGroupBox.Controls.Add(this.listCommunityExport);
            this.exportDataGroupBox.Controls.Add(this.chBoxExportCheckAll);
            this.exportDataGroupBox.Controls.Add(this.exportDBPathChangeButton);
            this.exportDataGroupBox.Controls.Add(this.exportDBFilePathTextBox);
            this.exportDataGroupBox.Controls.Add(this.exportDestDBLabel);
            this.exportDataGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.exportDataGroupBox.Location = new System.Drawing.Point(0, 56);
            this.exportDataGroupBox.Name = "exportDataGroupBox";
            this.exportDataGroupBox.Size = new System.Drawing.Size(553, 252);
            this.exportDataGroupBox.TabIndex = 1;
            this.exportDataGroupBox.TabStop = false;
            this.exportDataGroupBox.Text = "Ustawienia eksportu";
            // 
            // listCommunityExport
            // 
            this.listCommunityExport.CheckOnClick = true;
            this.listCommunityExport.FormattingEnabled = true;
            this.listCommunityExport.Location = new System.Drawing.Point(6, 20);
            this.listCommunityExport.Name = "listCommunityExport";
            this.listCommunityExport.Size = new System.Drawing.Size(346, 164);
            this.listCommunityExport.TabIndex = 5;
            this.listCommunityExport.SelectedIndexChanged += new System.EventHandler(this.listCommunityExport_SelectedIndexChanged);
            // 
            // chBoxExportCheckAll
            // 
            this.chBoxExportCheckAll.AutoSize = true;
            this.chBoxExportCheckAll.Location = new System.Drawing.Point(6, 196);
            this.chBoxExportCheckAll.Name = "chBoxExportCheckAll";
            this.chBoxExportCheckAll.Size = new System.Drawing.Size(114, 17);
            this.chBoxExportCheckAll.TabIndex = 4;
            this.chBoxExportCheckAll.Text = "Zaznacz wszystkie";
            this.chBoxExportCheckAll.UseVisualStyleBackColor = true;
            this.chBoxExportCheckAll.CheckedChanged += new System.EventHandler(this.chBoxExportCheckAll_CheckedChanged);
            // 
            // exportDBPathChangeButton
            // 
            this.exportDBPathChangeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.exportDBPathChangeButton.Location = new System.Drawing.Point(511, 225);
            this.exportDBPathChangeButton.Name = "exportDBPathChangeButton";
            this.exportDBPathChangeButton.Size = new System.Drawing.Size(28, 23);
            this.exportDBPathChangeButton.TabIndex = 2;
            this.exportDBPathChangeButton.Text = "...";
            this.exportDBPathChangeButton.Click += new System.EventHandler(this.exportDBPathChangeButton_Click);
            // 
            // exportDBFilePathTextBox
            // 
            this.exportDBFilePathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.exportDBFilePathTextBox.Location = new System.Drawing.Point(90, 225);
            this.exportDBFilePathTextBox.Name = "exportDBFilePathTextBox";
            this.exportDBFilePathTextBox.ReadOnly = true;
            this.exportDBFilePathTextBox.Size = new System.Drawing.Size(415, 21);
            this.exportDBFilePathTextBox.TabIndex = 1;
            // 
            // exportDestDBLabel
            // 
            this.exportDestDBLabel.Location = new System.Drawing.Point(6, 223);
            this.exportDestDBLabel.Name = "exportDestDBLabel";
            this.exportDestDBLabel.Size = new System.Drawing.Size(78, 23);
            this.exportDestDBLabel.TabIndex = 0;
            this.exportDestDBLabel.Text = "Baza docelowa";
            this.exportDestDBLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // workModeGroupBox
            // 
            this.workModeGroupBox.Controls.Add(this.importModeRadioButton);
            this.workModeGroupBox.Controls.Add(this.exportModeRadioButton);
            this.workModeGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.workModeGroupBox.Location = new System.Drawing.Point(0, 0);
            this.workModeGroupBox.Name = "workModeGroupBox";
            this.workModeGroupBox.Size = new System.Drawing.Size(553, 56);
            this.workModeGroupBox.TabIndex = 0;
            this.workModeGroupBox.TabStop = false;
            this.workModeGroupBox.Text = "Tryb wymiany danych";
            // 
            // importModeRadioButton
            // 
            this.importModeRadioButton.Location = new System.Drawing.Point(216, 24);
            this.importModeRadioButton.Name = "importModeRadioButton";
            this.importModeRadioButton.Size = new System.Drawing.Size(128, 24);
            this.importModeRadioButton.TabIndex = 1;
            this.importModeRadioButton.Text = "Import";
            this.importModeRadioButton.CheckedChanged += new System.EventHandler(this.workModeItem_CheckedChanged);
            // 
            // exportModeRadioButton
            // 
            this.exportModeRadioButton.Checked = true;
            this.exportModeRadioButton.Location = new System.Drawing.Point(16, 24);
            this.exportModeRadioButton.Name = "exportModeRadioButton";
            this.exportModeRadioButton.Size = new System.Drawing.Size(128, 24);
            this.exportModeRadioButton.TabIndex = 0;
            this.exportModeRadioButton.TabStop = true;
            this.exportModeRadioButton.Text = "Eksport";
            this.exportModeRadioButton.CheckedChanged += new System.EventHandler(this.workModeItem_CheckedChanged);
            // 
            // progressInfoLabel
            // 
            this.progressInfoLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.progressInfoLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressInfoLabel.Location = new System.Drawing.Point(0, 263);
            this.progressInfoLabel.Name = "progressInfoLabel";
            this.progressInfoLabel.Size = new System.Drawing.Size(553, 23);
            this.progressInfoLabel.TabIndex = 3;
            this.progressInfoLabel.Text = "...";
            this.progressInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mainProgressBar
            // 
            this.mainProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mainProgressBar.Location = new System.Drawing.Point(0, 286);
            this.mainProgressBar.Name = "mainProgressBar";
            this.mainProgressBar.Size = new System.Drawing.Size(553, 23);
            this.mainProgressBar.TabIndex = 2;
            // 
            // communityMunicipalityDictView
            // 
            this.communityMunicipalityDictView.AllowDelete = false;
            this.communityMunicipalityDictView.AllowEdit = false;
            this.communityMunicipalityDictView.AllowNew = false;
            this.communityMunicipalityDictView.Sort = "MUNICIPALITY_CD, COMMUNITY_CD";
            this.communityMunicipalityDictView.Table = this.communityMunicipalityDictTable;
            // 
            // communityMunicipalityDictTable
            // 
            this.communityMunicipalityDictTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn4,
            this.dataColumn5,
            this.dataColumn6,
            this.dataColumn7,
            this.dataColumn8});
            this.communityMunicipalityDictTable.TableName = "COMMUNITY_MUNICIPALITY_DICT";
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "MUNICIPALITY_CD";
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "COMMUNITY_CD";
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "MUNICIPALITY_NAME";
            // 
            // dataColumn7
            // 
            this.dataColumn7.ColumnName = "COMMUNITY_NAME";
            // 
            // dataColumn8
            // 
            this.dataColumn8.ColumnName = "MUNICIPALITY_COMMUNITY_INFO";
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.closeButton);
            this.bottomPanel.Controls.Add(this.executeButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 309);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(553, 48);
            this.bottomPanel.TabIndex = 1;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(465, 8);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(80, 23);
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = "Zamknij";
            // 
            // executeButton
            // 
            this.executeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.executeButton.Location = new System.Drawing.Point(377, 8);
            this.executeButton.Name = "executeButton";
            this.executeButton.Size = new System.Drawing.Size(80, 23);
            this.executeButton.TabIndex = 0;
            this.executeButton.Text = "Wykonaj";
            this.executeButton.Click += new System.EventHandler(this.executeButton_Click);
            // 
            // exportSaveFileDialog
            // 
            this.exportSaveFileDialog.DefaultExt = "mdb";
            this.exportSaveFileDialog.Filter = "Baza danych Access|*.mdb";
            // 
            // threadControlTimer
            // 
            this.threadControlTimer.Interval = 1000;
            this.threadControlTimer.Tick += new System.EventHandler(this.threadControlTimer_Tick);
            // 
            // importExportFilterDataSet
            // 
            this.importExportFilterDataSet.DataSetName = "NewDataSet";
            this.importExportFilterDataSet.Locale = new System.Globalization.CultureInfo("pl-PL");
            this.importExportFilterDataSet.Tables.AddRange(new System.Data.DataTable[] {
            this.communityMunicipalityDictTable});
            // 
            // importOpenFileDialog
            // 
            this.importOpenFileDialog.Filter = "Baza (*.mdb)|*.mdb|Wszystkie pliki|*.*";
            // 
            // FormCommunityDataExportImport
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(553, 357);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.bottomPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCommunityDataExportImport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import/eksport danych gminy/obrębu";
            this.Load += new System.EventHandler(this.FormCommunityDataExportImport_Load);
            this.mainPanel.ResumeLayout(false);
            this.importDataGroupBox.ResumeLayout(false);
            this.importDataGroupBox.PerformLayout();
            this.exportDataGroupBox.ResumeLayout(false);
            this.exportDataGroupBox.PerformLayout();
            this.workModeGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.communityMunicipalityDictView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.communityMunicipalityDictTable)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.importExportFilterDataSet)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Edytuj ścieżkę pliku eksportu.
        /// </summary>
        private void exportDBPathChangeButton_Click(object sender, System.EventArgs e)
        {
            //ustaw nazwę pliku eksportu
            exportSaveFileDialog.FileName = exportDBFilePathTextBox.Text;
            //wywołaj okienko wyboru ścieżki eksportu
            if (exportSaveFileDialog.ShowDialog(this) == DialogResult.OK)
            { //ustaw nową nazwę pliku eksportu
                // The path is only stored here; the file is created or replaced when the export
                // starts.
                exportDBFilePathTextBox.Text = exportSaveFileDialog.FileName;
                //włącz/wyłącz przycisk operacji
                EnableExecuteButton();
            }
        }

        /// <summary>
        /// Wykonaj zaznaczoną operację.
        /// </summary>
        private void executeButton_Click(object sender, System.EventArgs e)
        {
            //sprawdź czy eksport czy import
            if (exportModeRadioButton.Checked)
            { //eksport danych
                // Dispatches on the mode radio buttons; nothing runs if neither is checked.
                ExecuteExportData();
            }
            else if (importModeRadioButton.Checked)
            { //import danych
                ExecuteImportData();
            }
        }

        /// <summary>
        /// Zdarzenie aktywowane co jakiś czas do odświeżana informacji na temat stanu wykonania połączenia.
        /// </summary>
        private void threadControlTimer_Tick(object sender, System.EventArgs e)
        { //zatrzymaj zegar - eliminacja zdarzeń
            // Stopping first keeps further ticks from arriving while a MessageBox below pumps
            // messages; every branch that keeps polling starts the timer again.
            threadControlTimer.Stop();
            //czy ta tabela jest pozycją nadal aktualną
            if (m_arodParcRelCopy != null)
            { //odśwież wskaźniki postępów
                progressInfoLabel.Text = m_arodParcRelCopy.ProgressInfo;
                // ProgressPercent has to stay within the bar's default 0 to 100 range, because
                // setting Value outside it throws.
                mainProgressBar.Value = m_arodParcRelCopy.ProgressPercent;
                //sprawdź czy zakończono wykonanie
                if (m_arodParcRelCopy.Status == DataCopyStatus.Finished)
                { //zwolnij obiekt
                    // When the copy reports Finished, the thread is joined and cleared, so OnClosing
                    // lets the form close again.
                    m_arodParcRelCopy = null;
                    //zatrzymaj wątek
                    m_workingThread.Join();
                    //wyzeruj obiekt przechowujący aktywny wątek
                    m_workingThread = null;
                    //informuj o zakończeniu
                    if (mainProgressBar.Value == 100)
                    {
                        // Success is judged only by the bar reaching 100; any lower final value is
                        // reported as an interrupted run, followed by the last progress text.
                        MessageBox.Show(this,
                            "Operacja została zakończona.",
                            Text,
                            MessageBoxButtons.OK);
                    }
                    else
                    {
                        MessageBox.Show(this, "Operacja została przerwana!" +
                            Environment.NewLine + progressInfoLabel.Text,
                            base.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    //ukryj kontrolki w pasku postępu
                    ShowProgressControls(false);
                }
                else
                { //włączony obiekt - zgłoś
                    // The copy is still running, so poll again in a second.
                    threadControlTimer.Start();
                }
            }
            //czy wystąpił wyjątek wątku
            else if (m_threadErrorMessage.Length > 0)
            { //zgłoś błąd użytkownikowi
                // Reached only when no copier is assigned and the worker left a message, meaning
                // it failed before creating the copier.
                MessageBox.Show(this, "Błąd wykonania: " + m_threadErrorMessage,
                    base.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                //ukryj kontrolki paska postępu
                ShowProgressControls(false);
                //zwolnij obiekt
                m_arodParcRelCopy = null;
                // Join waits for the worker to finish; after its catch block it has no work left.
                if (m_workingThread != null)
                {
                    //zatrzymaj wątek
                    m_workingThread.Join();
                    //wyzeruj obiekt przechowujący aktywny wątek
                    m_workingThread = null;
                }
            }
            else
            {
                // No copier yet and no error: the worker is still starting, so keep polling.
                threadControlTimer.Start();
            }
        }

        /// <summary>
        /// Zaznacza aktualny tryb wymiany danych - eksport/import.
        /// </summary>
        private void workModeItem_CheckedChanged(object sender, System.EventArgs e)
        { //pobierz obiekt kontrolki
            // Both radio buttons share this handler, and a switch fires it twice, once for the
            // button being unchecked and once for the one being checked; the Checked test makes
            // the body run once per switch.
            RadioButton radioButton = sender as RadioButton;
            //czy zaznaczono opcję
            if (radioButton.Checked)
            { //odśwież listę gmin/obrębów dla aktualnego modułu GIS
                RefreshCommunityMunicipalityDict();
                //włącz/wyłącz informację o eksporcie/imporcie
                exportDataGroupBox.Visible = exportModeRadioButton.Checked;
                // Only the group of the active mode is visible; the hidden group keeps its
                // selections.
                importDataGroupBox.Visible = importModeRadioButton.Checked;
            }
        }

        /// <summary>
        /// Zmiana ścieżki pliku bazy importowej.
        /// </summary>
        private void importDBPathChangeButton_Click(object sender, System.EventArgs e)
        {
            //ustaw nazwę pliku importu
            importOpenFileDialog.FileName = importDBFilePathTextBox.Text.Trim();
            //wywołaj okienko wyboru ścieżki eksportu
            if (importOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            { //ustaw nową nazwę pliku importu
                // The text box holds the path for ExecuteImportData, which checks that the file
                // exists before starting.
                importDBFilePathTextBox.Text = importOpenFileDialog.FileName;
                DBMOleAccessConnection connection = new DBMOleAccessConnection(importOpenFileDialog.FileName);
                // Fills the dictionary table from the chosen file through its own connection; the
                // community list is then read through the second, still closed connection, which
                // FillCommunityList opens and closes itself.
                ConnectToImportDBFile();
                FillCommunityList(connection, listCommunityImport);
                // Re-evaluated after the list was rebuilt, which dropped all earlier checks.
                EnableExecuteButton();
            }
        }

        /// <summary>
        /// Zmiana bazy eksportu.
        /// </summary>
        private void exportCommunityMunicipalityDictComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        { //włącz/wyłącz przycisk operacji
            EnableExecuteButton();
        }
        /// <summary>
        /// Zmiana bazy importu.
        /// </summary>
        private void importCommunityMunicipalityDictComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        { //włącz/wyłącz przycisk operacji
            EnableExecuteButton();
        }
        #endregion

        /// <summary>
        /// Fills a checked list with one entry per F_COMMUNITY row, formatted as
        /// "COUNTY-DISTRICT-MUNICIPALITY-COMMUNITY  NAME" and ordered by those codes. The
        /// dash-joined key before the two spaces is what the execute methods pass to the copier.
        /// Example: "02", "01", "1", "0005", "Lasowice" gives "02-01-1-0005  Lasowice".
        /// </summary>
        private void FillCommunityList(IDBMConnection connection, CheckedListBox listCommunity)
        {//deklaracje
            IDataReader reader = null;
            string countyCode, subCountyCode, municipalityCode, communityCode;
            string communityItemName;
            string sqlSelect;
            string comm_item;
            string county_cd, municipality_cd, subcounty_cd, community_cd, community_descr;

            // Records whether this method opened the connection, so it closes only a connection it
            // opened and leaves an already open one open.
            bool connectionTurnedOn = false;
            communityItemName = String.Empty;
            // Clearing drops every existing check; the matching select-all box keeps its state.
            listCommunity.Items.Clear();

            //pobranie danych
            sqlSelect = "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME " +
                "FROM F_COMMUNITY ORDER BY COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD";
            countyCode = subCountyCode = municipalityCode = communityCode = String.Empty;
            //otwórz połączenie dla sql danych
            if (connection.State == ConnectionState.Closed)
            {
                connectionTurnedOn = true;
                connection.Open();
            }

            try
            {
                //wykonaj polecenie SQL
                reader = connection.ExecuteReader(sqlSelect);
                // GetString needs all five columns to hold non-null text; any exception ends
                // reading through the empty catch below, and the list keeps the rows added so far.
                while (reader.Read())
                {
                    //odczytaj informacje
                    county_cd = reader.GetString(0);
                    subcounty_cd = reader.GetString(1);
                    municipality_cd = reader.GetString(2);
                    community_cd = reader.GetString(3);
                    community_descr = reader.GetString(4);
                    comm_item = String.Format(@"{0}-{1}-{2}-{3}  {4}", county_cd, subcounty_cd, municipality_cd, community_cd, community_descr);
                    listCommunity.Items.Add(comm_item);
                }
            }
            catch { }
            finally
            {
                //zabezpieczenie
                if (reader != null)
                {
                    // The reader is closed before the connection it reads from.
                    reader.Close();
                }
                if (connectionTurnedOn)
                {
                    connection.Close();
                }
            }

        }

        private void FormCommunityDataExportImport_Load(object sender, System.EventArgs e)
        {
            // Runs inside base.OnLoad; a null m_baseManager here throws, so SetParams must come
            // first.
            FillCommunityList(m_baseManager.Connection, listCommunityExport);
        }

        /// <summary>
        /// Sets every export item to the box's state, checking or unchecking all, then re-evaluates
        /// the button.
        /// </summary>
        private void chBoxExportCheckAll_CheckedChanged(object sender, System.EventArgs e)
        {
            for (int i = 0; i < listCommunityExport.Items.Count; ++i)
                listCommunityExport.SetItemChecked(i, chBoxExportCheckAll.Checked);
            EnableExecuteButton();
        }

        /// <summary>
        /// Re-evaluates the button when the selection moves, which with CheckOnClick also toggles a
        /// check.
        /// </summary>
        private void listCommunityExport_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            EnableExecuteButton();
        }

        /// <summary>
        /// Sets every import item to the box's state, then re-evaluates the button.
        /// </summary>
        private void chBoxSelectAllImport_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < listCommunityImport.Items.Count; ++i)
                listCommunityImport.SetItemChecked(i, chBoxSelectAllImport.Checked);
            EnableExecuteButton();
        }

        /// <summary>
        /// Re-evaluates the button when the import selection moves.
        /// </summary>
        private void listCommunityImport_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableExecuteButton();
        }
    }
}
