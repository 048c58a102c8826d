/*
 * Runs one community report without user interaction. The constructor stores the database path and
 * credentials, opens the database through InitializeMain and checks its schema version, then
 * validates and normalises the community code and output path. RunReport resolves the community
 * code to its county, district, municipality and name by querying the database, then calls
 * FormCommunityReports.GenerateReportFile with the stored options, and closes and disposes the
 * database manager when it ends. Failures meant for the user are raised as QuietModeException with
 * a Polish message, and the constructor logs any exception before rethrowing it.
 */
using System;
using System.IO;
using System.Text;
using TalvaVo.ComponentOne.Print;
using TalvaVo.ComponentOne.Print.Forms;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using System.Data.OleDb;
using System.Data;
using TalvaVo.Logging;

namespace ReportsHelper
{
    public class QuietMode
    {
        /// <summary>
        /// Database file path and credentials are set only when a non-empty path is passed;
        /// otherwise they stay null and InitializeDataBase refuses to continue.
        /// </summary>
        private String m_lastUserLogin;
        private String m_lastUserPassword;
        private String m_lastDataBase;
        /// <summary>
        /// Created and opened in InitializeDataBase; RunReport closes and disposes it, and nothing
        /// in this class opens it again.
        /// </summary>
        private IDBMBaseManager m_baseManager;

        private CommunityReportMode _mode;
        private String _community;
        private String _destPath;
        private Boolean _forestArea;
        private Boolean _otherArea;
        private Boolean _forAfforestation;

