/*
 * Builds a two-column summary of land area per land-use code and soil quality code, for parcel
 * land uses other than 'LS' whose subarea type has flag 'L'. The result goes either to a
 * ComponentOne print preview or into a C1Excel sheet. Both paths call getReportData, which picks
 * the SQL filter by community code, sums the area per code pair and returns the groups in a
 * SortedList. The public Generate stores its parameters in fields before it builds the table
 * report, because the body rendering callback reads them back from there when it queries the data.
 * The Excel path instead passes everything as arguments and threads the row index by reference,
 * adding page breaks from accumulated row heights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.Text;
using C1.C1Excel;
using C1.C1Preview;
using TalvaVo.DBManager;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.Logging;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Report class with two outputs; a single instance keeps the last query parameters and reuses
    /// its preview dialog between calls.
    /// </summary>
    class SummaryOfForestAreaOnNonForestLandArableReport
    {
        public const string REPORT_NAME = "Zestawienie powierzchni lasu na nieleśnych użytkach gruntowych";
        public const string FILENAMEPATTERN = "ZestLasNLas";

        /// <summary>
        /// One width per table column, given to Document2TableReport.SetColumnWidths; the count
        /// must match the two columns the header and body callbacks fill.
        /// </summary>
        static readonly double[] COLUMN_WIDTHS = new double[]
																{
																	14,					//Rodzaj_Uzytku
                                                                    14
																};

        const int c_addressLineLengthMax = 27;
        const string c_addressWhitespaceChars = " ;,";

        const string c_defaultDocumentPadding = "0.5mm";
        const string c_defaultFontName = "Arial Narrow";

        /// <summary>
        /// Used for both the top and bottom page margins of the preview document.
        /// </summary>
        private const string c_bottomTopMarginUnit = "20mm";
        /// <summary>
        /// Page budget for Excel pagination, in the same units as row heights: at the default 300
        /// per row, 12000 fits 40 rows on a page.
        /// </summary>
        const int c_excelPageHeight = 12000;
        const int c_excelRowHeight = 300;
        /// <summary>
        /// Starting height charged to a page when an Excel block does not start at row 0,
        /// accounting for the header rows printed above the data.
        /// </summary>
        const int c_excelTableHeaderHeight = 1800;

        private Color m_headerBackColor;

        private CommunityReportDataSet m_communityReportDataSet;

        private IDBMBaseManager m_baseManager;

        private PrintDocument2PreviewDialog m_printPreviewDialog;

        private string m_countyCd;
        private string m_districtCd;
        private string m_municipalityCd;
        private string m_communityCd;
        private string m_communityName;
        private bool m_forestArea;
        private bool m_otherArea;
        private bool m_forAfforestation;

        public SummaryOfForestAreaOnNonForestLandArableReport(IDBMBaseManager baseManager)
        {
            m_baseManager = baseManager;
            m_headerBackColor = Color.White;
            m_printPreviewDialog = null;
        }

        /// <summary>
        /// Builds the SQL for the selected scope, loads it into a DataTable and turns each row into
        /// an item keyed by its trimmed codes. Rows that produce an existing key add their area to
        /// that item's list instead of creating a new item, so the item's SUM_Powierzchnia is the
        /// total for the key. forAfforestation adds a condition that keeps only land uses marked
        /// for afforestation.
        /// </summary>
        private SortedList<string, SummaryOfForestAreaOnNonForestLandArableReportItem> getReportData(string countyCd, string districtCd, string municipalityCd,
                                    string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            // GROUP BY is appended last in every branch, because the scope conditions must come
            // after the WHERE clause and before the grouping.
            string COMMON_SQL_COM = "GROUP BY F_PARCEL_LAND_USE.AREA_USE_CD, F_PARCEL_LAND_USE.SOIL_QUALITY_CD";
            string COMMON_SQL = @"SELECT F_PARCEL_LAND_USE.AREA_USE_CD, F_PARCEL_LAND_USE.SOIL_QUALITY_CD , SUM(F_AROD_LAND_USE.AROD_LAND_USE_AREA) AS SUM_SUB_AREA
                FROM (((((F_PARCEL 
                INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.PARCEL_INT_NUM = F_PARCEL_LAND_USE.PARCEL_INT_NUM)
                INNER JOIN F_AROD_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM =  F_AROD_LAND_USE.PARCEL_INT_NUM AND F_PARCEL_LAND_USE.SHAPE_NR =  F_AROD_LAND_USE.SHAPE_NR)
                INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM =  F_AROD_LAND_USE.ARODES_INT_NUM)
                INNER JOIN F_SUBAREA ON F_ARODES.ARODES_INT_NUM =  F_SUBAREA.ARODES_INT_NUM)
                INNER JOIN F_AREA_TYPE_DIC ON F_AREA_TYPE_DIC.AREA_TYPE_CD = F_SUBAREA.AREA_TYPE_CD)
                WHERE UCASE(F_PARCEL_LAND_USE.AREA_USE_CD) <> 'LS'
                AND F_AREA_TYPE_DIC.TYPE_FL = 'L'" + (forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE  " : "");
            string sql;
            switch (communityCd)
            {
                // "0000" means the whole object: no address condition is added.
                case "0000":
                    sql = COMMON_SQL + " " + COMMON_SQL_COM;
                    break;
                // "9999" limits the report to arodes flagged with TEMP_RAPORT = 1 instead of to an
                // address.
                case "9999":
                    sql = COMMON_SQL + " AND F_ARODES.TEMP_RAPORT = 1 " + COMMON_SQL_COM;
                    break;
                default:
                    // Any other code limits parcels to one full address; each of the four codes is
                    // passed through m_baseManager.StringToSql before it is placed in the query.
                    sql = String.Format(COMMON_SQL + @"AND F_PARCEL.county_cd={0}
                                AND F_PARCEL.district_cd={1}
                                AND F_PARCEL.municipality_cd={2}
                                AND F_PARCEL.community_cd={3} " + COMMON_SQL_COM,
                        m_baseManager.StringToSql(countyCd),
                        m_baseManager.StringToSql(districtCd),
                        m_baseManager.StringToSql(municipalityCd),
                        m_baseManager.StringToSql(communityCd)
                        );
                    break;
            }

            // SortedList keeps the items ordered by UniqueKey using the default string comparer,
            // and this order is the row order in both the preview and Excel outputs.
            SortedList<string, SummaryOfForestAreaOnNonForestLandArableReportItem> result = new SortedList<string, SummaryOfForestAreaOnNonForestLandArableReportItem>();
            DataTable dt = new DataTable();
            m_baseManager.Connection.Fill(sql, dt);

            using (IDataReader reader = new DataTableReader(dt))
            {
                while (reader.Read())
                {
                    SummaryOfForestAreaOnNonForestLandArableReportItem plui = new SummaryOfForestAreaOnNonForestLandArableReportItem(
                        ReportUtils.Null2String(reader, "AREA_USE_CD"),
                        ReportUtils.Null2String(reader, "SOIL_QUALITY_CD")
                    );
                    if (result.ContainsKey(plui.UniqueKey))
                    {
                        result[plui.UniqueKey].Powierzchnia.Add(ReportUtils.Null2Dbl(reader, "SUM_SUB_AREA"));
                    }
                    else
                    {
                        plui.Powierzchnia.Add(ReportUtils.Null2Dbl(reader, "SUM_SUB_AREA"));
                        result.Add(plui.UniqueKey, plui);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Preview entry point: stores the parameters for the body callback, sets up a landscape
        /// page in millimetres with 20 mm top and bottom margins, renders the report and shows it
        /// modally. Always returns an empty string; exceptions from rendering or the dialog are not
        /// caught here.
        /// </summary>
        public string Generate(System.Windows.Forms.IWin32Window owner, CommunityReportDataSet communityReportDataSet, string countyCd,
            string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            Document2TableReport tableReport = new Document2TableReport();
            C1PrintDocument document = new DefaultPrintDocument2().Document;
            
            m_communityReportDataSet = communityReportDataSet;

            m_countyCd = countyCd;
            m_districtCd = districtCd;
            m_municipalityCd = municipalityCd;
            m_communityCd = communityCd;
            m_communityName = communityName;
            m_forestArea = forestArea;
            m_otherArea = otherArea;
            m_forAfforestation = forAfforestation;

            document.DefaultUnit = UnitTypeEnum.Mm;

            PageLayout pageLayout = document.PageLayouts.Default;
            // Falls back to a new default layout when the document has none, so the page settings
            // below have a target.
            if (pageLayout == null)
            {
                pageLayout = new PageLayout();
                document.PageLayouts.Default = pageLayout;
            }
            pageLayout.PageSettings.Landscape = true;
            pageLayout.PageSettings.TopMargin = new Unit(c_bottomTopMarginUnit);
            pageLayout.PageSettings.BottomMargin = new Unit(c_bottomTopMarginUnit);

            document.Style.Padding.All = new Unit(c_defaultDocumentPadding);
            tableReport.Document = document;

            try
            {
                // Must run after the fields above are set, since tableReport_TableBody queries
                // with them during rendering.
                Generate(tableReport);

                // The dialog is created once and reused; each call only swaps in the new document.
                if (m_printPreviewDialog == null)
                {
                    m_printPreviewDialog = new PrintDocument2PreviewDialog();
                }
                m_printPreviewDialog.Document = document;
                m_printPreviewDialog.ShowDialog(owner);
            }
            finally
            {
                // The document is disposed once the modal dialog returns or an exception is
                // thrown, so it must not be used after this method ends.
                document.Dispose();
            }

            return string.Empty;
        }


        /// <summary>
        /// Excel entry point: prepares the sheet's print settings and four columns, then writes one
        /// report block starting at row 0. A ThreadAbortException is rethrown unchanged; any other
        /// exception is logged and reported through the returned Polish error text, while success
        /// returns an empty string.
        /// </summary>
        public string GenerateExcel(XLSheet xSheet, CommunityReportDataSet communityReportDataSet, string countyCd,
            string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, bool doubleSidedMode)
        {
            StyleEngine styleEngine = new StyleEngine(xSheet.Book);

            xSheet.DefaultRowHeight = c_excelRowHeight;
            xSheet.Name = FILENAMEPATTERN;

            //	ustawienia globalne
            xSheet.PrintSettings.Landscape = true;
            xSheet.PrintSettings.FitPagesAcross = 1;
            xSheet.PrintSettings.PaperKind = PaperKind.A4;
            xSheet.PrintSettings.MarginTop = 0.6;
            xSheet.PrintSettings.MarginBottom = 0.4;
            xSheet.PrintSettings.MarginRight = 0.6;

            int maxColumnCount = 4;
            // Adds maxColumnCount columns; the private GenerateExcel reads xSheet.Columns.Count to
            // size its merged title rows and set column widths.
            for (int i = maxColumnCount; i > 0; i--)
            {
                xSheet.Columns.Add();
            }

            try
            {
                int rowIndex = 0;
                // Starting at row 0 makes the block set the column widths and start its page
                // height count at zero.
                GenerateExcel(xSheet, styleEngine, communityReportDataSet, 
                    countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation,
                    ref rowIndex, false);
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error("GenerateExcel(1)", ex);
                return "Błąd podczas generowania raportu!";
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes the two table header labels at startRowIndex, each merged over two rows and one
        /// column. The style is also set on the second row of each merge so the borders cover the
        /// whole merged area.
        /// </summary>
        private void GenerateExcelTableHeader(XLSheet xSheet, StyleEngine styleEngine, int startRowIndex)
        {
            XLStyle headerStyle1a = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);
            XLStyle headerStyle1b = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                7.2F, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);

            xSheet.Rows.Add();

            int r = startRowIndex;
            xSheet.Rows[r].Height = 500;

            xSheet.MergedCells.Add(r, 0, 2, 1);
            xSheet[r, 0].Value = "Rodzaj użytku";
            xSheet[r, 0].Style = headerStyle1a;
            xSheet[r+1, 0].Style = headerStyle1a;

            xSheet.MergedCells.Add(r, 1, 2, 1);
            xSheet[r, 1].Value = "Powierzchnia (ha)";
            xSheet[r, 1].Style = headerStyle1a;
            xSheet[r+1, 1].Style = headerStyle1a;
        }

        /// <summary>
        /// Reads ObjectFullName, the third column of the first F_PARAMETER row, and builds the
        /// subtitle by scope: "0000" gives the object name, "9999" gives an empty subtitle, and any
        /// other code lists the address. For example, codes 02, 03, 4, 0001 with name X give "dla
        /// obiektu 02/03/4/0001 - X".
        /// </summary>
        private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
        {
            string objectFullName = string.Empty;
            string sqlStr = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
            DataTable params_dt = new DataTable();
            m_baseManager.Connection.Fill(sqlStr, params_dt);
            using (IDataReader reader = new DataTableReader(params_dt))
            {
                if (reader.Read())
                {
                    objectFullName = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                }
            }
            switch (communityCd)
            {
                case "0000":
                    return String.Format("dla obiektu {0}.", objectFullName);
                case "9999":
                    return string.Empty;
                default:
                    return String.Format("dla obiektu {0}/{1}/{2}/{3} - {4}", countyCd, districtCd, municipalityCd, communityCd, communityName);
            }
        }

        /// <summary>
        /// Writes one report block from rowIndex on and leaves rowIndex just past the block.
        /// Starting at row 0, the title fills rows 0–1, the subtitle rows 2–3, the table header
        /// rows 4–5, and data begins at row 6, one row per group.
        /// </summary>
        private void GenerateExcel(XLSheet xSheet, StyleEngine styleEngine, CommunityReportDataSet communityReportDataSet,
            string countyCd, string districtCd, string municipalityCd,
            string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, ref int rowIndex, bool doubleSidedMode)
        {
            int oldRowIndex = rowIndex;

            int c;
            int columnCount = xSheet.Columns.Count;

            // int.Parse throws for a community code that is not numeric; the public GenerateExcel
            // catches that as a generation error.
            int communityCdInt = int.Parse(communityCd);

            string reportHeader = REPORT_NAME;

            int pageNumber = 1;

            // Queries the data before any rows are written, so a failing query leaves the sheet
            // without this block.
            SortedList<string, SummaryOfForestAreaOnNonForestLandArableReportItem> SummaryOfForestAreaOnNonForestLandArableReport_data
                = getReportData(countyCd, districtCd, municipalityCd,
                                    communityCd, communityName, forestArea, otherArea, forAfforestation);

            XLStyle reportHeaderStyle0a = styleEngine.getStyle(
                XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                12, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", true);
            XLStyle reportSubHeaderStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                10, true, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center, Color.White, Color.Black, "@", true);

            //szerokość kolumn
            if (rowIndex == 0)
            {
                // Column widths are set only for a block at the top of the sheet, so later blocks
                // keep the widths already chosen.
                for (c = 0; c < columnCount; c++)
                {
                    int widthPix = 1400;
                    xSheet.Columns[c].Width = widthPix;
                }
            }

            //wydruk nagłówka strony
            xSheet.Rows.Add();
            xSheet.Rows.Add();
            //nagłówek pierwszy
            xSheet.MergedCells.Add(rowIndex, 0, 2, columnCount);
            xSheet.Rows[rowIndex].Height = 500;
            xSheet[rowIndex, 0].Value = reportHeader;
            for (c = 0; c < columnCount; c++)
                xSheet[rowIndex, c].Style = reportHeaderStyle0a;
            rowIndex += 2;

            xSheet.Rows.Add();
            xSheet.Rows.Add();
            //nagłówek drugi
            xSheet.MergedCells.Add(rowIndex, 0, 2, columnCount);
            xSheet[rowIndex, 0].Style = reportSubHeaderStyle;
            xSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
            for (c = 0; c < columnCount; c++)
                xSheet[rowIndex, c].Style = reportSubHeaderStyle;
            rowIndex += 1;

            for (c = 0; c < columnCount; c++)
                xSheet[rowIndex, c].Style = reportSubHeaderStyle;
            rowIndex += 1;
            
            xSheet.Rows.Add();
            xSheet.Rows.Add();
            //nagłówek wiersza tabeli
            GenerateExcelTableHeader(xSheet, styleEngine, rowIndex);
            rowIndex += 2;

            int recordCount = SummaryOfForestAreaOnNonForestLandArableReport_data.Count;

            //	przygotowanie danych, jesli byly
            if (recordCount > 0)
            {
                // Area values are shown with four decimals, the same precision the preview uses
                // through FormatNumber.
                XLStyle headerStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                    7, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Bottom, Color.White, Color.Black, "0.0000", false);
                XLStyle powStyle = headerStyle.Clone() as XLStyle;
                powStyle.Format = "0";

                XLStyle TextStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                    7, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Bottom, Color.White, Color.Black, "@", true);

                //dynamiczny wiersz tabeli
                int printedRowHeight = oldRowIndex > 0 ? c_excelTableHeaderHeight : 0;		//naglowek na poczatku strony
                int printedIntRowHeight;
                foreach (KeyValuePair<string, SummaryOfForestAreaOnNonForestLandArableReportItem> pair in SummaryOfForestAreaOnNonForestLandArableReport_data)
                {
                    //[0]
                    xSheet[rowIndex, 0].Style = TextStyle;

                    xSheet[rowIndex, 0].Value = pair.Value.Rodzaj_Uzytku;


                    xSheet[rowIndex, 1].Style = headerStyle;

                    // A group whose total is zero or negative gets an empty area cell rather than
                    // a 0.
                    if (pair.Value.SUM_Powierzchnia > 0)
                    {
                        xSheet[rowIndex, 1].Value = pair.Value.SUM_Powierzchnia;
                    }

                    //wysokość wiersza
                    printedIntRowHeight = xSheet.Rows[rowIndex].Height;
                    if (printedIntRowHeight <= 0)
                        printedIntRowHeight = c_excelRowHeight;
                    printedRowHeight += printedIntRowHeight;

                    //sprawdz czy strona pomiescila wiersz
                    if (printedRowHeight >= c_excelPageHeight)
                    {
                        xSheet.Rows[rowIndex].PageBreak = true;		//nowa strona
                        pageNumber++;
                        printedRowHeight = printedIntRowHeight;
                    }
                    rowIndex++;
                }
            }

            // In double-sided mode an odd page count gets a page break on the last written row and
            // one skipped row. For example, a block that ended on page 3 gets this break, while
            // one ending on page 2 or 4 does not.
            if (doubleSidedMode && (pageNumber % 2) == 1)
            {
                xSheet.Rows[rowIndex - 1].PageBreak = true;
                rowIndex += 1;
            }

        }


        /// <summary>
        /// Configures column widths and the bold 14 pt title, attaches the header and body
        /// callbacks for the duration of GenerateReport, and detaches them in finally so they are
        /// removed even if rendering throws.
        /// </summary>
        private void Generate(Document2TableReport tableReport)
        {
            tableReport.SetColumnWidths(COLUMN_WIDTHS);     // column widths in mm

            tableReport.ReportTitleText = REPORT_NAME;
            tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14, FontStyle.Bold);
            tableReport.HeaderTextAlignment = ContentAlignment.MiddleCenter;

            tableReport.TableHeaderRendering = new TableRenderingEventHandler(tableReport_TableHeader);

            tableReport.TableBodyRendering = new TableRenderingEventHandler(tableReport_TableBody);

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
        /// Renders the table header: inserts six rows with a default height of 7 and writes the two
        /// column labels in bold 8 pt Arial Narrow, each merged over two rows like the Excel
        /// header.
        /// </summary>
        private void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
        {
            ITableRenderer tr = args.TableRenderer;
            ICellStyle headerStyle = tr.CreateCellStyle(new Font("Arial Narrow", 8, FontStyle.Bold), ContentAlignment.MiddleCenter, true);
            ICellStyle headerStyle2 = tr.CreateCellStyle(new Font("Arial Narrow", 7, FontStyle.Bold), ContentAlignment.MiddleCenter, true);

            int firstRow = 0;
            tr.SetDefaultRowHeight(7);
            tr.InsertRows(0, 6);

            tr.MergeRows(firstRow, 0, 2);
            tr.SetCellText(firstRow, 0, "Rodzaj użytku");
            tr.SetCellStyle(firstRow, 0, headerStyle);

            tr.MergeRows(firstRow, 1, 2);
            tr.SetCellText(firstRow, 1, "Powierzchnia (ha)");
            tr.SetCellStyle(firstRow, 1, headerStyle);
        }

        /// <summary>
        /// Renders the table body by querying the data again with the parameters stored by the
        /// public Generate. It writes one row per group in key order, label left-aligned and area
        /// right-aligned in 6 pt Arial Narrow.
        /// </summary>
        private void tableReport_TableBody(object sender, TableRenderingEventArgs args)
        {
            ITableRenderer tr = args.TableRenderer;
            Document2TableRenderer renderer;
            renderer = tr as Document2TableRenderer;
            // AutoAddRows is set only when the renderer is a Document2TableRenderer; any other
            // ITableRenderer is used as it is.
            if (renderer != null)
            {
                renderer.AutoAddRows = true;
            }
            tr.SetDefaultRowHeight(5.2);

            ICellStyle powStyle = tr.CreateCellStyle(new Font("Arial Narrow", 6, FontStyle.Regular), ContentAlignment.TopRight, true);
            ICellStyle tekstStyle = tr.CreateCellStyle(new Font("Arial Narrow", 6, FontStyle.Regular), ContentAlignment.TopLeft, true);

            SortedList<string, SummaryOfForestAreaOnNonForestLandArableReportItem> SummaryOfForestAreaOnNonForestLandArableReport_data
                = getReportData(m_countyCd, m_districtCd, m_municipalityCd,
                                    m_communityCd, m_communityName, m_forestArea, m_otherArea, m_forAfforestation);

            //używane pola
            int r = 0;
            foreach (KeyValuePair<string, SummaryOfForestAreaOnNonForestLandArableReportItem> pair in SummaryOfForestAreaOnNonForestLandArableReport_data)
            {
                tr.SetCellStyle(r, 0, tekstStyle);
                tr.SetCellText(r, 0, pair.Value.Rodzaj_Uzytku);


                tr.SetCellStyle(r, 1, powStyle);
                if (pair.Value.SUM_Powierzchnia > 0)
                {
                    // Zero and negative totals leave the cell blank; other totals are formatted
                    // with four decimals.
                    tr.SetCellText(r, 1, ReportUtils.FormatNumber(pair.Value.SUM_Powierzchnia, 4));
                }
                r++;
            }
        }

    }

    /// <summary>
    /// One output row: the land-use and soil quality codes plus every area amount collected for
    /// them. Both codes must be non-null, because the label and key call Trim on each. For example,
    /// codes "R " and "IIIa" give the label "R IIIa" and the key "RIIIa".
    /// </summary>
    class SummaryOfForestAreaOnNonForestLandArableReportItem
    {
        public string AREA_USE_CD
        {
            get;
            private set;
        }
        public string SOIL_QUALITY_CD
        {
            get;
            private set;
        }

        public string Rodzaj_Uzytku
        {
            get
            {
                // Display label, with the trimmed codes separated by a space.
                return String.Format("{0} {1}", AREA_USE_CD.Trim(), SOIL_QUALITY_CD.Trim());
            }
        }
        public string UniqueKey
        {
            get
            {
                // Grouping and sort key, made of the trimmed codes joined without a separator.
                return String.Format("{0}{1}", AREA_USE_CD.Trim(), SOIL_QUALITY_CD.Trim());
            }
        }

        /// <summary>
        /// Readonly and created once, so callers append to this list through Powierzchnia rather
        /// than replacing it.
        /// </summary>
        private readonly List<Double> _Powierzchnia = new List<Double>();
        public List<Double> Powierzchnia
        {
            get
            {
                return _Powierzchnia;
            }
        }

        public SummaryOfForestAreaOnNonForestLandArableReportItem(string AREA_USE_CD, string SOIL_QUALITY_CD)
        {
            this.AREA_USE_CD = AREA_USE_CD;
            this.SOIL_QUALITY_CD = SOIL_QUALITY_CD;
        }

        /// <summary>
        /// Recomputed on every read by adding up the collected amounts; an empty list gives 0.0,
        /// which both outputs show as a blank area cell.
        /// </summary>
        public Double SUM_Powierzchnia
        {
            get
            {
                Double result = 0.0;
                foreach (Double d in Powierzchnia)
                {
                    result += d;
                }
                return result;
            }
        }
    }

}
