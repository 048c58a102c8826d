/*
 * Builds the Excel sheet for the report "Miąższość drzewostanów zaprojektowanych do użytkowania
 * przedrębnego". GenerateExcel sets page and column layout, then writes a two-row title, a two-row
 * subtitle from getSubTitleText, a three-row table header from GenerateExcelTableHeader, and one
 * data row. The three numbers in that row come from getVDrzePreb, getVPryrost and getVPreb. Each
 * of these picks a land-use view from the forestArea and otherArea flags, appends the filter from
 * getWhereClause and runs a scalar SUM through m_baseManager. Two percentage cells are derived
 * from those sums. Failures are logged and returned to the caller as a message string, not thrown.
 */
using System;
using System.Text;
using System.Threading;
using TalvaVo.DBManager;
using System.Data;
using C1.C1Preview;
using C1.C1PrintDocument;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using C1.C1Excel;
using C1.Win.C1Preview;
using TalvaVo.Logging;
using TalvaVo.MathematicUtils;
using TalvaVo.Configuration;
using TalvaVo.Windows.Components;

namespace TalvaVo.ComponentOne.Print
{
  /// <summary>
  /// Raport "Miąższość drzewostanów zaprojektowanych do użytkowania przedrębnego"
  /// </summary>
  internal class PRebReport
  {
    /// <summary>
    /// Nazwa raportu
    /// </summary>
    public const string REPORT_NAME = "Miąższość drzewostanów zaprojektowanych do użytkowania przedrębnego";
    /// <summary>
    /// Also used as the Excel sheet name in GenerateExcel.
    /// </summary>
    public const string FILENAMEPATTERN = "Przedrebne";
    /// <summary>
    /// Multiplier that turns the entries of COLUMN_WIDTHS_TSL into sheet width units, e.g. 25 × 50
    /// = 1250.
    /// </summary>
    private const double EXCEL_WIDTH_FACTOR = 50.0;
    private static readonly double[] COLUMN_WIDTHS_TSL = new double[] { 25, 25, 25, 25, 25, 25 };
    /// <summary>
    /// Number of table columns written. The title and subtitle merges span this many columns, and
    /// the width loop reads this many entries of COLUMN_WIDTHS_TSL.
    /// </summary>
    private const int COLUMN_COUNT = 5;

    private const string DOCUMENT_FONT_NAME = "Arial Narrow";
    private const float HEADER_FONT_SIZE = 7f;

    /// <summary>
    /// Fill colour passed to the header cell styles; the constructor sets it to white.
    /// </summary>
    private Color m_headerBackColor;

    private CommunityReportDataSet m_communityReportDataSet;
    /// <summary>
    /// Every query in this class runs through this manager's Connection, both the F_PARAMETER read
    /// and the three SUM queries.
    /// </summary>
    private IDBMBaseManager m_baseManager;
    private PrintDocument2PreviewDialog m_printPreviewDialog;
    private const string c_bottomTopMarginUnit = "20mm";
    private const string c_defaultDocumentPadding = "1mm";

    /// <summary>
    /// Base row height. It is the sheet default, and the header's column-name row is six times it
    /// (1800).
    /// </summary>
    private const int c_excelPageHeight = 13000;
    private const int c_excelRowHeight = 300;
    private string m_countyCd;
    private string m_districtCd;
    private string m_municipalityCd;
    private string m_communityCd;
    private string m_communityName;
    private bool m_forAfforestation;
    /// <summary>
    /// Konstruktor klasy
    /// </summary>
    /// <param name="baseManager">IManager</param>
    public PRebReport(IDBMBaseManager baseManager)
    {
      // Only the manager is stored here; nothing is read from the database until GenerateExcel
      // runs.
      m_baseManager = baseManager;

      // Kolor tła nagłówków
      m_headerBackColor = Color.White;

      m_printPreviewDialog = null;
    }

    //-------------------------------------------------------

