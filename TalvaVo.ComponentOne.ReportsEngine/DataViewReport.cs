using System;
using C1.C1Excel;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    /// <summary>
    /// Typ danych kolumny generatora raportów z widoku.
    /// </summary>
    public enum DataViewReportColumnType
    {
        /// <summary>
        /// The values start at 1, so 0 is not a valid column type.
        /// </summary>
        String = 1,
        Integer = 2,
        Decimal = 3,
        Boolean = 4,
        Date = 5,
        DateAndTime = 6
    }

    /// <summary>
    /// Tryb podsumowywania kolumny.
    /// </summary>
    public enum DataViewReportSummaryMode
    {
        /// <summary>
        /// None is 0, so a default value means no summary.
        /// </summary>
        None = 0,
        CountOfRecords = 1,
        SumOfColumn = 2,
        AverageOfColumn = 3
    }
}
