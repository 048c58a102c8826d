/*
 * Generates one community report to a file without user interaction. The constructor stores the
 * database path and credentials, opens the database through DBMOleAccessManager and checks its
 * version, and only then validates the mode, community code and output path. RunReport resolves
 * the community code into county, district, municipality and name by a query, then dispatches on
 * the mode to the matching FormCommunityReports generator. Afterwards it closes and disposes the
 * manager, so an instance serves a single report. Errors meant for the user are raised as
 * QuietModeException, and both entry points log failures through Logger.
 */
using System;
using System.Data;
using System.IO;
using TalvaVo.DBManager;
using TalvaVo.ComponentOne.Print;
using TalvaVo.ComponentOne.Print.Forms;
using TalvaVo.ForesTax.Data;
using TalvaVo.Logging;
using System.Text;

namespace ReportsHelper
{
    public class QuietMode
    {
        /// <summary>
        /// These three are set only when a database path is given; otherwise they stay null and
        /// InitializeDataBase rejects the run.
        /// </summary>
        private string m_lastUserLogin;
        private string m_lastUserPassword;
        private string m_lastDataBase;
        /// <summary>
        /// Created and opened during construction, used by the version checks and every generator
        /// call, and closed and disposed at the end of RunReport.
        /// </summary>
        IDBMBaseManager m_baseManager;
        private CommunityReportMode _mode;
        private string _community;
        private string _destPath;
        private bool _forestArea;
        private bool _otherArea;
        private bool _forAfforestation;
        /// <summary>
        /// Order matters: the database is opened and version-checked first, then the mode,
        /// community code and output path are checked. Any exception is logged under "QuietMode()"
        /// and rethrown unchanged.
        /// </summary>
        public QuietMode(int mode, string community, string destPath, string dbFilePath, bool forestArea, bool otherArea, bool forAfforestation, string userName, string userPswd)
        {
            try
            {
                // An empty path leaves m_lastDataBase null, so InitializeMain fails with the
                // missing-connection message.
                if (!string.IsNullOrEmpty(dbFilePath))
                {
                    m_lastDataBase = dbFilePath;
                    m_lastUserLogin = userName;
                    m_lastUserPassword = userPswd;
                }
                InitializeMain();
                try
                {
                    // Casting an int to an enum does not check the value, so an out-of-range
                    // number is accepted here and reaches the default branch in RunReport.
                    _mode = (CommunityReportMode)mode;
                }
                catch
                {
                    // The message lists every selectable report from GetReportList so the user
                    // sees the valid -mode values.
                    StringBuilder message = new StringBuilder("Nieprawidłowy parametr -mode. \r\nDostępne możliwości:\r\n");
                    foreach (string rep in ExternalMethods.GetReportList())
                    {
                        message.AppendLine(rep);
                    }
                    throw (new QuietModeException(message.ToString()));
                }
                _community = community;
                if (string.IsNullOrEmpty(_community))
                {
                    throw (new QuietModeException("Nie wprowadzono wartości dla 'CommunityCd' (Przykład: 0001, 0000, 9999)."));
                }
                // A code given as "prefix-code" keeps only the part after the last dash; for
                // example, "12-0001" becomes "0001".
                if (_community.IndexOf("-")>-1)
                {
                    try {
                        // RemoveEmptyEntries drops empty pieces, so "0001-" still gives "0001". A
                        // lone "-" gives an empty array, and the index below then throws, which
                        // the catch turns into the missing-code message.
                        string[] c = _community.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        _community = c[c.Length - 1];
                    }
                    catch{
                        throw (new QuietModeException("Nie wprowadzono wartości dla 'CommunityCd' (Przykład: 0001, 0000, 9999)."));
                    }
                }
                _forestArea = forestArea;
                _otherArea = otherArea;
                _forAfforestation = forAfforestation;
                _destPath = destPath;
                // Checked last, after the database is already open.
                if (string.IsNullOrEmpty(_destPath))
                {
                    throw (new QuietModeException("Nie podano ścieżki pliku wyjściowego (Przykład: -path=D:\\Report.xls)."));
                }
            }
            catch (Exception ex)
            {
                // Logs, then rethrows with throw; so the caller gets the original exception type
                // and stack trace.
                Logger.Error("QuietMode()", ex);
                throw;
            }
        }

