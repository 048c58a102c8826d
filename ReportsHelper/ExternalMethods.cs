/*
 * Exposes the community report generator to outside callers as plain static calls. GetReportList
 * turns the CommunityReportMode enum into "value - name" strings, using nameForUser for the Polish
 * titles. The RunReport overloads fill in default flags and credentials, then hand everything to a
 * new QuietMode. QuietMode opens and checks the database in its constructor and writes the file in
 * its own RunReport.
 */
using System.Collections.Generic;
using TalvaVo.ComponentOne.Print;

namespace ReportsHelper
{
    public static class ExternalMethods
    {
        public static string[] GetReportList()
        {
            // The loop unboxes each boxed enum member as int, which works because that is the
            // enum's underlying type; Enum.GetValues returns the members ordered by value, so the
            // list comes out in numeric order.
            List<string> records = new List<string>();
            foreach (int report in System.Enum.GetValues(typeof(CommunityReportMode)))
            {
                // NONE is left out so it is never offered to a caller as a selectable report.
                if (report == (int)CommunityReportMode.NONE) continue;
                string reportName = nameForUser((CommunityReportMode)report);
                // Example: a member whose value is 7 yields "7 - " followed by its title; that
                // leading number is what RunReport expects as reportId.
                records.Add(string.Format("{0} - {1}", report, reportName));
            }
            return records.ToArray();
        }

        /// <summary>
        /// Keeps the caller's three area flags but passes empty strings for the user name and
        /// password.
        /// </summary>
        public static void RunReport(int reportId, string community, string destPath, string dbFilePath, bool forestArea, bool otherArea, bool forAfforestation)
        {
                RunReport(reportId, community, destPath, dbFilePath, forestArea, otherArea, forAfforestation, string.Empty, string.Empty);
        }
        /// <summary>
        /// Shortest form: forest and other areas included, afforestation excluded, empty
        /// credentials.
        /// </summary>
        public static void RunReport(int reportId, string community, string destPath, string dbFilePath)
        {
            RunReport(reportId, community, destPath, dbFilePath, true, true, false, string.Empty, string.Empty);
        }

        /// <summary>
        /// Each call builds a fresh QuietMode, because RunReport closes and disposes the database
        /// manager that the constructor opened. Exceptions from either step propagate to the caller
        /// after being logged.
        /// </summary>
        public static void RunReport(int reportId, string community, string destPath, string dbFilePath, bool forestArea, bool otherArea, bool forAfforestation,string userName, string userPswd)
        {

            QuietMode cmd = new QuietMode(reportId, community, destPath, dbFilePath, forestArea,otherArea, forAfforestation, userName, userPswd);
            cmd.RunReport();
        }

        /// <summary>
        /// Maps each report mode to the Polish title shown in GetReportList. Members without a case
        /// fall back to their enum identifier through ToString.
        /// </summary>
        private static string nameForUser(CommunityReportMode report)
        {
            switch (report)
            {
                case CommunityReportMode.cmReportAssessmentDescription:
                    return "Opis taksacyjny lasów i gruntów przeznaczonych do zalesienia";
                case CommunityReportMode.cmReportAreaVolume:
                    return "Rejestr działek leśnych i gruntów przeznaczonych do zalesienia oraz ich właścicieli";
                case CommunityReportMode.cmReportAreaVolume2:
                    return "Zadania w zakresie gospodarki leśnej dla właścicieli";
                case CommunityReportMode.cmReportForestLandRegister:
                    return "Zestawienie powierzchni i miąższości gatunków panujących w TSL wg klas i podklas wieku";
                case CommunityReportMode.cmReportForestLandRegister2:
                    return "Zestawienie powierzchni i miąższości gatunków panujących w klasach i podklasach wieku wg głównej funkcji lasu";
                case CommunityReportMode.cmReportEconomicTasksDesignedToPerform:
                    return "Zestawienie zadań gospodarczych projektowanych do wykonania";
                case CommunityReportMode.cmReportParcelList:
                    return "Wykaz działek";
                case CommunityReportMode.cmReportOwnersList:
                    return "Wykaz właścicieli";
                case CommunityReportMode.cmReportListOfChangesInForestArea:
                    return "Wykaz zmian powierzchni leśnej w stosunku do rejestru gruntów (wzór)";
                case CommunityReportMode.cmReportListOfSymbols:
                    return "Wykaz skrótów i symboli";
                case CommunityReportMode.cmReportListOfForestAreaWithoutForests:
                    return "Wykaz powierzchni leśnych niezalesionych";
                case CommunityReportMode.cmReportListOfLandForAfforestation:
                    return "Wykaz gruntów do zalesienia";
                case CommunityReportMode.cmReportSummaryOfForestAreaOnNonForestLandArable:
                    return "Zestawienie powierzchni lasu na nieleśnych użytkach gruntowych";
                case CommunityReportMode.cmReportEnviroProtect:
                    return "Zestawienie walorów przyrodniczych";
                case CommunityReportMode.cmReportEtat:
                    return "Etaty";
                case CommunityReportMode.cmHODReport:
                    return "Zestawienie zabiegów hodowli lasu";
                case CommunityReportMode.cmPRebReport:
                    return "Miąższość drzewostanów zaprojektowanych do użytkowania przedrębnego";
                case CommunityReportMode.NONE:
                    return "NONE";
                default:
                    return report.ToString();
            }
        }
    }
}