    /// <summary>
    /// Generuje tabelę - nagłówki tabeli
    /// </summary>
    /// <param name="xlSheet">XLSheet</param>
    /// <param name="styleEngine">StyleEngine</param>
    /// <param name="startRowIndex">Indeks pierwszego wiersza</param>
    private void GenerateExcelTableHeader(XLSheet xlSheet, StyleEngine styleEngine, int startRowIndex)
    {
      // Writes three rows starting at startRowIndex: column titles, a unit row, and a row
      // numbering the columns. GenerateExcel advances its row index by exactly 3 afterwards, so
      // both counts must stay in step.
      int currRowIndex = startRowIndex;

      XLStyle styleBold = styleEngine.getStyle(XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, 8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);
      XLStyle styleBoldR90 = styleBold.Clone() as XLStyle;
      styleBoldR90.Rotation = 90;
      XLStyle styleItalic = styleEngine.getStyle(XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, 7, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", false);


      // Rows are appended before their cells are written; the three calls match the three header
      // rows.
      xlSheet.Rows.Add();
      xlSheet.Rows.Add();
      xlSheet.Rows.Add();

      //NAZWY KOLUMN (jeden poziom)
      xlSheet[currRowIndex, 0].Value = "Miąższość drzewostanów projektowanych do użytkowania przedrębnego";
      xlSheet[currRowIndex, 0].Style = styleBold;
      xlSheet[currRowIndex, 1].Value = "Spodziewany przyrost bieżący"; xlSheet[currRowIndex, 1].Style = styleBold;
      xlSheet[currRowIndex, 2].Value = "Miąższość planowana do pozyskania"; xlSheet[currRowIndex, 2].Style = styleBold;
      xlSheet[currRowIndex, 3].Value = "(3:1)/100"; xlSheet[currRowIndex, 3].Style = styleBold;
      xlSheet[currRowIndex, 4].Value = "(3:2)/100"; xlSheet[currRowIndex, 4].Style = styleBold;
      //POD-NAGŁÓWKI (dwa poziomy, od razu)
      xlSheet[currRowIndex + 1, 0].Value = "m3 grubizny brutto";
      // MergedCells.Add takes row, column, row count and column count. Here the unit label spans
      // columns 0 to 2, and the next merge joins columns 3 and 4 under the percent sign.
      xlSheet.MergedCells.Add(currRowIndex + 1, 0, 1, 3);

      xlSheet[currRowIndex + 1, 3].Value = "%";
      xlSheet.MergedCells.Add(currRowIndex + 1, 3, 1, 2);

      //Ustawienie stylów nagłówków
      xlSheet[currRowIndex + 1, 0].Style = styleBold;
      // Every cell in the merged ranges gets the bordered bold style, not only the cell that holds
      // the text.
      xlSheet[currRowIndex + 1, 1].Style = styleBold;
      xlSheet[currRowIndex + 1, 2].Style = styleBold;
      xlSheet[currRowIndex + 1, 3].Style = styleBold;
      xlSheet[currRowIndex + 1, 4].Style = styleBold;

      //Ustawienie wysokości wiersza

      xlSheet.Rows[currRowIndex].Height = c_excelRowHeight * 6;

      //Drugi wiersz — indeksy kolumn
      XLStyle styleRegularWithTopBottomBorder = styleBold.Clone() as XLStyle;
      // A regular-weight copy of the bold header style with thin top and bottom borders, used for
      // the column-number row.
      styleRegularWithTopBottomBorder.Font = new Font(styleRegularWithTopBottomBorder.Font, FontStyle.Regular);
      styleRegularWithTopBottomBorder.BorderBottom = XLLineStyleEnum.Thin;
      styleRegularWithTopBottomBorder.BorderTop = XLLineStyleEnum.Thin;

      xlSheet.Rows[currRowIndex + 2].Height = c_excelRowHeight;

      // Writes 1 to 5 under the columns; the header labels (3:1)/100 and (3:2)/100 refer to these
      // numbers.
      for (int i = 0; i < COLUMN_COUNT; i++)
      {
        xlSheet[currRowIndex + 2, i].Value = i + 1;
        xlSheet[currRowIndex + 2, i].Style = styleRegularWithTopBottomBorder;
      }
    }

    //========================================================================
    /// <summary>
    /// Zwraca podtitle do raportu.
    /// </summary>
    /// <param name="countyCd">string</param>
    /// <param name="districtCd">string</param>
    /// <param name="municipalityCd">string</param>
    /// <param name="communityCd">string</param>
    /// <param name="communityName">string</param>
    /// <returns>string</returns>
    private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
    {
      // Stays empty when F_PARAMETER has no rows or ObjectFullName is NULL, which yields "dla
      // obiektu ." in the 0000 case.
      string resource = string.Empty;

      // Parametry
      string queryText = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
      DataTable dataTable = new DataTable();
      // The query runs whatever the scope, and only its first row is read. ObjectFullName is index
      // 2 of the select list.
      m_baseManager.Connection.Fill(queryText, dataTable);
      using (IDataReader dataReader = new DataTableReader(dataTable))
      {
        if (dataReader.Read())
        {
          resource = (dataReader.IsDBNull(2) ? string.Empty : dataReader.GetString(2));
        }
      }

      // Podtitle
      string subTitle = string.Empty;
      // The community code picks the scope. 9999 gives an empty subtitle, and 0000 names the whole
      // object from F_PARAMETER. Any other code gives the full code path, e.g. codes 12, 05, 03,
      // 0007 and name N give "12/05/03/0007 - N".
      switch (communityCd)
      {
        case ("9999"):
          // Lista powierzchni leśnych (kraj)
          break;
        case ("0000"):
          // Lista powierzchni leśnych (ekofizjografia)
          subTitle = string.Format("dla obiektu {0}.", resource);
          break;
        default:
          // Lista powierzchni leśnych (obręb, leśnictwo)
          subTitle = string.Format("{0}/{1}/{2}/{3} - {4}", countyCd, districtCd, municipalityCd, communityCd, communityName);
          break;
      }
      return subTitle;
    }

    /// <summary>
    /// Generuje raport w programie MS Excel
    /// </summary>
    /// <param name="xlSheet">XLSheet</param>
    /// <param name="countyCd">Kod powiatu</param>
    /// <param name="districtCd">Kod nadleśnictwa</param>
    /// <param name="municipalityCd">Kod leśnictwa</param>
    /// <param name="communityCd">Kod obrębu</param>
    /// <param name="communityName">Nazwa obrębu</param>
    /// <param name="forestArea">Lista gospodarcza</param>
    /// <param name="otherArea">Powierzchnie nieleśne</param>
    /// <param name="forAfforestation">Dla zalesień</param>
    /// <returns>string</returns>
    public string GenerateExcel(XLSheet xlSheet, string countyCd, string districtCd, string municipalityCd, string communityCd,
      string communityName, bool forestArea, bool otherArea, bool forAfforestation)
    {
      string code;
      // All style lookups go through one engine bound to this workbook.
      StyleEngine styleEngine = new StyleEngine(xlSheet.Book);

      xlSheet.Name = FILENAMEPATTERN;
      code = REPORT_NAME;

      // Ustawienia
      xlSheet.PrintSettings.PaperKind = PaperKind.A4;
      xlSheet.PrintSettings.Landscape = true;
      xlSheet.PrintSettings.FitPagesAcross = 1;

      xlSheet.DefaultRowHeight = c_excelRowHeight;
      try
      {
        // Kolumny                    

        for (int c = 0, cMax = COLUMN_COUNT; c < cMax; c++)
        {
          // Each of the five columns becomes 25 × 50 = 1250 units wide.
          xlSheet.Columns[c].Width = (int)(COLUMN_WIDTHS_TSL[c] * EXCEL_WIDTH_FACTOR);
        }

        // Style
        XLStyle styleBold = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 9, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);
        XLStyle styleRegularAtCenter = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 12, false, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);

        // Tytuł raportu
        int rowIndex = 0;
        // rowIndex follows the layout: title in rows 0–1, subtitle in rows 2–3, header in rows
        // 4–6, values in row 7.
        xlSheet.Rows.Add();
        xlSheet.Rows.Add();

        // The title is merged over two rows and all five columns, and each cell in that range gets
        // the style.
        xlSheet.MergedCells.Add(rowIndex, 0, 2, COLUMN_COUNT);//2-rows, 5-columns
        xlSheet[rowIndex, 0].Value = code;
        for (int c = 0, cMax = COLUMN_COUNT; c < cMax; c++)
        {
          xlSheet[rowIndex, c].Style = styleBold;
        }

        // Podtitle
        rowIndex += 2;
        xlSheet.Rows.Add();
        xlSheet.Rows.Add();

        xlSheet.MergedCells.Add(rowIndex, 0, 2, COLUMN_COUNT);
        // The subtitle text depends on the community code, as built by getSubTitleText.
        xlSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
        for (int c = 0, cMax = COLUMN_COUNT; c < cMax; c++)
        {
          xlSheet[rowIndex, c].Style = styleRegularAtCenter;
        }

        // Nagłówki tabeli
        rowIndex += 2;
        // The header occupies three rows, matching the += 3 that follows.
        GenerateExcelTableHeader(xlSheet, styleEngine, rowIndex);

        // Tabela - wartości
        rowIndex += 3;
        // Format "0" is used for the two integer volume sums, and "0.00" for the increment and
        // both percentages.
        XLStyle styleRegularWithTopBottomBorder = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Center, Color.White, Color.Black, "0", false);
        XLStyle styleRegularWithTopBottomBorder2 = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Center, Color.White, Color.Black, "0.00", false);
            
