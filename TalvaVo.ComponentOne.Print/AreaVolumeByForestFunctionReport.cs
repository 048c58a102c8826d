/*
 * Builds a landscape table of forest area and volume per dominant species, split into non-forested
 * categories, age classes and stand structures and grouped by forest function, either as a C1
 * print preview or as a C1Excel sheet. The preview path stores the selection in fields, builds a
 * C1PrintDocument and draws the four-row column header through a rendering callback. The Excel
 * path runs the query from getSelectCommand and walks the sorted rows, keeping three levels of
 * totals: per species, per forest function and for the whole report. It writes those totals into a
 * DataMatrix and maps matrix columns onto the 19 sheet columns at the end. getSubTitleText
 * supplies the subtitle for both paths, and two static queries add land totals that sit outside
 * the forest rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using C1.C1Excel;
using C1.C1Preview;

using TalvaVo.Logging;
using TalvaVo.DBManager;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.MathematicUtils;
using TalvaVo.Configuration;
using TalvaVo.Windows.Components;


namespace TalvaVo.ComponentOne.Print
{
	/// <summary>
	/// Raport Zestawienie powierzchni i miąższości gatunków panujących w klasach i podklasach wieku 
	/// wg głównych funkcji lasu 
	/// </summary>
	internal class AreaVolumeByForestFunctionReport
	{
		/// <summary>
		/// Used as the title text in both the preview and the Excel sheet.
		/// </summary>
		public const string REPORT_NAME = "Zestawienie powierzchni i miąższości gatunków panujących w klasach i podklasach wieku według głównych funkcji lasu";

		/// <summary>
		/// Pattern of file name which will be generated for exporting execl files.
		/// </summary>
		public const string FILENAMEPATTERN = "TabelaWgFunk";

		private const string DOCUMENT_FONT_NAME = "Arial Narrow";
		/// <summary>
		/// Holds one width per table column, 19 in all, matching the column indexes 0 to 18 used by
		/// both header builders; the species column (first) and the total column (last) are the
		/// widest.
		/// </summary>
		private static readonly double[] COLUMN_WIDTHS_TSL = new double[] { 14, 12, 12, 10, 10, 
																            10, 10, 10, 10, 10, 
																            10, 10, 10, 10, 10, 
																            10, 10, 10, 13 };

		private const float HEADER_FONT_SIZE = 7f;

		/// <summary>
		/// Applies to both the top and bottom page margins of the preview document.
		/// </summary>
		private const string c_bottomTopMarginUnit = "20mm";
		private const string c_defaultDocumentPadding = "1mm";

		/// <summary>
		/// Row-height budget for automatic Excel page breaks, in the same units as sheet row
		/// heights; at the default 300 per row, 43 rows give 12900 and stay under it, while 44 rows
		/// give 13200 and reach it.
		/// </summary>
		private const int c_excelPageHeight = 13000;
		/// <summary>
		/// Becomes the sheet's default row height and is also the fallback height for any row whose
		/// Height reads as zero or less when pages are measured.
		/// </summary>
		private const int c_excelRowHeight = 300;

		/// <summary>
		/// 1 - arodesIntNum
		/// </summary>
		private const string c_selectArodSubareaAreaSqlTemplate = "SELECT FS.sub_area FROM F_SUBAREA FS WHERE FS.arodes_int_num={0}";

		// Kolor Tytuły kolumn 
		private System.Drawing.Color m_headerBackColor;

		private CommunityReportDataSet m_communityReportDataSet;

		private IDBMBaseManager m_baseManager;
		private PrintDocument2PreviewDialog m_printPreviewDialog;

		private string m_countyCd;
		private string m_districtCd;
		private string m_municipalityCd;
		private string m_communityCd;
		private string m_communityName;

		private bool m_forAfforestation;	// Okresla czy drukowac powierzchnie zalesione

		/// <summary>
		/// The base manager serves every query in this class and quotes location codes through
		/// StringToSql; the preview dialog is created on first use.
		/// </summary>
		public AreaVolumeByForestFunctionReport(IDBMBaseManager baseManager)
		{
			m_baseManager = baseManager;
			m_headerBackColor = Color.White;
			m_printPreviewDialog = null;
		}

		/// <summary>
		/// Copies the selection into fields so that the private Generate and getSubTitleText can
		/// read it, builds a landscape document, fills it and shows it in a modal preview owned by
		/// owner. It always returns an empty string; failures surface as exceptions instead.
		/// </summary>
		public string Generate(IWin32Window owner, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, 
                               string communityName, bool forAfforestation)
		{
			Document2TableReport doc2TableReport = new Document2TableReport();
			C1.C1Preview.C1PrintDocument printDocument = (new DefaultPrintDocument2()).Document;
			m_communityReportDataSet = communityReportDataSet;
			m_countyCd           = countyCd;
			m_districtCd         = districtCd;
			m_municipalityCd     = municipalityCd;
			m_communityCd        = communityCd;
			m_communityName      = communityName;
			m_forAfforestation   = forAfforestation;

			doc2TableReport.Document = printDocument;

			printDocument.DefaultUnit = C1.C1Preview.UnitTypeEnum.Mm;

			// The document may have no default page layout, so one is created and attached before
			// landscape mode and the margins are set on it.
			C1.C1Preview.PageLayout pl = printDocument.PageLayouts.Default;
			if (pl == null)
			{
				pl = new C1.C1Preview.PageLayout();
				printDocument.PageLayouts.Default = pl;
			}
			//set landscape orientation
			pl.PageSettings.Landscape = true;
			//set margins
			pl.PageSettings.TopMargin = new C1.C1Preview.Unit(c_bottomTopMarginUnit);
			pl.PageSettings.BottomMargin = new C1.C1Preview.Unit(c_bottomTopMarginUnit);

			//set default document padding
			printDocument.Style.Padding.All = new C1.C1Preview.Unit(c_defaultDocumentPadding);

			// The finally block disposes the print document whether generation or the dialog
			// succeeds or throws.
			try
			{
				Generate(doc2TableReport);

				// A single dialog instance is reused across calls on the same report object; only
				// its Document is swapped.
				if (m_printPreviewDialog == null) { m_printPreviewDialog = new PrintDocument2PreviewDialog(); }
				m_printPreviewDialog.Document = printDocument;

				m_printPreviewDialog.ShowDialog(owner);
			}
			finally
			{
				printDocument.Dispose();
			}

			return string.Empty;
		}

		/// <summary>
		/// Sets column widths, title fonts and the header callback, then lets GenerateReport drive
		/// rendering. The handlers are detached in the finally block so the table report keeps no
		/// reference to this object after rendering, even when it throws.
		/// </summary>
		private void Generate(Document2TableReport tableReport)
		{
			tableReport.SetColumnWidths(COLUMN_WIDTHS_TSL);

			tableReport.ReportTitleText = REPORT_NAME;
			tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14.0f, FontStyle.Bold);

			// Building the subtitle queries F_PARAMETER, so preview generation touches the
			// database even before the table is drawn.
			tableReport.ReportSubTitleText = getSubTitleText(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_communityName);
			tableReport.ReportSubTitleFont = new Font(tableReport.ReportSubTitleFont.Name, 10.0f, FontStyle.Regular);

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

		#region Methods for Generate Excel file.

		/// <summary>
		/// Writes the same four-row header as tableReport_TableHeader, starting at startRowIndex.
		/// Row 0 holds the species column (four rows tall), the non-forested column (three tall),
		/// the forested banner over columns 2–17 and the total column (three tall). Row 1 holds the
		/// first band, five age-class pairs and five more two-row cells. Row 2 holds the a/b
		/// halves, and row 3 holds the units line across columns 1–18.
		/// </summary>
		private void GenerateExcelTableHeader(XLSheet xlSheet, StyleEngine styleEngine, int startRowIndex)
		{
			int rowIndex = startRowIndex;
			// Header cells get thin borders on all sides, an 8 pt bold centered font, the
			// m_headerBackColor fill and the text format "@".
			XLStyle headerXLStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
														 XLLineStyleEnum.Thin, 8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
														 m_headerBackColor, Color.Black, "@", true);
			XLStyle headerXLStyleBot = headerXLStyle.Clone() as XLStyle;
			headerXLStyleBot.Rotation = 90;

			styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
								 XLLineStyleEnum.Thin, 7, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
								 m_headerBackColor, Color.Black, "@", false);

			// Appends four rows for the header block before the merges and values are placed into
			// them.
			xlSheet.Rows.Add(); xlSheet.Rows.Add(); xlSheet.Rows.Add(); xlSheet.Rows.Add();
			xlSheet.MergedCells.Add(rowIndex, 0, 4, 1); xlSheet[rowIndex, 0].Value = "Gatunek";
			xlSheet.MergedCells.Add(rowIndex, 1, 3, 1); xlSheet[rowIndex, 1].Value = "Pow. leśna niezal.";
			xlSheet.MergedCells.Add(rowIndex, 2, 1, 16); xlSheet[rowIndex, 2].Value = "Powierzchnia leśna zalesiona";
			xlSheet.MergedCells.Add(rowIndex, 18, 3, 1); xlSheet[rowIndex, 18].Value = "Ogółem";
			rowIndex++;

			xlSheet.MergedCells.Add(rowIndex, 2, 2, 1); xlSheet[rowIndex, 2].Value = "Przest.";
			xlSheet.MergedCells.Add(rowIndex, 13, 2, 1); xlSheet[rowIndex, 13].Value = "VI i st.";
			xlSheet.MergedCells.Add(rowIndex, 14, 2, 1); xlSheet[rowIndex, 14].Value = "KO";
			xlSheet.MergedCells.Add(rowIndex, 15, 2, 1); xlSheet[rowIndex, 15].Value = "KDO";
			xlSheet.MergedCells.Add(rowIndex, 16, 2, 1); xlSheet[rowIndex, 16].Value = "Bud. przer.";
			xlSheet.MergedCells.Add(rowIndex, 17, 2, 1); xlSheet[rowIndex, 17].Value = "R-m";
			xlSheet.MergedCells.Add(rowIndex, 3, 1, 2); xlSheet[rowIndex, 3].Value = "I";
			xlSheet.MergedCells.Add(rowIndex, 5, 1, 2); xlSheet[rowIndex, 5].Value = "II";
			xlSheet.MergedCells.Add(rowIndex, 7, 1, 2); xlSheet[rowIndex, 7].Value = "III";
			xlSheet.MergedCells.Add(rowIndex, 9, 1, 2); xlSheet[rowIndex, 9].Value = "IV";
			xlSheet.MergedCells.Add(rowIndex, 11, 1, 2); xlSheet[rowIndex, 11].Value = "V";
			rowIndex++;

			// Odd columns 3–11 get "a" and even columns 4–12 get "b", the two halves of each age
			// class I–V; the default branch is never reached for this range.
			for (int cellIndex = 3; cellIndex <= 12; cellIndex++)
			{
				string str;
				switch (cellIndex)
				{
					case 3:
					case 5:
					case 7:
					case 9:
					case 11:
						str = "a";
						break;
					case 4:
					case 6:
					case 8:
					case 10:
					case 12:
						str = "b";
						break;
					default:
						continue;
				}
				xlSheet[rowIndex, cellIndex].Value = str;
			}
			rowIndex++;

			xlSheet.Rows.Add();
			xlSheet.MergedCells.Add(rowIndex, 1, 1, 18);
			xlSheet[rowIndex, 1].Value = "powierzchnia w ha / miąższość w m3";

			XLStyle bodyXLStyle = headerXLStyle.Clone() as XLStyle;
			bodyXLStyle.Font = new Font(bodyXLStyle.Font, FontStyle.Regular);
			bodyXLStyle.BorderBottom = XLLineStyleEnum.Medium;

			// The styling pass covers exactly the four header rows, startRowIndex through
			// startRowIndex + 3, across all 19 columns.
			int lastRowIndex = (startRowIndex + 3);
			rowIndex = startRowIndex;
			while (rowIndex <= lastRowIndex)
			{
				for (int columnIndex = 0; columnIndex <= 18; columnIndex++)
				{
					if (rowIndex < 9)
						xlSheet[rowIndex, columnIndex].Style = headerXLStyle;
					else
						xlSheet[rowIndex, columnIndex].Style = bodyXLStyle;
				}
				rowIndex++;
			}
		}

		/// <summary>
		/// Returns one SQL text that unions forested and non-forested rows, each with the same 12
		/// output columns in the same order, so the positional ORDER BY applies to the whole union.
		/// The fifth column is a literal NULL. orderBy is inserted as given.
		/// </summary>
		private string getSelectCommand(string countyCd, string districtCd, string municipalityCd, string communityCd,
								   bool forestArea, bool otherArea, bool forAfforestation, string orderBy)
		{
			// With both area flags set, no land-use filter is added. Otherwise rows are limited to
			// land-use code 'LS' when forestArea is true, and to every other code when it is
			// false, which includes the case where both flags are false.
			bool forestAndOtherArea = forestArea && otherArea;

			string partyWhere = string.Empty;
			if (!forestAndOtherArea)
			{
				partyWhere += string.Format(" AND UCASE(FPLU.AREA_USE_CD){0}'LS' ", forestArea ? "=" : "<>");
			}
			string result;
			// The community code chooses the scope. "0000" applies no location filter, "9999"
			// keeps only arods flagged TEMP_RAPORT=1, and any other value filters on the four
			// parcel codes, each quoted by StringToSql.
			switch (communityCd)
			{
				case "0000":
					// The forested half takes species and age from the storey-rule view through an
					// inner join, so arods without such a row drop out. The non-forested half
					// takes species from the goal-rule view and left-joins the storey view, so
					// storey and age may be null there.
					result = string.Format(
							   "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
							   "FROM ( ( ( ( ( " +
									"(F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
									" INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr) " +
									" INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) " +
								  "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
								 "INNER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
								"INNER JOIN F_TREE_SPECIES FTS ON VASRS.species_cd=FTS.species_cd) " +
								"WHERE FATD.supergr_cat_name='grunty leśne zalesione'{2}{0}" +
							   " UNION ALL " +
							   "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VAGRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
							   "FROM ( ( ( ( ( ( ( " +
										"F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
											" INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr) " +
											" INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) " +
										"INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
									   "INNER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num) " +
									  "INNER JOIN F_TREE_SPECIES FTS ON VAGRS.species_cd=FTS.species_cd ) " +
									 "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num)  " +
								"WHERE FATD.supergr_cat_name='grunty leśne niezalesione'{1}{0}" +
							   " ORDER BY {3}",
							   partyWhere, forAfforestation ? " AND FPLU.AFFORESTATION = True " : string.Empty, forAfforestation ? " AND FPLU.AFFORESTATION = True " : String.Empty, orderBy);
					break;
				case "9999":
					// Same two halves as the "0000" case, with an extra join to F_ARODES so that
					// TEMP_RAPORT can be tested in both WHERE clauses.
					result = string.Format(
							   "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
							   "FROM ( ( ( ( ( ( " +
										"( F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
											" INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr) " +
											" INNER JOIN F_ARODES FAROD ON FALU.arodes_int_num=FAROD.arodes_int_num) " +
										"INNER JOIN F_SUBAREA FS ON FAROD.arodes_int_num=FS.arodes_int_num) " +
									   "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
									  "INNER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
									 "INNER JOIN F_TREE_SPECIES FTS ON VASRS.species_cd=FTS.species_cd) " +
										"WHERE FAROD.TEMP_RAPORT=1 AND FATD.supergr_cat_name='grunty leśne zalesione'{2}{0}" +
							   " UNION ALL " +
							   "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VAGRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
							   "FROM ( ( ( ( ( ( ( " +
										"(F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
											" INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr) " +
											" INNER JOIN F_ARODES FAROD ON FALU.arodes_int_num=FAROD.arodes_int_num) " +
											"INNER JOIN F_SUBAREA FS ON FAROD.arodes_int_num=FS.arodes_int_num) " +
										"INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
									   "INNER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num) " +
									  "INNER JOIN F_TREE_SPECIES FTS ON VAGRS.species_cd=FTS.species_cd ) " +
									 "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
									 "WHERE FAROD.TEMP_RAPORT=1 AND FATD.supergr_cat_name='grunty leśne niezalesione'{1}{0}" +
							   " ORDER BY {3}",
							   partyWhere, forAfforestation ? " AND FPLU.AFFORESTATION = True " : string.Empty, forAfforestation ? " AND FPLU.AFFORESTATION = True  " : String.Empty, orderBy);
					break;
				default:
					// Placeholders {0}–{3} are the quoted location codes. {4} and {6} are the
					// afforestation filters of the forested and non-forested halves, {5} is the
					// land-use filter and {7} is the sort order.
					result = string.Format(
							   "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
							   "FROM ( ( ( ( ( " +
							       "(F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
								     " INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr) " +
									 " INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) " +
									"INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
								   "INNER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
								  "INNER JOIN F_TREE_SPECIES FTS ON VASRS.species_cd=FTS.species_cd) " +
								 "WHERE FP.county_cd={0} AND FP.district_cd={1}" +
								 " AND FP.municipality_cd={2} AND FP.community_cd={3} AND FATD.supergr_cat_name='grunty leśne zalesione'{4}{5}" +
							   " UNION ALL " +
							   "SELECT DISTINCT FALU.arodes_int_num, FS.forest_func_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VAGRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FS.sub_area " +
							   "FROM ( ( ( ( ( ( " +
									"(F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
									" INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr) " +
									" INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) " +
								"INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
								"INNER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num) " +
								"INNER JOIN F_TREE_SPECIES FTS ON VAGRS.species_cd=FTS.species_cd ) " +
								"LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
								"WHERE FP.county_cd={0} AND FP.district_cd={1} AND FP.municipality_cd={2} AND FP.community_cd={3} AND FATD.supergr_cat_name='grunty leśne niezalesione'{6}{5}" +
							   " ORDER BY {7}",
							   m_baseManager.StringToSql(countyCd), m_baseManager.StringToSql(districtCd),
							   m_baseManager.StringToSql(municipalityCd), m_baseManager.StringToSql(communityCd),
							   forAfforestation ? " AND FPLU.AFFORESTATION = True " : string.Empty, partyWhere,
							   forAfforestation ? " AND FPLU.AFFORESTATION = True  " : string.Empty, orderBy);
					break;
			}

			return result;
		}

		/// <summary>
		/// Builds the preview header inside the table renderer by inserting four rows above the
		/// body and mirroring the Excel header layout cell for cell.
		/// </summary>
		private void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
		{
			ITableRenderer tr = args.TableRenderer;
			tr.SetDefaultRowHeight(6.4);

			// dodajemy wiersze na potrzeby tytułu tabeli
			tr.InsertRows(0, 4);
			// style definiujące wygląd nagłówka tabeli
			ICellStyle headerCellStyle = tr.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, HEADER_FONT_SIZE, FontStyle.Bold),
															ContentAlignment.MiddleCenter, true);
			ICellStyle headerCellStyleReg  = tr.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, HEADER_FONT_SIZE, FontStyle.Regular),
																ContentAlignment.MiddleCenter, true);
			ICellStyle headerCellStyleBand = tr.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, HEADER_FONT_SIZE, FontStyle.Regular),
																ContentAlignment.MiddleCenter, true);
			// cellIndex is shared by the a/b loop and the styling loop below, and each loop resets
			// it before use.
			int rowIndex = 0, cellIndex = 0;
			tr.MergeCells(rowIndex, 0, 4, 1); tr.SetCellText(rowIndex, 0, "Gatunek");
			tr.MergeCells(rowIndex, 1, 3, 1); tr.SetCellText(rowIndex, 1, "Pow. leśna niezal.");
			tr.MergeCells(rowIndex, 2, 1, 16); tr.SetCellText(rowIndex, 2, "Powierzchnia leśna zalesiona");
			tr.MergeCells(rowIndex, 18, 3, 1); tr.SetCellText(rowIndex, 18, "Ogółem");
			rowIndex++;
			
			tr.MergeCells(rowIndex, 2, 2, 1); tr.SetCellText(rowIndex, 2, "Przest.");
			tr.MergeCells(rowIndex, 13, 2, 1); tr.SetCellText(rowIndex, 13, "VI i st.");
			tr.MergeCells(rowIndex, 14, 2, 1); tr.SetCellText(rowIndex, 14, "KO");
			tr.MergeCells(rowIndex, 15, 2, 1); tr.SetCellText(rowIndex, 15, "KDO");
			tr.MergeCells(rowIndex, 16, 2, 1); tr.SetCellText(rowIndex, 16, "Bud. przer.");
			tr.MergeCells(rowIndex, 17, 2, 1); tr.SetCellText(rowIndex, 17, "R-m");
			tr.MergeCells(rowIndex, 3, 1, 2); tr.SetCellText(rowIndex, 3, "I");
			tr.MergeCells(rowIndex, 5, 1, 2); tr.SetCellText(rowIndex, 5, "II");
			tr.MergeCells(rowIndex, 7, 1, 2); tr.SetCellText(rowIndex, 7, "III");
			tr.MergeCells(rowIndex, 9, 1, 2); tr.SetCellText(rowIndex, 9, "IV");
			tr.MergeCells(rowIndex, 11, 1, 2); tr.SetCellText(rowIndex, 11, "V");
			rowIndex++;

			// Odd columns receive "a" and even columns "b", as in the Excel header.
			for (cellIndex = 3; cellIndex <= 12; cellIndex++)
			{
				string str;
				switch (cellIndex)
				{
					case 3:
					case 5:
					case 7:
					case 9:
					case 11:
						str = "a";
						break;
					case 4:
					case 6:
					case 8:
					case 10:
					case 12:
						str = "b";
						break;
					default:
						continue;
				}
				tr.SetCellText(rowIndex, cellIndex, str);
			}
			rowIndex++;

			tr.MergeCells(rowIndex, 1, 1, 18);
			tr.SetCellText(rowIndex, 1, "powierzchnia w ha / miąższość w m3");

			// The first three header rows use the bold style and the units row uses the regular
			// style, over columns 0–18.
			rowIndex = 0;
			while (rowIndex <= 3)
			{
				cellIndex = 0;
				while (cellIndex <= 18)
				{
					if (rowIndex < 3)
						tr.SetCellStyle(rowIndex, cellIndex, headerCellStyle);
					else
						tr.SetCellStyle(rowIndex, cellIndex, headerCellStyleReg);
					cellIndex++;
				}
				rowIndex++;
			}
		}
		
		private void tableReport_TableBody(object sender, TableRenderingEventArgs args)
		{
		}
		#endregion

		/// <summary>
		/// Reads the object name from the first F_PARAMETER row, then formats the subtitle
		/// according to the community code, following the same scope codes as the queries.
		/// </summary>
		private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
		{
			string parameterName = string.Empty;
			// Only column 2 (ObjectFullName) of the first row is used; a null value or an empty
			// table leaves parameterName empty.
			string sqlSelect = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
			DataTable dataTable = new DataTable();
			m_baseManager.Connection.Fill(sqlSelect, dataTable);
			using (IDataReader dataReader = new DataTableReader(dataTable))
			{
				if (dataReader.Read())
				{
					parameterName = dataReader.IsDBNull(2) ? string.Empty : dataReader.GetString(2);
				}
			}
			string result = string.Empty;
			switch (communityCd)
			{
				case "0000":
					// With "0000" the whole object is reported, so the subtitle names the object
					// from F_PARAMETER.
					result = string.Format("dla obiektu {0}.", parameterName);
					break;
				// With "9999" the subtitle stays empty.
				case "9999":
					break;
				default:
					// Lists the four codes separated by slashes and then the name, e.g. codes
					// "12", "3", "4", "0005" with name "X" give "Obiekt (obr. ew.): 12/3/4/0005 -
					// X".
					result = "Obiekt (obr. ew.): " + string.Format("{0}/{1}/{2}/{3} - {4}", countyCd, districtCd, municipalityCd, 
						communityCd, communityName);
					break;
			}
			return result;
		}

        /// <summary>
        /// Metoda generuje raport do pliku excel.
        /// </summary>
        /// <returns>
        /// String.Empty - wszystko przebieglo poprawnie
        /// !String.Empty - w przypadku bledu
        /// </returns>
		public string GenerateExcel(XLSheet xlSheet, CommunityReportDataSet communityReportDataSet, 
									string countyCd, string districtCd, string municipalityCd, string communityCd, 
									string communityName,
									bool forestArea, bool otherArea, bool forAfforestation)
		{
			// Lays out the title and subtitle, writes the header, then loops over the query rows
			// to build species row pairs (area on top, second value below), RAZEM pairs per forest
			// function, two land lines and an OGÓŁEM pair. It ends by copying the DataMatrix into
			// the sheet. Returns an empty string on success or a Polish error message after
			// logging any other exception.
			StyleEngine styleEngine = new StyleEngine(xlSheet.Book);

			// The sheet name is fixed, so it does not depend on the selection.
			xlSheet.Name = "TPM_FL";

			string titleText = REPORT_NAME;

			xlSheet.PrintSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;

			xlSheet.PrintSettings.Landscape = true;
			xlSheet.PrintSettings.FitPagesAcross = 1;
			xlSheet.DefaultRowHeight = c_excelRowHeight;

			try
			{
				// 18 is the last sheet column index; lastColumnIndex (19) is the column count used
				// for the title and subtitle merges.
				int maxColumnIndex = 18;
				// Sorts by forest_func_cd and then bul_species_nr. The loop below detects a new
				// forest function or species only by comparing each row with the previous one, so
				// rows of one species must be adjacent within their function or the species gets
				// split into several row pairs.
				string orderBy = "2, 11";

				int lastColumnIndex = maxColumnIndex + 1;
				string selectCommand = getSelectCommand(countyCd, districtCd, municipalityCd, communityCd, 
														forestArea, otherArea, forAfforestation, orderBy);
				DataTable dataTable = new DataTable("AREA_VOLUME");
				m_baseManager.Connection.Fill(selectCommand, dataTable);

				XLStyle titleReportXLStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
														 XLLineStyleEnum.None, 12, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
														 Color.White, Color.Black, "@", false);
				XLStyle subTitleReportXLStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
														 XLLineStyleEnum.None, 12, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center,
														 Color.White, Color.Black, "@", false);

				// Rows 0–1 hold the merged title and rows 2–3 the merged subtitle, so the header
				// starts at row 4.
				int rowIndex = 0;
				xlSheet.Rows.Add();
				xlSheet.Rows.Add();
				xlSheet.MergedCells.Add(rowIndex, 0, 2, lastColumnIndex); xlSheet[rowIndex, 0].Value = titleText;
				for (int i = 0; i < lastColumnIndex; i++)
				{
					xlSheet[rowIndex, i].Style = titleReportXLStyle;
				}

				rowIndex += 2;
				xlSheet.Rows.Add();
				xlSheet.Rows.Add();
				xlSheet.MergedCells.Add(rowIndex, 0, 2, lastColumnIndex);
				xlSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
				for (int i = 0; i < lastColumnIndex; i++)
				{
					xlSheet[rowIndex, i].Style = subTitleReportXLStyle;
				}

				// Column widths are fixed here rather than taken from COLUMN_WIDTHS_TSL: species
				// 1200, columns 1–2 1000, total 1100, all others 800.
				for (int i = 0; i <= 18; i++)
				{
					int widthInXlUnit = 800;
					if (i == 0)
					{
						widthInXlUnit = 1200;
					}
					else if (i == 1 || i == 2)
					{
						widthInXlUnit = 1000;
					}
					else if (i == 18)
					{
						widthInXlUnit = 1100;
					}
					xlSheet.Columns[i].Width = widthInXlUnit;
				}
				
				rowIndex += 2;
				// The header occupies rows 4–7. Adding 6 here and subtracting 2 further down puts
				// the first body row at 8, directly under it.
				GenerateExcelTableHeader(xlSheet, styleEngine, rowIndex);

				// Uaktulaj indeks wiersza do wiersza od ktorego zainiuja sie wypisywac dane tabeli 
				rowIndex += 6;

				// DataMatrix - tablica w ktorej sa data danej komorki
				DataMatrix dataMatrix = new DataMatrix();

				// Base number style for the upper row of a pair: four decimals, right aligned and
				// a dotted bottom border so it joins the row below.
				XLStyle xlNoMargins = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
														   XLLineStyleEnum.Dotted, 7f, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Center,
														   Color.White, Color.Black, "0.0000", false);
				// The lower row of a pair reverses the borders (dotted top, thin bottom) and shows
				// whole numbers.
				XLStyle xlNoMarginsInt = xlNoMargins.Clone() as XLStyle;
				xlNoMarginsInt.BorderBottom = XLLineStyleEnum.Thin;
				xlNoMarginsInt.BorderTop = XLLineStyleEnum.Dotted;
				xlNoMarginsInt.Format = "#";

				XLStyle xlNoMarginsReal1 = xlNoMargins.Clone() as XLStyle;
				xlNoMarginsReal1.BorderBottom = XLLineStyleEnum.Thin;
				xlNoMarginsReal1.BorderTop = XLLineStyleEnum.Dotted;
				xlNoMarginsReal1.Format = "0.00";

				// Used for the first species under a forest-function heading, giving a medium line
				// above it.
				XLStyle xlNoMarginsTop2 = xlNoMargins.Clone() as XLStyle;
				xlNoMarginsTop2.BorderTop = XLLineStyleEnum.Medium;

				// The bold variants mark the RAZEM and OGÓŁEM totals.
				XLStyle xlNoMarginsRazem = xlNoMargins.Clone() as XLStyle;
				xlNoMarginsRazem.Font = new Font(xlNoMarginsRazem.Font, FontStyle.Bold);

				XLStyle xlNoMarginsIntRazem = xlNoMarginsInt.Clone() as XLStyle;
				xlNoMarginsIntRazem.Font = new Font(xlNoMarginsInt.Font, FontStyle.Bold);
				xlNoMarginsIntRazem.Format = "#";

				XLStyle xlNoMarginsReal1Razem = xlNoMarginsReal1.Clone() as XLStyle;
				xlNoMarginsReal1Razem.Font = new Font(xlNoMarginsReal1.Font, FontStyle.Bold);

				// Species-code cells use bold centered text aligned to the top of the two-row
				// merge.
				XLStyle xlMargins = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
														 XLLineStyleEnum.Thin, 8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Top,
														 Color.White, Color.Black, "@", false);
				XLStyle xlMarginsLeft = xlMargins.Clone() as XLStyle;
				xlMarginsLeft.BorderBottom = XLLineStyleEnum.Thin;

				XLStyle xlMarginsLeftRazem = xlMarginsLeft.Clone() as XLStyle;
				xlMarginsLeftRazem.AlignHorz = XLAlignHorzEnum.Left;
				xlMarginsLeftRazem.AlignVert = XLAlignVertEnum.Center;

				XLStyle xlMarginsTop2 = xlMargins.Clone() as XLStyle;
				xlMarginsTop2.BorderTop = XLLineStyleEnum.Medium;

				string forestFunctionName = string.Empty;
				string lastSpeciesCd = string.Empty; 

				// Forest-function heading rows span all 19 columns with medium left and right
				// borders.
				XLStyle xlMergedHeader = xlMargins.Clone() as XLStyle;
				xlMergedHeader.BorderLeft = XLLineStyleEnum.Medium;
				xlMergedHeader.BorderRight = XLLineStyleEnum.Medium;

				// Moves rowIndex from 10 back to 8, the first free row after the header.
				rowIndex = rowIndex - 2;

				// Each array is indexed by category. Indexes 0–3 are non-forested types and 4 is
				// the slot behind the "Przest." column. 5–14 are ten-year age classes from 1 to
				// 100, 15 is 101–120, 16 is 121–140, 17 is over 140, 18–20 are KO, KDO and SP, 21
				// is the forested total and 22 is the overall total. SummaryRow arrays hold one
				// species, razem_fl one forest function, and CoverSummaryRow the whole report.
				double[] valuesSummaryRow = new double[23];
				double[] coversSummaryRow = new double[23];
				double[] values_razem_fl = new double[23];
				double[] covers_razem_fl = new double[23];
				double[] valuesCoverSummaryRow = new double[23];
				double[] coversCoverSummaryRow = new double[23];
				
				#region Wypelnij tablice values*Row wartosciami 0
				// Only the report-wide arrays are zeroed here; the species and function arrays are
				// cleared when a new species or function starts.
				for (int i = 0; i < valuesCoverSummaryRow.Length; i++)
				{
					valuesCoverSummaryRow[i] = 0;
					coversCoverSummaryRow[i] = 0;
				}
				#endregion

				// speciesListInTable holds the species codes of the current function group in
				// order. The two hashtables map each code to its latest rounded running area and
				// volume, used for the percentage shares when the group closes.
				ArrayList speciesListInTable = new ArrayList();

				Hashtable speciesAreaHTab = new Hashtable(); // gatunek - powierzchnia gatunku 
				Hashtable speciesVolumeHTab = new Hashtable(); // gatunek - miaznosc gatunku 

				// First sheet row of the current function's species block; it is reassigned when
				// the first function change is handled.
				int tableStartRowIndex = rowIndex + 2;

				DataView taxDescAluAreaDataView = new DataView(communityReportDataSet.TaxDescAluAreaTable);
				DataView taxDescArodStoreySpeciesView = new DataView(communityReportDataSet.TaxDescArodStoreySpeciesTable);
				// -1 forces the arod-level values to be computed on the first row; afterwards they
				// are recomputed only when the arod number differs from the previous row's.
				int lastArodIntNum = -1;
				int taxDescAluArea = 0;
				int taxDescAluVolume = 0;
				// lastTableHeaderRowIndex is where page-height measuring starts.
				// firstRowOfCurrentPageIndex is the candidate row for the next page break, namely
				// the heading row of the most recent forest function.
				int lastTableHeaderRowIndex = 0;
				int firstRowOfCurrentPageIndex = 0;
				// Grouping by forest function is enabled. bSumAllSpece turns true when the first
				// species is written, and from then on each new species moves rowIndex down two
				// rows.
				bool groupByForestFunction = true;
				bool bSumAllSpece = false;
				for (int rowCnt = 0; rowCnt < dataTable.Rows.Count; rowCnt++)
				{
					DataRow dataRow = dataTable.Rows[rowCnt];
					string forestFunctionCd = DBMFunctions.GetStringValue(dataRow["forest_func_cd"], string.Empty).Trim();
					// Writes the heading only before the first species; once bSumAllSpece is true,
					// later headings come from the function-change block. A leading row with an
					// empty function code matches the initial empty name and gets no heading.
					if (!bSumAllSpece && forestFunctionName != forestFunctionCd)
					{
						xlSheet.MergedCells.Add(rowIndex, 0, 1, 19);
						for (int cIndex = 0; cIndex < 19; cIndex++)
						{
							xlSheet[rowIndex, cIndex].Style = xlMergedHeader;
						}
						// Known codes are replaced by Polish labels; any other code is printed as
						// it stands.
						string funcName = forestFunctionCd;
						switch (funcName)
						{
							case "GOSP":
								funcName = "Lasy gospodarcze";
								break;
							case "OCHR":
								funcName = "Lasy ochronne";
								break;
							case "REZ":
								funcName = "Rezerwaty";
								break;
						}
						xlSheet[rowIndex, 0].Value = funcName;
						rowIndex++;
						// This increment is superseded when the function change is processed
						// below, because tableStartRowIndex is then set to rowIndex.
						tableStartRowIndex++;
					}

					// Rows without a forest function or species code are dropped; these checks run
					// after the heading check, so they never open a new block.
					if (groupByForestFunction && forestFunctionCd.Length == 0)
					{
						continue;
					}

					string speciesCd = DBMFunctions.GetStringValue(dataRow["species_cd"], string.Empty).Trim();
					if (speciesCd.Length == 0)
					{
						continue;
					}

					int currentArodIntNum = Convert.ToInt32(dataRow["arodes_int_num"]);

					// Also true on the first usable row, because forestFunctionName is still empty
					// at that point, so the first group goes through the same setup as later ones.
					bool changeForestFunction = (groupByForestFunction && forestFunctionName != forestFunctionCd);
					// A new row pair starts when the species or the function changes; consecutive
					// rows of the same species add into the same pair.
					if (lastSpeciesCd != speciesCd || changeForestFunction)
					{
						lastSpeciesCd = speciesCd;
						// The first species is written at the current row; every later one first
						// moves past the previous pair.
						if (!bSumAllSpece)
						{
							bSumAllSpece = true;
						}
						else
						{
							rowIndex += 2;
						}

						if (changeForestFunction)
						{
							// Closes the previous group when it has species. Each share is 100 ×
							// species value ÷ group total, rounded to 2 places, and the group
							// total comes from CalculateValueSummary. For example, an area of 3.5
							// in a group totalling 10.0 gives 35.00.
							if (speciesListInTable.Count > 0)
							{
								double areaCoverValue = CalculateValueSummary(speciesAreaHTab, 4);
								double volumeCoverValue = CalculateValueSummary(speciesVolumeHTab, 0);
								double maxAreaCoverPercentValue = -1;	// Max proc.udzaalu powierzchni danego gatunku 
								double maxVolumeCoverPercentValue = -1;	// Max proc.udzaalu miaszosci danego gatunku 
								double totalAreaCoverPercentValue = 0;	// Proc. udzial powirzchni gatunku do sumy wszystkich gatunkow 
								double totalVolumeCoverPercentValue = 0;// Proc. udzial miaznosci gatunku do sumy wszystkich gatunkow
								for (int i = 0; i < speciesListInTable.Count; i++)
								{
									string speciesName = speciesListInTable[i] as string;
									// Oblicz proc.udzial powierzchni danego gatunku 
									if (areaCoverValue > 0 && speciesAreaHTab.Contains(speciesName))
									{
										double areaCoverPercentValue = PolishNumericFunctions.Round((100 * (double)speciesAreaHTab[speciesName]) / areaCoverValue, 2);
										totalAreaCoverPercentValue += areaCoverPercentValue;
										if (areaCoverPercentValue > maxAreaCoverPercentValue) { maxAreaCoverPercentValue = areaCoverPercentValue; }
									}
									// Oblicz proc.udzial miaznosci danego gatunku 
									if (volumeCoverValue > 0 && speciesVolumeHTab.Contains(speciesName))
									{
										double volumeCoverPercentValue = PolishNumericFunctions.Round((100 * (double)speciesVolumeHTab[speciesName]) / volumeCoverValue, 2);
										totalVolumeCoverPercentValue += volumeCoverPercentValue;
										if (volumeCoverPercentValue > maxVolumeCoverPercentValue) { maxVolumeCoverPercentValue = volumeCoverPercentValue; }
									}
								}

								// rowIndex already points past the last species pair, so the RAZEM
								// pair occupies the next two rows.
								xlSheet.MergedCells.Add(tableStartRowIndex, 0, 2 + rowIndex - tableStartRowIndex, 1);
								xlSheet[rowIndex, 0].Style = xlMargins;
								xlSheet[rowIndex + 1, 0].Style = xlMargins;
								
								xlSheet.MergedCells.Add(rowIndex, 0, 2, 1);
								xlSheet[rowIndex, 0].Value = "RAZEM:";
								xlSheet[rowIndex, 0].Style = xlMargins;
								xlSheet[rowIndex + 1, 0].Style = xlMargins;
								xlSheet[rowIndex, 1].Style = xlMarginsLeftRazem;
								xlSheet[rowIndex + 1, 1].Style = xlMarginsLeftRazem;

								// All 23 category totals of the group go into the matrix, but only
								// the 18 number columns 1–18 receive styles.
								for (int i = 0; i < 23; i++)
								{
									if (values_razem_fl[i] > 0)
									{
										dataMatrix.Set(rowIndex, 1 + i, values_razem_fl[i]);
									}
									if (covers_razem_fl[i] > 0)
									{
										dataMatrix.Set(rowIndex + 1, 1 + i, covers_razem_fl[i]);
									}
									if (i < 18)
									{
										xlSheet[rowIndex, 1 + i].Style = xlNoMarginsRazem;
										xlSheet[rowIndex + 1, 1 + i].Style = xlNoMarginsIntRazem;
									}
								}

								// After the RAZEM pair, a heading row for the new function
								// follows. The per-group species collections are then emptied so
								// the shares of the next group start fresh.
								rowIndex += 2;

								xlSheet.MergedCells.Add(rowIndex, 0, 1, 19);
								for (int i = 0; i < 19; i++)
								{
									xlSheet[rowIndex, i].Style = xlMergedHeader;
								}

								string funcName = forestFunctionCd;
								switch (funcName)
								{
									case "GOSP":
										funcName = "Lasy gospodarcze";
										break;
									case "OCHR":
										funcName = "Lasy ochronne";
										break;
									case "REZ":
										funcName = "Rezerwaty";
										break;
								}
								xlSheet[rowIndex, 0].Value = funcName;
								rowIndex++;

								speciesAreaHTab.Clear();
								speciesVolumeHTab.Clear();
								speciesListInTable.Clear();
							}
							// Records the new function and sets the block start; the function
							// totals are zeroed so the next RAZEM covers only this group.
							forestFunctionName = forestFunctionCd;
							tableStartRowIndex = rowIndex;

							for (int i = 0; i < values_razem_fl.Length; i++)
							{
								values_razem_fl[i] = 0;
								covers_razem_fl[i] = 0; 
							}
						}
						
						// On every function change after the first row, the rows from
						// lastTableHeaderRowIndex to the last written row are measured. Once a
						// break exists, 5 × 300 is added for the header allowance. If the sum
						// reaches 13000, a break goes at the previous function's heading row. For
						// example, 40 default rows after an earlier break give 1500 + 12000 =
						// 13500, so a break is placed.
						if (changeForestFunction && rowCnt > 0)
						{
							int rowHeightSum = 0;
							
							if (lastTableHeaderRowIndex > 0)
							{
								// bo Height w Rows wyliczane jako połowa odległości podczas eksportu
								rowHeightSum += (5 * c_excelRowHeight);
							}
							
							// Rows whose Height reads as zero or less count at the default 300.
							for (int i = rowIndex - 1; i >= lastTableHeaderRowIndex; i--)
							{
								int tempHeight = xlSheet.Rows[i].Height;
								if (tempHeight <= 0)
								{
									tempHeight = c_excelRowHeight;
								}
								rowHeightSum += tempHeight;
							}

							// The break is set only once a heading row has been recorded;
							// measuring then restarts just below that heading.
							if (rowHeightSum >= c_excelPageHeight && firstRowOfCurrentPageIndex > 0)
							{
								xlSheet.Rows[firstRowOfCurrentPageIndex].PageBreak = true;
								lastTableHeaderRowIndex = firstRowOfCurrentPageIndex + 1;
							}

							// The heading row just written for the new function becomes the
							// candidate for the next break.
							firstRowOfCurrentPageIndex = rowIndex - 1;
						}

						// The species code sits in a two-row merged cell in column 0.
						speciesListInTable.Add(speciesCd);
						xlSheet.MergedCells.Add(rowIndex, 0, 2, 1);			// Komuroka w ktorej znajduje sie symbol gatunku
						xlSheet[rowIndex, 0].Value = speciesCd;				// Okresl symbol gatunku

						// The first species under a heading gets the styles with a medium top
						// line; the second assignment to the same cell is the one that stays.
						if (groupByForestFunction)
						{
							if (changeForestFunction)
							{
								xlSheet[rowIndex, 0].Style = xlMarginsTop2;	// Przypipisz styl .
								xlSheet[rowIndex, 0].Style = xlMarginsTop2;	// Przypipisz styl .
							}
							else
							{
								xlSheet[rowIndex, 0].Style = xlMargins;				// Przypipisz styl .
								xlSheet[rowIndex, 0].Style = xlMarginsLeft;			// Przypipisz styl .
							}
							xlSheet[rowIndex + 1, 0].Style = xlMargins;				// Przypipisz styl .
							xlSheet[rowIndex + 1, 0].Style = xlMarginsLeft;			// Przypipisz styl .
						}
						else
						{
							xlSheet[rowIndex, 0].Style = xlMarginsLeft;			// Przypipisz styl .
							xlSheet[rowIndex + 1, 0].Style = xlMarginsLeft;		// Przypipisz styl .
						}

						// Resets the species sums for all 23 categories and styles the 18 number
						// cells of both rows of the new pair.
						for (int i = 0; i < valuesSummaryRow.Length; i++)
						{
							valuesSummaryRow[i] = 0;
							coversSummaryRow[i] = 0;
							if (i < 18)
							{
								if (changeForestFunction)
								{
									xlSheet[rowIndex, 1 + i].Style = xlNoMarginsTop2;
								}
								else
								{
									xlSheet[rowIndex, 1 + i].Style = xlNoMargins;
								}
								xlSheet[rowIndex + 1, 1 + i].Style = xlNoMarginsInt;
							}
						}
					}

					string funcType = DBMFunctions.GetStringValue(dataRow["supergr_cat_name"], string.Empty).Trim();
					string areaType = DBMFunctions.GetStringValue(dataRow["area_type_cd"], string.Empty).Trim();
					
					double subAreaOfArod = DBMFunctions.GetDoubleValue(dataRow["sub_area"]);
					// On a new arod, both views are filtered to it and
					// CalculateSummaryOfMultiplication, given the storey-species view and the
					// arod's sub_area, yields the area and volume figures. Consecutive rows of the
					// same arod reuse these values.
					if (lastArodIntNum != currentArodIntNum)
					{
						taxDescAluAreaDataView.RowFilter = "arodes_int_num=" + currentArodIntNum;
						taxDescArodStoreySpeciesView.RowFilter = "arodes_int_num=" + currentArodIntNum;
						ReportUtils.CalculateSummaryOfMultiplication(taxDescArodStoreySpeciesView, subAreaOfArod, out taxDescAluArea, out taxDescAluVolume);
						lastArodIntNum = currentArodIntNum;
					}

					// Only these two land categories enter the table; rows in any other category
					// are logged and skipped.
					if (funcType == "grunty leśne zalesione" || funcType == "grunty leśne niezalesione")
					{
						int dataMatrixIntRowIndex = 0;
						string standStructCd;
						if (funcType == "grunty leśne zalesione")
						{
							standStructCd = DBMFunctions.GetStringValue(dataRow["stand_struct_cd"], string.Empty).Trim();
							// The stand structure codes KO, KDO and SP send the row to categories
							// 18–20; any other code falls back to the age of the storey.
							if (standStructCd == "KO")
							{
								dataMatrixIntRowIndex = 18;
							}
							else if (standStructCd == "KDO")
							{
								dataMatrixIntRowIndex = 19;
							}
							else if (standStructCd == "SP")
							{
								dataMatrixIntRowIndex = 20;
							}
							else
							{
								// A missing age is read as -1. Ages of zero or less are logged and
								// the row is skipped. For ages 1–100 the class is 5 + (age − 1) /
								// 10 in integer division: age 35 gives 5 + 3 = 8, which ends up in
								// sheet column 6, the "b" half of class II.
								int ageOfStoreyTree = DBMFunctions.GetInt32Value(dataRow["species_age"], -1);
								if (ageOfStoreyTree <= 0)
								{
									Logger.Debug("arodesIntNum={0}, standStructCd='{1}', speciesAge={2}", dataRow["arodes_int_num"], standStructCd, ageOfStoreyTree);
									continue;
								}
								else if (ageOfStoreyTree <= 100)
								{
									dataMatrixIntRowIndex = 5 + ((ageOfStoreyTree - 1) / 10);
								}
								else if (ageOfStoreyTree <= 120)
								{
									dataMatrixIntRowIndex = 15;
								}
								else if (ageOfStoreyTree <= 140)
								{
									dataMatrixIntRowIndex = 16;
								}
								else
								{
									dataMatrixIntRowIndex = 17;
								}
							}

							// Forested rows add their area to the forested total (21). The
							// lower-row value of 21 gets both the area figure and the volume, and
							// the volume also goes to slot 4, the "Przest." column.
							valuesSummaryRow[21] += subAreaOfArod;
							values_razem_fl[21] += subAreaOfArod;
							valuesCoverSummaryRow[21] += subAreaOfArod;
							coversSummaryRow[21] += taxDescAluArea;
							covers_razem_fl[21] += taxDescAluArea;
							coversCoverSummaryRow[21] += taxDescAluArea;
							coversSummaryRow[21] += taxDescAluVolume;
							covers_razem_fl[21] += taxDescAluVolume;
							coversCoverSummaryRow[21] += taxDescAluVolume;
							coversSummaryRow[4] += taxDescAluVolume;
							covers_razem_fl[4] += taxDescAluVolume;
							coversCoverSummaryRow[4] += taxDescAluVolume;

							// The running species total is written on every row, so later rows of
							// the same species overwrite the cell and the last write holds the
							// species sum.
							if (valuesSummaryRow[21] > 0)
							{
								dataMatrix.Set(rowIndex, 22, valuesSummaryRow[21]);
							}
							if (coversSummaryRow[21] > 0)
							{
								dataMatrix.Set(rowIndex + 1, 22, coversSummaryRow[21]);
							}
						}
						else if (funcType == "grunty leśne niezalesione")
						{
							// The non-forested category is chosen by area type first (PŁAZ, then
							// HAL or ZRĄB) and then by group category name, with everything else
							// in category 3.
							string grpCategoryName = DBMFunctions.GetStringValue(dataRow["grp_category_name"], string.Empty).Trim();
							if (areaType == "PŁAZ")
							{
								dataMatrixIntRowIndex = 0;
							}
							else if (areaType == "HAL" || areaType == "ZRĄB")
							{
								dataMatrixIntRowIndex = 1;
							}
							else if (grpCategoryName == "w prod.ubocznej")
							{
								dataMatrixIntRowIndex = 2;
							}
							else
							{
								dataMatrixIntRowIndex = 3;
							}

							// For non-forested rows the volume goes into the row's own category;
							// forested volume went to categories 21 and 4 above.
							coversSummaryRow[dataMatrixIntRowIndex] += taxDescAluVolume;
							covers_razem_fl[dataMatrixIntRowIndex] += taxDescAluVolume;
							coversCoverSummaryRow[dataMatrixIntRowIndex] += taxDescAluVolume;
						}
						
						// Every counted row adds its sub_area to the upper row and the area figure
						// to the lower row of its category, at all three total levels.
						valuesSummaryRow[dataMatrixIntRowIndex] += subAreaOfArod;
						values_razem_fl[dataMatrixIntRowIndex] += subAreaOfArod;
						valuesCoverSummaryRow[dataMatrixIntRowIndex] += subAreaOfArod;

						coversSummaryRow[dataMatrixIntRowIndex] += taxDescAluArea;
						covers_razem_fl[dataMatrixIntRowIndex] += taxDescAluArea;
						coversCoverSummaryRow[dataMatrixIntRowIndex] += taxDescAluArea;

						// The matrix column is the category index + 1, e.g. category 8 goes to
						// column 9.
						if (valuesSummaryRow[dataMatrixIntRowIndex] > 0)
						{
							int sqlRowIndex = 1 + dataMatrixIntRowIndex;
							dataMatrix.Set(rowIndex, sqlRowIndex, valuesSummaryRow[dataMatrixIntRowIndex]);
						}
						if (coversSummaryRow[dataMatrixIntRowIndex] > 0)
						{
							dataMatrix.Set(rowIndex + 1, 1 + dataMatrixIntRowIndex, coversSummaryRow[dataMatrixIntRowIndex]);
						}
						if (valuesSummaryRow[4] > 0)
						{
							dataMatrix.Set(rowIndex, 5, valuesSummaryRow[dataMatrixIntRowIndex]);
						}
						if (coversSummaryRow[4] > 0)
						{
							dataMatrix.Set(rowIndex + 1,  5, coversSummaryRow[4]);
						}

						// Category 22 collects every counted row, forested or not, and feeds the
						// overall total of the species, group and report.
						valuesSummaryRow[22] += subAreaOfArod;
						values_razem_fl[22] += subAreaOfArod;
						valuesCoverSummaryRow[22] += subAreaOfArod;

						coversSummaryRow[22] += taxDescAluArea;
						covers_razem_fl[22] += taxDescAluArea;
						coversCoverSummaryRow[22] += taxDescAluArea;

						coversSummaryRow[22] += taxDescAluVolume;
						covers_razem_fl[22] += taxDescAluVolume;
						coversCoverSummaryRow[22] += taxDescAluVolume;

						if (valuesSummaryRow[22] > 0)
						{
							dataMatrix.Set(rowIndex, 23, valuesSummaryRow[dataMatrixIntRowIndex]);
						}
						if (coversSummaryRow[22] > 0)
						{
							dataMatrix.Set(rowIndex + 1, 23, coversSummaryRow[dataMatrixIntRowIndex]);
						}

						#region Mapa gatunek = powierzchnia

						// The hashtables keep the species' latest running overall totals, area
						// rounded to 4 places and volume to whole units, for the percentage
						// shares.
						speciesAreaHTab[speciesCd] = PolishNumericFunctions.Round(valuesSummaryRow[22], 4);
						speciesVolumeHTab[speciesCd] = PolishNumericFunctions.Round(coversSummaryRow[22], 0);

						#endregion
					}
					else
					{
						Logger.Debug("arodesIntNum={0}, areaTypeCd='{1}', supergrCatName='{2}'", currentArodIntNum, areaType, funcType);
					}
				}

				// The loop closes a group only when the function changes, so the last group's
				// RAZEM pair is written here.
				if (dataTable.Rows.Count > 0 && speciesListInTable.Count > 0)
				{
					double areaCoverValue = CalculateValueSummary(speciesAreaHTab, 4);
					double volumeCoverValue = CalculateValueSummary(speciesVolumeHTab, 0);
					double maxAreaCoverPercentValue = -1;	// Max proc.udzaalu powierzchni danego gatunku 
					double maxVolumeCoverPercentValue = -1;	// Max proc.udzaalu miaszosci danego gatunku 
					double totalAreaCoverPercentValue = 0;	// Proc. udzial powirzchni gatunku do sumy wszystkich gatunkow 
					double totalVolumeCoverPercentValue = 0;// Proc. udzial miaznosci gatunku do sumy wszystkich gatunkow
					for (int i = 0; i < speciesListInTable.Count; i++)
					{
						string speciesName = speciesListInTable[i] as string;
						// Oblicz proc.udzial powierzchni danego gatunku 
						if (areaCoverValue > 0 && speciesAreaHTab.Contains(speciesName))
						{
							double areaCoverPercentValue = PolishNumericFunctions.Round((100 * (double)speciesAreaHTab[speciesName]) / areaCoverValue, 2);
							totalAreaCoverPercentValue += areaCoverPercentValue;
							if (areaCoverPercentValue > maxAreaCoverPercentValue) { maxAreaCoverPercentValue = areaCoverPercentValue; }
						}
						// Oblicz proc.udzial miaznosci danego gatunku 
						if (volumeCoverValue > 0 && speciesVolumeHTab.Contains(speciesName))
						{
							double volumeCoverPercentValue = PolishNumericFunctions.Round((100 * (double)speciesVolumeHTab[speciesName]) / volumeCoverValue, 2);
							totalVolumeCoverPercentValue += volumeCoverPercentValue;
							if (volumeCoverPercentValue > maxVolumeCoverPercentValue) { maxVolumeCoverPercentValue = volumeCoverPercentValue; }
						}
					}

					// Moves past the last species pair so the RAZEM pair does not overwrite it.
					rowIndex += 2;

					if (groupByForestFunction)
					{
						xlSheet.MergedCells.Add(tableStartRowIndex, 0, 2 + rowIndex - tableStartRowIndex, 1);
						xlSheet[rowIndex, 0].Style = xlMargins;
						xlSheet[rowIndex + 1, 0].Style = xlMargins;

						xlSheet.MergedCells.Add(rowIndex, 0, 2, 1);
						xlSheet[rowIndex, 0].Value = "RAZEM:";
						xlSheet[rowIndex, 0].Style = xlMarginsLeftRazem;
						xlSheet[rowIndex + 1, 0].Style = xlMarginsLeftRazem;

						for (int i = 0; i < 23; i++)
						{
							if (values_razem_fl[i] > 0)
							{
								dataMatrix.Set(rowIndex, 1 + i, values_razem_fl[i]);
							}
							if (covers_razem_fl[i] > 0)
							{
								dataMatrix.Set(rowIndex + 1, 1 + i, covers_razem_fl[i]);
							}
							if (i < 18)
							{
								xlSheet[rowIndex, 1 + i].Style = xlNoMarginsRazem;
								xlSheet[rowIndex + 1, 1 + i].Style = xlNoMarginsIntRazem;
							}
						}

						rowIndex += 2;

						// Measures the final group as on a function change. If it already reaches
						// the budget, a break goes at its heading row. Otherwise, when two more
						// default rows for the land lines would reach it, the break goes at the
						// last RAZEM row so the land lines start a new page.
						int rowHeightSum = 0;
						if (lastTableHeaderRowIndex > 0)
						{
							// bo Height w Rows wyliczane jako połowa odległości podczas eksportu
							rowHeightSum += (5 * c_excelRowHeight);
						}
						
						for (int i = rowIndex - 1; i >= lastTableHeaderRowIndex; i--)
						{
							int tempHeight = xlSheet.Rows[i].Height;
							if (tempHeight <= 0)
							{
								tempHeight = c_excelRowHeight;
							}
							rowHeightSum += tempHeight;
						}

						if (rowHeightSum >= c_excelPageHeight)
						{
							xlSheet.Rows[firstRowOfCurrentPageIndex].PageBreak = true;
						}
						else
						{
							rowHeightSum += (2 * c_excelRowHeight);

							if (rowHeightSum >= c_excelPageHeight)
							{
								xlSheet.Rows[rowIndex - 1].PageBreak = true;
							}
						}
					}
				}

				// The label spans columns 0–17. The area is stored in matrix column 22, so the
				// mapping below shows it in column 18 through the total; column 17 is covered by
				// the merge.
				xlSheet.MergedCells.Add(rowIndex, 0, 1, 18);
				xlSheet[rowIndex, 0].Value = "Grunty związane z gospodarką leśną:";
				xlSheet[rowIndex, 0].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 1].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 2].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 3].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 4].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 5].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 6].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 7].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 8].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 9].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 10].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 11].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 12].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 13].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 14].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 15].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 16].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 17].Style = xlMarginsLeftRazem;
				// Sums the area of land in the category 'związ.z gosp.leśną' for the same scope
				// and afforestation filter as the table.
				double area_ForestCoverFunction = getGruntyZwiazaneZGospodarkaLesna(countyCd, districtCd, municipalityCd, communityCd,
																					forAfforestation, m_baseManager);
				dataMatrix.Set(rowIndex, 22, area_ForestCoverFunction);
				xlSheet[rowIndex, 18].Style = xlNoMargins;
				rowIndex++;
				xlSheet.MergedCells.Add(rowIndex, 0, 1, 18);
				xlSheet[rowIndex, 0].Value = "Inne grunty:";
				xlSheet[rowIndex, 0].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 1].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 2].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 3].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 4].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 5].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 6].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 7].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 8].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 9].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 10].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 11].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 12].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 13].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 14].Style = xlMarginsLeftRazem;
				xlSheet[rowIndex, 15].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 16].Style = xlMarginsLeftRazem; xlSheet[rowIndex, 17].Style = xlMarginsLeftRazem;
				// Sums the area of land whose area type has TYPE_FL 'N', using the same scope
				// rules.
				double area_OtherGround = getInneGrunty(countyCd, districtCd, municipalityCd, communityCd, forAfforestation, m_baseManager);
				dataMatrix.Set(rowIndex, 22, area_OtherGround);
				xlSheet[rowIndex, 18].Style = xlNoMarginsRazem;
				rowIndex++;
				// The OGÓŁEM pair gets a double top line and a medium bottom line to close the
				// table.
				XLStyle xlMarginsLeftRazemLine = xlMarginsLeftRazem.Clone() as XLStyle;
				xlMarginsLeftRazemLine.BorderTop = XLLineStyleEnum.Double;
				xlMarginsLeftRazemLine.BorderBottom = XLLineStyleEnum.Medium;
				xlSheet.MergedCells.Add(rowIndex, 0, 2, 1);
				xlSheet[rowIndex, 0].Value = "OGÓŁEM:";
				xlSheet[rowIndex, 0].Style = xlMarginsLeftRazemLine;
				xlSheet[rowIndex + 1, 0].Style = xlMarginsLeftRazemLine;
				if (groupByForestFunction)
				{
					xlSheet[rowIndex, 0].Style = xlMarginsLeftRazemLine;
					xlSheet[rowIndex + 1, 0].Style = xlMarginsLeftRazemLine;
				}

				XLStyle xlNoMarginsRazemTop6 = xlNoMarginsRazem.Clone() as XLStyle;
				xlNoMarginsRazemTop6.BorderTop = XLLineStyleEnum.Double;

				XLStyle xlNoMarginsIntRazemBot2 = xlNoMarginsIntRazem.Clone() as XLStyle;
				xlNoMarginsIntRazemBot2.BorderBottom = XLLineStyleEnum.Medium;

				XLStyle xlNoMarginsReal1RazemBot2 = xlNoMarginsReal1Razem.Clone() as XLStyle;
				xlNoMarginsReal1RazemBot2.BorderBottom = XLLineStyleEnum.Medium;

				// Report-wide totals for all categories. Only the overall category (22) also
				// includes the two land areas, and it is written only when that sum is positive.
				for (int i = 0; i < 23; i++)
				{
					if (i == 22)
					{
						if (valuesCoverSummaryRow[i] + area_ForestCoverFunction + area_OtherGround > 0)
						{
							dataMatrix.Set(rowIndex, 1 + i, valuesCoverSummaryRow[i] + area_ForestCoverFunction + area_OtherGround);
						}
					}
					else if (valuesCoverSummaryRow[i] > 0)
					{
						dataMatrix.Set(rowIndex, 1 + i, valuesCoverSummaryRow[i]);
					}
					if (coversCoverSummaryRow[i] > 0)
					{
						dataMatrix.Set(rowIndex + 1, 1 + i, coversCoverSummaryRow[i]);
					}
					if (i < 18)
					{
						xlSheet[rowIndex, 1 + i].Style = xlNoMarginsRazemTop6;
						xlSheet[rowIndex + 1, 1 + i].Style = xlNoMarginsIntRazemBot2;
					}
				}

				// Translates each recorded sheet row from category columns to sheet columns,
				// writing only positive results so that empty categories leave blank cells.
				foreach(KeyValuePair<int, SortedList<int, double>> kv in dataMatrix.All())
				{
					// Sheet column 1 is the sum of the four non-forested categories (matrix
					// columns 1–4).
					double result = dataMatrix.GetSum(kv.Key, new int[] { 1,2,3,4 });
					if (result > 0)
					{
						xlSheet[kv.Key, 1].Value = result;
					}

					
					// Matrix columns 5–15 map one to one onto sheet columns 2–12: the "Przest."
					// slot followed by the ten a/b age-class halves.
					result = dataMatrix.Get(kv.Key, 5);
					if (result > 0)
					{
						xlSheet[kv.Key, 2].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 6);
					if (result > 0)
					{
						xlSheet[kv.Key, 3].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 7);
					if (result > 0)
					{
						xlSheet[kv.Key, 4].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 8);
					if (result > 0)
					{
						xlSheet[kv.Key, 5].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 9);
					if (result > 0)
					{
						xlSheet[kv.Key, 6].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 10);
					if (result > 0)
					{
						xlSheet[kv.Key, 7].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 11);
					if (result > 0)
					{
						xlSheet[kv.Key, 8].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 12);
					if (result > 0)
					{
						xlSheet[kv.Key, 9].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 13);
					if (result > 0)
					{
						xlSheet[kv.Key, 10].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 14);
					if (result > 0)
					{
						xlSheet[kv.Key, 11].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 15);
					if (result > 0)
					{
						xlSheet[kv.Key, 12].Value = result;
					}
					// Sheet column 13 ("VI i st.") sums the three classes above age 100.
					result = dataMatrix.GetSum(kv.Key, new int[] { 16, 17, 18 });
					if (result > 0)
					{
						xlSheet[kv.Key, 13].Value = result;
					}
					// KO, KDO and SP go to sheet columns 14–16.
					result = dataMatrix.Get(kv.Key, 19);
					if (result > 0)
					{
						xlSheet[kv.Key, 14].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 20);
					if (result > 0)
					{
						xlSheet[kv.Key, 15].Value = result;
					}
					result = dataMatrix.Get(kv.Key, 21);
					if (result > 0)
					{
						xlSheet[kv.Key, 16].Value = result;
					}
					// The forested total goes to "R-m", column 17.
					result = dataMatrix.Get(kv.Key, 22);
					if (result > 0)
					{
						xlSheet[kv.Key, 17].Value = result;
					}
					
					// Column 18 adds the non-forested categories to the forested total; e.g. 2.0
					// non-forested and 8.5 forested give 10.5.
					result = dataMatrix.GetSum(kv.Key, new int[] { 1, 2, 3, 4, 22 });
					if (result > 0)
					{
						xlSheet[kv.Key, 18].Value = result;
					}
				}
				// The grand total "Ogółem" also counts the two land rows above it; "R-m" stays forest only.
				double grandTotal = dataMatrix.GetSum(rowIndex, new int[] { 1, 2, 3, 4, 22 }) + area_ForestCoverFunction + area_OtherGround;
				// Replaces the column-18 value that the loop above wrote for the OGÓŁEM row.
				if (grandTotal > 0)
				{
					xlSheet[rowIndex, 18].Value = grandTotal;
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				throw;
			}
			catch (Exception e)
			{
				Logger.Error("GenerateExcel(): " + e.GetType(), e);

				return "Błąd przy generowaniu raportu 'Powierzchniowa i miąższościowa tabela'!";
			}
			return String.Empty;
		}

		public static double getGruntyZwiazaneZGospodarkaLesna(string countyCd, string districtCd, string municipalityCd,
															 string communityCd, bool forAfforestation, IDBMBaseManager baseManager)
		{
			// The inner query lists each distinct pair of arod number and sub_area once through
			// GROUP BY, and the outer SUM adds those areas, so an arod reached through several
			// parcels counts only once.
			string selectCommand = string.Empty;
			string baseSelect = "SELECT SUM(SUB_AREA) FROM (" +	// Uwaga Rozwiazanie zastowane ze wzgledy na nie mozliwosc robienia subquery w selectach FoxProa
									"SELECT F_SUBAREA.ARODES_INT_NUM, F_SUBAREA.SUB_AREA\r\nFROM \r\n" +
										"(((((F_PARCEL  \r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_SUBAREA ON F_SUBAREA.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AREA_TYPE_DIC ON F_AREA_TYPE_DIC.AREA_TYPE_CD = F_SUBAREA.AREA_TYPE_CD)\r\n" +	// Uwaga nie filtruje po F_SUBAREA.TYPE_CD=3 - zle zaindeksowane komunikacyjne warstwy ()
									"WHERE F_AREA_TYPE_DIC.supergr_cat_name = 'związ.z gosp.leśną'" + (forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION = True " : String.Empty);
			// Applies the same scope codes as getSelectCommand: none for "0000", TEMP_RAPORT for
			// "9999", parcel codes otherwise.
			switch (communityCd)
			{
				case "0000":
					selectCommand = baseSelect;
					break;
				case "9999":
					selectCommand = baseSelect + " AND F_ARODES.TEMP_RAPORT = 1";
					break;
				default:
					selectCommand = string.Format(baseSelect +
												  "AND F_PARCEL.county_cd={0}\r\n" +
												  "    AND F_PARCEL.district_cd={1}\r\n" +
												  "    AND F_PARCEL.municipality_cd={2}\r\n" +
												  "    AND F_PARCEL.community_cd={3}",
												 baseManager.StringToSql(countyCd), baseManager.StringToSql(districtCd),
												 baseManager.StringToSql(municipalityCd), baseManager.StringToSql(communityCd));
					break;
			}
			selectCommand +=
					" GROUP BY F_SUBAREA.ARODES_INT_NUM, F_SUBAREA.SUB_AREA) AS T";
			// SUM over no rows returns DBNull, which becomes 0.
			object result = baseManager.Connection.ExecuteScalar(selectCommand);
			if (result == DBNull.Value) { return 0; }
			return System.Convert.ToDouble(result);
		}

		public static double getInneGrunty(string countyCd, string districtCd, string municipalityCd, string communityCd, bool forAfforestation, 
										   IDBMBaseManager baseManager)
		{
			// Same structure as getGruntyZwiazaneZGospodarkaLesna, but it selects area types whose
			// TYPE_FL is 'N'.
			string selectCommand = string.Empty;
			string baseSelect = "SELECT SUM(SUB_AREA) FROM (" +	// Uwaga Rozwiazanie zastowane ze wzgledy na nie mozliwosc robienia subquery w selectach FoxProa
									"SELECT F_SUBAREA.ARODES_INT_NUM, F_SUBAREA.SUB_AREA\r\nFROM \r\n" + 
										"(((((F_PARCEL  \r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_SUBAREA ON F_SUBAREA.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AREA_TYPE_DIC ON F_AREA_TYPE_DIC.AREA_TYPE_CD = F_SUBAREA.AREA_TYPE_CD)\r\n" +	// Uwaga nie filtruje po F_SUBAREA.TYPE_CD=3 - zle 
																	//   zaindeksowane komunikacyjne warstwy ()
									"WHERE F_AREA_TYPE_DIC.TYPE_FL='N'" + (forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION = True " : String.Empty);
			switch (communityCd)
			{
				case "0000":
					selectCommand = baseSelect;
					break;
				case "9999":
					selectCommand = baseSelect + " AND F_ARODES.TEMP_RAPORT = 1";
					break;
				default:
					selectCommand =
						string.Format(baseSelect +
												  "AND F_PARCEL.county_cd={0}\r\n" +
												  "    AND F_PARCEL.district_cd={1}\r\n" +
												  "    AND F_PARCEL.municipality_cd={2}\r\n" +
												  "    AND F_PARCEL.community_cd={3}", baseManager.StringToSql(countyCd), baseManager.StringToSql(districtCd),
												 baseManager.StringToSql(municipalityCd), baseManager.StringToSql(communityCd));
					break;
			}
			selectCommand +=
					" GROUP BY F_SUBAREA.ARODES_INT_NUM, F_SUBAREA.SUB_AREA) AS T";
			// No matching rows give DBNull, which becomes 0.
			object result = baseManager.Connection.ExecuteScalar(selectCommand);
			if (result == DBNull.Value) { return 0; }
			return System.Convert.ToDouble(result);
		}

		/// <summary>
		/// Metoda oblicza sume wszystkich wzgledem danego miejsca po przecinku
		/// </summary>
		/// <param name="valueHTab">Mapa wartosci</param>
		/// <param name="decimalPlaces">ile miejsc po przecinku uwzglednic</param>
		/// <returns></returns>
		static private double CalculateValueSummary(Hashtable valueHTab, int decimalPlaces)
		{
			// Rounds each value before adding and rounds the total again. For example, 1.23456 and
			// 2.00004 at 4 places become 1.2346 + 2.0000 = 3.2346; an empty table gives 0.
			double result = 0;
			foreach (double value in valueHTab.Values)
			{
				result += PolishNumericFunctions.Round(value, decimalPlaces);
			}
			return PolishNumericFunctions.Round(result, decimalPlaces);
		}
	}
}
