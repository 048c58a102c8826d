/*
 * Builds one C1Excel sheet listing silviculture treatments: a merged title, a merged subtitle, a
 * two-row table header, then one row per record from a multi-table query. GenerateExcel drives
 * everything. It sets print settings and column widths, writes the title, calls getSubTitleText
 * (its own F_PARAMETER query) and GenerateExcelTableHeader, then appends getWhereClause to the
 * data query and writes the rows. Both queries run on the connection of the IDBMBaseManager passed
 * to the constructor. GenerateExcel returns an empty string on success or a Polish error message
 * on failure, and rethrows only ThreadAbortException.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;

using TalvaVo.ComponentOne.Print;
using TalvaVo.Logging;

// C1
using C1.C1Excel;
using C1.C1Preview;
using FontStyle = System.Drawing.FontStyle;
using TalvaVo.DBManager;

namespace TalvaVo.ComponentOne.Print
{
    internal class HODReport
    {            
        /// <summary> name of this report, filename will be similar to it</summary>
        public const string REPORT_NAME = "Zestawienie zabiegów hodowli lasu";

        /// <summary> name of the sheet in the Excel file</summary>
        public const string FILENAMEPATTERN = "Hodowla";

        /// <summary>
        /// Holds six widths, but only the first COLUMN_COUNT (4) are read; each one is multiplied
        /// by EXCEL_WIDTH_FACTOR, so 25 becomes a sheet width of 1250.
        /// </summary>
        private static readonly double[] COLUMN_WIDTHS_TSL = new double[]{
            25, 25, 25, 25, 25, 25
        };

        private const double EXCEL_WIDTH_FACTOR = 50;

        /// <summary> number of columns in this report </summary>
        private const int COLUMN_COUNT = 4;

        private const string DOCUMENT_FONT_NAME = "Arial Narrow";

        /// <summary> font size in header cells</summary>
        private const float HEADER_FONT_SIZE = 7;

        private const string c_bottomTopMarginUnit = "20mm";

        /// <summary>is not used because PrintDocument uses default document padding, but it's just the value of that padding</summary>
        private const string c_defaultDocumentPadding = "1mm";

        /* Table header color. */
        private Color m_headerBackColor = Color.White;

        private CommunityReportDataSet m_communityReportDataSet;
        /// <summary>
        /// Supplies the Connection used by both queries; it is set only in the constructor and must
        /// be non-null before GenerateExcel runs.
        /// </summary>
        private IDBMBaseManager m_baseManager = null;
        private PrintDocument2PreviewDialog m_printPreviewDialog = null;

        private string m_countyCd;
        private string m_districtCd;
        private string m_municipalityCd;
        private string m_communityCd;
        private string m_communityName;
        private bool m_forAfforestation;

        private const int c_excelPageHeight = 13000;
        /// <summary>
        /// Used both as the sheet's default row height and as the height of the column-number row
        /// under the header.
        /// </summary>
        private const int c_excelRowHeight = 300;

        /// <summary>
        /// baseManager is stored without a null check; a null value surfaces later, inside
        /// GenerateExcel's try block, as the returned error message.
        /// </summary>
        public HODReport(IDBMBaseManager baseManager)
        {
            m_baseManager = baseManager;
            m_headerBackColor = Color.White;
            m_printPreviewDialog = null;
        }

        /// <summary>
        /// Writes the column names at startRowIndex and the numbers 1 to COLUMN_COUNT on the row
        /// below. It adds three rows but fills only two, and the caller advances its index by
        /// exactly two.
        /// </summary>
        private void GenerateExcelTableHeader(XLSheet xlSheet, StyleEngine styleEngine, int startRowIndex)
        {
            int rowIndex = startRowIndex;

            XLStyle styleMainHeader = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 8f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);
            XLStyle styleMainHeaderTopAndBottom = styleMainHeader.Clone() as XLStyle;

            // Podziałka w nagłówku
            XLStyle styleHeader = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, 7f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", false);
            
            // Dodajemy trzy wiersze
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();
      
            xlSheet[rowIndex, 0].Value = "Rodzaj zabiegu";
            xlSheet[rowIndex, 0].Style = styleMainHeaderTopAndBottom;

            xlSheet[rowIndex, 1].Value = "Oddział";
            xlSheet[rowIndex, 1].Style = styleMainHeaderTopAndBottom;

            xlSheet[rowIndex, 2].Value = "Pododdział";
            xlSheet[rowIndex, 2].Style = styleMainHeaderTopAndBottom;

            xlSheet[rowIndex, 3].Value = "Pow [ha]";
            xlSheet[rowIndex, 3].Style = styleMainHeaderTopAndBottom;           
            
            // 1800 / 3 = 600, so the column-name row is twice as tall as c_excelRowHeight.
            xlSheet.Rows[rowIndex].Height = 1800 / 3;

            // The style is cloned so that switching to a regular font and medium top and bottom
            // borders for the number row leaves the column-name style unchanged.
            XLStyle headerColumnNumberStyle = styleMainHeaderTopAndBottom.Clone() as XLStyle;
            headerColumnNumberStyle.Font = new System.Drawing.Font(headerColumnNumberStyle.Font, FontStyle.Regular);
            headerColumnNumberStyle.BorderBottom = XLLineStyleEnum.Medium;
            headerColumnNumberStyle.BorderTop = XLLineStyleEnum.Medium;
            xlSheet.Rows[rowIndex + 1].Height = c_excelRowHeight;

            for (int column = 0; column < COLUMN_COUNT; column++)
            {
                xlSheet[rowIndex + 1, column].Value = column + 1;
                xlSheet[rowIndex + 1, column].Style = headerColumnNumberStyle;
            }
        }

       

        /// <summary>
        /// Reads ObjectFullName from the first F_PARAMETER row, or uses empty if there is no row or
        /// the value is null. It then picks the subtitle by communityCd: "9999" gives an empty
        /// subtitle, "0000" gives "dla obiektu " plus the object name, and any other code joins the
        /// codes. For example "02","05","1","0003","Abc" becomes "02/05/1/0003 - Abc".
        /// </summary>
        private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
        {
            string objectName = string.Empty;
            string sql = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";

            DataTable paramDataTable = new DataTable();
            // The whole parameter table is loaded into memory even though only its first row is
            // read.
            m_baseManager.Connection.Fill(sql, paramDataTable);
            
            using (IDataReader reader = new DataTableReader(paramDataTable))
            {
                if (reader.Read())
                {
                    // Ordinal 2 is ObjectFullName, the third selected column.
                    objectName = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                }
            }

            string subTitleText = string.Empty;

            switch (communityCd)
            {

                case "9999":
                    break;

                case "0000":
                    subTitleText = String.Format("dla obiektu {0}.", objectName);
                    break;

                default:
                    subTitleText = String.Format("{0}/{1}/{2}/{3} - {4}",
                               countyCd, districtCd, municipalityCd, communityCd, communityName);
                    break;

            }
            return subTitleText;
        }

        #region GENEROWANIE RAPORTU Z WYKORZYSTANIEM KOMPONETU C1EXCEL

        // ----------------------------------------------------------------------------------------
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
             // Wykorzystywany jest 'silnik stylów' aby unikać nadmiernej liczby stylów.
            StyleEngine styleEngine = new StyleEngine(xlSheet.Book);

            // Nazwa zakładki w pliku Excell.
            xlSheet.Name = FILENAMEPATTERN;

            // Nagłówek
            String title = REPORT_NAME ;
            
            // Ustawiamy rozmiar papieru i orientację
            xlSheet.PrintSettings.PaperKind = PaperKind.A4;
            xlSheet.PrintSettings.Landscape = true;

            // Ile stron w poszerz?
            xlSheet.PrintSettings.FitPagesAcross = 1;

            xlSheet.DefaultRowHeight = c_excelRowHeight;

            try
            {
                
                // Definiujemy szerokość komórek. Każda kolumna jest odpowiednio skalowana.
                for (int index = 0; index < COLUMN_COUNT; index++)
                {
                    // Widths are truncated to int after scaling, for example 25 * 50 = 1250.
                    xlSheet.Columns[index].Width = (int)((double)COLUMN_WIDTHS_TSL[index] * EXCEL_WIDTH_FACTOR);
                }



                // Style tytułu i podtytułu
                XLStyle styleHeader1 = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 9.0f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);
                XLStyle styleHeader2 = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 12.0f, false, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);

                int rowIndex = 0;

                xlSheet.Rows.Add();
                xlSheet.Rows.Add();

                // Merges the two rows just added across all COLUMN_COUNT columns, so the title is
                // centred over the table.
                xlSheet.MergedCells.Add(rowIndex, 0, 2, COLUMN_COUNT);
                xlSheet[rowIndex, 0].Value = title;
                for (int column = 0; column < COLUMN_COUNT; column++)
                {
                    // Every cell in the merged block gets the style, not just the top-left one, so
                    // the whole block is formatted the same way.
                    xlSheet[rowIndex, column].Style = styleHeader1;
                }

                rowIndex += 2;

                xlSheet.Rows.Add();
                xlSheet.Rows.Add();

                xlSheet.MergedCells.Add(rowIndex, 0, 2, COLUMN_COUNT);
                // This call runs a database query, so a failing connection here is also caught by
                // the catch below.
                xlSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
                for (int column = 0; column < COLUMN_COUNT; column++)
                {
                    xlSheet[rowIndex, column].Style = styleHeader2;
                }

                rowIndex += 2;

                // The layout so far is title in rows 0-1, subtitle in 2-3, column names in 4 and
                // numbers in 5; adding two here starts the data at row 6.
                GenerateExcelTableHeader(xlSheet, styleEngine, rowIndex);
                rowIndex += 2;

                // Tworzymy sobie format tekstowy. !!!
                // Parametry dla stylu: obramowanie (w sumie 4 r), rozmiar czcionki, bold, ...
                XLStyle styleText = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);
                // Obramowanie komórki, typ czcionki
                XLStyle styleNumbers = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Center, Color.White, Color.Black, "0.0000", false);

                string sqlDataFetchUsedQuery;
                // VAL(MEASURE_NR) keeps only measure numbers from 2000 to 2999. The GROUP BY
                // covers every selected column, so rows repeated by the land-use and parcel joins
                // collapse into one. The ORDER BY sorts rows by measure number, then by the area's
                // order key.
                sqlDataFetchUsedQuery = @"SELECT FAC.MEASURE_CD,
                FA.ADRESS_FOREST,
                FM.MEASURE_NR,
                FA.ORDER_KEY,
                FAC.CUTTING_AREA
                FROM ((((((F_AROD_CUE FAC INNER JOIN F_SUBAREA FS ON FAC.ARODES_INT_NUM = FS.ARODES_INT_NUM) 
                  INNER JOIN F_ARODES FA ON FA.ARODES_INT_NUM = FS.ARODES_INT_NUM )  
                  INNER JOIN F_AROD_LAND_USE FALU ON FA.ARODES_INT_NUM = FALU.ARODES_INT_NUM) 
                  INNER JOIN F_PARCEL_LAND_USE FPLU ON FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR = FALU.SHAPE_NR) 
                  INNER JOIN F_PARCEL FP ON FPLU.PARCEL_INT_NUM = FP.PARCEL_INT_NUM) 
                  INNER JOIN F_MEASURE FM ON FAC.MEASURE_CD = FM.MEASURE_CD) " +
                  @" WHERE VAL(MEASURE_NR) >=2000 AND VAL(MEASURE_NR) <3000 " + getWhereClause(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation) +
                 @" GROUP BY FAC.MEASURE_CD, FA.ADRESS_FOREST, FM.MEASURE_NR, FA.ORDER_KEY, FAC.CUTTING_AREA 
                ORDER BY FM.MEASURE_NR, FA.ORDER_KEY ";
                {
                    DataTable tableData = new DataTable();
                    // The full result set is loaded into memory before any row is written.
                    m_baseManager.Connection.Fill(sqlDataFetchUsedQuery, tableData);
                    using (IDataReader reader = new DataTableReader(tableData))
                    {
                        while (reader.Read())
                        {
                            xlSheet[rowIndex, 0].Value = reader.IsDBNull(0) ? "" : reader.GetString(0);
                            // ADRESS_FOREST is read by fixed position: characters 12-15 give the
                            // value after trimming spaces and leading zeros, so "0012" becomes
                            // "12" and "0000" becomes empty. A string shorter than 16 characters
                            // makes Substring throw, and the report then ends with the error
                            // message.
                            xlSheet[rowIndex, 1].Value = reader.IsDBNull(1) ? "" : reader.GetString(1).Substring(12, 4).Trim().TrimStart('0');
                            // Characters 18-21 of the same address are trimmed but keep their
                            // leading zeros; the address must be at least 22 characters long.
                            xlSheet[rowIndex, 2].Value = reader.IsDBNull(1) ? "" : reader.GetString(1).Substring(18, 4).Trim();
                            // The area is written as text formatted in the current culture, for
                            // example 1.5 gives "1.5000". The cell therefore holds a string, not a
                            // number, even though styleNumbers carries a numeric format.
                            xlSheet[rowIndex, 3].Value = reader.IsDBNull(4) ? "" : Convert.ToDouble(reader.GetValue(4)).ToString("0.0000");
                            xlSheet[rowIndex, 0].Style = styleText;
                            xlSheet[rowIndex, 1].Style = styleText;
                            xlSheet[rowIndex, 2].Style = styleText;
                            xlSheet[rowIndex, 3].Style = styleNumbers;
                            rowIndex++;
                        }
                    }// using (IDataReader
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Rethrowing keeps a thread abort from being turned into an ordinary error message
                // by the catch below.
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error("GenerateExcel(): " + ex.GetType(), ex);
                // Rows already written stay in the sheet; the caller sees only the returned
                // message, and the details go to the log.
                return string.Format("Błąd przy generowaniu raportu '{0}'!", REPORT_NAME); 
            }


            // An empty string signals success to the caller.
            return string.Empty;
        }
        #endregion


        /// <summary> 
        /// metoda ta zwraca klauzulę WHERE używaną do wyboru zabiegów do raportu
        /// w zależności od rodzaju powierzchni, przeznaczenia do zalesienia
        /// oraz od tego czy mamy do czynienia z jakimś indywidualnym obrębem
        /// czy zbiorczym zestawieniem
        /// </summary>
        private string getWhereClause(string countyCd, string districtCd, string municipalityCd, string communityCd, bool forestArea, bool otherArea, bool forAfforest)
        {
            string whereClause = string.Empty;

            // Each condition starts with " AND " so it can follow the fixed WHERE clause of the
            // data query directly.
            if (forAfforest)
            {
                whereClause += " AND FPLU.AFFORESTATION = TRUE ";
            }

           

            // The area-use filter applies only when exactly one of forestArea and otherArea is
            // set; both set or both clear adds no filter.
            if (forestArea && !otherArea)
	        {
		        whereClause += " AND UCASE(FPLU.AREA_USE_CD) = 'LS' ";
	        }
            if (otherArea && !forestArea)
            {
                whereClause += " AND UCASE(FPLU.AREA_USE_CD) <> 'LS' ";
            }

            // "9999" and "0000" mark summary reports, so only a specific community code restricts
            // parcels by their four location codes.
            if (communityCd != "9999" && communityCd != "0000")            
            {
                // Each code is passed through EscapeSqlValue before it is placed inside quotes in
                // the SQL text.
                whereClause += String.Format(" AND FP.county_cd='{0}' AND FP.district_cd='{1}'  AND FP.municipality_cd='{2}'  AND FP.community_cd='{3}' ", 
                    EscapeSqlValue(countyCd),
                    EscapeSqlValue(districtCd),
                    EscapeSqlValue(municipalityCd), 
                    EscapeSqlValue(communityCd));

            }

            return whereClause;
        }    

        /// <summary>
        /// Doubles every single quote so the value stays inside its SQL string literal, for example
        /// a'b becomes a''b. Null is returned unchanged, and String.Format then writes it as an
        /// empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        
        // ----------------------------------------------------------------------------------------        
    }
}
