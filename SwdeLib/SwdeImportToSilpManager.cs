/*
 * Runs an import of a set of SWDE files into the database and reports progress on a single 0 to
 * 100 scale. Import first clears existing data, then reads each file into a document and hands it
 * to the importer. Each file gets an equal share of the remaining progress. Progress events from
 * the importer are relayed through this class's own event using one shared argument object, so
 * subscribers see the combined value.
 */
using System;
using System.Data.OleDb;
using System.IO;

using TalvaVo.Events;
using TalvaVo.DBManager;

using SwdeLib.Cfg;

namespace SwdeLib
{
    public class SwdeImportToSilpManager
    {
        public event ProgressChangeEventHandler SwdeImportProgressChange;

        /// <summary>
        /// The importer gets a fresh config and an id derived from the current time by HashUtil.
        /// Its progress event is wired to onProgress1 before any import runs.
        /// </summary>
        public SwdeImportToSilpManager(IDBMBaseManager dbManager, string[] swdeFiles)
        {
            this.config = new SwdeLib.Cfg.SwdeImportConfig();
            this.dbManager = dbManager;
            progress = new ProgressChangeEventArgs(100);
            importToSilp = new SwdeLib.SwdeImportToSilpDb(config, dbManager, SwdeLib.Utils.HashUtil.GenerateHash(DateTime.Now));
            importToSilp.SwdeImportProgressChange += new ProgressChangeEventHandler(onProgress1);
            this.swdeFiles = swdeFiles;
        }

        /// <summary>
        /// Copies the importer's value and text into the shared progress object and re-raises the
        /// event with this manager as sender; null arguments are ignored.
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
                // Clearing accounts for the first 10 percent, and the rest is split evenly by
                // integer division. With 4 files, each gets (100 - 10) / 4 = 22 percent, ending at
                // 98 before the final report of 100. With no files, nothing is imported.
                progress.ProgressValue += 10;
                onProgress(progress.ProgressValue, "Czyszczenie tabel");

                // określenie ilości plików SWDE do wczytania
                int swdeFilesCount = swdeFiles.Length;

                // zmienna zawierająca informację na temat kodowania pliku SWDE
                System.Text.Encoding charset = System.Text.Encoding.GetEncoding(config.SwdeConfig.getFileCharset());

                // określenie postępu realizacji pracy przypisanego dla każdego pliku
                int percentPerFile = swdeFilesCount > 0 ? (100 - progress.ProgressValue)/(swdeFilesCount) : 0;

                // pętla iterująca po wszystkich plikach SWDE
                for (int i = 0; i < swdeFilesCount; ++i)
                    importFile(swdeFiles[i], charset, percentPerFile);
            }
            finally
            {
                // Runs even when cleaning or a file fails, so subscribers always see 100; the
                // exception still propagates to the caller.
                onProgress(100, "Import zakończony");
            }
        }

        /// <summary>
        /// The target value is fixed before reading. The finally block sets progress to it even
        /// when reading or importing throws, so the next file starts from its own share regardless
        /// of what the importer reported.
        /// </summary>
        private void importFile(string filePath, System.Text.Encoding charset, int percentPerFile)
        {
            int perc = progress.ProgressValue + percentPerFile;

            try
            {
                onProgress(progress.ProgressValue, "Odczyt danych SWDE z pliku " + Path.GetFileNameWithoutExtension(filePath));

                SwdeLib.Entities.SwdeDocument swdeDocument = SwdeDocumentReader.readDocument(filePath, charset);

                try
                {
                    // The importer is given the current value and this file's target as its
                    // progress range.
                    importToSilp.importDocument(Path.GetFileNameWithoutExtension(filePath), swdeDocument, progress.ProgressValue, perc);
                }
                finally
                {
                    // The document is closed whether or not the import succeeds.
                    swdeDocument.close();
                }
            }
            finally
            {
                progress.ProgressValue = perc;
            }
        }

        public void CleanUp()
        {
        }

        private ProgressChangeEventArgs progress;
        private SwdeImportConfig config;
        private IDBMBaseManager dbManager;

        private SwdeImportToSilpDb importToSilp;

        private string[] swdeFiles;
    }
}
