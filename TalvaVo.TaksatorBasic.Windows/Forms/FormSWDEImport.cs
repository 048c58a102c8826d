/*
 * Runs a dialog that imports one or more chosen files into the database, through the GML parser or
 * the SWDE import manager depending on the mode passed to the constructor. OK checks the path,
 * warns when F_PARCEL or V_ADDRESS already hold rows, switches the form to its progress layout and
 * starts the import through a delegate's BeginInvoke, so the work runs on a thread-pool thread.
 * Progress events from the importer are sent back to the UI thread with Invoke. The completion
 * callback calls EndInvoke and hands either the parcel count or the exception message to importEnd
 * on the UI thread. While an import is running the form refuses to close.
 */
using System;
using System.Windows.Forms;
using SwdeLib;

using TalvaVo.DBManager;
using TalvaVo.Events;
using System.IO;
using System.Runtime.Remoting.Messaging;

namespace TalvaVo.TaksatorBasic.Windows.Forms
{
    public partial class FormSWDEImport : Form
    {
        /// <summary>
        /// Holds the delegate used to re-run UpdateProgressBarMethod on the UI thread; it is
        /// reassigned each time a progress event arrives from the worker thread.
        /// </summary>
        public UpdateProgressBarDelegate UpdateProgressBar;
        /// <summary>
        /// Assigned in both completion callbacks just before it is invoked on the UI thread.
        /// </summary>
        public ImportEndDelegate ImportEnd;
        /// <summary>
        /// The importer objects are kept in fields so the completion callbacks can unsubscribe the
        /// progress handler, and for SWDE also call CleanUp.
        /// </summary>
        SwdeImportToSilpManager manager;
        LorleVik.GMLParser.GMLParser gmlParser;
        const string LOGFILE_FILENAME = "importSWDE.log";
        /// <summary>
        /// Subfolder under the common application data folder; it is created, if absent, before
        /// each import starts.
        /// </summary>
        const string LOGFILE_SUBFOLDER = "Taksator - plany uproszczone";

        /// <summary>
        /// Null when no import has been started or when validation returned early; FormClosing uses
        /// it to tell whether an import is still running.
        /// </summary>
        IAsyncResult asyncResult;
        private string importFilePath = "";

		IDBMBaseManager dbManager;

        /// <summary>
        /// gmlModeL selects the importer, the window title and which import method the OK button
        /// calls.
        /// </summary>
        public FormSWDEImport(IDBMBaseManager dbManager, bool gmlModeL)
        {
			this.dbManager = dbManager;
            gmlMode = gmlModeL;
            InitializeComponent();
            if (gmlMode)
                Text = "Import danych z GML";
            else
                Text = "Import danych z SWDE";
            asyncResult = null;
        }

		/// <summary>
		/// Returns 0 when the scalar is null or DBNull, or when conversion fails; for example a
		/// count of 5000000000 does not fit in an int, Convert.ToInt32 throws OverflowException,
		/// the catch swallows it and 0 is returned.
		/// </summary>
		private int getRecordCount(string tabName)
		{
			object valObj = dbManager.Connection.ExecuteScalar("SELECT COUNT(*) FROM " + tabName);
			if ((valObj != null) && (valObj != DBNull.Value))
			{
				try
				{
					// PostgreSQL returns COUNT(*) as a 64-bit number, so it is converted, not unboxed.
					return Convert.ToInt32(valObj);
				}
				catch
				{ }
				return 0;
			}
			else
				return 0;
		}

        /// <summary>
        /// Runs on the worker thread; its return value, the F_PARCEL row count after parsing,
        /// becomes parcelCount in importEnd.
        /// </summary>
        public long runGMLLib(LorleVik.GMLParser.GMLParser gmlParser)
        {
            gmlParser.ParseFiles();
			return getRecordCount("F_PARCEL");
        }


        public long runSWDELib(SwdeLib.SwdeImportToSilpManager manager)
        {
            manager.Import();
			return getRecordCount("F_PARCEL");
        }

