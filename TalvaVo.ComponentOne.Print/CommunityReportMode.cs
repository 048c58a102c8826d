/*
 * Names the selectable report kinds, one value each, plus None and All.
 */
namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Values are implicit and count up from 0 in declaration order, so inserting or reordering
    /// members shifts the numbers of later ones.
    /// </summary>
    public enum CommunityReportMode {
        /// <summary>
        /// Being value 0, None is what an unassigned field of this type holds.
        /// </summary>
        None,
        AreaVolumeGroupByForestFuncReport,
        AreaVolumeGroupBySpeciesReport,
        ForestLandRegisterReport,
        TaxDescriptionReport,
        ExtractFromForestLandRegister,
        EconomicTasksDesignedToPerform,
        ParcelList,
        OwnersList,
        ListOfChangesInForestArea,
        ListOfSymbols,
        ListOfForestAreaWithoutForests,
        ListOfLandForAfforestation,
        SummaryOfForestAreaOnNonForestLandArable,
        EnviroProtect,
        EtatReport,
        HODReport,
        PRebReport,
        ZwiazZGospLes,
        /// <summary>
        /// Every report in one workbook.
        /// </summary>
        All
    }
}
