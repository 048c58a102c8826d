/*
 * Builds the "Wykaz gruntów do zalesienia" report in two forms: a ComponentOne print preview with
 * a table, and the content of a C1Excel worksheet. Both paths call getReportData, which runs one
 * grouped SQL query and merges its rows into one item per trimmed parcel number, with areas split
 * into "N" land and all other use codes. The preview path first copies its arguments into fields,
 * because the table body handler has no parameters of its own and reads them back when the
 * renderer calls it. The Excel path writes title, subtitle, header and data rows downward through
 * a shared row index and inserts page breaks from summed row heights.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Printing;
using C1.C1Preview;

using TalvaVo.DBManager;
using TalvaVo.Logging;

using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.MathematicUtils;

using C1.C1Excel;


namespace TalvaVo.ComponentOne.Print
{
  /// <summary>
  /// Wykaz gruntów do zalesienia / dodatkowo | drukowanie dzialek i uzytkow bazowych
  /// </summary>
  internal class ListOfLandForAfforestationReport
  {
    /// <summary>
    /// Used as the title text of both the preview table and the worksheet; FILENAMEPATTERN becomes
    /// the sheet name.
    /// </summary>
    public const string REPORT_NAME = "Wykaz gruntów do zalesienia";
    public const string FILENAMEPATTERN = "WykazDoZal";

    /// <summary>
    /// Szerokosci kolumn wydruku
    /// </summary>
    private static readonly double[] COLUMN_WIDTHS = new double[] { 20, 20, 20, 30 };
    private const int c_addressLineLengthMax = 27;
    private const string c_addressWhitespaceChars = " ;,";

    private const string c_defaultDocumentPadding = "0.5mm";
    private const string c_defaultFontName = "Arial Narrow";
    private const string c_bottomTopMarginUnit = "20mm";
    /// <summary>
    /// Height budget for one printed sheet page: row heights are summed and a page break is set
    /// once the sum reaches this value, so with the default row height of 300 a page holds 12000 /
    /// 300 = 40 data rows.
    /// </summary>
    private const int c_excelPageHeight = 12000;
    private const int c_excelRowHeight = 300;
    /// <summary>
    /// Added to the page height before the first data row only when the sheet block does not start
    /// at row 0.
    /// </summary>
    private const int c_excelTableHeaderHeight = 1800;
    /// <summary>
    /// White by default from the constructor; only the Excel header styles use it.
    /// </summary>
    private Color m_headerBackColor;

    private CommunityReportDataSet m_communityReportDataSet;
    private IDBMBaseManager m_baseManager;
    /// <summary>
    /// Created on first use in Generate and kept for later calls on the same instance.
    /// </summary>
    private PrintDocument2PreviewDialog m_printPreviewDialog = null;

    // parametry raportu
    private string m_countyCd;
    /// <summary>
    /// These parameter fields are filled by Generate before the table is rendered, and
    /// tableReport_TableBody reads them back to query its data; they hold the values of the most
    /// recent Generate call.
    /// </summary>
    private string m_districtCd;
    private string m_municipalityCd;
    private string m_communityCd;
    private string m_communityName;
    private bool m_forestArea;
    private bool m_otherArea;
    private bool m_forAfforestation;

    #region ConstructorsAndDestructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="baseManager">Menedzer bazy danych</param>
    public ListOfLandForAfforestationReport(IDBMBaseManager baseManager)
    {
      this.m_baseManager = baseManager;
      this.m_headerBackColor = Color.White;
      this.m_printPreviewDialog = null;
    }
    #endregion


    #region GetData

    /// <summary>
    /// Zwraca dane raportu pogrupowane wg numeru dzialki
    /// </summary>
    /// <returns></returns>
    private SortedList<string, ListOfLandForAfforestationReportItem> getReportData(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
    {
      // Builds the SQL by community code, fills a DataTable, and folds the grouped rows into one
      // item per parcel; the result is sorted by the trimmed parcel number as a string, so "10"
      // comes before "2".
      string sql;
      // Grouping by parcel number, additional info and use code makes each result row the summed
      // area of one use code on one parcel.
      string groupText = "GROUP BY F_PARCEL.PARCEL_NR, F_PARCEL.PARCEL_ADD_INFO, F_PARCEL_LAND_USE.AREA_USE_CD";
      // Only land uses flagged for afforestation and with a use code other than "LS" (compared in
      // upper case) are selected; forAfforestation appends the same flag test again.
      string sqlText = @"SELECT F_PARCEL.PARCEL_NR, F_PARCEL.PARCEL_ADD_INFO, F_PARCEL_LAND_USE.AREA_USE_CD,  SUM(F_PARCEL_LAND_USE.LAND_USE_AREA) AS SUM_LAND_USE_AREA
                    FROM F_PARCEL INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.PARCEL_INT_NUM=F_PARCEL_LAND_USE.PARCEL_INT_NUM 
                    WHERE F_PARCEL_LAND_USE.AFFORESTATION = TRUE
                    AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD) <> 'LS'"
                    + (forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION = TRUE " : "");

      // The community code chooses the filter: "0000" takes all parcels, "9999" takes only shapes
      // linked to arodes marked TEMP_RAPORT = 1, and any other code filters by the four location
      // codes.
      switch (communityCd)
      {
        case "0000": //obreb 0000
          sql = sqlText + groupText;
          break;
        case "9999": //obreb 9999 - dzialki przeniesione
          sql = sqlText
              + " AND EXISTS (SELECT * FROM F_AROD_LAND_USE INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM"
              + " WHERE F_AROD_LAND_USE.PARCEL_INT_NUM = F_PARCEL_LAND_USE.PARCEL_INT_NUM AND F_AROD_LAND_USE.SHAPE_NR = F_PARCEL_LAND_USE.SHAPE_NR"
              + " AND F_ARODES.TEMP_RAPORT = 1) "
              + groupText;
          break;
        default:
          sql = sqlText
                  + @"AND F_PARCEL.county_cd={0}
                        AND F_PARCEL.district_cd={1}
                        AND F_PARCEL.municipality_cd={2}
                        AND F_PARCEL.community_cd={3}"
                      + groupText;
          // Each location code is passed through StringToSql of the database manager before being
          // placed into the {0}..{3} slots.
          sql = string.Format(sql,
                            m_baseManager.StringToSql(countyCd),
                            m_baseManager.StringToSql(districtCd),
                            m_baseManager.StringToSql(municipalityCd),
                            m_baseManager.StringToSql(communityCd));
          break;
      }

      var dataList = new SortedList<string, ListOfLandForAfforestationReportItem>();
      DataTable dt = new DataTable();
      // The query result is loaded into a DataTable and read back through a DataTableReader.
      m_baseManager.Connection.Fill(sql, dt);
      using (IDataReader reader = new DataTableReader(dt))
      {
        while (reader.Read())
        {
          ListOfLandForAfforestationReportItem dataRow = new ListOfLandForAfforestationReportItem(ReportUtils.Null2String(reader, "PARCEL_NR"));

          // Several result rows share a parcel when it has more than one use code or additional
          // info value; their areas are appended to the item already in the list.
          if (dataList.ContainsKey(dataRow.UniqueKey))
          {
            // Use code "N" goes to Nieuzytki and every other code to Role_laki_pastw; e.g. rows
            // (N, 0.5), (R, 1.2), (PS, 0.3) for one parcel give sums 0.5 and 1.5.
            if (ReportUtils.Null2String(reader, "AREA_USE_CD") == "N")
              dataList[dataRow.UniqueKey].Nieuzytki.Add(ReportUtils.Null2Dbl(reader, "SUM_LAND_USE_AREA"));
            else
              dataList[dataRow.UniqueKey].Role_laki_pastw.Add(ReportUtils.Null2Dbl(reader, "SUM_LAND_USE_AREA"));

          }
          else
          {
            if (ReportUtils.Null2String(reader, "AREA_USE_CD") == "N")
              dataRow.Nieuzytki.Add(ReportUtils.Null2Dbl(reader, "SUM_LAND_USE_AREA"));
            else
              dataRow.Role_laki_pastw.Add(ReportUtils.Null2Dbl(reader, "SUM_LAND_USE_AREA"));

            dataList.Add(dataRow.UniqueKey, dataRow);
          }
          // Remarks are overwritten on every row, so an item keeps the additional info of the last
          // row read for that parcel.
          dataList[dataRow.UniqueKey].Uwagi = ReportUtils.Null2String(reader, "PARCEL_ADD_INFO");

        }
      }
      return dataList;
    }

    #endregion
    #region Generate

    /// <summary>
    /// Generuje raport
    /// </summary>
    /// <param name="owner">IWin32Window do dialogu oczekiwania i wyswietlania raportu</param>                    
    /// <returns>Komunikat błędu lub pusty łańcuch</returns>
    public string Generate(IWin32Window owner, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
    {
      // Prepares a landscape A4 document with 20 mm top and bottom margins, renders the table into
      // it, shows it modally in the preview dialog and disposes it when the dialog closes.
      Document2TableReport report = new Document2TableReport();
      var defPrintDocument = new DefaultPrintDocument2();
      var printDocument = defPrintDocument.Document;

      // inicjalizacja parametrow 
      m_communityReportDataSet = communityReportDataSet;
      // Stored before rendering because the body handler reads these fields instead of taking
      // arguments.
      m_countyCd = countyCd;
      m_districtCd = districtCd;
      m_municipalityCd = municipalityCd;
      m_communityCd = communityCd;
      m_communityName = communityName;
      m_forestArea = forestArea;
      m_otherArea = otherArea;
      m_forAfforestation = forAfforestation;

      printDocument.DefaultUnit = UnitTypeEnum.Mm;

      // A default page layout is created when the document has none, so the page settings below
      // always have a target.
      PageLayout pageLayout = printDocument.PageLayouts.Default;
      if (pageLayout == null)
      {
        pageLayout = new PageLayout();
        printDocument.PageLayouts.Default = pageLayout;
      }

      //landscape mode
      pageLayout.PageSettings.Landscape = true;

      // set margin to
      pageLayout.PageSettings.TopMargin = new Unit(c_bottomTopMarginUnit);
      pageLayout.PageSettings.BottomMargin = new Unit(c_bottomTopMarginUnit);
      printDocument.Style.Padding.All = new Unit(c_defaultDocumentPadding);

      report.Document = printDocument;
      try
      {
        // Fills the document through the header and body handlers before the preview is shown.
        Generate(report);

        if (m_printPreviewDialog == null)
          m_printPreviewDialog = new PrintDocument2PreviewDialog();

        m_printPreviewDialog.Document = printDocument;
        // Modal: returns only after the user closes the preview, after which the document is
        // disposed.
        m_printPreviewDialog.ShowDialog(owner);

      }
      finally
      {
        printDocument.Dispose();
      }

      // Always returns an empty string; exceptions from rendering or the query propagate to the
      // caller.
      return String.Empty;
    }


    /// <summary>
    /// Wypelnia arkusz danymi raportu
    /// </summary>
    /// <param name="xSheet"></param>
    /// <returns></returns>
    public string GenerateExcel(XLSheet xSheet, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, bool doubleSidedMode)
    {
      // Sets up the sheet (name, landscape A4 fitted to one page across, margins, row height),
      // adds four columns and fills them starting at row 0; any error other than a thread abort is
      // logged and turned into the returned message.
      StyleEngine styleEngine = new StyleEngine(xSheet.Book);

      xSheet.DefaultRowHeight = c_excelRowHeight;

      xSheet.Name = ListOfLandForAfforestationReport.FILENAMEPATTERN;

      xSheet.PrintSettings.Landscape = true;
      xSheet.PrintSettings.FitPagesAcross = 1;
      xSheet.PrintSettings.PaperKind = PaperKind.A4;

      xSheet.PrintSettings.MarginTop = .6;
      xSheet.PrintSettings.MarginBottom = .4;
      xSheet.PrintSettings.MarginRight = .6;

      // Four columns: parcel number, two area columns and remarks.
      int colCount = 4;

      for (int i = colCount; i > 0; i--)
        xSheet.Columns.Add();

      try
      {
        int rowPageIndex = 0;
        // Starting at row 0 makes the inner method set the column widths and start the page height
        // count at zero.
        GenerateExcel(xSheet, styleEngine, communityReportDataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, ref rowPageIndex, false);
      }
      catch (System.Threading.ThreadAbortException)
      {
        // Thread aborts are rethrown so they are not reported as a report error.
        throw;
      }
      catch (Exception e)
      {
        Logger.Error("GenerateExcel(1)", e);
        return "Błąd podczas generowania raportu!";
      }
      return String.Empty;
    }



    /// <summary>
    /// Wyznacza tekst podtytulu prezentowanego po tytule raportu
    /// </summary>
    /// <param name="countyCd">County code</param>
    /// <param name="districtCd">District code</param>
    /// <param name="municipalityCd">Municipality code</param>
    /// <param name="communityCd">Community code</param>
    /// <param name="communityName">Community name</param>
    /// <returns>Podtytul raportu</returns>
    private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
    {
      string objectName = string.Empty;

      // Only the first row of F_PARAMETER is read, and only its third column, ObjectFullName; a
      // missing row or NULL leaves the object name empty.
      string sql = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";

      DataTable dt = new DataTable();
      m_baseManager.Connection.Fill(sql, dt);
      using (IDataReader dataReader = new DataTableReader(dt))
      {
        if (dataReader.Read())
          objectName = dataReader.IsDBNull(2) ? string.Empty : dataReader.GetString(2);
      }


      string subTitle = string.Empty;
      // "9999" gives an empty subtitle, "0000" names the whole object, and any other code shows
      // county/district/municipality/community followed by the community name.
      switch (communityCd)
      {
        case "9999":
          break;
        case "0000":
          subTitle = String.Format("dla obiektu {0}.", objectName);
          break;
        default:
          subTitle = String.Format("dla obiektu {0}/{1}/{2}/{3} - {4}", countyCd, districtCd,
                                 municipalityCd, communityCd, communityName);
          break;
      }

      return subTitle;
    }
    #endregion

  
    #region Excel

    /// <summary>
    /// Wypelnia naglowek tabeli
    /// </summary>
    private void GenerateExcelTableHeader(XLSheet xSheet, StyleEngine styleEngine, int startRowIndex)
    {
      XLStyle xlTableHeadStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);
      XLStyle td7StyleLeft = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7.2f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);

      xSheet.Rows.Add(); //jedna
      // The header spans five rows from startRowIndex: rows 0 to 3 hold the merged titles, row 4
      // holds the column numbers 0 to 3.
      int rowIndex = startRowIndex;
      xSheet.Rows[rowIndex].Height = 500;

      //1st col
      xSheet.MergedCells.Add(rowIndex, 0, 4, 1);
      // Parcel number cell is merged over four rows and one column.
      xSheet[rowIndex, 0].Value = "Nr działki";
      xSheet[rowIndex, 0].Style = xlTableHeadStyle;

      // The cells covered by the merge get the same style as the top cell.
      xSheet[rowIndex + 1, 0].Style = xlTableHeadStyle;
      xSheet[rowIndex + 2, 0].Style = xlTableHeadStyle;
      xSheet[rowIndex + 3, 0].Style = xlTableHeadStyle;


      //2nd col
      xSheet.MergedCells.Add(rowIndex, 1, 2, 2);
      // The area title covers two rows and both area columns; the two sub-titles sit below it.
      xSheet[rowIndex, 1].Value = "Powierzchnia (ha z dokł. do 1 m2)";
      xSheet[rowIndex, 1].Style = xlTableHeadStyle;
      xSheet[rowIndex, 2].Style = xlTableHeadStyle;

      xSheet[rowIndex + 1, 1].Style = xlTableHeadStyle;
      xSheet[rowIndex + 1, 2].Style = xlTableHeadStyle;

      //3rd col
      xSheet.MergedCells.Add(rowIndex, 3, 4, 1);
      xSheet[rowIndex, 3].Value = "Uwagi";
      xSheet[rowIndex, 3].Style = xlTableHeadStyle;


      xSheet[rowIndex + 1, 3].Style = xlTableHeadStyle;
      xSheet[rowIndex + 2, 3].Style = xlTableHeadStyle;
      xSheet[rowIndex + 3, 3].Style = xlTableHeadStyle;

   
      // Moves to the third header row, where the two area sub-titles start.
      rowIndex += 2; //zwiekszamy raz po to by przejsc do wiersza poniej
      
      xSheet.MergedCells.Add(rowIndex, 1, 2, 1);
      // In the sheet, column 1 is "Nieużytki" and column 2 the other land, matching the data rows
      // written by GenerateExcel.
      xSheet[rowIndex, 1].Value = "Nieużytki";
      xSheet[rowIndex, 1].Style = xlTableHeadStyle;
      xSheet[rowIndex+1, 1].Style = xlTableHeadStyle;

      xSheet.MergedCells.Add(rowIndex, 2, 2, 1);
      xSheet[rowIndex, 2].Value = "Role, łąki, pastw., inne gr.";
      xSheet[rowIndex, 2].Style = xlTableHeadStyle;
      xSheet[rowIndex + 1, 2].Style = xlTableHeadStyle;

      // Row 4 of the header: plain column numbers 0 to 3.
      rowIndex += 2;
    
      //str 3
      for (int i = 0; i < 4; i++)
      {
        xSheet[rowIndex, i].Value = (i).ToString();
        xSheet[rowIndex, i].Style = xlTableHeadStyle;
      }
    }

    /// <summary>
    /// Wypelnia arkusz danymi raportu
    /// </summary>
    private void GenerateExcel(XLSheet xSheet, StyleEngine styleEngine, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, ref int rowIndex, bool doubleSidedMode)
    {
      // Writes a title block (2 rows), a subtitle block (2 rows), the 5-row header and one row per
      // parcel, advancing rowIndex through them; rowIndex is returned to the caller at the next
      // free row.
      int startRowIndex = rowIndex;
      int colCount = xSheet.Columns.Count;

      // Throws for a community code that is not a number; the public GenerateExcel catches this
      // and returns its error message.
      int municipalityNumber = Int32.Parse(communityCd);

      string title = ListOfLandForAfforestationReport.REPORT_NAME;

      int page = 1;
      int i;

      SortedList<string, ListOfLandForAfforestationReportItem> invoiceDataList = getReportData(countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);

      XLStyle style9Bold = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 13f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);
      XLStyle styleTitle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 10f, true, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center, Color.White, Color.Black, "@", true);

      #region ustawienia szerokosci kolumn
      // Column widths are set only when this block starts at the top of the sheet: 1200 for the
      // parcel, 1500 for each area column, 2500 for remarks.
      if (rowIndex == 0)
      {
        for (i = 0; i < colCount; i++)
        {
          var colWidth = 800; // default

          switch (i)
          {
            case 0:
              colWidth = 1200;
              break;
            case 1: case 2:
              colWidth = 1500;
              break;
            case 3:
              colWidth = 2500;
              break;
          }

          xSheet.Columns[i].Width = colWidth;
        }
      }
      #endregion

      #region raport

      xSheet.Rows.Add();
      xSheet.Rows.Add();
      // Title merged over two rows and all columns, with every cell in the first row styled.
      xSheet.MergedCells.Add(rowIndex, 0, 2, colCount);   //tytułu
      xSheet[rowIndex, 0].Value = title;
      for (i = 0; i < colCount; i++)
        xSheet[rowIndex, i].Style = style9Bold;

      //str 2
      rowIndex += 2;   //preskok
      // Two more rows for the subtitle block, which starts two rows below the title.
      xSheet.Rows.Add(); //OK
      xSheet.Rows.Add(); //OK

      xSheet.MergedCells.Add(rowIndex, 0, 2, colCount);
      xSheet[rowIndex, 0].Style = styleTitle;
      xSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);

      for (i = 0; i < colCount; i++)
        xSheet[rowIndex, i].Style = styleTitle;

      // The second subtitle row is styled too, so the merged range looks uniform.
      rowIndex++;
      for (i = 0; i < colCount; i++)
        xSheet[rowIndex, i].Style = styleTitle;


      rowIndex++;   //preskok, na naglowek
      xSheet.Rows.Add(); //OK
      xSheet.Rows.Add();
      // The header fills five rows from this index, so the data starts five rows later.
      GenerateExcelTableHeader(xSheet, styleEngine, rowIndex);
      rowIndex += 5;

      int listCount = invoiceDataList.Count;

      // With no parcels only the title, subtitle and header are written.
      if (listCount > 0)
      {
        //numerki kolumn
        XLStyle xlNumStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7f, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Top, Color.White, Color.Black, "0.0000", false);
        // Integer variant of the number style; the area columns use the four-decimal style.
        XLStyle xlNumStyleInt = xlNumStyle.Clone() as XLStyle; xlNumStyleInt.Format = "0";
        XLStyle xlTextStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7f, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Top, Color.White, Color.Black, "@", true);


        // A block starting below row 0 counts the header height before its first data row, e.g.
        // 1800 + 34 rows of 300 reaches 12000 and breaks the page.
        int pageBreakHeight = startRowIndex;
        int excelPageHeight = 0;
        if (pageBreakHeight > 0)
          excelPageHeight += c_excelTableHeaderHeight;

        foreach (KeyValuePair<string, ListOfLandForAfforestationReportItem> item in invoiceDataList)
        {
          xSheet[rowIndex, 0].Style = xlTextStyle;
          xSheet[rowIndex, 0].Value = item.Value.PARCEL_NR;

          xSheet[rowIndex, 1].Style = xlNumStyle;
          // Areas that sum to zero or less leave the cell empty instead of writing 0.
          if (item.Value.SUM_Nieuzytki > 0)
            xSheet[rowIndex, 1].Value = item.Value.SUM_Nieuzytki;

          xSheet[rowIndex, 2].Style = xlNumStyle;
          if (item.Value.SUM_Role_laki_pastw > 0)
            xSheet[rowIndex, 2].Value = item.Value.SUM_Role_laki_pastw;
          xSheet[rowIndex, 3].Style = xlTextStyle;
          xSheet[rowIndex, 3].Value = item.Value.Uwagi;

          // A row without its own height counts as the default 300.
          int currentRowHeight = xSheet.Rows[rowIndex].Height;
          currentRowHeight = (currentRowHeight <= 0) ? c_excelRowHeight : currentRowHeight;

          excelPageHeight += currentRowHeight;
          // When the running sum reaches the page height, the current row gets a page break, the
          // sum restarts at zero and the page counter grows.
          if (excelPageHeight >= c_excelPageHeight)
          {
            xSheet.Rows[rowIndex].PageBreak = true;
            excelPageHeight = 0;
            page++; //strona sie zajelta
          }

          rowIndex++;
        }
      }

      //just check page break?
      if (doubleSidedMode && page % 2 == 1)
      {
        // In double-sided mode an odd page count gets a break after the last written row and skips
        // one row, so the next block begins on a new sheet of paper.
        xSheet.Rows[rowIndex - 1].PageBreak = true;
        rowIndex++;
      }

      #endregion
    }
    #endregion

    #region Document2TableReport, PDF...

    /// <summary>
    /// Configures the table (column widths, bold 14-point title, centred header) and attaches the
    /// two rendering handlers, which are detached in finally even if GenerateReport throws.
    /// </summary>
    private void Generate(Document2TableReport tableReport)
    {
      // z definicji ustawien kolumn oraz innych parametrow, 
      // definiujemy zawartosc wlasciwego wydruku
      tableReport.SetColumnWidths(COLUMN_WIDTHS);

      tableReport.ReportTitleText = ListOfLandForAfforestationReport.REPORT_NAME;
      tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14, FontStyle.Bold);
      tableReport.HeaderTextAlignment = ContentAlignment.MiddleCenter;

      tableReport.TableHeaderRendering = new TableRenderingEventHandler(tableReport_TableHeader);
      tableReport.TableBodyRendering = new TableRenderingEventHandler(tableReport_TableBody);

      try
      {
        // Runs the table rendering, which calls the header and body handlers set above.
        tableReport.GenerateReport();
      }
      finally
      {
        tableReport.TableHeaderRendering = null;
        tableReport.TableBodyRendering = null;
      }

    }

    /// <summary>
    /// Inserts six rows at the top of the table and draws the same layout as the Excel header:
    /// merged titles over rows 0 to 3 and the column numbers in row 4.
    /// </summary>
    private void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
    {
      ITableRenderer tableRenderer = args.TableRenderer;

      ICellStyle tableHeaderCellStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 8, FontStyle.Bold),
                                                  ContentAlignment.MiddleCenter, true);

      ICellStyle cellStyleMid = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 7, FontStyle.Bold),
                                                  ContentAlignment.MiddleCenter, true);

      //ustalamy acutal row
      int rowIndex = 0;
      // Header rows are 7 units high, the body rows 5.2.
      tableRenderer.SetDefaultRowHeight(7);
      tableRenderer.InsertRows(0, 6);

      tableRenderer.MergeRows(rowIndex, 0, 4);
      tableRenderer.SetCellText(rowIndex, 0, "Nr działki");
      tableRenderer.SetCellStyle(rowIndex, 0, tableHeaderCellStyle);

      // The area title spans two rows and the two area columns.
      tableRenderer.MergeCells(rowIndex, 1, 2, 2);
      tableRenderer.SetCellText(rowIndex, 1, "Powierzchnia (ha z dokł. do 1 m2)");
      tableRenderer.SetCellStyle(rowIndex, 1, tableHeaderCellStyle);

      tableRenderer.MergeRows(rowIndex, 3, 4);
      tableRenderer.SetCellText(rowIndex, 3, "Uwagi");
      tableRenderer.SetCellStyle(rowIndex, 3, tableHeaderCellStyle);

      rowIndex += 2;

   
      // Here column 1 is the other land and column 2 "Nieużytki", the reverse of the sheet, and
      // tableReport_TableBody writes values in this same order.
      tableRenderer.MergeRows(rowIndex, 1, 2);
      tableRenderer.SetCellText(rowIndex, 1, "Role, łąki, pastw.");
      tableRenderer.SetCellStyle(rowIndex, 1, tableHeaderCellStyle);

      tableRenderer.MergeRows(rowIndex, 2, 2);
      tableRenderer.SetCellText(rowIndex, 2, "Nieużytki");
      tableRenderer.SetCellStyle(rowIndex, 2, tableHeaderCellStyle);


      rowIndex += 2;
      //str 3
      for (int i = 0; i < 4; i++)
      {
        // Column numbers 0 to 3 in the last header row.
        tableRenderer.SetCellText(rowIndex, i, (i).ToString());
        tableRenderer.SetCellStyle(rowIndex, i, tableHeaderCellStyle);
      }

    }

    /// <summary>
    /// Queries the data again from the stored fields and writes one row per parcel, letting the
    /// Document2 renderer add rows as needed.
    /// </summary>
    private void tableReport_TableBody(object sender, TableRenderingEventArgs args)
    {
      ITableRenderer tableRenderer = args.TableRenderer;

      Document2TableRenderer d2tableRenderer = tableRenderer as Document2TableRenderer;
      // Automatic row adding is turned on only when the renderer is a Document2TableRenderer.
      if (d2tableRenderer != null) d2tableRenderer.AutoAddRows = true;

      tableRenderer.SetDefaultRowHeight(5.2);
      ICellStyle cellStyleNumber = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6, FontStyle.Regular), ContentAlignment.TopRight, true);
      ICellStyle cellStyleText = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6, FontStyle.Regular), ContentAlignment.TopLeft, true);
      SortedList<string, ListOfLandForAfforestationReportItem> invoiceDataList = getReportData(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_communityName, m_forestArea, m_otherArea, m_forAfforestation);
      int baseRowIndex = 0;

      foreach (KeyValuePair<string, ListOfLandForAfforestationReportItem> item in invoiceDataList)
      {
        tableRenderer.SetCellStyle(baseRowIndex, 0, cellStyleText);
        tableRenderer.SetCellText(baseRowIndex, 0, item.Value.PARCEL_NR);

        tableRenderer.SetCellStyle(baseRowIndex, 1, cellStyleNumber);
        // Sums are formatted with four decimals and written only when greater than zero, so zero
        // areas stay blank.
        if (item.Value.SUM_Role_laki_pastw > 0)
          tableRenderer.SetCellText(baseRowIndex, 1, ReportUtils.FormatNumber(item.Value.SUM_Role_laki_pastw, 4));

        tableRenderer.SetCellStyle(baseRowIndex, 2, cellStyleNumber);
        if (item.Value.SUM_Nieuzytki > 0)
          tableRenderer.SetCellText(baseRowIndex, 2, ReportUtils.FormatNumber(item.Value.SUM_Nieuzytki, 4));

        tableRenderer.SetCellStyle(baseRowIndex, 3, cellStyleText);
        tableRenderer.SetCellText(baseRowIndex, 3, item.Value.Uwagi);

        
        baseRowIndex++;
      }
    }

    #endregion
   
  }

  /// <summary>
  /// Holds one parcel's row: the parcel number as first read, the area lists per land group and the
  /// remarks.
  /// </summary>
  internal class ListOfLandForAfforestationReportItem
  {
    public String PARCEL_NR { get; private set; }
    private readonly List<Double> _role_laki_pastw = new List<double>();
    private readonly List<Double> _nieuzytki = new List<double>();
    private String  _Uwagi = String.Empty;

    public String UniqueKey
    {
      // The key is the parcel number without surrounding spaces, so "12 " and "12" merge into one
      // item.
      get { return String.Format("{0}", PARCEL_NR.Trim()); }
    }
    public ListOfLandForAfforestationReportItem(String parcelNr)
    {
      PARCEL_NR = parcelNr; 
    }

    /// <summary>
    /// Summed again on every access; an empty list gives 0.
    /// </summary>
    public double SUM_Nieuzytki
    {
      get
      {
        double sum = 0;
        foreach (var i in Nieuzytki) sum += i;
        return sum;
      }
    }
    public double SUM_Role_laki_pastw
    {
      get
      {
        double sum = 0;
        foreach (var i in Role_laki_pastw) sum += i;
        return sum;
      }
    }

    //Role, łąki, pastw et
    public List<Double> Role_laki_pastw
    {
      get { return _role_laki_pastw; }
    }

    //Nieurzytki
    public List<Double> Nieuzytki
    {
      get { return _nieuzytki; }
    }

    /// <summary>
    /// Starts empty and is replaced by each result row merged into the item.
    /// </summary>
    public String Uwagi
    {
      get { return _Uwagi; }
      set { _Uwagi = value; }
    }
  }
}
