/*
 * Exposes the report helper's public entry points: a list of selectable report modes with their
 * Polish display labels, and RunReport overloads that fill in default options and pass everything
 * to QuietMode. Each RunReport call builds a new QuietMode, whose constructor opens and
 * version-checks the database and validates the arguments, and then runs the report once.
 * nameForUser supplies the label for each listed mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalvaVo.ComponentOne.Print;

namespace ReportsHelper
{
    public static class ExternalMethods
    {
        /// <summary>
        /// Returns one "value - label" string per CommunityReportMode value other than zero, in the
        /// order Enum.GetValues yields them, which is ascending by value; for example a member with
        /// value 3 becomes "3 - " followed by its label from nameForUser.
        /// </summary>
        public static String[] GetReportList()
        {
            List<String> result = new List<string>();

            foreach (object o in Enum.GetValues(typeof(CommunityReportMode)))
            {
                int r = (int) o;
                // Value zero is left out whatever member carries it, so it is never offered as a
                // choice.
                if (r != 0 )
                {
                    String s = nameForUser((CommunityReportMode)r);
                    result.Add(String.Format("{0} - {1}",r,s));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Same as the full overload, but no database user name or password is given; empty strings
        /// are passed on for both.
        /// </summary>
        public static void RunReport(Int32 reportId, String community, String destPath, String dbFilePath, Boolean forestArea, Boolean otherArea, Boolean forAfforestation)
        {
            RunReport(reportId, community, destPath, dbFilePath, forestArea, otherArea, forAfforestation, String.Empty, String.Empty);
        }

        /// <summary>
        /// Shortest form: includes forest area and other area, excludes land for afforestation, and
        /// passes empty credentials.
        /// </summary>
        public static void RunReport(Int32 reportId, String community, String destPath, String dbFilePath)
        {
            RunReport(reportId, community, destPath, dbFilePath, true, true, false, String.Empty, String.Empty);
        }

        /// <summary>
        /// Nothing is caught here, so exceptions from the QuietMode constructor or from its
        /// RunReport reach the caller as they are.
        /// </summary>
        public static void RunReport(Int32 reportId, String community, String destPath, String dbFilePath, Boolean forestArea, Boolean otherArea, Boolean forAfforestation, String userName, String userPswd)
        {
            QuietMode qm = new QuietMode(reportId, community, destPath, dbFilePath, forestArea, otherArea, forAfforestation, userName, userPswd);
            qm.RunReport();
        }

        // METODY POMOCNICZE
        private static String nameForUser(CommunityReportMode report)
        {
            // Maps each known mode to its fixed Polish label. Modes without a case fall to
            // ToString, which gives the member name, or the bare number for a value that has no
            // member.
            switch (report)
            {

                case CommunityReportMode.TaxDescriptionReport:
                    return "Opis taksacyjny lasów i gruntów przeznaczonych do zalesienia";
                case CommunityReportMode.ForestLandRegisterReport:
                    return "Rejestr działek leśnych i gruntów przeznaczonych do zalesienia oraz ich właścicieli";
                case CommunityReportMode.ExtractFromForestLandRegister:
                    return "Zadania w zakresie gospodarki leśnej dla właścicieli";
                case CommunityReportMode.AreaVolumeGroupBySpeciesReport:
                    return "Zestawienie powierzchni i miąższości gatunków panujących w TSL wg klas i podklas wieku";
                case CommunityReportMode.AreaVolumeGroupByForestFuncReport:
                    return "Zestawienie powierzchni i miąższości gatunków panujących w klasach i podklasach wieku wg głównej funkcji lasu";
                case CommunityReportMode.EconomicTasksDesignedToPerform:
                    return "Zestawienie zadań gospodarczych projektowanych do wykonania";
                case CommunityReportMode.ParcelList:
                    return "Wykaz działek";
                case CommunityReportMode.OwnersList:
                    return "Wykaz właścicieli";
                case CommunityReportMode.ListOfChangesInForestArea:
                    return "Wykaz zmian powierzchni leśnej w stosunku do rejestru gruntów (wzór)";
                case CommunityReportMode.ListOfSymbols:
                    return "Wykaz skrótów i symboli";
                case CommunityReportMode.ListOfForestAreaWithoutForests:
                    return "Wykaz powierzchni leśnych niezalesionych";
                case CommunityReportMode.ListOfLandForAfforestation:
                    return "Wykaz gruntów do zalesienia";
                case CommunityReportMode.SummaryOfForestAreaOnNonForestLandArable:
                    return "Zestawienie powierzchni lasu na nieleśnych użytkach gruntowych";
                case CommunityReportMode.EnviroProtect:
                    return "Zestawienie walorów przyrodniczych";
                case CommunityReportMode.EtatReport:
                    return "Etaty";
                case CommunityReportMode.HODReport:
                    return "Zestawienie zabiegów hodowli lasu";
                case CommunityReportMode.PRebReport:
                    return "Miąższość drzewostanów zaprojektowanych do użytkowania przedrębnego";
                case CommunityReportMode.ZwiazZGospLes:
                    return "Zestawienie gruntów związanych z gospodarką leśną";

                case CommunityReportMode.None:
                    return "NONE";
                default:
                    return report.ToString();
            }
        }

    }

}
