/*
 * Builds the report of forest land without forest cover (titled REPORT_NAME) in one of two forms:
 * a ComponentOne print preview or rows on a C1Excel sheet. Both forms get their data from
 * getGroupedData, which runs one of three SQL queries chosen by the community code. It keeps only
 * rows whose super-category is "grunty leśne niezalesione" and nests them as group, oddział and
 * pododdział entries. The preview path stores the filter arguments in fields first, because the
 * table-body callback reads them from those fields. The Excel path writes the title, the
 * subtitles, a two-row header and then the detail and total rows, advancing one row index as it
 * goes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.C1Preview;
using C1.Win.C1Preview;
using C1.C1Excel;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.Configuration;
using TalvaVo.DBManager;
using TalvaVo.ForesTax;
using TalvaVo.Logging;
using TalvaVo.MathematicUtils;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary> Raport wykaz powierzchni leśnych niezalesionych
    /// </summary>
    internal class ListOfForestAreaWithoutForestsReport
    {
        /// <summary>
        /// Used as the title in both the preview and the Excel sheet.
        /// </summary>
        public const string REPORT_NAME = "Wykaz powierzchni leśnych niezalesionych";
        public const string FILENAMEPATTERN = "WykazPowLesNiezales";
        /// <summary>
        /// Widths of the three table columns (oddział/pododdział, area, area type), passed to
        /// SetColumnWidths in Generate(Document2TableReport).
        /// </summary>
        static readonly double[] COLUMN_WIDTHS = new double[3] { 20, 20, 20 };

        private const int c_addressLineLengthMax = 27;
        private const string c_addressWhitespaceChars = " ;,";
        private const string c_defaultDocumentPadding = "0.5mm";
        private const string c_defaultFontName = "Arial Narrow";
        private const string c_bottomTopMarginUnit = "20mm";
        private const int c_excelPageHeight = 12000;
        /// <summary>
        /// Default Excel row height in twips, applied to the whole sheet by the public
        /// GenerateExcel.
        /// </summary>
        private const int c_excelRowHeight = 300;
        private const int c_excelTableHeaderHeight = 1800;

        /// <summary>
        /// Background of the Excel header cells; the constructor sets it to white.
        /// </summary>
        private Color m_headerBackColor;
        private CommunityReportDataSet m_communityReportDataSet;
        /// <summary>
        /// Supplies the database connection used by every query here, and StringToSql, which quotes
        /// filter values before they go into SQL text.
        /// </summary>
        private IDBMBaseManager m_baseManager;
        /// <summary>
        /// Created on the first preview call and then reused by later calls on the same instance.
        /// </summary>
        private PrintDocument2PreviewDialog m_printPreviewDialog;

        /// <summary>
        /// The filter fields below are set by the public Generate and read back by
        /// tableReport_TableBody, which has no other way to get them.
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
        /// Only stores the manager; the report data are loaded later, each time a report is
        /// generated.
        /// </summary>
        public ListOfForestAreaWithoutForestsReport(IDBMBaseManager baseManager)
        {
            this.m_baseManager = baseManager;
            this.m_headerBackColor = Color.White;
            this.m_printPreviewDialog = null;
        }

        /// <summary>
        /// Turns the flat item list into top-level groups keyed by the group's UniqueKey. With
        /// communityCd "0000" or "9999" the query spans many communities, so there can be several
        /// groups; otherwise the WHERE clause limits it to one community.
        /// </summary>
        private SortedList<string, ListOfForestAreaReportItemGroupByWydzielenie> getGroupedData(string countyCd,
            string districtCd, string municipalityCd, string communityCd, string communityName,
            bool forestArea, bool otherArea, bool forAfforestation)
        {
            // Each item here already holds the summed area of one oddział/pododdział and area
            // type, from the "grunty leśne niezalesione" category only.
            SortedList<string, ListOfForestAreaWithoutForestsReportItem> items = getReportData(countyCd,
                districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);
            SortedList<string, ListOfForestAreaReportItemGroupByWydzielenie> retval = new SortedList<string, ListOfForestAreaReportItemGroupByWydzielenie>();
            foreach(KeyValuePair<string, ListOfForestAreaWithoutForestsReportItem> kvp in items)
            {
                // The existence check uses a key of the form district-municipality-community, e.g.
                // "01-02-0003", so only the first item of each combination creates a group.
                if(!retval.ContainsKey(string.Format("{0}-{1}-{2}", kvp.Value.DistrictCd, kvp.Value.MunicipalityCd, kvp.Value.CommunityCd)))
                {
                    // Each group receives the whole item list along with its three codes, rather
                    // than only the items that belong to it.
                    ListOfForestAreaReportItemGroupByWydzielenie item = new ListOfForestAreaReportItemGroupByWydzielenie(kvp.Value.DistrictCd, 
                        kvp.Value.MunicipalityCd, kvp.Value.CommunityCd, items);
                    retval.Add(item.UniqueKey, item);
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns the report items keyed by UniqueKey. The SQL orders rows by ORDER_KEY, but the
        /// SortedList holds and iterates them in the string order of their keys.
        /// </summary>
        private SortedList<string, ListOfForestAreaWithoutForestsReportItem> getReportData(string countyCd,
            string districtCd, string municipalityCd, string communityCd, string communityName,
            bool forestArea, bool otherArea, bool forAfforestation)
        {
            string sCmd;
            string orderByStr = "ORDER BY F_ARODES.ORDER_KEY ";
            SortedList<string, ListOfForestAreaWithoutForestsReportItem> items = new SortedList<string, ListOfForestAreaWithoutForestsReportItem>();

            // The community code picks the scope: "0000" means every parcel, "9999" every parcel
            // whose F_ARODES.TEMP_RAPORT is 1, and any other value one
            // county/district/municipality/community.
            switch (communityCd)
            {
                case "0000":
                    // Only area types with TYPE_FL = 'L' are read. Areas from F_AROD_LAND_USE are
                    // summed per community, forest address, area type and ORDER_KEY. When
                    // forAfforestation is true, only parcel land uses flagged AFFORESTATION count.
                    sCmd = @"SELECT F_PARCEL.district_cd, F_PARCEL.municipality_cd, F_PARCEL.community_cd, F_ARODES.ADRESS_FOREST, 
	                    F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME, F_AREA_TYPE_DIC.GROUP_CATEGORY_NR,  
	                    F_AREA_TYPE_DIC.SUPERGR_CAT_NAME, SUM(F_AROD_LAND_USE.AROD_LAND_USE_AREA) AS SUB_AREA, F_ARODES.ORDER_KEY
                        FROM (((((F_PARCEL  
                        INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)
                        INNER JOIN F_AROD_LAND_USE ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)
                        INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)
                        INNER JOIN F_SUBAREA ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)
                        INNER JOIN F_AREA_TYPE_DIC ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)
                        WHERE F_AREA_TYPE_DIC.TYPE_FL = 'L'" +
                    (forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION = TRUE " : "") +
                    " GROUP BY F_PARCEL.district_cd, F_PARCEL.municipality_cd, F_PARCEL.community_cd, F_ARODES.ADRESS_FOREST, " +
                    " F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME, F_AREA_TYPE_DIC.GROUP_CATEGORY_NR, " +
                    " F_AREA_TYPE_DIC.SUPERGR_CAT_NAME, F_ARODES.ORDER_KEY " + orderByStr;
                    break;
                case "9999": //Z zestawienia należy wyłączyć grunty (subpowierzchnie), dla których wartość pola ARODES.TEMP_RAPORT = 0.
                    // Same query as the "0000" case with one extra condition, F_ARODES.TEMP_RAPORT
                    // = 1, so subareas with TEMP_RAPORT 0 are left out as the comment above says.
                    sCmd = @"SELECT F_PARCEL.district_cd, F_PARCEL.municipality_cd, F_PARCEL.community_cd, F_ARODES.ADRESS_FOREST, 
	F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME, F_AREA_TYPE_DIC.GROUP_CATEGORY_NR,  
	F_AREA_TYPE_DIC.SUPERGR_CAT_NAME, SUM(F_AROD_LAND_USE.AROD_LAND_USE_AREA) AS SUB_AREA, F_ARODES.ORDER_KEY
FROM (((((F_PARCEL  
INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)
INNER JOIN F_AROD_LAND_USE ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)
INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)
INNER JOIN F_SUBAREA ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)
INNER JOIN F_AREA_TYPE_DIC ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)
WHERE F_AREA_TYPE_DIC.TYPE_FL = 'L'
    AND F_ARODES.TEMP_RAPORT = 1" +
(forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION = TRUE " : "") +
" GROUP BY F_PARCEL.district_cd, F_PARCEL.municipality_cd, F_PARCEL.community_cd, F_ARODES.ADRESS_FOREST, " +
" F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME, F_AREA_TYPE_DIC.GROUP_CATEGORY_NR, " +
    " F_AREA_TYPE_DIC.SUPERGR_CAT_NAME, F_ARODES.ORDER_KEY " + orderByStr;
                    break;
                default:
                    // The {0}–{3} placeholders are filled in below by String.Format with values
                    // already passed through StringToSql.
                    sCmd = @"SELECT F_PARCEL.district_cd, F_PARCEL.municipality_cd, F_PARCEL.community_cd, F_ARODES.ADRESS_FOREST, 
	                    F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME, F_AREA_TYPE_DIC.GROUP_CATEGORY_NR,  
	                    F_AREA_TYPE_DIC.SUPERGR_CAT_NAME, SUM(F_AROD_LAND_USE.AROD_LAND_USE_AREA) AS SUB_AREA, F_ARODES.ORDER_KEY
                        FROM (((((F_PARCEL  
                        INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)
                        INNER JOIN F_AROD_LAND_USE ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)
                        INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)
                        INNER JOIN F_SUBAREA ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)
                        INNER JOIN F_AREA_TYPE_DIC ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)
                        WHERE F_AREA_TYPE_DIC.TYPE_FL = 'L'
                         AND F_PARCEL.county_cd={0}
                        AND F_PARCEL.district_cd={1}
                    AND F_PARCEL.municipality_cd={2}
                    AND F_PARCEL.community_cd={3}" +
                (forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION = TRUE " : " ") +
                " GROUP BY F_PARCEL.district_cd, F_PARCEL.municipality_cd, F_PARCEL.community_cd, F_ARODES.ADRESS_FOREST, " +
                    " F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME, F_AREA_TYPE_DIC.GROUP_CATEGORY_NR, " +
                    " F_AREA_TYPE_DIC.SUPERGR_CAT_NAME, F_ARODES.ORDER_KEY " + orderByStr;

                    // Values go in the order county, district, municipality, community, matching
                    // placeholders {0} to {3}.
                    sCmd = String.Format(sCmd, new Object[]{
                        m_baseManager.StringToSql(countyCd),
                        m_baseManager.StringToSql(districtCd),
                        m_baseManager.StringToSql(municipalityCd),
                        m_baseManager.StringToSql(communityCd)});
                    break;
            }

            // The whole result set is loaded into memory, and a DataTableReader is then used to
            // walk through it.
            DataTable table = new DataTable();
            m_baseManager.Connection.Fill(sCmd, table);
            using (IDataReader reader = new DataTableReader(table))
            {
                while (reader.Read())
                {
                    // The item's UniqueKey comes from these five codes; rows sharing it are merged
                    // below.
                    ListOfForestAreaWithoutForestsReportItem item = new ListOfForestAreaWithoutForestsReportItem(
                        ReportUtils.Null2String(reader, "district_cd"),
                        ReportUtils.Null2String(reader, "municipality_cd"),
                        ReportUtils.Null2String(reader, "community_cd"),
                        ReportUtils.Null2String(reader, "ADRESS_FOREST"),
                        ReportUtils.Null2String(reader, "AREA_TYPE_CD"));

                    // Rows of any other super-category are dropped. The name is trimmed and
                    // compared ignoring case under the current culture.
                    if (ReportUtils.Null2String(reader, "SUPERGR_CAT_NAME").Trim().Equals("grunty leśne niezalesione" ,StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A repeated key only adds one more area value to the existing item; the
                        // name, group number and category stay those of the first row read.
                        if (items.ContainsKey(item.UniqueKey))
                        {
                            items[item.UniqueKey].Powierzchnie.Add(ReportUtils.Null2Dbl(reader, "SUB_AREA"));
                        }
                        else
                        {
                            item.RodzajPowierzchniNazwa = ReportUtils.Null2String(reader, "AREA_TYPE_NAME");
                            item.RodzajPowierzchniGrNumer = ReportUtils.Null2Int(reader, "GROUP_CATEGORY_NR");
                            item.RodzajPowierzchniPodkategoria = ReportUtils.Null2String(reader, "SUPERGR_CAT_NAME");
                            item.Powierzchnie.Add(ReportUtils.Null2Dbl(reader, "SUB_AREA"));
                            items.Add(item.UniqueKey, item);
                        }
                    }
                }
            }
            return items;
        }

        #region Generacja raportu

        /// <summary>
        /// Shows the report in a modal preview dialog owned by owner. It always returns an empty
        /// string; exceptions from generation are not caught here and reach the caller once the
        /// document has been disposed.
        /// </summary>
        public string Generate(IWin32Window owner, CommunityReportDataSet communityReportDataSet, string countyCd, 
            string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, 
            bool otherArea, bool forAfforestation)
        {
            Document2TableReport tableReport = new Document2TableReport();
            C1PrintDocument document = new DefaultPrintDocument2().Document;

            // These fields must be set before this.Generate(tableReport) runs, because
            // tableReport_TableBody reads the filters from them during GenerateReport.
            this.m_communityReportDataSet = communityReportDataSet;
            this.m_countyCd = countyCd;
            this.m_districtCd = districtCd;
            this.m_municipalityCd = municipalityCd;
            this.m_communityCd = communityCd;
            this.m_communityName = communityName;
            this.m_forestArea = forestArea;
            this.m_otherArea = otherArea;
            this.m_forAfforestation = forAfforestation;

            // Mm becomes the default unit for the document, which is the unit used by the margin
            // and padding strings below.
            document.DefaultUnit = UnitTypeEnum.Mm;
            PageLayout pageLayout = document.PageLayouts.Default;
            // Creates a default page layout when the document has none, so that the page settings
            // below have an object to change.
            if (pageLayout == null)
            {
                pageLayout = new PageLayout();
                document.PageLayouts.Default = pageLayout;
            }
            C1.C1Preview.C1PageSettings pageSettings = pageLayout.PageSettings;
            // Landscape page with 20 mm top and bottom margins; the side margins keep their
            // defaults.
            pageSettings.Landscape = true;
            pageSettings.TopMargin = new C1.C1Preview.Unit(c_bottomTopMarginUnit);
            pageSettings.BottomMargin = new C1.C1Preview.Unit(c_bottomTopMarginUnit);
            document.Style.Padding.All = new C1.C1Preview.Unit(c_defaultDocumentPadding);
            tableReport.Document = document;
            try
            {
                this.Generate(tableReport);
                // The dialog is created only once and kept for later calls; each call only swaps
                // in the new document.
                if (this.m_printPreviewDialog == null)
                {
                    this.m_printPreviewDialog = new PrintDocument2PreviewDialog();
                }
                this.m_printPreviewDialog.Document = document;
                // ShowDialog blocks until the user closes the preview, so the document is disposed
                // only after it is no longer shown.
                this.m_printPreviewDialog.ShowDialog(owner);
            }
            finally
            {
                document.Dispose();
            }
            return string.Empty;
        }

        /// <summary>
        /// Sets up the sheet's print options, adds three columns and writes the report from row 0.
        /// It returns an empty string on success and an error message on failure. Its
        /// doubleSidedMode argument is not forwarded: the inner call always passes false.
        /// </summary>
        public string GenerateExcel(C1.C1Excel.XLSheet xSheet, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd,
            string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, bool doubleSidedMode)
        {
            StyleEngine seHelper = new StyleEngine(xSheet.Book);
            xSheet.DefaultRowHeight = c_excelRowHeight;
            xSheet.Name = "WykazPow";
            xSheet.PrintSettings.Landscape = true;
            // One page across, so all three columns print on a single page width.
            xSheet.PrintSettings.FitPagesAcross = 1;
            xSheet.PrintSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
            xSheet.PrintSettings.MarginTop = 0.6;
            xSheet.PrintSettings.MarginBottom = 0.4;
            xSheet.PrintSettings.MarginRight = 0.6;

            // Three columns, one for each report column; the inner GenerateExcel reads the count
            // back from xSheet.Columns.Count.
            int columnCount = 3;
            for (int i = columnCount; i > 0; i--)
            {
                xSheet.Columns.Add();
            }
            try
            {

                int rowIndex = 0;
                GenerateExcel(xSheet, seHelper, communityReportDataSet,
                    countyCd, districtCd, municipalityCd, 
                    communityCd, communityName, forestArea, otherArea, forAfforestation,
                    ref rowIndex, false);

            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception x)
            {
                // Any other error is logged and turned into a user-facing message; rows already
                // written stay on the sheet.
                Logger.Error("GenerateExcel(1)", x);
                return "Błąd podczas generowania raportu!";
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes the table header across rows startRowIndex and startRowIndex + 1. It adds only
        /// one row, so the caller must already have added the rows those indexes need.
        /// </summary>
        private void GenerateExcelTableHeader(XLSheet xSheet, StyleEngine styleEngine, int startRowIndex)
        {
            XLStyle headerStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 8.0F, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);
            XLStyle headerStyleSmall = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7.2F, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);

            xSheet.Rows.Add();
            int rIndex = startRowIndex;
            // The first row gets height 500 in twips. Because each header cell spans two rows, the
            // merged cell is taller still.
            xSheet.Rows[rIndex].Height = 500; // na pojedynczy wiersz 2 wiersze wysokości

            // Each column heading is a 2-row by 1-column merge. The lower cell gets the same
            // bordered style so the border of the merged area is drawn completely.
            xSheet.MergedCells.Add(rIndex, 0, 2, 1);
            xSheet[rIndex, 0].Value = "Oddział/Pododdział";
            xSheet[rIndex, 0].Style = headerStyle;
            xSheet[rIndex + 1, 0].Style = headerStyle;

            xSheet.MergedCells.Add(rIndex, 1, 2, 1);
            xSheet[rIndex, 1].Value = "Powierzchnia wyłączenia [ha]";
            xSheet[rIndex, 1].Style = headerStyle;
            xSheet[rIndex + 1, 1].Style = headerStyle;

            xSheet.MergedCells.Add(rIndex, 2, 2, 1);
            xSheet[rIndex, 2].Value = "Rodzaj powierzchni";
            xSheet[rIndex, 2].Style = headerStyle;
            xSheet[rIndex + 1, 2].Style = headerStyle;
        }

        /// <summary>
        /// Builds the "as of" subtitle from F_PARAMETER.DbValidityYearFrom. For example, 2015 gives
        /// "Stan na: 2015-01-01". A null, DBNull or out-of-range year gives a line of dots to fill
        /// in by hand.
        /// </summary>
        private String getSubTitle2Text()
        {
            int p = 0;
            string subtitle = "";
            object v = m_baseManager.Connection.ExecuteScalar("SELECT DbValidityYearFrom FROM F_PARAMETER");
            if (v != null && v != System.DBNull.Value)
            {
                // Convert.ToInt32 throws if the stored value cannot be converted to an integer.
                p = System.Convert.ToInt32(v);
            }
            // Only years from 2001 to 2999 count as valid; 0 from a missing value falls to the
            // else branch.
            if ((p > 2000) && (p < 3000))
            {
                subtitle = "Stan na: " + p.ToString().Trim() + "-01-01";
            }
            else
            {
                subtitle = "Stan na: .......................";
            }
            return subtitle;
        }

        /// <summary>
        /// Builds the scope subtitle. For "9999" it is empty; for "0000" it names the object from
        /// F_PARAMETER. Otherwise it lists the codes, e.g. "Obiekt (obr. ewid.): 12/03/2/0005 -
        /// Name".
        /// </summary>
        private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd,
            string communityName)
        {
            string inObjectName = string.Empty;
            string sCmd = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";

            DataTable table = new DataTable();
            m_baseManager.Connection.Fill(sCmd, table);
            using (IDataReader reader = new DataTableReader(table))
            {
                if (reader.Read())
                {
                    // Column 2 is ObjectFullName, read from the first F_PARAMETER row only; if
                    // there is no row or the value is null, the name stays empty.
                    inObjectName = (reader.IsDBNull(2) ? string.Empty : reader.GetString(2));
                }
            }

            string subtitle = string.Empty;
            switch (communityCd)
            {
                case "9999" : break;
                case "0000":
                    subtitle = string.Format(@"dla obiektu {0}.", inObjectName);
                    break;
                default:
                    subtitle = string.Format(@"Obiekt (obr. ewid.): {0}/{1}/{2}/{3} - {4}", countyCd,
                        districtCd, municipalityCd, communityCd, communityName);
                    break;
            }
            return subtitle;
        }

        /// <summary>
        /// Writes one report block starting at rowIndex and leaves rowIndex just past the last row
        /// written, so a caller could stack further blocks after it. It runs getGroupedData, so
        /// every call queries the database again.
        /// </summary>
        private void GenerateExcel(XLSheet xSheet, StyleEngine styleEngine, CommunityReportDataSet communityReportDataSet,
            string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, 
            bool forestArea, bool otherArea, bool forAfforestation, ref int rowIndex, bool doubleSidedMode)
        {
            // The starting row is saved before rowIndex starts moving; it is used only to test
            // whether this block begins below row 0.
            int xr = rowIndex;
            int columnCount = xSheet.Columns.Count;
            // int.Parse throws FormatException for a community code that is not numeric, so this
            // path needs numeric codes such as "0000" or "9999".
            int intCommunityCd = int.Parse(communityCd);

            string caption = REPORT_NAME;
            int columnIndex;
            int xi = 1;
            SortedList<string, ListOfForestAreaReportItemGroupByWydzielenie> items =
                getGroupedData(countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);

            XLStyle reportHeaderStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                13F, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);
            XLStyle smallHeaderStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                9F, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center, Color.White, Color.Black, "@", true);

            // Column widths are set only for a block that starts at row 0, so stacked blocks keep
            // the widths chosen by the first one. Each of the three columns gets 2000 twips; 800
            // applies to any column past index 2.
            if (rowIndex == 0)
            {
                for (columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    int colWidth = 800;
                    switch (columnIndex)
                    {
                        case 0: colWidth = 2000; break;
                        case 1: colWidth = 2000; break;
                        case 2: colWidth = 2000; break;
                    }
                    xSheet.Columns[columnIndex].Width = colWidth;
                }
            }
            // The rows are added to the sheet before cells in them are styled or merged.
            xSheet.Rows.Add();
            xSheet.Rows.Add();

            // The title is merged across two rows and every column. Each cell in both rows is
            // styled so the whole merged area shares one style.
            xSheet.MergedCells.Add(rowIndex, 0, 2, columnCount);
            xSheet[rowIndex, 0].Value = caption;
            for (columnIndex = 0; columnIndex < columnCount; columnIndex++)
            {
                xSheet[rowIndex, columnIndex].Style = reportHeaderStyle;
            }

            rowIndex++;
            for (columnIndex = 0; columnIndex < columnCount; columnIndex++)
            {
                xSheet[rowIndex, columnIndex].Style = reportHeaderStyle;
            }

            rowIndex++;
            xSheet.Rows.Add();
            xSheet.Rows.Add();
            // The first subtitle (scope) sits in a one-row merge across all columns, and the "as
            // of" subtitle goes in the row below.
            xSheet.MergedCells.Add(rowIndex, 0, 1, columnCount);
            xSheet[rowIndex, 0].Style = smallHeaderStyle;
            xSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
            for (columnIndex = 0; columnIndex < columnCount; columnIndex++)
            {
                xSheet[rowIndex, columnIndex].Style = smallHeaderStyle;
            }

            rowIndex++;
            xSheet.MergedCells.Add(rowIndex, 0, 1, columnCount);
            xSheet[rowIndex, 0].Value = getSubTitle2Text();
            for (columnIndex = 0; columnIndex < columnCount; columnIndex++)
            {
                xSheet[rowIndex, columnIndex].Style = smallHeaderStyle;
            }
            rowIndex++;
            xSheet.Rows.Add();
            xSheet.Rows.Add();

            // The table header takes two rows, so rowIndex then moves past both.
            GenerateExcelTableHeader(xSheet, styleEngine, rowIndex);
            rowIndex += 2;

            int itemCount = items.Count;
            // With no items the sheet ends after the header, with no detail rows and no "Razem:"
            // total row.
            if (itemCount > 0)
            {
                // Area cells use the number format "0.0000", so the sheet keeps real numbers shown
                // with four decimals.
                XLStyle intddStyleCenter = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.None, XLLineStyleEnum.Dotted, 7F, false, false,
                    XLAlignHorzEnum.Right, XLAlignVertEnum.Top, Color.White, Color.Black, "0.0000", false);
                XLStyle intddStyleCenterInt = intddStyleCenter.Clone() as XLStyle;
                intddStyleCenterInt.Format = "0";

                XLStyle numberStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7F, true, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Top,
                    Color.WhiteSmoke, Color.Black, "0.0000", false);
                XLStyle textStyle1 = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.None, XLLineStyleEnum.Dotted, 7F, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Top,
                    Color.White, Color.Black, "@", true);
                XLStyle textStyle2 = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7F, true, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Top,
                    Color.WhiteSmoke, Color.Black, "@", true);

                // i1 and i2 only record the start row and the header height offset; nothing below
                // reads them.
                int i1 = xr;
                int i2 = 0;
                if (i1 > 0)
                {
                    i2 += c_excelTableHeaderHeight;
                }
                double totalAreaSum = 0;
                foreach (KeyValuePair<string, ListOfForestAreaReportItemGroupByWydzielenie> wydzielenie in items)
                {
                    foreach (KeyValuePair<string, ListOfForestAreaReportItemGroupByOddzial> oddzial in wydzielenie.Value.Items)
                    {
                        foreach (KeyValuePair<string, ListOfForestAreaWithoutForestsReportItem> pododdzial in oddzial.Value.Items)
                        {
                            xSheet[rowIndex, 0].Style = textStyle1;
                            string strt0 = pododdzial.Value.Oddzial;
                            // The oddział code for display drops its first two characters and then
                            // its leading zeros. For example, "010012" becomes "0012" and then
                            // "12". A code of exactly two characters is not cut, so "00" ends up
                            // as an empty string.
                            if (strt0.Length > 2)
                            {
                                strt0 = strt0.Substring(2);
                            }
                            strt0 = strt0.TrimStart("0".ToCharArray()); //Do wyświetlenia zbędne są wiodące zera.
                            xSheet[rowIndex, 0].Value = string.Format("{0} {1}", strt0, pododdzial.Value.Pododdzial);
                            xSheet[rowIndex, 1].Style = intddStyleCenter;
                            // The value stored is the item's SumaPowierzchni as a number, so Excel
                            // can add it up; the cell style controls how it looks.
                            xSheet[rowIndex, 1].Value = pododdzial.Value.SumaPowierzchni;
                            xSheet[rowIndex, 2].Style = textStyle1;
                            xSheet[rowIndex, 2].Value = pododdzial.Value.RodzajPowierzchni;
                            rowIndex++;
                        }
                        // Each oddział ends with a bold subtotal row whose code is shortened in
                        // the same way as in the detail rows.
                        string oddzialMinimalCode = oddzial.Value.OddzialCd;
                        if (oddzialMinimalCode.Length > 2)
                        {
                            oddzialMinimalCode = oddzialMinimalCode.Substring(2);
                        }
                        oddzialMinimalCode = oddzialMinimalCode.TrimStart("0".ToCharArray()); //Do wyświetlenia zbędne są wiodące zera.
                        xSheet[rowIndex, 0].Style = textStyle2;
                        xSheet[rowIndex, 0].Value = string.Format("Razem oddział {0}:", oddzialMinimalCode);
                        xSheet[rowIndex, 1].Style = numberStyle;
                        xSheet[rowIndex, 1].Value = oddzial.Value.SumaPowierzchni;
                        xSheet[rowIndex, 2].Style = textStyle2; ;
                        xSheet[rowIndex, 2].Value = "";
                        rowIndex++;
                    }

                    // A per-community subtotal row appears only in the "0000" and "9999" modes,
                    // where the report can cover several communities.
                    if (communityCd == "0000" || communityCd == "9999")
                    {
                        xSheet[rowIndex, 0].Style = textStyle2;
                        xSheet[rowIndex, 0].Value = string.Format("Razem {0}:", wydzielenie.Value.CommunityCd);
                        xSheet[rowIndex, 1].Style = numberStyle;
                        xSheet[rowIndex, 1].Value = wydzielenie.Value.SumaPowierzchni;
                        xSheet[rowIndex, 2].Style = textStyle2; ;
                        xSheet[rowIndex, 2].Value = "";
                        rowIndex++;
                    }
                    // The grand total adds up the group sums, not the individual detail rows.
                    totalAreaSum += wydzielenie.Value.SumaPowierzchni;
                }

                xSheet[rowIndex, 0].Style = textStyle2;
                xSheet[rowIndex, 0].Value = "Razem:";
                xSheet[rowIndex, 1].Style = numberStyle;
                xSheet[rowIndex, 1].Value = totalAreaSum;
                xSheet[rowIndex, 2].Style = textStyle2; ;
                xSheet[rowIndex, 2].Value = "";
                rowIndex++;
            }

            // xi is fixed at 1, so this branch runs whenever doubleSidedMode is true. It puts a
            // page break after the last written row and skips one row.
            if (doubleSidedMode && (xi % 2) == 1)
            {
                xSheet.Rows[rowIndex - 1].PageBreak = true;
                rowIndex++;
            }
        }
        #endregion

        #region Drukowanie raportu

        /// <summary> Generuje raport
        /// </summary>
        private void Generate(Document2TableReport tableReport)
		{
            // Sets up the shared table report (column widths, a 14 pt bold title in the current
            // title font, centred headers), then attaches the two rendering callbacks that fill
            // the header and the body.
            tableReport.SetColumnWidths(COLUMN_WIDTHS);
			tableReport.ReportTitleText = REPORT_NAME;
			tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14f, FontStyle.Bold);
            tableReport.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // The callbacks are instance methods, so they can read the filter fields stored by the
            // public Generate.
            tableReport.TableHeaderRendering = new TableRenderingEventHandler(this.tableReport_TableHeader);
			tableReport.TableBodyRendering = new TableRenderingEventHandler(this.tableReport_TableBody);
			try
			{
				tableReport.GenerateReport();
			}
			finally
			{
				// Both callbacks are detached in finally, so the table report does not keep them
				// after generation, whether GenerateReport succeeds or throws.
				tableReport.TableHeaderRendering = null;
				tableReport.TableBodyRendering = null;
			}
		}

        /// <summary>
        /// Builds the same three column headings as the Excel header. Each heading spans two
        /// inserted rows of 7 units default height.
        /// </summary>
        private void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
        {

            ITableRenderer tableRenderer = args.TableRenderer;

            // headerSmallCellStyle is created but no cell uses it; every heading uses
            // headerCellStyle.
            ICellStyle headerCellStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 8f, FontStyle.Bold),
                System.Drawing.ContentAlignment.MiddleCenter, true);
            ICellStyle headerSmallCellStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 7f, FontStyle.Bold),
                System.Drawing.ContentAlignment.MiddleCenter, true);

            int firstRow = 0;
            tableRenderer.SetDefaultRowHeight(7);
            tableRenderer.InsertRows(firstRow, 2);

            // MergeRows joins rows 0 and 1 of each column into one heading cell.
            tableRenderer.MergeRows(firstRow, 0, 2);
            tableRenderer.SetCellText(firstRow, 0, "Oddział/Pododdział");
            tableRenderer.SetCellStyle(firstRow, 0, headerCellStyle);

            tableRenderer.MergeRows(firstRow, 1, 2);
            tableRenderer.SetCellText(firstRow, 1, "Powierzchnia wyłączenia [ha]");
            tableRenderer.SetCellStyle(firstRow, 1, headerCellStyle);

            tableRenderer.MergeRows(firstRow, 2, 2);
            tableRenderer.SetCellText(firstRow, 2, "Rodzaj powierzchni");
            tableRenderer.SetCellStyle(firstRow, 2, headerCellStyle);
        }

		/// <summary>
		/// Fills the table body with detail, oddział subtotal, community subtotal and grand-total
		/// rows, in the same order as the Excel path. It queries the database again through
		/// getGroupedData, using the fields stored by the public Generate.
		/// </summary>
		private void tableReport_TableBody(object sender, TableRenderingEventArgs args)
		{

            ITableRenderer tableRenderer = args.TableRenderer;
            
            //Zwiększane na potrzeby renderowania tabeli.
            Document2TableRenderer docRenderer = tableRenderer as Document2TableRenderer;
            // AutoAddRows lets the renderer grow as rows past its current end are written; it is
            // set only when the renderer is a Document2TableRenderer.
            if(docRenderer != null)
            {
                docRenderer.AutoAddRows = true;
            }
            tableRenderer.SetDefaultRowHeight(5.2);

            // All body text uses 6 pt Arial Narrow. Numbers are right-aligned, text left-aligned,
            // and total rows bold.
            ICellStyle normalIntDecsRight = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6f, FontStyle.Regular), System.Drawing.ContentAlignment.TopRight, true);
            ICellStyle normalTextLeft = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6f, FontStyle.Regular), System.Drawing.ContentAlignment.TopLeft, true);

            ICellStyle boldIntDecsRight = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6f, FontStyle.Bold), System.Drawing.ContentAlignment.TopRight, true);
            ICellStyle boldTextLeft = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6f, FontStyle.Bold), System.Drawing.ContentAlignment.TopLeft, true);

            SortedList<string, ListOfForestAreaReportItemGroupByWydzielenie> items =
                getGroupedData(m_countyCd, m_districtCd, m_municipalityCd,
                    m_communityCd, m_communityName, m_forestArea, m_otherArea, m_forAfforestation);

            int rowIndex = 0;
            double totalPowSum = 0;
            foreach (KeyValuePair<string, ListOfForestAreaReportItemGroupByWydzielenie> wydzielenie in items)
            {
                foreach (KeyValuePair<string, ListOfForestAreaReportItemGroupByOddzial> oddzial in wydzielenie.Value.Items)
                {
                    foreach (KeyValuePair<string, ListOfForestAreaWithoutForestsReportItem> pododdzial in oddzial.Value.Items)
                    {
                        tableRenderer.SetCellStyle(rowIndex, 0, normalTextLeft);
                        // Unlike the Excel path, the oddział code is printed in full, without
                        // cutting its first two characters or its leading zeros.
                        tableRenderer.SetCellText(rowIndex, 0, string.Format("{0} {1}", pododdzial.Value.Oddzial, pododdzial.Value.Pododdzial));
                        tableRenderer.SetCellStyle(rowIndex, 1, normalIntDecsRight);
                        // Areas are turned into text with four decimals through
                        // ReportUtils.FormatNumber.
                        tableRenderer.SetCellText(rowIndex, 1, ReportUtils.FormatNumber(pododdzial.Value.SumaPowierzchni, 4));
                        tableRenderer.SetCellStyle(rowIndex, 2, normalTextLeft);
                        tableRenderer.SetCellText(rowIndex, 2, pododdzial.Value.RodzajPowierzchni);
                        rowIndex++;
                    }
                    tableRenderer.SetCellStyle(rowIndex, 0, boldTextLeft);
                    tableRenderer.SetCellText(rowIndex, 0, string.Format("Razem oddział {0}:", oddzial.Value.OddzialCd));
                    tableRenderer.SetCellStyle(rowIndex, 1, boldIntDecsRight);
                    tableRenderer.SetCellText(rowIndex, 1, ReportUtils.FormatNumber(oddzial.Value.SumaPowierzchni, 4));
                    tableRenderer.SetCellStyle(rowIndex, 2, boldTextLeft);
                    tableRenderer.SetCellText(rowIndex, 2, "");
                    rowIndex++;
                }

                // As in Excel, the per-community subtotal appears only in the "0000" and "9999"
                // modes.
                if (m_communityCd == "0000" || m_communityCd == "9999")
                {
                    tableRenderer.SetCellStyle(rowIndex, 0, boldTextLeft);
                    tableRenderer.SetCellText(rowIndex, 0, string.Format("Razem {0}:", wydzielenie.Value.CommunityCd));
                    tableRenderer.SetCellStyle(rowIndex, 1, boldIntDecsRight);
                    tableRenderer.SetCellText(rowIndex, 1, ReportUtils.FormatNumber(wydzielenie.Value.SumaPowierzchni, 4));
                    tableRenderer.SetCellStyle(rowIndex, 2, boldTextLeft);
                    tableRenderer.SetCellText(rowIndex, 2, "");
                    rowIndex++;
                }
                totalPowSum += wydzielenie.Value.SumaPowierzchni;
            }
            // The "Razem:" row is written even when there are no items, in which case it shows a
            // total of 0 formatted to four decimals.
            tableRenderer.SetCellStyle(rowIndex, 0, boldTextLeft);
            tableRenderer.SetCellText(rowIndex, 0, "Razem:");
            tableRenderer.SetCellStyle(rowIndex, 1, boldIntDecsRight);
            tableRenderer.SetCellText(rowIndex, 1, ReportUtils.FormatNumber(totalPowSum, 4));
            tableRenderer.SetCellStyle(rowIndex, 2, boldTextLeft);
            tableRenderer.SetCellText(rowIndex, 2, "");
            rowIndex++;
        }

        #endregion
    }
}
