using System;
using System.Collections.Generic;
using System.Linq;
using TalvaVo.ComponentOne.Print;

namespace ReportsHelper
{
    /// <summary>
    /// Entry points for running a report without the UI, and for listing the report types a caller
    /// can pass as the report id.
    /// </summary>
    public static class ExternalMethods
    {
        public static String[] GetReportList()
        {
            List<String> result = new List<string>();

            // Each entry is formatted as "number - description", for example "5 - Wykaz działek",
            // and the number is what RunReport expects as reportId.
            foreach (object o in Enum.GetValues(typeof(CommunityReportMode)))
            {
                int r = (int) o;
                // The value 0 is skipped because it is not a report a caller may choose.
                if (r != 0 )
                {
                    String s = nameForUser((CommunityReportMode)r);
                    result.Add(String.Format("{0} - {1}",r,s));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// This overload connects without a user name or password.
        /// </summary>
        public static void RunReport(Int32 reportId, String community, String destPath, String dbFilePath, Boolean forestArea, Boolean otherArea, Boolean forAfforestation)
        {
            RunReport(reportId, community, destPath, dbFilePath, forestArea, otherArea, forAfforestation, String.Empty, String.Empty);
        }

        /// <summary>
        /// This overload uses the defaults of forest area and other area on, afforestation off, and
        /// no credentials.
        /// </summary>
        public static void RunReport(Int32 reportId, String community, String destPath, String dbFilePath)
        {
            RunReport(reportId, community, destPath, dbFilePath, true, true, false, String.Empty, String.Empty);
        }

        /// <summary>
        /// The constructor connects and validates, and RunReport generates the file and releases
        /// the connection. Any error surfaces as an exception, usually a QuietModeException.
        /// </summary>
        public static void RunReport(Int32 reportId, String community, String destPath, String dbFilePath, Boolean forestArea, Boolean otherArea, Boolean forAfforestation, String userName, String userPswd)
        {
            QuietMode qm = new QuietMode(reportId, community, destPath, dbFilePath, forestArea, otherArea, forAfforestation, userName, userPswd);
            qm.RunReport();
        }

        // METODY POMOCNICZE
        private static String nameForUser(CommunityReportMode report)
        {
            // Enum values not listed below fall back to their identifier name, so a new report
            // type still appears in the list without a description.
            switch (report)
            {

                case CommunityReportMode.MODE_AFF_GROUND_TAX_DESCRIPTION:
                    return "Opis taksacyjny lasów i gruntów przeznaczonych do zalesienia";
                case CommunityReportMode.MODE_CM_LFP_OWNERS:
                    return "Rejestr działek leśnych i gruntów przeznaczonych do zalesienia oraz ich właścicieli";
                case CommunityReportMode.MODE_CM_OFM_OWNERS:
                    return "Zadania w zakresie gospodarki leśnej dla właścicieli";
                case CommunityReportMode.MODE_DOMINANT_SPECIES_SA_AGE_OBJECT:
                    return "Zestawienie powierzchni i miąższości gatunków panujących w TSL wg klas i podklas wieku";
                case CommunityReportMode.MODE_DOMINANT_SPECIES_SA_KIND_AGE_OBJECT:
                    return "Zestawienie powierzchni i miąższości gatunków panujących w klasach i podklasach wieku wg głównej funkcji lasu";
                case CommunityReportMode.MODE_FOREST_ECONOMIC_TASK_PROJECT_SA:
                    return "Zestawienie zadań gospodarczych projektowanych do wykonania";
                case CommunityReportMode.MODE_LAND_PARCELS_INVENTORY:
                    return "Wykaz działek";
                case CommunityReportMode.MODE_OWNERS_INVENTORY:
                    return "Wykaz właścicieli";
                case CommunityReportMode.MODE_LFP_OM_CHANGES:
                    return "Wykaz zmian powierzchni leśnej w stosunku do rejestru gruntów (wzór)";
                case CommunityReportMode.MODE_ABBREVIATIONS_INVENTORY:
                    return "Wykaz skrótów i symboli";
                case CommunityReportMode.MODE_FOREST_NOT_AFFORESTATION_INVENTORY_OP:
                    return "Wykaz powierzchni leśnych niezalesionych";
                case CommunityReportMode.MODE_FOREST_AFFORESTATION_INVENTORY:
                    return "Wykaz gruntów do zalesienia";
                case CommunityReportMode.MODE_NO_FOREST_AREA_SA_KIND_OBJECT:
                    return "Zestawienie powierzchni lasu na nieleśnych użytkach gruntowych";
                case CommunityReportMode.MODE_ENVIROMENTAL_VALUES_SA:
                    return "Zestawienie walorów przyrodniczych";
                case CommunityReportMode.MODE_WORK_SCHEDULE_SA:
                    return "Etaty";
                case CommunityReportMode.MODE_FORESTRY_ACTIONS_SA:
                    return "Zestawienie zabiegów hodowli lasu";
                case CommunityReportMode.MODE_DESIGNED_FELLING_SA:
                    return "Miąższość drzewostanów zaprojektowanych do użytkowania przedrębnego";
                case CommunityReportMode.MODE_COMPARISON_LAND_USAGE_TREE_SPECIES_COVER_SITE_INDEX:
                    return "Zestawienie gruntów związanych z gospodarką leśną";

                case CommunityReportMode.NoReport:
                    return "NONE";
                default:
                    return report.ToString();
            }
        }

    }

}
