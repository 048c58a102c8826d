/*
 * Builds the nature-protection summary sheet of a community report in a C1Excel workbook, and
 * holds helpers that sum subarea areas per protection code. GenerateExcel sets the page and column
 * layout, writes a two-row title and a two-row subtitle (from getSubTitleText), calls
 * GenerateExcelTableHeader for four heading rows, then writes one data row per protection-area
 * record found for the chosen community code. Community code "0000" gives totals over the whole
 * object, "9999" gives only the headings, and any other code filters by the four location codes.
 * readProtectRecord and readProtectRecordUzEkol compute counts, areas and forest/non-forest
 * percentages with the filter built by getWhereClause. All database access goes through the
 * manager passed to the constructor.
 */
using C1.C1Excel;
using C1.C1PrintDocument;
using C1.Win.C1Preview;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.Configuration;
using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.MathematicUtils;
using C1.C1Preview;

namespace TalvaVo.ComponentOne.Print
{
    class EnviroProtectionReport
    {
        /// <summary>
        /// Text of the merged title rows at the top of the sheet.
        /// </summary>
        public const string REPORT_NAME = "Zestawienie walorów przyrodniczych urządzanego obiektu";
        public const string FILENAMEPATTERN = "OchronaPrzyrody";
       
        //domyślna szerokość kolumn w pikselach
        private static readonly double[] COLUMN_WIDTHS_TSL = new double[] { 60f, 16f, 16f, 16f, 16f, 16f, 16f, 16f };
        private static readonly string[] ENVIRO_PROTECT_OBJECTS = new string[]{ 
            "Rezerwaty przyrody",
            "Obszary chronionego krajobrazu",
            "Obszary Natura 2000 - OSO",
            "Obszary Natura 2000 - SOO",
            "Pomniki przyrody",
            "Użytki ekologiczne",
            "Ochrona gatunkowa - strefowa",
            "Gatunki chronionych i rzadkich roślin",
            "Gatunki chronionych zwierząt",
            "Siedliska przyrodnicze"};

        //szerokość kolumn w Excelu = szerokość kolumny w pikselach * EXCEL_WIDTH_FACTOR;
        //ilość kolumn raportu = wielkość tablicy COLUMN_WIDTHS_TSL
        private const double EXCEL_WIDTH_FACTOR = 50d;
        /// <summary>
        /// GenerateExcel indexes COLUMN_WIDTHS_TSL up to this count and the header numbers columns
        /// 1 to this count, so the array must hold at least this many entries; with 8, the sheet
        /// uses columns 0 to 7 and widths come out as 60*50=3000 and 16*50=800.
        /// </summary>
        private const int COLUMN_COUNT = 8;
        //nazwa czcionki dokumentu raportu
        private const string DOCUMENT_FONT_NAME = "Arial Narrow";
        //rozmiar czcionki nagłówka kolumn, jeżeli jakaś kolumna nie mieści całego słowa po zawinięciu
        private const float HEADER_FONT_SIZE = 7f;

        /// <summary>
        /// Background of every heading cell built in GenerateExcelTableHeader.
        /// </summary>
        private Color m_headerBackColor = Color.LightGray;

        private CommunityReportDataSet m_communityReportDataSet = null;
        /// <summary>
        /// Every query, ExecuteScalar call and StringToSql quoting in this class goes through this
        /// manager, so it must be set before any report is generated.
        /// </summary>
        private TalvaVo.DBManager.IDBMBaseManager m_baseManager = null;
        private PrintDocument2PreviewDialog m_printPreviewDialog = null;

        private string m_countyCd;
        private string m_districtCd;
        private string m_municipalityCd;
        private string m_communityCd;
        private string m_communityName;
        private bool m_forAfforestation;

