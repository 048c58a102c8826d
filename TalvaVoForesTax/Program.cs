using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using TalvaVo.Configuration;
using TalvaVo.Configuration.IO;
using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.Windows.Components;

namespace TalvaVo.ForesTax
{
    /// <summary>
    /// The program's start: the log, the configuration file, the database connection and the main window.
    /// </summary>
    public static class Program
    {
        public const string ConnectionStringName = "ForesTax";

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Logger.Create(LoggerType.Info);
            // As on Windows, an exception in an event handler is shown, not the end of the program.
            Application.ThreadException += (sender, e) => new MessageBoxDialog().ShowException(e.Exception);
            try
            {
                InitConfiguration();
                IDBMBaseManager baseManager = OpenDatabase(
                    ConfigurationManager.ConnectionStrings[ConnectionStringName].ConnectionString);
                using (MainForm mainForm = new MainForm(baseManager))
                {
                    Application.Run(mainForm);
                }
                ApplicationConfiguration.GetConfig().Write();
            }
            catch (Exception ex)
            {
                Logger.Error("Program.Main", ex);
                new MessageBoxDialog().ShowException(ex);
            }
            finally
            {
                Logger.Dispose();
            }
        }

        /// <summary>
        /// Opens the application's configuration: an INI file in the user's application data folder.
        /// </summary>
        public static ApplicationConfiguration InitConfiguration()
        {
            string directory = ConfigurationIOUtils.GetUserApplicationDataDirectory("TalvaVo", "ForesTax", null);
            ConfigurationIOUtils.CreateDirectoriesIfNeeded(directory);
            ApplicationConfiguration config = ApplicationConfiguration.InitConfig(
                new IniConfigurationIO(Path.Combine(directory, "ForesTax.ini")));
            config.Read();
            // Part 013: the reports' output format (xls or xlsx).
            config.InitSection("RAPORTY", "RAPORTY").InitString("raportFormat", "xls");
            return config;
        }

        /// <summary>
        /// Opens the PostgreSQL database; a failed connection is reported and null returned.
        /// </summary>
        public static IDBMBaseManager OpenDatabase(string connectionString)
        {
            DBMPostgresManager baseManager = null;
            try
            {
                baseManager = new DBMPostgresManager(connectionString);
                baseManager.Connection.Open();
                return baseManager;
            }
            catch (Exception ex)
            {
                Logger.Error("Program.OpenDatabase", ex);
                if (baseManager != null)
                    baseManager.Dispose();
                MessageBoxDialog messageBoxDialog = new MessageBoxDialog();
                messageBoxDialog.ShowError("Nie można połączyć się z bazą danych:\n{0}", ex.Message);
                return null;
            }
        }
    }
}
