/*
 * Builds an Excel worksheet that totals forest-management land area by land type. GenerateExcel
 * sets the page and column layout, writes a merged title and subtitle, and lets
 * GenerateExcelTableHeader write the two-row table header. It then streams grouped area rows from
 * the database into the sheet and adds a total row. The subtitle comes from getSubTitleText, which
 * reads the object name from F_PARAMETER. The SQL filter comes from getWhereClause, which quotes
 * location codes through escapeSqlValue, and both methods branch on the same community code.
 * Failures are logged and returned as a message string rather than thrown, except thread aborts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;

using C1.C1Excel;
using C1.C1PrintDocument;
using C1.Win.C1Preview;

using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.Windows.Components;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Grunty związane z gospodarką leśną
    /// </summary>
    class ZwiazZGospLes
    {
        #region Constants
        /// <summary>
        /// Nazwa raportu
        /// </summary>
        public const string REPORT_NAME = "Grunty związane z gospodarką leśną";

        /// <summary>
        /// Szablon do nazywania pliku.
        /// </summary>
        public const string FILENAMEPATTERN = "ZwiazaneZGospLes";

        /// <summary>
        /// Scales each entry of COLUMN_WIDTHS_TSL into a sheet column width, so 80 becomes 4000 and
        /// 40 becomes 2000.
        /// </summary>
        private const double EXCEL_WIDTH_FACTOR = 50.0;

        /// <summary>
        /// Liczba kolumn
        /// </summary>
        private const int COLUMN_COUNT = 2;

        /// <summary>
        /// Relative widths of the land-type and area columns. The array length must match
        /// COLUMN_COUNT because the width loop indexes it by column number.
        /// </summary>
        private static readonly double[] COLUMN_WIDTHS_TSL = {80, 40};
        private const string DOCUMENT_FONT_NAME = "Arial Narrow";
        private const float HEADER_FONT_SIZE = 7f;

        private const string c_bottomTopMarginUnit = "20mm";
        private const string c_defaultDocumentPadding = "1mm";

        private const int c_excelPageHeight = 13000;
        /// <summary>
        /// Used both as the sheet's default row height and as the height of the column-numbering
        /// row under the header.
        /// </summary>
        private const int c_excelRowHeight = 300;
        #endregion  Constants

        #region Fields
        /// <summary>
        /// Background colour for the header styles, set to white in the constructor.
        /// </summary>
        private Color m_headerBackColor;

        private CommunityReportDataSet m_communityReportDataSet;

        /// <summary>
        /// Its Connection runs both the F_PARAMETER query for the subtitle and the grouped area
        /// query.
        /// </summary>
        private IDBMBaseManager m_baseManager;

        private PrintDocument2PreviewDialog m_printPreviewDialog;

        private string m_countyCd;

        private string m_districtCd;

        private string m_municipalityCd;

        private string m_communityCd;

        private string m_communityName;

        private bool m_forAfforestation;
        #endregion Fields

        #region Constructors and destructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ZwiazZGospLes(IDBMBaseManager baseManager)
        {
            m_baseManager = baseManager;
            m_headerBackColor = Color.White;
            m_printPreviewDialog = null;

        }
        #endregion Constructors and destructor

        #region Public
        /// <summary>
        /// Tworzy nagłówek tabeli w arkuszu Excela.
        /// </summary>
        /// <param name="xlSheet"></param>
        /// <param name="styleEngine"></param>
        /// <param name="startRowIndex"></param>
        void GenerateExcelTableHeader(XLSheet xlSheet, StyleEngine styleEngine, int startRowIndex)
        {
            // startRowIndex is the row for the column titles, and the numbering row goes directly
            // below it.
            int rowCounter = startRowIndex;

            // Thin borders on all four sides, centred both ways, and the Excel text format "@", so
            // the titles are stored as text.
            XLStyle stlHeader = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                                                   8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
                                                   m_headerBackColor, Color.Black, "@", true);
            XLStyle stlHeaderColorRotate = stlHeader.Clone() as XLStyle;
            stlHeaderColorRotate.Rotation = 90;
            XLStyle stlHeaderColor = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                                                   7, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
                                                   m_headerBackColor, Color.Black, "@", false);

            // Appends rows to the sheet before the header cells are written at startRowIndex and
            // the row after it.
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();

            xlSheet[rowCounter, 0].Value = "Rodzaj użytki";
            xlSheet[rowCounter, 0].Style = stlHeader;
            xlSheet[rowCounter, 1].Value = "Powierzchnia [ha]";
            xlSheet[rowCounter, 1].Style = stlHeader;

            // The title row gets height 1800, six times c_excelRowHeight, while the numbering row
            // below keeps the normal height.
            xlSheet.Rows[rowCounter].Height = 1800;

            // Works on a clone, so the regular font and medium top and bottom borders apply only
            // to the numbering row and leave stlHeader unchanged.
            XLStyle stlColumn = stlHeader.Clone() as XLStyle;
            stlColumn.Font = new Font(stlColumn.Font, FontStyle.Regular);
            stlColumn.BorderBottom = XLLineStyleEnum.Medium;
            stlColumn.BorderTop = XLLineStyleEnum.Medium;
            xlSheet.Rows[rowCounter + 1].Height = c_excelRowHeight;

            for (int colCounter = 0; colCounter < COLUMN_COUNT; colCounter++)
            {
                // Writes 1 and 2 as numbers under the two columns, because the value is colCounter
                // + 1.
                xlSheet[rowCounter + 1, colCounter].Value = colCounter + 1;
                xlSheet[rowCounter + 1, colCounter].Style = stlColumn;
            }

        }

        /// <summary>
        /// Zwraca tekst podtytułu.
        /// </summary>
        private string getSubTitleText(string countyCd, 
            string districtCd, 
            string municipalityCd,
            string communityCd,
            string communityName)
        {
            string res = string.Empty;

            // Only the first returned row is read. If F_PARAMETER is empty or ObjectFullName is
            // NULL, the object name stays empty, and code "0000" then yields "dla obiektu .".
            string sql = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
            DataTable paramsTable = new DataTable();
            m_baseManager.Connection.Fill(sql, paramsTable);

            string objectFullNameFromDB = string.Empty;
            using (IDataReader paramsReader = new DataTableReader(paramsTable))
            {
                if (paramsReader.Read())
                {
                    objectFullNameFromDB = paramsReader.IsDBNull(2) ? string.Empty : paramsReader.GetString(2);
                }
            }

            // "9999" leaves the subtitle empty. Any other code besides "0000" joins the four codes
            // and the name, e.g. "02", "01", "03", "0004" and "X" give "02/01/03/0004 - X".
            switch (communityCd)
            {
                case "9999":
                    break;
                case "0000":
                    res = string.Format("dla obiektu {0}.", objectFullNameFromDB);
                    break;
                default: // Konkretna gmina
                    res = string.Format("{0}/{1}/{2}/{3} - {4}", countyCd, districtCd, municipalityCd, communityCd, communityName);
                    break;
            }

            return res;
        }

        /// <summary>
        /// Generuje plik Excela z raportem.
        /// </summary>
        public string GenerateExcel(XLSheet xlSheet,
                                    string countyCd, 
            string districtCd, 
            string municipalityCd,
            string communityCd,
            string communityName,
            bool forestArea,
            bool otherArea,
            bool forAfforestation)
        {
            StyleEngine styleEngine = new StyleEngine(xlSheet.Book);
            xlSheet.Name = FILENAMEPATTERN;
            string documentTitle = REPORT_NAME;

            // Ustaw plik jako poziomy A4
            xlSheet.PrintSettings.PaperKind = PaperKind.A4;
            xlSheet.PrintSettings.Landscape = true;
            // Scales the landscape A4 printout so that both columns fit one page wide.
            xlSheet.PrintSettings.FitPagesAcross = 1;            

            xlSheet.DefaultRowHeight = c_excelRowHeight;

            try
            {
                for (int colCounter = 0; colCounter < COLUMN_COUNT; colCounter++)
                {
                    // Widths are set before any rows are written, so the merged title and subtitle
                    // span the final column widths.
                    xlSheet.Columns[colCounter].Width = ((int)(COLUMN_WIDTHS_TSL[colCounter] * EXCEL_WIDTH_FACTOR));
                }

                XLStyle stlTitle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                                                       9f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
                                                       Color.White, Color.Black, "@", false);
                XLStyle stlSubTitle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                                                       12f, false, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
                                                       Color.White, Color.Black, "@", false);

                // Layout traced from here: the title takes rows 0–1, the subtitle rows 2–3, the
                // header row 4, the numbering row 5, and data rows start at 6.
                int rowCounter = 0;

                xlSheet.Rows.Add();
                xlSheet.Rows.Add();
                // Merges two rows across all COLUMN_COUNT columns. The style loop still sets every
                // cell so the whole merged block looks uniform.
                xlSheet.MergedCells.Add(rowCounter, 0, 2, COLUMN_COUNT);
                xlSheet[rowCounter, 0].Value = documentTitle;
                for (int colCounter = 0; colCounter < COLUMN_COUNT; colCounter++)
                {
                    xlSheet[rowCounter, colCounter].Style = stlTitle;
                }
                rowCounter += 2;

                xlSheet.Rows.Add();
                xlSheet.Rows.Add();
                xlSheet.MergedCells.Add(rowCounter, 0, 2, COLUMN_COUNT);
                xlSheet[rowCounter, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
                for (int colCounter = 0; colCounter < COLUMN_COUNT; colCounter++)
                {
                    xlSheet[rowCounter, colCounter].Style = stlSubTitle;
                }
                rowCounter += 2;

                // The header uses rows 4 and 5, which is why rowCounter advances by two before the
                // data rows.
                GenerateExcelTableHeader(xlSheet, styleEngine, rowCounter);
                rowCounter += 2;

                XLStyle stlRowMessageTag = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                                                       7f, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center,
                                                       Color.White, Color.Black, "@", false);
                // The "0.0000" format shows four decimals, e.g. an area of 12.5 appears as
                // 12.5000.
                XLStyle stlRowMessage = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                                                       7f, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Center,
                                                       Color.White, Color.Black, "0.0000", false);

                // The total-row styles use medium borders on all sides, which sets the sum apart
                // from the thin-bordered data rows.
                XLStyle stlRowMessageTagSumm = styleEngine.getStyle(XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium,
                                                       7f, false, true, XLAlignHorzEnum.Right, XLAlignVertEnum.Center,
                                                       Color.White, Color.Black, "@", false);
                XLStyle stlRowMessageSumm = styleEngine.getStyle(XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium,
                                                       7f, true, true, XLAlignHorzEnum.Right, XLAlignVertEnum.Center,
                                                       Color.White, Color.Black, "0.0000", false);


                // Pobierz dane z BD dotyczące gruntów związanych z gospodarką leśną.
                string sqlSelect =
@"SELECT area_type_name, area_type_nr, SUM(AROD_LAND_USE_AREA) AS AREA
FROM (((((F_SUBAREA FS
    INNER JOIN F_ARODES FA
        ON FS.ARODES_INT_NUM = FA.ARODES_INT_NUM)
    INNER JOIN F_AREA_TYPE_DIC FATD
        ON FATD.AREA_TYPE_CD = FS.AREA_TYPE_CD
    )
    INNER JOIN F_AROD_LAND_USE FALU
        ON FALU.ARODES_INT_NUM = FA.ARODES_INT_NUM
    )
    INNER JOIN F_PARCEL_LAND_USE FPLU
        ON FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM
        AND FPLU.SHAPE_NR = FALU.SHAPE_NR)
    INNER JOIN F_PARCEL FP
        ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM
    )
WHERE supergr_cat_name = 'związ.z gosp.leśną' AND area_type_name IS NOT NULL "
    + getWhereClause(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation) +
@" GROUP BY area_type_name, area_type_nr
ORDER BY area_type_nr  ";
                
                // Rows are appended straight to the sheet as the reader advances. Grouping by name
                // and number and ordering by area_type_nr gives one row per land type in
                // dictionary order. The reader is closed at the end, so the connection is free for
                // the next report.
                double totalArea = 0.0d;
                using (IDataReader areaReader = m_baseManager.Connection.ExecuteReader(sqlSelect))
                while (areaReader.Read())
                {
                    // The WHERE clause excludes NULL area_type_name, so GetString needs no DBNull
                    // check here. Trim strips surrounding spaces from the stored name.
                    string areaTypeName = areaReader.GetString(0).Trim();
                    double area = 0.0d;
                    // SUM yields NULL when every summed AROD_LAND_USE_AREA in a group is NULL.
                    // Such a group is shown as 0 and adds nothing to the total.
                    if (!areaReader.IsDBNull(2))
                    {
                        area = areaReader.GetDouble(2);
                    }
                    totalArea += area;
                    
                    xlSheet[rowCounter, 0].Value = areaTypeName;
                    xlSheet[rowCounter, 1].Value = area;
                    xlSheet[rowCounter, 0].Style = stlRowMessageTag;
                    xlSheet[rowCounter, 1].Style = stlRowMessage; 
                    
                    rowCounter++;
                }

                // The "Razem:" row is written only when the sum is positive. An empty result, or
                // rows that are all zero, leaves the table without a total.
                if (totalArea > 0)
                {
                    xlSheet[rowCounter, 0].Value = "Razem:";
                    xlSheet[rowCounter, 1].Value = totalArea;
                    xlSheet[rowCounter, 0].Style = stlRowMessageTagSumm;
                    xlSheet[rowCounter, 1].Style = stlRowMessageSumm; 
                }   
            }
            catch (ThreadAbortException)
            {
                // Wątek został przerwany ponieważ: (1) użytkownik wyszedł z raportu lub (2) zamknął aplikację
                throw;
            }
            catch (Exception ex)
            {
                // Only the exception type goes into the message text; the exception itself is
                // passed to the logger for details.
                Logger.Error("GenerateExcel(): " + ex.GetType(), ex);
                // The caller gets a non-empty string on failure, and the sheet may already hold
                // the rows written before the error.
                return string.Format("Błąd przy generowaniu raportu 'Grunty związane z gospodarką leśną'!");
            }

            // An empty string signals success to the caller.
            return string.Empty;
        }

        /// <summary>
        /// Builds extra conditions for the fixed WHERE in GenerateExcel. Each fragment starts with
        /// " AND ", so they chain after "area_type_name IS NOT NULL" in any combination, and no
        /// fragment yields an empty string.
        /// </summary>
        private string getWhereClause(string countyCd, 
            string districtCd, 
            string municipalityCd,
            string communityCd,
            bool forestArea,
            bool otherArea,
            bool forAfforest)
        {
            string filterWhere = string.Empty;

            // Code "9999" limits rows to arodes flagged TEMP_RAPORT = 1 instead of filtering by
            // location.
            if (communityCd == "9999")
            {
                filterWhere += " AND FA.TEMP_RAPORT = 1 ";
            }

            // Independent of the community code. For example, "0000" with forAfforest set yields
            // only " AND FP.AFFORESTATION = TRUE ".
            if (forAfforest)
            {
                filterWhere += " AND FP.AFFORESTATION = TRUE ";
            }

            // A location filter on all four parcel codes is added only for codes other than "9999"
            // and "0000". Each value passes through escapeSqlValue before being placed inside
            // quotes.
            if (communityCd != "9999" && communityCd != "0000")
            {
                filterWhere += string.Format(" AND FP.county_cd='{0}' AND FP.district_cd='{1}'  AND FP.municipality_cd='{2}'  AND FP.community_cd='{3}' ",
                    escapeSqlValue(countyCd), escapeSqlValue(districtCd), escapeSqlValue(municipalityCd), escapeSqlValue(communityCd));
            }

            return filterWhere;
        }

        /// <summary>
        /// Podwaja apostrofy w wartości wstawianej do zapytania SQL.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            // Doubles each apostrophe so the value stays inside its quoted literal, e.g. O'Neil
            // becomes O''Neil. A null value becomes an empty string, so the comparison is against
            // ''.
            return value == null ? string.Empty : value.Replace("'", "''");
        }
        #endregion Public      
    }
}