        //dolny i górny margines strony [mm]
        private const string c_bottomTopMarginUnit = "20mm";
        //wizualne dopełnienie dokumentu, służącego za raport [mm]                
        private const string c_defaultDocumentPadding = "1mm";
        //wysokość strony roboczej programu Excel w 'points'        
        private const int c_excelPageHeight = 13000;
        //wysokość wiersza w 'points'
        private const int c_excelRowHeight = 300;

        
        
        
        /// <summary>
        /// Only stores the database manager and resets the header colour and preview dialog; no
        /// query runs until a report method is called.
        /// </summary>
        public EnviroProtectionReport(TalvaVo.DBManager.IDBMBaseManager baseManager)
        {
            m_baseManager = baseManager;
            m_headerBackColor = Color.LightGray;
            m_printPreviewDialog = null;
        }

     
        //**************** Output to Excel Methods ***********************************************************
        private void GenerateExcelTableHeader(XLSheet xlSheet, StyleEngine styleEngine, int startRowIndex)
        {
            // Writes four rows from startRowIndex: three heading rows and one row of column
            // numbers. GenerateExcel advances its row cursor by exactly four after this call, so
            // adding or removing rows here must be matched there.
            int RowIndex = startRowIndex;
            XLStyle borderedTextStyle = styleEngine.getStyle
                                    (XLLineStyleEnum.Thin,
                                     XLLineStyleEnum.Thin,
                                     XLLineStyleEnum.Thin,
                                     XLLineStyleEnum.Thin,
                                     8f,
                                     true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);
            // Same look as the plain heading style but rotated 90 degrees, used for the narrow
            // value columns 1 to 3 whose long titles would not fit across 800-wide columns.
            XLStyle borderedTextStyleVertical = borderedTextStyle.Clone() as XLStyle;
            borderedTextStyleVertical.Rotation = 90;
            XLStyle borderedTextStyle1 = styleEngine.getStyle
                                    (XLLineStyleEnum.Thin,
                                     XLLineStyleEnum.Thin,
                                     XLLineStyleEnum.Thin,
                                     XLLineStyleEnum.Thin,
                                     HEADER_FONT_SIZE,
                                     true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", false);
            // One row per heading level plus the numbering row that follows them.
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();
            // Columns 0 to 3 are merged three rows down and one column across; every cell of the
            // range gets the bordered style so the border is drawn along the whole merged block,
            // not only its first cell.
            xlSheet[RowIndex, 0].Value = "Rodzaj obiektu";
            xlSheet.MergedCells.Add(RowIndex, 0, 3, 1);
            xlSheet[RowIndex, 0].Style = borderedTextStyle;
            xlSheet[RowIndex + 1, 0].Style = borderedTextStyle;
            xlSheet[RowIndex + 2, 0].Style = borderedTextStyle;
            xlSheet[RowIndex, 1].Value = "Liczba";
            xlSheet.MergedCells.Add(RowIndex, 1, 3, 1);
            xlSheet[RowIndex, 1].Style = borderedTextStyleVertical;
            xlSheet[RowIndex + 1, 1].Style = borderedTextStyleVertical;
            xlSheet[RowIndex + 2, 1].Style = borderedTextStyleVertical;
            xlSheet[RowIndex, 2].Value = "Powierzchnia całkowita";
            xlSheet.MergedCells.Add(RowIndex, 2, 3, 1);
            xlSheet[RowIndex, 2].Style = borderedTextStyleVertical;
            xlSheet[RowIndex + 1, 2].Style = borderedTextStyleVertical;
            xlSheet[RowIndex + 2, 2].Style = borderedTextStyleVertical;
            xlSheet[RowIndex, 3].Value = "Powierzchnia w zasięgu urządzanego obiektu";
            xlSheet.MergedCells.Add(RowIndex, 3, 3, 1);
            xlSheet[RowIndex, 3].Style = borderedTextStyleVertical;
            xlSheet[RowIndex + 1, 3].Style = borderedTextStyleVertical;
            xlSheet[RowIndex + 2, 3].Style = borderedTextStyleVertical;
            // "W tym" spans the first heading row over columns 4 to 7, grouping the forest and
            // non-forest split beneath it.
            xlSheet[RowIndex, 4].Value = "W tym";
            xlSheet.MergedCells.Add(RowIndex, 4, 1, 4);
            xlSheet[RowIndex, 4].Style = borderedTextStyle;
            xlSheet[RowIndex, 5].Style = borderedTextStyle;
            xlSheet[RowIndex, 6].Style = borderedTextStyle;
            xlSheet[RowIndex, 7].Style = borderedTextStyle;
            // The second heading row splits the group into two pairs: columns 4-5 for forest and
            // 6-7 for non-forest land.
            xlSheet[RowIndex + 1, 4].Value = "Lasy";
            xlSheet.MergedCells.Add(RowIndex + 1, 4, 1, 2);
            xlSheet[RowIndex + 1, 4].Style = borderedTextStyle;
            xlSheet[RowIndex + 1, 5].Style = borderedTextStyle;
            xlSheet[RowIndex + 1, 6].Value = "Grunty nieleśne";
            xlSheet.MergedCells.Add(RowIndex + 1, 6, 1, 2);
            xlSheet[RowIndex + 1, 6].Style = borderedTextStyle;
            xlSheet[RowIndex + 1, 7].Style = borderedTextStyle;
            // Third heading row gives the unit of each split column: area in ha, then share in %,
            // for both pairs.
            xlSheet[RowIndex + 2, 4].Value = "ha";
            xlSheet[RowIndex + 2, 4].Style = borderedTextStyle;
            xlSheet[RowIndex + 2, 5].Value = "%";
            xlSheet[RowIndex + 2, 5].Style = borderedTextStyle;
            xlSheet[RowIndex + 2, 6].Value = "ha";
            xlSheet[RowIndex + 2, 6].Style = borderedTextStyle;
            xlSheet[RowIndex + 2, 7].Value = "%";
            xlSheet[RowIndex + 2, 7].Style = borderedTextStyle;

            // The middle heading row is set to 900, three times the default row height of 300 used
            // elsewhere.
            xlSheet.Rows[RowIndex + 1].Height = 900;
            // The numbering row uses regular weight and medium top and bottom borders, setting it
            // apart from the heading block above and the data below.
            XLStyle borderBottomStyle = borderedTextStyle.Clone() as XLStyle;
            borderBottomStyle.Font = new Font(borderBottomStyle.Font, FontStyle.Regular);
            borderBottomStyle.BorderBottom = XLLineStyleEnum.Medium;
            borderBottomStyle.BorderTop = XLLineStyleEnum.Medium;

            xlSheet.Rows[RowIndex + 3].Height = c_excelRowHeight;
            for (int i = 0; i < COLUMN_COUNT; i++)
            {
                // Writes 1 to 8, so each column can be referred to by number.
                xlSheet[RowIndex + 3, i].Value = (i + 1);
                xlSheet[RowIndex + 3, i].Style = borderBottomStyle;
            }
        }
        /// <summary>
        /// Returns the second title line. The F_PARAMETER query runs on every call, although its
        /// result is used only for code "0000".
        /// </summary>
        private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
        {
            string catName = string.Empty;
            string sqlCatName = string.Format("SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER");
            System.Data.DataTable tableCat = new System.Data.DataTable();

            m_baseManager.Connection.Fill(sqlCatName, tableCat);
            using (IDataReader reader = new DataTableReader(tableCat))
            {
                // Only the first row of F_PARAMETER is read; a NULL ObjectFullName or an empty
                // table leaves the name empty.
                if (reader.Read())
                {
                    catName = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                }
            }
            // Example: codes "02", "03", "04", "0005" with name "X" give "02/03/04/0005 - X";
            // "0000" gives "dla obiektu " plus the object name; "9999" gives an empty line.
            switch (communityCd)
            {
                case "9999": { return string.Empty; }
                case "0000": { return string.Format("dla obiektu {0}.", catName); }
                default: { return string.Format("{0}/{1}/{2}/{3} - {4}", countyCd, districtCd, municipalityCd, communityCd, communityName); }
            }
        }
        /// <summary>
        /// Fills xlSheet with the whole report and returns an empty string on success or a Polish
        /// error message on failure. The forestArea, otherArea and forAfforestation arguments are
        /// not read here. Row layout: title at rows 0-1, subtitle at 2-3, headings at 4-7, data
        /// from row 8.
        /// </summary>
        public string GenerateExcel(XLSheet xlSheet, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            StyleEngine stEngine = new StyleEngine(xlSheet.Book);
            xlSheet.Name = "OchrPrzyrody";
            string subTitle = REPORT_NAME;

            // Landscape A4 scaled to one page wide, so all eight columns print side by side.
            xlSheet.PrintSettings.PaperKind = PaperKind.A4;
            xlSheet.PrintSettings.Landscape = true;
            xlSheet.PrintSettings.FitPagesAcross = 1;
            xlSheet.DefaultRowHeight = c_excelRowHeight;

            //    ustaw szerokość kolumn w Excelu

            try
            {

                int i, count;
                // szerokość kolumn w Excelu
                count = COLUMN_COUNT;
                // Widths are whole numbers after truncation, e.g. 60*50 = 3000 for the name
                // column.
                for (i = 0; i < count; i++)
                    xlSheet.Columns[i].Width = (int)(COLUMN_WIDTHS_TSL[i] * EXCEL_WIDTH_FACTOR);

                DataTable workTable = new DataTable("AREA_VOLUME");

                XLStyle boldStyle = stEngine.getStyle(
                        XLLineStyleEnum.None,
                        XLLineStyleEnum.None,
                        XLLineStyleEnum.None,
                        XLLineStyleEnum.None,
                        12f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);
                XLStyle normalStyle = stEngine.getStyle(
                        XLLineStyleEnum.None,
                        XLLineStyleEnum.None,
                        XLLineStyleEnum.None,
                        XLLineStyleEnum.None,
                        12f, false, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);

                    // i1 is the running row index; it moves by two after each title block and by
                    // four after the heading block.
                    int i1 = 0;
                //    wydrukuj nagłówek raportu
                    xlSheet.Rows.Add();
                    xlSheet.Rows.Add();
                    // Title merged over two rows and all eight columns; each cell of the block
                    // gets the style so the whole area looks the same.
                    xlSheet.MergedCells.Add(i1, 0, 2, COLUMN_COUNT);
                    xlSheet[i1, 0].Value = subTitle;
                    for (i = 0; i < count; i++)
                        xlSheet[i1, i].Style = boldStyle;
                    i1 += 2;

                    xlSheet.Rows.Add();
                    xlSheet.Rows.Add();
                    xlSheet.MergedCells.Add(i1, 0, 2, COLUMN_COUNT);
                    xlSheet[i1, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
                    for (i = 0; i < count; i++)
                        xlSheet[i1, i].Style = normalStyle;
                    i1 += 2;

                    //wydrukuj  nagłówek tabeli danych
                    GenerateExcelTableHeader(xlSheet, stEngine, i1);
                    // Skips the four rows written by GenerateExcelTableHeader, so data starts at
                    // row 8.
                    i1 += 4;
               
                //ustalanie stylów
                XLStyle txtStyle = stEngine.getStyle(
                                            XLLineStyleEnum.Thin,
                                            XLLineStyleEnum.Thin,
                                            XLLineStyleEnum.Thin,
                                            XLLineStyleEnum.Thin,
                                            7f,
                                            false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Center,
                                            Color.White,
                                            Color.Black,
                                            "0.0000",
                                            false);
                
                // Format "0;" shows whole numbers; its empty second section is Excel's format for
                // negatives, so a negative value shows blank. Used for counts and percentages,
                // while txtStyle shows areas with four decimals.
                XLStyle numStyle = txtStyle.Clone() as XLStyle;
                numStyle.Format = "0;";

                // Wrapped, left- and top-aligned text for the protection-area names in column 0.
                XLStyle stringStyle = stEngine.getStyle(
                                            XLLineStyleEnum.Thin,
                                            XLLineStyleEnum.Thin,
                                            XLLineStyleEnum.Thin,
                                            XLLineStyleEnum.Thin,
                                            8f,
                                            false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Top,
                                                Color.White,
                                                Color.Black,
                                            "@",
                                            true);
                string sqlHelper = "";
                // A specific community reads its own F_ENV_PROTECT rows with all four location
                // codes quoted by StringToSql; "0000" sums over all communities; "9999" returns
                // right after the headings, so that sheet has no data rows.
                if (communityCd != "9999" && communityCd != "0000")
                    sqlHelper = string.Format("SELECT  FEPD.PROTEC_AREA_CD, FEPD.PROTEC_AREA_NAME, FEPD.PROTEC_AREA_NR, ENV_COUNT, TOTAL_AREA , PUL_AREA , FOREST_AREA, NFOREST_AREA, FOREST_AREA_P, NFOREST_AREA_P FROM F_ENV_PROTECT FEP INNER JOIN F_ENV_PROTECT_DIC FEPD ON FEP.PROTEC_AREA_CD = FEPD.PROTEC_AREA_CD WHERE COUNTY_CD = {0} AND DISTRICT_CD = {1} AND MUNICIPALITY_CD = {2} AND COMMUNITY_CD = {3} ORDER BY FEPD.PROTEC_AREA_NR ",
                        m_baseManager.StringToSql(countyCd),
                        m_baseManager.StringToSql(districtCd),
                        m_baseManager.StringToSql(municipalityCd),
                        m_baseManager.StringToSql(communityCd));
                else if (communityCd == "0000")
                    sqlHelper = string.Format("SELECT  FEPD.PROTEC_AREA_CD, FEPD.PROTEC_AREA_NAME, FEPD.PROTEC_AREA_NR, SUM(ENV_COUNT) AS ENV_COUNT, SUM(TOTAL_AREA) AS TOTAL_AREA , SUM(PUL_AREA) AS PUL_AREA, SUM(FOREST_AREA) AS FOREST_AREA, SUM(NFOREST_AREA) AS NFOREST_AREA, SUM(FOREST_AREA_P) AS FOREST_AREA_P, SUM(NFOREST_AREA_P) AS NFOREST_AREA_P FROM F_ENV_PROTECT FEP INNER JOIN F_ENV_PROTECT_DIC FEPD ON FEP.PROTEC_AREA_CD = FEPD.PROTEC_AREA_CD " +
                        "GROUP BY FEPD.PROTEC_AREA_CD, FEPD.PROTEC_AREA_NAME, FEPD.PROTEC_AREA_NR " +
                        "ORDER BY FEPD.PROTEC_AREA_NR ");
                else
                    return string.Empty;

                DataTable tableData = new DataTable();
                m_baseManager.Connection.Fill(sqlHelper, tableData);

             
                // One sheet row per record, in PROTEC_AREA_NR order, at index i1 + a, each 600
                // high to fit a wrapped name.
                for (int a = 0; a < tableData.Rows.Count; a++)
                {
                    // Trimmed and upper-cased so it matches the upper-case codes tested below.
                    string protectCode = tableData.Rows[a]["PROTEC_AREA_CD"].ToString().Trim().ToUpper();
                    xlSheet[i1 + a, 0].Value = tableData.Rows[a]["PROTEC_AREA_NAME"].ToString().Trim();
                    xlSheet[i1 + a, 0].Style = stringStyle;
                    xlSheet.Rows[i1 + a].Height = 600;
                    // Columns 1, 5 and 7 hold counts and percentages (integer format); columns 2,
                    // 3, 4 and 6 hold areas (four decimals).
                    xlSheet[i1 + a, 1].Style = numStyle;
                    xlSheet[i1 + a, 2].Style = txtStyle;
                    xlSheet[i1 + a, 3].Style = txtStyle;
                    xlSheet[i1 + a, 4].Style = txtStyle;
                    xlSheet[i1 + a, 6].Style = txtStyle;
                    xlSheet[i1 + a, 5].Style = numStyle;
                    xlSheet[i1 + a, 7].Style = numStyle;

                    // In whole-object mode, five codes take their count and total area from
                    // F_LAND_PROTECT instead of the summed ENV_COUNT and TOTAL_AREA; all other
                    // codes, and every code in community mode, use the record's own values.
                    if (communityCd == "0000" && (protectCode == "REZ PRZYR" || protectCode == "OB KRAJ" || protectCode == "N2000 OSO" || protectCode == "N2000 SOO" || protectCode == "UŻ EKOL"))
                    {
                        string select = string.Format("SELECT COUNT(*) AS N, SUM(LAND_PROTECT_AREA) AS AREA FROM F_LAND_PROTECT WHERE PROTEC_AREA_CD = {0}",m_baseManager.StringToSql(protectCode));
                        DataTable tableHelper = new System.Data.DataTable();
                        m_baseManager.Connection.Fill(select, tableHelper);
                        // An empty result or NULL count or area leaves the cell blank instead of
                        // writing 0.
                        if (tableHelper.Rows.Count > 0)
                        {
                            if (tableHelper.Rows[0]["N"] != null && tableHelper.Rows[0]["N"] != DBNull.Value)
                                xlSheet[i1 + a, 1].Value = tableHelper.Rows[0]["N"];
                            if (tableHelper.Rows[0]["AREA"] != null && tableHelper.Rows[0]["AREA"] != DBNull.Value)
                                xlSheet[i1 + a, 2].Value = tableHelper.Rows[0]["AREA"];
                        }
                    }
                    else
                    {
                        if (tableData.Rows[a]["ENV_COUNT"] != null && tableData.Rows[a]["ENV_COUNT"] != DBNull.Value)
                            xlSheet[i1 + a, 1].Value = tableData.Rows[a]["ENV_COUNT"];
                        if (tableData.Rows[a]["TOTAL_AREA"] != null && tableData.Rows[a]["TOTAL_AREA"] != DBNull.Value)
                            xlSheet[i1 + a, 2].Value = tableData.Rows[a]["TOTAL_AREA"];
                        
                    }

                    // The forest and non-forest areas are kept aside so the whole-object branch
                    // can derive percentages from them.
                    object foraArea = null;
                    object nonForArea = null;
                    if (tableData.Rows[a]["PUL_AREA"] != null && tableData.Rows[a]["PUL_AREA"] != DBNull.Value)
                        xlSheet[i1 + a, 3].Value = tableData.Rows[a]["PUL_AREA"];
                    if (tableData.Rows[a]["FOREST_AREA"] != null && tableData.Rows[a]["FOREST_AREA"] != DBNull.Value)
                    {
                        xlSheet[i1 + a, 4].Value = tableData.Rows[a]["FOREST_AREA"];
                        foraArea = tableData.Rows[a]["FOREST_AREA"];
                    }
                    if (tableData.Rows[a]["NFOREST_AREA"] != null && tableData.Rows[a]["NFOREST_AREA"] != DBNull.Value)
                    {
                        xlSheet[i1 + a, 6].Value = tableData.Rows[a]["NFOREST_AREA"];
                        nonForArea = tableData.Rows[a]["NFOREST_AREA"];
                    }
                    // The unboxing casts need the columns to hold doubles; another numeric type
                    // throws InvalidCastException, which the catch below logs. A zero area counts
                    // as missing, so it gets no percentage.
                    if (foraArea != null && (double)foraArea == 0)
                        foraArea = null;
                    if (nonForArea != null && (double)nonForArea == 0)
                        nonForArea = null;

                    object foraAr = null;
                    object nonForAr = null;
                    // Example: forest 1.0 and non-forest 2.0 give (int)(1/3*100) = 33 and 100 - 33
                    // = 67, so the pair always adds to 100. Only forest present gives 100 in
                    // column 5 and column 7 stays blank; neither present leaves both blank.
                    if (communityCd == "0000")
                    {
                        if (foraArea != null && nonForArea != null)
                        {
                            foraAr = (int)(((double)foraArea / ((double)foraArea + (double)nonForArea)) * 100.0);
                            nonForAr = 100 - ((int)foraAr);
                        }
                        else if (foraArea != null && nonForArea == null)
                            foraAr = 100;
                        else if (foraArea == null && nonForArea != null)
                            nonForAr = 100;
                        if (foraAr != null)
                            xlSheet[i1 + a, 5].Value = foraAr;
                        if (nonForAr != null)
                            xlSheet[i1 + a, 7].Value = nonForAr;
                    }
                    else
                    {
                        // For one community the stored FOREST_AREA_P and NFOREST_AREA_P values are
                        // written as they are.
                        if (tableData.Rows[a]["FOREST_AREA_P"] != null && tableData.Rows[a]["FOREST_AREA_P"] != DBNull.Value)
                            xlSheet[i1 + a, 5].Value = tableData.Rows[a]["FOREST_AREA_P"];
                        if (tableData.Rows[a]["NFOREST_AREA_P"] != null && tableData.Rows[a]["NFOREST_AREA_P"] != DBNull.Value)
                            xlSheet[i1 + a, 7].Value = tableData.Rows[a]["NFOREST_AREA_P"];
                    }
                }

            }
            catch (ThreadAbortException tabortEx){throw;}
            catch (Exception ex)
            {
                // The ThreadAbortException clause above rethrows, so an aborting thread is not
                // reported as a report error; any other exception is logged with its type and
                // turned into the error message, with the sheet left partly filled.
                TalvaVo.Logging.Logger.Error("GenerateExcel(): " + ex.GetType(), ex);
                return string.Format("Błąd przy generowaniu raportu 'Ochrona przyrody'!");
            }
            // An empty string tells the caller the sheet was generated.
            return string.Empty;
        }
  

        /// <summary>
        /// Computes, for one protection code, the number of protected areas and their total area,
        /// then the subarea area inside the selected range split into forest (land use 'LS') and
        /// non-forest, with whole-number percentages of each.
        /// </summary>
        private void readProtectRecord(string protectCode, out int liczba, out double powCalkowita, out double powUL, out double powUL_L, out double powUL_NL, out int procL, out int procNL, string countyCd, string districtCd, string municipalityCd, string communityCd, bool forestArea, bool otherArea, bool forAfforestation)
        {
            
            // Every output starts at zero, so a query that returns no row or NULL leaves the zero
            // value.
            liczba = 0;
            powCalkowita = 0f;
            powUL = 0f;
            powUL_L = 0f;
            powUL_NL = 0f;
            procL = 0;
            procNL = 0;

            // Count and total come from F_LAND_PROTECT for the code alone; the location and
            // land-use filters apply only to the subarea sums below.
            string sqlHelper = string.Format("SELECT COUNT(*) AS N, SUM(LAND_PROTECT_AREA) AS AREA FROM F_LAND_PROTECT WHERE PROTEC_AREA_CD = {0}", m_baseManager.StringToSql(protectCode));
                
            System.Data.DataTable tableEnv = new System.Data.DataTable();
            m_baseManager.Connection.Fill(sqlHelper, tableEnv);
            using (IDataReader reader = new DataTableReader(tableEnv))
            {
                if (reader.Read())
                {
                    // A NULL SUM, as for a code with no rows, becomes 0.
                    liczba = reader.IsDBNull(0) ? 0 : reader.GetInt32(0);
                    powCalkowita = reader.IsDBNull(1) ? 0 : reader.GetDouble(1);
                }
            }


            // Template with {0} for the quoted code and {1} for the land-use condition; the
            // getWhereClause fragment is appended before string.Format, and each of its parts
            // starts with AND after {1}.
            sqlHelper = "SELECT SUM(SUB_AREA) " +
                        "FROM (((((TEMP_ARODES_SET INNER JOIN F_SUBAREA FS ON TEMP_ARODES_SET.ARODES_INT_NUM = FS.ARODES_INT_NUM) " +
                        "INNER JOIN F_AROD_LAND_USE FALU ON FALU.ARODES_INT_NUM = FS.ARODES_INT_NUM) " +
                        "INNER JOIN F_PARCEL_LAND_USE FPLU ON FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR = FALU.SHAPE_NR) " +
                        "INNER JOIN F_PARCEL FP ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
                        "INNER JOIN F_ARODES FA ON TEMP_ARODES_SET.ARODES_INT_NUM = FA.ARODES_INT_NUM) " + 
                        "WHERE TEMP_ARODES_SET.PROTEC_AREA_CD = {0} AND {1} " + getWhereClause(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);

                // Same query run twice, once for 'LS' land and once for all other land, so
                // together they cover every matching subarea exactly once.
                string sqlHelperLes = string.Format(sqlHelper, m_baseManager.StringToSql(protectCode), " UCASE(FPLU.AREA_USE_CD) = 'LS' ");
                string sqlHelperNotLes = string.Format(sqlHelper, m_baseManager.StringToSql(protectCode), " UCASE(FPLU.AREA_USE_CD) <> 'LS' ");

                // ExecuteScalar returns NULL when nothing matches; that keeps the value at 0. The
                // cast needs the sum to come back as a double.
                object val = m_baseManager.Connection.ExecuteScalar(sqlHelperLes);
                if (val != null && val != DBNull.Value)
                    powUL_L = (double)val;

                val = m_baseManager.Connection.ExecuteScalar(sqlHelperNotLes);
                if (val != null && val != DBNull.Value)
                    powUL_NL = (double)val;

                // Example: 2.5 ha forest and 7.5 ha non-forest give 10 ha, 25 % and 75 %. If both
                // are 0, both percentages stay 0 so there is no division by zero.
                powUL = powUL_L + powUL_NL;
                
                if (powUL > 0)
                {
                    // Truncation makes the forest share round down and the non-forest share take
                    // the remainder, e.g. 1/3 gives 33 and 67.
                    procL = (int)((powUL_L / powUL) * 100.0);
                    procNL = 100 - procL;
                }
  
        }
        /// <summary>
        /// Same split as readProtectRecord for ecological sites, but over all subareas in the
        /// selected range instead of the temporary set for one protection code.
        /// </summary>
        private void readProtectRecordUzEkol(out int liczba, out double powCalkowita, out double powUL, out double powUL_L, out double powUL_NL, out int procL, out int procNL, string countyCd, string districtCd, string municipalityCd, string communityCd, bool forestArea, bool otherArea, bool forAfforestation)
        {

            // The count and total area are not queried here, so they are always returned as 0.
            liczba = 0;
            powCalkowita = 0f;
            powUL = 0f;
            powUL_L = 0f;
            powUL_NL = 0f;
            procL = 0;
            procNL = 0;

            // Unlike readProtectRecord, there is no TEMP_ARODES_SET join and no code parameter;
            // {0} takes only the land-use condition.
            string sqlHelper = "SELECT SUM(SUB_AREA) " +
                        "FROM ((((F_SUBAREA FS INNER JOIN F_AROD_LAND_USE FALU ON FALU.ARODES_INT_NUM = FS.ARODES_INT_NUM) " +
                        "INNER JOIN F_PARCEL_LAND_USE FPLU ON FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR = FALU.SHAPE_NR) " +
                        "INNER JOIN F_PARCEL FP ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
                        "INNER JOIN F_ARODES FA ON FS.ARODES_INT_NUM = FA.ARODES_INT_NUM) " +
                        "WHERE  {0} " + getWhereClause(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);

            // Forest is the single code 'E-LS'; non-forest is the listed set of seven 'E-' codes,
            // so land with any other code counts in neither sum nor in the total.
            string sqlHelperLes  = string.Format(sqlHelper, " UCASE(FPLU.AREA_USE_CD) = 'E-LS' ");
            string sqlHelperNotLes = string.Format(sqlHelper, " UCASE(FPLU.AREA_USE_CD) IN ('E-LZ','E-Ł','E-N','E-PS','E-R','E-WP','E-WS') ");

            object val = m_baseManager.Connection.ExecuteScalar(sqlHelperLes);
            if (val != null && val != DBNull.Value)
                powUL_L = (double)val;

            val = m_baseManager.Connection.ExecuteScalar(sqlHelperNotLes);
            if (val != null && val != DBNull.Value)
                powUL_NL = (double)val;

            // The total is the sum of the two parts only, and the percentages use the same
            // truncation as readProtectRecord.
            powUL = powUL_L + powUL_NL;

            if (powUL > 0)
            {
                // Example: 3 ha 'E-LS' and 1 ha of listed non-forest codes give 75 % and 25 %.
                procL = (int)((powUL_L / powUL) * 100.0);
                procNL = 100 - procL;
            }

        }
        /// <summary>
        /// Builds extra WHERE conditions, each starting with " AND ", so the result must follow an
        /// existing condition. Example: a specific community with forestArea only gives the 'LS'
        /// condition plus the four FP location checks.
        /// </summary>
        private string getWhereClause(string countyCd, string districtCd, string municipalityCd, string communityCd, bool forestArea, bool otherArea, bool forAfforest)
        {
            string whereExpr = string.Empty;

            // "9999" limits rows to subareas flagged with FA.TEMP_RAPORT = 1, not to a location.
            if (communityCd == "9999")
                whereExpr += " AND FA.TEMP_RAPORT = 1 ";
            if (forAfforest)
                whereExpr += " AND FPLU.AFFORESTATION = TRUE ";
            // Land use is filtered only when exactly one of the two flags is set; both or neither
            // keep all land. With forestArea only, the non-forest query in readProtectRecord has
            // contradictory conditions and its sum stays 0.
            if (forestArea && !otherArea)
                whereExpr += " AND UCASE(FPLU.AREA_USE_CD) = 'LS' ";
            if (otherArea && !forestArea)
                whereExpr += " AND UCASE(FPLU.AREA_USE_CD) <> 'LS' ";

            // Only a specific community adds the four parcel location conditions; "0000" and
            // "9999" do not filter by location.
            if (communityCd != "9999" && communityCd != "0000")
                whereExpr += string.Format(
                    " AND FP.county_cd={0} AND FP.district_cd={1}  AND FP.municipality_cd={2}  AND FP.community_cd={3} ",
                    m_baseManager.StringToSql(countyCd), m_baseManager.StringToSql(districtCd), m_baseManager.StringToSql(municipalityCd), m_baseManager.StringToSql(communityCd));
            // Empty for "0000" with no flags set, which leaves the caller's query unrestricted
            // beyond its own condition.
            return whereExpr;

            
        }

    }
}
