/*
 * Builds an owners list of parcels (ordinal, full name, land register number) either as a print
 * preview or into an Excel sheet. Both paths call getReportData, which builds a SQL query from the
 * filter arguments, loads it into a DataTable and collects one item per name and register number,
 * including second owners. For preview, public Generate copies the filters into fields and sets up
 * the page layout. Private Generate then attaches header and body callbacks that build the table,
 * and the body callback reads those fields to query again. For Excel, public GenerateExcel
 * prepares print settings and three columns; private GenerateExcel writes the title, subtitle,
 * header and data rows and adds page breaks by height.
 */
namespace TalvaVo.ComponentOne.Print
{
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Threading;
    using C1.C1Excel;
    using C1.C1Preview;
    using C1.Win.C1Preview;
    using Logging;
    using System;
    using System.Windows.Forms;
    using DBManager;
    using ReportsEngine;

    /// <summary>
    /// Klasa czytająca do pamięci wykaz właścicieli w podanym zakresie
    /// </summary>
    internal class OwnersListReport
    {
        public const string REPORT_NAME = "Wykaz właścicieli";
        private const int c_addressLineLengthMax = 27;
        private const string c_addressWhitespaceChars = " ;,";
        private const string c_defaultDocumentPadding = "0.5mm";
        private const string c_defaultFontName = "Arial Narrow";
        private const string c_bottomTopMarginUnit = "20mm";
        /// <summary>
        /// Running row-height total at which GenerateExcel forces a page break. Starting from zero
        /// with rows of c_excelRowHeight (300), the break falls on every 50th row.
        /// </summary>
        private const int c_excelPageHeight = 15000;
        private const int c_excelRowHeight = 300;
        /// <summary>
        /// Also used as the width of the third sheet column, besides seeding the height total when
        /// a report is appended below earlier content.
        /// </summary>
        private const int c_excelTableHeaderHeight = 1800;
        private Color m_headerBackColor;
        /// <summary>
        /// One width per table column (ordinal, name, register number), passed to SetColumnWidths
        /// in the private Generate.
        /// </summary>
        private static readonly double[] COLUMN_WIDTHS = new[] { 8.0, 27.0, 18.0 };
        private CommunityReportDataSet m_communityReportDataSet;
        private IDBMBaseManager m_baseManager;
        /// <summary>
        /// Created on the first preview and reused by later calls to Generate on the same instance.
        /// </summary>
        private PrintDocument2PreviewDialog m_printPreviewDialog;

        // Parameters    //
        private string m_countyCd;
        private string m_districtCd;
        private string m_municipalityCd;
        private string m_communityCd;
        private string m_communityName;
        private bool m_forestArea;
        private bool m_otherArea;
        public const string FILENAMEPATTERN = "WykazWlascicieli";
        private bool m_forAfforestation;

        /// <summary>
        /// The base manager supplies both the connection used for every query and StringToSql,
        /// which formats codes for the SQL text.
        /// </summary>
        public OwnersListReport(IDBMBaseManager baseManager)
        {
            m_baseManager = baseManager;
            m_headerBackColor = Color.White;
            m_printPreviewDialog = null;
        }