        public QuietMode(Int32 mode, String community, String destPath, String dbFilePath,  Boolean forestArea, Boolean otherArea, Boolean forAfforestation,  String userName, String userPswd)
        {
            try
            {
                if (!String.IsNullOrEmpty(dbFilePath))
                {
                    m_lastDataBase = dbFilePath;
                    m_lastUserLogin = userName;
                    m_lastUserPassword = userPswd;
                }

                // The database is opened and version-checked before any other argument is looked
                // at, so a missing or outdated database is reported ahead of a bad community code
                // or path.
                InitializeMain();
                try
                {
                    _mode = (CommunityReportMode)mode;
                }
                catch
                {
                    StringBuilder allReportsDescr = new StringBuilder("Nieprawidłowy parametr -mode. \r\nDostępne możliwości:\r\n");
                    foreach(String s in ExternalMethods.GetReportList())
                    {
                        allReportsDescr.AppendLine(s);
                    }
                    throw new QuietModeException(allReportsDescr.ToString());
                }

                _community = community;
                if (String.IsNullOrEmpty(_community))
                {
                    throw new QuietModeException("Nie wprowadzono wartości dla 'CommunityCd' (Przykład: 0001, 0000, 9999).");
                }
                else
                {
                    // A code written with dashes keeps only its last non-empty segment, so
                    // "0101-0001" becomes "0001". Input made only of dashes splits into no
                    // entries, and the failed index is then reported as a missing code.
                    if (_community.IndexOf("-") > -1)
                    {
                        try
                        {
                            String[] tmp = _community.Split(new Char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                            _community = tmp[tmp.Length - 1];
                        }
                        catch
                        {
                            throw new QuietModeException("Nie wprowadzono wartości dla 'CommunityCd' (Przykład: 0001, 0000, 9999).");
                        }
                    }

                    _forestArea = forestArea;
                    _otherArea = otherArea;
                    _forAfforestation = forAfforestation;

                    _destPath = destPath;
                    // Only emptiness is checked here; whether the path can be written shows up
                    // only when the report file is generated.
                    if (String.IsNullOrEmpty(_destPath))
                    {
                        throw new QuietModeException("Nie podano ścieżki pliku wyjściowego (Przykład: -path=D:\\Report.xls).");
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged under "QuietMode()" and rethrown with throw, so the
                // caller sees the original exception type and stack.
                TalvaVo.Logging.Logger.Error("QuietMode()", ex);
                throw;
            }
        }

        public void RunReport()
        {
            try
            {
                // GenerateReportFile receives these empty defaults for the codes 0000 and 9999,
                // because those codes skip the lookup and pass only the code itself.
                String county = "";
                String district = "";
                String municipality = "";
                String cmCode = "";
                String cm = ""; 
                if (_community != "0000" && _community != "9999")
                {
                    // Single quotes are doubled before the code goes into the literal. Because of
                    // the joins, a community is found only if at least one of its parcels is
                    // linked through land use to a subarea; a community with no such parcel counts
                    // as unknown.
                    String sql =  String.Format(
                                @"SELECT DISTINCT FP.county_cd, FP.district_cd, FP.municipality_cd, FP.community_cd, FC.community_name AS name
                                FROM F_AROD_LAND_USE FALU, F_PARCEL FP, F_SUBAREA FS, F_COMMUNITY FC
                                WHERE FALU.parcel_int_num=FP.parcel_int_num
                                AND FALU.arodes_int_num=FS.arodes_int_num
                                AND FP.county_cd=FC.county_cd
                                AND FP.district_cd=FC.district_cd
                                AND FP.municipality_cd=FC.municipality_cd
                                AND FP.community_cd=FC.community_cd
                                AND FP.community_cd = '{0}'", _community.Replace("'", "''"));

                                using (IDataReader dr = m_baseManager.Connection.ExecuteReader(sql))
                                {
                                    // Only the first row is read, and any further rows are
                                    // ignored. GetString expects text columns, and null columns
                                    // become empty strings.
                                    if (dr.Read())
                                    {
                                        int c = dr.GetOrdinal("county_cd");
                                        county = (dr.IsDBNull(c)) ? "" : dr.GetString(c);

                                        c = dr.GetOrdinal("district_cd");
                                        district = (dr.IsDBNull(c)) ? "" : dr.GetString(c);

                                        c = dr.GetOrdinal("municipality_cd");
                                        municipality = (dr.IsDBNull(c)) ? "" : dr.GetString(c);

                                        c = dr.GetOrdinal("community_cd");
                                        cmCode = (dr.IsDBNull(c)) ? "" : dr.GetString(c);

                                        c = dr.GetOrdinal("name");
                                        cm = (dr.IsDBNull(c)) ? "" : dr.GetString(c);
                                    }
                                }

                                // An empty value in any of the five fields is treated as an
                                // invalid -ccd value, and that includes the case where no row came
                                // back.
                                if (String.IsNullOrEmpty(county) || String.IsNullOrEmpty(district) ||
                                    String.IsNullOrEmpty(municipality) || String.IsNullOrEmpty(cmCode) || String.IsNullOrEmpty(cm))
                                {
                                    throw new QuietModeException(String.Format("Nieprawidłowa wartość parametru -ccd ({0}).", _community));
                                }
                }
                else
                {
                    cmCode = _community;
                }
                try
                {
                    // Passes the resolved codes, the fixed text "Raport", the open manager and the
                    // three area flags; the last argument is null.
                    FormCommunityReports.GenerateReportFile(_mode, county, district, municipality, cmCode, cm, "Raport", m_baseManager, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                }
                catch (Exception ex)
                {
                    // Inner and outer exceptions are logged separately and then replaced by a
                    // generic QuietModeException, so the detailed cause appears only in the log.
                    if (ex.InnerException != null)
                        Logger.Error("RunReport()-inner", ex.InnerException);

                    Logger.Error("RunReport()", ex);
                    throw new QuietModeException("Wystąpił błąd przy próbie wygenerowania raportu!");
                }
            }
            finally
            {
                // Runs after success and after any failure, including a failed lookup, so the
                // connection is released in every case.
                if (m_baseManager != null)
                {
                    if (m_baseManager.Connection.State == ConnectionState.Open)
                    {
                        m_baseManager.Connection.Close();
                    }
                    m_baseManager.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Requires a stored path to a file that exists; otherwise it throws before any manager is
        /// created.
        /// </summary>
        private Boolean InitializeDataBase()
        {

            if (String.IsNullOrEmpty(m_lastDataBase) || !File.Exists(m_lastDataBase))
            {
                throw new QuietModeException("Brak skonfigurowanego połączenia z bazą danych.");
            }

            if (!InitializeDataBase(m_lastDataBase, m_lastUserLogin, m_lastUserPassword))
            {
                throw new QuietModeException("Brak skonfigurowanego połączenia z bazą danych.");
            }

            return true;
        }

        /// <summary>
        /// The manager is assigned before Open, so when opening fails m_baseManager is already set
        /// but not open. The driver's message is appended to the thrown text.
        /// </summary>
        private Boolean InitializeDataBase(String databaseFile, String userName, String userPassword)
        {
            m_baseManager = new DBMOleAccessManager(databaseFile, userName, userPassword);
            try
            {
                m_baseManager.Connection.Open();

            }
            catch (Exception ex)
            {
                throw new QuietModeException("Połączenie z bazą danych nie powiodło się!" + Environment.NewLine + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Points the shared ForesTaxDBUpdate singleton at the manager and rejects a database whose
        /// version is not current, closing its connection first.
        /// </summary>
        private Boolean SetBaseManager(IDBMBaseManager newBaseManager)
        {
            TalvaVo.ForesTax.Data.ForesTaxDBUpdate diagUpdateInstance = TalvaVo.ForesTax.Data.ForesTaxDBUpdate.Instance;
            diagUpdateInstance.BaseManager = newBaseManager;

            if (!diagUpdateInstance.IsDBVersionCurrent)
            {
                newBaseManager.Connection.Close();
                throw new QuietModeException("Podłączona baza danych może być niezgodna z obecną wersją aplikacji! \r\nKonieczna jest aktualizacja struktury tej bazy danych w celu zapewnienia zgodności z aplikacją. ");
            }
            return true;
        }

        /// <summary>
        /// InitializeDataBase either returns true or throws, so CheckVersion runs whenever the
        /// database has opened.
        /// </summary>
        private void InitializeMain()
        {
            if (InitializeDataBase())
            {
                CheckVersion();
            }
        }
        
        /// <summary>
        /// Two checks run in order: a database in the older format is rejected first, then
        /// SetBaseManager rejects any other version that is not current. Both checks leave
        /// ForesTaxDBUpdate.Instance pointing at this manager, which is process-wide state shared
        /// with every other user of that singleton.
        /// </summary>
        private Boolean CheckVersion()
        {
            TalvaVo.ForesTax.Data.ForesTaxDBUpdate diagUpdateInstance = TalvaVo.ForesTax.Data.ForesTaxDBUpdate.Instance;
            diagUpdateInstance.BaseManager = m_baseManager;

            if (diagUpdateInstance.IsOldVersion())
            {
                m_baseManager.Connection.Close();
                throw new QuietModeException("Podłączona baza danych została przygotowana w poprzedniej wersji programu! \r\nKonieczne jest przekonwertowanie adresu leśnego do nowego formatu. ");
            }

            try
            {
                return SetBaseManager(m_baseManager);
            }
            catch (Exception)
            {
                m_baseManager.Connection.Close();
                if (m_baseManager.Connection.State == ConnectionState.Open)
                {
                    m_baseManager.Connection.Close();
                }

                throw;
            }

        }
    }

    /// <summary>
    /// Carries the user-facing message for each validation and setup failure raised in this class.
    /// </summary>
    public class QuietModeException : System.Exception
    {
        public QuietModeException(String message)
            : base(message)
        { }
    }
}
