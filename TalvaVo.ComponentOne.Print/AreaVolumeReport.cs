/*
 * Builds a forest area (ha) and volume (m3) table per dominant species and renders it either into
 * a C1 print-preview document or into a C1Excel sheet. Columns split the land into non-afforested
 * land types, age classes and stand structures, and rows can optionally be grouped by forest
 * function. Creating an instance first rewrites F_SUBAREA.FOREST_FUNC_CD in the database through
 * Prepare. Both output paths run the query from getSelectCommand, walk its rows in ORDER BY order
 * and keep parallel running-sum arrays for the current species pair, the current forest-function
 * category and the whole report. Each species takes two rows, area above volume, followed by RAZEM
 * subtotals per category and one final OGÓŁEM pair.
 */
using System.Drawing;
using C1.C1Excel;
using C1.C1Preview;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.MathematicUtils;
using System.Data.OleDb;
using System.Collections;
using System.Windows.Forms;

namespace TalvaVo.ComponentOne.Print
{
	/// <summary>
	/// Keeps the arguments of the latest Generate call in fields, because the print path reads them
	/// later inside the table-rendering callbacks rather than receiving them as arguments.
	/// </summary>
	internal class AreaVolumeReport
	{
		/// <summary>
		/// Font family for every cell style created in the print-table callbacks; the Excel path
		/// takes its fonts from StyleEngine instead.
		/// </summary>
		private const string DOCUMENT_FONT_NAME = "Arial Narrow";
		/// <summary>
		/// Title used when rows are grouped by forest function, both on the printed report and as
		/// the Excel title.
		/// </summary>
		public const string FL_REPORT_NAME = "Powierzchniowa i miąższościowa tabela klas wieku wg funkcji lasu i gatunków panujących";
		/// <summary>
		/// Title used when no forest-function column is shown.
		/// </summary>
		public const string GAT_REPORT_NAME = "Powierzchniowa i miąższościowa tabela klas wieku wg gatunków panujących";
		/// <summary>
		/// 26 printed column widths: forest-function column, species column and 24 data columns.
		/// Generate passes these when m_isGroupForestFuncSelected is true, so the count must stay
		/// one above COLUMN_WIDTHS.
		/// </summary>
		private static readonly double[] COLUMN_WIDTHS_TSL = new double[] { 12.0, 12.0, 10.0, 10.0, 12.0, 12.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 15.0, 15.0, 12.0 };
		/// <summary>
		/// 25 printed column widths for the ungrouped layout: species column, 23 area/volume
		/// columns and the percent column.
		/// </summary>
		private static readonly double[] COLUMN_WIDTHS = new double[] { 16.0, 10.0, 12.0, 12.0, 12.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 10.0, 15.0, 15.0, 12.0 };
		private const float HEADER_FONT_SIZE = 7f;
		/// <summary>
		/// Fill colour passed to StyleEngine for the Excel header cells; set to white in the
		/// constructor.
		/// </summary>
		private Color m_headerBackColor;
		/// <summary>
		/// Top and bottom page margin of the printed document, parsed by the C1 Unit constructor.
		/// </summary>
		private const string c_bottomTopMarginUnit = "20mm";
		/// <summary>
		/// Page-height budget for the manual Excel page-break logic in GenerateExcel; the summed
		/// XLRow heights of the current page are compared against it.
		/// </summary>
		private const int c_excelPageHeight = 13000;
		/// <summary>
		/// Default Excel row height set on the sheet, and the height assumed for any row whose
		/// Height reads zero or less when a page is measured. With this value 44 rows reach the
		/// budget: 43 × 300 = 12900 is below 13000, 44 × 300 = 13200 is not.
		/// </summary>
		private const int c_excelRowHeight = 300;
		/// <summary>
		/// Source of the per-arodes storey and species rows that the print body filters to compute
		/// volumes; set by Generate before rendering.
		/// </summary>
		private CommunityReportDataSet m_communityReportDataSet;
		/// <summary>
		/// Database access for every query and update, including the rewrite done by Prepare in the
		/// constructor.
		/// </summary>
		private IDBMBaseManager m_baseManager;
		/// <summary>
		/// Preview dialog created on the first Generate call and reused by later calls on the same
		/// instance.
		/// </summary>
		private PrintDocument2PreviewDialog m_printPreviewDialog;
		/// <summary>
		/// When true, a leading forest-function column is inserted, every other column index shifts
		/// right by one, and rows are grouped and subtotalled per forest_func_cd.
		/// </summary>
		private bool m_isGroupForestFuncSelected;
		/// <summary>
		/// Location codes and community name of the latest Generate call, read by the body callback
		/// through getSelectCommand and by getSubTitleText.
		/// </summary>
		private string m_countyCd;
		private string m_districtCd;
		private string m_municipalityCd;
		private string m_communityCd;
		private string m_communityName;
		/// <summary>
		/// When true, both halves of the report query also require FPLU.AFFORESTATION = TRUE.
		/// </summary>
		private bool m_forAfforestation;
		/// <summary>
		/// Padding applied to all sides of the document's default style.
		/// </summary>
		private const string c_defaultDocumentPadding = "1mm";
		/// <summary>
		/// Query template taking one arodes_int_num; both body loops format it with the current
		/// arodes number.
		/// </summary>
		private const string c_selectArodSubareaAreaSqlTemplate = "SELECT FS.sub_area " +
														"FROM F_SUBAREA FS " +
														"WHERE FS.arodes_int_num={0}";

		/// <summary>
		/// The constructor runs Prepare at once, so creating an instance issues UPDATE statements
		/// against F_SUBAREA before any report is generated.
		/// </summary>
		public AreaVolumeReport(IDBMBaseManager baseManager)
		{
			m_baseManager = baseManager;
			m_headerBackColor = Color.White;
			m_printPreviewDialog = null;
			// Must run before any report query, because getSelectCommand groups and filters on
			// FS.forest_func_cd, which Prepare resets and refills.
			this.Prepare();
		}

		/// <summary>
		/// Renders the report into a new print document and shows it modally in the preview dialog,
		/// owned by owner. The arguments are stored in fields first because the body callback reads
		/// them during GenerateReport. The document is disposed after the dialog closes, also when
		/// an exception is thrown; exceptions reach the caller, and a normal return always yields
		/// an empty string.
		/// </summary>
		public string Generate(IWin32Window owner, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forAfforestation, bool isGroupTslSelected)
		{
			// The table report builds its content into this document; the callbacks attached in
			// the private Generate fill the header and body rows.
			Document2TableReport tableReport = new Document2TableReport();
			C1PrintDocument document = (new DefaultPrintDocument2()).Document;
			m_communityReportDataSet = communityReportDataSet;
			m_countyCd = countyCd;
			m_districtCd = districtCd;
			m_municipalityCd = municipalityCd;
			m_communityCd = communityCd;
			m_communityName = communityName;
			m_forAfforestation = forAfforestation;
			m_isGroupForestFuncSelected = isGroupTslSelected;
			tableReport.Document = document;
			document.DefaultUnit = UnitTypeEnum.Mm;

			// A document may have no default layout; one is created here so the page settings
			// below always have a target.
			PageLayout defaultPageLayout = document.PageLayouts.Default;
			if (defaultPageLayout == null)
			{
				defaultPageLayout = new PageLayout();
				document.PageLayouts.Default = defaultPageLayout;
			}

			// The table is up to 26 columns wide, so pages are set to landscape.
			defaultPageLayout.PageSettings.Landscape = true;
			defaultPageLayout.PageSettings.TopMargin = new Unit(c_bottomTopMarginUnit);
			defaultPageLayout.PageSettings.BottomMargin = new Unit(c_bottomTopMarginUnit);
			document.Style.Padding.All = new Unit(c_defaultDocumentPadding);

			// The finally block disposes the document whether generation and the dialog succeed or
			// throw.
			try
			{
				this.Generate(tableReport);
				// Created lazily and then kept, so repeated calls reuse one dialog instance.
				if (m_printPreviewDialog == null)
				{
					m_printPreviewDialog = new PrintDocument2PreviewDialog();
				}
				m_printPreviewDialog.Document = document;
				// ShowDialog blocks until the user closes the preview; only after that does the
				// finally block dispose the document.
				m_printPreviewDialog.ShowDialog(owner);
			}
			finally
			{
				document.Dispose();
			}
			// Errors surface as exceptions here; GenerateExcel instead reports them through this
			// kind of string return.
			return string.Empty;
		}

		/// <summary>
		/// Sets the column layout and titles for the chosen grouping, attaches the header and body
		/// callbacks and runs GenerateReport, which invokes tableReport_TableHeader and
		/// tableReport_TableBody.
		/// </summary>
		private void Generate(Document2TableReport tableReport)
		{
			// The width array must match the column count the callbacks write: 26 with the
			// forest-function column, 25 without.
			if (m_isGroupForestFuncSelected)
			{
				tableReport.SetColumnWidths(COLUMN_WIDTHS_TSL);
				tableReport.ReportTitleText = FL_REPORT_NAME;
			}
			else
			{
				tableReport.SetColumnWidths(COLUMN_WIDTHS);
				tableReport.ReportTitleText = GAT_REPORT_NAME;
			}
			// Keeps the report's default font family and only changes size and weight.
			tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14f, FontStyle.Bold);
			// The subtitle depends on communityCd; getSubTitleText produces one of three forms.
			tableReport.ReportSubTitleText = getSubTitleText(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_communityName);
			tableReport.ReportSubTitleFont = new Font(tableReport.ReportSubTitleFont.Name, 10f, FontStyle.Regular);
			tableReport.HeaderTextAlignment = ContentAlignment.MiddleCenter;
			// Both callbacks read this instance's fields, so those fields must already hold the
			// current arguments when GenerateReport runs.
			tableReport.TableHeaderRendering = new TableRenderingEventHandler(this.tableReport_TableHeader);
			tableReport.TableBodyRendering = new TableRenderingEventHandler(this.tableReport_TableBody);
			try
			{
				tableReport.GenerateReport();
			}
			finally
			{
				// Detached even when generation throws, so a later use of tableReport does not
				// call back into this instance.
				tableReport.TableHeaderRendering = null;
				tableReport.TableBodyRendering = null;
			}
		}

