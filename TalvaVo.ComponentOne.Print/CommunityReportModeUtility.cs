namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Converts between the per-report checkboxes and the combined CommunityReportMode flags, and
    /// counts the reports a selection yields.
    /// </summary>
    public sealed class CommunityReportModeUtility
    {
        /// <summary>
        /// Counts the reports among the five that mode names. The enum numbers its members in
        /// order rather than by bits, so a mode names one report and the result is 0 or 1.
        /// </summary>
        public static int CalculateReportsCount(CommunityReportMode mode)
        {
            int num = 0;
            // Each test compares the whole value, so the order of the checks does not affect the
            // count.
            if (mode == CommunityReportMode.TaxDescriptionReport)
            {
                num++;
            }
            if (mode == CommunityReportMode.AreaVolumeGroupBySpeciesReport)
            {
                num++;
            }
            if (mode == CommunityReportMode.AreaVolumeGroupByForestFuncReport)
            {
                num++;
            }
            if (mode == CommunityReportMode.ForestLandRegisterReport)
            {
                num++;
            }
            if (mode == CommunityReportMode.ExtractFromForestLandRegister)
            {
                num++;
            }

            return num;
        }

        /// <summary>
        /// The order the flags are OR-ed in is irrelevant; all false gives None, and each true
        /// argument adds exactly one flag.
        /// </summary>
        public static CommunityReportMode ToCommunityReportMode(bool taxDescriptionReport, bool areaVolumeBySpeciesReport, bool areaVolumeByTslReport, bool forestLandRegisterReport, bool extractFromForestLandRegister)
        {
            CommunityReportMode mode = CommunityReportMode.None;
            // The "Tsl" argument maps to the forest-function grouping flag.
            if (areaVolumeByTslReport)
            {
                mode |= CommunityReportMode.AreaVolumeGroupByForestFuncReport;
            }
            if (areaVolumeBySpeciesReport)
            {
                mode |= CommunityReportMode.AreaVolumeGroupBySpeciesReport;
            }
            if (forestLandRegisterReport)
            {
                mode |= CommunityReportMode.ForestLandRegisterReport;
            }
            if (taxDescriptionReport)
            {
                mode |= CommunityReportMode.TaxDescriptionReport;
            }
            if (extractFromForestLandRegister)
            {
                mode |= CommunityReportMode.ExtractFromForestLandRegister;
            }
            return mode;
        }
    }
}
