/*
 * Resolves the empty database file to a fixed name inside the application's startup folder.
 */
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using TalvaVo.Logging;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    public class EmptyDBUtils
    {
        private const string EMPTY_DB_FILE_PATH = "TaksatorPU.dat";
        static string c_newEmptyDbFilePath;

        public static string GetEmptyDBFilePath()
        {
            string destDbFileFullPath = EMPTY_DB_FILE_PATH;
            // Using the startup folder keeps the result independent of the current working
            // directory.
            destDbFileFullPath = Path.Combine(Application.StartupPath, EMPTY_DB_FILE_PATH);
            return destDbFileFullPath;
        }
    }
}
