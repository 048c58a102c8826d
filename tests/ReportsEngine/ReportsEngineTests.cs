/*
 * Tests the report classes by rendering output and reading it back. DataViewReportRenderer draws a
 * three-row parcel view into an Excel sheet, which is saved to a temporary file and reopened with
 * NPOI. It also draws into a print document, whose preview text is split into cells.
 * ExcelTableReport and Document2TableReport are driven through their header, body and footer
 * callbacks to show where each section lands. The helpers locate cell text and merged regions by
 * zero-based row and column.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.C1Excel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.ComponentOne.ReportsEngine.Forms;
using Xunit;

namespace TalvaVo.Tests.ReportsEngine
{
    /// <summary>Part 014: a DataView rendered to Excel files and to the classic print document, and the table rules.</summary>
    public class ReportsEngineTests
    {
        // NR, LICZ, LES, POW: string, int, bool, double (one null area).
        static DataView Parcels()
        {
            // The captions, not the column names, are the expected header texts. The second row's
            // null area shows how an empty value renders.
            DataTable t = new DataTable("PARCELS");
            t.Columns.Add("NR", typeof(string)).Caption = "Numer";
            t.Columns.Add("LICZ", typeof(int)).Caption = "Liczba";
            t.Columns.Add("LES", typeof(bool)).Caption = "Leśna";
            t.Columns.Add("POW", typeof(double)).Caption = "Powierzchnia";
            t.Rows.Add("1/2", 3, true, 1.25);
            t.Rows.Add("7", 1, false, DBNull.Value);
            t.Rows.Add("12/4", 2, true, 2.5);
            return t.DefaultView;
        }

        static DataViewReportRenderer Renderer(DataViewReportSummaryMode mode)
        {
            DataViewReportRenderer r = new DataViewReportRenderer();
            r.DataView = Parcels();
            r.CreateReportColumns(false);
            r.ReportTitleText = "Wykaz działek";
            r.ReportSubTitleText = "Obręb 0001";
            r.ReportSummaryMode = mode;
            // Column 3 is POW, the column the footer sums or counts.
            r.ReportSummaryColumnIndex = 3;
            return r;
        }

        static IWorkbook SaveAndRead(C1XLBook book, string ext)
        {
            // Each call uses a unique temp name. The file is deleted in finally, even when reading
            // fails, after NPOI has loaded the workbook from the stream.
            string path = Path.Combine(Path.GetTempPath(), "re014_" + Guid.NewGuid().ToString("N") + ext);
            try
            {
                book.Save(path);
                using (FileStream fs = File.OpenRead(path))
                    return ext == ".xlsx" ? (IWorkbook)new XSSFWorkbook(fs) : new HSSFWorkbook(fs);
            }
            finally { File.Delete(path); }
        }

        static string Text(ISheet s, int r, int c)
        {
            // A missing row or cell gives null. StringCellValue is used because the tests expect
            // text cells, numbers included.
            ICell cell = s.GetRow(r)?.GetCell(c);
            return cell == null ? null : cell.StringCellValue;
        }

        static bool Merged(ISheet s, int r1, int c1, int r2, int c2)
        {
            // Only an exact match of the region counts, not one that merely overlaps.
            return s.MergedRegions.Any(m => m.FirstRow == r1 && m.FirstColumn == c1 && m.LastRow == r2 && m.LastColumn == c2);
        }

        [Fact]
        public void DataViewToXlsx_WritesTitlesHeaderRowsAndFooterSum()
        {
            C1XLBook book = new C1XLBook();
            Renderer(DataViewReportSummaryMode.SumOfColumn).GenerateReport(book.Sheets[0]);
            Assert.Equal(20 * 61, book.Sheets[0].Columns[3].Width);

            // In the sheet, row 0 is the title merged over all four columns, row 1 the subtitle,
            // row 2 the captions, rows 3 to 5 the data and row 6 the footer.
            ISheet s = SaveAndRead(book, ".xlsx").GetSheetAt(0);
            Assert.Equal("Wykaz działek", Text(s, 0, 0));
            Assert.True(Merged(s, 0, 0, 0, 3));
            Assert.Equal("Obręb 0001", Text(s, 1, 0));
            Assert.Equal(new[] { "Numer", "Liczba", "Leśna", "Powierzchnia" }, Enumerable.Range(0, 4).Select(c => Text(s, 2, c)));
            // Booleans print as TAK or NIE, and numbers follow the 0.00## pattern in the current
            // culture, so the expected text is formatted the same way.
            Assert.Equal(new[] { "1/2", "3", "TAK", 1.25m.ToString("0.00##") }, Enumerable.Range(0, 4).Select(c => Text(s, 3, c)));
            // A null area leaves an empty cell.
            Assert.Equal(new[] { "7", "1", "NIE", "" }, Enumerable.Range(0, 4).Select(c => Text(s, 4, c)));
            Assert.Equal("Suma:", Text(s, 6, 0));
            Assert.True(Merged(s, 6, 0, 6, 2));
            // The footer sums POW over the non-null rows, 1.25 + 2.5 = 3.75, and its label is
            // merged over columns 0 to 2.
            Assert.Equal(3.75m.ToString("0.00##"), Text(s, 6, 3));
        }

        [Fact]
        public void DataViewToPrintDocument_PreviewShowsHeaderRowsAndCount()
        {
            C1.C1PrintDocument.C1PrintDocument doc = new C1.C1PrintDocument.C1PrintDocument();
            Renderer(DataViewReportSummaryMode.CountOfRecords).GenerateReport(doc, true);

            using (PrintDocumentPreviewForm form = new PrintDocumentPreviewForm())
            {
                form.PrintDocument = doc;
                string[] lines = form.Controls.OfType<C1.Win.C1Preview.C1PrintPreviewControl>().Single().PreviewPane.TextLines;
                // Splits each preview text line on | into trimmed, non-empty cells and returns the
                // first line whose first cell matches.
                string[] cells(string first) => lines.Select(l => l.Split('|').Select(x => x.Trim()).Where(x => x.Length > 0).ToArray())
                    .First(c => c.Length > 0 && c[0] == first);

                Assert.Contains(lines, l => l.Trim() == "Wykaz działek");
                Assert.Equal(new[] { "Numer", "Liczba", "Leśna", "Powierzchnia" }, cells("Numer"));
                Assert.Equal(new[] { "12/4", "2", "TAK", 2.5m.ToString("0.00##") }, cells("12/4"));
                // CountOfRecords puts the number of rows, 3, in the footer.
                Assert.Equal(new[] { "Liczba:", "3" }, cells("Liczba:"));
            }
        }

        [Fact]
        public void ExcelTableReport_PlacesSectionsAfterRowAndColumnOffsets()
        {
            C1XLBook book = new C1XLBook();
            ExcelTableReport report = new ExcelTableReport();
            report.Sheet = book.Sheets[0];
            // The offsets move every section two rows down and one column right, so relative cell
            // (0, 0) is sheet cell (2, 1).
            report.RowOffset = 2;
            report.ColumnOffset = 1;
            report.SetColumnWidths(new double[] { 2, 3 });
            report.ReportTitleText = "T";
            report.TableHeaderRendering = (o, e) => { e.TableRenderer.AddRows(1); e.TableRenderer.SetCellText(0, 0, "H"); };
            // The header used sheet row 3, so the body's two rows are sheet rows 4 and 5.
            // MergeRows(0, 1, 2) merges body rows 0 and 1 of column 1, which is sheet column 2. B
            // goes into body row 1, column 0, which is sheet cell (5, 1).
            report.TableBodyRendering = (o, e) =>
            {
                e.TableRenderer.AddRows(2);
                e.TableRenderer.MergeRows(0, 1, 2);
                e.TableRenderer.SetCellText(1, 0, "B");
            };
            // The footer follows at sheet row 6, and its column 1 is sheet column 2.
            report.TableFooterRendering = (o, e) => { e.TableRenderer.AddRows(1); e.TableRenderer.SetCellText(0, 1, "F"); };
            report.GenerateReport();

            ISheet s = SaveAndRead(book, ".xlsx").GetSheetAt(0);
            Assert.Equal("T", Text(s, 2, 1));
            // The title spans both set columns.
            Assert.True(Merged(s, 2, 1, 2, 2));
            Assert.Equal("H", Text(s, 3, 1));
            Assert.True(Merged(s, 4, 2, 5, 2));
            Assert.Equal("B", Text(s, 5, 1));
            Assert.Equal("F", Text(s, 6, 2));
        }

        [Fact]
        public void Document2TableReport_BodyRowsFollowHeaderRows()
        {
            C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
            Document2TableReport report = new Document2TableReport();
            report.Document = doc;
            report.SetColumnWidths(new double[] { 10, 20 });
            report.ReportTitleText = "T";
            // Two header rows are added, and H goes into table cell (1, 1).
            report.TableHeaderRendering = (o, e) => { e.TableRenderer.AddRows(2); e.TableRenderer.SetCellText(1, 1, "H"); };
            // With AutoAddRows on, writing to body row 0 and merging in body row 1 add those rows
            // without AddRows. The table ends with 2 header and 2 body rows: B0 lands in table row
            // 2 and the merge in row 3.
            report.TableBodyRendering = (o, e) =>
            {
                ((Document2TableRenderer)e.TableRenderer).AutoAddRows = true;
                e.TableRenderer.SetCellText(0, 0, "B0");
                e.TableRenderer.MergeColumns(1, 0, 2);
            };
            report.GenerateReport();

            // The title is the body's first child, and the table is its second.
            Assert.Equal("T", ((C1.C1Preview.RenderText)doc.Body.Children[0]).Text);
            C1.C1Preview.RenderTable table = (C1.C1Preview.RenderTable)doc.Body.Children[1];
            Assert.Equal(4, table.Rows.Count);
            Assert.Equal(20.0, table.Cols[1].Width.Value);
            Assert.Equal("H", table.Cells[1, 1].Text);
            Assert.Equal("B0", table.Cells[2, 0].Text);
            Assert.Equal(2, table.Cells[3, 0].SpanCols);
        }

        [Fact]
        public void ExcelTableReport_WithoutSheet_Throws()
        {
            // Without a Sheet set, GenerateReport throws instead of rendering.
            Assert.Throws<InvalidOperationException>(() => new ExcelTableReport().GenerateReport());
        }
    }
}
