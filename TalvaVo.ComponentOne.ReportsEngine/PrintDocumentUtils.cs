using C1.C1PrintDocument;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    public static class PrintDocumentUtils
    {   /// <summary>
        /// Set default document unit.
        /// </summary>
        /// <param name="printDoc">PrintDocument object to work with.</param>
        /// <param name="unitTypeEnumName">String value used to parse field from <see cref="C1.C1PrintDocument.UnitTypeEnum">UnitTypeEnum</see></param>
        /// <param name="ignoreCase"><b>true</b> if IgnoreCase.</param>
        public static void SetDefaultUnit(C1PrintDocument printDoc, string unitTypeEnumName, bool ignoreCase)
        {
            // Enum.Parse throws on null, an empty string or an unknown name, and also accepts
            // numeric strings such as "1".
            printDoc.DefaultUnit = (UnitTypeEnum)System.Enum.Parse(typeof(UnitTypeEnum), unitTypeEnumName, ignoreCase);
        }
    }
}
