/*
 * Builds a one-table Excel sheet for the annual-cut ("etat") report with the C1Excel library. It
 * also holds helpers that escape quoted SQL values and build a filter fragment. GenerateExcel sets
 * the page, writes a merged title and a subtitle, and calls GenerateExcelTableHeader for three
 * header rows. It then fills one data row with figures read by scalar queries on F_ETAT through
 * the database manager given to the constructor. Which queries run depends on the community code
 * and the three area flags. The row layout is tracked in a running row counter, so the order of
 * these steps decides where each block lands.
 */
using C1.C1Excel;
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using C1.Win.C1TrueDBGrid;
using System.Windows.Forms;
using System.Runtime.Remoting.Metadata;
using System.Linq;
using TalvaVo.DBManager;
using TalvaVo.Logging;

namespace TalvaVo.ComponentOne.Print
{
    class EtatReport
    { 
        /// <summary>
        /// Written as the sheet title into the merged cell at row 0, spanning two rows and all
        /// columns.
        /// </summary>
        public const string REPORT_NAME = "Etaty oraz maksymalne miąższości do pozyskania w użytkowaniu rębnym";
        /// <summary>
        /// Assigned as the worksheet name in GenerateExcel.
        /// </summary>
        public const string FILENAMEPATTERN = "Etaty";
        /// <summary>
        /// Each entry is multiplied by EXCEL_WIDTH_FACTOR and cast to int, so every column gets a
        /// width of 25 * 50 = 1250. The width loop indexes this array once per column up to
        /// COLUMN_COUNT, so it must hold at least that many entries.
        /// </summary>
        private static readonly double[] COLUMN_WIDTHS_TSL = { 25.00, 25, 25, 25, 25, 25 };
        private const double EXCEL_WIDTH_FACTOR = 50.00;
        /// <summary>
        /// Drives the merge widths, the styling loops and the numbered header row, and must match
        /// the six headings and data cells written by index.
        /// </summary>
        private const int COLUMN_COUNT = 6;
        private const string DOCUMENT_FONT_NAME = "Arial Narrow";
        private const float HEADER_FONT_SIZE = 7.0f;
        private const string c_bottomTopMarginUnit = "20mm";
        private const string c_defaultDocumentPadding = "1mm";
        // height of the excel page (each of five excel pages per table)
        private const int c_excelPageHeight = 13000;
        // fixed height of one regular row 
        private const int c_excelRowHeight = 300;
        // data grid bckcolor
        private Color m_headerBackColor;

        private CommunityReportDataSet m_communityReportDataSet;
        /// <summary>
        /// Source of the connection used by every query in this class: the F_PARAMETER read for the
        /// subtitle and all F_ETAT scalar queries.
        /// </summary>
        private IDBMBaseManager m_baseManager;
        private PrintDocument2PreviewDialog m_printPreviewDialog;

        private string m_countyCd;
        private string m_districtCd;
        private string m_municipalityCd;
        private string m_communityCd;
        private string m_communityName;
        private bool m_forAfforestation;