        private void ImportGML()
        {
            asyncResult = null;
            
            if (fileTextBox.Text.Trim().Length == 0)
            {
                MessageBox.Show("Podaj ścieżke do pliku z danymi SWDE!", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

			// Declining the warning leaves the form unchanged, with asyncResult still null, so it
			// can be closed normally.
			if (getRecordCount("F_PARCEL") > 0 || getRecordCount("V_ADDRESS") > 0)
            {
                if (MessageBox.Show("Baza danych zawiera dane o działkach i/ lub dane o właścicielach. Uruchomienie operacji importu spowoduje usunięcie wszystkich dotychczasowych danych!\nCzy cheszcz kontynuować?", "Ostrzeżenie", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                    return;
            }

            

            // The text may hold several paths joined with ';' by fileBtn_Click; they are split
            // apart again when the importer is constructed.
            importFilePath = fileTextBox.Text;

            string logFileDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LOGFILE_SUBFOLDER);
            if (!Directory.Exists(logFileDir))
                Directory.CreateDirectory(logFileDir);

            // The progress layout is shown before the importer is constructed; if construction
            // throws, the catch restores the normal layout.
            showProgress();

            try
            {
                gmlParser = new LorleVik.GMLParser.GMLParser(dbManager, importFilePath.Split(';'));

                gmlParser.GMLImportProgressChange += new ProgressChangeEventHandler(UpdateProgressBarMethod);
                AsyncCallback callback = new AsyncCallback(DelegateGMLCallBackEnd);
                AsyncGMLImportInvoke invokeDel = new AsyncGMLImportInvoke(runGMLLib);
                // The delegate is also passed as the state object, but the callback reads it back
                // through AsyncResult.AsyncDelegate instead.
                asyncResult = invokeDel.BeginInvoke(gmlParser, callback, invokeDel);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                hideProgress();
            }
        }

        /// <summary>
        /// Follows the same steps as ImportGML, but builds a SwdeImportToSilpManager and completes
        /// through DelegateCallBackEnd.
        /// </summary>
        private void ImportSWDE()
        {
            asyncResult = null;
            
            if (fileTextBox.Text.Trim().Length == 0)
            {
                MessageBox.Show("Podaj ścieżke do pliku z danymi SWDE!", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

			if (getRecordCount("F_PARCEL") > 0 || getRecordCount("V_ADDRESS") > 0)
            {
                if (MessageBox.Show("Baza danych zawiera dane o działkach i/ lub dane o właścicielach. Uruchomienie operacji importu spowoduje usunięcie wszystkich dotychczasowych danych!\nCzy cheszcz kontynuować?", "Ostrzeżenie", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                    return;
            }

            
            importFilePath = fileTextBox.Text;
            
            string logFileDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LOGFILE_SUBFOLDER);
            if (!Directory.Exists(logFileDir))
                Directory.CreateDirectory(logFileDir);
            
            showProgress();
            
            try
            {
                manager = new SwdeImportToSilpManager(dbManager, importFilePath.Split(';'));
                
                manager.SwdeImportProgressChange +=new ProgressChangeEventHandler(UpdateProgressBarMethod);
                AsyncCallback callback = new AsyncCallback(DelegateCallBackEnd);
                AsyncImportInvoke invokeDel = new AsyncImportInvoke(runSWDELib);
                asyncResult = invokeDel.BeginInvoke(manager, callback, invokeDel);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                hideProgress();
            }
        }

        /// <summary>
        /// Always runs on the UI thread. An empty errMsg means success, which closes the form;
        /// after an error the form stays open so the user can retry. The land-use warning is
        /// checked in both cases and in both modes.
        /// </summary>
        private void importEnd(long parcelCount, string errMsg)
        {
            if (errMsg.Length > 0)
            {
                MessageBox.Show("Import danych zakończony błędem!\n\n"+errMsg, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Information);
                hideProgress();
            }
            else
            {
                MessageBox.Show("Import danych zakończony.\n Liczba działek: " + parcelCount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                hideProgress();
                this.Close();
            }
            if (!LorleVik.GMLParser.Utils.countParcelLandUs)
                MessageBox.Show("Z powodu błędów w danych, dla niektórych działek, nie zostały zaimportowane informacje o klasoużytkach do tabeli F_PARCEL_LAND_USE.",
                    "Błąd importu klasoużytków", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Runs on a thread-pool thread. EndInvoke rethrows any exception from runSWDELib, which
        /// turns into importEnd(0, message). Invoke is synchronous, so the finally block runs only
        /// after importEnd and its message boxes have returned.
        /// </summary>
        private void DelegateCallBackEnd(IAsyncResult iresult)
        {
            AsyncResult aresult = (AsyncResult)iresult;
            AsyncImportInvoke del = (AsyncImportInvoke)aresult.AsyncDelegate;
            ImportEnd = new ImportEndDelegate(importEnd);
            
            try
            {
                long retval;
                retval = del.EndInvoke(aresult);
                this.Invoke(ImportEnd, retval, "");
            }
            catch (Exception ex)
            {
                this.Invoke(ImportEnd, 0L, ex.Message);
            }
            finally
            {
                // Removing a newly created delegate works because delegate equality compares
                // target and method, not the instance.
                manager.SwdeImportProgressChange -= new ProgressChangeEventHandler(UpdateProgressBarMethod);
                manager.CleanUp();
            }
        }

        private void DelegateGMLCallBackEnd(IAsyncResult iresult)
        {
            AsyncResult aresult = (AsyncResult)iresult;
            AsyncGMLImportInvoke del = (AsyncGMLImportInvoke)aresult.AsyncDelegate;
            ImportEnd = new ImportEndDelegate(importEnd);

            try
            {
                long retval;
                retval = del.EndInvoke(aresult);
                this.Invoke(ImportEnd, retval, "");
            }
            catch (Exception ex)
            {
                this.Invoke(ImportEnd, 0L, ex.Message);
            }
            finally
            {
                gmlParser.GMLImportProgressChange -= new ProgressChangeEventHandler(UpdateProgressBarMethod);
            }
        }
        // This method could be called by the thread.
        private void UpdateProgressBarMethod(object sender, TalvaVo.Events.ProgressChangeEventArgs progress)
        {
            System.Console.Out.WriteLine(progress.ProgressInfo + " " + progress.ProgressPercent + " " + progress.ProgressMaximum);
            if (progressBar1.InvokeRequired)
            {
                UpdateProgressBar = new UpdateProgressBarDelegate(UpdateProgressBarMethod);
                this.Invoke(UpdateProgressBar, new Object[] { sender, progress });
            }
            else
            {
                progressBar1.Maximum = (int)progress.ProgressMaximum;
                progressBar1.Value = (int)progress.ProgressValue;
                progressLabel.Text = progress.ProgressInfo.Trim();
            }
        }

        /// <summary>
        /// Setting DialogResult closes a modal dialog; the Cancel button is hidden during an
        /// import, so this only happens while the form is idle.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Refresh repaints right away, because the UI thread goes on to construct the importer
        /// before it returns to the message loop.
        /// </summary>
        private void showProgress()
        {
            this.Cursor = Cursors.WaitCursor;
            progressBar1.Visible = true;
            progressLabel.Visible = true;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            progressBar1.Value = 0;
            okBtn.Visible = false;
            cancelBtn.Visible = false;
            fileBtn.Enabled = false;
            fileLabel.Enabled = false;
            fileTextBox.Enabled = false;
            progressLabel.Text = "Przygotowanie do operacji importu danych. Proszę czekać...";
            this.Refresh();
        }

        private void hideProgress()
        {
            progressBar1.Visible = false;
            progressLabel.Visible = false;
            okBtn.Visible = true;
            cancelBtn.Visible = true;
            fileBtn.Enabled = true;
            fileLabel.Enabled = true;
            fileTextBox.Enabled = true;
            this.Refresh();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Several files may be selected; they are joined with ';', which matches the Split in the
        /// import methods.
        /// </summary>
        private void fileBtn_Click(object sender, EventArgs e)
        {
            openFileDialog1.Multiselect = true;
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string[] files = this.openFileDialog1.FileNames;
                fileTextBox.Text = String.Join(";",files);
            }
        }

        bool gmlMode;

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (gmlMode)
            {
                ImportGML();
            }
            else
            {
                ImportSWDE();
            }
        }

        /// <summary>
        /// Blocks every kind of close, the window's close button included, while the background
        /// import is still running, so the callbacks can still Invoke on this form.
        /// </summary>
        private void FormSWDEImport_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((asyncResult != null) && (!asyncResult.IsCompleted))
                e.Cancel = true;
        }
    }
}