        // Three separate queries with the same filter. Each returns 0 when its SUM is NULL, for
        // example when no stand matches.
        int v_drze_preb = this.getVDrzePreb(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
        Double v_pryrost = this.getVPryrost(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
        int v_preb = this.getVPreb(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);

        xlSheet[rowIndex, 0].Value = v_drze_preb;
        xlSheet[rowIndex, 1].Value = v_pryrost;
        xlSheet[rowIndex, 2].Value = v_preb;
        // Percentages are written only for positive denominators, so a zero sum leaves the cell
        // empty instead of holding Infinity or NaN. For example, v_preb 300 and v_drze_preb 1200
        // give 25.
        if (v_drze_preb > 0)
        {
          xlSheet[rowIndex, 3].Value = ((double)v_preb / ((double)v_drze_preb)) * 100;
        }
        // Uses the double increment, e.g. v_preb 300 and v_pryrost 150.5 give about 199.34.
        if (v_pryrost > 0) { xlSheet[rowIndex, 4].Value = ((double)v_preb) / v_pryrost * 100; }
        xlSheet[rowIndex, 0].Style = styleRegularWithTopBottomBorder;
        xlSheet[rowIndex, 1].Style = styleRegularWithTopBottomBorder2;
        xlSheet[rowIndex, 2].Style = styleRegularWithTopBottomBorder;
        xlSheet[rowIndex, 3].Style = styleRegularWithTopBottomBorder2;
        xlSheet[rowIndex, 4].Style = styleRegularWithTopBottomBorder2;
      }
      catch (ThreadAbortException)
      {
        // Thread aborts are rethrown without logging, instead of being turned into an error
        // message by the general handler below.
        throw;
      }
      catch (Exception ex)
      {
        // Any other failure is logged with its type and reported through the return value. Cells
        // already written stay in the sheet.
        Logger.Error("GenerateExcel(): " + ex.GetType(), ex);
        return string.Format("Błąd przy generowaniu raportu 'Miąższość drzewostanów zaprojektowanych do użytkowania przedrębnego'!");
      }
      // An empty string tells the caller the sheet was built.
      return string.Empty;
    }