        /// <summary>
        /// Resolves the community, runs the chosen generator, and in every case closes and disposes
        /// m_baseManager, so the instance cannot produce a second report.
        /// </summary>
        public void RunReport()
        {
            try
            {
                // Start empty so the 0000/9999 branch can pass them on unchanged.
                string countyCd = "";
                string districtCd = "";
                string municipalityCd = "";
                string communityCd = "";
                string name = "";
                // "0000" and "9999" skip the lookup and go straight to the generator as
                // communityCd, with county, district, municipality and name left as empty strings.
                if (_community != "0000" && _community != "9999")
                {
                    // The inner joins mean a community code resolves only when it has parcels
                    // linked to land-use and subarea rows. Single quotes in the code are doubled
                    // so the value stays inside the SQL string literal.
                    string selectCmd = string.Format(@"SELECT DISTINCT FP.county_cd, FP.district_cd, FP.municipality_cd, FP.community_cd, FC.community_name AS name
FROM F_AROD_LAND_USE FALU, F_PARCEL FP, F_SUBAREA FS, F_COMMUNITY FC
WHERE FALU.parcel_int_num=FP.parcel_int_num
AND FALU.arodes_int_num=FS.arodes_int_num
AND FP.county_cd=FC.county_cd
AND FP.district_cd=FC.district_cd
AND FP.municipality_cd=FC.municipality_cd
AND FP.community_cd=FC.community_cd
AND FP.community_cd = '{0}'", _community.Replace("'", "''"));
                    using (IDataReader reader = m_baseManager.Connection.ExecuteReader(selectCmd))
                    {
                        // Only the first row is read; if the same community code appears under
                        // several counties, the first combination returned is used.
                        if (reader.Read())
                        {
                            int idx = reader.GetOrdinal("county_cd");
                            // NULL columns become empty strings, which the check below treats as
                            // not found.
                            countyCd = reader.IsDBNull(idx) ? "" : reader.GetString(idx);
                            idx = reader.GetOrdinal("district_cd");
                            districtCd = reader.IsDBNull(idx) ? "" : reader.GetString(idx);
                            idx = reader.GetOrdinal("municipality_cd");
                            municipalityCd = reader.IsDBNull(idx) ? "" : reader.GetString(idx);
                            idx = reader.GetOrdinal("community_cd");
                            communityCd = reader.IsDBNull(idx) ? "" : reader.GetString(idx);
                            idx = reader.GetOrdinal("name");
                            name = reader.IsDBNull(idx) ? "" : reader.GetString(idx);
                        }
                    }
                    // No row, or any empty field, rejects the -ccd value. This throw sits outside
                    // the inner catch, so it reaches the caller with its own message after the
                    // finally block runs.
                    if (string.IsNullOrEmpty(countyCd) || string.IsNullOrEmpty(districtCd) || string.IsNullOrEmpty(municipalityCd) || string.IsNullOrEmpty(communityCd) || string.IsNullOrEmpty(name))
                    {
                        throw (new QuietModeException(string.Format("Nieprawidłowa wartość parametru -ccd ({0}).",_community)));
                    }
                }
                else
                {
                    communityCd = _community;
                }
                try
                {
                    // Every branch passes the same trailing arguments: "Raport", false, the output
                    // path, the three area flags and null.
                    switch (_mode)
                    {
                        case CommunityReportMode.cmReportAssessmentDescription:
                            FormCommunityReports.GenerateTaxDescriptionReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        // The AreaVolume modes call GenerateForestLandRegisterReport and the
                        // ForestLandRegister modes call GenerateAreaVolumeReport. Within each
                        // pair, the bool after the name is false for the plain mode and true for
                        // the mode ending in 2.
                        case CommunityReportMode.cmReportAreaVolume:
                            FormCommunityReports.GenerateForestLandRegisterReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, false, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportForestLandRegister2:
                            FormCommunityReports.GenerateAreaVolumeReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, true, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportForestLandRegister:
                            FormCommunityReports.GenerateAreaVolumeReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, false, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportAreaVolume2:
                            FormCommunityReports.GenerateForestLandRegisterReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, true, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportEconomicTasksDesignedToPerform:
                            FormCommunityReports.GenerateEconomicTasksDesignedToPerformReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportParcelList:
                            FormCommunityReports.GenerateParcelListReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportOwnersList:
                            FormCommunityReports.GenerateOwnersListReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportListOfChangesInForestArea:
                            FormCommunityReports.GenerateListOfChangesInForestAreaReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportListOfSymbols:
                            FormCommunityReports.GenerateListOfSymbolsReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportListOfForestAreaWithoutForests:
                            FormCommunityReports.GenerateListOfForestAreaWithoutForestsReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportListOfLandForAfforestation:
                            FormCommunityReports.GenerateListOfLandForAfforestationReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportSummaryOfForestAreaOnNonForestLandArable:
                            FormCommunityReports.GenerateSummaryOfForestAreaOnNonForestLandArableReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportEnviroProtect:
                            FormCommunityReports.GenerateEnviroProtectReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmReportEtat:
                            FormCommunityReports.GenerateEtatReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmHODReport:
                            FormCommunityReports.GenerateHODReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        case CommunityReportMode.cmPRebReport:
                            FormCommunityReports.GeneratePRebReport(
                                countyCd, districtCd, municipalityCd, communityCd, name, "Raport", m_baseManager
                                , false, _destPath, _forestArea, _otherArea, _forAfforestation, null);
                            break;
                        // Reached by NONE and by any number outside the handled members; the catch
                        // below converts it into the generic QuietModeException.
                        default:
                            throw new NotSupportedException(string.Format("Report type '{0}' is not supported", _mode.ToString()));
                    }
                }
                catch (Exception ex2)
                {
                    // The inner exception is logged separately because the message thrown below
                    // carries no details of the cause.
                    if (ex2.InnerException != null)
                    {
                        Logger.Error("RunReport()-inner", ex2.InnerException);
                    }
                    Logger.Error("RunReport()", ex2);
                    // The original exception is not attached, so callers see only this message and
                    // the cause is found in the log.
                    throw (new QuietModeException("Wystąpił błąd przy próbie wygenerowania raportu!"));
                }
            }
            finally
            {
                // Closes the connection only if it is open, then always disposes. This runs
                // whether the report succeeded, the community lookup failed or a generator threw.
                if (m_baseManager != null && m_baseManager.Connection.State == ConnectionState.Open)
                {
                    m_baseManager.Connection.Close();
                }
                m_baseManager.Dispose();
            }
        }
        /// <summary>
        /// Returns true or throws, and the overload it calls also only returns true or throws, so
        /// InitializeMain's condition holds whenever this returns. A missing or nonexistent file
        /// gets the same message as a failed overload.
        /// </summary>
        private bool InitializeDataBase()
        {
            if (string.IsNullOrEmpty(m_lastDataBase) ||
                !File.Exists(m_lastDataBase))
            {
                throw (new QuietModeException("Brak skonfigurowanego połączenia z bazą danych.")); 
            }
            if(!InitializeDataBase(m_lastDataBase, m_lastUserLogin, m_lastUserPassword))
            {
                throw (new QuietModeException("Brak skonfigurowanego połączenia z bazą danych."));
            }
            return true;
        }
        private bool InitializeDataBase(string databaseFile, string userName, string userPassword)
        {
            // The field is assigned before Open, so after a failed open it still refers to the
            // unopened manager.
            m_baseManager = new DBMOleAccessManager(databaseFile, userName, userPassword);
            try
            {
                m_baseManager.Connection.Open();
            }
            catch(Exception ex)
            {
                // The underlying exception's message is appended after a newline so the user sees
                // the cause.
                throw (new QuietModeException("Połączenie z bazą danych nie powiodło się!" + Environment.NewLine + ex.Message));
            }
            return true;
        }
        /// <summary>
        /// Hands the manager to the object from ForesTaxDBUpdate.Instance and rejects a database
        /// whose structure version is not current, closing its connection before throwing.
        /// </summary>
        private bool SetBaseManager(IDBMBaseManager newBaseManager)
        {
            ForesTaxDBUpdate dbUpdateManager = ForesTaxDBUpdate.Instance;

            dbUpdateManager.BaseManager = newBaseManager;
            if (!dbUpdateManager.IsDBVersionCurrent)
            {
                newBaseManager.Connection.Close();
                throw (new QuietModeException("Podłączona baza danych może być niezgodna z obecną wersją aplikacji! \r\nKonieczna jest aktualizacja struktury tej bazy danych w celu zapewnienia zgodności z aplikacją. "));
            }
            return true;
        }
        /// <summary>
        /// Opens the database, then runs CheckVersion; called once, from the constructor.
        /// </summary>
        private void InitializeMain()
        {
            if (InitializeDataBase())
            {
                CheckVersion();
            }
        }
        /// <summary>
        /// Runs two checks in order. IsOldVersion rejects a database prepared by an older program
        /// version. SetBaseManager then rejects one whose structure is not current. Returns true or
        /// throws.
        /// </summary>
        private bool CheckVersion()
        {
            ForesTaxDBUpdate dbUpdateManager = ForesTaxDBUpdate.Instance;

            // The update object must receive this manager before IsOldVersion is asked.
            dbUpdateManager.BaseManager = m_baseManager;
            if (dbUpdateManager.IsOldVersion())
            {
                m_baseManager.Connection.Close();
                throw (new QuietModeException("Podłączona baza danych została przygotowana w poprzedniej wersji programu! \r\nKonieczne jest przekonwertowanie adresu leśnego do nowego formatu. "));
            }
            try
            {
                return SetBaseManager(m_baseManager);
            }
            catch (Exception)
            {
                // Any failure from SetBaseManager closes the connection before the exception is
                // rethrown unchanged.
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
    /// Carries the user-facing messages. RunReport's inner catch also wraps every other generator
    /// failure into this type.
    /// </summary>
    public class QuietModeException : Exception
    {
        public QuietModeException(string message) : base(message) { }
    }
}