        /// <summary>
        /// Gets report data
        /// </summary>
        /// <returns>SortedList&lt;string, OwnersListReportItem&gt; - key is concatenation of full name and land register number, value is the owner item</returns>
        private SortedList<string, OwnersListReportItem> getReportData(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // When both forest and other areas are requested, no land-use condition is added at
            // all.
            var isnotForestAreaPolicy = false;
            if (forestArea && otherArea)
            {
                isnotForestAreaPolicy = true;
            }

            string strSql;

            // This order decides which row is seen first for a key, and the first row's PARCEL_NR
            // is the one kept.
            const string orderClause = "\r\nORDER BY F_PARCEL.PARCEL_NR, F_PARCEL.LAND_REGISTER_NR";

            // The second address comes from a LEFT OUTER JOIN, so SECOND_ADDR_NR may be null while
            // the first address is required. "WHERE 1=1" lets every later condition be appended
            // with a leading AND.
            var selectBeginning = string.Concat(
                "SELECT DISTINCT F_PARCEL.PARCEL_NR, F_PARCEL.LAND_REGISTER_NR, \r\n",
                "V_PARCEL_PARTICIPATION.ADDR_NR, A1.NAME_1 AS A1_NAME_1, A1.NAME_2 AS A1_NAME_2, \r\n",
                "V_PARCEL_PARTICIPATION.SECOND_ADDR_NR, A2.NAME_1 AS A2_NAME_1, A2.NAME_2 AS A2_NAME_2\r\n",
                "FROM \r\n((((((F_PARCEL\r\n",
                "INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n",
                "INNER JOIN F_AROD_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n",
                "INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n",
                "INNER JOIN V_PARCEL_PARTICIPATION ON F_PARCEL.parcel_int_num= V_PARCEL_PARTICIPATION.parcel_int_num)\r\n",
                "INNER JOIN V_ADDRESS A1 ON V_PARCEL_PARTICIPATION.ADDR_NR = A1.ADDR_NR)\r\n",
                "LEFT OUTER JOIN V_ADDRESS A2 ON V_PARCEL_PARTICIPATION.SECOND_ADDR_NR = A2.ADDR_NR)\r\n",
                "WHERE 1=1",
                forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE " : "");

            if (!isnotForestAreaPolicy)
            {
                // forestArea true keeps rows whose upper-cased AREA_USE_CD equals 'LS'; otherwise,
                // including when both flags are false, it keeps rows where it differs.
                selectBeginning += string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
            }

            // "0000" adds no location filter, "9999" filters on F_ARODES.TEMP_RAPORT = 1, and any
            // other value filters on all four location codes.
            switch (communityCd)
            {
                case "0000":
                    strSql = selectBeginning + orderClause;
                    break;

                case "9999":
                    strSql = selectBeginning + " AND F_ARODES.TEMP_RAPORT = 1" + orderClause;
                    break;

                default:
                    // Uses the method arguments rather than the stored fields, each formatted
                    // through StringToSql before being placed in the text.
                    strSql = selectBeginning +
                             string.Format(
                                 " AND F_PARCEL.county_cd={0}\r\n    AND F_PARCEL.district_cd={1}\r\n    AND F_PARCEL.municipality_cd={2}\r\n    AND F_PARCEL.community_cd={3}" + orderClause,
                                 m_baseManager.StringToSql(countyCd), m_baseManager.StringToSql(districtCd),
                                 m_baseManager.StringToSql(municipalityCd), m_baseManager.StringToSql(communityCd));
                    break;
            }

            // Keyed by UniqueKey, so the result is ordered by "first last/register" text, not by
            // the SQL ORDER BY.
            var ret = new SortedList<string, OwnersListReportItem>();

            // Create and fill the Data Table
            var dataTable = new DataTable();
            // The whole result is loaded into memory before reading.
            m_baseManager.Connection.Fill(strSql, dataTable);

            // Create Data Reader
            using (IDataReader dr = new DataTableReader(dataTable))
            {
                while (dr.Read())
                {
                    var item = new OwnersListReportItem(ReportUtils.Null2Int(dr, "ADDR_NR"),
                        ReportUtils.Null2String(dr, "A1_NAME_1"), ReportUtils.Null2String(dr, "A1_NAME_2"),
                        ReportUtils.Null2String(dr, "LAND_REGISTER_NR"));

                    // A later row with the same name and register number is skipped, so each owner
                    // appears once per register number whatever the parcel count.
                    if (!ret.ContainsKey(item.UniqueKey))
                    {
                        item.PARCEL_NR = ReportUtils.Null2String(dr, "PARCEL_NR");
                        ret.Add(item.UniqueKey, item);
                    }

                    // The second owner is checked against the same keys, so a person who is first
                    // owner on one row and second on another is still listed once.
                    if (!dr.IsDBNull(dr.GetOrdinal("SECOND_ADDR_NR")))
                    {
                        var item2 = new OwnersListReportItem(ReportUtils.Null2Int(dr, "SECOND_ADDR_NR"),
                            ReportUtils.Null2String(dr, "A2_NAME_1"), ReportUtils.Null2String(dr, "A2_NAME_2"),
                            ReportUtils.Null2String(dr, "LAND_REGISTER_NR"));

                        if (!ret.ContainsKey(item2.UniqueKey))
                        {
                            item2.PARCEL_NR = ReportUtils.Null2String(dr, "PARCEL_NR");
                            ret.Add(item2.UniqueKey, item2);
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Always returns an empty string. Exceptions from report generation or the dialog
        /// propagate to the caller after the document is disposed.
        /// </summary>
        public string Generate(IWin32Window owner, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd,
            string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            var ret = new Document2TableReport();
            var prnDoc = new DefaultPrintDocument2().Document;

            // Parameters
            m_communityReportDataSet = communityReportDataSet;
            m_countyCd = countyCd;
            m_districtCd = districtCd;
            m_municipalityCd = municipalityCd;
            m_communityCd = communityCd;
            m_communityName = communityName;
            m_forestArea = forestArea;
            m_otherArea = otherArea;
            m_forAfforestation = forAfforestation;

            // Millimetres are the unit for the margins and padding below.
            prnDoc.DefaultUnit = UnitTypeEnum.Mm;
            PageLayout layout = prnDoc.PageLayouts.Default;
            // Creates a default layout when the document has none, so the page settings below have
            // an object to act on.
            if (layout == null)
            {
                layout = new PageLayout();
                prnDoc.PageLayouts.Default = layout;
            }

            layout.PageSettings.Landscape = false;
            layout.PageSettings.TopMargin = new Unit(c_bottomTopMarginUnit);
            layout.PageSettings.BottomMargin = new Unit(c_bottomTopMarginUnit);
            prnDoc.Style.Padding.All = new Unit(c_defaultDocumentPadding);

            ret.Document = prnDoc;
            try
            {
                // Must run after the fields are set, since the body callback queries with them.
                Generate(ret);

                if (m_printPreviewDialog == null)
                {
                    m_printPreviewDialog = new PrintDocument2PreviewDialog();
                }

                m_printPreviewDialog.Document = prnDoc;
                // Modal, so the document is disposed only after the user closes the preview.
                m_printPreviewDialog.ShowDialog(owner);
            }
            finally
            {
                prnDoc.Dispose();
            }

            return string.Empty;
        }

        /// <summary>
        /// Generuje dane do XLSheet
        /// </summary>
        /// <param name="xSheet"></param>
        /// <param name="countyCd"></param>
        /// <param name="districtCd"></param>
        /// <param name="municipalityCd"></param>
        /// <param name="communityCd"></param>
        /// <param name="communityName"></param>
        /// <param name="forestArea"></param>
        /// <param name="otherArea"></param>
        /// <returns></returns>
        public string GenerateExcel(XLSheet xSheet, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd,
            string communityName, bool forestArea, bool otherArea, bool forAfforestation, bool doubleSidedMode)
        {
            // Returns an empty string on success or a Polish error message when generation fails.
            var styleEngine = new StyleEngine(xSheet.Book);

            xSheet.DefaultRowHeight = c_excelRowHeight;
            xSheet.Name = "WykazWlasc";
            xSheet.PrintSettings.Landscape = false;
            xSheet.PrintSettings.FitPagesAcross = 1;
            xSheet.PrintSettings.PaperKind = PaperKind.A4;
            xSheet.PrintSettings.MarginTop = 0.6;
            xSheet.PrintSettings.MarginBottom = 0.4;
            xSheet.PrintSettings.MarginRight = 0.6;

            // The private GenerateExcel takes Columns.Count as the span for merges and column
            // widths.
            var cntCol = 3;
            for (var i = cntCol; i > 0; i--)
            {
                xSheet.Columns.Add();
            }

            try
            {
                var rowIndex = 0;
                // Starts at row 0, so column widths are set, and double-sided padding is not
                // applied.
                GenerateExcel(xSheet, styleEngine, communityReportDataSet, countyCd, districtCd, municipalityCd, communityCd,
                communityName, forestArea, otherArea, forAfforestation, ref rowIndex, false);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception x)
            {
                Logger.Error("GenerateExcel(1)", x);
                return "Błąd podczas generowania raportu!";
            }

            return string.Empty;
        }

        /// <summary>
        /// Generuje nagłówek tablicy danych
        /// </summary>
        /// <param name="xSheet"></param>
        /// <param name="styleEngine"></param>
        /// <param name="startRowIndex"></param>
        private void GenerateExcelTableHeader(XLSheet xSheet, StyleEngine styleEngine, int startRowIndex)
        {
            // Builds a two-row header in which each of the three columns is one cell merged over
            // two rows.
            int nRowIndex = startRowIndex;
            XLStyle tableHeaderStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);

            styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7.2f, true, false, XLAlignHorzEnum.Center,
                XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);

            xSheet.Rows.Add();

            // Only the first header row gets height 500; the second keeps the sheet default.
            xSheet.Rows[nRowIndex].Height = 500;

            xSheet.MergedCells.Add(nRowIndex, 0, 2, 1);
            xSheet[nRowIndex, 0].Value = "Lp";
            // 1
            xSheet.MergedCells.Add(nRowIndex, 1, 2, 1);
            xSheet[nRowIndex, 1].Value = "Nazwisko, Imię";
            // 2
            xSheet.MergedCells.Add(nRowIndex, 2, 2, 1);
            xSheet[nRowIndex, 2].Value = "Numer jednostki rejestrowej";

            for (int rIdx = nRowIndex; rIdx <= (nRowIndex + 1); rIdx++)
            {
                for (int cIdx = 0; cIdx < 3; cIdx++)
                {
                    // Both rows of each merged cell get the bordered style so the merged area
                    // shows full borders.
                    xSheet[rIdx, cIdx].Style = tableHeaderStyle;
                }
            }
        }

        /// <summary>
        /// Zwraca tekst podtytułu
        /// </summary>
        /// <param name="countyCd"></param>
        /// <param name="districtCd"></param>
        /// <param name="municipalityCd"></param>
        /// <param name="communityCd"></param>
        /// <param name="communityName"></param>
        /// <returns></returns>
        private string getSubTitleText(string countyCd, string districtCd,
                                       string municipalityCd, string communityCd,
                                       string communityName)
        {
            // Reads only the first F_PARAMETER row and only its third column, ObjectFullName; a
            // null gives an empty name.
            string objectFullName = string.Empty;

            string strSql = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";

            var dataTable = new DataTable();
            m_baseManager.Connection.Fill(strSql, dataTable);

            using (IDataReader dr = new DataTableReader(dataTable))
            {
                if (dr.Read())
                {
                    objectFullName = dr.IsDBNull(2) ? string.Empty : dr.GetString(2);
                }
            }

            string ret;

            switch (communityCd)
            {
                // The query above still runs here even though its result is not used.
                case "9999":
                    ret = string.Empty;
                    break;

                case "0000":
                    ret = string.Format("dla obiektu {0}.", objectFullName);
                    break;

                default:
                    // For example, codes 02, 05, 01, 0003 and name "X" give "dla obiektu
                    // 02/05/01/0003 - X".
                    ret = string.Format("dla obiektu {0}/{1}/{2}/{3} - {4}", countyCd, districtCd, municipalityCd, communityCd, communityName);
                    break;
            }

            return ret;
        }

        private void GenerateExcel(XLSheet xSheet, StyleEngine styleEngine, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd,
                 string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, ref int rowIndex, bool doubleSidedMode)
        {
            // A non-zero start means the report is appended below earlier content; this skips
            // column widths and seeds the page-height total.
            int startRowIndex = rowIndex;
            int endColIndex = xSheet.Columns.Count;
            int cid = int.Parse(communityCd);

            string title = REPORT_NAME;

            int nDocumentCount = 1;
            SortedList<string, OwnersListReportItem> reportData;
            reportData = getReportData(countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);

            // Styles
            XLStyle styleTitle;
            XLStyle styleSubTitle;
            styleTitle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                XLLineStyleEnum.None, 13, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
                Color.White, Color.Black, "@", false);
            styleSubTitle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                XLLineStyleEnum.None, 10, true, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center,
                Color.White, Color.Black, "@", true);
            // Column widths are set only for a report that starts at the top of the sheet.
            if (rowIndex == 0)
            {
                // Define Column Width
                for (int nColIndex = 0; nColIndex < endColIndex; nColIndex++)
                {
                    int width = 800;
                    switch (nColIndex)
                    {
                        case 0:
                            width = 800;
                            break;

                        case 1:
                            width = 3700;
                            break;

                        case 2:
                            width = c_excelTableHeaderHeight;
                            break;
                    }

                    xSheet.Columns[nColIndex].Width = width;
                }
            }

            xSheet.Rows.Add();
            xSheet.Rows.Add();

            // The title is merged over two rows and across every column.
            xSheet.MergedCells.Add(rowIndex, 0, 2, endColIndex);
            xSheet[rowIndex, 0].Value = title;
            for (int colIndex = 0; colIndex < endColIndex; colIndex++)
            {
                xSheet[rowIndex, colIndex].Style = styleTitle;
            }

            // From row 0, the title uses rows 0-1, the subtitle rows 2-3, the header rows 4-5, and
            // data starts at row 6.
            rowIndex = rowIndex + 2;
            xSheet.Rows.Add();
            xSheet.Rows.Add();

            xSheet.MergedCells.Add(rowIndex, 0, 2, endColIndex);
            xSheet[rowIndex, 0].Style = styleSubTitle;
            xSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
            for (int colIndex = 0; colIndex < endColIndex; colIndex++)
            {
                xSheet[rowIndex, colIndex].Style = styleSubTitle;
            }

            rowIndex = rowIndex + 1;

            // Styles the second row of the merged subtitle block so the whole block has one
            // format.
            for (int colIndex = 0; colIndex < endColIndex; colIndex++)
            {
                xSheet[rowIndex, colIndex].Style = styleSubTitle;
            }

            rowIndex = rowIndex + 1;

            // Just finish the cell with headers
            xSheet.Rows.Add();
            xSheet.Rows.Add();

            // Header
            GenerateExcelTableHeader(xSheet, styleEngine, rowIndex);
            rowIndex = rowIndex + 2;

            // Body
            int recordCount = reportData.Count;

            // data
            if (recordCount > 0)
            {
                XLStyle styleDataRowLeft = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                        XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Top,
                        Color.White, Color.Black, "0.0000", false);

                XLStyle styleDataRowLeftInt = styleDataRowLeft.Clone() as XLStyle;
                styleDataRowLeftInt.Format = "0";

                XLStyle styleDataRowText = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                        XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Top, Color.White,
                        Color.Black, "@", true);

                // Starts at zero on a fresh sheet; otherwise it starts at the header height so the
                // first page of the appended report breaks earlier.
                int rowsHeight = startRowIndex;
                int rowsHeightTotal = 0;
                if (rowsHeight > 0)
                    rowsHeightTotal += c_excelTableHeaderHeight;

                int elemCnt = 1;
                foreach (KeyValuePair<string, OwnersListReportItem> x in reportData)
                {
                    xSheet[rowIndex, 0].Style = styleDataRowText;
                    // The ordinal is written as text, matching the "@" format of the text style.
                    xSheet[rowIndex, 0].Value = elemCnt.ToString();
                    elemCnt++;

                    xSheet[rowIndex, 1].Style = styleDataRowText;
                    xSheet[rowIndex, 1].Value = x.Value.Full_Name.Trim();

                    xSheet[rowIndex, 2].Style = styleDataRowText;
                    xSheet[rowIndex, 2].Value = x.Value.LAND_REGISTER_NR;

                    // A row whose height was never set reports zero or less and is counted at the
                    // default 300.
                    int rowHeight = xSheet.Rows[rowIndex].Height;
                    if (rowHeight <= 0)
                        rowHeight = c_excelRowHeight;

                    rowsHeightTotal += rowHeight;
                    // The break goes on the row that reaches the limit, and the counter restarts
                    // at zero, so each page is measured again.
                    if (rowsHeightTotal >= c_excelPageHeight)
                    {
                        xSheet.Rows[rowIndex].PageBreak = true;
                        nDocumentCount = nDocumentCount + 1;
                        rowsHeightTotal = 0;
                    }

                    rowIndex = rowIndex + 1;
                }
            }

            // In double-sided mode with an odd page count, a break after the last written row and
            // a one-row skip move the next appended content onto a new page. rowIndex is by ref so
            // the caller sees the new position.
            if (doubleSidedMode && ((nDocumentCount % 2) == 1))
            {
                xSheet.Rows[rowIndex - 1].PageBreak = true;
                rowIndex = rowIndex + 1;
            }
        }