		/// <summary>
		/// Writes the six-row Excel column header starting at startRowIndex, cell for cell the same
		/// layout as tableReport_TableHeader. columnOffset is 1 when a forest-function column
		/// precedes the species column and 0 otherwise, and every other column index is shifted by
		/// it. The caller advances its own row counter by six afterwards.
		/// </summary>
		private void GenerateExcelTableHeader(XLSheet xlSheet, StyleEngine styleEngine, int startRowIndex, int columnOffset)
		{
			int tableHeaderRowId = startRowIndex;
			// A positive offset is the only sign that the forest-function column exists.
			bool isTslColumnVisible = columnOffset > 0;

			// Bold 8-point thin-bordered header style; "@" is the Excel text format code.
			XLStyle boldBorderedStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
							8f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
							this.m_headerBackColor, System.Drawing.Color.Black, "@", true);
			// A clone, so turning its text by 90 degrees leaves the shared bold style unchanged.
			XLStyle boldRotatedStyle = boldBorderedStyle.Clone() as XLStyle;
			boldRotatedStyle.Rotation = 90;
			XLStyle regularStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
							7f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
							this.m_headerBackColor, System.Drawing.Color.Black, "@", false);
			XLStyle bottomLeftBorderStyle;

			// Six Rows.Add calls in this method append the six header rows that the indexes below
			// address.
			xlSheet.Rows.Add();

			// MergedCells.Add takes row, column, row count and column count; here the
			// forest-function title spans five rows of column 0.
			if (isTslColumnVisible)
			{
				xlSheet.MergedCells.Add(tableHeaderRowId, 0, 5, 1);
				xlSheet[tableHeaderRowId, 0].Value = "Funkcja lasu";
			}

			xlSheet.MergedCells.Add(tableHeaderRowId, 0 + columnOffset, 5, 1);
			xlSheet[tableHeaderRowId, 0 + columnOffset].Value = "Gatunek panujący";

			// Spans four columns, over the non-afforested land columns 1 to 4 plus offset.
			xlSheet.MergedCells.Add(tableHeaderRowId, 1 + columnOffset, 1, 4);
			xlSheet[tableHeaderRowId, 1 + columnOffset].Value = "Grunty leśne niezalesione";

			xlSheet.MergedCells.Add(tableHeaderRowId, 5 + columnOffset, 4, 1);
			xlSheet[tableHeaderRowId, 5 + columnOffset].Value = "Przest. na gr. zal.";

			// Thirteen columns, 6 to 18, hold the age classes that the body fills from species
			// ages.
			xlSheet.MergedCells.Add(tableHeaderRowId, 6 + columnOffset, 1, 13);
			xlSheet[tableHeaderRowId, 6 + columnOffset].Value = "Drzewostany w klasach i podklasach wieku";

			xlSheet.MergedCells.Add(tableHeaderRowId, 19 + columnOffset, 4, 1);
			xlSheet[tableHeaderRowId, 19 + columnOffset].Value = "KO";
			xlSheet.MergedCells.Add(tableHeaderRowId, 20 + columnOffset, 4, 1);
			xlSheet[tableHeaderRowId, 20 + columnOffset].Value = "KDO";
			xlSheet.MergedCells.Add(tableHeaderRowId, 21 + columnOffset, 4, 1);
			xlSheet[tableHeaderRowId, 21 + columnOffset].Value = "Bud. przer.";

			// Two total columns, 22 and 23, then the percent column 24 spanning all five label
			// rows.
			xlSheet.MergedCells.Add(tableHeaderRowId, 22 + columnOffset, 1, 2);
			xlSheet[tableHeaderRowId, 22 + columnOffset].Value = "Razem";
			xlSheet.MergedCells.Add(tableHeaderRowId, 24 + columnOffset, 5, 1);
			xlSheet[tableHeaderRowId, 24 + columnOffset].Value = "Procent";

			// Second header row: subdivisions of the first row's groups.
			++tableHeaderRowId;
			xlSheet.Rows.Add();

			xlSheet.MergedCells.Add(tableHeaderRowId, 1 + columnOffset, 1, 2);
			xlSheet[tableHeaderRowId, 1 + columnOffset].Value = "do odnowienia";
			xlSheet.MergedCells.Add(tableHeaderRowId, 3 + columnOffset, 3, 1);
			xlSheet[tableHeaderRowId, 3 + columnOffset].Value = "w prod. ubocz.";
			xlSheet.MergedCells.Add(tableHeaderRowId, 4 + columnOffset, 3, 1);
			xlSheet[tableHeaderRowId, 4 + columnOffset].Value = "pozost.";

			xlSheet.MergedCells.Add(tableHeaderRowId, 6 + columnOffset, 1, 2);
			xlSheet[tableHeaderRowId, 6 + columnOffset].Value = "I";

			xlSheet.MergedCells.Add(tableHeaderRowId, 8 + columnOffset, 1, 2);
			xlSheet[tableHeaderRowId, 8 + columnOffset].Value = "II";

			xlSheet.MergedCells.Add(tableHeaderRowId, 10 + columnOffset, 1, 2);
			xlSheet[tableHeaderRowId, 10 + columnOffset].Value = "III";

			xlSheet.MergedCells.Add(tableHeaderRowId, 12 + columnOffset, 1, 2);
			xlSheet[tableHeaderRowId, 12 + columnOffset].Value = "IV";

			xlSheet.MergedCells.Add(tableHeaderRowId, 14 + columnOffset, 1, 2);
			xlSheet[tableHeaderRowId, 14 + columnOffset].Value = "V";

			xlSheet[tableHeaderRowId, 16 + columnOffset].Value = "VI";
			xlSheet[tableHeaderRowId, 17 + columnOffset].Value = "VII";
			xlSheet[tableHeaderRowId, 18 + columnOffset].Value = "VIII";

			// Two more rows because the age-range labels below are merged over two rows.
			xlSheet.Rows.Add();
			xlSheet.Rows.Add();

			// These merges start on the second header row and run three rows down, through the
			// age-range rows.
			xlSheet.MergedCells.Add(tableHeaderRowId, 22 + columnOffset, 3, 1);
			xlSheet[tableHeaderRowId, 22 + columnOffset].Value = "grunty zales.";
			xlSheet.MergedCells.Add(tableHeaderRowId, 23 + columnOffset, 3, 1);
			xlSheet[tableHeaderRowId, 23 + columnOffset].Value = "grunty zales. i niezales.";

			// Third header row: leaf labels, each merged over the third and fourth rows.
			++tableHeaderRowId;
			xlSheet.MergedCells.Add(tableHeaderRowId, 1 + columnOffset, 2, 1);
			xlSheet[tableHeaderRowId, 1 + columnOffset].Value = "płazo-winy";

			xlSheet.MergedCells.Add(tableHeaderRowId, 2 + columnOffset, 2, 1);
			xlSheet[tableHeaderRowId, 2 + columnOffset].Value = "halizny i zręby";

			// Labels columns 6 to 18 with age ranges; column 8 gets "21 - 30", which lines up with
			// body index 7 for ages 21 to 30, since the printed column is index + 1.
			for (int columnId = 6; columnId <= 18; columnId++)
			{
				xlSheet.MergedCells.Add(tableHeaderRowId, columnId + columnOffset, 2, 1);
				var value = string.Empty;
				switch (columnId)
				{
					case 6:
						value = "1 - 10";
						break;
					case 7:
						value = "11 - 20";
						break;
					case 8:
						value = "21 - 30";
						break;
					case 9:
						value = "31 - 40";
						break;
					case 10:
						value = "41 - 50";
						break;
					case 11:
						value = "51 - 60";
						break;
					case 12:
						value = "61 - 70";
						break;
					case 13:
						value = "71 - 80";
						break;
					case 14:
						value = "81 - 90";
						break;
					case 15:
						value = "91 - 100";
						break;
					case 16:
						value = "101 - 120";
						break;
					case 17:
						value = "121 - 140";
						break;
					case 18:
						value = "141 i wyżej";
						break;
				}
				xlSheet[tableHeaderRowId, columnId + columnOffset].Value = value;
			}

			// Skips the second row of the two-row merges; the fifth header row holds the unit
			// caption over 23 data columns.
			tableHeaderRowId += 2;
			xlSheet.Rows.Add();

			xlSheet.MergedCells.Add(tableHeaderRowId, 1 + columnOffset, 1, 23);
			xlSheet[tableHeaderRowId, 1 + columnOffset].Value = "powierzchnia w ha / miąższość w m3";

			// Sixth header row: column numbers. With offset 1, column 0 gets 1 and columns 1 to 25
			// get 2 to 26; with offset 0, columns 0 to 24 get 1 to 25.
			++tableHeaderRowId;
			xlSheet.Rows.Add();

			if (isTslColumnVisible)
			{
				xlSheet[tableHeaderRowId, 0].Value = 1;
			}
			for (int columnId = 0; columnId <= 24; columnId++)
			{
				xlSheet[tableHeaderRowId, columnId + columnOffset].Value = 1 + columnId + columnOffset;
			}

			// Regular-weight clone with a medium bottom border, closing the header on its last
			// row.
			bottomLeftBorderStyle = boldBorderedStyle.Clone() as XLStyle;
			bottomLeftBorderStyle.Font = new Font(bottomLeftBorderStyle.Font, FontStyle.Regular);
			bottomLeftBorderStyle.BorderBottom = XLLineStyleEnum.Medium;
			// Styles rows startRowIndex to startRowIndex + 5 inclusive; the label column or
			// columns use the rotated style on the first five rows and the bottom-border style on
			// the last.
			for (int rowId = startRowIndex, rowCount = startRowIndex + 5; 
					rowId <= rowCount; 
					rowId++)
			{
				if (rowId < rowCount)
				{
					if (isTslColumnVisible)
					{
						xlSheet[rowId, 0].Style = boldRotatedStyle;
					}
					xlSheet[rowId, 0 + columnOffset].Style = boldRotatedStyle;
				}
				else
				{
					if (isTslColumnVisible)
					{
						xlSheet[rowId, 0].Style = bottomLeftBorderStyle;
					}
					xlSheet[rowId, 0 + columnOffset].Style = bottomLeftBorderStyle;
				}

				for (int columnId=1; 
						columnId <= 24; 
						columnId++)
				{
					// Tests the absolute row 9; with startRowIndex 4, as GenerateExcel passes,
					// rows 4 to 8 get the bold style and row 9 the bottom-border style, matching
					// the label columns.
					if (rowId < 9)
					{
						xlSheet[rowId, columnId + columnOffset].Style = boldBorderedStyle;
					}
					else
					{
						xlSheet[rowId, columnId + columnOffset].Style = bottomLeftBorderStyle;
					}
				}
			}
		}

		/// <summary>
		/// Builds the report query as a UNION ALL: afforested subareas take species and age from
		/// VIEW_AROD_STOREY_RULE_SPECIES, while non-afforested subareas take species from
		/// VIEW_AROD_GOAL_RULE_SPECIES and only left-join the storey view, so storey_cd and
		/// species_age may be null there. Both halves select the same 12 columns. orderBy is
		/// inserted verbatim after ORDER BY as column ordinals; "2, 11" sorts by forest_func_cd,
		/// then bul_species_nr.
		/// </summary>
		private string getSelectCommand(string countyCd, string districtCd, string municipalityCd, string communityCd, bool forAfforestation, string orderBy)
		{
			string retStr;

			// communityCd picks the scope: "0000" takes every parcel, "9999" only arodes with
			// TEMP_RAPORT=1, and any other value filters by the four location codes.
			switch (communityCd)
			{
				// In this form the only placeholder is {0}, the ORDER BY list.
				case "0000":
					{
						retStr = "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, " +
									"NULL, FATD.grp_category_name, FATD.supergr_cat_name, " + 
								   "VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
								 "FROM ( ( ( ( ( (F_PARCEL FP " +
											 "INNER JOIN F_PARCEL_LAND_USE FPLU " +
											 "ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
											 " INNER JOIN F_AROD_LAND_USE FALU " +
											   "ON FALU.parcel_int_num=FPLU.parcel_int_num " +
											  "AND FALU.shape_nr=FPLU.shape_nr) " +
											  " INNER JOIN F_SUBAREA FS " +
											"ON FALU.arodes_int_num=FS.arodes_int_num) " +
										"INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
									   "INNER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS " +
									   "ON FS.arodes_int_num=VASRS.arodes_int_num) " +
									"INNER JOIN F_TREE_SPECIES FTS ON VASRS.species_cd=FTS.species_cd) " +
									"WHERE FATD.supergr_cat_name='grunty leśne zalesione'"
					+ (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "")
					+ " UNION ALL " +
					 "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, " +
					"NULL, FATD.grp_category_name, FATD.supergr_cat_name, " + 
					   "VASRS.storey_cd, VAGRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
					 "FROM ( ( ( ( ( ( (F_PARCEL FP " +
								 "INNER JOIN F_PARCEL_LAND_USE FPLU " +
								 "ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
								" INNER JOIN F_AROD_LAND_USE FALU " +
								   "ON FALU.parcel_int_num=FPLU.parcel_int_num " +
								  "AND FALU.shape_nr=FPLU.shape_nr) " +
							" INNER JOIN F_SUBAREA FS " +
							"ON FALU.arodes_int_num=FS.arodes_int_num) " +
							"INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
							"INNER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS " +
							"ON FS.arodes_int_num=VAGRS.arodes_int_num) " +
							"INNER JOIN F_TREE_SPECIES FTS ON VAGRS.species_cd=FTS.species_cd " +
						") LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS " +
						"ON FS.arodes_int_num=VASRS.arodes_int_num) " +
						"WHERE FATD.supergr_cat_name='grunty leśne niezalesione'"
					+ (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "")
					+ " ORDER BY {0}";
						retStr = string.Format(retStr, orderBy);
						return retStr;
					}
				// Same shape as the "0000" query plus a join to F_ARODES, so both halves can test
				// the TEMP_RAPORT flag.
				case "9999":
					{
						retStr = "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, " +
									"NULL, FATD.grp_category_name, FATD.supergr_cat_name, " + 
									"VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
								  "FROM ( ( ( ( ( ( (F_PARCEL FP " +
										   "INNER JOIN F_PARCEL_LAND_USE FPLU " +
										   "ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
										   " INNER JOIN F_AROD_LAND_USE FALU " +
											 "ON FALU.parcel_int_num=FPLU.parcel_int_num " +
											"AND FALU.shape_nr=FPLU.shape_nr) " +
										 " INNER JOIN F_ARODES FAROD " +
										 "ON FALU.arodes_int_num=FAROD.arodes_int_num) " +
									"INNER JOIN F_SUBAREA FS " +
									"ON FAROD.arodes_int_num=FS.arodes_int_num) " +
									"INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
									"INNER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS " +
									"ON FS.arodes_int_num=VASRS.arodes_int_num) " +
								   "INNER JOIN F_TREE_SPECIES FTS ON VASRS.species_cd=FTS.species_cd) " +
								"WHERE FAROD.TEMP_RAPORT=1 AND FATD.supergr_cat_name='grunty leśne zalesione'"
					+ (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "")
					+ " UNION ALL " +
					 "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, " +
					"NULL, FATD.grp_category_name, FATD.supergr_cat_name, " + 
					   "VASRS.storey_cd, VAGRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
					 "FROM ( ( ( ( ( ( ( (F_PARCEL FP " +
								 "INNER JOIN F_PARCEL_LAND_USE FPLU " +
								 "ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
								" INNER JOIN F_AROD_LAND_USE FALU " +
								  "ON FALU.parcel_int_num=FPLU.parcel_int_num " +
								 "AND FALU.shape_nr=FPLU.shape_nr) " +
							" INNER JOIN F_ARODES FAROD " +
							"ON FALU.arodes_int_num=FAROD.arodes_int_num) " +
							"INNER JOIN F_SUBAREA FS " +
							"ON FAROD.arodes_int_num=FS.arodes_int_num) " +
							"INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
							"INNER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS " +
							"ON FS.arodes_int_num=VAGRS.arodes_int_num) " +
							"INNER JOIN F_TREE_SPECIES FTS ON VAGRS.species_cd=FTS.species_cd " +
						") LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS " +
						"ON FS.arodes_int_num=VASRS.arodes_int_num) " +
					"WHERE FAROD.TEMP_RAPORT=1 AND FATD.supergr_cat_name='grunty leśne niezalesione'"
					+ (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "")
					+ " ORDER BY {0}";
						retStr = string.Format(retStr, orderBy);
						return retStr;
					}
				default:
					break;
			}

			// Default scope: the parcel codes go into quoted literals {0} to {3} and the ORDER BY
			// list into {4}.
			retStr = "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, " +
						"NULL, FATD.grp_category_name, FATD.supergr_cat_name, " +
						"VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
					  "FROM ( ( ( ( ( ( F_PARCEL FP " +
								"INNER JOIN F_PARCEL_LAND_USE FPLU " +
								"ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
								" INNER JOIN F_AROD_LAND_USE FALU " +
								"ON FALU.parcel_int_num=FPLU.parcel_int_num " +
								"AND FALU.shape_nr=FPLU.shape_nr) " +
							   " INNER JOIN F_SUBAREA FS " +
							   "ON FALU.arodes_int_num=FS.arodes_int_num) " +
							   "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
							   "INNER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS " +
							   "ON FS.arodes_int_num=VASRS.arodes_int_num) " +
							   "INNER JOIN F_TREE_SPECIES FTS ON VASRS.species_cd=FTS.species_cd) " +
						"WHERE FP.county_cd='{0}' AND FP.district_cd='{1}' AND FP.municipality_cd='{2}' AND FP.community_cd='{3}' " +
						"AND FATD.supergr_cat_name='grunty leśne zalesione'"
				+ (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "")
				+ " UNION ALL " +
				"SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, " +
					"NULL, FATD.grp_category_name, FATD.supergr_cat_name, " + 
					"VASRS.storey_cd, VAGRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
				"FROM ( ( ( ( ( ( F_PARCEL FP " +
						  "INNER JOIN F_PARCEL_LAND_USE FPLU " +
						  "ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
						" INNER JOIN F_AROD_LAND_USE FALU " +
						  "ON FALU.parcel_int_num=FPLU.parcel_int_num " +
						 "AND FALU.shape_nr=FPLU.shape_nr) " +
						" INNER JOIN F_SUBAREA FS " +
						"ON FALU.arodes_int_num=FS.arodes_int_num) " +
						"INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
						"INNER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS " +
						"ON FS.arodes_int_num=VAGRS.arodes_int_num) " +
						"INNER JOIN F_TREE_SPECIES FTS ON VAGRS.species_cd=FTS.species_cd " +
					") LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS " +
					"ON FS.arodes_int_num=VASRS.arodes_int_num " +
					"WHERE FP.county_cd='{0}' AND FP.district_cd='{1}' AND FP.municipality_cd='{2}' AND FP.community_cd='{3}' " +
					"AND FATD.supergr_cat_name='grunty leśne niezalesione'"
				+ (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "")
				+ " ORDER BY {4}";
			// Each code passes through EscapeSqlLiteral before formatting, so an embedded single
			// quote is doubled inside its literal; orderBy is inserted as given.
			retStr = string.Format(retStr, EscapeSqlLiteral(countyCd), EscapeSqlLiteral(districtCd), EscapeSqlLiteral(municipalityCd), EscapeSqlLiteral(communityCd), orderBy);

			return retStr;
		}

		/// <summary>
		/// Doubles each single quote, the escape used inside a quoted SQL literal; a'b becomes
		/// a''b. A null value is returned as null.
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Writes the six printed header rows and their styles. The cell layout matches
		/// GenerateExcelTableHeader, with tslTableOffset shifting every column right by one when
		/// the forest-function column is shown.
		/// </summary>
		private void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
		{
			ITableRenderer tableRenderer = args.TableRenderer;
			// Same 6.4 default row height that the body callback sets.
			tableRenderer.SetDefaultRowHeight(6.4);
			tableRenderer.InsertRows(0, 5);
			ICellStyle boldBorderedStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Bold), ContentAlignment.MiddleCenter, true);
			ICellStyle regularStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Regular), ContentAlignment.MiddleCenter, true);
			ICellStyle boldRotatedStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Bold), ContentAlignment.MiddleCenter, true);
			boldRotatedStyle.TextAngle = 90;
			ICellStyle bottomLeftBorderBoldRotatedStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Bold), ContentAlignment.MiddleCenter, true);
			bottomLeftBorderBoldRotatedStyle.TextAngle = 90;
			ICellStyle bottomLeftBorderStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Regular), ContentAlignment.MiddleCenter, true);
			// 0 or 1, added to every column index below.
			int tslTableOffset = m_isGroupForestFuncSelected ? 1 : 0;

			int tableHeaderRowId = 0;
			tableHeaderRowId = 0;
			// Six header rows: group titles, subgroups, two rows of leaf labels, the unit caption
			// and the column numbers.
			tableRenderer.AddRows(6);
			if (m_isGroupForestFuncSelected)
			{
				tableRenderer.MergeRows(tableHeaderRowId, 0, 5);
				tableRenderer.SetCellText(tableHeaderRowId, 0, "Funkcja lasu");
			}
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 0, 5);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 0, "Gatunek panujący");
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 1, 4);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 1, "Grunty leśne niezalesione");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 5, 4);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 5, "Przest. na gr. zal.");
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 6, 13);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 6, "Drzewostany w klasach i podklasach wieku");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 19, 4);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 19, "KO");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 20, 4);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 20, "KDO");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 21, 4);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 21, "Bud. przer.");
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 22, 2);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 22, "Razem");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 24, 5);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 24, "Procent");
			// Second header row.
			++tableHeaderRowId;
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 1, 2);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 1, "do odnowienia");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 3, 3);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 3, "w prod. ubocz.");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 4, 3);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 4, "pozost.");
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 6, 2);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 6, "I");
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 8, 2);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 8, "II");
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 10, 2);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 10, "III");
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 12, 2);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 12, "IV");
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 14, 2);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 14, "V");
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 16, "VI");
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 17, "VII");
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 18, "VIII");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 22, 3);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 22, "grunty zales.");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 23, 3);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 23, "grunty zales. i niezales.");
			// Third header row; the labels set here each span two rows.
			++tableHeaderRowId;
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 1, 2);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 1, "płazo-winy");
			tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + 2, 2);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 2, "halizny i zręby");
			// Same column-to-age-range labels as the Excel header: column 6 gets "1 - 10", column
			// 18 gets "141 i wyżej".
			for (int columnId = 6; columnId <= 18; columnId++)
			{
				tableRenderer.MergeRows(tableHeaderRowId, tslTableOffset + columnId, 2);
				var value = string.Empty;
				switch (columnId)
				{
					case 6:
						value = "1 - 10";
						break;
					case 7:
						value = "11 - 20";
						break;
					case 8:
						value = "21 - 30";
						break;
					case 9:
						value = "31 - 40";
						break;
					case 10:
						value = "41 - 50";
						break;
					case 11:
						value = "51 - 60";
						break;
					case 12:
						value = "61 - 70";
						break;
					case 13:
						value = "71 - 80";
						break;
					case 14:
						value = "81 - 90";
						break;
					case 15:
						value = "91 - 100";
						break;
					case 16:
						value = "101 - 120";
						break;
					case 17:
						value = "121 - 140";
						break;
					case 18:
						value = "141 i wyżej";
						break;
				}
				tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + columnId, value);
			}
			// Fifth row: the unit caption across the 23 area and volume columns.
			tableHeaderRowId += 2;
			tableRenderer.MergeColumns(tableHeaderRowId, tslTableOffset + 1, 23);
			tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + 1, "powierzchnia w ha / miąższość w m3");
			// Sixth row: running column numbers, 1 to 25, or 1 to 26 with the forest-function
			// column.
			++tableHeaderRowId;
			int columnNumber = 1;
			if (m_isGroupForestFuncSelected)
			{
				tableRenderer.SetCellText(tableHeaderRowId, 0, columnNumber.ToString());
			}
			// columnNumber is recomputed from the index, so with offset 1 column 1 gets 2 and
			// column 25 gets 26, column 0 having received 1 above.
			for (int columnId = 0; columnId <= 24; columnId++)
			{
				columnNumber = tslTableOffset + columnId + 1;
				tableRenderer.SetCellText(tableHeaderRowId, tslTableOffset + columnId, columnNumber.ToString());
			}

			// Rows 0 to 4 get the bold style and row 5 the regular style; the label columns use
			// the rotated style on rows 0 to 4.
			tableHeaderRowId = 0;
			for (int rowNumber = tableHeaderRowId; rowNumber <= 5; rowNumber++)
			{
				if(rowNumber < 5)
				{
					if (m_isGroupForestFuncSelected)
					{
						tableRenderer.SetCellStyle(rowNumber, 0, bottomLeftBorderBoldRotatedStyle);
					}
					tableRenderer.SetCellStyle(rowNumber, 0 + tslTableOffset, bottomLeftBorderBoldRotatedStyle);
				}
				else
				{
					if (m_isGroupForestFuncSelected)
					{
						tableRenderer.SetCellStyle(rowNumber, 0, bottomLeftBorderStyle);
					}
					tableRenderer.SetCellStyle(rowNumber, 0 + tslTableOffset, bottomLeftBorderStyle);
				}
				for (int columnId = 1; columnId < 25; columnId++)
				{
					if (rowNumber < 5)
					{
						tableRenderer.SetCellStyle(rowNumber, columnId + tslTableOffset, boldBorderedStyle);
					}
					else
					{
						tableRenderer.SetCellStyle(rowNumber, columnId + tslTableOffset, bottomLeftBorderStyle);
					}
				}
			}
		}

		/// <summary>
		/// Queries the report rows and writes the body: one two-row pair per run of equal species
		/// codes, area row then volume row, a RAZEM pair after each forest-function category when
		/// grouping, and one OGÓŁEM pair at the end. The percent column holds each species' share
		/// of its category's area and volume, corrected so the written shares add up to 100. Row
		/// indices here count from the first body row.
		/// </summary>
		private void tableReport_TableBody(object sender, TableRenderingEventArgs args)
		{
			ITableRenderer tableRenderer = args.TableRenderer;
			// AutoAddRows and SetRowGroupCanSplit belong only to the concrete
			// Document2TableRenderer type, which this cast reaches.
			Document2TableRenderer document2TableRenderer = tableRenderer as Document2TableRenderer;
			if (document2TableRenderer != null)
			{
				document2TableRenderer.AutoAddRows = true;
			}
			tableRenderer.SetDefaultRowHeight(6.4);
			// Regular weight and right-aligned despite its name; used for the data cells of
			// species pairs.
			ICellStyle boldLeftBorderedStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Regular), ContentAlignment.TopRight, true);
			ICellStyle centerBorderedStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Regular), ContentAlignment.TopCenter, true);
			ICellStyle leftBorderedStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Regular), ContentAlignment.TopLeft, true);
			ICellStyle boldCenterStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Bold), ContentAlignment.TopCenter, true);
			ICellStyle boldRightStyle = tableRenderer.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7f, FontStyle.Bold), ContentAlignment.TopRight, true);

			// sqlCommand first holds the ORDER BY ordinals and then the full query; ordinal 2 is
			// forest_func_cd and 11 is bul_species_nr, so grouped output is sorted by forest
			// function first.
			string sqlCommand;
			int tslTableOffset = 0;
			if (m_isGroupForestFuncSelected)
			{
				tslTableOffset = 1;
				sqlCommand = "2, 11";
			}
			else
			{
				sqlCommand = "11";
			}

			sqlCommand = this.getSelectCommand(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_forAfforestation, sqlCommand);
			System.Data.DataTable dataTable = new System.Data.DataTable("AREA_VOLUME");
			// Fills the table in one call; every later step reads from this in-memory copy.
			m_baseManager.Connection.Fill(sqlCommand, dataTable);

			int rowIndex, lastRowIndex = 0;
			string lastForestFunction = string.Empty, lastSpeciesCode = string.Empty;
			// lastRowIndex starts at -2, so the first species pair lands on rows 0 and 1 after its
			// += 2.
			lastRowIndex -= 2;

			// Running area sums of the current species pair, indexed 0 to 22: 0 to 3
			// non-afforested land types, 4 the next column, 5 to 17 age classes, 18 KO, 19 KDO, 20
			// SP, 21 afforested total, 22 overall total. Printed column = index + 1 + offset.
			double[] summaryArray = new double[23];
			// Area sums of the current forest-function category; reset at each new category and
			// written into its RAZEM row.
			double[] summaryAreaArray = new double[23];
			// Volume sums of the current species pair, same indexing as summaryArray.
			double[] summaryStockArray = new double[23];
			// Volume sums over the whole report, never reset; written into the OGÓŁEM volume row.
			double[] totalTypeStockArray = new double[23];

			// Area sums over the whole report, never reset; written into the OGÓŁEM area row.
			double[] totalAreaArray = new double[23];
			// Despite its name, reset together with summaryAreaArray at each new category, so it
			// holds the category's volume sums that go into RAZEM.
			double[] totalStockArray = new double[23];

			for (rowIndex = 0; rowIndex < totalAreaArray.Length; rowIndex++)
			{
				totalAreaArray[rowIndex] = 0;
				totalTypeStockArray[rowIndex] = 0;
			}

			// Species of the current forest function, in row order
			ArrayList summaryPercentSpeciesList = new ArrayList();

			// Area and volume values for every species of the current forest function
			Hashtable summaryArea = new Hashtable();
			// Filled and cleared together with summaryArea.
			Hashtable summaryVolume = new Hashtable();

			// First body row of the current category; percent cells and the forest-function merge
			// are placed relative to it, starting at 0.
			int avgFormatFirstRowIndex = lastRowIndex + 2;
			int rowNumber;
			// Rows of the data set's storey and species table, re-filtered by arodes number to
			// derive the two integer values used in the volume rows.
			System.Data.DataView areaVolumeByArodIntNumView = new System.Data.DataView(m_communityReportDataSet.TaxDescArodStoreySpeciesTable);
			// -1 makes the first row compute those values; they are then reused while consecutive
			// rows share an arodes_int_num.
			int lastArodIntNum = -1;
			// The two integer outputs of ReportUtils.CalculateSummaryOfMultiplication for the
			// current arodes.
			int primarySilvicultureArea = 0, primarySilvicultureVolume = 0;
			// First row of the current category, used to pass the whole category to
			// SetRowGroupCanSplit.
			int categoryFirstRowIndex = 0;
			// rowNumber is declared outside the loop because the final block tests it: after the
			// loop it equals the row count, so zero means the query returned nothing.
			for (rowNumber = 0; rowNumber < dataTable.Rows.Count; rowNumber++)
			{
				System.Data.DataRow row = dataTable.Rows[rowNumber];

				// With grouping, rows without a forest function are skipped entirely; without
				// grouping the value plays no part.
				string forestFunction = DBMFunctions.GetStringValue(row["forest_func_cd"], string.Empty).Trim();
				if (m_isGroupForestFuncSelected && forestFunction.Length == 0)
				{
					continue;
				}
				// Rows without a species code are skipped in both modes.
				string speciesCode = DBMFunctions.GetStringValue(row["species_cd"], string.Empty).Trim();
				if (speciesCode.Length == 0)
				{
					continue;
				}

				int arodesIntNum = System.Convert.ToInt32(row["arodes_int_num"]);
				// Only possible when grouping; it is also true for the first kept row, since
				// lastForestFunction starts empty and empty codes have been skipped.
				bool isNewCategory = (m_isGroupForestFuncSelected && lastForestFunction != forestFunction);

				// A species change or a category change opens a new row pair. Grouping relies on
				// the ORDER BY keeping equal species next to each other; a species code that
				// reappears after another one opens a second pair.
				if (lastSpeciesCode != speciesCode || isNewCategory)
				{
					lastSpeciesCode = speciesCode;
					// Moves to the next free pair; the first time this goes from -2 to 0.
					lastRowIndex += 2;

					// Passes false for the two rows of the new pair, so area and volume rows of a
					// species stay together.
					document2TableRenderer.SetRowGroupCanSplit(lastRowIndex, 2, false);

					// Before the new category starts, the previous one is closed: its percent
					// shares are finalised and a RAZEM pair is written on the rows just reserved.
					if (isNewCategory)
					{
						// A count of 0 means this is the first category, with nothing to close.
						if (summaryPercentSpeciesList.Count > 0)
						{
							// A lone species holds 100% of both area and volume.
							if (summaryPercentSpeciesList.Count == 1)
							{
								tableRenderer.SetCellText(avgFormatFirstRowIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
								tableRenderer.SetCellText(avgFormatFirstRowIndex + 1, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
							}
							else
							{
								// Totals are summed from the stored per-species values, rounded to
								// 4 decimals for area and 0 for volume, so the shares are computed
								// from the same rounded numbers.
								double totalSpeciesArea = CalculateValueSummary(summaryArea, 4);
								double totalSpeciesStock = CalculateValueSummary(summaryVolume, 0);
								// -1 lets the first real share become the maximum; ties keep the
								// earliest species because the comparison is strict.
								double maxSpeciesAreaPercent = -1, maxSpeciesStockPercent = -1;
								int maxAreaIndex = -1, maxStockIndex = -1;
								double percentSummaryForAreaSum = 0, percentSummaryForStockSum = 0;

								for (int summaryPercentSpeciesIndex = 0; summaryPercentSpeciesIndex < summaryPercentSpeciesList.Count; summaryPercentSpeciesIndex++)
								{
									string speciesStr = summaryPercentSpeciesList[summaryPercentSpeciesIndex] as string;

									if (totalSpeciesArea > 0 && summaryArea.Contains(speciesStr))
									{
										// Each share is rounded to 2 decimals and written on that
										// species' area row; list position i maps to row
										// avgFormatFirstRowIndex + 2i.
										double percentArea = PolishNumericFunctions.Round(100 * (double)summaryArea[speciesStr] / totalSpeciesArea, 2);
										percentSummaryForAreaSum += percentArea;
										if (percentArea > maxSpeciesAreaPercent)
										{
											maxAreaIndex = summaryPercentSpeciesIndex;
											maxSpeciesAreaPercent = percentArea;
										}
										tableRenderer.SetCellText(avgFormatFirstRowIndex + 2 * summaryPercentSpeciesIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(percentArea));
									}

									if (totalSpeciesStock > 0 && summaryVolume.Contains(speciesStr))
									{
										double percentSpeciesStock = PolishNumericFunctions.Round(100 * (double)summaryVolume[speciesStr] / totalSpeciesStock, 2);
										percentSummaryForStockSum += percentSpeciesStock;
										if (percentSpeciesStock > maxSpeciesStockPercent)
										{
											maxStockIndex = summaryPercentSpeciesIndex;
											maxSpeciesStockPercent = percentSpeciesStock;
										}
										tableRenderer.SetCellText(avgFormatFirstRowIndex + 1 + 2 * summaryPercentSpeciesIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(percentSpeciesStock));
									}
								}

								// Rounding drift goes to the largest share. Three species of equal
								// area give 33.33 each, summing to 99.99; the first, being the
								// maximum, is rewritten as 33.33 + 100 − 99.99 = 33.34.
								if (percentSummaryForAreaSum != 100)
								{
									maxSpeciesAreaPercent = (maxSpeciesAreaPercent + 100) - percentSummaryForAreaSum;
									tableRenderer.SetCellText(avgFormatFirstRowIndex + 2 * maxAreaIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(maxSpeciesAreaPercent));
								}
								if (percentSummaryForStockSum != 100)
								{
									maxSpeciesStockPercent = (maxSpeciesStockPercent + 100) - percentSummaryForStockSum;
									tableRenderer.SetCellText(avgFormatFirstRowIndex + 1 + 2 * maxStockIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(maxSpeciesStockPercent));
								}
							}
							// Merges the forest-function cell from the category's first row
							// through the RAZEM pair: with species on rows 0 to 5 and RAZEM on 6
							// and 7, lastRowIndex is 6 and 2 + 6 − 0 = 8 rows are merged.
							tableRenderer.MergeRows(avgFormatFirstRowIndex, 0, 2 + (lastRowIndex - avgFormatFirstRowIndex));
							tableRenderer.SetCellStyle(lastRowIndex, 0, centerBorderedStyle);
							tableRenderer.SetCellStyle(lastRowIndex + 1, 0, centerBorderedStyle);

							document2TableRenderer.SetRowGroupCanSplit(lastRowIndex, 2, false);
							tableRenderer.MergeRows(lastRowIndex, 0 + tslTableOffset, 2);
							// RAZEM uses the pair reserved at the top of this branch, directly
							// after the category's last species pair.
							tableRenderer.SetCellText(lastRowIndex, 0 + tslTableOffset, "RAZEM:");
							tableRenderer.SetCellStyle(lastRowIndex, 0, boldCenterStyle);
							tableRenderer.SetCellStyle(lastRowIndex + 1, 0, boldCenterStyle);

							tableRenderer.SetCellStyle(lastRowIndex, 1, boldCenterStyle);
							tableRenderer.SetCellStyle(lastRowIndex + 1, 1, boldCenterStyle);

							// i from 0 to 22 writes category area and volume into columns 1 to 23
							// plus offset; i = 23 writes 100 into the percent column.
							for (int i = 0; i <= 23; i++)
							{
								if(i < 23)
								{
									tableRenderer.SetCellText(lastRowIndex, 1 + i + tslTableOffset, ReportUtils.FormatNumber(summaryAreaArray[i]));
									tableRenderer.SetCellText(lastRowIndex + 1, 1 + i + tslTableOffset, ReportUtils.FormatInteger(totalStockArray[i]));
									tableRenderer.SetCellStyle(lastRowIndex, 1 + i + tslTableOffset, boldRightStyle);
									tableRenderer.SetCellStyle(lastRowIndex + 1, 1 + i + tslTableOffset, boldRightStyle);
								}
								else
								{
									tableRenderer.SetCellText(lastRowIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
									tableRenderer.SetCellText(lastRowIndex + 1, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
									tableRenderer.SetCellStyle(lastRowIndex, 24 + tslTableOffset, boldRightStyle);
									tableRenderer.SetCellStyle(lastRowIndex + 1, 24 + tslTableOffset, boldRightStyle);
								}
							}
							// Steps past the RAZEM pair, so the new category's first species
							// starts on the next pair.
							lastRowIndex += 2;

							// Percentage inputs are per category, so they are cleared before the
							// next one.
							summaryArea.Clear();
							summaryVolume.Clear();
							summaryPercentSpeciesList.Clear();
						}
						// The new category starts here, and its first species pair uses this row.
						avgFormatFirstRowIndex = lastRowIndex;

						lastForestFunction = forestFunction;
						// The forest-function code goes into column 0 of the category's first row;
						// the merge over the whole category happens when it is closed.
						tableRenderer.SetCellText(lastRowIndex, 0, forestFunction);
						// Category sums restart at zero while the report-wide totals are kept.
						for (int columnNumber = 0; columnNumber < summaryArray.Length; columnNumber++)
						{
							summaryAreaArray[columnNumber] = 0;
							totalStockArray[columnNumber] = 0;
						}
					}
					if (m_isGroupForestFuncSelected)
					{
						if (isNewCategory)
						{
							if (categoryFirstRowIndex > 0)
							{
								// Passes the finished category block, from its first row to the
								// row before the new one, with false; skipped while
								// categoryFirstRowIndex is still 0.
								document2TableRenderer.SetRowGroupCanSplit(categoryFirstRowIndex, lastRowIndex - categoryFirstRowIndex, false);
							}
							categoryFirstRowIndex = lastRowIndex;
						}
					}
					// The order of this list decides which body row each percentage is written to.
					summaryPercentSpeciesList.Add(speciesCode);

					// The species code is merged over its two rows.
					tableRenderer.MergeRows(lastRowIndex, 0 + tslTableOffset, 2);
					tableRenderer.SetCellText(lastRowIndex, 0 + tslTableOffset, speciesCode);
					if (m_isGroupForestFuncSelected)
					{
						if (isNewCategory)
						{
							tableRenderer.SetCellStyle(lastRowIndex, 0, boldRightStyle);
							tableRenderer.SetCellStyle(lastRowIndex, 0 + tslTableOffset, boldRightStyle);
						}
						else
						{
							tableRenderer.SetCellStyle(lastRowIndex, 0, boldRightStyle);
							tableRenderer.SetCellStyle(lastRowIndex, 0 + tslTableOffset, boldRightStyle);
						}
						tableRenderer.SetCellStyle(lastRowIndex + 1, 0, boldRightStyle);
						tableRenderer.SetCellStyle(lastRowIndex + 1, 0 + tslTableOffset, boldRightStyle);
					}
					else
					{
						tableRenderer.SetCellStyle(lastRowIndex, 0 + tslTableOffset, boldRightStyle);
						tableRenderer.SetCellStyle(lastRowIndex + 1, 0 + tslTableOffset, boldRightStyle);
					}
					// Pair sums restart for the new species, and the data styles are applied over
					// all 23 data columns of both rows.
					for (int columnNumber = 0; columnNumber < summaryArray.Length; columnNumber++)
					{
						summaryArray[columnNumber] = 0;
						summaryStockArray[columnNumber] = 0;
						if (isNewCategory)
						{
							tableRenderer.SetCellStyle(lastRowIndex, columnNumber + 1 + tslTableOffset, boldLeftBorderedStyle);
						}
						else
						{
							tableRenderer.SetCellStyle(lastRowIndex, columnNumber + 1 + tslTableOffset, boldLeftBorderedStyle);
						}
						tableRenderer.SetCellStyle(lastRowIndex + 1, columnNumber + 1 + tslTableOffset, boldLeftBorderedStyle);
					}
					if (isNewCategory)
					{
						tableRenderer.SetCellStyle(lastRowIndex, 24 + tslTableOffset, boldLeftBorderedStyle);
					}
					else
					{
						tableRenderer.SetCellStyle(lastRowIndex, 24 + tslTableOffset, boldLeftBorderedStyle);
					}
					tableRenderer.SetCellStyle(lastRowIndex + 1, 24 + tslTableOffset, boldLeftBorderedStyle);
				}
				string supergrCatName = DBMFunctions.GetStringValue(row["supergr_cat_name"], string.Empty).Trim();
				string areaTypeCd = DBMFunctions.GetStringValue(row["area_type_cd"], string.Empty).Trim();
				// sub_area feeds both the area sums and the volume calculation below.
				double subarea = DBMFunctions.GetDoubleValue(row["sub_area"]);

				// Computed once per arodes; rows are sorted by species, so the reuse only holds
				// while consecutive rows share an arodes_int_num. The subarea passed is that of
				// the first such row.
				if (lastArodIntNum != arodesIntNum)
				{
					areaVolumeByArodIntNumView.RowFilter = "arodes_int_num=" + arodesIntNum;
					sqlCommand = string.Format(c_selectArodSubareaAreaSqlTemplate, arodesIntNum);
					// Filters the view to this arodes and hands it, with subarea, to the helper,
					// which returns primarySilvicultureArea and primarySilvicultureVolume.
					ReportUtils.CalculateSummaryOfMultiplication(areaVolumeByArodIntNumView, subarea, out primarySilvicultureArea, out primarySilvicultureVolume);
					lastArodIntNum = arodesIntNum;
				}
				string storeyCd = DBMFunctions.GetStringValue(row["storey_cd"], "").Trim();

				// Copied into doubles so they can be added into the double arrays.
				double primarySilviculture = primarySilvicultureArea;
				double primarySilvicultureVol = primarySilvicultureVolume;

				// Stays -1 until one of the branches below picks the array index.
				int columnIndex = -1;
				// Only the two supergroups the query selects are handled; any other value is
				// logged and skipped.
				if (supergrCatName == "grunty leśne zalesione" || supergrCatName == "grunty leśne niezalesione")
				{
					if (supergrCatName == "grunty leśne zalesione")
					{
						string standStructCd = DBMFunctions.GetStringValue(row["stand_struct_cd"], string.Empty).Trim();
						// Afforested rows are placed by stand structure first: KO to index 18, KDO
						// to 19, SP to 20; anything else goes by age.
						if (standStructCd == "KO")
						{
							columnIndex = 18;
						}
						else if (standStructCd == "KDO")
						{
							columnIndex = 19;
						}
						else if (standStructCd == "SP")
						{
							columnIndex = 20;
						}
						else /* jak nie jednak wodzi, to trza brać wiek :) */
						{
							// A missing or non-positive age is logged and the row is skipped; a
							// pair already opened for it above stays in the table.
							int speciesAge = DBMFunctions.GetInt32Value(row["species_age"], -1);
							if (speciesAge <= 0)
							{
								Logger.Debug("arodesIntNum={0}, standStructCd='{1}', speciesAge={2}",
									row["arodes_int_num"], standStructCd, speciesAge);
								continue;
							}
							else if (speciesAge <= 100)
							{
								// Ten-year bins from index 5: ages 1 to 10 give 5, age 35 gives 5
								// + 34/10 = 8, age 100 gives 14. Above 100, ages up to 120 go to
								// 15, up to 140 to 16 and older to 17.
								columnIndex = 5 + (speciesAge - 1) / 10;
							}
							else if (speciesAge <= 120)
							{
								columnIndex = 15;
							}
							else if (speciesAge <= 140)
							{
								columnIndex = 16;
							}
							else
							{
								columnIndex = 17;
							}
						}
						// Afforested area also adds to index 21, the afforested total, whose
						// volume receives both integer outputs.
						summaryArray[21] += subarea;
						summaryAreaArray[21] += subarea;
						totalAreaArray[21] += subarea;
						summaryStockArray[21] += primarySilviculture;
						totalStockArray[21] += primarySilviculture;
						totalTypeStockArray[21] += primarySilviculture;
						summaryStockArray[21] += primarySilvicultureVol;
						totalStockArray[21] += primarySilvicultureVol;
						totalTypeStockArray[21] += primarySilvicultureVol;
						// For afforested rows the second output also accumulates at index 4, so
						// column 5 plus offset carries that volume.
						summaryStockArray[4] += primarySilvicultureVol;
						totalStockArray[4] += primarySilvicultureVol;
						totalTypeStockArray[4] += primarySilvicultureVol;
						tableRenderer.SetCellText(lastRowIndex, 22 + tslTableOffset, ReportUtils.FormatNumber(summaryArray[21]));
						tableRenderer.SetCellText(lastRowIndex + 1, 22 + tslTableOffset, ReportUtils.FormatInteger(summaryStockArray[21]));
					}
					else if (supergrCatName == "grunty leśne niezalesione")
					{
						// Non-afforested land: PŁAZ goes to 0, HAL or ZRĄB to 1, group 'w
						// prod.ubocznej' to 2, anything else to 3; area-type checks are tested
						// before the group name.
						string grpCategoryName = DBMFunctions.GetStringValue(row["grp_category_name"], string.Empty).Trim();
						if (areaTypeCd == "PŁAZ")
						{
							columnIndex = 0;

						}
						else if (areaTypeCd == "HAL" || areaTypeCd == "ZRĄB")
						{
							columnIndex = 1;
						}
						else if (grpCategoryName == "w prod.ubocznej")
						{
							columnIndex = 2;
						}
						else
						{
							columnIndex = 3;
						}
						// For non-afforested rows the second output is added to the row's own
						// column.
						summaryStockArray[columnIndex] += primarySilvicultureVol;
						totalStockArray[columnIndex] += primarySilvicultureVol;
						totalTypeStockArray[columnIndex] += primarySilvicultureVol;

					}
					// Shared by both supergroups: area and the first output go to the chosen
					// column, and the pair's running value is rewritten in its cell on every row,
					// so the last row of a pair leaves the final sum.
					summaryArray[columnIndex] += subarea;
					summaryAreaArray[columnIndex] += subarea;
					totalAreaArray[columnIndex] += subarea;
					summaryStockArray[columnIndex] += primarySilviculture;
					totalStockArray[columnIndex] += primarySilviculture;
					totalTypeStockArray[columnIndex] += primarySilviculture;
					tableRenderer.SetCellText(lastRowIndex, 1 + columnIndex + tslTableOffset, ReportUtils.FormatNumber(summaryArray[columnIndex]));
					tableRenderer.SetCellText(lastRowIndex + 1, 1 + columnIndex + tslTableOffset, ReportUtils.FormatInteger(summaryStockArray[columnIndex]));
					// Column 5 plus offset is rewritten on every row, so it reflects the index-4
					// volume added above.
					tableRenderer.SetCellText(lastRowIndex, 5 + tslTableOffset, ReportUtils.FormatNumber(summaryArray[4]));
					tableRenderer.SetCellText(lastRowIndex + 1, 5 + tslTableOffset, ReportUtils.FormatInteger(summaryStockArray[4]));
					// Index 22, the overall total, receives the area and both outputs of every
					// handled row.
					summaryArray[22] += subarea;
					summaryAreaArray[22] += subarea;
					totalAreaArray[22] += subarea;
					summaryStockArray[22] += primarySilviculture;
					totalStockArray[22] += primarySilviculture;
					totalTypeStockArray[22] += primarySilviculture;
					summaryStockArray[22] += primarySilvicultureVol;
					totalStockArray[22] += primarySilvicultureVol;
					totalTypeStockArray[22] += primarySilvicultureVol;
					tableRenderer.SetCellText(lastRowIndex, 23 + tslTableOffset, ReportUtils.FormatNumber(summaryArray[22]));
					tableRenderer.SetCellText(lastRowIndex + 1, 23 + tslTableOffset, ReportUtils.FormatInteger(summaryStockArray[22]));

					// Stores the pair's current overall total per species; rewriting it on every
					// row leaves the pair's final value for the percent step.
					summaryArea[speciesCode] = PolishNumericFunctions.Round(summaryArray[22], 4);
					summaryVolume[speciesCode] = PolishNumericFunctions.Round(summaryStockArray[22], 0);
				}
				else
				{
					// Rows of any other supergroup only produce a debug log entry.
					Logger.Debug("arodesIntNum={0}, areaTypeCd='{1}', supergrCatName='{2}'",
						arodesIntNum, areaTypeCd, supergrCatName);
				}
			}

			// Last grouping averaging
            if (rowNumber > 0 && summaryPercentSpeciesList.Count > 0)
			{
				// Closes the last category after the loop, only when rows came back and at least
				// one species pair was opened; the percentages follow the same drift rule as
				// inside the loop.
				if (summaryPercentSpeciesList.Count == 1)
				{
					tableRenderer.SetCellText(avgFormatFirstRowIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
					tableRenderer.SetCellText(avgFormatFirstRowIndex + 1, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
				}
				else
				{
					double totalSpeciesArea = CalculateValueSummary(summaryArea, 4);
					double totalSpeciesStock = CalculateValueSummary(summaryVolume, 0);
					double maxSpeciesAreaPercent = -1, maxSpeciesStockPercent = -1;
					int maxAreaIndex = -1, maxStockIndex = -1;
					double percentSummaryForAreaSum = 0, percentSummaryForStockSum = 0;

					for (int summaryPercentSpeciesIndex = 0; summaryPercentSpeciesIndex < summaryPercentSpeciesList.Count; summaryPercentSpeciesIndex++)
					{
						string speciesStr = summaryPercentSpeciesList[summaryPercentSpeciesIndex] as string;

						if (totalSpeciesArea > 0 && summaryArea.Contains(speciesStr))
						{
							double percentArea = PolishNumericFunctions.Round(100 * (double)summaryArea[speciesStr] / totalSpeciesArea, 2);
							percentSummaryForAreaSum += percentArea;
							if (percentArea > maxSpeciesAreaPercent)
							{
								maxAreaIndex = summaryPercentSpeciesIndex;
								maxSpeciesAreaPercent = percentArea;
							}
                            tableRenderer.SetCellText(avgFormatFirstRowIndex + 2 * summaryPercentSpeciesIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(percentArea));
						}

						if (totalSpeciesStock > 0 && summaryVolume.Contains(speciesStr))
						{
							double percentSpeciesStock = PolishNumericFunctions.Round(100 * (double)summaryVolume[speciesStr] / totalSpeciesStock, 2);
							percentSummaryForStockSum += percentSpeciesStock;
							if (percentSpeciesStock > maxSpeciesStockPercent)
							{
								maxStockIndex = summaryPercentSpeciesIndex;
								maxSpeciesStockPercent = percentSpeciesStock;
							}
                            tableRenderer.SetCellText(avgFormatFirstRowIndex + 1 + 2 * summaryPercentSpeciesIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(percentSpeciesStock));
						}
					}

					if (percentSummaryForAreaSum != 100)
					{
						maxSpeciesAreaPercent = (maxSpeciesAreaPercent + 100) - percentSummaryForAreaSum;
                        tableRenderer.SetCellText(avgFormatFirstRowIndex + 2 * maxAreaIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(maxSpeciesAreaPercent));
					}
					if (percentSummaryForStockSum != 100)
					{
						maxSpeciesStockPercent = (maxSpeciesStockPercent + 100) - percentSummaryForStockSum;
                        tableRenderer.SetCellText(avgFormatFirstRowIndex + 1 + 2 * maxStockIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(maxSpeciesStockPercent));
					}
				}

				// Keeps the last species pair together, then moves to the next pair for RAZEM or
				// OGÓŁEM.
				document2TableRenderer.SetRowGroupCanSplit(lastRowIndex, 2, false);

				lastRowIndex += 2;
				// A final RAZEM is written only when grouping; otherwise OGÓŁEM directly follows
				// the last species.
				if(m_isGroupForestFuncSelected)
				{
					document2TableRenderer.SetRowGroupCanSplit(lastRowIndex, 2, false);
					// Same merge as inside the loop: the forest-function cell from the category
					// start through RAZEM.
					tableRenderer.MergeRows(avgFormatFirstRowIndex, 0, 2 + (lastRowIndex - avgFormatFirstRowIndex));
					tableRenderer.SetCellStyle(lastRowIndex, 0, centerBorderedStyle);
					tableRenderer.SetCellStyle(lastRowIndex + 1, 0, centerBorderedStyle);
					tableRenderer.MergeRows(lastRowIndex, 0 + tslTableOffset, 2);
					tableRenderer.SetCellText(lastRowIndex, 0 + tslTableOffset, "RAZEM:");
					tableRenderer.SetCellStyle(lastRowIndex, 0, boldRightStyle);
					tableRenderer.SetCellStyle(lastRowIndex + 1, 0, boldRightStyle);
					tableRenderer.SetCellStyle(lastRowIndex, 0 + tslTableOffset, boldRightStyle);
					tableRenderer.SetCellStyle(lastRowIndex + 1, 0 + tslTableOffset, boldRightStyle);

					// rowNumber is reused here as a column counter, its row-count test having
					// already run.
					for (rowNumber = 0; rowNumber <= 23; rowNumber++)
					{
						if (rowNumber < 23)
						{
							tableRenderer.SetCellText(lastRowIndex, 1 + rowNumber + tslTableOffset, ReportUtils.FormatNumber(summaryAreaArray[rowNumber]));
							tableRenderer.SetCellText(lastRowIndex + 1, 1 + rowNumber + tslTableOffset, ReportUtils.FormatInteger(totalStockArray[rowNumber]));
							tableRenderer.SetCellStyle(lastRowIndex, 1 + rowNumber + tslTableOffset, boldRightStyle);
							tableRenderer.SetCellStyle(lastRowIndex + 1, 1 + rowNumber + tslTableOffset, boldRightStyle);
						}
						else
						{
							tableRenderer.SetCellText(lastRowIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
							tableRenderer.SetCellText(lastRowIndex + 1, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
							tableRenderer.SetCellStyle(lastRowIndex, 1 + rowNumber + tslTableOffset, boldRightStyle);
							tableRenderer.SetCellStyle(lastRowIndex + 1, 24 + tslTableOffset, boldRightStyle);
						}
					}
					lastRowIndex += 2;
					// Passes the last category, from its first row through RAZEM, to
					// SetRowGroupCanSplit with false.
					document2TableRenderer.SetRowGroupCanSplit(categoryFirstRowIndex, lastRowIndex - (categoryFirstRowIndex + 1), false);
				}

				// OGÓŁEM spans two rows and one column, or two columns with the forest-function
				// column, and shows the report-wide sums from totalAreaArray and
				// totalTypeStockArray.
				document2TableRenderer.SetRowGroupCanSplit(lastRowIndex, 2, false);
				tableRenderer.MergeCells(lastRowIndex, 0, 2, 1 + tslTableOffset);
				tableRenderer.SetCellText(lastRowIndex, 0, "OGÓŁEM:");
				tableRenderer.SetCellStyle(lastRowIndex, 0, boldRightStyle);
				tableRenderer.SetCellStyle(lastRowIndex + 1, 0, boldRightStyle);
				if(m_isGroupForestFuncSelected)
				{
					tableRenderer.SetCellStyle(lastRowIndex, 0 + tslTableOffset, boldRightStyle);
					tableRenderer.SetCellStyle(lastRowIndex + 1, 0 + tslTableOffset, boldRightStyle);
				}
				int columnOffset;
				for (columnOffset = 0; columnOffset <= 23; columnOffset++)
				{
					if (columnOffset < 23)
					{
						tableRenderer.SetCellText(lastRowIndex, 1 + columnOffset + tslTableOffset, ReportUtils.FormatNumber(totalAreaArray[columnOffset]));
						tableRenderer.SetCellText(lastRowIndex + 1, 1 + columnOffset + tslTableOffset, ReportUtils.FormatInteger(totalTypeStockArray[columnOffset]));
						tableRenderer.SetCellStyle(lastRowIndex, 1 + columnOffset + tslTableOffset, boldRightStyle);
						tableRenderer.SetCellStyle(lastRowIndex + 1, 1 + columnOffset + tslTableOffset, boldRightStyle);
					}
					else
					{
						tableRenderer.SetCellText(lastRowIndex, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
						tableRenderer.SetCellText(lastRowIndex + 1, 24 + tslTableOffset, ReportUtils.FormatNumber(100));
						tableRenderer.SetCellStyle(lastRowIndex, 24 + tslTableOffset, boldRightStyle);
						tableRenderer.SetCellStyle(lastRowIndex + 1, 24 + tslTableOffset, boldRightStyle);
					}
				}
			}
		}

		/// <summary>
		/// Returns the subtitle: empty for "9999", "dla obiektu " plus the ObjectFullName of the
		/// first F_PARAMETER row for "0000", and otherwise the four codes joined by slashes
		/// followed by the community name, such as 02/03/04/0005 - Name. F_PARAMETER is queried in
		/// every case.
		/// </summary>
		private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
		{
			string parameterName = string.Empty;

			string sqlCommand = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName " +
								"FROM F_PARAMETER";
			System.Data.DataTable dataTable = new System.Data.DataTable();
			m_baseManager.Connection.Fill(sqlCommand, dataTable);
			using (System.Data.IDataReader reader = new System.Data.DataTableReader(dataTable))
			{
				// Only the first row is read; an empty table or a null name leaves the name empty.
				if (reader.Read())
				{
					parameterName = (reader.IsDBNull(2) ? string.Empty : reader.GetString(2));
				}
			}

			string retStr = string.Empty;
			switch (communityCd)
			{
				case "9999":
					break;
				case "0000":
					{
						retStr = string.Format("dla obiektu {0}.", parameterName);
					}
					break;
				default:
					{
						retStr = string.Format("{0}/{1}/{2}/{3} - {4}", countyCd, districtCd, municipalityCd, communityCd, communityName);
					}
					break;
			}
			return retStr;
		}

		/// <summary>
		/// Writes the same report into xlSheet: titles, the header from GenerateExcelTableHeader
		/// and the body, with cell values as numbers and zero sums left blank, plus its own page
		/// breaks. It reads the data set and codes from its arguments, not from the fields. Returns
		/// an empty string on success, or a Polish error message after logging any exception other
		/// than ThreadAbortException, which is rethrown.
		/// </summary>
		public string GenerateExcel(XLSheet xlSheet, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forAfforestation, bool isGroupForestFuncSelected)
		{
			// Every style below comes from this engine or is cloned from one of its styles.
			StyleEngine styleEngine = new StyleEngine(xlSheet.Book);
			string reportName;

			// The sheet name tells the two layouts apart: TPM_FL with grouping, TPM_GP without.
			if(isGroupForestFuncSelected)
			{
				xlSheet.Name = "TPM_FL";
				reportName = FL_REPORT_NAME;
			}
			else
			{
				xlSheet.Name = "TPM_GP";
				reportName = GAT_REPORT_NAME;
			}

			xlSheet.PrintSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
			xlSheet.PrintSettings.Landscape = true;
			// Printing fits all columns onto one page width; page height is handled by the manual
			// breaks below.
			xlSheet.PrintSettings.FitPagesAcross = 1;
			xlSheet.DefaultRowHeight = c_excelRowHeight;

			string sqlCommand;
			int columnNumber;
			// allColumnCount is the index of the last column, 24 or 25, so the table spans
			// allColumnCount + 1 columns.
			int tslColumnCount = 0, allColumnCount = 24;

			int rowIndex;
			string lastForestFunction = string.Empty;
			string lastSpeciesCode = string.Empty;
			double[] summaryArray;
			double[] summaryAreaArray;
			double[] summaryStockArray;
			double[] totalAreaArray;
			double[] totalStockArray;
			double[] totalTypeStockArray;
			ArrayList summaryPercentSpeciesList;
			Hashtable summaryArea;
			Hashtable summaryVolume;
			int avgPercentRowIndex;
			System.Data.DataView areaVolumeByArodIntNumView;
			int lastArodIntNum;
			int primarySilvicultureArea, primarySilvicultureVolume;
			int pageStartRowIndex, lastBreakableRowIndex;
			try
			{
				if (isGroupForestFuncSelected)
				{
					tslColumnCount = 1;
					allColumnCount = 25;
					sqlCommand = "2, 11";
				}
				else
				{
					sqlCommand = "11";
				}
				// Loop bound for styling the title rows: one past the last column index.
				int lastExcelColumnNo = allColumnCount + 1;

				// Same query as the print path, with the ORDER BY ordinals chosen above.
				sqlCommand = this.getSelectCommand(countyCd, districtCd, municipalityCd, communityCd, forAfforestation, sqlCommand);
				System.Data.DataTable dataTable = new System.Data.DataTable("AREA_VOLUME");
				m_baseManager.Connection.Fill(sqlCommand, dataTable);

				XLStyle titleStyle;
				titleStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
									16f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
									System.Drawing.Color.White, System.Drawing.Color.Black, "@", false);
				XLStyle subTitleStyle;
				subTitleStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
									12f, false, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
									System.Drawing.Color.White, System.Drawing.Color.Black, "@", false);

				// Rows 0 and 1 hold the merged title and rows 2 and 3 the subtitle, each across
				// every table column.
				int rowId = 0;
				xlSheet.Rows.Add();
				xlSheet.Rows.Add();
				xlSheet.MergedCells.Add(rowId, 0, 2, allColumnCount +1);
				xlSheet[rowId, 0].Value = reportName;
				for(int i = 0; i < lastExcelColumnNo; i++)
				{
					xlSheet[rowId, i].Style = titleStyle;
				}

				rowId += 2;
				xlSheet.Rows.Add();
				xlSheet.Rows.Add();
				xlSheet.MergedCells.Add(rowId, 0, 2, allColumnCount + 1);
				xlSheet[rowId, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
				for (int i = 0; i < lastExcelColumnNo; i++)
				{
					xlSheet[rowId, i].Style = subTitleStyle;
				}

				// Widths for columns offset to offset + 24: 1000 where i is 22 or 23, 900 where i
				// equals tslColumnCount, otherwise 800. Without grouping column 0 gets 900; with
				// grouping column 2 does, and column 0 gets 900 below.
				for (int i = 0; i <= 24; i++)
				{
					int columnWidth = 800;
					if (i == tslColumnCount)
					{
						columnWidth = 900;
					}
					else if (i == 22 || i == 23)
					{
						columnWidth = 1000;
					}
					else if (i == 24)
					{
						columnWidth = 800;
					}
					xlSheet.Columns[i + tslColumnCount].Width = columnWidth;
				}
				if(isGroupForestFuncSelected)
				{
					xlSheet.Columns[0].Width = 900;
				}

				rowId += 2;

				// The header fills rows 4 to 9.
				this.GenerateExcelTableHeader(xlSheet, styleEngine, rowId, tslColumnCount);
				rowId += 6;

				XLStyle regularStyle, boldFormat0Style, boldFormat4Style, topMediumBorderStyle, boldFormat0RotatedStyle, boldFormat4RotatedStyle, regularRotatedStyle;
				// Base style for area cells with a 0.00 format; the clones below only change
				// borders, weight or number format.
				regularStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Dotted, 
								7f, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Center, 
								System.Drawing.Color.White, System.Drawing.Color.Black, "0.00", false);
				// Volume-row style; the "#" format shows whole numbers.
				boldFormat0Style = regularStyle.Clone() as XLStyle;
				boldFormat0Style.BorderBottom = XLLineStyleEnum.Thin;
				boldFormat0Style.BorderTop = XLLineStyleEnum.Dotted;
				boldFormat0Style.Format = "#";
				boldFormat4Style = regularStyle.Clone() as XLStyle;
				boldFormat4Style.BorderBottom = XLLineStyleEnum.Thin;
				boldFormat4Style.BorderTop = XLLineStyleEnum.Dotted;
				boldFormat4Style.Format = "0.00";
				// Area-row style for the first pair of a new category; its medium top border
				// separates categories.
				topMediumBorderStyle = regularStyle.Clone() as XLStyle;
				topMediumBorderStyle.BorderTop = XLLineStyleEnum.Medium;
				// Despite the name, these only switch to bold; they style the RAZEM rows.
				regularRotatedStyle = regularStyle.Clone() as XLStyle;
				regularRotatedStyle.Font = new Font(regularRotatedStyle.Font, FontStyle.Bold);
				boldFormat0RotatedStyle = boldFormat0Style.Clone() as XLStyle;
				boldFormat0RotatedStyle.Font = new Font(boldFormat0Style.Font, FontStyle.Bold);
				boldFormat0RotatedStyle.Format = "#";
				boldFormat4RotatedStyle = boldFormat4Style.Clone() as XLStyle;
				boldFormat4RotatedStyle.Font = new Font(boldFormat4RotatedStyle.Font, FontStyle.Bold);
				XLStyle boldLeftBorderedStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 
								8f, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Top, 
								System.Drawing.Color.White, System.Drawing.Color.Black, "@", false);
				XLStyle centerBorderedStyle = boldLeftBorderedStyle.Clone() as XLStyle;
				centerBorderedStyle.BorderBottom = XLLineStyleEnum.Thin;
				XLStyle leftBorderedStyle = centerBorderedStyle.Clone() as XLStyle;
				leftBorderedStyle.AlignHorz = XLAlignHorzEnum.Left;
				leftBorderedStyle.AlignVert = XLAlignVertEnum.Center;
				XLStyle boldRotatedStyle = boldLeftBorderedStyle.Clone() as XLStyle;
				boldRotatedStyle.BorderTop = XLLineStyleEnum.Medium;

				lastForestFunction = string.Empty;
				lastSpeciesCode = string.Empty;
				// rowId reached 10 after the header and is pulled back to 8, so the first species
				// pair lands on rows 10 and 11 after its += 2.
				rowId -= 2;

				// Same 23-slot indexing and reset rules as in tableReport_TableBody;
				// totalStockArray again resets per category.
				summaryArray = new double[23];
				summaryAreaArray = new double[23];
				summaryStockArray = new double[23];
				totalAreaArray = new double[23];
				totalStockArray = new double[23];
				totalTypeStockArray = new double[23];
				for (rowIndex = 0; rowIndex < totalAreaArray.Length; rowIndex++)
				{
					totalAreaArray[rowIndex] = 0;
					totalTypeStockArray[rowIndex] = 0;
				}

				summaryPercentSpeciesList = new ArrayList();
				summaryArea = new Hashtable();
				summaryVolume = new Hashtable();

				// First sheet row of the current category; percent cells and the forest-function
				// merge are placed relative to it.
				avgPercentRowIndex = rowId + 2;
				areaVolumeByArodIntNumView = new System.Data.DataView(communityReportDataSet.TaxDescArodStoreySpeciesTable);
				lastArodIntNum = -1;
				primarySilvicultureArea = 0;
				primarySilvicultureVolume = 0;
				// pageStartRowIndex is the first row of the current Excel page, and
				// lastBreakableRowIndex the latest row after which a break may be inserted.
				pageStartRowIndex = 0;
				lastBreakableRowIndex = 0;

				// Same row walk as the print body, but writing numeric values instead of formatted
				// text.
				for (rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++)
				{
					System.Data.DataRow dataRow = dataTable.Rows[rowIndex];
					string forestFunction, speciesCode;
					int arodesIntNum;

					forestFunction = DBMFunctions.GetStringValue(dataRow["forest_func_cd"], string.Empty).Trim();
					if (isGroupForestFuncSelected && forestFunction.Length == 0)
					{
						continue;
					}

					speciesCode = DBMFunctions.GetStringValue(dataRow["species_cd"], string.Empty).Trim();
					if (speciesCode.Length == 0)
					{
						continue;
					}

					arodesIntNum = System.Convert.ToInt32(dataRow["arodes_int_num"]);

					// As in the print path, only possible when grouping, and true for the first
					// kept row.
					bool isNewCategory = (isGroupForestFuncSelected && lastForestFunction != forestFunction);
					if((lastSpeciesCode != speciesCode) || isNewCategory)
					{
						lastSpeciesCode = speciesCode;
						rowId += 2;
						if (isNewCategory)
						{
							// Closes the previous category: percent shares, the forest-function
							// merge and the RAZEM pair on the rows just reserved.
							if (summaryPercentSpeciesList.Count > 0)
							{
								if (summaryPercentSpeciesList.Count == 1)
								{
									// Percentages are written as raw numbers; the percent cells'
									// 0.00 format controls the display.
									xlSheet[avgPercentRowIndex, 24 + tslColumnCount].Value = 100;
									xlSheet[avgPercentRowIndex + 1, 24 + tslColumnCount].Value = 100;
								}
								else
								{
									double totalSpeciesArea = CalculateValueSummary(summaryArea, 4);
									double totalSpeciesStock = CalculateValueSummary(summaryVolume, 0);
									double maxSpeciesAreaPercent = -1, maxSpeciesStockPercent = -1;
									int maxAreaIndex = -1, maxStockIndex = -1;
									double maxSpeciesAreaSum = 0, maxSpeciesStockSum = 0;

									for (int summaryPercentSpeciesIndex = 0; summaryPercentSpeciesIndex < summaryPercentSpeciesList.Count; summaryPercentSpeciesIndex++)
									{
										string speciesStr = summaryPercentSpeciesList[summaryPercentSpeciesIndex] as string;

										if (totalSpeciesArea > 0 && summaryArea.Contains(speciesStr))
										{
											double percentArea = PolishNumericFunctions.Round(100 * (double)summaryArea[speciesStr] / totalSpeciesArea, 2);
											maxSpeciesAreaSum += percentArea;
											if (percentArea > maxSpeciesAreaPercent)
											{
												maxAreaIndex = summaryPercentSpeciesIndex;
												maxSpeciesAreaPercent = percentArea;
											}
											xlSheet[avgPercentRowIndex + (2 * summaryPercentSpeciesIndex), 24 + tslColumnCount].Value = percentArea;
										}

										if (totalSpeciesStock > 0 && summaryVolume.Contains(speciesStr))
										{
											double percentSpeciesStock = PolishNumericFunctions.Round(100 * (double)summaryVolume[speciesStr] / totalSpeciesStock, 2);
											maxSpeciesStockSum += percentSpeciesStock;
											if (percentSpeciesStock > maxSpeciesStockPercent)
											{
												maxStockIndex = summaryPercentSpeciesIndex;
												maxSpeciesStockPercent = percentSpeciesStock;
											}
											xlSheet[avgPercentRowIndex + 1 + (2 * summaryPercentSpeciesIndex), 24 + tslColumnCount].Value = percentSpeciesStock;
										}
									}

									// Same drift correction as the print path: the largest share
									// absorbs 100 minus the sum of the written shares.
									if (maxSpeciesAreaSum != 100)
									{
										xlSheet[avgPercentRowIndex + 2 * maxAreaIndex, 24 + tslColumnCount].Value = (maxSpeciesAreaPercent + 100) - maxSpeciesAreaSum;
									}
									if (maxSpeciesStockSum != 100)
									{
										xlSheet[avgPercentRowIndex + 1 + 2 * maxStockIndex, 24 + tslColumnCount].Value = (maxSpeciesStockPercent + 100) - maxSpeciesStockSum;
									}
								}
								// Merges the forest-function cell over the whole category, RAZEM
								// pair included.
								xlSheet.MergedCells.Add(avgPercentRowIndex, 0, 2 + (rowId - avgPercentRowIndex), 1);
								xlSheet[rowId, 0].Style = boldLeftBorderedStyle;
								xlSheet[rowId + 1, 0].Style = boldLeftBorderedStyle;
								xlSheet.MergedCells.Add(rowId, 0 + tslColumnCount, 2, 1);
								xlSheet[rowId, 0 + tslColumnCount].Value = "RAZEM:";
								xlSheet[rowId, 0].Style = boldLeftBorderedStyle;
								xlSheet[rowId + 1, 0].Style = boldLeftBorderedStyle;
								xlSheet[rowId, 1].Style = leftBorderedStyle;
								xlSheet[rowId + 1, 1].Style = leftBorderedStyle;
								for (columnNumber = 0; columnNumber <= 23; columnNumber++)
								{
									if (columnNumber < 23)
									{
										// A zero sum leaves its cell blank instead of showing 0.
										if (summaryAreaArray[columnNumber] > 0)
										{
											xlSheet[rowId, 1 + columnNumber + tslColumnCount].Value = summaryAreaArray[columnNumber];
										}
										if (totalStockArray[columnNumber] > 0)
										{
											xlSheet[rowId + 1, 1 + columnNumber + tslColumnCount].Value = totalStockArray[columnNumber];
										}
										xlSheet[rowId, 1 + columnNumber + tslColumnCount].Style = regularRotatedStyle;
										xlSheet[rowId + 1, 1 + columnNumber + tslColumnCount].Style = boldFormat0RotatedStyle;
									}
									else
									{
										xlSheet[rowId, 24 + tslColumnCount].Value = 100;
										xlSheet[rowId + 1, 24 + tslColumnCount].Value = 100;
										xlSheet[rowId, 24 + tslColumnCount].Style = regularRotatedStyle;
										xlSheet[rowId + 1, 24 + tslColumnCount].Style = boldFormat4RotatedStyle;
									}
								}
								rowId += 2;

								summaryArea.Clear();
								summaryVolume.Clear();
								summaryPercentSpeciesList.Clear();
							}
							// The new category starts on the pair reserved for it.
							avgPercentRowIndex = rowId;

							lastForestFunction = forestFunction;
							xlSheet[rowId, 0].Value = forestFunction;
							for (columnNumber = 0; columnNumber < summaryAreaArray.Length; columnNumber++)
							{
								summaryAreaArray[columnNumber] = 0;
								totalStockArray[columnNumber] = 0;
							}
						}

						// Without grouping this check runs on every new pair; with grouping only
						// on the first pair of a new category, so breaks inserted here fall only
						// between categories. The first data row is skipped.
						if (isGroupForestFuncSelected == isNewCategory && rowIndex > 0)
						{
							// Sums row heights from the row before the new pair back to the page
							// start, taking c_excelRowHeight for rows that report zero or less; on
							// every page after the first a fixed 1500 is added. Forty default rows
							// give 12000, under the 13000 budget on the first page, but 13500 on
							// later pages.
							int charCount = 0;
							if (pageStartRowIndex > 0)
							{
								charCount += 1500;
							}
							for (int rowNumber = rowId - 1; rowNumber >= pageStartRowIndex; rowNumber--)
							{
								int charNo = xlSheet.Rows[rowNumber].Height;
								if(charNo <= 0)
								{
									charNo = c_excelRowHeight;
								}
								charCount += charNo;
							}
							// When the budget is reached, the break goes after the last recorded
							// boundary and the next page starts just after it; while no boundary
							// is recorded nothing is inserted.
							if (charCount >= c_excelPageHeight && lastBreakableRowIndex > 0)
							{
								xlSheet.Rows[lastBreakableRowIndex].PageBreak = true;
								pageStartRowIndex = lastBreakableRowIndex + 1;
							}
							// The row just before the new pair becomes the latest place a break
							// may go.
							lastBreakableRowIndex = rowId - 1;
						}
						summaryPercentSpeciesList.Add(speciesCode);

						xlSheet.MergedCells.Add(rowId, 0 + tslColumnCount, 2, 1);
						xlSheet[rowId, 0 + tslColumnCount].Value = speciesCode;
						if (isGroupForestFuncSelected)
						{
							if (isNewCategory)
							{
								xlSheet[rowId, 0].Style = boldRotatedStyle;
								xlSheet[rowId, 0 + tslColumnCount].Style = boldRotatedStyle;
							}
							else
							{
								xlSheet[rowId, 0].Style = boldLeftBorderedStyle;
								xlSheet[rowId, 0 + tslColumnCount].Style = centerBorderedStyle;
							}
							xlSheet[rowId + 1, 0].Style = boldLeftBorderedStyle;
							xlSheet[rowId + 1, 0 + tslColumnCount].Style = centerBorderedStyle;
						}
						else
						{
							xlSheet[rowId, 0 + tslColumnCount].Style = centerBorderedStyle;
							xlSheet[rowId + 1, 0 + tslColumnCount].Style = centerBorderedStyle;
						}
						// Pair sums restart; the top row of a category's first pair gets the
						// medium top border.
						for (columnNumber = 0; columnNumber < summaryArray.Length; columnNumber++)
						{
							summaryArray[columnNumber] = 0;
							summaryStockArray[columnNumber] = 0;
							if (isNewCategory)
							{
								xlSheet[rowId, columnNumber + 1 + tslColumnCount].Style = topMediumBorderStyle;
							}
							else
							{
								xlSheet[rowId, columnNumber + 1 + tslColumnCount].Style = regularStyle;
							}
							xlSheet[rowId + 1, columnNumber + 1 + tslColumnCount].Style = boldFormat0Style;
						}
						if (isNewCategory)
						{
							xlSheet[rowId, 24 + tslColumnCount].Style = topMediumBorderStyle;
						}
						else
						{
							xlSheet[rowId, 24 + tslColumnCount].Style = regularStyle;
						}
						xlSheet[rowId + 1, 24 + tslColumnCount].Style = boldFormat4Style;
					}

					string supergrCatName = DBMFunctions.GetStringValue(dataRow["supergr_cat_name"], string.Empty).Trim();
					string areaTypeCd = DBMFunctions.GetStringValue(dataRow["area_type_cd"], string.Empty).Trim();
					// A null sub_area is read as 0.
					double subarea = DBMFunctions.GetDoubleValue(dataRow["sub_area"], 0);

					// Same per-arodes reuse as the print path.
					if (lastArodIntNum != arodesIntNum)
					{
						areaVolumeByArodIntNumView.RowFilter = "arodes_int_num=" + arodesIntNum;
						sqlCommand = string.Format(AreaVolumeReport.c_selectArodSubareaAreaSqlTemplate, arodesIntNum);
						ReportUtils.CalculateSummaryOfMultiplication(areaVolumeByArodIntNumView, subarea, out primarySilvicultureArea, out primarySilvicultureVolume);
						lastArodIntNum = arodesIntNum;
					}
					string storeyCd = DBMFunctions.GetStringValue(dataRow["storey_cd"], "").Trim();
					double primarySilviculture = primarySilvicultureArea;
					double primarySilvicultureVol = primarySilvicultureVolume; 

					// Column choice and accumulation match tableReport_TableBody; only the output
					// differs, with values written only when positive.
					int columnIndex = -1;
					if (supergrCatName == "grunty leśne zalesione" ||
						supergrCatName == "grunty leśne niezalesione")
					{
						if (supergrCatName == "grunty leśne zalesione")
						{
							string standStructCd = DBMFunctions.GetStringValue(dataRow["stand_struct_cd"], string.Empty).Trim();
							if (standStructCd == "KO")
							{
								columnIndex = 18;
							}
							else if (standStructCd == "KDO")
							{
								columnIndex = 19;
							}
							else if (standStructCd == "SP")
							{
								columnIndex = 20;
							}
							else
							{
								int speciesAge = DBMFunctions.GetInt32Value(dataRow["species_age"], -1);
								if (speciesAge <= 0)
								{
									Logger.Debug("arodesIntNum={0}, standStructCd='{1}', speciesAge={2}",
										dataRow["arodes_int_num"], standStructCd, speciesAge);
									continue;
								}
								else if (speciesAge <= 100)
								{
									// Same binning as the print body: age 21 gives index 7,
									// written in column 8 plus offset under "21 - 30".
									columnIndex = 5 + (speciesAge - 1) / 10;
								}
								else if (speciesAge <= 120)
								{
									columnIndex = 15;
								}
								else if (speciesAge <= 140)
								{
									columnIndex = 16;
								}
								else
								{
									columnIndex = 17;
								}
							}
							summaryArray[21] += subarea;
							summaryAreaArray[21] += subarea;
							totalAreaArray[21] += subarea;
							summaryStockArray[21] += primarySilviculture;
							totalStockArray[21] += primarySilviculture;
							totalTypeStockArray[21] += primarySilviculture;
							summaryStockArray[21] += primarySilvicultureVol;
							totalStockArray[21] += primarySilvicultureVol;
							totalTypeStockArray[21] += primarySilvicultureVol;
							summaryStockArray[4] += primarySilvicultureVol;
							totalStockArray[4] += primarySilvicultureVol;
							totalTypeStockArray[4] += primarySilvicultureVol;
							// Positive-only writes keep empty totals blank.
							if (summaryArray[21] > 0)
							{
								xlSheet[rowId, 22 + tslColumnCount].Value = summaryArray[21];
							}
							if (summaryStockArray[21] > 0)
							{
								xlSheet[rowId + 1, 22 + tslColumnCount].Value = summaryStockArray[21];
							}
						}
						else if (supergrCatName == "grunty leśne niezalesione")
						{
							string grpCategoryName = DBMFunctions.GetStringValue(dataRow["grp_category_name"], string.Empty).Trim();
							if (areaTypeCd == "PŁAZ")
							{
								columnIndex = 0;
							}
							else if (areaTypeCd == "HAL" || areaTypeCd == "ZRĄB")
							{
								columnIndex = 1;
							}
							else if (grpCategoryName == "w prod.ubocznej")
							{
								columnIndex = 2;
							}
							else
							{
								columnIndex = 3;
							}
							summaryStockArray[columnIndex] += primarySilvicultureVol;
							totalStockArray[columnIndex] += primarySilvicultureVol;
							totalTypeStockArray[columnIndex] += primarySilvicultureVol;
						}
						summaryArray[columnIndex] += subarea;
						summaryAreaArray[columnIndex] += subarea;
						totalAreaArray[columnIndex] += subarea;
						summaryStockArray[columnIndex] += primarySilviculture;
						totalStockArray[columnIndex] += primarySilviculture;
						totalTypeStockArray[columnIndex] += primarySilviculture;
						if (summaryArray[columnIndex] > 0)
						{
							xlSheet[rowId, 1 + columnIndex + tslColumnCount].Value = summaryArray[columnIndex];
						}
						if (summaryStockArray[columnIndex] > 0)
						{
							xlSheet[rowId + 1, 1 + columnIndex + tslColumnCount].Value = summaryStockArray[columnIndex];
						}
						// Index 4 is rewritten on every row, as in the print body.
						if (summaryArray[4] > 0)
						{
							xlSheet[rowId, 5 + tslColumnCount].Value = summaryArray[4];
						}
						if (summaryStockArray[4] > 0)
						{
							xlSheet[rowId + 1, 5 + tslColumnCount].Value = summaryStockArray[4];
						}
						summaryArray[22] += subarea;
						summaryAreaArray[22] += subarea;
						totalAreaArray[22] += subarea;
						summaryStockArray[22] += primarySilviculture;
						totalStockArray[22] += primarySilviculture;
						totalTypeStockArray[22] += primarySilviculture;
						summaryStockArray[22] += primarySilvicultureVol;
						totalStockArray[22] += primarySilvicultureVol;
						totalTypeStockArray[22] += primarySilvicultureVol;
						if (summaryArray[22] > 0)
						{
							xlSheet[rowId, 23 + tslColumnCount].Value = summaryArray[22];
						}
						if (summaryStockArray[22] > 0)
						{
							xlSheet[rowId + 1, 23 + tslColumnCount].Value = summaryStockArray[22];
						}

						// Same per-species rounding as the print body, feeding the percent step.
						summaryArea[speciesCode] = PolishNumericFunctions.Round(summaryArray[22], 4);
						summaryVolume[speciesCode] = PolishNumericFunctions.Round(summaryStockArray[22], 0);
					}
					else
					{
						Logger.Debug("arodesIntNum={0}, areaTypeCd='{1}', supergrCatName='{2}'",
									arodesIntNum, areaTypeCd, supergrCatName);
					}
				}

				// Last grouping averaging;
				if (rowIndex > 0 && summaryPercentSpeciesList.Count > 0)
				{
					// Closes the last category the same way as inside the loop.
					if (summaryPercentSpeciesList.Count == 1)
					{
						xlSheet[avgPercentRowIndex, 24 + tslColumnCount].Value = 100;
						xlSheet[avgPercentRowIndex + 1, 24 + tslColumnCount].Value = 100;
					}
					else
					{
						double totalSpeciesArea = CalculateValueSummary(summaryArea, 4);
						double totalSpeciesStock = CalculateValueSummary(summaryVolume, 0);
						double maxSpeciesAreaPercent = -1, maxSpeciesStockPercent = -1;

						int maxAreaIndex = -1, maxStockIndex = -1;
						double maxSpeciesAreaSum = 0, maxSpeciesStockSum = 0;
						for (int summaryPercentSpeciesIndex = 0; summaryPercentSpeciesIndex < summaryPercentSpeciesList.Count; summaryPercentSpeciesIndex++)
						{
							string speciesStr = summaryPercentSpeciesList[summaryPercentSpeciesIndex] as string;

							if (totalSpeciesArea > 0 && summaryArea.Contains(speciesStr))
							{
								double percentArea = PolishNumericFunctions.Round(100 * (double)summaryArea[speciesStr] / totalSpeciesArea, 2);
								maxSpeciesAreaSum += percentArea;
								if (percentArea > maxSpeciesAreaPercent)
								{
									maxAreaIndex = summaryPercentSpeciesIndex;
									maxSpeciesAreaPercent = percentArea;
								}
								xlSheet[avgPercentRowIndex + (2 * summaryPercentSpeciesIndex), 24 + tslColumnCount].Value = percentArea;
							}

							if (totalSpeciesStock > 0 && summaryVolume.Contains(speciesStr))
							{
								double percentSpeciesStock = PolishNumericFunctions.Round(100 * (double)summaryVolume[speciesStr] / totalSpeciesStock, 2);
								maxSpeciesStockSum += percentSpeciesStock;
								if (percentSpeciesStock > maxSpeciesStockPercent)
								{
									maxStockIndex = summaryPercentSpeciesIndex;
									maxSpeciesStockPercent = percentSpeciesStock;
								}
								xlSheet[avgPercentRowIndex + 1 + (2 * summaryPercentSpeciesIndex), 24 + tslColumnCount].Value = percentSpeciesStock;
							}
						}

						if (maxSpeciesAreaSum != 100)
						{
							xlSheet[avgPercentRowIndex + 2 * maxAreaIndex, 24 + tslColumnCount].Value = (maxSpeciesAreaPercent + 100) - maxSpeciesAreaSum;
						}
						if (maxSpeciesStockSum != 100)
						{
							xlSheet[avgPercentRowIndex + 1 + 2 * maxStockIndex, 24 + tslColumnCount].Value = (maxSpeciesStockPercent + 100) - maxSpeciesStockSum;
						}
					}

					// Moves past the last species pair to the RAZEM or OGÓŁEM pair.
					rowId += 2;
					if (isGroupForestFuncSelected)
					{
						// Forest-function cell merged from the category's first row through the
						// RAZEM pair.
						xlSheet.MergedCells.Add(avgPercentRowIndex, 0, 2 + rowId - avgPercentRowIndex, 1);
						xlSheet[rowId, 0].Style = boldLeftBorderedStyle;
						xlSheet[rowId + 1, 0].Style = boldLeftBorderedStyle;
						xlSheet.MergedCells.Add(rowId, 0 + tslColumnCount, 2, 1);
						xlSheet[rowId, 0 + tslColumnCount].Value = "RAZEM:";
						xlSheet[rowId, 0 + tslColumnCount].Style = leftBorderedStyle;
						xlSheet[rowId + 1, 0 + tslColumnCount].Style = leftBorderedStyle;
						for (columnNumber = 0; columnNumber <= 23; columnNumber++)
						{
							if (columnNumber < 23)
							{
								if (summaryAreaArray[columnNumber] > 0)
								{
									xlSheet[rowId, 1 + columnNumber + tslColumnCount].Value = summaryAreaArray[columnNumber];
								}
								if (totalStockArray[columnNumber] > 0)
								{
									xlSheet[rowId + 1, 1 + columnNumber + tslColumnCount].Value = totalStockArray[columnNumber];
								}
								xlSheet[rowId, 1 + columnNumber + tslColumnCount].Style = regularRotatedStyle;
								xlSheet[rowId + 1, 1 + columnNumber + tslColumnCount].Style = boldFormat0RotatedStyle;
							}
							else
							{
								xlSheet[rowId, 24 + tslColumnCount].Value = 100;
								xlSheet[rowId + 1, 24 + tslColumnCount].Value = 100;
								xlSheet[rowId, 24 + tslColumnCount].Style = regularRotatedStyle;
								xlSheet[rowId + 1, 24 + tslColumnCount].Style = boldFormat4RotatedStyle;
							}
						}
						rowId += 2;
						// Final page check with the same height sum. If the page is already full,
						// the break goes at the last category boundary; if not, a further 600 is
						// added and, if that reaches the budget, a break follows the RAZEM pair so
						// OGÓŁEM starts a new page.
						int charCount = 0;
						if (pageStartRowIndex > 0)
						{
							charCount += 1500;
						}
						for (int rowNumber = rowId - 1; rowNumber >= pageStartRowIndex; rowNumber--)
						{
							int charNo = xlSheet.Rows[rowNumber].Height;
							if (charNo <= 0)
							{
								charNo = c_excelRowHeight;
							}
							charCount += charNo;
						}
						if (charCount >= c_excelPageHeight)
						{
							xlSheet.Rows[lastBreakableRowIndex].PageBreak = true;
						}
						else
						{
							charCount += 600;
							if (charCount >= c_excelPageHeight)
							{
								xlSheet.Rows[rowId - 1].PageBreak = true;
							}
						}
					}

					// OGÓŁEM label style: a double top border and a medium bottom border frame the
					// grand-total pair.
					XLStyle totalFormat4Style = leftBorderedStyle.Clone() as XLStyle;
					totalFormat4Style.BorderTop = XLLineStyleEnum.Double;
					totalFormat4Style.BorderBottom = XLLineStyleEnum.Medium;
					// Merged over two rows and one or two columns, like the print version.
					xlSheet.MergedCells.Add(rowId, 0, 2, 1 + tslColumnCount);
					xlSheet[rowId, 0].Value = "OGÓŁEM:";
					xlSheet[rowId, 0].Style = totalFormat4Style;
					xlSheet[rowId + 1, 0].Style = totalFormat4Style;
					if (isGroupForestFuncSelected)
					{
						xlSheet[rowId, 0 + tslColumnCount].Style = totalFormat4Style;
						xlSheet[rowId + 1, 0 + tslColumnCount].Style = totalFormat4Style;
					}

					XLStyle totalFormat0Style = regularRotatedStyle.Clone() as XLStyle;
					totalFormat0Style.BorderTop = XLLineStyleEnum.Double;
					XLStyle totalFormat0BottomStyle = boldFormat0RotatedStyle.Clone() as XLStyle;
					totalFormat0BottomStyle.BorderBottom = XLLineStyleEnum.Medium;
					XLStyle totalFormat4BottomStyle = boldFormat4RotatedStyle.Clone() as XLStyle;
					totalFormat4BottomStyle.BorderBottom = XLLineStyleEnum.Medium;
					// Report-wide sums from totalAreaArray and totalTypeStockArray, blank where
					// zero; the percent column gets 100.
					for (columnNumber = 0; columnNumber <= 23; columnNumber++)
					{
						if (columnNumber < 23)
						{
							if (totalAreaArray[columnNumber] > 0)
							{
								xlSheet[rowId, 1 + columnNumber + tslColumnCount].Value = totalAreaArray[columnNumber];
							}
							if (totalTypeStockArray[columnNumber] > 0)
							{
								xlSheet[rowId + 1, 1 + columnNumber + tslColumnCount].Value = totalTypeStockArray[columnNumber];
							}
							xlSheet[rowId, 1 + columnNumber + tslColumnCount].Style = totalFormat0Style;
							xlSheet[rowId + 1, 1 + columnNumber + tslColumnCount].Style = totalFormat0BottomStyle;
						}
						else
						{
							xlSheet[rowId, 24 + tslColumnCount].Value = 100;
							xlSheet[rowId + 1, 24 + tslColumnCount].Value = 100;
							xlSheet[rowId, 24 + tslColumnCount].Style = totalFormat0Style;
							xlSheet[rowId + 1, 24 + tslColumnCount].Style = totalFormat4BottomStyle;
						}
					}
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				// Rethrown unchanged, so a thread abort is not turned into an error message.
				throw;
			}
			catch (System.Exception ex)
			{
				// Any other failure is logged with its type and reported through the return value;
				// the sheet may already be partly written.
				TalvaVo.Logging.Logger.Error("GenerateExcel(): " + ex.GetType(), ex);
				return string.Format("Błąd przy generowaniu raportu 'Powierzchniowa i miąższościowa tabela'!");
			}
			// Empty string signals success to the caller.
			return string.Empty;
		}

		/// <summary>
		/// Rounds each hashtable value to decimalPlaces, adds them, and rounds the sum again, so a
		/// total matches the rounded values the report uses. Each value must be a boxed double for
		/// the foreach cast to succeed; an empty table gives 0.
		/// </summary>
		private static double CalculateValueSummary(Hashtable valueHTab, int decimalPlaces)
		{
			double retVal = 0;
			System.Collections.ICollection values = valueHTab.Values;
			foreach (double curArea in values)
			{
				retVal = retVal + PolishNumericFunctions.Round(curArea, decimalPlaces);
			}
			return PolishNumericFunctions.Round(retVal, decimalPlaces);
		}

		/// <summary>
		/// Rewrites FOREST_FUNC_CD for F_SUBAREA in a fixed order: clear all, set 'REZ' for arodes
		/// tied to a 'REZ PRZYR' land-protection record, set 'OCHR' for arodes with an
		/// F_AROD_CATEGORY row that still have a subarea without a code, then 'GOSP' for every
		/// subarea still NULL. Because the later steps are driven by NULL values, the order of the
		/// steps decides which code a subarea ends with.
		/// </summary>
		private void Prepare()
		{
			System.Data.IDataReader reader = null;

			string sqlCommand = string.Empty;
			int arodIntNum = 0;
			string adressForest = string.Empty;
			string arodesTypCd = string.Empty;
			string adressForestAdapted = string.Empty;

			// Clears every code first, so nothing from an earlier run remains.
			sqlCommand = "UPDATE F_SUBAREA SET FOREST_FUNC_CD=NULL";
			m_baseManager.Connection.ExecuteNonQuery(sqlCommand);

			// Arodes linked through F_SET to land protection of type 'REZ PRZYR'.
			sqlCommand = "SELECT F_ARODES.ARODES_INT_NUM, ADRESS_FOREST, ARODES_TYP_CD " +
						"FROM F_ARODES, F_SET, F_LAND_PROTECT " +
						"WHERE F_ARODES.ARODES_INT_NUM = F_SET.ARODES_INT_NUM " +
						"AND F_SET.MY_INT_NUM = F_LAND_PROTECT.INT_NUM " +
						"AND F_LAND_PROTECT.PROTEC_AREA_CD = 'REZ PRZYR'";
			reader = m_baseManager.Connection.ExecuteReader(sqlCommand);
			try
			{
				while (reader.Read())
				{
					arodIntNum = reader.GetInt32(0);
					adressForest = reader.GetString(1);
					arodesTypCd = reader.GetString(2);
					// For type 'WYDZIEL' only that arodes' subareas are marked; otherwise every
					// subarea whose arodes' ADRESS_FOREST matches a LIKE pattern built from this
					// address.
					if (arodesTypCd == "WYDZIEL")
					{
						sqlCommand = "UPDATE F_SUBAREA " +
									"SET FOREST_FUNC_CD='REZ' WHERE ARODES_INT_NUM=" + arodIntNum;

						m_baseManager.Connection.ExecuteNonQuery(sqlCommand);
					}
					else
					{
						// Spaces become the % wildcard, so any run of characters may stand where
						// the address had a space; "1 a" becomes "1%a", which matches "1 a" and
						// also "1-2 a". Quotes are then doubled by EscapeSqlLiteral.
						adressForestAdapted = adressForest.Replace(' ', '%');
						sqlCommand = "UPDATE F_SUBAREA, F_ARODES " +
									"SET FOREST_FUNC_CD='REZ' " +
									"WHERE F_SUBAREA.ARODES_INT_NUM=F_ARODES.ARODES_INT_NUM " +
									"AND ADRESS_FOREST LIKE " + "'" + EscapeSqlLiteral(adressForestAdapted) + "'";
						m_baseManager.Connection.ExecuteNonQuery(sqlCommand);
					}
				}
			}
			catch
			{
			}
			finally
			{
				// The empty catch ends the loop without reporting; the reader is closed in every
				// case and the next step still runs.
				reader.Close();
			}

			// Arodes with an F_AROD_CATEGORY row and at least one subarea still without a code;
			// grouped so each arodes appears once.
			sqlCommand = "SELECT F_SUBAREA.ARODES_INT_NUM " +
						"FROM F_SUBAREA, F_AROD_CATEGORY " +
						"WHERE F_SUBAREA.ARODES_INT_NUM=F_AROD_CATEGORY.ARODES_INT_NUM " +
						"AND F_SUBAREA.FOREST_FUNC_CD IS NULL " +
						"GROUP BY F_SUBAREA.ARODES_INT_NUM";
			reader = m_baseManager.Connection.ExecuteReader(sqlCommand);
			try
			{
				while (reader.Read())
				{
					arodIntNum = reader.GetInt32(0);
					// Marks all subareas of that arodes as 'OCHR'.
					sqlCommand = "UPDATE F_SUBAREA " +
								"SET FOREST_FUNC_CD='OCHR' WHERE ARODES_INT_NUM=" + arodIntNum;
					m_baseManager.Connection.ExecuteNonQuery(sqlCommand);
				}
			}
			catch
			{
			}
			finally
			{
				reader.Close();
			}
			// Every subarea still NULL becomes 'GOSP'.
			sqlCommand = "UPDATE F_SUBAREA " +
						"SET FOREST_FUNC_CD='GOSP' WHERE FOREST_FUNC_CD IS NULL";
			m_baseManager.Connection.ExecuteNonQuery(sqlCommand);
		}
	}
}
