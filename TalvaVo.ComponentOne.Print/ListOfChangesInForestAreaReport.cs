/*
 * Produces the landscape forest-area change list in two forms: a C1 print document shown in a
 * preview dialog, and a C1Excel worksheet. The print path copies the filter arguments into fields,
 * sets the page layout, attaches the document to a Document2TableReport and lets it call back
 * tableReport_TableHeader and tableReport_TableBody. The body callback reads those fields to fetch
 * rows, so they must be set before GenerateReport runs. The Excel path sets print options and adds
 * nine columns; the private GenerateExcel then writes the title, header and rows, advancing a
 * shared row index by ref.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections.Generic;

using C1.C1Excel;
using C1.C1Preview;

using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.ComponentOne.ReportsEngine;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// An instance keeps the filter values between Generate and its rendering callbacks, and it
    /// reuses one preview dialog across calls.
    /// </summary>
    class ListOfChangesInForestAreaReport
    {
        /// <summary>
        /// Used as the title text in both outputs: ReportTitleText in the print path and the merged
        /// top cell in Excel.
        /// </summary>
        public const string REPORT_NAME = "Wykaz zmian powierzchni leśnej w stosunku do rejestru gruntów";
        public const string FILENAMEPATTERN = "WykazZmianPowLesnej";

        private const int c_addressLineLengthMax = 27; //Długość linii adresu wpisywanej na wykaz (adres posiadacza)
        private const string c_addressWhitespaceChars = " ;,"; //Znaki, po których adres może zostać podzielony
        private const string c_defaultDocumentPadding = "0.5mm";
        private const string c_defaultFontName = "Arial Narrow";
        private const string c_bottomTopMarginUnit = "20mm";
                
        //Rozmiary Excela
        private const int c_excelPageHeight = 12000;
        private const int c_excelRowHeight = 300;       
        private const int c_excelTableHeaderHeight = 1800;

        //--------------------------------------------------
        //Szerokości kolumn tabeli
        private static readonly double[] COLUMN_WIDTHS =
            {
                8, //Lp/nr z rej. gruntów
                25, //Nazwisko i imie
                8, //Nr działki
                10, //Użytek
                15, //Rodz. powierzchni
                10, //Przybyło (+)
                10, //Ubyło (-)
                15, //Przyczyna zmian
                15, //Uwagi
            };
        //--------------------------------------------------
        
        private Color m_headerBackColor;
       
        //--------------------------------------------------        
        private CommunityReportDataSet m_communityReportDataSet;

        private IDBMBaseManager m_baseManager;
        /// <summary>
        /// Stays null until the first Generate call creates it; later calls reuse the same dialog
        /// and only swap its Document.
        /// </summary>
        private PrintDocument2PreviewDialog m_printPreviewDialog;
        
        //--------------------------------------------------
        //Wartości dla definicji zestawu danych

        private string m_countyCd; 
        /// <summary>
        /// These fields exist because tableReport_TableBody receives only renderer arguments;
        /// Generate fills them so the callback can call getReportData with the same filter the
        /// caller passed.
        /// </summary>
        private string m_districtCd; 
        private string m_municipalityCd;
        private string m_communityCd; 
        private string m_communityName;
        private bool m_forestArea;
        private bool m_otherArea;
        private bool m_forAfforestation;


        //--------------------------------------------------

        public ListOfChangesInForestAreaReport(IDBMBaseManager baseManager)
        {
            m_baseManager = baseManager;
            // Used as the fill colour of both Excel header styles in GenerateExcelTableHeader.
            m_headerBackColor = Color.White;
            m_printPreviewDialog = null;
        }

        /// <summary>
        /// Returns a SortedList keyed by string, so both outputs walk the items in ascending key
        /// order rather than insertion order.
        /// </summary>
        private SortedList<string, ListOfChangesInForestAreaReportItem> getReportData(string countyCd, string districtCd,
            string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            SortedList<string, ListOfChangesInForestAreaReportItem> forestDocs = new SortedList<string, ListOfChangesInForestAreaReportItem>();

            if (communityCd == "0000" || communityCd == "9999")
            {
                return forestDocs;
            }
                    
            return forestDocs;
        }
        
        /// <summary>
        /// Builds the print document, fills it through the table report callbacks, shows it modally
        /// and returns an empty string; exceptions from generation propagate to the caller instead
        /// of being turned into a message as in GenerateExcel.
        /// </summary>
        public string Generate(IWin32Window owner, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
            Document2TableReport tableReport = new Document2TableReport();
            // Only the Document of the DefaultPrintDocument2 is kept; it is disposed in the
            // finally block below.
            C1PrintDocument document = (new DefaultPrintDocument2()).Document;

            m_communityReportDataSet = communityReportDataSet;

            // Must happen before Generate(tableReport), because the body callback reads these
            // fields while GenerateReport runs.
            m_countyCd = countyCd;
            m_districtCd = districtCd;
            m_municipalityCd = municipalityCd;
            m_communityCd = communityCd;
            m_communityName = communityName;
            m_forestArea = forestArea;
            m_otherArea = otherArea;
            m_forAfforestation = forAfforestation;

            document.DefaultUnit = UnitTypeEnum.Mm;
            PageLayout defaultPageLayout = document.PageLayouts.Default;
            // A document with no default layout gets a new one assigned, so the landscape and
            // margin settings below always have a target.
            if (defaultPageLayout == null)
            {
                defaultPageLayout = new PageLayout();
                document.PageLayouts.Default = defaultPageLayout;
            }

            // Landscape with 20mm top and bottom margins; the left and right margins keep their
            // defaults.
            defaultPageLayout.PageSettings.Landscape = true;
            defaultPageLayout.PageSettings.TopMargin = new C1.C1Preview.Unit(c_bottomTopMarginUnit);
            defaultPageLayout.PageSettings.BottomMargin = new C1.C1Preview.Unit(c_bottomTopMarginUnit);
            document.Style.Padding.All = new C1.C1Preview.Unit(c_defaultDocumentPadding);

            // The table report renders into this document, so it must be attached before
            // Generate(tableReport) triggers the callbacks.
            tableReport.Document = document;

            try
            {
                // Fills the document through the header and body callbacks; if this throws, the
                // dialog is never shown but the document is still disposed.
                Generate(tableReport);

                if (m_printPreviewDialog == null)
                {
                    m_printPreviewDialog = new PrintDocument2PreviewDialog();
                }
                m_printPreviewDialog.Document = document;
                // ShowDialog blocks until the user closes the preview, so the Dispose in finally
                // only runs after the preview is no longer using the document.
                m_printPreviewDialog.ShowDialog(owner); //Generacja widoku do preview
            }
            finally
            {
                document.Dispose();
            }
            return string.Empty;
        }

        /// <summary>
        /// Prepares sheet-wide settings and nine columns, then delegates content to the private
        /// overload; returns an empty string on success or an error message after logging.
        /// </summary>
        public string GenerateExcel(XLSheet xSheet, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, bool doubleSidedMode)
        {
            // All cell styles in both Excel helpers come from this engine, which is bound to the
            // sheet's workbook.
            StyleEngine styleEngine = new StyleEngine(xSheet.Book);

            //Ustawienia arkusza
            xSheet.DefaultRowHeight = c_excelRowHeight;
            xSheet.Name = "WykazZmian";
            xSheet.PrintSettings.Landscape = true;
            // FitPagesAcross = 1 scales the nine columns to one page width; page height is left to
            // the printer settings.
            xSheet.PrintSettings.FitPagesAcross = 1; //drukuj wszystkie kolumny na jednej stronie szerokości

            xSheet.PrintSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
            xSheet.PrintSettings.MarginTop = 0.6;
            xSheet.PrintSettings.MarginBottom = 0.4;
            xSheet.PrintSettings.MarginRight = 0.6;
          
            //liczba kolumn na zakładce Excela
            int columns = 9;

            // Adds nine columns to whatever the sheet already has; the private overload reads
            // xSheet.Columns.Count for the title merge width and the column-width loop, so extra
            // columns would widen both.
            for (int i = columns; i > 0; i--)
            {
                xSheet.Columns.Add();
            }

            try
            {
                // Starting at 0 makes the private overload set column widths (it does so only when
                // rowIndex is 0) and puts the title in the first row.
                int rowIndex = 0;
                
                //no teraz główna część
                GenerateExcel(xSheet, styleEngine, communityReportDataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, ref rowIndex, false);                

            }
            catch (System.Threading.ThreadAbortException)
            {
                // Rethrown before the general handler so a thread abort is not logged and reported
                // as an ordinary report error.
                throw;
            }
            catch (System.Exception ex)
            {
                // Any other failure, for example a FormatException from int.Parse on a non-numeric
                // community code, is logged here and reported to the caller as a message string.
                Logger.Error("GenerateExcel(1)", ex);
                return "Błąd podczas generowania raportu!";
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes a six-row header from startRowIndex: rows +0 to +4 hold the labels and row +5
        /// holds the column numbers 1 to 9. MergedCells.Add takes (row, column, rowCount,
        /// columnCount), so most labels span 5 rows by 1 column.
        /// </summary>
        private void GenerateExcelTableHeader(XLSheet xSheet, StyleEngine styleEngine, int startRowIndex)
        {
            // Thin borders on all four sides, 8pt bold, centred both ways, with text format "@";
            // the second style differs only in its 7.2pt size.
            XLStyle cellStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                    8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);

            XLStyle rotateCellStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                    7.2f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);
                  
            xSheet.Rows.Add();
            //--------------------------------------------------
            int addRowIndex = startRowIndex;
            // Only the first header row gets the 500 height; the other four label rows keep the
            // sheet's default row height.
            xSheet.Rows[addRowIndex].Height = 500;

            // Every cell under a merged range gets the bordered style, not only the top-left one,
            // because Excel draws merged-area borders from the underlying cells; styling only the
            // first cell would leave gaps in the grid.
            xSheet.MergedCells.Add(addRowIndex, 0, 5, 1);
            xSheet[addRowIndex, 0].Value = "Lp/nr z rej. gruntów";
            xSheet[addRowIndex, 0].Style = cellStyle;
            xSheet[addRowIndex + 1, 0].Style = cellStyle;
            xSheet[addRowIndex + 2, 0].Style = cellStyle;
            xSheet[addRowIndex + 3, 0].Style = cellStyle;
            xSheet[addRowIndex + 4, 0].Style = cellStyle;
            xSheet.MergedCells.Add(addRowIndex, 1, 5, 1);
            xSheet[addRowIndex, 1].Value = "Nazwisko i imię Adres właściciela Współwłaściciele";
            xSheet[addRowIndex, 1].Style = cellStyle;
            xSheet[addRowIndex + 1, 1].Style = cellStyle;
            xSheet[addRowIndex + 2, 1].Style = cellStyle;
            xSheet[addRowIndex + 3, 1].Style = cellStyle;
            xSheet[addRowIndex + 4, 1].Style = cellStyle;
            xSheet.MergedCells.Add(addRowIndex, 2, 5, 1);
            xSheet[addRowIndex, 2].Value = "Nr działki";
            xSheet[addRowIndex, 2].Style = cellStyle;
            xSheet[addRowIndex + 1, 2].Style = cellStyle;
            xSheet[addRowIndex + 2, 2].Style = cellStyle;
            xSheet[addRowIndex + 3, 2].Style = cellStyle;
            xSheet[addRowIndex + 4, 2].Style = cellStyle;
            xSheet.MergedCells.Add(addRowIndex, 3, 5, 1);
            xSheet[addRowIndex, 3].Value = "Użytek";
            xSheet[addRowIndex, 3].Style = cellStyle;
            xSheet[addRowIndex + 1, 3].Style = cellStyle;
            xSheet[addRowIndex + 2, 3].Style = cellStyle;
            xSheet[addRowIndex + 3, 3].Style = cellStyle;
            xSheet[addRowIndex + 4, 3].Style = cellStyle;
            xSheet.MergedCells.Add(addRowIndex, 4, 5, 1);
            xSheet[addRowIndex, 4].Value = "Rodz. powierzchni";
            xSheet[addRowIndex, 4].Style = cellStyle;
            xSheet[addRowIndex + 1, 4].Style = cellStyle;
            xSheet[addRowIndex + 2, 4].Style = cellStyle;
            xSheet[addRowIndex + 3, 4].Style = cellStyle;
            xSheet[addRowIndex + 4, 4].Style = cellStyle;
            // Columns 5 and 6 form a group: rows +0 to +1 hold the shared caption across both,
            // rows +2 to +3 hold separate plus and minus labels, and row +4 holds the unit across
            // both.
            xSheet.MergedCells.Add(addRowIndex, 5, 2, 2);
            xSheet[addRowIndex, 5].Value = "Zmiany w powierzchni leśnej";
            xSheet[addRowIndex, 5].Style = cellStyle;
            xSheet[addRowIndex, 6].Style = cellStyle;
            xSheet[addRowIndex + 1, 5].Style = cellStyle;
            xSheet[addRowIndex + 1, 6].Style = cellStyle;
            xSheet.MergedCells.Add(addRowIndex + 2, 5, 2, 1);
            xSheet[addRowIndex + 2, 5].Value = "Przybyło (+)";
            xSheet[addRowIndex + 2, 5].Style = rotateCellStyle;
            xSheet[addRowIndex + 3, 5].Style = rotateCellStyle;
            xSheet.MergedCells.Add(addRowIndex + 2, 6, 2, 1);
            xSheet[addRowIndex + 2, 6].Value = "Ubyło (-)";
            xSheet[addRowIndex + 2, 6].Style = rotateCellStyle;
            xSheet[addRowIndex + 3, 6].Style = rotateCellStyle;
            xSheet.MergedCells.Add(addRowIndex + 4, 5, 1, 2);
            xSheet[addRowIndex + 4, 5].Value = "Ha";
            xSheet[addRowIndex + 4, 5].Style = rotateCellStyle;
            xSheet[addRowIndex + 4, 6].Style = rotateCellStyle;
            xSheet.MergedCells.Add(addRowIndex, 7, 5, 1);
            xSheet[addRowIndex, 7].Value = "Przyczyna zmian";
            xSheet[addRowIndex, 7].Style = cellStyle;
            xSheet[addRowIndex + 1, 7].Style = cellStyle;
            xSheet[addRowIndex + 2, 7].Style = cellStyle;
            xSheet[addRowIndex + 3, 7].Style = cellStyle;
            xSheet[addRowIndex + 4, 7].Style = cellStyle;
            xSheet.MergedCells.Add(addRowIndex, 8, 5, 1);
            xSheet[addRowIndex, 8].Value = "Uwagi";
            xSheet[addRowIndex, 8].Style = cellStyle;
            xSheet[addRowIndex + 1, 8].Style = cellStyle;
            xSheet[addRowIndex + 2, 8].Style = cellStyle;
            xSheet[addRowIndex + 3, 8].Style = cellStyle;
            xSheet[addRowIndex + 4, 8].Style = cellStyle;
            // With startRowIndex 3, this puts the column-number row at row 8, directly under the
            // five label rows.
            addRowIndex += 5;

            // Numbers the columns 1 to 9 (column 0 shows "1"), matching the numbering row of the
            // print header.
            for (int colIndex = 0; colIndex < 9; colIndex++)
            {
                xSheet[addRowIndex, colIndex].Value = string.Format("{0}", colIndex + 1);
                xSheet[addRowIndex, colIndex].Style = rotateCellStyle;
            }
        }

        /// <summary>
        /// Writes the title, the table header and the data rows starting at rowIndex, and leaves
        /// rowIndex pointing past what it wrote. For example, from 0 the title takes rows 0 to 1,
        /// the header takes rows 3 to 8, and rowIndex becomes 9 before any data.
        /// </summary>
        private void GenerateExcel(XLSheet xSheet, StyleEngine styleEngine, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, ref int rowIndex, bool doubleSidedMode)
        {
            //--------------------------------------------------

            int tableHeaderIndex = rowIndex;

            //liczba kolumn na zakładce Excela
            int cols = xSheet.Columns.Count;

            // int.Parse throws for a null or non-numeric community code, which aborts the whole
            // sheet; the public GenerateExcel catches it and returns its error message.
            int communityNbr = int.Parse(communityCd);
                        
            string title = REPORT_NAME;
            int colIndex;

            int pageNbr = 1;

            //--------------------------------------------------
            //Pobranie danych z bazy
            SortedList<string, ListOfChangesInForestAreaReportItem> forestDocReportCollection = getReportData(countyCd, districtCd,
                municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);

            //--------------------------------------------------
            //Utworzenie stylów

            XLStyle cellCenterFontBoldLargeStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
            13, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);
            XLStyle cellStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 10, true, false,
                XLAlignHorzEnum.Left, XLAlignVertEnum.Center, Color.White, Color.Black, "@", true);
            //--------------------------------------------------

            if (rowIndex == 0)
            {
                //Ustawienie szerokości kolumn
                for (colIndex = 0; colIndex < cols; colIndex++)
                {
                    // Widths are the COLUMN_WIDTHS ratios multiplied by 100 (8 becomes 800, 25
                    // becomes 2500, 15 becomes 1500), so the Excel and print layouts keep the same
                    // proportions; any column past index 8 gets 800.
                    int colWidth = 800; //default
                    switch (colIndex)
                    {
                        case 0: colWidth = 800; break;
                        case 1: colWidth = 2500; break;
                        case 2: colWidth = 800; break;
                        case 3: colWidth = 1000; break;
                        case 4: colWidth = 1500; break;
                        case 5: colWidth = 1000; break;
                        case 6: colWidth = 1000; break;
                        case 7: colWidth = 1500; break;
                        case 8: colWidth = 1500; break;
                    }
                    xSheet.Columns[colIndex].Width = colWidth;
                }
            }
            //--------------------------------------------------
            //generowanie szablonu:
            xSheet.Rows.Add();
            //--------------------------------------------------
            xSheet.Rows.Add();
            // The title spans two rows and every sheet column; the following += 3 leaves one blank
            // row between the title and the header.
            xSheet.MergedCells.Add(rowIndex, 0, 2, cols);
            xSheet[rowIndex, 0].Value = title;
            for (colIndex = 0; colIndex < cols; colIndex++)
            {
                xSheet[rowIndex, colIndex].Style = cellCenterFontBoldLargeStyle;
            }
            // The header is six rows (five label rows and one numbering row), so += 6 moves
            // rowIndex to the first data row.
            rowIndex += 3;
            //--------------------------------------------------
            //Utworzenie nagłówka tabeli:
            xSheet.Rows.Add();
            xSheet.Rows.Add();
            GenerateExcelTableHeader(xSheet, styleEngine, rowIndex);
            rowIndex += 6;

            //--------------------------------------------------
            //Dane w tabeli
            int forestDescReportFdCount = forestDocReportCollection.Count;
            // Nothing follows the header when there are no items, unlike the print body, which
            // always writes its closing row.
            if (forestDescReportFdCount > 0)
            {
                XLStyle cellRightStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false,
                    XLAlignHorzEnum.Right, XLAlignVertEnum.Top, Color.White, Color.Black, "0.00", false);
                XLStyle cellCenterStyle = cellRightStyle.Clone() as XLStyle;
                cellCenterStyle.Format = "0";
                XLStyle cellLeftVAlignStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false,
                    XLAlignHorzEnum.Left, XLAlignVertEnum.Top, Color.White, Color.Black, "@", true);
               
                int extraLinesLength = tableHeaderIndex;
                int extraLinesHeight = 0;
                if (extraLinesLength > 0)
                {
                    extraLinesHeight += c_excelTableHeaderHeight;
                }

                // Each item advances rowIndex by one, so the closing row lands at header end plus
                // item count; with 3 items from row 9 it is row 12.
                foreach (KeyValuePair<string, ListOfChangesInForestAreaReportItem> item in forestDocReportCollection)
                {
                    rowIndex++;
                }

                // Closes the table with a row of nine empty, bordered, top-aligned cells, then
                // moves rowIndex past it.
                for (colIndex = 0; colIndex < 9; colIndex++)
                {
                    xSheet[rowIndex, colIndex].Value = "";
                    xSheet[rowIndex, colIndex].Style = cellLeftVAlignStyle;
                }
                rowIndex++;
            }

            // pageNbr is 1 at this point, so in double-sided mode the check always passes: a page
            // break is set on the last written row and one extra row is skipped.
            if (doubleSidedMode && pageNbr % 2 == 1)
            {
                xSheet.Rows[rowIndex-1].PageBreak = true;
                rowIndex++;
            }

        }

        /// <summary>
        /// Configures the table report and runs it; the callbacks are cleared in finally so the
        /// report does not keep references to this instance afterwards, even if generation throws.
        /// </summary>
        private void Generate(Document2TableReport tableReport)
        {
            // COLUMN_WIDTHS lists one width per column, so its nine entries fix the column count
            // the callbacks address by index 0 to 8.
            tableReport.SetColumnWidths(COLUMN_WIDTHS);
            tableReport.ReportTitleText = REPORT_NAME;
            // Keeps the current title font family and changes only its size to 14 and its style to
            // bold.
            tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14f, FontStyle.Bold);
            tableReport.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleCenter;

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
        /// Builds in the print renderer the same six-row header that GenerateExcelTableHeader
        /// writes to Excel. MergeRows(row, column, count) merges count rows within one column;
        /// MergeCells(row, column, rows, columns) merges a block.
        /// </summary>
        private void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
        {
            ITableRenderer tableRenderer = args.TableRenderer;

            ICellStyle generalHeaderCellStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 8, FontStyle.Bold),
                System.Drawing.ContentAlignment.MiddleCenter, true);
            ICellStyle rotateHeaderCellStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 7, FontStyle.Bold),
                System.Drawing.ContentAlignment.MiddleCenter, true);
                        
            //--------------------------------------------------
            int rowIndex = 0;
            tableRenderer.SetDefaultRowHeight(7);
            //--------------------------------------------------
            //header
            tableRenderer.InsertRows(0, 6);
            //--------------------------------------------------
            //1st line
            tableRenderer.MergeRows(rowIndex, 0, 5); //+4
            tableRenderer.SetCellText(rowIndex, 0, "Lp/nr z rej. gruntów");
            tableRenderer.SetCellStyle(rowIndex, 0, generalHeaderCellStyle);
            tableRenderer.MergeRows(rowIndex, 1, 5); //+4
            tableRenderer.SetCellText(rowIndex, 1, "Nazwisko i imię Adres właściciela Współwłaściciele");
            tableRenderer.SetCellStyle(rowIndex, 1, generalHeaderCellStyle);
            tableRenderer.MergeRows(rowIndex, 2, 5); //+4
            tableRenderer.SetCellText(rowIndex, 2, "Nr działki");
            tableRenderer.SetCellStyle(rowIndex, 2, generalHeaderCellStyle);
            tableRenderer.MergeRows(rowIndex, 3, 5); //+4
            tableRenderer.SetCellText(rowIndex, 3, "Użytek");
            tableRenderer.SetCellStyle(rowIndex, 3, generalHeaderCellStyle);
            tableRenderer.MergeRows(rowIndex, 4, 5); //+4
            tableRenderer.SetCellText(rowIndex, 4, "Rodz. powierzchni");
            tableRenderer.SetCellStyle(rowIndex, 4, generalHeaderCellStyle);
            // A 2×2 block covering rows 0 to 1 of columns 5 and 6 for the shared caption above the
            // plus and minus columns.
            tableRenderer.MergeCells(rowIndex, 5, 2, 2); //+1,+1
            tableRenderer.SetCellText(rowIndex, 5, "Zmiany w powierzchni leśnej");
            tableRenderer.SetCellStyle(rowIndex, 5, generalHeaderCellStyle);
            //2nd line
            tableRenderer.MergeRows(rowIndex + 2, 5, 2);
            tableRenderer.SetCellText(rowIndex + 2, 5, "Przybyło (+)");
            tableRenderer.SetCellStyle(rowIndex + 2, 5, rotateHeaderCellStyle);
            tableRenderer.MergeRows(rowIndex + 2, 6, 2);
            tableRenderer.SetCellText(rowIndex + 2, 6, "Ubyło (-)");
            tableRenderer.SetCellStyle(rowIndex + 2, 6, rotateHeaderCellStyle);
            // A single row spanning columns 5 and 6 closes the group under the two rotated labels.
            tableRenderer.MergeCells(rowIndex + 4, 5, 1, 2);
            tableRenderer.SetCellText(rowIndex + 4, 5, "Ha");
            tableRenderer.SetCellStyle(rowIndex + 4, 5, rotateHeaderCellStyle);
            //1st line
            tableRenderer.MergeRows(rowIndex, 7, 5); //+4
            tableRenderer.SetCellText(rowIndex, 7, "Przyczyna zmian");
            tableRenderer.SetCellStyle(rowIndex, 7, generalHeaderCellStyle);
            tableRenderer.MergeRows(rowIndex, 8, 5); //+4
            tableRenderer.SetCellText(rowIndex, 8, "Uwagi");
            tableRenderer.SetCellStyle(rowIndex, 8, generalHeaderCellStyle);
            //--------------------------------------------------
            //numery kolumn
            for (int colIndex = 0; colIndex < 9; colIndex++)
            {
                tableRenderer.SetCellText(rowIndex + 5, colIndex, string.Format("{0}", colIndex + 1));
                tableRenderer.SetCellStyle(rowIndex + 5, colIndex, rotateHeaderCellStyle);
            }
        }

        /// <summary>
        /// Renders the data rows. It re-fetches the data from the fields that Generate set, because
        /// the event arguments carry only the renderer.
        /// </summary>
        private void tableReport_TableBody(object sender, TableRenderingEventArgs args)
        {
            ITableRenderer tableRenderer = args.TableRenderer; //Tutaj są budowane tabele
            Document2TableRenderer document2TableRenderer = tableRenderer as Document2TableRenderer;
            if (document2TableRenderer != null)
            {
                // Only a Document2TableRenderer gets AutoAddRows, which lets the rows below be
                // written without inserting them first; other renderers skip this setting.
                document2TableRenderer.AutoAddRows = true;
            }
            // The body row height is 5.2, lower than the header's 7.
            tableRenderer.SetDefaultRowHeight(5.2);

            //--------------------------------------------------
            ICellStyle cellRightStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6f, FontStyle.Regular),
                System.Drawing.ContentAlignment.TopRight, true);
            ICellStyle cellLeftVAlignStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6f, FontStyle.Regular),
                System.Drawing.ContentAlignment.TopLeft, true);
            //--------------------------------------------------
            SortedList<string, ListOfChangesInForestAreaReportItem> forestDocReportCollection = getReportData(m_countyCd, m_districtCd,
                m_municipalityCd, m_communityCd, m_communityName, m_forestArea, m_otherArea, m_forAfforestation);

            // rowIndex counts items, so the closing row goes at the item count; with no items it
            // is row 0, so the body is never empty.
            int rowIndex = 0;

            //--------------------------------------------------
            //dane w tabeli
            foreach (KeyValuePair<string, ListOfChangesInForestAreaReportItem> item in forestDocReportCollection)
            {
                rowIndex++;
            }
            // Writes a row of nine empty cells with the top-left style as the table's closing row.
            for (int colIndex = 0; colIndex < 9; colIndex++)
            {
                tableRenderer.SetCellStyle(rowIndex, colIndex, cellLeftVAlignStyle);
                tableRenderer.SetCellText(rowIndex, colIndex, "");
            }

            rowIndex++;
        }
    }
}
