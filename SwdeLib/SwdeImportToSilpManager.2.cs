/*
 * Imports a set of SWDE files into the database. It first clears the existing data, then reads
 * each file into a SwdeDocument, hands it to SwdeImportToSilpDb and closes it afterwards. Progress
 * from this class and from the importer is written into one shared ProgressChangeEventArgs and
 * raised as SwdeImportProgressChange. Subscribe before calling Import to receive every update.
 */
using System;
using System.IO;
using System.Text;
using TalvaVo.DBManager;
using TalvaVo.Events;
using SwdeLib.Cfg;
using SwdeLib.Utils;
using SwdeLib.Entities;

namespace SwdeLib
{
    public class SwdeImportToSilpManager
    {
        /// <summary>
        /// One instance is reused for every event, so a handler that keeps the argument will see
        /// later values. Copy its fields to keep a snapshot.
        /// </summary>
        private ProgressChangeEventArgs progress;
        private SwdeImportConfig config;
        private IDBMBaseManager dbManager;
        private SwdeImportToSilpDb importToSilp;
        private string[] swdeFiles;
        public event ProgressChangeEventHandler SwdeImportProgressChange;

        public SwdeImportToSilpManager(IDBMBaseManager dbManager, string[] swdeFiles)
        {
            this.config = new SwdeImportConfig();
            this.dbManager = dbManager;
            this.progress = new ProgressChangeEventArgs(100);
            // The importer shares this config and receives a hash of the current time. Its
            // progress events are forwarded through onProgress1.
            this.importToSilp = new SwdeImportToSilpDb(config, dbManager, HashUtil.GenerateHash(DateTime.Now));
            importToSilp.SwdeImportProgressChange += onProgress1;
            this.swdeFiles = swdeFiles;
        }

        /// <summary>
        /// Copies the importer's progress into the shared instance and raises it again with this
        /// manager as the sender. A null argument is ignored.
        /// </summary>
        private void onProgress1(object sender, ProgressChangeEventArgs e)
        {
            if (e != null)
            {
                progress.ProgressValue = e.ProgressValue;
                progress.ProgressInfo = e.ProgressInfo;
                if (SwdeImportProgressChange != null)
                    SwdeImportProgressChange(this, progress);
            }
        }

        private void onProgress(int val, string info)
        {
            progress.ProgressValue = val;
            progress.ProgressInfo = info;
            if (SwdeImportProgressChange != null)
                SwdeImportProgressChange(this, progress);
        }

        public void Import()
        {
            try
            {
                onProgress(0, "Czyszczenie tabel");
                importToSilp.cleanAllExistingData();
                // Adds 10 to the current value, which is 0 unless the cleanup raised progress
                // events of its own.
                progress.ProgressValue += 10;
                onProgress(progress.ProgressValue, "Czyszczenie tabel");

                int swdeFilesCount = swdeFiles.Length;
                var charset = Encoding.GetEncoding(config.SwdeConfig.getFileCharset());
                // Divides the remaining range evenly with integer division. Starting at 10 with 4
                // files gives 22 per file, ending at 98 before the finally block reports 100. An
                // empty file array makes this division throw DivideByZeroException.
                int percentPerFile = (100 - progress.ProgressValue) / swdeFilesCount;
                for (int i = 0; i < swdeFilesCount; i++)
                {
                    importFile(swdeFiles[i], charset, percentPerFile);
                }
            }
            finally
            {
                // Runs even when an error occurs, so subscribers always receive a final value of
                // 100.
                onProgress(100, "Import zakończony");
            }
        }

        private void importFile(string filePath, Encoding charset, int percentPerFile)
        {
            // The end of this file's range is fixed before the work starts, so importDocument can
            // report its progress between the current value and this end.
            var progressEnd = progress.ProgressValue + percentPerFile;
            try
            {
                onProgress(progress.ProgressValue, "Odczyt danych SWDE z pliku " + Path.GetFileNameWithoutExtension(filePath));
                SwdeDocument document = SwdeDocumentReader.readDocument(filePath, charset);
                try
                {
                    importToSilp.importDocument(Path.GetFileNameWithoutExtension(filePath), document, progress.ProgressValue, progressEnd);
                }
                finally
                {
                    // Closes the document even when the import throws.
                    document.close();
                }
            }
            finally
            {
                // Sets the value to the planned end, whatever the importer reported or threw, so
                // the next file starts from a known point.
                progress.ProgressValue = progressEnd;
            }
        }

        public void CleanUp()
        {
            
        }
    }
}
