/*
 * Value type stored in the report's sorted data list; it declares no members.
 */
namespace TalvaVo.ComponentOne.Print
{
    class ListOfChangesInForestAreaReportItem
    {
        public ListOfChangesInForestAreaReportItem()
        {
        }
    }
}