    /// <summary>
    /// Zabezpiecza wartość tekstową wstawianą do zapytania SQL
    /// </summary>
    /// <param name="value">Wartość</param>
    /// <returns>string</returns>
    private static string EscapeSql(string value)
    {
      // Doubles each single quote, so O'X becomes O''X inside a quoted SQL literal. Null passes
      // through, and string.Format then writes it as an empty literal.
      return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Zwraca frazę warunku WHERE
    /// </summary>
    /// <param name="countyCd">Kod powiatu</param>
    /// <param name="districtCd">Kod nadleśnictwa</param>
    /// <param name="municipalityCd">Kod leśnictwa</param>
    /// <param name="communityCd">Kod obrębu</param>
    /// <param name="forestArea">Lista gospodarcza</param>
    /// <param name="otherArea">Pow. nieleśne</param>
    /// <param name="forAfforest">Pow. dla zalesień</param>
    /// <returns>string</returns>
    private string getWhereClause(string countyCd, string districtCd, string municipalityCd, string communityCd,
      bool forestArea, bool otherArea, bool forAfforest)
    {
      // Returns only AND-prefixed fragments, so callers place it after a WHERE that already has a
      // condition, such as WHERE 1=1.
      string whereClause = string.Empty;
      switch (communityCd)
      {
        case ("9999"):
          // Lista powierzchni leśnych (kraj)
          whereClause += " AND FA.TEMP_RAPORT = 1 ";
          break;
        case ("0000"):
          // Lista powierzchni leśnych (ekofizjografia)
          break;
        default:
          // Lista powierzchni leśnych (obręb, leśnictwo)
          break;
      }

      // forestArea and otherArea do not change this clause; the callers use them to choose the
      // view instead.
      if (forAfforest) whereClause += " AND VALU.AFFORESTATION = TRUE ";

      // Only the default scope filters on the four location codes. With 9999 or 0000, every row of
      // the view is eligible apart from the other filters.
      if (communityCd != "9999" && communityCd != "0000")
      {
        whereClause += string.Format(" AND VALU.county_cd='{0}' AND VALU.district_cd='{1}'  AND VALU.municipality_cd='{2}'  AND VALU.community_cd='{3}' ", EscapeSql(countyCd), EscapeSql(districtCd), EscapeSql(municipalityCd), EscapeSql(communityCd));
      }
      return whereClause;
    }

    /// <summary>
    /// Zwraca miąższość drzewostanów wyznaczonych
    /// pod przedrębne
    /// </summary>
    /// <param name="countyCd">Kod powiatu</param>
    /// <param name="districtCd">Kod nadleśnictwa</param>
    /// <param name="municipalityCd">Kod leśnictwa</param>
    /// <param name="communityCd">Kod obrębu</param>
    /// <param name="forestArea">Lista gospodarcza</param>
    /// <param name="otherArea">Pow. nieleśne</param>
    /// <param name="forAfforestation">Pow. dla zalesień</param>
    /// <returns>int - miąższość drzewostanów wyznaczonych 
    /// pod przedrębne</returns>
    private int getVDrzePreb(string countyCd, string districtCd, string municipalityCd, string communityCd,
      bool forestArea, bool otherArea, bool forAfforestation)
    {
      // Wybór tabeli wirtualnej (view)

      string viewName = "VIEW_AROD_LAND_USE";
      // View choice: forest only gives _LS, other only gives _NLS, and both or neither keep the
      // combined view.
      if ((forestArea) && (!otherArea)) viewName = "VIEW_AROD_LAND_USE_LS";
      if ((otherArea) && (!forestArea)) viewName = "VIEW_AROD_LAND_USE_NLS";

      string queryText;
      // The country variant adds the F_ARODES join because its where clause refers to
      // FA.TEMP_RAPORT.
      if (communityCd == "9999")
      {
        queryText = "SELECT SUM(FALU.LARGE_TIMBER_VALUE) AS V " +
                    "FROM " +
                      "(((F_AROD_LAND_USE FALU " +
                        "INNER JOIN VIEW_PREB_FL VPFL ON FALU.ARODES_INT_NUM = VPFL.ARODES_INT_NUM ) " +
                      "INNER JOIN " + viewName + " VALU ON VPFL.ARODES_INT_NUM = VALU.ARODES_INT_NUM )" +
                      "INNER JOIN F_ARODES FA ON FA.ARODES_INT_NUM = FALU.ARODES_INT_NUM ) " +

                    "WHERE 1=1 " + this.getWhereClause(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
      }
      else
      {
        // Other scopes leave out that join, since their filter uses only VALU columns.
        queryText = "SELECT SUM(FALU.LARGE_TIMBER_VALUE) AS V " +
                    "FROM " +
                      "((F_AROD_LAND_USE FALU " +
                        "INNER JOIN VIEW_PREB_FL VPFL ON FALU.ARODES_INT_NUM = VPFL.ARODES_INT_NUM ) " +
                      "INNER JOIN " + viewName + " VALU ON VPFL.ARODES_INT_NUM = VALU.ARODES_INT_NUM )" +
                    "WHERE 1=1 " + this.getWhereClause(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
      }

      // SUM over no matching rows yields NULL, which maps to 0 below; a real sum is converted to
      // int.
      object result = m_baseManager.Connection.ExecuteScalar(queryText);
      if ((result != null) && (result != DBNull.Value))
      {
        return Convert.ToInt32(result);
      }

      return 0;
    }

    /// <summary>
    /// Zwraca miąższość planowaną do pozyskania
    /// w ramach użytkowania przedrębnego
    /// </summary>
    /// <param name="countyCd">Kod powiatu</param>
    /// <param name="districtCd">Kod nadleśnictwa</param>
    /// <param name="municipalityCd">Kod leśnictwa</param>
    /// <param name="communityCd">Kod obrębu</param>
    /// <param name="forestArea">Bool - lista gospodarcza</param>
    /// <param name="otherArea">Bool - pow. nieleśne</param>
    /// <param name="forAfforestation">Bool - pow. dla zalesień</param>
    /// <returns>int - miąższość planowana do pozyskania</returns>
    private int getVPreb(string countyCd, string districtCd, string municipalityCd,
      string communityCd, bool forestArea, bool otherArea, bool forAfforestation)
    {
      // Wybór tabeli wirtualnej (view)
      string viewName = "VIEW_AROD_LAND_USE";
      if ((forestArea) && (!otherArea)) viewName = "VIEW_AROD_LAND_USE_LS";
      if ((otherArea) && (!forestArea)) viewName = "VIEW_AROD_LAND_USE_NLS";

      // F_ARODES is joined in every scope, so one query text also covers the country filter. Only
      // cue rows with measure codes CP-P, TW or TP are summed.
      string queryText = "SELECT  " +
                     "SUM(FAC.LARGE_TIMBER_VALUE) AS V " +
                     "FROM " +
                     "((F_AROD_CUE FAC " +
                         "INNER JOIN F_ARODES FA ON FA.ARODES_INT_NUM = FAC.ARODES_INT_NUM) " +
                         "INNER JOIN " + viewName + " VALU ON FA.ARODES_INT_NUM = VALU.ARODES_INT_NUM )" +
                     "WHERE FAC.MEASURE_CD IN ('CP-P','TW', 'TP') " + this.getWhereClause(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
      // Same NULL-to-0 handling as getVDrzePreb.
      object result = m_baseManager.Connection.ExecuteScalar(queryText);
      if ((result != null) && (result != DBNull.Value))
      {
        return Convert.ToInt32(result);
      }

      return 0;
    }

    /// <summary>
    /// Zwraca spodziewany przyrost bieżący drzewostanów
    /// wyznaczonych pod przedrębne
    /// </summary>
    /// <param name="countyCd">Kod powiatu</param>
    /// <param name="districtCd">Kod nadleśnictwa</param>
    /// <param name="municipalityCd">Kod leśnictwa</param>
    /// <param name="communityCd">Kod obrębu</param>
    /// <param name="forestArea">Bool - lista gospodarcza</param>
    /// <param name="otherArea">Bool - pow. nieleśne</param>
    /// <param name="forAfforestation">Bool - pow. dla zalesień</param>
    /// <returns>Double - spodziewany przyrost bieżący</returns>
    private Double getVPryrost(string countyCd, string districtCd, string municipalityCd,
      string communityCd, bool forestArea, bool otherArea, bool forAfforestation)
    {
      // Wybór tabeli wirtualnej (view)

      string viewName = "VIEW_AROD_LAND_USE";
      if ((forestArea) && (!otherArea)) viewName = "VIEW_AROD_LAND_USE_LS";
      if ((otherArea) && (!forestArea)) viewName = "VIEW_AROD_LAND_USE_NLS";

      string queryText;
      // As in getVDrzePreb, the F_ARODES join is added only when the country filter needs the FA
      // alias.
      if (communityCd == "9999")
      {
        queryText = "SELECT SUM(FSS.INCREMENT_CURRENT_AREA) AS V FROM " +
                      "(((F_STOREY_SPECIES FSS " +
                          "INNER JOIN VIEW_PREB_FL VPFL ON FSS.ARODES_INT_NUM = VPFL.ARODES_INT_NUM) " +
                        "INNER JOIN " + viewName + " VALU ON FSS.ARODES_INT_NUM = VALU.ARODES_INT_NUM ) " +
                      "INNER JOIN F_ARODES FA ON FA.ARODES_INT_NUM = VALU.ARODES_INT_NUM ) " +
                    "WHERE 1=1 " + this.getWhereClause(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
      }
      else
      {
        queryText = "SELECT SUM(FSS.INCREMENT_CURRENT_AREA) AS V FROM " +
                      "((F_STOREY_SPECIES FSS " +
                          "INNER JOIN VIEW_PREB_FL VPFL ON FSS.ARODES_INT_NUM = VPFL.ARODES_INT_NUM) " +
                        "INNER JOIN " + viewName + " VALU ON FSS.ARODES_INT_NUM = VALU.ARODES_INT_NUM )" +
                    "WHERE 1=1 " + this.getWhereClause(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation);
      }
      // Kept as a double, unlike the other two sums, so fractional increments carry into the
      // percentage in column 5.
      object result = m_baseManager.Connection.ExecuteScalar(queryText);
      if ((result != null) && (result != DBNull.Value))
      {
        return Convert.ToDouble(result);
      }

      return 0.0;
    }
  }
}