        /// <summary>
        /// The callbacks are attached only for the duration of GenerateReport and are detached in
        /// finally even when it throws.
        /// </summary>
        private void Generate(Document2TableReport tableReport)
        {
            tableReport.SetColumnWidths(COLUMN_WIDTHS);
            tableReport.ReportTitleText = REPORT_NAME;
            // Keeps the font family already set on the report and only changes size to 14 and
            // style to bold.
            tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14.0f, FontStyle.Bold);
            tableReport.HeaderTextAlignment = ContentAlignment.MiddleCenter;
            tableReport.TableHeaderRendering = tableReport_TableHeader;
            tableReport.TableBodyRendering = tableReport_TableBody;
            try
            {
                tableReport.GenerateReport();
            }
            finally
            {
                tableReport.TableHeaderRendering = null;
                tableReport.TableBodyRendering = null;
            }
        }

        /// <summary>
        /// Inserts two rows at the top and merges each of the three columns across them, so the
        /// labels sit vertically centred in a double-height header.
        /// </summary>
        private void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
        {
            ITableRenderer tableRenderer = args.TableRenderer;
            ICellStyle tableHeaderStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 8, FontStyle.Bold), ContentAlignment.MiddleCenter, true);
            ICellStyle tableHeaderStyle2 = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 7, FontStyle.Bold), ContentAlignment.MiddleCenter, true);

            const int nRow = 0;
            // Header rows are 7.0 high in the document unit set in Generate (millimetres).
            tableRenderer.SetDefaultRowHeight(7.0f);
            tableRenderer.InsertRows(0, 2);
            tableRenderer.MergeRows(nRow, 0, 2);
            tableRenderer.SetCellText(nRow, 0, "Lp");
            tableRenderer.SetCellStyle(nRow, 0, tableHeaderStyle);

            // 1
            tableRenderer.MergeRows(nRow, 1, 2);
            tableRenderer.SetCellText(nRow, 1, "Nazwisko, Imię");
            tableRenderer.SetCellStyle(nRow, 1, tableHeaderStyle);

            // 2
            tableRenderer.MergeRows(nRow, 2, 2);
            tableRenderer.SetCellText(nRow, 2, "Numer jednostki rejestrowej");
            tableRenderer.SetCellStyle(nRow, 2, tableHeaderStyle);
        }

        /// <summary>
        /// Fills one row per owner, numbered from 1. AutoAddRows is enabled when the renderer is a
        /// Document2TableRenderer, because the loop writes rows by increasing index without
        /// inserting them.
        /// </summary>
        private void tableReport_TableBody(object sender, TableRenderingEventArgs args)
        {
            ITableRenderer tableRenderer = args.TableRenderer;
            var ownerListReport = tableRenderer as Document2TableRenderer;
            if (ownerListReport != null)
            {
                ownerListReport.AutoAddRows = true;
            }

            tableRenderer.SetDefaultRowHeight(5.2);
            ICellStyle tableDataRowDoubleStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6, FontStyle.Regular), ContentAlignment.TopRight, true);
            ICellStyle tableDataRowTextStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6, FontStyle.Regular), ContentAlignment.TopLeft, true);

            // Queries again with the fields stored by public Generate, so the preview always
            // reflects the current database state.
            var data = getReportData(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_communityName, m_forestArea, m_otherArea, m_forAfforestation);

            int nRowIndex = 0;
            foreach (KeyValuePair<string, OwnersListReportItem> kvp in data)
            {
                tableRenderer.SetCellStyle(nRowIndex, 0, tableDataRowTextStyle);
                // The ordinal is derived from the zero-based row index, so the first row shows
                // "1".
                tableRenderer.SetCellText(nRowIndex, 0, (nRowIndex + 1).ToString());

                tableRenderer.SetCellStyle(nRowIndex, 1, tableDataRowTextStyle);
                tableRenderer.SetCellText(nRowIndex, 1, kvp.Value.Full_Name);

                tableRenderer.SetCellStyle(nRowIndex, 2, tableDataRowTextStyle);
                tableRenderer.SetCellText(nRowIndex, 2, kvp.Value.LAND_REGISTER_NR);

                nRowIndex++;
            }
        }
    }
}
