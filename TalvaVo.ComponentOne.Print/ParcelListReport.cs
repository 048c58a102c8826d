/*
 * Builds the parcel list report in two forms: a C1PrintDocument table shown in a preview dialog,
 * and rows written into a C1Excel sheet. Both paths get their rows from getReportData, which runs
 * one SQL query and merges rows into a SortedList of ParcelListReportItem keyed by UniqueKey. The
 * preview path must store the filter arguments in the m_ fields before the table body handler
 * runs, because that handler reads them to query the data. The Excel path passes its filters as
 * arguments and tracks row positions and page breaks itself. ParcelListReportItem holds one parcel
 * and turns its collected forest addresses into the display text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using C1.C1Excel;
using C1.C1Preview;
using C1.Win.C1TrueDBGrid;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.DBManager;
using TalvaVo.Logging;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Holds the report state for one call at a time; the filter fields are overwritten on each
    /// public Generate call.
    /// </summary>
    class ParcelListReport
    {
        public const string REPORT_NAME = "Wykaz działek";
        public const string FILENAMEPATTERN = "WykazDzialek";

        #region Constants

        /// <summary>
        /// Five widths, one for each table column (Lp, parcel number, register number, forest
        /// address, area), passed to Document2TableReport.SetColumnWidths.
        /// </summary>
        private static readonly double[] COLUMN_WIDTHS =
            new double[]
                {
                    8, 22, 18, 18, 18
                };

        private const int c_addressLineLengthMax = 27;
        private const string c_addressWhitespaceChars = " ;,";

        private const string c_defaultDocumentPadding = "0.5mm"; // default = 0.1in
        private const string c_defaultFontName = "Arial Narrow"; // default = Tahoma
        private const string c_bottomTopMarginUnit = "20mm";
        /// <summary>
        /// Sheet row height total, in the same units as XLRow.Height, after which a page break is
        /// forced; at the default row height of 300 this is 50 rows.
        /// </summary>
        private const int c_excelPageHeight = 15000;
        private const int c_excelRowHeight = 300;

        /// <summary>
        /// Used both as the width of Excel columns 2–4 and as the starting height offset for page
        /// counting when the table does not begin at row 0.
        /// </summary>
        private const int c_excelTableHeaderHeight = 1800;

        #endregion

        /// <summary>
        /// Fill colour for Excel table header cells; the constructor sets it to white.
        /// </summary>
        private Color m_headerBackColor;

        private CommunityReportDataSet m_communityReportDataSet;

        private IDBMBaseManager m_baseManager;
        /// <summary>
        /// Created on first preview and reused by later Generate calls on the same instance.
        /// </summary>
        private PrintDocument2PreviewDialog m_printPreviewDialog;

        /// <summary>
        /// Filter values copied in by the public Generate so that tableReport_TableBody, which only
        /// gets event arguments, can rebuild the query.
        /// </summary>
        string m_countyCd;
        string m_districtCd;
        string m_municipalityCd;
        string m_communityCd;
        string m_communityName;
        bool m_forestArea;
        bool m_otherArea;
        bool m_forAfforestation;

        /// <summary>
        /// Only stores the database manager; no query runs until a Generate method is called.
        /// </summary>
        public ParcelListReport(IDBMBaseManager baseManager)
        {
            m_baseManager = baseManager;
            m_headerBackColor = Color.White;
            m_printPreviewDialog = null;
        }

        /// <summary>
        /// Returns one item per distinct parcel key, sorted by UniqueKey, with every forest address
        /// found for that parcel collected into ADRESS_FOREST. communityName is not used in the
        /// query.
        /// </summary>
        private SortedList<string, ParcelListReportItem> getReportData(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // With both flags set no area-use condition is added; otherwise forestArea picks
            // AREA_USE_CD = 'LS' and its absence picks <> 'LS', so both flags false still filters
            // to non-'LS' land.
            bool allArea = forestArea && otherArea;

            string r;
            string ro = @"
ORDER BY VAL(F_PARCEL.PARCEL_NR), F_PARCEL.PARCEL_NR, F_PARCEL.LAND_REGISTER_NR";
            // WHERE 1=1 lets every later condition be appended uniformly with a leading AND. The
            // joins go from parcel through parcel land use and stand land use (matched on parcel
            // and shape number) to F_ARODES, so one parcel can return several rows, one per linked
            // stand address.
            string rr = "SELECT DISTINCT F_PARCEL.PARCEL_NR, F_PARCEL.LAND_REGISTER_NR, F_ARODES.ADRESS_FOREST, F_PARCEL.PARCEL_AREA, F_ARODES.ARODES_INT_NUM, VAL(F_PARCEL.PARCEL_NR)" + @"
FROM 
(((F_PARCEL  
INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)
INNER JOIN F_AROD_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)
INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)" + @"
WHERE 1=1" + (forAfforestation?" AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE  " : "");

            // UCASE makes the 'LS' comparison case-insensitive.
            if (!allArea)
            {
                rr += string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
            }

            // "0000" adds no location condition, "9999" limits rows to F_ARODES.TEMP_RAPORT = 1,
            // and any other code filters on all four administrative codes.
            switch (communityCd)
            {
                case "0000": // gospodarstwo
                    r = rr + ro;
                    break;
                case "9999": // tymczasowe
                    r = rr +  " AND F_ARODES.TEMP_RAPORT = 1" + ro;
                    break;
                default:
                    r =
                        rr + " AND F_PARCEL.county_cd={0}" + @"
    AND F_PARCEL.district_cd={1}" + @"
    AND F_PARCEL.municipality_cd={2}" + @"
    AND F_PARCEL.community_cd={3}" + ro;
                    // The format placeholders are filled with values passed through
                    // m_baseManager.StringToSql; the string is formatted only in this branch,
                    // since the other branches hold no placeholders.
                    r = string.Format(r, m_baseManager.StringToSql(countyCd), m_baseManager.StringToSql(districtCd), m_baseManager.StringToSql(municipalityCd), m_baseManager.StringToSql(communityCd));
                    break;
            }

            SortedList<string, ParcelListReportItem> parcelReportList = new SortedList<string, ParcelListReportItem>();
            var dt = new DataTable();
            // The whole result is loaded into a DataTable first and then read through a
            // DataTableReader, so the reader works on memory, not on the live connection.
            m_baseManager.Connection.Fill(r, dt);
            using (IDataReader dataReader = new DataTableReader(dt))
            {
                while (dataReader.Read())
                {
                    var item = new ParcelListReportItem(
                        ReportUtils.Null2String(dataReader, "PARCEL_NR"),
                        ReportUtils.Null2String(dataReader, "LAND_REGISTER_NR"),
                        ReportUtils.Null2Dbl(dataReader, "PARCEL_AREA")
                        );
                    // Rows sharing a key (same trimmed parcel number and register number) are
                    // merged: only the address is appended, and the area from the first such row
                    // is kept. Because SortedList orders by key, the SQL ORDER BY only affects the
                    // order in which addresses are appended.
                    if (parcelReportList.ContainsKey(item.UniqueKey))
                    {
                        parcelReportList[item.UniqueKey].ADRESS_FOREST.Add(ReportUtils.Null2String(dataReader, "ADRESS_FOREST"));
                    }
                    else
                    {
                        item.ADRESS_FOREST.Add(ReportUtils.Null2String(dataReader, "ADRESS_FOREST"));
                        parcelReportList.Add(item.UniqueKey, item);
                    }
                }
            }
            // An empty query result gives an empty list, which produces a table with headers and
            // no data rows.
            return parcelReportList;
        }

        /// <summary>
        /// Prepares a portrait document in points with 20 mm top and bottom margins, fills it
        /// through the table report handlers and shows it modally; the document is disposed after
        /// the dialog closes. Always returns an empty string, and exceptions from generation are
        /// not caught here. communityReportDataSet is only stored.
        /// </summary>
        public string Generate(IWin32Window owner, CommunityReportDataSet communityReportDataSet, 
            string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            Document2TableReport tableReport = new Document2TableReport();
            C1PrintDocument myDoc = new DefaultPrintDocument2().Document;

            m_communityReportDataSet = communityReportDataSet;

            m_countyCd = countyCd;
            m_districtCd = districtCd;
            m_municipalityCd = municipalityCd;
            m_communityCd = communityCd;
            m_communityName = communityName;
            m_forestArea = forestArea;
            m_otherArea = otherArea;
            m_forAfforestation = forAfforestation;

            myDoc.DefaultUnit = UnitTypeEnum.Point;
            // The default page layout may be null, in which case a new one is created and
            // installed so the page settings below have a target.
            PageLayout standardLayout = myDoc.PageLayouts.Default;
            if (standardLayout == null)
            {
                standardLayout = new PageLayout();
                myDoc.PageLayouts.Default = standardLayout;
            }

            standardLayout.PageSettings.Landscape = false;
            standardLayout.PageSettings.TopMargin = new Unit(c_bottomTopMarginUnit);
            standardLayout.PageSettings.BottomMargin = new Unit(c_bottomTopMarginUnit);

            myDoc.Style.Padding.All = new Unit(c_defaultDocumentPadding);
            tableReport.Document = myDoc;

            try
            {
                // Must run after the m_ fields are set, because the body handler reads them during
                // GenerateReport.
                Generate(tableReport);
                if (m_printPreviewDialog == null)
                {
                    m_printPreviewDialog = new PrintDocument2PreviewDialog();
                }

                // The cached dialog is pointed at the new document each time, since the previous
                // document was disposed.
                m_printPreviewDialog.Document = myDoc;
                m_printPreviewDialog.ShowDialog(owner);
            }
            finally
            {
                myDoc.Dispose();
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the second heading line. For "0000" it uses ObjectFullName from the first
        /// F_PARAMETER row, for "9999" it returns an empty string, and otherwise it joins the four
        /// codes with slashes and appends the community name, e.g. "dla obiektu 02/05/01/0003 -
        /// name".
        /// </summary>
        private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
        {
            string objectFullName = string.Empty;

            // Only the third selected column is read; the year columns are fetched but unused.
            string q = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
            var dt = new DataTable();
            m_baseManager.Connection.Fill(q, dt);
            using (IDataReader dataReader = new DataTableReader(dt))
            {
                // Only the first row counts; with no rows or a NULL value objectFullName stays
                // empty.
                if (dataReader.Read())
                {
                    objectFullName = dataReader.IsDBNull(2) ? string.Empty : dataReader.GetString(2);
                }
            }

            var r = string.Empty;
            switch (communityCd)
            {
                case "9999": // tymczasowe
                    break;
                case "0000": // gospodarstwo
                    r = $"dla obiektu {objectFullName}.";
                    break;
                default:
                    r = $"dla obiektu {countyCd}/{districtCd}/{municipalityCd}/{communityCd} - {communityName}";
                    break;
            }

            return r;
        }

        /// <summary>
        /// Sets up an A4 portrait sheet one page wide with five columns and fills it starting at
        /// row 0. Returns an empty string on success or an error message after logging any
        /// exception other than ThreadAbortException.
        /// </summary>
        public string GenerateExcel(XLSheet xSheet, CommunityReportDataSet communityReportDataSet,
            string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation,
            bool doubleSidedMode)
        {
            var styleEngine = new StyleEngine(xSheet.Book);

            xSheet.DefaultRowHeight = c_excelRowHeight;
            xSheet.Name = FILENAMEPATTERN;
            xSheet.PrintSettings.Landscape = false;
            xSheet.PrintSettings.FitPagesAcross = 1;
            xSheet.PrintSettings.PaperKind = PaperKind.A4;
            xSheet.PrintSettings.MarginTop = 0.6;
            xSheet.PrintSettings.MarginBottom = 0.4;
            xSheet.PrintSettings.MarginRight = 0.6;

            // Must match the five columns written by the helpers, which address columns 0–4
            // directly.
            int cCount = 5;

            for (int i = cCount; i > 0; i--)
            {
                xSheet.Columns.Add();
            }

            try
            {
                int pageBreaks = 0;

                // pageBreaks starts at 0 and is passed as the starting row index; a value of 0
                // also makes the helper set the column widths. Its final value is discarded.
                GenerateExcel(xSheet, styleEngine, communityReportDataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, ref pageBreaks, doubleSidedMode);

            }
            catch (ThreadAbortException)
            {
                // Rethrown as is, so thread aborts are never turned into the error message.
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error($"GenerateExcel(1)", ex);
                return "Błąd podczas generowania raportu!";
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes the five column captions into row startRowIndex, each merged down over two rows,
        /// then styles both rows. The caller has already added the two sheet rows used here.
        /// </summary>
        private void GenerateExcelTableHeader(XLSheet xSheet, StyleEngine styleEngine, int startRowIndex)
        {
            var headerStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);
            var headerStyleSmaller = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7.2f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);

            // TABLE TITLE ROWS
            //===============================================

            xSheet.Rows.Add();
            int rowIndex = startRowIndex;
            xSheet.Rows[rowIndex].Height = 500;
            // Arguments are first row, first column, row count, column count, so each caption cell
            // spans rows startRowIndex and startRowIndex+1 in one column.
            xSheet.MergedCells.Add(rowIndex, 0, 2, 1);
            xSheet[rowIndex, 0].Value = "Lp";
            xSheet.MergedCells.Add(rowIndex, 1, 2, 1);
            xSheet[rowIndex, 1].Value = "Nr działki";
            xSheet.MergedCells.Add(rowIndex, 2, 2, 1);
            xSheet[rowIndex, 2].Value = "Nr rejestru";
            xSheet.MergedCells.Add(rowIndex, 3, 2, 1);
            xSheet[rowIndex, 3].Value = "Oddz/poddz";
            xSheet.MergedCells.Add(rowIndex, 4, 2, 1);
            xSheet[rowIndex, 4].Value = "Pow. działki";

            // Styling both rows, not just the merged top cell, keeps the borders drawn on the
            // lower half of each merged cell.
            for (int rowI = rowIndex; rowI <= rowIndex+1; rowI++)
            {
                for (int colI = 0; colI < 5; colI++)
                    xSheet[rowI, colI].Style = headerStyle;
            }

        }

        /// <summary>
        /// Lays out, from rowIndex downwards, a two-row title, a two-row subtitle, the two-row
        /// table header and one row per parcel, and leaves rowIndex on the row after the last one
        /// written. Page breaks are inserted by adding up row heights.
        /// </summary>
        private void GenerateExcel(XLSheet xSheet, StyleEngine styleEngine,  CommunityReportDataSet communityReportDataSet, 
            string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, ref int rowIndex, bool doubleSidedMode)
        {
            int rowIndexFirstRow = rowIndex;
            int cntCount = 1;
            int cCount = xSheet.Columns.Count;

            Int32.Parse(communityCd);

            string nazwaRaportu = REPORT_NAME;

            // COLUMN WIDTHS
            // =================================
            if (rowIndex == 0)
            {
                // Widths are 800 for Lp, 2200 for the parcel number and c_excelTableHeaderHeight
                // (1800) for the other three columns; any column past index 4 would keep 800.
                int colWidth;
                for (int i = 0; i < cCount; i++)
                {
                    colWidth = 800;
                    switch (i)
                    {
                        case 0:
                            colWidth = 800;
                            break;
                        case 1:
                            colWidth = 2200;
                            break;
                        case 2:
                        case 3:
                        case 4:
                            colWidth = c_excelTableHeaderHeight;
                            break;
                        default:
                            break;
                    }
                    xSheet.Columns[i].Width = colWidth;
                }
            }

            // SHEET HEADER TEXTS
            // =================================
            xSheet.Rows.Add();
            xSheet.Rows.Add();
 
            // The report title spans two rows and all columns; the style is applied to every cell
            // of the first row so the merged area looks the same throughout.
            xSheet.MergedCells.Add(rowIndex, 0, 2, cCount);
            xSheet[rowIndex, 0].Value = nazwaRaportu;

            var XLHTextStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 13, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);

            for (int i = 0; i < cCount; i++)
            {
                xSheet[rowIndex, i].Style = XLHTextStyle; 
            }

            // Skips past both title rows.
            rowIndex += 2;

            xSheet.Rows.Add();
            xSheet.Rows.Add();

            var subTitleStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 10, true, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center, Color.White, Color.Black, "@", true);

            // The subtitle block also spans two rows; both rows get subTitleStyle in the loops
            // below.
            xSheet.MergedCells.Add(rowIndex, 0, 2, cCount);
            xSheet[rowIndex, 0].Style = subTitleStyle;
            xSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);

            for (int i = 0; i < cCount; i++)
            {
                xSheet[rowIndex, i].Style = subTitleStyle;
            }

            rowIndex++;
            for (int i = 0; i < cCount; i++)
            {
                xSheet[rowIndex, i].Style = subTitleStyle;
            }

            rowIndex++;

            // TABLE HEADER ROWS
            // ===============================
            xSheet.Rows.Add();
            xSheet.Rows.Add();

            // The header goes into the two rows just added; rowIndex is then moved past them.
            GenerateExcelTableHeader(xSheet, styleEngine, rowIndex);

            rowIndex += 2;

            // REPORT BODY 
            // ===============================

            var reportData = getReportData(countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);
            int iRows = reportData.Count;
            // With no data, the body and its styles are skipped, but the double-sided check below
            // still runs with one page.
            if (iRows > 0)
            {
                var a10FormatStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Top, Color.White, Color.Black, "0.0000", false);
                var a6FormatStyle = a10FormatStyle.Clone() as XLStyle;
                if (a6FormatStyle != null) a6FormatStyle.Format = "0";
                var a01Style = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Top, Color.White, Color.Black, "@", true);


                // Height counting starts at 0 for a sheet that begins at row 0; if the report
                // begins further down, the header offset of 1800 is counted first.
                int currentPageHeight = rowIndexFirstRow;
                int iRowHeight = 0;
                if (currentPageHeight > 0)
                {
                    iRowHeight += c_excelTableHeaderHeight;
                }
                int intCurr = 1;


                foreach (KeyValuePair<string, ParcelListReportItem> record in reportData)
                {
                    xSheet[rowIndex, 0].Style = a01Style;
                    xSheet[rowIndex, 0].Value = intCurr.ToString();
                    intCurr += 1;

                    xSheet[rowIndex, 1].Style = a01Style;
                    xSheet[rowIndex, 1].Value = record.Value.PARCEL_NR;

                    xSheet[rowIndex, 2].Style = a01Style;
                    xSheet[rowIndex, 2].Value = record.Value.LAND_REGISTER_NR;

                    xSheet[rowIndex, 3].Style = a01Style;
                    xSheet[rowIndex, 3].Value = record.Value.ADRESS_FOREST_LIST;

                    xSheet[rowIndex, 4].Style = a10FormatStyle;
                    xSheet[rowIndex, 4].Value = record.Value.PARCEL_AREA;
         
                    // Rows never given an explicit height report zero or less and are counted at
                    // the default 300. For example, from row 0 with default heights, the 50th data
                    // row brings the total to 15000 and gets the page break.
                    int rowHeight = xSheet.Rows[rowIndex].Height;
                    if (rowHeight <= 0)
                    {
                        rowHeight = c_excelRowHeight;
                    }
                    iRowHeight += rowHeight;
                    // Each break increases the page count and restarts the height total at zero
                    // for the next page.
                    if (iRowHeight >= c_excelPageHeight)
                    {
                        xSheet.Rows[rowIndex].PageBreak = true;
                        cntCount += 1;
                        iRowHeight = 0;
                    }


                    rowIndex++;
                }
            }

            // In double-sided mode an odd page count gets one more break at the last written row
            // and rowIndex moves one row further, so the total page count becomes even.
            if (doubleSidedMode && cntCount % 2 == 1)
            {
                xSheet.Rows[rowIndex - 1].PageBreak = true;
                rowIndex++;
            }


        }




        /// <summary>
        /// Sets the column widths, title and handlers and runs GenerateReport, which calls the
        /// header and body handlers. The finally block detaches the handlers even when generation
        /// throws.
        /// </summary>
        private void Generate(Document2TableReport tableReport)
        {
            tableReport.SetColumnWidths(COLUMN_WIDTHS);
            tableReport.ReportTitleText = REPORT_NAME;

            tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14, FontStyle.Bold);
            tableReport.HeaderTextAlignment = ContentAlignment.MiddleCenter;
            // событие - для обработки отображения в заголовка таблицы
            tableReport.TableHeaderRendering = tableReport_TableHeader;
            // The body handler queries the database itself using the m_ fields.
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
        /// Adds two header rows and merges each of the five caption cells over both of them,
        /// matching the Excel header layout. cellStyleActionHeader is created but not applied.
        /// </summary>
        private void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
        {
            ITableRenderer tableRenderer = args.TableRenderer;
            ICellStyle cellStyleHeader = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 8, FontStyle.Bold), ContentAlignment.MiddleCenter, true);
            ICellStyle cellStyleActionHeader = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 7, FontStyle.Bold), ContentAlignment.MiddleCenter, true);

            int rowIndex = 0;

            // The default row height is set before rows are inserted, so the two new rows take
            // height 7 in the document's point units.
            tableRenderer.SetDefaultRowHeight(7);
            // Rows are inserted at index 0, so the captions written at rowIndex 0 sit at the top
            // of the header.
            tableRenderer.InsertRows(0, 2);

            tableRenderer.MergeRows(rowIndex, 0, 2);
            tableRenderer.SetCellText(rowIndex, 0, "Lp");
            tableRenderer.SetCellStyle(rowIndex, 0, cellStyleHeader);

            tableRenderer.MergeRows(rowIndex, 1, 2);
            tableRenderer.SetCellText(rowIndex, 1, "Nr działki");
            tableRenderer.SetCellStyle(rowIndex, 1, cellStyleHeader);

            tableRenderer.MergeRows(rowIndex, 2, 2);
            tableRenderer.SetCellText(rowIndex, 2, "Nr rejestru");
            tableRenderer.SetCellStyle(rowIndex, 2, cellStyleHeader);

            tableRenderer.MergeRows(rowIndex, 3, 2);
            tableRenderer.SetCellText(rowIndex, 3, "Oddz/poddz");
            tableRenderer.SetCellStyle(rowIndex, 3, cellStyleHeader);

            tableRenderer.MergeRows(rowIndex, 4, 2);
            tableRenderer.SetCellText(rowIndex, 4, "Pow. działki");
            tableRenderer.SetCellStyle(rowIndex, 4, cellStyleHeader);
        }

        /// <summary>
        /// Fills one table row per parcel in key order: running number, parcel number, register
        /// number, address text and area.
        /// </summary>
        private void tableReport_TableBody(object sender, TableRenderingEventArgs args)
        {
            ITableRenderer tableRenderer = args.TableRenderer;

            // AutoAddRows is only set when the renderer is the concrete Document2TableRenderer
            // type; the loop below writes to row indexes that grow with each record.
            if (tableRenderer is Document2TableRenderer)
                ((Document2TableRenderer)tableRenderer).AutoAddRows = true;

            tableRenderer.SetDefaultRowHeight(5.2);

            ICellStyle cellStyleB = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6, FontStyle.Regular), ContentAlignment.TopRight, true);
            ICellStyle cellStyleC = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6, FontStyle.Regular), ContentAlignment.TopLeft, true);

            // Runs the same query as the Excel path, using the filter values stored by the public
            // Generate.
            var parcelReportList = getReportData(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_communityName, m_forestArea, m_otherArea, m_forAfforestation);
            int rowIndex = 0;
            // TABLE ROWS
            // =======================================
            foreach (KeyValuePair<string, ParcelListReportItem> record in parcelReportList)
            {
                int col = 0;
                tableRenderer.SetCellStyle(rowIndex, col, cellStyleC);
                // The Lp column is the one-based position in key order, not a database value.
                tableRenderer.SetCellText(rowIndex, col, (rowIndex + 1).ToString());

                tableRenderer.SetCellStyle(rowIndex, ++col, cellStyleC);
                tableRenderer.SetCellText(rowIndex, col, record.Value.PARCEL_NR);

                tableRenderer.SetCellStyle(rowIndex, ++col, cellStyleC);
                tableRenderer.SetCellText(rowIndex, col, record.Value.LAND_REGISTER_NR);

                tableRenderer.SetCellStyle(rowIndex, ++col, cellStyleC);
                tableRenderer.SetCellText(rowIndex, col, record.Value.ADRESS_FOREST_LIST);

                tableRenderer.SetCellStyle(rowIndex, ++col, cellStyleB);
                // Four decimal places, the same precision as the Excel "0.0000" area format.
                tableRenderer.SetCellText(rowIndex, col, ReportUtils.FormatNumber(record.Value.PARCEL_AREA, 4));

                rowIndex++;
            }
        }
					
	}

    /// <summary>
    /// One parcel row of the report: parcel number, register number and area, plus every forest
    /// address string collected from the joined rows.
    /// </summary>
    internal class ParcelListReportItem
    {
        public string PARCEL_NR { get; private set; }
        public string LAND_REGISTER_NR { get; private set; }
        public double PARCEL_AREA { get; private set; }

        /// <summary>
        /// Sort key that orders parcels by the number before the first slash, zero-padded to 10
        /// characters, then by the full number and register number. Example: PARCEL_NR " 123/4 "
        /// and LAND_REGISTER_NR "55" give "0000000123 123/4/55", so 123 sorts after 45 ("0000000045
        /// ..."). Numbers longer than 10 characters are not padded or cut.
        /// </summary>
        public string UniqueKey
        {
            get
            {
                // Only the part before the first "/" is padded; a number without a slash is padded
                // whole.
                string pn = PARCEL_NR.Trim();
                int i = pn.IndexOf("/");
                if (i >= 0)
                {
                    pn = pn.Substring(0, i);
                }

                pn = pn.PadLeft(10, '0');

                // The register number is not trimmed, so values differing only in surrounding
                // spaces give different keys.
                return $"{pn} {PARCEL_NR.Trim()}/{LAND_REGISTER_NR}";
            }
        }

        /// <summary>
        /// Filled by getReportData with one entry per joined row, duplicates included;
        /// ADRESS_FOREST_LIST removes repeated parts.
        /// </summary>
        private readonly List<string> _ADRESS_FOREST = new List<string>();
        public List<string> ADRESS_FOREST
        {
            get { return _ADRESS_FOREST; }
        }

        /// <summary>
        /// ADRESS_FOREST starts empty; the caller adds the first address after construction.
        /// </summary>
        public ParcelListReportItem(
            string parcelNr, 
            string lRegNr,
            double parcelArea
            )
        {
            PARCEL_NR = parcelNr;
            LAND_REGISTER_NR = lRegNr;
            PARCEL_AREA = parcelArea;
        }

        /// <summary>
        /// Groups the addresses by their second "-" segment and lists the distinct third segments
        /// for each group. Example: "A-0112-b-x" and "A-0112-c-x" give "12 b,c". Groups are joined
        /// with "; ", and the result is empty when no address has four segments.
        /// </summary>
        public string ADRESS_FOREST_LIST
        {
            get
            {
                string r = string.Empty;

                SortedList<string, List<string>> dict = new SortedList<string, List<string>>();
                foreach (var item in ADRESS_FOREST)
                {
                    // RemoveEmptyEntries means consecutive dashes do not create empty segments,
                    // which changes how many segments an address has.
                    var ipts = item.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    // Addresses that do not split into exactly four segments are left out of the
                    // list.
                    if (ipts.Length == 4)
                    {
                        var par1 = ipts[1].TrimEnd();
                        var par3 = ipts[2].Trim();
                        // Group keys keep their leading spaces (only TrimEnd is used), while
                        // values are fully trimmed; values are kept in first-seen order without
                        // duplicates.
                        if (dict.ContainsKey(par1))
                        {
                            if (!dict[par1].Contains(par3))
                            {
                                dict[par1].Add(par3);
                            }
                        }
                        else
                        {
                            dict.Add(par1, new List<string>());
                            dict[par1].Add(par3);
                        }
                    }

                }

                var ipts2 = new List<string>();
                foreach (var item in dict)
                {
                    var par1 = item.Key;
                    // The first two characters of the group key are dropped only when the key has
                    // at least three characters; shorter keys are shown whole.
                    if (par1.Length >= 3)
                        par1 = par1.Substring(2);
                    var l = $"{par1} {string.Join(",", item.Value.ToArray())}";
                    ipts2.Add(l);
                }

                // Groups come out in SortedList key order, so the text does not depend on the
                // order of rows from the database.
                r = string.Join("; ", ipts2.ToArray());

                return r;
            }
        }
    }
}