        /// <summary>
        /// Only stores the manager and sets the header background to white; no query runs until a
        /// generate method is called.
        /// </summary>
        public EtatReport(IDBMBaseManager baseManager)
        {
            m_baseManager = baseManager;
            this.m_headerBackColor = Color.White;
            this.m_printPreviewDialog = null;
        }
        /// <summary>
        /// Writes three rows starting at startRowIndex: six long column headings, a "m3 brutto"
        /// unit row merged across the table, and a row numbering the columns 1 to 6. The caller
        /// must advance its row counter by three afterwards, as GenerateExcel does.
        /// </summary>
        private void GenerateExcelTableHeader(XLSheet xlSheet, StyleEngine styleEngine, int startRowIndex)
        {
           
           
                // All header cells are addressed relative to this index, so the header can sit
                // anywhere on the sheet.
                int i = startRowIndex;  // row index

                // excel styles for (rotated) column header cell
                XLStyle xlsColHeaderStyle =
                        styleEngine.getStyle(XLLineStyleEnum.Thin,
                                             XLLineStyleEnum.Thin,
                                             XLLineStyleEnum.Thin,
                                             XLLineStyleEnum.Thin,
                                             8.0f, true,
                                             false,
                                             XLAlignHorzEnum.Center,
                                             XLAlignVertEnum.Center,
                                             m_headerBackColor,
                                             Color.Black,
                                             "@",
                                             true);

                XLStyle rotatedStyle = xlsColHeaderStyle.Clone() as XLStyle;
                rotatedStyle.Rotation = 90;

                XLStyle xlsLinesHeaderStyle =
                        styleEngine.getStyle(XLLineStyleEnum.Thin,
                                             XLLineStyleEnum.Thin,
                                             XLLineStyleEnum.Thin,
                                             XLLineStyleEnum.Thin,
                                             7f, true,
                                             false,
                                             XLAlignHorzEnum.Center,
                                             XLAlignVertEnum.Center,
                                             m_headerBackColor,
                                             Color.Black,
                                             "@",
                                             false);


                // create three table rows
                xlSheet.Rows.Add();
                xlSheet.Rows.Add();
                xlSheet.Rows.Add();
                      
                // Column order here fixes where GenerateExcel must put each figure: index 0 last
                // age class, 1 two last age classes, 2 silvicultural needs, 3 adopted cut, 4
                // remaining final-felling uses, 5 the maximum.
                xlSheet[i, 0].Value = "Etat z ostatniej klasy wieku";
                xlSheet[i, 0].Style = xlsColHeaderStyle;

                xlSheet[i, 1].Value = "Etat z 2‐ch ostatnich klas wieku";
                xlSheet[i, 1].Style = xlsColHeaderStyle;

                xlSheet[i, 2].Value = "Etat wg potrzeb hodowlanych z uwzględnieniem przebudowy drzewostanu";
                xlSheet[i, 2].Style = xlsColHeaderStyle;

                xlSheet[i, 3].Value = "Etat przyjęty";
                xlSheet[i, 3].Style = xlsColHeaderStyle;

                xlSheet[i, 4].Value = "Pozostałe użytki rębne nie objęte etatem";
                xlSheet[i, 4].Style = xlsColHeaderStyle;

                // "kol.4" and "kol.5" refer to the printed column numbers from the numbered row
                // below, i.e. indices 3 and 4. GenerateExcel puts their sum into index 5 to match.
                xlSheet[i, 5].Value = "Maksymalna miąższość możliwa do pozysk. w użytk. rębnym (kol.4+kol.5)";
                xlSheet[i, 5].Style = xlsColHeaderStyle;
               
                // header of row number 1 for volume column
                xlSheet[i + 1, 0].Value = "m3 brutto";

                // Merges one row across all COLUMN_COUNT columns starting at column 0, so the unit
                // text is shown once over the whole table.
                xlSheet.MergedCells.Add(i + 1, 0, 1, COLUMN_COUNT);
             
                // Every cell inside the merged range gets the bordered style, not only the first,
                // so the outer borders of the merged block are drawn on every column.
                xlSheet[i + 1, 0].Style = xlsColHeaderStyle;

                xlSheet[i + 1, 1].Style = xlsColHeaderStyle;
                xlSheet[i + 1, 2].Style = xlsColHeaderStyle;
                xlSheet[i + 1, 3].Style = xlsColHeaderStyle;
                xlSheet[i + 1, 4].Style = xlsColHeaderStyle;
                xlSheet[i + 1, 5].Style = xlsColHeaderStyle;
               
                // bind column content to header name table row
                xlSheet.Rows[i].Height = 1800;

                // header of row number 2 for blank row
                XLStyle xlsLinesRowStyle = xlsColHeaderStyle.Clone() as XLStyle;
                // A clone is changed, so the bold heading style used above stays as it is. Only
                // the numbering row becomes regular weight.
                xlsLinesRowStyle.Font = new Font(xlsLinesRowStyle.Font, FontStyle.Regular);
                // Thick top and bottom borders set the numbering row apart from the headings above
                // and the data row below.
                xlsLinesRowStyle.BorderBottom = XLLineStyleEnum.Thick;
                xlsLinesRowStyle.BorderTop = XLLineStyleEnum.Thick;
             

                // The numbering row keeps the normal small height, while the heading row above is
                // raised to 1800 for the wrapped long texts.
                xlSheet.Rows[i + 2].Height = c_excelRowHeight;
                for (int j = 0; j < COLUMN_COUNT; j++)
                {
                    // Writes numbers, not text, so the cells read 1 to 6. These are the column
                    // numbers the last heading refers to.
                    xlSheet[i + 2, j].Value = j + 1;
                    xlSheet[i + 2, j].Style = xlsLinesRowStyle;
                }

            

        }
        /// <summary>
        /// Returns the second title line. Code "9999" gives an empty string. Code "0000" gives a
        /// phrase with the object name from F_PARAMETER. Any other code gives the four codes joined
        /// by slashes plus the name, e.g. "12/05/3/0004 - X" for county 12, district 05,
        /// municipality 3, community 0004 and name X.
        /// </summary>
        private String getSubTitleText(String countyCd, String districtCd, String municipalityCd,
             String communityCd, String communityName)
        {
            string objectFullName = string.Empty;
            string sqlSubTitle = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
            System.Data.DataTable dt = new System.Data.DataTable();
            // The parameter table is read on every call, even when the chosen branch does not use
            // the object name.
            m_baseManager.Connection.Fill(sqlSubTitle, dt);
            using (IDataReader dr = new DataTableReader(dt))
            {
                // Only the first row is read. If the table is empty, objectFullName stays empty
                // and the "0000" text reads "dla obiektu ."
                if (dr.Read())
                {
                    // check values that are possibly null
                    objectFullName = dr.IsDBNull(2) ? string.Empty : dr.GetString(2);
                }
            }

            // "9999" and "0000" are the same special codes that GenerateExcel and getWhereClause
            // test for. Changing them here alone would make the subtitle disagree with the data.
            switch (communityCd)
            {
                case "9999":
                    return string.Empty;
                case "0000":
                    return String.Format("dla obiektu {0}.", objectFullName);
                default:
                    return String.Format("{0}/{1}/{2}/{3} - {4}",
                        countyCd, districtCd, municipalityCd, communityCd, communityName);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can be placed inside a quoted SQL literal built
        /// with string.Format. Null is returned as null, which string.Format renders as an empty
        /// string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


        /// <summary>
        /// Exports current result set data to the Excel XLSheet.
        /// </summary>
        /// <returns>Error message in case of error, otherwise empty string</returns>
        public string GenerateExcel(XLSheet xlSheet, string countyCd,
                                          string districtCd,
                                          string municipalityCd,
                                          string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
        {
                // Filled inside the try block, so a failure while reading F_PARAMETER is caught
                // and reported like any other error.
                string subtitle;
                // Built from the sheet's workbook, so the styles it creates belong to that book.
                StyleEngine styleEngine = new StyleEngine(xlSheet.Book);

                // 193. str Set sheet name and title
                xlSheet.Name = FILENAMEPATTERN;
                string title = REPORT_NAME;

                // 196. str Page Settings
                xlSheet.PrintSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
                // Landscape A4, scaled to one page across, keeps all six columns on a single
                // printed page width.
                xlSheet.PrintSettings.Landscape = true;
                xlSheet.PrintSettings.FitPagesAcross = 1;

                // 206. str Set (small) default row height
                xlSheet.DefaultRowHeight = c_excelRowHeight;
                // Only the work from here on is guarded. Failures in setting the name, print
                // settings or default row height above reach the caller as exceptions instead of
                // an error string.
                try
                {
                    int num_col;

                    int n = COLUMN_COUNT;
                    int col;

                    for (num_col = 0; num_col < n; num_col++)
                    {
                       // Example: 25.00 * 50.00 = 1250, so all six columns get the same width.
                       xlSheet.Columns[num_col].Width = (int)(COLUMN_WIDTHS_TSL[num_col] * EXCEL_WIDTH_FACTOR);
                    }

                    // 212. str Excel styles
                    XLStyle xlsTitleStyle =
                        styleEngine.getStyle(XLLineStyleEnum.None,
                                             XLLineStyleEnum.None,
                                             XLLineStyleEnum.None,
                                             XLLineStyleEnum.None,
                                             9.0f, true,
                                             false,
                                             XLAlignHorzEnum.Center,
                                             XLAlignVertEnum.Center,
                                             Color.White,
                                             Color.Black,
                                             "@",
                                             false);
                    XLStyle xlsSubTitleStyle =
                        styleEngine.getStyle(XLLineStyleEnum.None,
                                             XLLineStyleEnum.None,
                                             XLLineStyleEnum.None,
                                             XLLineStyleEnum.None,
                                             12.0f, false,
                                             false,
                                             XLAlignHorzEnum.Center,
                                             XLAlignVertEnum.Center,
                                             Color.White,
                                             Color.Black,
                                             "@",
                                             false);
                  

                    // Row layout: title in rows 0 and 1, subtitle in rows 2 and 3, header in rows
                    // 4 to 6, data in row 7. Each block adds its rows and then moves num_row past
                    // them.
                    int num_row = 0;
                    // 216. str Write title
                    xlSheet.Rows.Add();
                    xlSheet.Rows.Add();
                    // Two rows by COLUMN_COUNT columns merged, so the title is centred over the
                    // whole table width.
                    xlSheet.MergedCells.Add(num_row, 0, 2, COLUMN_COUNT);
                    xlSheet[num_row, 0].Value = title;
                    // Set Excel styles for title cells
                    for (col = 0; col < COLUMN_COUNT; col++)
                        xlSheet[num_row, col].Style = xlsTitleStyle;

                    // Skips the two title rows so the subtitle starts at row 2.
                    num_row += 2;

                    // 224. str Write subtitle
                    xlSheet.Rows.Add();
                    xlSheet.Rows.Add();
                    xlSheet.MergedCells.Add(num_row, 0, 2, COLUMN_COUNT);
                    // For code "9999" the subtitle is empty, but its two merged rows are still
                    // added and styled, so the table position does not change.
                    subtitle = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
                    xlSheet[num_row, 0].Value = subtitle;
                    // Set Excel styles for subtitle cells
                    for (col = 0; col < COLUMN_COUNT; col++)
                        xlSheet[num_row, col].Style = xlsSubTitleStyle;
                    num_row += 2;

                    // 232..264. str Generate table header
                    GenerateExcelTableHeader(xlSheet, styleEngine, num_row);

                    // The header always takes three rows, so the single data row lands at index 7.
                    num_row += 3;


                    // The "0" number format shows the figures as whole numbers, right-aligned.
                    XLStyle xlsTableDetailStyle =
                                           styleEngine.getStyle(XLLineStyleEnum.Thin,
                                                                XLLineStyleEnum.Thin,
                                                                XLLineStyleEnum.Thin,
                                                                XLLineStyleEnum.Thin,
                                                                7f, false,
                                                                false,
                                                                XLAlignHorzEnum.Right,
                                                                XLAlignVertEnum.Center,
                                                                Color.White,
                                                                Color.Black,
                                                                "0",
                                                                false);

                    // All five figures start at zero and stay zero unless a query below sets them.
                    // The two double figures are still filled through Convert.ToInt32, so any
                    // fraction in the source values is rounded to a whole number.
                    double ETAT_OKW = 0.0;
                    double ETAT_POKW = 0.0;
                    int ETAT_POZ = 0;
                    int ETAT_WSK = 0;
                    int ETAT_P = 0;

                    // Single community: each figure is read by its own query filtered by all four
                    // codes.
                    if (communityCd != "9999" && communityCd != "0000")
                    {
                        if (forestArea)
                        {
                            // Figures are read only when both area flags are set and the
                            // afforestation flag is off. Any other combination leaves every figure
                            // zero and the data row blank.
                            if (otherArea && !forAfforestation )
                            {
                                // etat

                                string sqlBaseFileScalarP = "SELECT ETAT_P FROM F_ETAT WHERE county_cd='{0}' AND district_cd='{1}' AND municipality_cd='{2}'AND community_cd='{3}' ";
                                // Each code is escaped before being placed between the quotes of
                                // the template.
                                string sqlP = string.Format(sqlBaseFileScalarP, EscapeSql(countyCd), EscapeSql(districtCd), EscapeSql(municipalityCd), EscapeSql(communityCd));

                                // ExecuteScalar gives the first column of the first row. No
                                // matching row gives null and an SQL NULL gives DBNull, and both
                                // leave the figure at zero.
                                object objP = m_baseManager.Connection.ExecuteScalar(sqlP);
                                if (objP != null && objP != DBNull.Value)
                                {
                                    // Convert.ToInt32 throws on values outside the int range. That
                                    // lands in the general catch below and the whole report
                                    // returns the error text.
                                    ETAT_P = System.Convert.ToInt32(objP);
                                }


                                string sqlBaseFileScalarETAT_OKW = "SELECT ETAT_OKW FROM F_ETAT WHERE county_cd='{0}' AND district_cd='{1}' AND municipality_cd='{2}'AND community_cd='{3}' ";
                                string sqlcETAT_OKW = string.Format(sqlBaseFileScalarETAT_OKW, EscapeSql(countyCd), EscapeSql(districtCd), EscapeSql(municipalityCd), EscapeSql(communityCd)); object objcETAT_OKW = m_baseManager.Connection.ExecuteScalar(sqlcETAT_OKW);

                                if (objcETAT_OKW != null && objcETAT_OKW != DBNull.Value)
                                {
                                    ETAT_OKW = System.Convert.ToInt32(objcETAT_OKW);
                                }

                                string sqlBaseFileScalarPETAT_POKW = "SELECT ETAT_POKW FROM F_ETAT WHERE county_cd='{0}' AND district_cd='{1}' AND municipality_cd='{2}'AND community_cd='{3}' ";
                                string sqlcPETAT_POKW = string.Format(sqlBaseFileScalarPETAT_POKW, EscapeSql(countyCd), EscapeSql(districtCd), EscapeSql(municipalityCd), EscapeSql(communityCd));

                                 object objcPETAT_POKW = m_baseManager.Connection.ExecuteScalar(sqlcPETAT_POKW);

                                 if (objcPETAT_POKW != null && objcPETAT_POKW != DBNull.Value)
                                {
                                    ETAT_POKW = System.Convert.ToInt32(objcPETAT_POKW);
                                }


                                string sqlBaseFileScalarWSK = "SELECT ETAT_WSK FROM F_ETAT WHERE county_cd='{0}' AND district_cd='{1}' AND municipality_cd='{2}'AND community_cd='{3}' ";
                                string sqlWSK = string.Format(sqlBaseFileScalarWSK, EscapeSql(countyCd), EscapeSql(districtCd), EscapeSql(municipalityCd), EscapeSql(communityCd));
                                object objWSK = m_baseManager.Connection.ExecuteScalar(sqlWSK);


                                if (objWSK != null && objWSK != DBNull.Value)
                                {
                                    ETAT_WSK = System.Convert.ToInt32(objWSK);
                                }


                                string sqlBaseFileScalarPOZ = "SELECT ETAT_POZ FROM F_ETAT WHERE county_cd='{0}' AND district_cd='{1}' AND municipality_cd='{2}'AND community_cd='{3}' ";
                                string sqlPOZ = string.Format(sqlBaseFileScalarPOZ, EscapeSql(countyCd), EscapeSql(districtCd), EscapeSql(municipalityCd), EscapeSql(communityCd));
                                object objPOZ = m_baseManager.Connection.ExecuteScalar(sqlPOZ);
                                if (objPOZ != null && objPOZ != DBNull.Value)
                                {
                                    ETAT_POZ = System.Convert.ToInt32(objPOZ);
                                }
                            }
                        }                      
                    }

                    // Code "0000" stands for the whole object: each figure is the SUM over every
                    // row of F_ETAT, with no code filter, under the same flag condition as above.
                    if (communityCd == "0000")
                    {
                        if (forestArea)
                        {
                            if (otherArea && !forAfforestation )
                            {
                                // etat

                                string sqlBaseFileScalarETAT_OKW = "SELECT sum(ETAT_OKW) FROM F_ETAT ";
                                // string.Format without arguments returns the text unchanged. The
                                // query is fixed and takes no input values.
                                string sqlcETAT_OKW = string.Format(sqlBaseFileScalarETAT_OKW);
                                object objcETAT_OKW = m_baseManager.Connection.ExecuteScalar(sqlcETAT_OKW);


                                // SUM over an empty table yields NULL, which arrives as DBNull and
                                // keeps the figure at zero.
                                if (objcETAT_OKW != null && objcETAT_OKW != DBNull.Value)
                                {
                                    ETAT_OKW = System.Convert.ToInt32(objcETAT_OKW);
                                }

                                string sqlBaseFileScalarPETAT_POKW = "SELECT sum(ETAT_POKW) FROM F_ETAT ";
                                string sqlcPETAT_POKW = string.Format(sqlBaseFileScalarPETAT_POKW);
                                object objcPETAT_POKW = m_baseManager.Connection.ExecuteScalar(sqlcPETAT_POKW);


                                if (objcPETAT_POKW != null && objcPETAT_POKW != DBNull.Value)
                                {
                                    ETAT_POKW = System.Convert.ToInt32(objcPETAT_POKW);
                                }


                                string sqlBaseFileScalarWSK = "SELECT sum(ETAT_WSK) FROM F_ETAT ";
                                string sqlWSK = string.Format(sqlBaseFileScalarWSK);
                                object objWSK = m_baseManager.Connection.ExecuteScalar(sqlWSK);
                                if (objWSK != null && objWSK != DBNull.Value)
                                {
                                    ETAT_WSK = System.Convert.ToInt32(objWSK);
                                }


                                string sqlBaseFileScalarPOZ = "SELECT sum(ETAT_POZ) FROM F_ETAT ";
                                string sqlPOZ = string.Format(sqlBaseFileScalarPOZ);
                                object objPOZ = m_baseManager.Connection.ExecuteScalar(sqlPOZ);
                                if (objPOZ != null && objPOZ != DBNull.Value)
                                {
                                    ETAT_POZ = System.Convert.ToInt32(objPOZ); ;
                                }

                                string sqlBaseFileScalarP = "SELECT sum(ETAT_P) FROM F_ETAT ";
                                string sqlP = string.Format(sqlBaseFileScalarP);
                                object objP = m_baseManager.Connection.ExecuteScalar(sqlP);
                                if (objP != null && objP != DBNull.Value)
                                {
                                    ETAT_P = System.Convert.ToInt32(objP);
                                }


                            }
                        }
                    }

                    // copy all field values to excel
                        if (ETAT_OKW>0.0)
                        {
                            // Only positive figures are written. Zero, whether missing or really
                            // zero, leaves the cell empty instead of showing 0.
                            xlSheet[num_row, 0].Value = ETAT_OKW;
                        }
                        if (ETAT_POKW>0.0)
                        {
                            xlSheet[num_row, 1].Value = ETAT_POKW;
                        }
                        if (ETAT_WSK>0)
                        {
                            xlSheet[num_row, 2].Value = ETAT_WSK;
                        }
                        if (ETAT_POZ>0)
                        {
                            // The remaining-uses figure goes to index 4 and the adopted cut to
                            // index 3, matching the header order rather than the order of these
                            // statements.
                            xlSheet[num_row, 4].Value = ETAT_POZ;
                        }
                        if (ETAT_P>0)
                        {
                            xlSheet[num_row, 3].Value = ETAT_P;
                        }

                    // Column 6 is only filled when the code is not "9999" and at least one area
                    // flag is set.
                    if (communityCd != "9999")
                    {
                        if (forestArea || otherArea)
                        {
                            // Example: adopted cut 1200 and remaining uses 300 give 1500 in the
                            // last column. If both are zero the cell stays empty.
                            if (ETAT_P + ETAT_POZ > 0)
                            {
                                xlSheet[num_row, 5].Value = ETAT_P + ETAT_POZ;
                            }
                        
                        }
                    }



                    // Set Excel styles for text field (detail) cells
                    xlSheet[num_row, 0].Style = xlsTableDetailStyle;
                    // All six data cells get the bordered style even when no value was written, so
                    // the table keeps its grid lines.
                    xlSheet[num_row, 1].Style = xlsTableDetailStyle;
                     xlSheet[num_row, 2].Style = xlsTableDetailStyle;
                    xlSheet[num_row, 3].Style = xlsTableDetailStyle;
                   xlSheet[num_row, 4].Style = xlsTableDetailStyle;
                    xlSheet[num_row, 5].Style = xlsTableDetailStyle;
                   
                 
                }
                // 308. str exception handling...
                catch (ThreadAbortException)
                {
                    // Rethrown at once so an aborting thread is not logged or turned into an error
                    // string.
                    throw;
                }
                catch (Exception e)
                {
                    // Logs the exception type and details. The caller only receives the fixed
                    // message below.
                    Logger.Error(String.Concat("GenerateExcel(): ", e.GetType()), e);
                    // A non-empty return signals failure. The sheet may already hold part of the
                    // report at this point.
                    return String.Format("Błąd przy generowaniu raportu 'Etaty'!");
                }
                // An empty string is the success signal for the caller.
                return string.Empty;
           
        }
        /// <summary>
        /// Builds extra SQL conditions, each starting with " AND ", so the result must be appended
        /// after an existing WHERE clause that uses the aliases FPLU and FP. It returns an empty
        /// string when no condition applies.
        /// </summary>
        private string getWhereClause(string countyCd, string districtCd, string municipalityCd, string communityCd, bool forestArea, bool otherArea, bool forAfforest)
        {
            string sql = string.Empty;
            if (forAfforest)
            {
                // With the afforestation flag set, only rows marked for afforestation are kept.
                sql += " AND FPLU.AFFORESTATION = TRUE ";
            }
            // Forest only keeps area-use code LS. UCASE makes the match independent of letter
            // case.
            if (forestArea && !otherArea)
            {
                sql += " AND UCASE(FPLU.AREA_USE_CD) = 'LS' ";

            }
            // Other area only keeps every code except LS. With both flags set, or neither, no
            // area-use condition is added.
            if (otherArea && !forestArea)
            {
                sql += " AND UCASE(FPLU.AREA_USE_CD) <> 'LS' ";

            }
            // The special codes "9999" and "0000" add no location filter, so they cover all
            // communities. Any other code adds an exact match on all four escaped codes.
            if (communityCd != "9999" && communityCd != "0000")
            {

                sql += string.Format(" AND FP.county_cd='{0}' AND FP.district_cd='{1}'  AND FP.municipality_cd='{2}'  AND FP.community_cd='{3}' ",
                                                      EscapeSql(countyCd), EscapeSql(districtCd), EscapeSql(municipalityCd), EscapeSql(communityCd));

            }

            // Conditions are joined in a fixed order: afforestation, area use, location.
            return sql;
        }
    }
}
