/*
 * Fills C1Excel worksheets with three layouts: a forest parcel register grouped by land register
 * number, an owner-by-owner extract of forest management tasks, and a compartment-and-owner lookup
 * table, all read through the injected manager's connection. The public GenerateExcel sets print
 * options and the column count. It then calls the row-level GenerateExcel once, or, for the
 * extract, once per owner row from getSelectCommand mode 0 or 1, sharing one row cursor. The
 * row-level method loads rows with mode 5 or 6, writes titles, the header and data, merges
 * repeated cells and ends groups with totalRow, which reads the total styles it builds first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using C1.C1Excel;

using C1.Win.C1Preview;

using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.Configuration;
using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.MathematicUtils;

namespace TalvaVo.ComponentOne.Print {
    /// <summary>
    /// Klasa raportu rejestru działek leśnych
    /// </summary>
    internal class ForestLandRegisterReport {
        
        /// <summary>
        /// Title of the full register; the row-level GenerateExcel picks it whenever it is called
        /// without an owner row.
        /// </summary>
        public const String LAND_REGISTER_REPORT_NAME = "Rejestr działek leśnych i gruntów do zalesienie wg właścicieli";
        /// <summary>
        /// Title of the owner extract; the public GenerateExcel also quotes it in the error text it
        /// returns when an extract fails.
        /// </summary>
        public const String EXTRACT_FROM_LAND_REGISTER_REPORT_NAME = "Zadania w zakresie gospodarki leśnej dla właścicieli";

        /// <summary>
        /// Holds 17 widths, one per column of the full register, which the public GenerateExcel
        /// creates as 17 columns; each is multiplied by EXCEL_WIDTH_FACTOR, so the first column
        /// gets 18 × 50 = 900. The row-level loop indexes this array up to the sheet's column
        /// count, so it must hold at least that many entries.
        /// </summary>
        private static readonly double[] COLUMN_WIDTHS = new double[] { 18, 45, 15, 15, 15, 15, 25, 15, 15, 15, 25, 25, 25, 15, 15, 25, 30 };
        /// <summary>
        /// Holds 16 widths for the extract, which has one column fewer than the register; the first
        /// two entries (18 and 20) size the parcel number and owner share columns.
        /// </summary>
        private static readonly double[] EXTRACT_COLUMN_WIDTHS = new double[] { 18, 20, 15, 15, 15, 25, 15, 15, 15, 25, 25, 25, 15, 15, 25, 30 };

        /// <summary>
        /// Scale applied to every entry of the two width arrays before it is assigned, truncated to
        /// int, to an Excel column.
        /// </summary>
        private const double EXCEL_WIDTH_FACTOR = 50;

        // słownik zastępujący występujące w bazie kody drzew na nazwy w języku polskim
        private static readonly String[] EXTRACT_CODE_TABLE = new String[] { "SO", "MD", "ŚW", "JD", "BK", "DB", "OL", "OS", "BRZ",
                "AGROT", "CP", "CP-P", "CW", "DRZEW", "IA", "IB", "MA-FIT", "ODN-HAL", "ODN-ZRB", "PIEL", "PŁAZ", "POPR", "TW", "TP" };

        /// <summary>
        /// Holds 24 names, as the code array above holds 24 codes, so position i here lines up with
        /// code i there, from SO and Sosna zwyczajna down to TP and trzebież późna.
        /// </summary>
        private static readonly String[] EXTRACT_NAME_TABLE = new String[] { "Sosna zwyczajna", "Modrzew europejski",
                "Świerk pospolity", "Jodła pospolita", "Buk zwyczajny", "Dąb", "Olsza czarna", "Topola osika",
                "Brzoza brodawkowata", "specjalne zabiegi agrotechniczne", "czyszczenia późne", "pozyskanie w CP",
                "czyszczenia wczesne", "uprząt.drzew na pow.nieleśnej", "rębnia zupełna wielkopowierzchniowa",
                "rębnia zupełna pasowa", "fitomelioracje", "odnowienie halizn", "odnowienie zrębów", "pielęgnowanie gleby",
                "uprzątanie płazowin", "poprawki i uzupełnienia", "trzebież wczesna", "trzebież późna"};
        
        /// <summary>
        /// Longest line, in characters, that BreakAddressStringAfter aims for when it wraps each
        /// participant name and add_info text in the owner cell of the full register.
        /// </summary>
        private const int c_addressLineLengthMax = 27;
        /// <summary>
        /// Separators used to split add_info before it is wrapped; the space, semicolon and comma
        /// are all dropped by the split and the parts are rejoined with single spaces.
        /// </summary>
        private const String c_addressWhitespaceChars = " ;,";

        private const String c_defaultDocumentPadding = "0.5mm";
        private const String c_defaultFontName = "Arial Narrow";
        private const String c_bottomTopMarginUnit = "20mm";

        /// <summary>
        /// Page budget in the same units as row heights: once the summed heights from the top of
        /// the current page reach this value, a break is placed at the last remembered break point.
        /// </summary>
        private const int c_excelPageHeight = 10000;
        /// <summary>
        /// Applied as the sheet's default row height and also counted for any row whose Height
        /// reads zero or less when page heights are summed, so 34 default rows add up to 10200 and
        /// cross the page budget.
        /// </summary>
        private const int c_excelRowHeight = 300;
        /// <summary>
        /// Extra height counted in the full register on every page after the first (startRowIndex
        /// above 0) when page heights are summed.
        /// </summary>
        private const int c_excelTableHeaderHeight = 1800;

        /// <summary>
        /// Lists the participants of one parcel whose parcel_int_num replaces {0}; the LEFT OUTER
        /// JOIN leaves the second_* columns DBNull when a participant has no second address, which
        /// the owner cell loop tests for.
        /// </summary>
        private const String c_selectParticipantsSqlTemplate = "SELECT VA.name_1, VA.name_2, VA.post_cd, VA.post, VA.place, VA.street, VA2.addr_nr AS second_addr_nr, VA2.name_1 AS second_name_1, VA2.name_2 AS second_name_2, VPP.part_numerator, VPP.part_denominator, VPP.cwd FROM (V_PARCEL_PARTICIPATION VPP INNER JOIN V_ADDRESS VA ON VPP.addr_nr=VA.addr_nr) LEFT OUTER JOIN V_ADDRESS VA2 ON VPP.second_addr_nr=VA2.addr_nr WHERE VPP.parcel_int_num={0}";
        /// <summary>
        /// Same query with VA.add_info added; it is used only when V_ADDRESS has an ADD_INFO
        /// column, as checked through ContainsTableColumn.
        /// </summary>
        private const String c_selectParticipantsAddInfoSqlTemplate = "SELECT VA.name_1, VA.name_2, VA.post_cd, VA.post, VA.place, VA.street, VA.add_info, VA2.addr_nr AS second_addr_nr, VA2.name_1 AS second_name_1, VA2.name_2 AS second_name_2, VPP.part_numerator, VPP.part_denominator, VPP.cwd FROM (V_PARCEL_PARTICIPATION VPP INNER JOIN V_ADDRESS VA ON VPP.addr_nr=VA.addr_nr) LEFT OUTER JOIN V_ADDRESS VA2 ON VPP.second_addr_nr=VA2.addr_nr WHERE VPP.parcel_int_num={0}";
        /// <summary>
        /// Reads the management cues of one arodes restricted to one parcel ({1}) and one shape
        /// ({2}); the join matches on arodes number, rank order and measure code, CUE_AREA_DIV
        /// comes back as cutting_area, and the ORDER BY fixes the order in which cue rows fill the
        /// sheet.
        /// </summary>
        private const String c_selectArodCueSqlTemplate = "SELECT FAC.measure_cd, TAC.CUE_AREA_DIV AS cutting_area, FAC.large_timber_perc, FAC.urgency, FAC.proc_area, TAC.large_timber_value, TAC.large_timber_value_net FROM (F_AROD_CUE FAC INNER JOIN TEMP_ARODES_CUE TAC ON FAC.ARODES_INT_NUM = TAC.ARODES_INT_NUM AND FAC.CUE_RANK_ORDER = TAC.CUE_RANK_ORDER AND FAC.MEASURE_CD = TAC.MEASURE_CD )  WHERE FAC.arodes_int_num={0} AND TAC.parcel_int_num={1} AND TAC.shape_nr={2} ORDER BY FAC.cue_rank_order, FAC.measure_cd";
        private const String c_selectArodSubareaAreaSqlTemplate = "SELECT FS.sub_area FROM F_SUBAREA FS WHERE FS.arodes_int_num={0}";
        private const String c_selectSumFASASqlTemplate = "SELECT COUNT(arodes_int_num) AS count_fasa FROM F_AROD_SPEC_AREA WHERE arodes_int_num={0} AND special_area_cd='{1}'";
        /// <summary>
        /// Protection categories of one arodes ordered by PROT_RANK_ORDER, so the codes are joined
        /// into the cell in rank order.
        /// </summary>
        private const String c_selectArodCategorySqlTemplate = "SELECT PROT_CATEGORY_CD, PROT_RANK_ORDER FROM F_AROD_CATEGORY WHERE ARODES_INT_NUM={0} ORDER BY PROT_RANK_ORDER";
        private const int c_streetAsNumberMaxLength = 3;

        /// <summary>
        /// Fill colour for header cells of both tables; the constructor sets it to white and
        /// nothing shown changes it.
        /// </summary>
        private Color m_headerBackColor;

        private CommunityReportDataSet m_communityReportDataSet;
        /// <summary>
        /// Source of the Connection object that runs every query, reader and column check in this
        /// class.
        /// </summary>
        private IDBMBaseManager m_baseManager;
        private PrintDocument2PreviewDialog m_printPreviewDialog;

        private String m_countyCd;
        private String m_districtCd;
        private String m_municipalityCd;
        private String m_communityCd;
        private String m_communityName;
        private bool m_extractFromLandRegister;


        private SortedList<String, double> m_list;
        /// <summary>
        /// Three-slot total; the constructor allocates it and the row-level GenerateExcel zeroes
        /// each slot before its data loop.
        /// </summary>
        private double[] m_totalAreaTab;
        private double m_totalAreaVolume;
        private double m_totalMaxM3Before;
        private double m_totalMaxM3After;

        /// <summary>
        /// Wczytane z konfiguracji ustawienia dotyczące sposobu drukowania adresów 
        /// </summary>
        private ReportDataSection m_reportDataSection;

        /// <summary>
        /// The four total-row styles are fields because totalRow reads them; the row-level
        /// GenerateExcel builds them before its data loop, so totalRow must not run before that
        /// method has set them.
        /// </summary>
        private XLStyle textStyleTotal;
        private XLStyle textCenterStyleTotal;
        private XLStyle numericPowStyleTotal;
        private XLStyle numericStyleTotal;

        /// <summary>
        /// Stores the manager and zeroes the totals, then tries to load the reportDataSettings
        /// configuration section; any failure is only logged, leaving m_reportDataSection null,
        /// which makes ReplaceStreetAndFlatPrefixes use its built-in defaults.
        /// </summary>
        public ForestLandRegisterReport(IDBMBaseManager baseManager) {
            m_baseManager = baseManager;
            m_extractFromLandRegister = false;
            m_headerBackColor = Color.White;
            m_printPreviewDialog = null;

            // One slot for each of the three totals kept in this array.
            m_totalAreaTab = new double[3];
            m_totalAreaVolume = 0;
            m_totalMaxM3Before = 0;
            m_totalMaxM3After = 0;

            try {
                // ConfigurationUserLevel.None opens the executable's own configuration file rather
                // than a per-user one.
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if(config != null) {
                    // The as-cast yields null both when the section is absent and when it is of
                    // another type; either case is logged below as a missing section.
                    m_reportDataSection = config.GetSection("reportDataSettings") as ReportDataSection;
                    if(m_reportDataSection == null) {
                        Logger.Debug("ForestLandRegisterReport(...) - Brak sekcji konfiguracji.");
                    }
                } else {
                    Logger.Debug("ForestLandRegisterReport(...) - Brak pliku konfiguracji.");
                }
            } catch(Exception ex) {
                // The exception is logged and swallowed, so the object is still built and usable
                // without configuration.
                Logger.Error("ForestLandRegisterReport(...)", ex);
            }

        }

        /// <summary>
        /// Zwraca tekst do podtytułu raportu. Dwie informacje p.t. Nazwa bazy i Dane na temat gruntów
        /// </summary>
        /// <returns></returns>
        private String getSubTitleText(String countyCd, String districtCd, String municipalityCd, String communityCd, String communityName) {
            // Reads the first F_PARAMETER row and builds the register subtitle by community code:
            // "9999" gives an empty string, "0000" names the object from ObjectFullName, and any
            // other code gives the four-part register address with its name followed by two dates.
            String parameter = String.Empty;

            // Both dates default to 1 January of the current year and keep that value when the
            // table is empty or the columns are NULL.
            DateTime dateBDOT10k = DateTime.Now;
            dateBDOT10k = new DateTime(dateBDOT10k.Year, 01, 01);
            DateTime dateOfLastMod = DateTime.Now;
            dateOfLastMod = new DateTime(dateOfLastMod.Year, 01, 01);

            String selectSql = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName, EWID_STATE, LAST_UPDATE FROM F_PARAMETER";
            int dbValidityYearFrom = 0;

            DataTable dataTable = new DataTable();
            // Fill loads every F_PARAMETER row, but only the first one is read below.
            m_baseManager.Connection.Fill(selectSql, dataTable);
            using(IDataReader reader = new System.Data.DataTableReader(dataTable)) {
                if(reader.Read()) {
                    // Column 2 is ObjectFullName; NULL becomes an empty string, so "0000" would
                    // then produce "dla obiektu ."
                    parameter = reader.IsDBNull(2) ? String.Empty : reader.GetString(2);
                    // Convert.ToInt32 over GetValue accepts whatever numeric type the provider
                    // returns; NULL gives 0, which later selects the dotted placeholders.
                    dbValidityYearFrom = reader.IsDBNull(0) ? 0 : Convert.ToInt32(reader.GetValue(0));
                    if(!reader.IsDBNull(3)) {
                        // Column 3 is EWID_STATE and column 4 is LAST_UPDATE; each replaces its
                        // default only when not NULL.
                        dateBDOT10k = reader.GetDateTime(3);
                    }
                    if(!reader.IsDBNull(4)) {
                        dateOfLastMod = reader.GetDateTime(4);
                    }
                }
            }

            String returnString = String.Empty;
            // Switching on the raw code means "0000" and "9999" never reach the four-part address
            // format.
            switch(communityCd) {
                case "9999":
                    break;
                case "0000":
                    returnString = String.Format("dla obiektu {0}.", parameter);
                    break;
                default:
                    returnString = String.Format("Obręb ewidencyjny: {0}/{1}/{2}/{3} - {4}",
                                                    countyCd,
                                                    districtCd,
                                                    municipalityCd,
                                                    communityCd,
                                                    communityName);
                    // Real dates are printed only when DbValidityYearFrom is positive; a zero or
                    // NULL year prints dotted blanks in place of both dates even if the date
                    // columns hold values.
                    if(dbValidityYearFrom > 0) {
                        // ToShortDateString follows the current culture, so the printed date
                        // format depends on the machine running the report.
                        returnString = returnString + ", Stan na: " + dateBDOT10k.ToShortDateString() + " , Data ostatniej modernizacji ewidencji gruntów: " + dateOfLastMod.ToShortDateString();
                    } else {
                        returnString = returnString + ", Stan na: .................. Data ostatniej modernizacji ewidencji gruntów:..................";
                    }
                    break;
            }
            return returnString;
        }

        /// <summary>
        /// Zwraca drugi tekst do podtytułu raportu "na okres od DbValidityYearFrom do DbValidityYearTo"
        /// </summary>
        /// <returns></returns>
        private String getSubTitleTimeExtract() {
            // Builds the period line of the extract from the first F_PARAMETER row: each year
            // strictly above 2000 and at most 3000 is printed as the start or end of that year,
            // otherwise dots stand in for it, so a from year of 2000 prints dots while 2001 prints
            // 2001-01-01.
            String returnString = "na okres od";

            String selectSql = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
            int dbValidityYearFrom = 0;
            int dbValidityYearTo = 0;

            DataTable dataTable = new DataTable();
            m_baseManager.Connection.Fill(selectSql, dataTable);
            using(IDataReader reader = new System.Data.DataTableReader(dataTable)) {
                if(reader.Read()) {
                    // NULL years become 0, which falls outside the accepted range and so prints
                    // dots.
                    dbValidityYearFrom = reader.IsDBNull(0) ? 0 : Convert.ToInt32(reader.GetValue(0));
                    dbValidityYearTo = reader.IsDBNull(1) ? 0 : Convert.ToInt32(reader.GetValue(1));
                }
            }
            // The lower bound is exclusive and the upper bound inclusive: 3000 passes, 3001 prints
            // dots.
            if(dbValidityYearFrom > 2000 && dbValidityYearFrom <= 3000) {
                returnString += (" " + dbValidityYearFrom.ToString() + "-01-01");
            } else {
                returnString += " ................";
            }
            // The end year gets the last day of the year, built from the same range check as the
            // start year.
            if(dbValidityYearTo > 2000 && dbValidityYearTo <= 3000) {
                returnString += (" do " + dbValidityYearTo.ToString() + "-12-31");
            } else {
                returnString += " do ................";
            }

            return returnString;
        }

        /// <summary>
        /// Zwraca tekst do podtytułu wyciągu "Obiekt: ObjectFullName" albo "Obiekt (obr. ewid): County/District/Municipality/Community - CommunityName"
        /// </summary>
        /// <returns></returns>
        private String getSubTitleTextExtract(String countyCd, String districtCd, String municipalityCd, String communityCd, String communityName) {
            // Builds the object line of the extract: "9999" gives an empty string, "0000" gives
            // the object name from F_PARAMETER, and other codes give the four-part register
            // address with the community name.
            String parameter = String.Empty;

            String selectSql = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
            int dbValidityYearFrom = 0;

            DataTable dataTable = new DataTable();
            m_baseManager.Connection.Fill(selectSql, dataTable);
            using(IDataReader reader = new System.Data.DataTableReader(dataTable)) {
                if(reader.Read()) {
                    parameter = reader.IsDBNull(2) ? String.Empty : reader.GetString(2);
                    dbValidityYearFrom = reader.IsDBNull(0) ? 0 : Convert.ToInt32(reader.GetValue(0));
                }
            }

            String returnString = String.Empty;
            // Same three-way split as getSubTitleText, but without any dates appended for the
            // default case.
            switch(communityCd) {
                case "9999":
                    break;
                case "0000":
                    returnString = String.Format("Obiekt: {0}.", parameter);
                    break;
                default:
                    returnString = String.Format("Obiekt (obr. ewid): {0}/{1}/{2}/{3} - {4}",
                                                    countyCd,
                                                    districtCd,
                                                    municipalityCd,
                                                    communityCd,
                                                    communityName);
                    break;
            }
            return returnString;
        }

        /// <summary>
        /// Podwaja apostrofy w wartości wstawianej do literału tekstowego SQL
        /// </summary>
        private static String escapeSqlText(String value) {
            // Doubles each apostrophe so the value can sit inside a '...' SQL literal, e.g. a'b
            // becomes a''b; null is returned unchanged and then formats as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Zwraca komendę SQL selekcji adresów właścicieli (odmiana sql-a przeznaczona dla raportu bez danych osobowych) lub atrubutów działek trafiających do raportu
        /// </summary>
        /// <param name="countyCd">kod województwa</param>
        /// <param name="districtCd">kod powiatu</param>
        /// <param name="municipalityCd">kod gminy</param>
        /// <param name="communityCd">kod obrębu</param>
        /// <param name="forestArea">czy działka ma być gruntem leśnym</param>
        /// <param name="otherArea">czy działka ma być gruntem nieleśnym</param>
        /// <param name="forAfforestation">czy mają być wyszukane grunty DO ZAL</param>
        /// <param name="addr_nr">ADDR_NR (opcjonalny) jeżeli ma zostać wypełniony selekt danych w raporcie właścicieli zawierający jedynie działki równe właścicielowi o określonym ADDR_NR (w zwiazku z implementacją zmiany sortownia wyników w raporcie)</param>
        /// <param name="additional_order">dodatkowe kryterium sortowania (w zwiazku z implementacją zmiany sortownia wyników w raporcie) oraz dodatkowy parametr w sql</param>
        /// <param name="mode">parametr określajacy jaki sql wygenerować (obsługiwane od 0 do 7 jako parametr jako numer raportu, 6 jako dodatkowa modyfikacja procesu z wytworzeniem działki procesowej)</param>
        /// <returns>Komenda SQL selekcji adresów, parcel_int_num, land_register_nr, compart_adress, forest_land_area, other_land_area albo dodatkowo soil_species_cd, forest_land_area, other_land_area, storey_cd, area_type_cd, order_key</returns>
        private String getSelectCommand(String countyCd, String districtCd, String municipalityCd, String communityCd, bool forestArea, bool otherArea, bool forAfforestation, Object addr_nr, String additional_order, int mode) {
            // Every text value placed between quotes in the templates below is escaped first;
            // addr_nr is an Object formatted into unquoted positions and is not escaped.
            countyCd = escapeSqlText(countyCd);
            districtCd = escapeSqlText(districtCd);
            municipalityCd = escapeSqlText(municipalityCd);
            communityCd = escapeSqlText(communityCd);
            // additional_order is escaped too; the ORDER BY strings passed for mode 7 contain no
            // apostrophes, so escaping leaves them as they are.
            additional_order = escapeSqlText(additional_order);

            // Both flags true means no area-use filter; forestArea alone adds AREA_USE_CD='LS';
            // any other combination, including both false, adds AREA_USE_CD<>'LS'.
            bool wholeArea = forestArea && otherArea;
            String parcelTypeForest = "";

            // parcelTypeForest starts with AND, so each template must already have a WHERE
            // condition before it is appended, which is why some templates add "1=1".
            if(!wholeArea) {
                // UCASE upper-cases the stored code before comparing, so a lower-case "ls" counts
                // as forest as well.
                parcelTypeForest += String.Format(" AND UCASE(FPLU.AREA_USE_CD){0}'LS' ", forestArea ? "=" : "<>");
            }

            String returnSql = String.Empty;

            // Mode picks the query: 0 and 1 list owners with their register numbers (1 adds
            // add_info), 2 lists register numbers, 3 to 6 list parcel rows with growing column
            // sets, 7 feeds the lookup table; any other mode returns an empty string.
            switch(mode) {
                case 0:
                    // Within each mode, "0000" applies no location filter, "9999" keeps arodes
                    // marked TEMP_RAPORT=1, and any other code filters on all four location codes.
                    switch(communityCd) {
                        case "0000":
                            // DISTINCT over addr_nr together with LAND_REGISTER_NR yields one row
                            // per owner and register number, so an owner holding parcels under two
                            // register numbers appears twice and gets two extract sections;
                            // add_info is an empty literal so modes 0 and 1 return the same
                            // columns.
                            returnSql = "SELECT DISTINCT VPP.addr_nr, VA.name_1, VA.name_2, VA.street, VA.place, VA.post_cd, '' AS add_info, FP.LAND_REGISTER_NR "
                                 + " FROM F_PARCEL FP, F_PARCEL_LAND_USE FPLU , F_AROD_LAND_USE FALU, V_PARCEL_PARTICIPATION VPP, "
                                 + "V_ADDRESS VA WHERE FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM AND "
                                 + "FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM AND "
                                 + "FPLU.SHAPE_NR = FALU.SHAPE_NR "
                                 + " AND FP.PARCEL_INT_NUM=VPP.PARCEL_INT_NUM AND VPP.addr_nr=VA.addr_nr ";
                            // The afforestation filter is appended only when asked for; otherwise
                            // parcels of any afforestation state are kept.
                            if(forAfforestation) {
                                returnSql += " AND FPLU.AFFORESTATION = TRUE ";
                            }
                            returnSql += parcelTypeForest + " ORDER BY VA.name_1, VA.name_2, VA.street, VA.place";
                            break;
                        case "9999":
                            // This branch joins F_ARODES explicitly because its only restriction
                            // is the TEMP_RAPORT flag held there.
                            returnSql = "SELECT DISTINCT VPP.addr_nr, VA.name_1, VA.name_2, VA.street, VA.place, VA.post_cd, '' AS add_info, FP.LAND_REGISTER_NR "
                                 + " FROM ( ( ( ( (F_PARCEL FP "
                                 + "INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                 + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                 + " INNER JOIN F_ARODES FA ON FALU.ARODES_INT_NUM = FA.ARODES_INT_NUM) "
                                 + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.PARCEL_INT_NUM=VPP.PARCEL_INT_NUM) "
                                 + " INNER JOIN V_ADDRESS VA ON VPP.addr_nr=VA.addr_nr) "
                                 + " WHERE FA.TEMP_RAPORT=1 ";
                            if(forAfforestation) {
                                returnSql += " AND FPLU.AFFORESTATION = TRUE ";
                            }
                            returnSql += parcelTypeForest + " ORDER BY VA.name_1, VA.name_2, VA.street, VA.place";
                            break;
                        default:
                            // The four location codes fill {0} to {3} with String.Format; the
                            // template contains no other braces, so Format changes nothing else.
                            returnSql = "SELECT DISTINCT VPP.addr_nr, VA.name_1, VA.name_2, VA.street, VA.place, VA.post_cd, '' AS add_info, FP.LAND_REGISTER_NR "
                                + " FROM F_PARCEL FP, F_PARCEL_LAND_USE FPLU , F_AROD_LAND_USE FALU, V_PARCEL_PARTICIPATION VPP, V_ADDRESS VA "
                                + "WHERE "
                                + "FP.COUNTY_CD='{0}' AND "
                                + "FP.DISTRICT_CD='{1}' AND "
                                + "FP.MUNICIPALITY_CD='{2}' AND "
                                + "FP.COMMUNITY_CD='{3}' AND "
                                + "FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM "
                                + " AND FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM "
                                + " AND FPLU.SHAPE_NR = FALU.SHAPE_NR "
                                + " AND FP.PARCEL_INT_NUM=VPP.PARCEL_INT_NUM AND VPP.addr_nr=VA.addr_nr "
                                + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "")
                                + parcelTypeForest
                                + " ORDER BY VA.name_1, VA.name_2, VA.street, VA.place ";
                            // Formatting happens after parcelTypeForest is appended; that text
                            // contains no braces, so it passes through unchanged.
                            returnSql = String.Format(returnSql,
                                                    countyCd,
                                                    districtCd,
                                                    municipalityCd,
                                                    communityCd);
                            break;
                    }
                    break;
                case 1:
                    switch(communityCd) {
                        case "0000":
                            // Same owner list as mode 0 but returns the real VA.add_info, which
                            // the caller selects only after checking that the column exists.
                            returnSql = "SELECT DISTINCT VPP.addr_nr, VA.name_1, VA.name_2, VA.street, VA.place, VA.post_cd, VA.add_info, FP.LAND_REGISTER_NR"
                                 + " FROM F_PARCEL FP , F_PARCEL_LAND_USE FPLU , F_AROD_LAND_USE FALU, V_PARCEL_PARTICIPATION VPP, "
                                 + "V_ADDRESS VA WHERE FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM AND "
                                 + "FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM AND "
                                 + "FPLU.SHAPE_NR = FALU.SHAPE_NR "
                                 + " AND FP.PARCEL_INT_NUM=VPP.PARCEL_INT_NUM " +
                                 " AND VPP.addr_nr=VA.addr_nr ";
                            if(forAfforestation) {
                                returnSql += " AND FPLU.AFFORESTATION = TRUE ";
                            }
                            returnSql += parcelTypeForest + " ORDER BY VA.name_1, VA.name_2, VA.street, VA.place";
                            break;
                        case "9999":
                            returnSql = "SELECT DISTINCT VPP.addr_nr, VA.name_1, VA.name_2, VA.street, VA.place, VA.post_cd, VA.add_info, FP.LAND_REGISTER_NR"
                                 + " FROM ( ( ( ( (F_PARCEL FP "
                                 + "INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                 + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                 + " INNER JOIN F_ARODES FA ON FALU.ARODES_INT_NUM = FA.ARODES_INT_NUM) "
                                 + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.PARCEL_INT_NUM=VPP.PARCEL_INT_NUM) "
                                 + " INNER JOIN V_ADDRESS VA ON VPP.addr_nr=VA.addr_nr) "
                                 + " WHERE FA.TEMP_RAPORT=1 ";
                            if(forAfforestation) {
                                returnSql += " AND FPLU.AFFORESTATION = TRUE ";
                            }
                            returnSql += parcelTypeForest + " ORDER BY VA.name_1, VA.name_2, VA.street, VA.place";
                            break;
                        default:
                            returnSql = "SELECT DISTINCT VPP.addr_nr, VA.name_1, VA.name_2, VA.street, VA.place, VA.post_cd, VA.add_info, FP.LAND_REGISTER_NR"
                                + " FROM F_PARCEL FP, F_PARCEL_LAND_USE FPLU , F_AROD_LAND_USE FALU, V_PARCEL_PARTICIPATION VPP, V_ADDRESS VA "
                                + "WHERE "
                                + "FP.COUNTY_CD='{0}' AND "
                                + "FP.DISTRICT_CD='{1}' AND "
                                + "FP.MUNICIPALITY_CD='{2}' AND "
                                + "FP.COMMUNITY_CD='{3}' AND "
                                + "FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM "
                                + " AND FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM "
                                + " AND FPLU.SHAPE_NR = FALU.SHAPE_NR "
                                + " AND FP.PARCEL_INT_NUM=VPP.PARCEL_INT_NUM AND VPP.addr_nr=VA.addr_nr "
                                + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "")
                                + parcelTypeForest
                                + " ORDER BY VA.name_1, VA.name_2, VA.street, VA.place";
                            returnSql = String.Format(returnSql,
                                                    countyCd,
                                                    districtCd,
                                                    municipalityCd,
                                                    communityCd);
                            break;
                    }
                    break;
                case 2:
                    switch(communityCd) {
                        case "0000":
                            // Returns only distinct register numbers, sorted, for the selected
                            // area.
                            returnSql = "SELECT DISTINCT FP.land_register_nr"
                                    + " FROM ( ( ( (F_PARCEL FP "
                                    + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                    + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                    + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                    + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                    + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd WHERE";
                            // "1=1" keeps the WHERE clause valid when no afforestation filter is
                            // added, so the leading AND of parcelTypeForest still has a condition
                            // to attach to.
                            returnSql += forAfforestation ? " FPLU.AFFORESTATION = TRUE " : " 1=1 ";
                            returnSql += parcelTypeForest + " ORDER BY FP.land_register_nr";
                            break;
                        case "9999":
                            returnSql = "SELECT DISTINCT FP.land_register_nr" +
                                 " FROM ( ( ( ( ( F_PARCEL FP"
                                 + " INNER JOIN  "
                                 + "INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                 + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                 + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                 + "INNER JOIN F_ARODES FA ON FALU.ARODES_INT_NUM = FA.ARODES_INT_NUM) "
                                 + "INNER JOIN F_SUBAREA FS ON FA.arodes_int_num=FS.arodes_int_num) "
                                 + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd WHERE FA.TEMP_RAPORT=1 ";
                            returnSql += forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ";
                            returnSql += parcelTypeForest + " ORDER BY FP.land_register_nr";
                            break;
                        default:
                            // Filters the register numbers by the four location codes, filled in
                            // by the Format call below.
                            returnSql = "SELECT DISTINCT FP.land_register_nr"
                                    + " FROM ( ( (F_PARCEL FP "
                                    + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                    + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                    + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                    + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                    + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd WHERE "
                                    + "FP.county_cd='{0}' AND "
                                    + "FP.district_cd='{1}' AND "
                                    + "FP.municipality_cd='{2}' AND "
                                    + "FP.community_cd='{3}'  "
                                    + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ")
                                    + parcelTypeForest
                                    + " ORDER BY FP.land_register_nr";
                            returnSql = String.Format(returnSql,
                                                    countyCd,
                                                    districtCd,
                                                    municipalityCd,
                                                    communityCd);
                            break;
                    }
                    break;
                case 3:

                    switch(communityCd) {
                        case "0000":
                            // MID(FA.adress_forest, 14, 12) takes 12 characters starting at
                            // position 14 as compart_adress; are_forest_areas is true when the
                            // supergroup name is one of the two listed values; the LEFT OUTER
                            // JOINs leave species columns DBNull when no species row exists.
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO"
                                + " FROM ( ( ( ( ( ( ( (F_PARCEL FP  "
                                + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num) "
                                + "WHERE ";

                            // Same "1=1" device as in mode 2, giving the WHERE clause a first
                            // condition.
                            returnSql += forAfforestation ? " FPLU.AFFORESTATION = TRUE " : " 1=1 ";
                            returnSql += parcelTypeForest;
                            // Sorted by register number, sheet number, parcel number and
                            // ORDER_KEY, the order the register groups rely on.
                            returnSql += String.Format(" ORDER BY FP.land_register_nr, FP.reg_sheet_nr2, FP.parcel_nr, FA.ORDER_KEY");
                            break;
                        case "9999":
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO"
                                + " FROM ( ( ( ( ( ( (F_PARCEL FP  "
                                + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num "
                                + "WHERE FA.TEMP_RAPORT=1  ";
                            returnSql += forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ";
                            returnSql += parcelTypeForest;
                            returnSql += String.Format(" ORDER BY FP.land_register_nr, FP.reg_sheet_nr2, FP.parcel_nr, FA.ORDER_KEY");
                            break;
                        default:
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO"
                                + " FROM ( ( ( ( ( ( (F_PARCEL FP  "
                                + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num "
                                + "WHERE "
                                + "FP.county_cd='{0}' AND "
                                + "FP.district_cd='{1}' AND "
                                + "FP.municipality_cd='{2}' AND "
                                + "FP.community_cd='{3}' "
                                + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ")
                                + parcelTypeForest;
                            returnSql += String.Format(" ORDER BY FP.land_register_nr, FP.reg_sheet_nr2, FP.parcel_nr, FA.ORDER_KEY");

                            returnSql = String.Format(returnSql,
                                countyCd,
                                districtCd,
                                municipalityCd,
                                communityCd);
                            break;
                    }
                    break;
                case 4:
                    switch( communityCd ) {
                        case "0000" :
                            // Mode 4 narrows mode 3 to one owner; addr_nr is formatted unquoted
                            // into {0}, so it must format as a number.
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO, "
                                + "VPP.part_numerator, VPP.part_denominator, VPP.cwd"
                                + " FROM ( ( ( ( ( ( (F_PARCEL FP  "
                                + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num "
                                + "WHERE VPP.addr_nr={0}  ";
                            returnSql += forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ";
                            returnSql += parcelTypeForest;
                            returnSql += " ORDER BY FP.parcel_nr, FA.ORDER_KEY";
                            // Only {0} occurs in this template, so addr_nr is the single Format
                            // argument.
                            returnSql = String.Format(returnSql, addr_nr);
                            break;
                        case "9999" :
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO, "
                                + "VPP.part_numerator, VPP.part_denominator, VPP.cwd"
                                + " FROM ( ( ( ( ( ( (F_PARCEL FP  "
                                + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num "
                                + "WHERE FA.TEMP_RAPORT=1 AND VPP.addr_nr={0} ";
                            returnSql += forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ";
                            returnSql += parcelTypeForest;
                            returnSql += " ORDER BY FP.parcel_nr, FA.ORDER_KEY";
                            returnSql = String.Format(returnSql, addr_nr);
                            break;
                        default :
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO, "
                                + "VPP.part_numerator, VPP.part_denominator, VPP.cwd"
                                + " FROM ( ( ( ( ( (F_PARCEL FP  "
                                + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num "
                                + "WHERE "
                                + "FP.county_cd='{0}' AND "
                                + "FP.district_cd='{1}' AND "
                                + "FP.municipality_cd='{2}' AND "
                                + "FP.community_cd='{3}' AND "
                                + "VPP.addr_nr={4} "
                                + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ")
                                + parcelTypeForest;
                            returnSql += " ORDER BY FP.parcel_nr, FA.ORDER_KEY";

                            returnSql = String.Format(returnSql,
                                countyCd,
                                districtCd,
                                municipalityCd,
                                communityCd,
                                addr_nr);
                            break;
                    }
                    break;
                case 5:
                    switch(communityCd) {
                        case "0000":
                            // Mode 5 adds AREA_USE_CD, SUB_AREA, LAND_USE_CD, LARGE_TIMBER_VALUE,
                            // AROD_LAND_USE_AREA, SHAPE_NR and SOIL_QUALITY_CD, which the
                            // row-level GenerateExcel reads by name, and narrows rows to one owner
                            // and one register number.
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO, "
                                + "VPP.part_numerator, VPP.part_denominator, VPP.cwd, FPLU.AREA_USE_CD, FS.SUB_AREA, FP.LAND_USE_CD, FALU.LARGE_TIMBER_VALUE, FALU.AROD_LAND_USE_AREA, FALU.SHAPE_NR, FPLU.SOIL_QUALITY_CD"
                                + " FROM ( ( ( ( ( ( ( (F_PARCEL FP  "
                                + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num) "
                                + "WHERE VPP.addr_nr={0}  ";
                            returnSql += forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ";
                            returnSql += parcelTypeForest;
                            // The register number arrives in additional_order and is placed in {1}
                            // between quotes, after escaping at the top of the method.
                            returnSql = String.Format(returnSql + " AND FP.land_register_nr='{1}' ORDER BY FP.parcel_nr, FA.ORDER_KEY",
                                    addr_nr,
                                    additional_order);
                            break;
                        case "9999":
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO, "
                                + "VPP.part_numerator, VPP.part_denominator, VPP.cwd, FPLU.AREA_USE_CD, FS.SUB_AREA, FP.LAND_USE_CD, FALU.LARGE_TIMBER_VALUE, FALU.AROD_LAND_USE_AREA, FALU.SHAPE_NR, FPLU.SOIL_QUALITY_CD"
                                + " FROM ( ( ( ( ( ( (F_PARCEL FP  "
                                + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num "
                                + "WHERE FA.TEMP_RAPORT=1 AND VPP.addr_nr={0} AND FP.land_register_nr='{1}'  ";
                            returnSql += forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ";
                            returnSql += parcelTypeForest;
                            // Here the register number filter already sits in the template; Format
                            // fills both {0} and {1} after the ORDER BY is appended.
                            returnSql = String.Format(returnSql + " ORDER BY FP.parcel_nr, FA.ORDER_KEY",
                                addr_nr,
                                additional_order);
                            break;
                        default:
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO, "
                                + "VPP.part_numerator, VPP.part_denominator, VPP.cwd, FPLU.AREA_USE_CD, FS.SUB_AREA, FP.LAND_USE_CD, FALU.LARGE_TIMBER_VALUE, FALU.AROD_LAND_USE_AREA, FALU.SHAPE_NR, FPLU.SOIL_QUALITY_CD"
                                + " FROM ( ( ( ( ( ( (F_PARCEL FP  "
                                + " INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM) "
                                + " INNER JOIN F_AROD_LAND_USE FALU ON FPLU.PARCEL_INT_NUM=FALU.PARCEL_INT_NUM AND FPLU.SHAPE_NR=FALU.SHAPE_NR) "
                                + " INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num "
                                + "WHERE "
                                + "FP.county_cd='{0}' AND "
                                + "FP.district_cd='{1}' AND "
                                + "FP.municipality_cd='{2}' AND "
                                + "FP.community_cd='{3}' AND "
                                + "VPP.addr_nr={4} AND "
                                + "FP.land_register_nr='{5}' "
                                + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ")
                                + parcelTypeForest
                                + " ORDER BY FP.parcel_nr, FA.ORDER_KEY";

                            // Six arguments: four location codes, the owner number unquoted in
                            // {4}, and the escaped register number in {5}.
                            returnSql = String.Format(returnSql,
                                countyCd,
                                districtCd,
                                municipalityCd,
                                communityCd,
                                addr_nr,
                                additional_order);
                            break;
                    }
                    break;
                case 6:

                    // Mode 6 overwrites additional_order with a fixed ORDER BY, so whatever the
                    // caller passes is ignored; the row-level GenerateExcel passes an empty
                    // string.
                    additional_order = " ORDER BY FP.land_register_nr, FP.reg_sheet_nr2, FP.parcel_nr, FA.ORDER_KEY";
                    switch(communityCd) {

                        case "0000":
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO, FPLU.AREA_USE_CD, FS.SUB_AREA, FP.LAND_USE_CD, FALU.LARGE_TIMBER_VALUE, FALU.AROD_LAND_USE_AREA, FALU.SHAPE_NR, FPLU.SOIL_QUALITY_CD FROM ( ( ( ( ( ( ( ( F_PARCEL FP "
                                + "INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) "
                                + "INNER JOIN F_AROD_LAND_USE FALU ON FPLU.parcel_int_num=FALU.parcel_int_num AND FPLU.shape_nr=FALU.shape_nr) "
                                + "INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num) "
                                + "WHERE ";
                            // "1=1" again keeps the WHERE clause valid without the afforestation
                            // filter.
                            returnSql += forAfforestation ? " FPLU.AFFORESTATION = TRUE " : " 1=1 ";
                            returnSql += parcelTypeForest;
                            returnSql += additional_order;
                            break;
                        case "9999":
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO, FPLU.AREA_USE_CD, FS.SUB_AREA, FP.LAND_USE_CD, FALU.LARGE_TIMBER_VALUE, FALU.AROD_LAND_USE_AREA, FALU.SHAPE_NR, FPLU.SOIL_QUALITY_CD FROM ( ( ( ( ( ( ( ( F_PARCEL FP "
                                + "INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) "
                                + "INNER JOIN F_AROD_LAND_USE FALU ON FPLU.parcel_int_num=FALU.parcel_int_num AND FPLU.shape_nr=FALU.shape_nr) "
                                + "INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num)  "
                                + "WHERE FA.TEMP_RAPORT=1 ";
                            returnSql += forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ";
                            returnSql += parcelTypeForest;
                            returnSql += additional_order;
                            break;
                        default:
                            returnSql = "SELECT DISTINCT FP.land_register_nr, FP.parcel_int_num, FP.parcel_nr, FALU.arodes_int_num, "
                                + "MID(FA.adress_forest, 14, 12) AS compart_adress, FS.area_type_cd, "
                                + "(FATD.supergr_cat_name='grunty leśne zalesione' OR FATD.supergr_cat_name='związ.z gosp.leśną') AS are_forest_areas, "
                                + "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, VASRS.site_class_cd, VAGRS.species_cd AS fag_species_cd, "
                                + "FP.reg_sheet_nr2, FA.ORDER_KEY, FATD.supergr_cat_name, FS.SUBAREA_INFO, FPLU.AREA_USE_CD, FS.SUB_AREA, FP.LAND_USE_CD, FALU.LARGE_TIMBER_VALUE, FALU.AROD_LAND_USE_AREA, FALU.SHAPE_NR, FPLU.SOIL_QUALITY_CD FROM ( ( ( ( ( ( ( ( F_PARCEL FP "
                                + "INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) "
                                + "INNER JOIN F_AROD_LAND_USE FALU ON FPLU.parcel_int_num=FALU.parcel_int_num AND FPLU.shape_nr=FALU.shape_nr) "
                                + "INNER JOIN V_PARCEL_PARTICIPATION VPP ON FP.parcel_int_num=VPP.parcel_int_num) "
                                + "INNER JOIN F_ARODES FA ON FALU.arodes_int_num=FA.arodes_int_num) "
                                + "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) "
                                + "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) "
                                + "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) "
                                + "LEFT OUTER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num)  "
                                + "WHERE "
                                + "FP.county_cd='{0}' AND "
                                + "FP.district_cd='{1}' AND "
                                + "FP.municipality_cd='{2}' AND "
                                + "FP.community_cd='{3}' "
                                + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ")
                                + parcelTypeForest
                                + additional_order;

                            // The fixed ORDER BY has no braces, so formatting after it is appended
                            // leaves it intact.
                            returnSql = String.Format(returnSql,
                                                    countyCd,
                                                    districtCd,
                                                    municipalityCd,
                                                    communityCd);
                            break;
                    }
                    break;
                case 7:
                    switch(communityCd) {
                        case "0000":
                            // TRIM(MID(...)) returns the compartment text without surrounding
                            // spaces as COMPARTMENT_ADRESS, the column name the lookup table
                            // reads.
                            returnSql = "SELECT "
                                + "DISTINCT TRIM(MID(FA.ADRESS_FOREST,14, 12)) AS COMPARTMENT_ADRESS, FA.ORDER_KEY, VA.name_1, VA.name_2, FP.LAND_REGISTER_NR, FP.PARCEL_NR "
                                + "FROM F_PARCEL FP, F_PARCEL_LAND_USE FPLU , F_AROD_LAND_USE FALU, V_PARCEL_PARTICIPATION VPP, V_ADDRESS VA, F_ARODES FA "
                                + "WHERE FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM AND "
                                + "FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM AND "
                                + "FPLU.SHAPE_NR = FALU.SHAPE_NR "
                                + " AND FP.PARCEL_INT_NUM=VPP.PARCEL_INT_NUM AND VPP.addr_nr=VA.addr_nr "
                                + "AND FALU.ARODES_INT_NUM=FA.ARODES_INT_NUM ";
                            returnSql += forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ";
                            returnSql += parcelTypeForest;
                            // The caller's ORDER BY is appended as given; with "0000" and "9999"
                            // nothing else follows, so this clause decides the row order.
                            returnSql += String.Format(" {0}", additional_order);
                            break;
                        case "9999":
                            returnSql = "SELECT "
                                + "DISTINCT TRIM(MID(FA.ADRESS_FOREST,14, 12)) AS COMPARTMENT_ADRESS, FA.ORDER_KEY, VA.name_1, VA.name_2, FP.LAND_REGISTER_NR, FP.PARCEL_NR "
                                + "FROM F_PARCEL FP, F_PARCEL_LAND_USE FPLU , F_AROD_LAND_USE FALU, V_PARCEL_PARTICIPATION VPP, V_ADDRESS VA, F_ARODES FA "
                                + "WHERE FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM AND "
                                + "FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM AND "
                                + "FPLU.SHAPE_NR = FALU.SHAPE_NR "
                                + " AND FP.PARCEL_INT_NUM=VPP.PARCEL_INT_NUM AND VPP.addr_nr=VA.addr_nr "
                                + "AND FALU.ARODES_INT_NUM=FA.ARODES_INT_NUM ";
                            returnSql += forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ";
                            returnSql += parcelTypeForest;
                            returnSql += String.Format(" {0}", additional_order);
                            break;
                        default:
                            returnSql = "SELECT "
                                + "DISTINCT TRIM(MID(FA.ADRESS_FOREST,14, 12)) AS COMPARTMENT_ADRESS, FA.ORDER_KEY, VA.name_1, VA.name_2, FP.LAND_REGISTER_NR, FP.PARCEL_NR "
                                + "FROM F_PARCEL FP, F_PARCEL_LAND_USE FPLU , F_AROD_LAND_USE FALU, V_PARCEL_PARTICIPATION VPP, V_ADDRESS VA, F_ARODES FA "
                                + "WHERE "
                                + "FP.COUNTY_CD='{0}' AND "
                                + "FP.DISTRICT_CD='{1}' AND "
                                + "FP.MUNICIPALITY_CD='{2}' AND "
                                + "FP.COMMUNITY_CD='{3}' AND "
                                + "FP.PARCEL_INT_NUM=FPLU.PARCEL_INT_NUM "
                                + "AND FPLU.PARCEL_INT_NUM = FALU.PARCEL_INT_NUM "
                                + " AND FPLU.SHAPE_NR = FALU.SHAPE_NR "
                                + " AND FP.PARCEL_INT_NUM=VPP.PARCEL_INT_NUM AND VPP.addr_nr=VA.addr_nr "
                                + "AND FALU.ARODES_INT_NUM=FA.ARODES_INT_NUM "
                                + (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : " ")
                                + parcelTypeForest
                                + " {4}";
                            // additional_order goes in as a Format argument, not as part of the
                            // template, so any braces inside it are kept as text.
                            returnSql = String.Format(returnSql,
                                                    countyCd,
                                                    districtCd,
                                                    municipalityCd,
                                                    communityCd,
                                                    additional_order);
                            break;
                    }
                    break;
                // An unknown mode leaves returnSql empty, and an empty string is returned.
                default:
                    break;
            }

            return returnSql;

        }

        public String GenerateExcel(XLSheet xSheet, CommunityReportDataSet communityReportDataSet, String countyCd, String districtCd, String municipalityCd, String communityCd, String communityName, bool forestArea, bool otherArea, bool forAfforestation, bool extractFromArodCue, bool doubleSidedMode, bool withoutPersonalData) {
            // One style engine serves the whole sheet, including every owner section of an
            // extract.
            StyleEngine styleEngine = new StyleEngine(xSheet.Book);
            // Also the fallback height used when page heights are summed, so changing it shifts
            // where page breaks fall.
            xSheet.DefaultRowHeight = c_excelRowHeight;

            if(extractFromArodCue) {
                // Only the extract renames the sheet; the register keeps the sheet's existing
                // name.
                xSheet.Name = "WzUPUL";
            }

            // Landscape A4, scaled to one page wide, so all 16 or 17 columns fit across.
            xSheet.PrintSettings.Landscape = true;
            xSheet.PrintSettings.FitPagesAcross = 1;
            xSheet.PrintSettings.PaperKind = PaperKind.A4;
            xSheet.PrintSettings.MarginTop = 0.6;
            xSheet.PrintSettings.MarginBottom = 0.4;
            xSheet.PrintSettings.MarginRight = 0.6;

            // 16 columns for the extract and 17 for the register, matching the lengths of
            // EXTRACT_COLUMN_WIDTHS and COLUMN_WIDTHS, which the row-level method indexes up to
            // this count.
            int xsheetWidth = extractFromArodCue ? 16 : 17;

            // Clearing first makes the column count exactly xsheetWidth even when the sheet
            // already had columns.
            xSheet.Columns.Clear();
            for(int i = xsheetWidth; i > 0; i--) {
                xSheet.Columns.Add();
            }

            try {
                // One row cursor is passed by reference to every row-level call, so each owner
                // section begins where the previous one ended.
                int rowIndex = 0;
                if(extractFromArodCue) {
                    String communitySql;
                    // Mode 1 selects VA.add_info and needs the column to exist; mode 0 returns an
                    // empty literal for add_info instead.
                    if(!m_baseManager.Connection.ContainsTableColumn("V_ADDRESS", "ADD_INFO")) {
                        communitySql = getSelectCommand(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation, null, String.Empty, 0);
                    } else {
                        communitySql = getSelectCommand(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation, null, String.Empty, 1);
                    }

                    DataTable dataTableAddr = new DataTable("VPP_ADDR");
                    // Each row holds one owner and one register number, ordered by name, street
                    // and place.
                    m_baseManager.Connection.Fill(communitySql, dataTableAddr);

                    // With no owner rows nothing is written, and the message below is returned
                    // instead of an empty string.
                    if(dataTableAddr.Rows.Count > 0) {
                        foreach(DataRow dataRowAddr in dataTableAddr.Rows) {
                            GenerateExcel(xSheet, styleEngine, communityReportDataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, ref rowIndex, dataRowAddr, doubleSidedMode, withoutPersonalData);
                            // A page break on the last row written for this owner makes the next
                            // owner's section start on a new page.
                            xSheet.Rows[rowIndex - 1].PageBreak = true;
                        }
                    } else {
                        // A non-empty return value signals the problem to the caller; the sheet
                        // keeps its columns but no rows.
                        return "Brak rekordów z właścicielami dla: " + communityName + "!";
                    }
                } else {
                    // A null owner row selects the register layout, and double-sided mode is
                    // always off for it.
                    GenerateExcel(xSheet, styleEngine, communityReportDataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, ref rowIndex, null, false, withoutPersonalData);
                }
            } catch(System.Threading.ThreadAbortException) {
                // ThreadAbortException is rethrown so an aborting thread is not turned into a
                // report message.
                throw;
            } catch(Exception ex) {
                // Any other error is logged and turned into an error text; rows written before the
                // failure stay on the sheet.
                Logger.Error("GenerateExcel(1)", ex);
                return String.Format("Błąd podczas generowania raportu {0}!", extractFromArodCue ? EXTRACT_FROM_LAND_REGISTER_REPORT_NAME : "Rejestr działek leśnych");
            }

            return String.Empty;
        }

        /// <summary>
        /// Formatuje adres, zawijając linijkę po spacji, ale wyłącznie w miejscu, gdzie nie przekracza ustalonej szerokości.
        /// </summary>
        /// <param name="str">adres wyjściowy</param>
        /// <param name="maxLength">maksymalna długość linijki</param>
        /// <param name="separators">separatory wyrazów, po których można zawijać linijkę</param>
        private static string BreakAddressStringAfter(String str, int maxLength, char[] separators) {
            // Splits on the separators, rejoins words with single spaces and starts a new line
            // when the next word would push the length past maxLength; with maxLength 8, "aaaa
            // bbbb cc" becomes "aaaa bbbb\ncc" because the joining space is not counted in the
            // check. A null str throws.
            string[] tokens = str.Split(separators);
            string str2 = string.Empty;
            int lineSize = 0;
            foreach(string token in tokens) {
                // A word longer than maxLength is never split; it goes on a line of its own, or
                // stays on the first line when nothing precedes it.
                if(lineSize + token.Length > maxLength) {
                    if(lineSize > 0) {
                        str2 += "\n";
                        lineSize = 0;
                    }
                } else if(lineSize > 0) {
                    str2 += " ";
                    lineSize++;
                }
                // lineSize counts the word just added, so the next check includes it.
                lineSize += token.Length;
                str2 += token;
            }
            return str2;
        }

        public void GenerateExcel(XLSheet xSheet, StyleEngine styleEngine, CommunityReportDataSet communityReportDataSet, String countyCd, String districtCd, String municipalityCd, String communityCd, String communityName, bool forestArea, bool otherArea, bool forAfforestation, ref int rowIndex, DataRow vppRow, bool doubleSidedMode, bool withoutPersonalData) {
            // startRowIndex marks the top of the current page for height sums and moves down
            // whenever a page break is placed.
            int startRowIndex = rowIndex;
            int columnsCount = xSheet.Columns.Count;
            // Int32.Parse throws for a community code that is not a whole number; called from the
            // public GenerateExcel, that comes back as its error text.
            int nCommunityCd = Int32.Parse(communityCd);
            // An owner row means the extract layout; null means the full register.
            bool extractFromArodCue = (vppRow != null);
            // Column of "Użytek ew.": 2 in the extract (parcel and share before it), 3 in the
            // register (register number, owners, parcel); all later columns are colIndexOffset +
            // n, so "Wykonanie" at +13 lands on column 16 of 17 or 15 of 16, the last column in
            // each.
            int colIndexOffset = extractFromArodCue ? 2 : 3;
            string reportTitle = extractFromArodCue ? EXTRACT_FROM_LAND_REGISTER_REPORT_NAME : LAND_REGISTER_REPORT_NAME;
            int i;

            // Counts pages written in this section; double-sided extracts use its parity at the
            // end.
            int pageCounter = 1;

            // A fresh list on every call, so nothing carries over from an earlier owner section.
            m_list = new SortedList<String, double>();

            //generowanie komendy selekcji danych do raportu
            string communitySql;
            string orderby;
            if(extractFromArodCue) {
                // Mode 5 returns one owner's parcels under one register number, taken from the
                // owner row.
                communitySql = getSelectCommand(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation, vppRow["addr_nr"], vppRow["land_register_nr"].ToString(), 5);
                // DataView sort keys must be columns of ForestLandRegTable; area_use_cd groups
                // rows by land use inside each parcel.
                orderby = "parcel_nr, area_use_cd, ORDER_KEY";
            } else {
                communitySql = getSelectCommand(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation, null, String.Empty, 6);
                // lrn_orderkey is not returned by the mode 6 query; the dataset fills it below
                // only when isFirstLetter holds, and otherwise the column keeps whatever the table
                // gives it.
                orderby = "lrn_orderkey, reg_sheet_nr2, parcel_nr, area_use_cd, ORDER_KEY";
            }

            //pobranie danych do recordsetu
            communityReportDataSet.ForestLandRegTable.Rows.Clear();
            // Rows are cleared first so rows from an earlier owner section do not mix with this
            // one.
            m_baseManager.Connection.Fill(communitySql, communityReportDataSet.ForestLandRegTable);
            
            //uzupełnienie klucza sortowania numerów rejestru gruntów
            if(!extractFromArodCue && isFirstLetter(countyCd, districtCd, municipalityCd, communityCd)) {
                // Runs only for the register and only when every register number in the community
                // starts with the same letter.
                communityReportDataSet.FillLRNOrderkeyInForestLandRegTable(1, 10);
            }

            // The view leaves the table as loaded and gives the sorted order the grouping loop
            // depends on.
            DataView dataView = new DataView(communityReportDataSet.ForestLandRegTable);
            dataView.Sort = orderby;

            // The four total styles derive from one base: four decimals for areas, "0" for
            // volumes, "@" text left-aligned, and a centred text copy for the B/N cell.
            numericPowStyleTotal = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Medium,
                8, true, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Top, Color.White, Color.Black, "0.0000", false);
            // Clone gives each derived style its own copy, so changing its format or alignment
            // leaves the base unchanged.
            numericStyleTotal = numericPowStyleTotal.Clone() as XLStyle;
            numericStyleTotal.Format = "0";
            textStyleTotal = numericPowStyleTotal.Clone() as XLStyle;
            textStyleTotal.Format = "@";
            textStyleTotal.AlignHorz = XLAlignHorzEnum.Left;
            textCenterStyleTotal = textStyleTotal.Clone() as XLStyle;
            textCenterStyleTotal.AlignHorz = XLAlignHorzEnum.Center;

            //ustawiam styl tytułu na sztywno
            XLStyle titleStyle = styleEngine.getStyle(
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               16,
               true,
               false,
               XLAlignHorzEnum.Center,
               XLAlignVertEnum.Center,
               Color.White,
               Color.Black,
               "@");

            //ustalenie stylu podpisu komórki na etapy ogólne
            XLStyle subtitleStyle = styleEngine.getStyle(
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               8,
               false,
               false,
               XLAlignHorzEnum.Left,
               XLAlignVertEnum.Center,
               Color.White,
               Color.Black,
               "@",
               true);

            // Centred version of the subtitle style, used for the extract's period line.
            XLStyle subtitle2Style = styleEngine.getStyle(
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               8,
               false,
               false,
               XLAlignHorzEnum.Center,
               XLAlignVertEnum.Center,
               Color.White,
               Color.Black,
               "@",
               true);

            //ustalenie szerokości kolumn id
            if(rowIndex == 0) {
                // Widths are set only for the first section (rowIndex 0); later owner sections
                // share the same columns.
                if(extractFromArodCue) {
                    for(i = 0; i < columnsCount; i++) {
                        xSheet.Columns[i].Width = (int)(EXTRACT_COLUMN_WIDTHS[i] * EXCEL_WIDTH_FACTOR);
                    }
                } else {
                    for(i = 0; i < columnsCount; i++) {
                        xSheet.Columns[i].Width = (int)(COLUMN_WIDTHS[i] * EXCEL_WIDTH_FACTOR);
                    }
                }
            }

            //tabela na kategorie ochrony wydzieleń
            DataTable arodCategoryList = communityReportDataSet.TaxDescArodCategoryTable;
            //przygotowanie miejsca na zawartość tabeli
            xSheet.Rows.Add();
            xSheet.Rows.Add();


            #region Tytuł raportu
            // The title spans two rows across all columns; every cell of its first row gets the
            // title style so the merged block looks uniform.
            xSheet.MergedCells.Add(rowIndex, 0, 2, columnsCount);
            xSheet[rowIndex, 0].Value = reportTitle;
            // Styles cover the first row of the merge only.
            for(i = 0; i < columnsCount; i++) {
                xSheet[rowIndex, i].Style = titleStyle;
            }
            // Two rows consumed by the title.
            rowIndex += 2;
            #endregion

            xSheet.Rows.Add();
            xSheet.Rows.Add();

            #region Informacje o stronie wiersz przed tabelą
            // The extract writes four blocks here: the period, the object, the owner with a
            // correspondence address, then co-owners or one blank spacing row.
            if(extractFromArodCue) {
                xSheet[rowIndex, 0].Style = subtitle2Style;
                xSheet.MergedCells.Add(rowIndex, 0, 1, columnsCount);
                // getSubTitleTimeExtract runs its own F_PARAMETER query for every owner section.
                xSheet[rowIndex, 0].Value = getSubTitleTimeExtract();
                rowIndex++;

                xSheet[rowIndex, 0].Style = subtitleStyle;
                xSheet.MergedCells.Add(rowIndex, 0, 1, columnsCount);
                xSheet[rowIndex, 0].Value = getSubTitleTextExtract(countyCd, districtCd, municipalityCd, communityCd, communityName);
                rowIndex++;

                #region Informacje o właścicielach działek informacja przed tabelą
                // name_1 loses trailing spaces, name_2 is appended and the whole is trimmed, so
                // "ABC  " with a DBNull name_2 becomes "ABC".
                string ownerInfo = string.Format("{0} {1}",
                        vppRow["name_1"].ToString().TrimEnd(' '),
                        vppRow["name_2"])
                    .Trim();

                xSheet[rowIndex, 2].Style = subtitleStyle;

                String postCode = vppRow["post_cd"] as String;
                String place = vppRow["place"] as String;
                String addInfo = String.Format("{0}", vppRow["add_info"]).Trim();

                String street = vppRow["street"] as String;
                // Prefix replacement and left trimming run only for streets longer than 2
                // characters.
                if(street != null && street.Length > 2) {
                    street = ReplaceStreetAndFlatPrefixes(street);
                    street = street.TrimStart(' ');
                }

                // Starts the address with the post code and place; either may be empty, and Trim
                // removes the leftover space.
                String correspondenceAddress = String.Format("{0} {1}",
                        vppRow["post_cd"],
                        place)
                    .Trim();

                // A comma separates the street only when the street is longer than 3 characters,
                // e.g. "abcd 5" gets a comma but "12" is joined with a space.
                correspondenceAddress = String.Format((street != null && street.Length > 3) ? "{0}, {1}" : "{0} {1}",
                        correspondenceAddress,
                        street)
                    .TrimEnd(' ');

                // TrimEnd removes a trailing comma and spaces left when the address part is empty.
                String ownersProp = String.Format("Imię i nazwisko właściela: {0}, Adres do korespondencji: {1}",
                        ownerInfo,
                        correspondenceAddress)
                    .TrimEnd(' ', ',');

                String cellOwnersProp = ownersProp;

                // Wraps at 250 characters; each resulting line is counted below as one sheet row.
                cellOwnersProp = BreakAddressStringAfter(cellOwnersProp, 250, " ".ToCharArray());
                xSheet[rowIndex, 0].Value = cellOwnersProp;

                // The merged block is as tall as the text has lines, e.g. one "\n" gives a two-row
                // block.
                int line = cellOwnersProp.Split('\n').Length;
                xSheet.MergedCells.Add(rowIndex, 0, line, columnsCount);
                for(int i1 = rowIndex; i1 < rowIndex + line; i1++) {
                    xSheet[i1, 0].Style = subtitleStyle;
                }
                rowIndex += line;
                // The row added here backs the co-owner block that follows.
                xSheet.Rows.Add();

                // Convert.ToInt32 turns the owner's addr_nr into the int that GetWspolwlasnosc
                // formats into its query.
                string owner2 = GetWspolwlasnosc(countyCd, districtCd, municipalityCd, communityCd, Convert.ToInt32(vppRow["addr_nr"]), vppRow["land_register_nr"].ToString());
                // Co-owners are one per line and the merge spans that many rows; with none, a
                // single empty merged row keeps the spacing.
                if(owner2.Length > 0) {
                    xSheet[rowIndex, 0].Value = "Dane współwłaściciela: " + owner2;
                    int line2 = owner2.Split('\n').Length;
                    xSheet.MergedCells.Add(rowIndex, 0, line2, columnsCount);
                    for(int i1 = rowIndex; i1 < rowIndex + line2; i1++) {
                        xSheet[i1, 0].Style = subtitleStyle;
                    }
                    rowIndex += line2;
                } else {
                    // One empty row spanning all columns stands in for the absent co-owner block.
                    xSheet.MergedCells.Add(rowIndex, 0, 1, columnsCount);
                    xSheet[rowIndex, 0].Style = subtitleStyle;
                    rowIndex++;
                }

                #endregion
            } else {
                // The register subtitle takes two merged rows, styled across every column.
                xSheet.MergedCells.Add(rowIndex, 0, 2, columnsCount);
                xSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
                for(i = 0; i < columnsCount; i++) {
                    xSheet[rowIndex, i].Style = subtitleStyle;
                }
                rowIndex += 2;
            }
            #endregion

            //nagłówek tabeli
            GenerateExcelTableHeader(xSheet, styleEngine, rowIndex, colIndexOffset);
            // rowIndex now points at the first data row.
            rowIndex += 5;

            // With no data rows the section ends after the header: no data, no totals.
            int parcelCnt = dataView.Count;
            if(parcelCnt > 0) {
                //style poszczególnych pól danych w tabeli
                XLStyle numericStyle = styleEngine.getStyle(
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   7,
                   false,
                   false,
                   XLAlignHorzEnum.Right,
                   XLAlignVertEnum.Top,
                   Color.White,
                   Color.Black,
                   "0.0000");
                // Integer variant of the four-decimal numeric style, for age and volume cells.
                XLStyle numericStyleNoFormat = numericStyle.Clone() as XLStyle;
                numericStyleNoFormat.Format = "0";
                XLStyle numericStyleFormatted = numericStyle.Clone() as XLStyle;
                numericStyleFormatted.BorderTop = XLLineStyleEnum.Medium;
                XLStyle numericStyleNoFormatFormatted = numericStyleNoFormat.Clone() as XLStyle;
                numericStyleNoFormatFormatted.BorderTop = XLLineStyleEnum.Medium;

                XLStyle textStyle = styleEngine.getStyle(
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   7,
                   false,
                   false,
                   XLAlignHorzEnum.Left,
                   XLAlignVertEnum.Top,
                   Color.White,
                   Color.Black,
                   "@",
                   true);
                XLStyle textStyleFormatted = textStyle.Clone() as XLStyle;
                textStyleFormatted.BorderTop = XLLineStyleEnum.Medium;
                // Only the alignment differs from textStyle; the medium top border is set on
                // textStyleFormatted, not on this style.
                XLStyle textCenterStyleFormatted = textStyle.Clone() as XLStyle;
                textCenterStyleFormatted.AlignHorz = XLAlignHorzEnum.Center;
                // Empty format string, unlike the "@" text styles; used for the owner cell in
                // column 1 of the register.
                XLStyle specialBoxContentStyle = styleEngine.getStyle(
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   7,
                   false,
                   false,
                   XLAlignHorzEnum.Left,
                   XLAlignVertEnum.Top,
                   Color.White,
                   Color.Black,
                   "",
                   true);

                XLStyle textStyleBoldBackGreen = styleEngine.getStyle(
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   8,
                   true,
                   false,
                   XLAlignHorzEnum.Left,
                   XLAlignVertEnum.Center,
                   Color.White,
                   Color.Black,
                   "@");

                XLStyle textStyleBoldBackYellow = styleEngine.getStyle(
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Double,
                   XLLineStyleEnum.Thin,
                   7,
                   true,
                   false,
                   XLAlignHorzEnum.Right,
                   XLAlignVertEnum.Center,
                   Color.White,
                   Color.Black,
                   "0.00");

                XLStyle numericStyleBoldBackYellow = styleEngine.getStyle(
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Thin,
                   XLLineStyleEnum.Double,
                   XLLineStyleEnum.Thin,
                   7,
                   true,
                   false,
                   XLAlignHorzEnum.Right,
                   XLAlignVertEnum.Center,
                   Color.White,
                   Color.Black,
                   "0");

                // These dataset tables are reused for every row and cleared before each fill.
                DataTable parcelPartAddrTable = communityReportDataSet.ParcelPartAddressTable;
                DataTable arodProtCategoryTable = communityReportDataSet.ArodProtCategoryTable;
                DataTable arodCueTable = communityReportDataSet.ArodCueSummaryTable;

                DataView arodStoreySpeciesView = new DataView(communityReportDataSet.TaxDescArodStoreySpeciesTable);

                // Group keys start as null, so the first data row always opens a new register,
                // parcel, land-use and compartment group.
                string prevLandRegisterNr = null;
                string prevParcelNr = null;
                string prevCompartAdress = null;
                string prevProcessingCue = null;

                // Each group remembers its first row so its cells can be merged when the group
                // closes.
                int rowStartLR = rowIndex;
                int tableStartRowIndex = rowIndex;
                int rowStartParcel = rowIndex;
                int rowStartCompartAdress = rowIndex;
                int rowStartProcessingReq = rowIndex;

                // Zeroed per call, so each section starts from nothing.
                m_totalAreaTab[0] = 0;
                m_totalAreaTab[1] = 0;
                m_totalAreaTab[2] = 0;
                // Two levels of totals: the plain total* values cover one register number and are
                // reset at each change, while totalOwner* values cover the whole section and feed
                // the "Ogółem" row.
                double totalOwnerPow = 0;
                double totalOwnerAreaDoZal = 0;
                double totalPow = 0;
                double totalAreaDoZal = 0;
                int totalOwnerVolume = 0;
                int totalAreaVolume = 0;
                int totalCueB = 0;
                int totalOwnerCueB = 0;
                int totalCueN = 0;
                int totalOwnerCueN = 0;

                // Lowest row the next register group may start at, raised by the number of text
                // lines in the owner cell so the merged cell is tall enough for its text.
                int rowSeparation = rowIndex;

                // Candidate row for the next page break: the last row before the group being
                // written.
                int prevPageBreakPoint = rowIndex;

                // colIndexOffset2 is the parcel number column (0 in the extract, 2 in the
                // register); colIndexOffset3 is the land-use column, equal to colIndexOffset in
                // both layouts.
                int colIndexOffset2 = extractFromArodCue ? 0 : 2;
                int colIndexOffset3 = extractFromArodCue ? 2 : 3;

                int z;
                // Each view row is one parcel, land-use and arodes combination, and takes at least
                // three sheet rows because of the cue padding at the end of the loop.
                for(z = 0; z < parcelCnt; z++) {

                    //pobranie rekordu i ustawienie go jako aktualny rekord
                    DataRow dataRow = dataView[z].Row;

                    // The (int) casts here and below need the table to hold Int32 values; a column
                    // of another numeric type throws InvalidCastException.
                    int parcelIntNum = (int)dataRow["parcel_int_num"];
                    // Set when a "Razem" row has just been written; the parcel, land-use and
                    // compartment merges then take one row less so they do not swallow that total
                    // row.
                    bool pageBreak = false;

                    // Register-number grouping, owner cells and "Razem" rows between register
                    // numbers exist only in the full register.
                    if(!extractFromArodCue) {
                        string landRegisterNr = dataRow["land_register_nr"].ToString().Trim();
                        if(landRegisterNr != prevLandRegisterNr) {
                            // z > 0 means a previous register group exists and must be closed
                            // before the new one opens.
                            if(z > 0) {
                                // Extends the group to the rows reserved for its owner text, e.g.
                                // owner text needing 8 rows while the data used 6 moves rowIndex
                                // down by 2.
                                if(rowIndex < rowSeparation) {
                                    rowIndex = rowSeparation;
                                }
                                // Columns 0 and 1 are merged over the whole group only when it
                                // spans more than one row below the table start.
                                if(tableStartRowIndex < rowIndex - 1) {
                                    int noOfRowsLR = rowIndex - rowStartLR;
                                    if(noOfRowsLR > 0) {
                                        xSheet.MergedCells.Add(rowStartLR, 0, noOfRowsLR, 1);
                                        xSheet.MergedCells.Add(rowStartLR, 1, noOfRowsLR, 1);
                                    }
                                }
                                // Every row of the group gets the styles even when no merge was
                                // made.
                                for(int j = rowStartLR; j < rowIndex; j++) {
                                    xSheet[j, 0].Style = textCenterStyleFormatted;
                                    xSheet[j, 1].Style = specialBoxContentStyle;
                                }
                                // The total row sits directly after the group; the per-register
                                // totals are then reset for the next number.
                                totalRow(xSheet, rowIndex, "Razem:", colIndexOffset, totalPow, totalAreaDoZal, totalAreaVolume, totalCueB, totalCueN);
                                rowIndex++;
                                totalPow = 0;
                                totalAreaDoZal = 0;
                                totalAreaVolume = 0;
                                totalCueB = 0;
                                totalCueN = 0;
                                // The next group's reserved space is counted from the row after
                                // the total.
                                rowSeparation = rowIndex;
                                pageBreak = true;
                            }

                            #region Łamanie strony przed numerem rejestru gruntów
                            // Sums row heights from the top of the page; on later pages the header
                            // height is added, so 28 default rows give 28 × 300 + 1800 = 10200,
                            // enough for a break.
                            int tableHeight = 0;
                            if(!extractFromArodCue && startRowIndex > 0) {
                                tableHeight += c_excelTableHeaderHeight;
                            }
                            for(int j = rowIndex - 1; j >= startRowIndex; j--) {
                                int rowHeight = xSheet.Rows[j].Height;
                                if(rowHeight > 0) {
                                    tableHeight += rowHeight;
                                } else {
                                    tableHeight += c_excelRowHeight;
                                }
                            }
                            // When the page is full, the break goes on the remembered candidate
                            // row, so the group that overflowed moves whole to the next page; with
                            // no candidate yet nothing is placed.
                            if(tableHeight >= c_excelPageHeight && prevPageBreakPoint > 0) {
                                xSheet.Rows[prevPageBreakPoint].PageBreak = true;
                                // The new page starts after the break row, and later sums count
                                // only rows from there.
                                startRowIndex = prevPageBreakPoint + 1;
                                pageCounter++;
                            }
                            // The candidate becomes the last row written, which after a closed
                            // group is its "Razem" row.
                            prevPageBreakPoint = rowIndex - 1;
                            #endregion

                            rowStartLR = rowIndex;
                            prevLandRegisterNr = landRegisterNr;
                            xSheet[rowIndex, 0].Value = landRegisterNr;

                            // Participants are read for the parcel of the group's first row only,
                            // with the query chosen by whether V_ADDRESS has ADD_INFO.
                            string siglumPartitionSql;
                            if(!m_baseManager.Connection.ContainsTableColumn("V_ADDRESS", "ADD_INFO")) {
                                siglumPartitionSql = String.Format(c_selectParticipantsSqlTemplate, parcelIntNum);
                            } else {
                                siglumPartitionSql = String.Format(c_selectParticipantsAddInfoSqlTemplate, parcelIntNum);
                            }

                            parcelPartAddrTable.Rows.Clear();
                            // An empty register number skips the query, leaving the owner cell
                            // empty.
                            if(landRegisterNr.Length > 0) {
                                m_baseManager.Connection.Fill(siglumPartitionSql, parcelPartAddrTable);
                            }

                            if(parcelPartAddrTable.Rows.Count > 0) {

                                String strAddr = String.Empty;
                                // For each participant: a number when there are several, the name
                                // with cwd in brackets wrapped at 27 characters, the second
                                // address in parentheses, the address lines, then the share.
                                for(int k = 0, l = parcelPartAddrTable.Rows.Count; k < l; k++) {
                                    if(strAddr.Length > 0) {
                                        strAddr += "\n";
                                    }
                                    DataRow rowPartAddr = parcelPartAddrTable.Rows[k];
                                    // A non-empty cwd is shown in square brackets after the name,
                                    // e.g. " [x]".
                                    String cwd2 = rowPartAddr["cwd"].ToString().Trim();

                                    if(cwd2.Length > 0) {
                                        cwd2 = " [" + cwd2 + "]";
                                    }

                                    string participant = string.Format("{0} {1}",
                                                rowPartAddr["name_1"].ToString().TrimEnd(' '),
                                                rowPartAddr["name_2"])
                                            .Trim();
                                    participant = string.Format("{0}{1}",
                                            participant,
                                            cwd2)
                                        .Trim();

                                    // With two or more participants each entry starts with its
                                    // 1-based position, e.g. "2) ".
                                    if(l > 1) {
                                        participant = string.Format("{0}) {1}",
                                                k + 1,
                                                participant);
                                    }

                                    // Wrapped on spaces only; the 27-character limit can be
                                    // exceeded by one, as BreakAddressStringAfter does not count
                                    // the joining space.
                                    participant = BreakAddressStringAfter(participant, c_addressLineLengthMax, " ".ToCharArray());

                                    strAddr += participant;

                                    // DBNull here means the LEFT JOIN found no second address.
                                    if(rowPartAddr["second_addr_nr"] != System.DBNull.Value) {
                                        string participant2 = string.Format("{0} {1}",
                                                rowPartAddr["second_name_1"].ToString().TrimEnd(' '),
                                                rowPartAddr["second_name_2"])
                                            .Trim();

                                        // When both second names are empty, the second address
                                        // number is shown in their place.
                                        if(participant2.Length == 0) {
                                            participant2 = rowPartAddr["second_addr_nr"].ToString();
                                        }
                                        strAddr = String.Format("{0}\n({1})", strAddr, participant2);
                                    }

                                    String addInfo = String.Format("{0}", rowPartAddr["add_info"]).Trim();

                                    String place = rowPartAddr["place"] as String;
                                    // With no place but some add_info, add_info becomes the
                                    // address: semicolons turn into commas, prefixes are replaced,
                                    // and the wrap drops both, so "a;b" ends up as "a b".
                                    if(place == null && addInfo.Length > 0) {
                                        addInfo = ReplaceStreetAndFlatPrefixes(addInfo.Replace(';', ','));
                                        addInfo = BreakAddressStringAfter(addInfo, c_addressLineLengthMax, c_addressWhitespaceChars.ToCharArray());
                                        strAddr = String.Format("{0}\n{1}", strAddr, addInfo).Trim();

                                    } else { 
                                        string placeAddress;
                                        string postCode = rowPartAddr["post_cd"].ToString().Trim();
                                        // A post code of just "-" is treated as absent.
                                        if(postCode.Trim() == "-") {
                                            postCode = "";
                                        }
                                        // With no place, the post column is used beside the post
                                        // code.
                                        if(place == null) {
                                            placeAddress = String.Format("{0} {1}", postCode, rowPartAddr["post"].ToString()).Trim();
                                        } else {
                                            placeAddress = String.Format("{0} {1}", postCode, rowPartAddr["place"].ToString().Trim()).Trim();
                                        }
                                        String street = rowPartAddr["street"] as String;
                                        if(street != null && street.Length > 2) {
                                            street = ReplaceStreetAndFlatPrefixes(street);
                                            street = street.TrimStart(' ');
                                        }
                                        // A street of 3 characters or fewer (or none) stays on the
                                        // place line; a longer one gets a line of its own.
                                        if(street == null || street.Length <= 3) {
                                            placeAddress = String.Format("{0} {1}", placeAddress, street).Trim();
                                        } else {
                                            placeAddress = String.Format("{0}\n{1}", placeAddress, street).Trim();
                                        }
                                        if(placeAddress.Length > 0) {
                                            strAddr = String.Format("{0}\n{1}", strAddr, placeAddress);
                                        }
                                    }
                                    // Missing share parts default to 0, giving "[udział: 0/0]";
                                    // numbers use the current culture, so 0.5 prints with the
                                    // local decimal separator.
                                    double partNumerator = DBMFunctions.GetDoubleValue(rowPartAddr["part_numerator"], 0);
                                    double partDenominator = DBMFunctions.GetDoubleValue(rowPartAddr["part_denominator"], 0);
                                    strAddr = String.Format("{0}\n[udział: {1}/{2}]", strAddr, partNumerator, partDenominator);
                                }
                                // Without personal data the whole cell text is dropped; an empty
                                // string still splits into one line, so one row is reserved.
                                if(withoutPersonalData) {
                                    strAddr = "";
                                }
                                //Wysokość komórki z właścicielami - zajmowanie tabelki
                                int tableCellHeight = strAddr.Split('\n').Length;
                                if(tableCellHeight > 30) {
                                    tableCellHeight -= 5;
                                } else if(tableCellHeight > 20) {
                                    tableCellHeight -= 3;
                                } else if(tableCellHeight > 15) {
                                    tableCellHeight -= 2;
                                }

                                xSheet[rowIndex, 1].Value = strAddr;
                                
                                // Adds the reserved rows to rowSeparation, so the next register
                                // group cannot start before them.
                                rowSeparation += tableCellHeight;
                            }
                        }
                    }

                    //Nr działki
                    String parcelNr = dataRow["parcel_nr"].ToString().Trim();
                    // A new parcel closes the previous parcel group: its number cell, the
                    // "Wykonanie" column and, in the extract, the share column are merged and
                    // styled.
                    if(parcelNr != prevParcelNr) {
                        // Rows of the closing group; when a total row was just written, one is
                        // subtracted, e.g. rows 10–16 with a total at 16 give 7 − 1 = 6 rows, 10
                        // to 15.
                        int noOfRows = rowIndex - rowStartParcel;
                        if(pageBreak) {
                            noOfRows--;
                        }
                        if(noOfRows > 1) {
                            xSheet.MergedCells.Add(rowStartParcel, colIndexOffset2, noOfRows, 1);
                            xSheet.MergedCells.Add(rowStartParcel, colIndexOffset + 13, noOfRows, 1);
                            if(extractFromArodCue) {
                                xSheet.MergedCells.Add(rowStartParcel, colIndexOffset2 + 1, noOfRows, 1);
                            }
                        }
                        for(int k = rowStartParcel; k < rowStartParcel + noOfRows; k++) {
                            xSheet[k, colIndexOffset2].Style = textCenterStyleFormatted;
                            xSheet[k, colIndexOffset + 13].Style = textCenterStyleFormatted;
                            if(extractFromArodCue) {
                                xSheet[k, colIndexOffset2 + 1].Style = textCenterStyleFormatted;
                            }
                        }
                        // Moves rowStartParcel to the current row, so the new parcel group starts
                        // here.
                        for(; rowStartParcel < rowIndex; rowStartParcel++) {
                        }

                        prevParcelNr = parcelNr;
                        // Resetting the lower keys makes the first row of a new parcel always open
                        // new land-use and compartment groups, even when their codes repeat.
                        prevCompartAdress = null;
                        prevProcessingCue = null;

                        string parcelNrTemp = parcelNr;
                        string processingCue = string.Empty;

                        if(extractFromArodCue) {
                            // The extract shows the owner's share as "numerator/denominator", e.g.
                            // "1/4"; DBNull parts format as empty text.
                            processingCue = string.Format("{0}/{1}", dataRow["part_numerator"], dataRow["part_denominator"]);
                            xSheet[rowIndex, colIndexOffset2 + 1].Value = processingCue;
                        }

                        xSheet[rowIndex, colIndexOffset2].Value = parcelNrTemp;

                        #region Łamanie strony w ważnym miejscu
                        // In the extract a page break may be placed at each parcel boundary; no
                        // header height is added and the new page starts on the break row itself.
                        if(extractFromArodCue) {
                            int tableHeight2 = 0;
                            int rowHeight;

                            for(int j = rowIndex - 1; j >= startRowIndex; j--) {
                                rowHeight = xSheet.Rows[j].Height;
                                if(rowHeight <= 0) {
                                    rowHeight = c_excelRowHeight;
                                }
                                tableHeight2 += rowHeight;
                            }
                            if(tableHeight2 >= c_excelPageHeight) {
                                if(prevPageBreakPoint > 0) {
                                    xSheet.Rows[prevPageBreakPoint].PageBreak = true;

                                    // Unlike the register branches, the page start here is the
                                    // break row, not the row after it.
                                    startRowIndex = prevPageBreakPoint;
                                    pageCounter++;
                                }
                            }

                            // The row before this parcel becomes the next break candidate.
                            prevPageBreakPoint = rowIndex - 1;
                        }
                        #endregion
                    }

                    // The soil quality code, when present, is appended to the land-use code, so
                    // "LS" with "b" shows as "LSb" and forms its own group.
                    String soilQualityCd = "";
                    if(dataRow["soil_quality_cd"] != null
                        && dataRow["soil_quality_cd"] != System.DBNull.Value) {
                        soilQualityCd = dataRow["soil_quality_cd"].ToString().Trim();
                    }
                    // The combined code is both the cell text and the key compared against
                    // prevProcessingCue.
                    String areaUseCd = dataRow["area_use_cd"].ToString().Trim() + soilQualityCd;
                    int areaUseNr = 0;

                    // A DBNull volume stays 0 and is later skipped, since only positive volumes
                    // are written.
                    if(dataRow["large_timber_value"] != null
                        && dataRow["large_timber_value"] != System.DBNull.Value) {
                        areaUseNr = (int)dataRow["large_timber_value"];
                    }
                    double landAreaGroups = 0;

                    if(dataRow["AROD_LAND_USE_AREA"] != null
                        && dataRow["AROD_LAND_USE_AREA"] != System.DBNull.Value) {
                        landAreaGroups = (double)dataRow["AROD_LAND_USE_AREA"];
                    }
                    // shape_nr selects, together with parcel and arodes, which cue rows the query
                    // below returns.
                    int shapeNr = (int)dataRow["shape_nr"];

                    #region Użytek ewidencyjny
                    // A new land-use code closes the previous land-use group in colIndexOffset3,
                    // with the same one-row reduction after a total row.
                    if(areaUseCd != prevProcessingCue) {
                        int noOfRows = rowIndex - rowStartProcessingReq;
                        if(pageBreak) {
                            noOfRows--;
                        }
                        if(noOfRows > 1) {
                            xSheet.MergedCells.Add(rowStartProcessingReq, colIndexOffset3, noOfRows, 1);
                        }
                        for(int j = rowStartProcessingReq; j < rowStartProcessingReq + noOfRows; j++) {
                            xSheet[j, colIndexOffset3].Style = textCenterStyleFormatted;
                        }

                        prevProcessingCue = areaUseCd;
                        prevCompartAdress = null;
                        // The new land-use group starts at the current row.
                        rowStartProcessingReq = rowIndex;

                        xSheet[rowIndex, colIndexOffset3].Value = areaUseCd;
                        xSheet[rowIndex, colIndexOffset3].Style = textCenterStyleFormatted;
                    }
                    #endregion
                    // A trailing "-00" is removed, e.g. "12 a-00" becomes "12 a", which is then
                    // the key compared against the previous compartment.
                    string compartAdress = dataRow["compart_adress"].ToString().Trim();
                    if(compartAdress.EndsWith("-00")) {
                        compartAdress = compartAdress.Substring(0, compartAdress.Length - 3).Trim();
                    }
                    // A new compartment closes the previous one: columns +1 to +9 are merged over
                    // its rows and styled as centred text, integers for age (+5) and volume (+9),
                    // and four decimals for the two areas (+7, +8).
                    if(compartAdress != prevCompartAdress) {

                        int noOfRows = rowIndex - rowStartCompartAdress;
                        if(pageBreak) {
                            noOfRows--;
                        }

                        // A compartment group of one row needs no merge, only the styles below.
                        if(noOfRows > 1) {
                            for(i = 4; i <= 11; i++) {
                                xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 1, noOfRows, 1);
                                xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 2, noOfRows, 1);
                                xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 3, noOfRows, 1);
                                xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 4, noOfRows, 1);
                                xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 5, noOfRows, 1);
                                xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 6, noOfRows, 1);
                                xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 7, noOfRows, 1);
                                xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 8, noOfRows, 1);
                                xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 9, noOfRows, 1);
                            }
                        }
                        // Styles run over exactly noOfRows rows, so after a total row the total
                        // keeps its own styles.
                        for(int j = rowStartCompartAdress; j < rowStartCompartAdress + noOfRows; j++) {
                            xSheet[j, colIndexOffset + 1].Style = textCenterStyleFormatted;
                            xSheet[j, colIndexOffset + 2].Style = textCenterStyleFormatted;
                            xSheet[j, colIndexOffset + 3].Style = textCenterStyleFormatted;
                            xSheet[j, colIndexOffset + 4].Style = textCenterStyleFormatted;
                            xSheet[j, colIndexOffset + 6].Style = textCenterStyleFormatted;
                            xSheet[j, colIndexOffset + 5].Style = numericStyleNoFormat;
                            xSheet[j, colIndexOffset + 9].Style = numericStyleNoFormat;
                            xSheet[j, colIndexOffset + 7].Style = numericStyle;
                            xSheet[j, colIndexOffset + 8].Style = numericStyle;
                        }

                        prevCompartAdress = compartAdress;
                        rowStartCompartAdress = rowIndex;

                        // The stored key keeps the result of the first removal; a second "-00" is
                        // stripped only from the text written, so "x-00-00" is keyed as "x-00" but
                        // shown as "x".
                        if(compartAdress.EndsWith("-00")) {
                            compartAdress = compartAdress.Substring(0, compartAdress.Length - 3).Trim();
                        }
                        // Spaces are removed from the text written, so "12 a" shows as "12a".
                        xSheet[rowIndex, colIndexOffset + 1].Value = compartAdress.Replace(" ", "");
                        xSheet[rowIndex, colIndexOffset + 1].Style = textCenterStyleFormatted;

                        // In double-sided extracts compartment boundaries are also checked for
                        // page breaks, in the same way as parcel boundaries.
                        if(extractFromArodCue && doubleSidedMode) {
                            int tableHeight2 = 0;
                            int rowHeight;

                            for(int j = rowIndex - 1; j >= startRowIndex; j--) {
                                rowHeight = xSheet.Rows[j].Height;
                                if(rowHeight <= 0) {
                                    rowHeight = c_excelRowHeight;
                                }
                                tableHeight2 += rowHeight;
                            }
                            if(tableHeight2 >= c_excelPageHeight) {
                                if(prevPageBreakPoint > 0) {
                                    xSheet.Rows[prevPageBreakPoint].PageBreak = true;

                                    startRowIndex = prevPageBreakPoint;
                                    pageCounter++;
                                }
                            }

                            // The candidate moves only once the current parcel spans more than 3
                            // rows, e.g. start 20 and current 24 gives 4, so row 23 becomes the
                            // candidate.
                            if(rowIndex - rowStartParcel > 3) {
                                prevPageBreakPoint = rowIndex - 1;
                            }
                        }
                    }

                    // Key for the storey-species view filter, the category query and the cue
                    // query.
                    int arodesIntNum = (int)dataRow["arodes_int_num"];

                    arodStoreySpeciesView.RowFilter = "arodes_int_num=" + arodesIntNum;

                    String areaTypeCd = dataRow["area_type_cd"].ToString().Trim();
                    xSheet[rowIndex, colIndexOffset + 2].Value = areaTypeCd;
                    // "PŁAZ" rows and forest areas show the main species, its age and site class;
                    // other rows show only the goal species.
                    if(areaTypeCd == "PŁAZ"
                        || ((bool)dataRow["are_forest_areas"] == true)) {
                        xSheet[rowIndex, colIndexOffset + 4].Value = dataRow["species_cd"].ToString().Trim();
                        xSheet[rowIndex, colIndexOffset + 5].Value = dataRow["species_age"];
                        xSheet[rowIndex, colIndexOffset + 6].Value = dataRow["site_class_cd"].ToString().Trim();
                    } else {
                        xSheet[rowIndex, colIndexOffset + 4].Value = dataRow["fag_species_cd"].ToString().Trim();
                    }

                    // Only "DO ZAL" rows fill the afforestation area column and its two totals.
                    if(dataRow["LAND_USE_CD"].ToString() == "DO ZAL") {
                        xSheet[rowIndex, colIndexOffset + 8].Value = landAreaGroups;
                        totalAreaDoZal += landAreaGroups;
                        totalOwnerAreaDoZal += landAreaGroups;
                    }

                    // Every row adds its area to the area column and both area totals.
                    xSheet[rowIndex, colIndexOffset + 7].Value = landAreaGroups;
                    totalPow += landAreaGroups;
                    totalOwnerPow += landAreaGroups;

                    int largeTimberValue = areaUseNr;
                    // The volume cell and its totals are filled only for positive values; zero and
                    // DBNull leave the cell empty.
                    if(largeTimberValue > 0) {
                        xSheet[rowIndex, colIndexOffset + 9].Value = largeTimberValue;
                        totalOwnerVolume += largeTimberValue;
                        totalAreaVolume += largeTimberValue;
                    }

                    #region Kategoria ochrony
                    // One category query per data row; codes are joined with single spaces in rank
                    // order, e.g. "A" and "B" give "A B".
                    communitySql = String.Format(c_selectArodCategorySqlTemplate, arodesIntNum);
                    arodCategoryList.Rows.Clear();

                    String category = string.Empty;
                    int rowCnt = m_baseManager.Connection.Fill(communitySql, arodCategoryList);
                    if(rowCnt > 0) {
                        foreach(DataRow rowTemp in arodCategoryList.Rows) {
                            if(category.Length > 0) {
                                category += " ";
                            }
                            category += rowTemp["PROT_CATEGORY_CD"].ToString().Trim();
                        }
                    }
                    if(category.Length > 0) {
                        xSheet[rowIndex, colIndexOffset + 3].Value = category;
                    }
                    #endregion

                    #region Wskazania gospodarcze
                    // One cue query per data row; each cue row fills one sheet row, so rowIndex
                    // advances once per cue.
                    communitySql = String.Format(c_selectArodCueSqlTemplate, arodesIntNum, parcelIntNum, shapeNr);
                    // A new table per query takes its columns from the query result.
                    arodCueTable = new DataTable();
                    arodCueTable.Rows.Clear();
                    int cueCount = m_baseManager.Connection.Fill(communitySql, arodCueTable);
                    if(cueCount > 0) {
                        foreach(DataRow rowTemp in arodCueTable.Rows) {
                            String measureCd = rowTemp["measure_cd"].ToString().Trim();
                            // Codes starting with TP or TW are shortened to those two letters,
                            // e.g. "TPX" shows as "TP".
                            if(measureCd.StartsWith("TP")) {
                                measureCd = "TP";
                            } else if(measureCd.StartsWith("TW")) {
                                measureCd = "TW";
                            }
                            xSheet[rowIndex, colIndexOffset + 10].Value = measureCd;
                            xSheet[rowIndex, colIndexOffset + 10].Style = textCenterStyleFormatted;

                            // Cutting area is rounded to four decimals with
                            // PolishNumericFunctions.Round; DBNull writes 0.
                            double cuttingArea = rowTemp["cutting_area"] != System.DBNull.Value ? PolishNumericFunctions.Round((double)rowTemp["cutting_area"], 4) : 0;
                            xSheet[rowIndex, colIndexOffset + 11].Value = cuttingArea;
                            xSheet[rowIndex, colIndexOffset + 11].Style = numericStyle;

                            // Builds "gross/net": both give "120/80", only net gives "/80", only
                            // gross gives "120".
                            String languageTimberValue = string.Empty;
                            int largeTimberValueB = 0;
                            int largeTimberValueN = 0;

                            object largeTimberValueBVal = rowTemp["large_timber_value"];
                            object largeTimberValueNVal = rowTemp["large_timber_value_net"];
                            if(largeTimberValueBVal != System.DBNull.Value) {
                                largeTimberValueB = (int)largeTimberValueBVal;
                                languageTimberValue = string.Format("{0}", (int)largeTimberValueBVal);
                                totalCueB += largeTimberValueB;
                                totalOwnerCueB += largeTimberValueB;
                            }
                            if(largeTimberValueNVal != System.DBNull.Value) {
                                largeTimberValueN = (int)largeTimberValueNVal;
                                if(languageTimberValue.Length > 0) {
                                    languageTimberValue = string.Format("{0}/{1}", languageTimberValue, (int)largeTimberValueNVal);
                                } else {
                                    languageTimberValue = string.Format("/{0}", (int)largeTimberValueNVal);
                                }
                                totalCueN += largeTimberValueN;
                                totalOwnerCueN += largeTimberValueN;
                            }
                            // Only the exact text "0/0" is left blank; "0" alone or "/0" is still
                            // written.
                            if(languageTimberValue != "0/0") {
                                xSheet[rowIndex, colIndexOffset + 12].Value = languageTimberValue;
                            }
                            xSheet[rowIndex, colIndexOffset + 12].Style = textCenterStyleFormatted;

                            rowIndex++;
                        }
                    }
                    // Each data row takes at least three sheet rows: no cues skip 3 empty rows,
                    // one cue adds 2 more, three or more add none.
                    if(cueCount < 3) {
                        rowIndex += (3 - cueCount);
                    }
                    #endregion
                }

                // After the last row the section also extends to the space reserved for the last
                // owner text.
                if(rowIndex < rowSeparation) {
                    rowIndex = rowSeparation;
                }

                // The last register group is closed here because the loop closes a group only when
                // a new number appears.
                if(tableStartRowIndex < rowIndex - 1 && !extractFromArodCue) {
                    if(rowIndex - rowStartLR > 1) {
                        xSheet.MergedCells.Add(rowStartLR, 0, rowIndex - rowStartLR, 1);
                        xSheet.MergedCells.Add(rowStartLR, 1, rowIndex - rowStartLR, 1);
                    }
                    for(int j = rowStartLR; j < rowIndex; j++) {
                        xSheet[j, 0].Style = textCenterStyleFormatted;
                        xSheet[j, 1].Style = specialBoxContentStyle;
                    }
                }

                // The last parcel group is closed without the total-row reduction, since no total
                // has been written after it yet.
                int noOfRows1 = rowIndex - rowStartParcel;
                if(noOfRows1 > 1) {
                    xSheet.MergedCells.Add(rowStartParcel, colIndexOffset2, noOfRows1, 1);
                    xSheet.MergedCells.Add(rowStartParcel, colIndexOffset + 13, noOfRows1, 1);
                    if(extractFromArodCue) {
                        xSheet.MergedCells.Add(rowStartParcel, colIndexOffset2 + 1, noOfRows1, 1);
                    }
                }
                for(int j = rowStartParcel; j < rowStartParcel + noOfRows1; j++) {
                    xSheet[j, colIndexOffset2].Style = textCenterStyleFormatted;
                    xSheet[j, colIndexOffset + 13].Style = textCenterStyleFormatted;
                    if(extractFromArodCue) {
                        xSheet[j, colIndexOffset2 + 1].Style = textCenterStyleFormatted;
                    }
                }

                // The last land-use group is closed over all remaining rows.
                int noOfRows2 = rowIndex - rowStartProcessingReq;
                if(noOfRows2 > 1) {
                    xSheet.MergedCells.Add(rowStartProcessingReq, colIndexOffset3, noOfRows2, 1);
                }
                for(int j = rowStartProcessingReq; j < rowIndex; j++) {
                    xSheet[j, colIndexOffset3].Style = textCenterStyleFormatted;
                }

                // The last compartment group is closed the same way as inside the loop.
                int noOfRows4 = rowIndex - rowStartCompartAdress;
                if(noOfRows4 > 1) {
                    for(i = 4; i <= 11; i++) {
                        xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 1, noOfRows4, 1);
                        xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 2, noOfRows4, 1);
                        xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 3, noOfRows4, 1);
                        xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 4, noOfRows4, 1);
                        xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 5, noOfRows4, 1);
                        xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 6, noOfRows4, 1);
                        xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 7, noOfRows4, 1);
                        xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 8, noOfRows4, 1);
                        xSheet.MergedCells.Add(rowStartCompartAdress, colIndexOffset + 9, noOfRows4, 1);
                    }
                }
                for(int j = rowStartCompartAdress; j < rowIndex; j++) {
                    xSheet[j, colIndexOffset + 1].Style = textCenterStyleFormatted;
                    xSheet[j, colIndexOffset + 2].Style = textCenterStyleFormatted;
                    xSheet[j, colIndexOffset + 3].Style = textCenterStyleFormatted;
                    xSheet[j, colIndexOffset + 4].Style = textCenterStyleFormatted;
                    xSheet[j, colIndexOffset + 6].Style = textCenterStyleFormatted;
                    xSheet[j, colIndexOffset + 5].Style = numericStyleNoFormat;
                    xSheet[j, colIndexOffset + 9].Style = numericStyleNoFormat;
                    xSheet[j, colIndexOffset + 7].Style = numericStyle;
                    xSheet[j, colIndexOffset + 8].Style = numericStyle;
                }

                // A final page check covers the last group with the same sum as at register
                // boundaries.
                int tableHeight3 = 0;
                int rowHeight2;
                if(!extractFromArodCue && startRowIndex > 0) {
                    tableHeight3 += c_excelTableHeaderHeight;
                }

                for(int j = rowIndex - 1; j >= startRowIndex; j--) {
                    rowHeight2 = xSheet.Rows[j].Height;
                    if(rowHeight2 > 0) {
                        tableHeight3 += rowHeight2;
                    } else {
                        tableHeight3 += c_excelRowHeight;
                    }
                }

                if(tableHeight3 >= c_excelPageHeight) {
                    if(prevPageBreakPoint > 0) {
                        xSheet.Rows[prevPageBreakPoint].PageBreak = true;

                        startRowIndex = prevPageBreakPoint + 1;
                        pageCounter++;
                    }

                }

                // The last data row becomes the break candidate before the totals.
                prevPageBreakPoint = rowIndex - 1;

                // After the loop z equals parcelCnt, which is positive in this branch, so the
                // totals are written here.
                if(z > 0) {
                    totalRow(xSheet, rowIndex, "Razem:", colIndexOffset, totalPow, totalAreaDoZal, totalAreaVolume, totalCueB, totalCueN);

                    rowIndex++;
                    if(!extractFromArodCue) {
                        // Only the register adds an "Ogółem" row with the section totals; the
                        // extract shows only "Razem".
                        totalRow(xSheet, rowIndex, "Ogółem:", colIndexOffset, totalOwnerPow, totalOwnerAreaDoZal, totalOwnerVolume, totalOwnerCueB, totalOwnerCueN);
                        rowIndex++;
                    }
                }                
            }
            // In double-sided extracts a section with an odd page count gets a break on its last
            // row and one skipped row, so the caller's break on rowIndex − 1 adds a nearly empty
            // page and the count becomes even.
            if(extractFromArodCue) {
                if(doubleSidedMode && pageCounter % 2 == 1) {
                    xSheet.Rows[rowIndex - 1].PageBreak = true;
                    rowIndex++;
                }
            }
        }

        /// <summary>
        /// Writes a labelled total row: the label is merged across the columns before the area
        /// column, then area, afforestation area and volume, then the gross/net cue volume in a
        /// merged cell.
        /// </summary>
        private void totalRow(XLSheet xSheet, int rowIndex, String totalText, int colIndexOffset, double totalPow, double totalPowDoZal, int totalVolume, int totalCueB, int totalCueN) {
            //formatowanie wiersza Razem
            for(int i = colIndexOffset + 14, j = 0; j < i; j++) {
                // Styles all colIndexOffset + 14 columns, 17 in the register and 16 in the
                // extract, so the row covers the whole table.
                xSheet[rowIndex, j].Style = textStyleTotal;
            }
            // The label spans colIndexOffset + 7 columns, e.g. columns 0–9 in the register, ending
            // just before the area column.
            xSheet.MergedCells.Add(rowIndex, 0, 1, colIndexOffset + 7);
            xSheet[rowIndex, 0].Value = totalText;
            xSheet[rowIndex, colIndexOffset + 7].Value = totalPow;
            xSheet[rowIndex, colIndexOffset + 7].Style = numericPowStyleTotal;
            xSheet[rowIndex, colIndexOffset + 8].Value = totalPowDoZal;
            xSheet[rowIndex, colIndexOffset + 8].Style = numericPowStyleTotal;
            xSheet[rowIndex, colIndexOffset + 9].Value = totalVolume;
            xSheet[rowIndex, colIndexOffset + 9].Style = numericStyleTotal;
            xSheet.MergedCells.Add(rowIndex, colIndexOffset + 10, 1, 2);
            string totalBN = string.Empty;
            // Zero totals are left out, so gross 0 and net 5 give "/5", and both zero give an
            // empty cell.
            if(totalCueB > 0) {
                totalBN = string.Format("{0}", totalCueB);
            }
            if(totalCueN > 0) {
                if(totalBN.Length > 0) {
                    totalBN = string.Format("{0}/{1}", totalBN, totalCueN);
                } else {
                    totalBN = string.Format("/{0}", totalCueN);
                }
            }
            xSheet[rowIndex, colIndexOffset + 12].Value = totalBN;
            xSheet[rowIndex, colIndexOffset + 12].Style = textCenterStyleTotal;
        }

        /// <summary>
        /// Builds a ten-column lookup table: compartment, owner spread over seven merged columns,
        /// register number and parcel. orderByParticipants decides which of owner or compartment
        /// forms the outer group and sits on the left. Returns an empty string on success or an
        /// error text when the query fails.
        /// </summary>
        public String GenerateForestLandRegisterLookUpTable(XLSheet xSheet, String countyCd, String districtCd, String municipalityCd,
            String communityCd, String communityName, bool forestArea, bool otherArea, bool forAfforestation, bool orderByParticipants) {
            const int rowIndexStart = 0;
            const int noOfTableColumns = 10;
            const String reportTitle = "Rejestr działek leśnych - tabela właścicieli";
            xSheet.Name = "RDL_TW";
            //ustalenie opcji strony A4
            xSheet.PrintSettings.Landscape = false;
            xSheet.PrintSettings.FitPagesAcross = 1;
            xSheet.PrintSettings.PaperKind = PaperKind.A4;
            //ustalenie listy stylów
            StyleEngine styleEngine = new StyleEngine(xSheet.Book);
            //ustalenie szerokości kolumn
            int i = 0;
            // With owners first, j = 7 and k = 0, so owners fill columns 0–6 and the compartment
            // is column 7; otherwise j = 0 and k = 1, compartments first and owners in columns
            // 1–7.
            int j = orderByParticipants ? noOfTableColumns - 3 : 0;
            int k = orderByParticipants ? 0 : 1;
            // The compartment column gets 1200, the other first nine columns 800.
            for(i = 0; i < noOfTableColumns - 1; i++) {
                if(j == i) {
                    xSheet.Columns[i].Width = 1200;
                } else {
                    xSheet.Columns[i].Width = 800;
                }
            }
            // i equals 9 after the loop, so the parcel column is also 1200 wide.
            xSheet.Columns[i].Width = 1200;

            String orderByOrg;
            // The ORDER BY puts the outer grouping key first; the merge logic below relies on
            // equal keys arriving together.
            if(orderByParticipants) {
                orderByOrg = " ORDER BY VA.name_1, VA.name_2, FA.ORDER_KEY, FP.LAND_REGISTER_NR, FP.PARCEL_NR";
            } else {
                orderByOrg = " ORDER BY FA.ORDER_KEY, VA.name_1, VA.name_2, FP.LAND_REGISTER_NR, FP.PARCEL_NR";
            }

            //generowanie komendy sql
            DataTable dataTable = new DataTable("RDL_TW");
            string communitySql;

            try {
                // Mode 7 appends orderByOrg as given, after escaping, which leaves it unchanged.
                communitySql = getSelectCommand(countyCd,
                    districtCd,
                    municipalityCd,
                    communityCd,
                    forestArea,
                    otherArea,
                    forAfforestation,
                    null, orderByOrg, 7);

                m_baseManager.Connection.Fill(communitySql, dataTable);
            } catch(System.Threading.ThreadAbortException) {
                throw;
            } catch(Exception ex) {
                Logger.Error("GenerateForestLandRegisterLookUpTable(...)", ex);
                return "Wystąpił błąd przy próbie wygenerowania tabeli właścicieli gruntów!";
            }

            //ustalenie stylu tytółu
            XLStyle titleStyle = styleEngine.getStyle(
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               XLLineStyleEnum.None,
               12,
               true,
               false,
               XLAlignHorzEnum.Center,
               XLAlignVertEnum.Center,
               Color.White,
               Color.Black,
               "@");

            //ustawienie tytułu
            xSheet.MergedCells.Add(rowIndexStart, 0, 2, noOfTableColumns);
            xSheet[rowIndexStart, 0].Style = titleStyle;
            xSheet[rowIndexStart, 0].Value = reportTitle;

            //ustawienie podpisu komórki podtytułu
            int rowIndex = rowIndexStart + 2;
            xSheet.MergedCells.Add(rowIndex, 0, 2, noOfTableColumns);
            xSheet[rowIndex, 0].Style = titleStyle;
            // This subtitle runs its own query outside the try block above, so a failure here
            // reaches the caller as an exception.
            xSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);

            //ustalenie stylu pola nabłówka tabli
            XLStyle headerStyle = styleEngine.getStyle(
               XLLineStyleEnum.Medium,
               XLLineStyleEnum.Medium,
               XLLineStyleEnum.Thin,
               XLLineStyleEnum.Thin,
               10,
               true,
               false,
               XLAlignHorzEnum.Center,
               XLAlignVertEnum.Center,
               m_headerBackColor,
               Color.Black,
               "@",
               true);

            //wstawienie nagłówka tabeki
            rowIndex = rowIndexStart + 4;

            // Each header label spans two rows; the owner label spans seven columns from k.
            xSheet[rowIndex, j].Value = "Oddz. i pododdz.";
            xSheet.MergedCells.Add(rowIndex, j, 2, 1);
            xSheet[rowIndex, k].Value = "Nazwisko i imię/nazwa właściciela";
            xSheet.MergedCells.Add(rowIndex, k, 2, noOfTableColumns - 3);
            xSheet[rowIndex, noOfTableColumns - 2].Value = "Nr w rej. gruntów";
            xSheet.MergedCells.Add(rowIndex, noOfTableColumns - 2, 2, 1);
            xSheet[rowIndex, noOfTableColumns - 1].Value = "Nr działki";
            xSheet.MergedCells.Add(rowIndex, noOfTableColumns - 1, 2, 1);

            // Styles both header rows across all ten columns; the loop leaves rowIndex at 6.
            for(; rowIndex <= rowIndexStart + 5; rowIndex++) {
                for(i = 0; i < noOfTableColumns; i++) {
                    xSheet[rowIndex, i].Style = headerStyle;
                }
            }

            //ustawienie stylu danych
            XLStyle dataStyle = styleEngine.getStyle(
               XLLineStyleEnum.Medium,
               XLLineStyleEnum.Medium,
               XLLineStyleEnum.None,
               XLLineStyleEnum.Thin,
               8,
               false,
               false,
               XLAlignHorzEnum.Left,
               XLAlignVertEnum.Top,
               Color.White,
               Color.Black,
               "@");

            // Centred copy used for the compartment column and the parcel column.
            XLStyle dataCenterStyle = dataStyle.Clone() as XLStyle;
            dataCenterStyle.AlignHorz = XLAlignHorzEnum.Center;

            //wypełnienie tabel danymi
            String owner = String.Empty;
            String compartText = String.Empty;
            String landRegisterNr = String.Empty;

            // A start index of 0 means no group is open yet; data begins at row 6, so 0 is never a
            // real start.
            int ownerStartIndex = 0;
            int compartStartIndex = 0;
            int landRegisterNrStartIndex = 0;

            rowIndex = rowIndexStart + 6;

            // Rows are walked in query order and each fills one sheet row.
            foreach(DataRow dataRow in dataTable.Rows) {
                // With owners first, a new owner resets the compartment and register keys;
                // otherwise a new compartment resets the owner and register keys.
                if(orderByParticipants) {
                    string ownerName = String.Format("{0} {1}", dataRow["NAME_1"].ToString().Trim(), dataRow["NAME_2"]).Trim();
                    if(ownerName != owner) {
                        owner = ownerName;
                        compartText = String.Empty;
                        landRegisterNr = String.Empty;

                        // The owner block is merged even for a single row, because it must span
                        // seven columns.
                        if(ownerStartIndex > 0) {
                            int mergeCount = rowIndex - ownerStartIndex;
                            if(mergeCount > 0) {
                                xSheet.MergedCells.Add(ownerStartIndex, k, mergeCount, noOfTableColumns - 3);
                            }
                        }
                        ownerStartIndex = rowIndex;
                        xSheet[rowIndex, k].Value = ownerName;
                    }

                    string compartAdress = dataRow["COMPARTMENT_ADRESS"].ToString().Trim();
                    if(compartAdress.EndsWith("-00")) {
                        compartAdress = compartAdress.Substring(0, compartAdress.Length - 3).Trim();
                    }
                    // A compartment repeated under one owner stays merged; a new one closes the
                    // previous block when it spans more than one row.
                    if(compartText != compartAdress) {
                        compartText = compartAdress;
                        landRegisterNr = String.Empty;

                        if(compartStartIndex > 0) {
                            int mergeCount = rowIndex - compartStartIndex;
                            if(mergeCount > 1) {
                                xSheet.MergedCells.Add(compartStartIndex, j, mergeCount, 1); 
                            }
                        }
                        compartStartIndex = rowIndex;
                        xSheet[rowIndex, j].Value = compartAdress;
                    }
                } else {
                    string compartAdress = dataRow["COMPARTMENT_ADRESS"].ToString().Trim();
                    if(compartAdress.EndsWith("-00")) {
                        compartAdress = compartAdress.Substring(0, compartAdress.Length - 3).Trim();
                    }
                    // With compartments first, a new compartment closes its previous block and
                    // reopens owner and register grouping below it.
                    if(compartText != compartAdress) {
                        compartText = compartAdress;
                        owner = String.Empty;
                        landRegisterNr = String.Empty;

                        if(compartStartIndex > 0) {
                            int mergeCount = rowIndex - compartStartIndex;
                            if(mergeCount > 1) {
                                xSheet.MergedCells.Add(compartStartIndex, j, mergeCount, 1);
                            }
                        }
                        compartStartIndex = rowIndex;
                        xSheet[rowIndex, j].Value = compartAdress;
                    }

                    string ownerName = String.Format("{0} {1}", dataRow["NAME_1"].ToString().Trim(), dataRow["NAME_2"]).Trim();
                    // Owners repeating under one compartment share one merged block; a new owner
                    // closes the previous block.
                    if(ownerName != owner) {
                        owner = ownerName;
                        landRegisterNr = String.Empty;

                        if(ownerStartIndex > 0) {
                            int mergeCount = rowIndex - ownerStartIndex;
                            if(mergeCount > 0) {
                                xSheet.MergedCells.Add(ownerStartIndex, k, mergeCount, noOfTableColumns - 3);
                            }
                        }
                        ownerStartIndex = rowIndex;
                        xSheet[rowIndex, k].Value = ownerName;
                    }
                }

                // The register number is the innermost group and is reset by any change of owner
                // or compartment above it.
                string landRegisterNr1 = dataRow["LAND_REGISTER_NR"].ToString().Trim();
                if(landRegisterNr != landRegisterNr1) {
                    landRegisterNr = landRegisterNr1;

                    if(landRegisterNrStartIndex > 0) {
                        int mergeCount = rowIndex - landRegisterNrStartIndex;
                        if(mergeCount > 1) {
                            xSheet.MergedCells.Add(landRegisterNrStartIndex, noOfTableColumns - 2, mergeCount, 1);
                        }
                    }
                    landRegisterNrStartIndex = rowIndex;
                    xSheet[rowIndex, noOfTableColumns - 2].Value = landRegisterNr1;
                }

                // The parcel number is written on every row and never merged.
                xSheet[rowIndex, noOfTableColumns - 1].Value = dataRow["PARCEL_NR"];

                // The first nine columns get the data style, the compartment column centred; i
                // ends at 9 for the parcel column.
                for(i = 0; i + 1 < noOfTableColumns; i++) {
                    if(i == j) {
                        xSheet[rowIndex, i].Style = dataCenterStyle;
                    } else {
                        xSheet[rowIndex, i].Style = dataStyle;
                    }
                }
                xSheet[rowIndex, i].Style = dataCenterStyle;
                rowIndex++;
            }
            // Closes the blocks still open after the last row; with no rows every start is 0 and
            // nothing is merged.
            if(ownerStartIndex > 0) {
                int mergeCount = rowIndex - ownerStartIndex;
                if(mergeCount > 0) {
                    xSheet.MergedCells.Add(ownerStartIndex, k, mergeCount, noOfTableColumns - 3);
                }
            }
            if(compartStartIndex > 0) {
                int mergeCount = rowIndex - compartStartIndex;
                if(mergeCount > 1) {
                    xSheet.MergedCells.Add(compartStartIndex, j, mergeCount, 1);
                }
            }
            if(landRegisterNrStartIndex > 0) {
                int mergeCount = rowIndex - landRegisterNrStartIndex;
                if(mergeCount > 1) {
                    xSheet.MergedCells.Add(landRegisterNrStartIndex, noOfTableColumns - 2, mergeCount, 1);
                }
            }

            return String.Empty;
        }

        #region Pomocnicze metody do obsługi generowania raportu
        
        /// <summary>
        /// Tworzy nagłówek tablicy Excela z raportem do wniosku do usług i robót leśnych
        /// </summary>
        /// <param name="xSheet">obiekt raportu Excela</param>
        /// <param name="styleEngine">silnik stylów</param>
        /// <param name="startRowIndex">indeks początkowy wiersza</param>
        /// <param name="colIndexOffset">przesunięcie indeksu kolumny</param>
        private void GenerateExcelTableHeader(XLSheet xSheet, StyleEngine styleEngine, int startRowIndex, int colIndexOffset) {
            //ustalenie stylu nagłówka
            XLStyle headerStyle = styleEngine.getStyle(
               XLLineStyleEnum.Thin,
               XLLineStyleEnum.Thin,
               XLLineStyleEnum.Thin,
               XLLineStyleEnum.Thin,
               8,
               true,
               false,
               XLAlignHorzEnum.Center,
               XLAlignVertEnum.Center,
               m_headerBackColor,
               Color.Black,
               "@",
               true);

            //ustawienie stylu nagłówkowej komóki tabeli
            xSheet.Rows.Add();
            // Lays out four label rows and one numbering row; colIndexOffset 3 selects the
            // register's leading columns, any other value the extract's two.
            int rowIndex = startRowIndex;
            // The first, third and fourth header rows are 500 high; the second keeps the default
            // height.
            xSheet.Rows[rowIndex].Height = 500;

            // The register begins with register number, owners and parcel number; the extract
            // begins with parcel number and owner share.
            if(colIndexOffset == 3) {
                xSheet[rowIndex, 0].Value = "Nr w rej gruntów";
                xSheet.MergedCells.Add(rowIndex, 0, 4, 1);
                xSheet[rowIndex, 1].Value = "Nazwisko i imię\nAdres właściciela\nWspółwłaścicieli\nudział";
                xSheet.MergedCells.Add(rowIndex, 1, 4, 1);
                xSheet[rowIndex, 2].Value = "Nr działki";
                xSheet.MergedCells.Add(rowIndex, 2, 4, 1);
            } else {
                xSheet[rowIndex, 0].Value = "Nr działki";
                xSheet.MergedCells.Add(rowIndex, 0, 4, 1);
                xSheet[rowIndex, 1].Value = "Udział właściciela";
                xSheet.MergedCells.Add(rowIndex, 1, 4, 1);
            }
            // From here the columns are shared by both layouts, counted from colIndexOffset.
            xSheet[rowIndex, colIndexOffset].Value = "Użytek ew.";
            xSheet.MergedCells.Add(rowIndex, colIndexOffset, 4, 1);
            xSheet[rowIndex, colIndexOffset + 1].Value = "Oddz, poddz";
            xSheet.MergedCells.Add(rowIndex, colIndexOffset + 1, 4, 1);
            xSheet[rowIndex, colIndexOffset + 2].Value = "Opis wydzielenia";
            // "Opis wydzielenia" covers the top two rows over eight columns, +2 to +9; their
            // individual labels fill the lower two rows.
            xSheet.MergedCells.Add(rowIndex, colIndexOffset + 2, 2, 8);
            xSheet[rowIndex + 2, colIndexOffset + 2].Value = "R. pow";
            xSheet.MergedCells.Add(rowIndex + 2, colIndexOffset + 2, 2, 1);
            xSheet[rowIndex + 2, colIndexOffset + 3].Value = "Kat. ochr.";
            xSheet.MergedCells.Add(rowIndex + 2, colIndexOffset + 3, 2, 1);
            xSheet[rowIndex + 2, colIndexOffset + 4].Value = "Gat.";
            xSheet.MergedCells.Add(rowIndex + 2, colIndexOffset + 4, 2, 1);
            xSheet[rowIndex + 2, colIndexOffset + 5].Value = "Wiek";
            xSheet.MergedCells.Add(rowIndex + 2, colIndexOffset + 5, 2, 1);
            xSheet[rowIndex + 2, colIndexOffset + 6].Value = "Bonit.";
            xSheet.MergedCells.Add(rowIndex + 2, colIndexOffset + 6, 2, 1);
            xSheet[rowIndex + 2, colIndexOffset + 7].Value = "Powierzchnia [ha]";
            xSheet.MergedCells.Add(rowIndex + 2, colIndexOffset + 7, 2, 1);
            xSheet[rowIndex + 2, colIndexOffset + 8].Value = "Pow. gr. do zales. [ha]";
            xSheet.MergedCells.Add(rowIndex + 2, colIndexOffset + 8, 2, 1);
            xSheet[rowIndex + 2, colIndexOffset + 9].Value = "Miąższość\n [m3] brutto";
            xSheet.MergedCells.Add(rowIndex + 2, colIndexOffset + 9, 2, 1);
            // "Wskazania gospodarcze" covers one row over +10 to +12; below it the measure and
            // area labels each span three rows, while the volume label is split into one row plus
            // a two-row "Brutto/Netto".
            xSheet[rowIndex, colIndexOffset + 10].Value = "Wskazania gospodarcze";
            xSheet.MergedCells.Add(rowIndex, colIndexOffset + 10, 1, 3);
            xSheet[rowIndex + 1, colIndexOffset + 10].Value = "Rodz. zabiegu";
            xSheet.MergedCells.Add(rowIndex + 1, colIndexOffset + 10, 3, 1);
            xSheet[rowIndex + 1, colIndexOffset + 11].Value = "Pow [ha]";
            xSheet.MergedCells.Add(rowIndex + 1, colIndexOffset + 11, 3, 1);
            xSheet[rowIndex + 1, colIndexOffset + 12].Value = "Miązszość [m3]";
            xSheet[rowIndex + 2, colIndexOffset + 12].Value = "Brutto/\nNetto";
            xSheet.MergedCells.Add(rowIndex + 2, colIndexOffset + 12, 2, 1);
            xSheet.Rows[rowIndex + 2].Height = 500;
            xSheet.Rows[rowIndex + 3].Height = 500;
            xSheet[rowIndex, colIndexOffset + 13].Value = "Wykonanie";
            xSheet.MergedCells.Add(rowIndex, colIndexOffset + 13, 4, 1);
            //formatowanie komórek nagłówkowych
            int columnsCount = xSheet.Columns.Count;
            // All four label rows in every column are styled, including cells inside merges, so
            // borders show evenly.
            for(int i = 0; i < columnsCount; i++) {
                for(int k = rowIndex; k < rowIndex + 4; k++) {
                    xSheet[k, i].Style = headerStyle;
                }
            }
            rowIndex += 4;
            //generowanie indeksów kolumn do filtru
            XLStyle headerIndexStyle = headerStyle.Clone() as XLStyle;
            headerIndexStyle.Font = new Font(headerIndexStyle.Font, FontStyle.Regular);
            headerIndexStyle.BorderBottom = XLLineStyleEnum.Medium;
            headerIndexStyle.BorderTop = XLLineStyleEnum.Medium;
            xSheet.Rows[rowIndex].Height = c_excelRowHeight;
            for(int i = 0; i < columnsCount; i++) {
                xSheet[rowIndex, i].Value = i + 1;
                xSheet[rowIndex, i].Style = headerIndexStyle;
            }
            // rowIndex is local here; the caller adds the five header rows to its own counter.
            rowIndex++;
        }


        /// <summary>
        /// Podmiana prefiksów ulicy i mieszkania na pożądane przez użytkownika
        /// </summary>
        /// <param name="address">oryginalny adres</param>
        /// <returns>adres z uwzględnionymi zmianami prefiksów</returns>
        private String ReplaceStreetAndFlatPrefixes(String address) {
            // Without configuration " l:" becomes " m" and " d:" becomes a space, so "abc d:5 l:3"
            // turns into "abc 5 m3".
            string streetNumberPrefix = " m";
            string flatNumberPrefix = " ";

            // With the section loaded, " l:" is replaced by the ReplaceFlatNumberPrefix setting
            // and " d:" by ReplaceStreetNumberPrefix.
            if(m_reportDataSection != null) {
                streetNumberPrefix = m_reportDataSection.ReplaceFlatNumberPrefix;
                flatNumberPrefix = m_reportDataSection.ReplaceStreetNumberPrefix;
            }

            // String.Replace removes the old text when the new value is null, so an unset setting
            // deletes the prefix.
            String replacedAddress = address.Replace(" l:", streetNumberPrefix);
            replacedAddress = replacedAddress.Replace(" d:", flatNumberPrefix);

            return replacedAddress;
        }
        
        /// <summary>
        /// Zwraca adresy pozostałych współwłaścicieli
        /// </summary>
        private String GetWspolwlasnosc(String countyCd, String districtCd, String municipalityCd, String communityCd, int addrNr, String lanRegisterNr) {
            // Lists the other owners within the same register unit and register number, one per
            // line, in the form "name, postcode place, street". GROUP BY removes people who appear
            // on several parcels. An empty string means the owner has no co-owners. The codes
            // "0000" and "9999" take the register number alone, as the extract's parcel list does.
            String retVal = String.Empty;
            // The location codes and register number are escaped for their quoted positions, while
            // addrNr is an int formatted without quotes.
            String participantSql = string.Format(@"SELECT NAME_1, NAME_2, POST_CD, PLACE, STREET 
                                   FROM ((V_ADDRESS VA INNER JOIN V_PARCEL_PARTICIPATION VPP ON VA.ADDR_NR = VPP.ADDR_NR)
                                        INNER JOIN F_PARCEL FP ON FP.PARCEL_INT_NUM = VPP.PARCEL_INT_NUM )
                                   WHERE ('{3}' IN ('0000', '9999') OR FP.county_cd='{0}'
                                        AND FP.district_cd='{1}'
                                        AND FP.municipality_cd='{2}'
                                        AND FP.community_cd='{3}')
                                        AND VPP.addr_nr <> {4}
                                        AND FP.land_register_nr='{5}'
                                   GROUP BY NAME_1, NAME_2, POST_CD, PLACE, STREET", escapeSqlText(countyCd), escapeSqlText(districtCd), escapeSqlText(municipalityCd), escapeSqlText(communityCd), addrNr, escapeSqlText(lanRegisterNr));
            DataTable otherOwners = new DataTable();
            // Fill returns the number of rows loaded, so zero means no co-owners and an empty
            // result.
            int rowCnt = m_baseManager.Connection.Fill(participantSql, otherOwners);

            if(rowCnt > 0) {
                foreach(DataRow row in otherOwners.Rows) {
                    if(retVal.Length > 0) {
                        retVal += "\n";
                    }
                    string participant = string.Format("{0} {1}",
                                row["name_1"].ToString().TrimEnd(' '),
                                row["name_2"])
                            .Trim();

                    String postCode = row["post_cd"] as String;
                    String place = row["place"] as String;
                    String street = row["street"] as String;
                    if (street != null && street.Length > 2) {
                        street = ReplaceStreetAndFlatPrefixes(street);
                        street = street.TrimStart(' ');
                    }

                    String correspondenceAddress = String.Format("{0} {1}",
                         row["post_cd"],
                         place)
                       .Trim();

                    // Same comma rule as the owner line: a comma only before streets longer than 3
                    // characters.
                    correspondenceAddress = String.Format((street != null && street.Length > 3) ? "{0}, {1}" : "{0} {1}",
                            correspondenceAddress,
                            street)
                        .TrimEnd(' ');

                    // Trailing commas and spaces are trimmed, so a co-owner with no address shows
                    // as the name alone.
                    string participantAddress = string.Format("{0}, {1}",
                            participant,
                            correspondenceAddress)
                        .TrimEnd(' ', ',');
                    retVal += participantAddress;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sprawdza czy przechowywane oznaczenia gruntów w obrębie zaczynają się od liter
        /// </summary>
        private bool isFirstLetter(String countyCd, String districtCd, String municipalityCd, String communityCd) {
            // Returns true only when the non-null register numbers of the community share exactly
            // one distinct first character and it is a letter, e.g. {"A"} gives true, {"A","B"}
            // false, {"1"} false, and no rows false.
            IDataReader reader = null;
            String sql = String.Empty;
            String letter;
            int letterCnt = 0;
            bool retVal = true;

            // GROUP BY on the first character returns one row per distinct first character, so the
            // row count is the number of distinct starts.
            sql = String.Format(@"SELECT MID(LAND_REGISTER_NR,1,1) FROM F_PARCEL WHERE LAND_REGISTER_NR IS NOT NULL AND COUNTY_CD = '{0}' AND DISTRICT_CD = '{1}' AND MUNICIPALITY_CD = '{2}' AND COMMUNITY_CD = '{3}' GROUP BY MID(LAND_REGISTER_NR,1,1) ", escapeSqlText(countyCd), escapeSqlText(districtCd), escapeSqlText(municipalityCd), escapeSqlText(communityCd));

            // The reader is opened before the try, so an error in the query itself reaches the
            // caller.
            reader = m_baseManager.Connection.ExecuteReader(sql);
            // Read errors, such as a NULL first character, are swallowed; the answer then rests on
            // the rows read so far, and the reader is always closed.
            try {
                while(reader.Read()) {
                    letter = reader.GetString(0);
                    if(letter.Length > 0) {
                        retVal = retVal && Char.IsLetter(letter[0]);
                    }
                    letterCnt++;
                }

            } catch {
            } finally {
                reader.Close();
            }
            // An empty first character counts as a row but does not change retVal, so a single
            // empty result also gives true.
            if(letterCnt == 1) {
                return retVal;
            }

            return false;
        }


        #endregion
    }
}
