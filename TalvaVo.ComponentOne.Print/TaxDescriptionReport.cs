/*
 * Builds an Excel sheet for the forest taxation description report. It starts from a
 * CommunityReportDataSet and adds per-subarea database queries. Construction first runs Prepare,
 * which writes a rotation age into F_SUBAREA, and then only logs if the "reportDataSettings"
 * section is missing. GenerateExcel writes a title and a subtitle (through getSubTitleText and the
 * name lookups), then the column header (GenerateExcelTableHeader), then one block of rows per
 * subarea row. Merges for each block are queued as MergeCellItem objects and applied only after a
 * possible legend row with a page break has been inserted. rowTotal writes subtotal and
 * grand-total rows using styles that GenerateExcel stores in fields before the first call.
 */
using C1.C1Excel;
using C1.Win.C1Preview;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TalvaVo.ComponentOne.Print;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Windows;
using System.Configuration;
using System.Drawing.Printing;
using TalvaVo.Logging;
using TalvaVo.MathematicUtils;
using TalvaVo.Windows.Components;
namespace TalvaVo.ComponentOne.Print
{
	internal class TaxDescriptionReport
	{
		/// <summary>
		/// A merge request held back until a subarea block is finished. x is the first row, y the
		/// first column, mergeCellsX the row count and mergeCellsY the column count, matching how
		/// they are passed to MergedCells.Add. Queuing them lets GenerateExcel add one to every row
		/// when a legend row is inserted above the block.
		/// </summary>
		private class MergeCellItem
		{
			public int x;

			public int y;

			public int mergeCellsX;

			public int mergeCellsY;

			public MergeCellItem(int x, int y, int mergeCellsX, int mergeCellsY)
			{
				this.x = x;
				this.y = y;
				this.mergeCellsX = mergeCellsX;
				this.mergeCellsY = mergeCellsY;
			}
		}

		public const string REPORT_NAME = "Opis taksacyjny";

		/// <summary>
		/// Page-size threshold in sheet rows. When a finished block ends more than this many rows
		/// past the last inserted page break, a legend row with a page break is inserted in front
		/// of that block.
		/// </summary>
		public const int EXCEL_ROWS_PER_PAGE = 36;

		public const int EXCEL_FIRST_VIRTUAL_PAGE_BREAK = 0;

		/// <summary>
		/// Scales each COLUMN_WIDTHS entry to the integer column width. For example, the
		/// description column gets 50.0 × 50 = 2500.
		/// </summary>
		private const double EXCEL_WIDTH_FACTOR = 50.0;

		/// <summary>
		/// Number of sheet columns, 0 to 20. COLUMN_WIDTHS, the header layout, the title merges and
		/// rowTotal all assume this count.
		/// </summary>
		private const int COLUMN_COUNT = 21;

		private const string DOCUMENT_FONT_NAME = "Arial Narrow";

		/// <summary>
		/// Relative widths indexed by column. Index 2 is by far the widest because it holds the
		/// wrapped description and special-area text.
		/// </summary>
		private static readonly double[] COLUMN_WIDTHS = new double[COLUMN_COUNT]
		{
			14.0,
			14.0,
			50.0,
			15.0,
			13.0,
			13.0,
			13.0,
			13.0,
			13.0,
			13.0,
			12.0,
			15.0,
			15.0,
			15.0,
			20.0,
			16.0,
			13.0,
			13.0,
			13.0,
			13.0,
			13.0
		};

		private const string c_bottomTopMarginUnit = "20mm";

		private const string c_defaultDocumentPadding = "1mm";

		private const int c_excelPageHeight = 14000;

		private const int c_excelRowHeight = 300;

		private const int c_excelTableHeaderHeight = 2000;

		/// <summary>
		/// {0} is replaced through string.Format with the subarea's arodes_int_num. Protection
		/// categories come back in rank order and are joined into the "O:" part of the description.
		/// </summary>
		private const string c_selectArodCategorySqlTemplate = "SELECT PROT_CATEGORY_CD, PROT_RANK_ORDER FROM F_AROD_CATEGORY WHERE ARODES_INT_NUM={0} ORDER BY PROT_RANK_ORDER";

		private const string c_selectArodCueSqlTemplate = "SELECT FAC.measure_cd, FAC.cutting_area, FAC.large_timber_perc, FAC.urgency, FAC.proc_area, FAC.large_timber_value , FAC.large_timber_value_net  FROM F_AROD_CUE FAC WHERE FAC.arodes_int_num={0} ORDER BY FAC.cue_rank_order, FAC.measure_cd";

		private const string c_selectArodGoalSqlTemplate = "SELECT FAG.goal_rank_order, FAG.species_cd FROM F_AROD_GOAL FAG WHERE FAG.arodes_int_num={0} ORDER BY FAG.goal_rank_order";

		/// <summary>
		/// The LEFT JOIN yields every special area at least once, even one without species. Its
		/// species columns are then null, so SPECIES_CD converts to an empty string and
		/// GenerateExcel skips the species text for that row.
		/// </summary>
		private const string c_selectArodSpecAreaSpeciesSpareaSqlTemplate = "SELECT FASA.AROD_SPAREA_ORDER, FASA.SPECIAL_AREA_CD, FASA.LOCATION_CD, FASA.SPECIAL_AREA, FASA.SPECIAL_AREA_NUM, FSS.SP_RANK_ORDER, FSS.SPECIES_CD, FSS.SP_AGE FROM F_AROD_SPEC_AREA FASA LEFT JOIN F_SPECIES_SPAREA FSS ON (FASA.ARODES_INT_NUM=FSS.ARODES_INT_NUM AND FASA.AROD_SPAREA_ORDER=FSS.AROD_SPAREA_ORDER) WHERE FASA.ARODES_INT_NUM={0} ORDER BY FASA.AROD_SPAREA_ORDER, FSS.SP_RANK_ORDER";

		private const string c_selectArodStandPecSqlTemplate = "SELECT FOREST_PEC_CD, PEC_RANK_ORDER FROM F_AROD_STAND_PEC WHERE ARODES_INT_NUM={0} ORDER BY PEC_RANK_ORDER";

		/// <summary>
		/// Set to white in the constructor and used as the background of every header style.
		/// </summary>
		private Color m_headerBackColor;

		/// <summary>
		/// Supplies the Connection for every query in this class and the StringToSql quoting used
		/// in the name lookups.
		/// </summary>
		private IDBMBaseManager m_baseManager;

		private CommunityReportDataSet m_communityReportDataSet;

		private PrintDocument2PreviewDialog m_printPreviewDialog;

		private string m_countyCd;

		private string m_districtCd;

		private string m_municipalityCd;

		private string m_communityCd;

		private string m_communityName;

		private double m_totalMaxM3;

		private double m_totalRealVolume;

		private double[] m_totalAreaTab;

		/// <summary>
		/// These three total styles are assigned inside GenerateExcel only when there is at least
		/// one subarea row, and rowTotal reads them. rowTotal is therefore only valid after that
		/// assignment, which is the only place it is called from.
		/// </summary>
		private XLStyle textStyleTotal;

		private XLStyle numericPowStyleTotal;

		private XLStyle numericStyleTotal;

		/// <summary>
		/// Prepare runs before any configuration handling, so constructing the report already
		/// issues UPDATE statements against F_SUBAREA.
		/// </summary>
		public TaxDescriptionReport(IDBMBaseManager baseManager)
		{
			m_baseManager = baseManager;
			m_headerBackColor = Color.White;
			m_printPreviewDialog = null;
			m_totalAreaTab = new double[3];
			m_totalMaxM3 = 0.0;
			m_totalRealVolume = 0.0;
			// Prepare is outside the try block, so a database error there propagates out of the
			// constructor. A configuration error below is only logged.
			Prepare();
			try
			{
				System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
				if (configuration != null)
				{
					// The section is only checked for null, so a section of a different type (the
					// as-cast gives null) is logged the same way as a missing one.
					ReportDataSection reportDataSection = configuration.GetSection("reportDataSettings") as ReportDataSection;
					if (reportDataSection == null)
					{
						Logger.Debug("TaxDescriptionReport(...) - Brak sekcji konfiguracji.");
					}
				}
				else
				{
					Logger.Debug("TaxDescriptionReport(...) - Brak pliku konfiguracji.");
				}
			}
			catch (Exception ex)
			{
				Logger.Error("TaxDescriptionReport(...)", ex);
			}
		}

		/// <summary>
		/// Reads the object name from the first F_PARAMETER row, then picks the subtitle by
		/// community code. "9999" gives an empty subtitle and "0000" gives the object name. Any
		/// other code gives a province, district, municipality and community line, with each name
		/// looked up in its own table and each code shown in parentheses.
		/// </summary>
		private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
		{
			string objectName = string.Empty;
			// Only the third selected column, ObjectFullName, is read. The query runs even when
			// the community code does not use it.
			string sql = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
			DataTable dataTable = new DataTable();
			m_baseManager.Connection.Fill(sql, dataTable);
			using (IDataReader reader = new DataTableReader(dataTable))
			{
				// Only the first row counts, and a null name becomes an empty string.
				if (reader.Read())
				{
					objectName = (reader.IsDBNull(2) ? string.Empty : reader.GetString(2));
				}
			}
			switch (communityCd)
			{
			default:
				return $"Woj. {GetCountyName(countyCd)} ({countyCd}) Powiat {GetDistrictName(countyCd, districtCd)} ({districtCd}) Gmina {GetMunicipalityName(countyCd, districtCd, municipalityCd)} ({municipalityCd}) Obr.ew. {communityName} ({communityCd})";
			case "9999":
				return string.Empty;
			case "0000":
				return $"dla obiektu {objectName}.";
			}
		}

		/// <summary>
		/// Looks up a county name by code, using StringToSql to build the literal. No row or a DB
		/// null gives an empty string; otherwise the value is trimmed. GetDistrictName and
		/// GetMunicipalityName follow the same pattern with longer keys.
		/// </summary>
		private string GetCountyName(string countCd)
		{
			object value = m_baseManager.Connection.ExecuteScalar($"SELECT COUNTY_NAME FROM F_COUNTY WHERE COUNTY_CD = {m_baseManager.StringToSql(countCd)}");
			if (value != null && value != DBNull.Value)
			{
				return value.ToString().Trim();
			}
			return "";
		}

		/// <summary>
		/// The district is found by the county and district code pair, since district codes are
		/// only unique within a county.
		/// </summary>
		private string GetDistrictName(string countCd, string districtCd)
		{
			object value = m_baseManager.Connection.ExecuteScalar($"SELECT DISTRICT_NAME FROM F_DISTRICT WHERE COUNTY_CD = {m_baseManager.StringToSql(countCd)} AND DISTRICT_CD = {m_baseManager.StringToSql(districtCd)} ");
			if (value != null && value != DBNull.Value)
			{
				return value.ToString().Trim();
			}
			return "";
		}

		/// <summary>
		/// The municipality key is county, district and municipality code together.
		/// </summary>
		private string GetMunicipalityName(string countCd, string districtCd, string municipalityCd)
		{
			object value = m_baseManager.Connection.ExecuteScalar($"SELECT MUNICIPALITY_NAME FROM F_MUNICIPALITY WHERE COUNTY_CD = {m_baseManager.StringToSql(countCd)} AND DISTRICT_CD = {m_baseManager.StringToSql(districtCd)} AND MUNICIPALITY_CD = {m_baseManager.StringToSql(municipalityCd)} ");
			if (value != null && value != DBNull.Value)
			{
				return value.ToString().Trim();
			}
			return "";
		}

		/// <summary>
		/// Fills xSheet with the whole report and returns an empty string on success. Any exception
		/// except ThreadAbortException is logged and turned into the returned error message,
		/// leaving a partly filled sheet. With no subarea rows, only the title, subtitle and header
		/// are written: no totals and no legend. Each subarea becomes a block of at least three
		/// rows. Columns 3–13 hold storeys and species, columns 14–17 hold planned measures (cues),
		/// and column 2 holds the description and special areas.
		/// </summary>
		public string GenerateExcel(XLSheet xSheet, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
		{
			int index = 0;
			int columnCount = COLUMN_COUNT;
			StyleEngine styleEngine = new StyleEngine(xSheet.Book);
			xSheet.DefaultRowHeight = c_excelRowHeight;
			xSheet.Name = "OT";
			xSheet.PrintSettings.PaperKind = PaperKind.A4;
			xSheet.PrintSettings.Landscape = true;
			// Scales the printout so all 21 columns fit across one landscape page.
			xSheet.PrintSettings.FitPagesAcross = 1;
			xSheet.PrintSettings.MarginTop = 0.8;
			xSheet.PrintSettings.MarginLeft = 0.5;
			xSheet.PrintSettings.MarginRight = 0.4;
			xSheet.PrintSettings.MarginBottom = 0.4;
			try
			{
				for (index = 0; index < columnCount; index++)
				{
					// The width is truncated to an integer. For example, 14.0 × 50.0 gives 700.
					xSheet.Columns[index].Width = (int)(COLUMN_WIDTHS[index] * EXCEL_WIDTH_FACTOR);
				}
				XLStyle titleStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 16f, bold: true, italic: false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, Color.White, Color.Black, "@", wordWrap: false);
				XLStyle subTitleStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 8f, bold: false, italic: false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center, Color.White, Color.Black, "@", wordWrap: false);
				int lastPageBreakRow = 0;
				int rowIndex = 0;
				// MergedCells.Add takes the first row, the first column, the row count and the
				// column count, so this merges two rows across all columns for the title.
				xSheet.MergedCells.Add(rowIndex, 0, 2, columnCount);
				xSheet[rowIndex, 0].Value = "Opis taksacyjny";
				// The style is set on every cell of the merged area so that the font and borders
				// apply across the whole merge, not only its top-left cell.
				for (index = 0; index < columnCount; index++)
				{
					xSheet[rowIndex, index].Style = titleStyle;
					xSheet[rowIndex + 1, index].Style = titleStyle;
				}
				rowIndex += 2;
				xSheet.MergedCells.Add(rowIndex, 0, 2, columnCount);
				xSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
				for (index = 0; index < columnCount; index++)
				{
					xSheet[rowIndex, index].Style = subTitleStyle;
					xSheet[rowIndex + 1, index].Style = subTitleStyle;
				}
				rowIndex += 2;
				// The starting row is passed by value before the ref parameter is overwritten. On
				// return rowIndex points to the first data row, five rows after the header start.
				GenerateExcelTableHeader(xSheet, styleEngine, rowIndex, ref rowIndex);
				int subareaCount = communityReportDataSet.TaxDescSubareaTable.Rows.Count;
				if (subareaCount > 0)
				{
					// numericPowStyle is the base data style. The clones below change only the
					// format or the bottom border, so the base and each variant stay independent
					// objects.
					XLStyle numericPowStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7f, bold: false, italic: false, XLAlignHorzEnum.Right, XLAlignVertEnum.Top, Color.White, Color.Black, "0.0000", wordWrap: false);
					XLStyle integerStyle = (XLStyle)numericPowStyle.Clone();
					integerStyle.Format = "0";
					XLStyle numeric2Style = (XLStyle)numericPowStyle.Clone();
					numeric2Style.Format = "0.00";
					XLStyle numeric1Style = (XLStyle)numericPowStyle.Clone();
					numeric1Style.Format = "0.0";
					XLStyle centerTextStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7f, bold: false, italic: false, XLAlignHorzEnum.Center, XLAlignVertEnum.Top, Color.White, Color.Black, "@", wordWrap: false);
					XLStyle wrapTextStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7f, bold: false, italic: false, XLAlignHorzEnum.Center, XLAlignVertEnum.Top, Color.White, Color.Black, "", wordWrap: false);
					wrapTextStyle.AlignHorz = XLAlignHorzEnum.Left;
					wrapTextStyle.WordWrap = true;
					styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, 7f, bold: false, italic: false, XLAlignHorzEnum.Left, XLAlignVertEnum.Top, Color.White, Color.Black, "@", wordWrap: false);
					styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 8f, bold: true, italic: false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center, Color.White, Color.Black, "@", wordWrap: false);
					XLStyle doubleBorderStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Double, XLLineStyleEnum.Thin, 7f, bold: true, italic: false, XLAlignHorzEnum.Right, XLAlignVertEnum.Center, Color.White, Color.Black, "0.00", wordWrap: false);
					XLStyle doubleBorderIntegerStyle = (XLStyle)doubleBorderStyle.Clone();
					doubleBorderIntegerStyle.Format = "0";
					styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 8f, bold: true, italic: false, XLAlignHorzEnum.Center, XLAlignVertEnum.Top, Color.White, Color.Black, "@", wordWrap: false);
					// The legend style is plain 7 pt Arial with no borders. It is used for the
					// legend text written before page breaks and at the end of the sheet.
					XLStyle legendStyle = new XLStyle(xSheet.Book);
					legendStyle.Font = new Font("Arial", 7f);
					legendStyle.AlignHorz = XLAlignHorzEnum.Left;
					// The bottom variants add a medium bottom border and are applied to the last
					// row of each subarea block to visually close it.
					XLStyle bottomCenterTextStyle = (XLStyle)centerTextStyle.Clone();
					bottomCenterTextStyle.BorderBottom = XLLineStyleEnum.Medium;
					XLStyle bottomNumericPowStyle = (XLStyle)numericPowStyle.Clone();
					bottomNumericPowStyle.BorderBottom = XLLineStyleEnum.Medium;
					XLStyle bottomWrapTextStyle = (XLStyle)wrapTextStyle.Clone();
					bottomWrapTextStyle.BorderBottom = XLLineStyleEnum.Medium;
					XLStyle bottomIntegerStyle = (XLStyle)integerStyle.Clone();
					bottomIntegerStyle.BorderBottom = XLLineStyleEnum.Medium;
					XLStyle bottomNumeric2Style = (XLStyle)numeric2Style.Clone();
					bottomNumeric2Style.BorderBottom = XLLineStyleEnum.Medium;
					// These are stored in fields rather than locals because rowTotal, a separate
					// method, applies them to subtotal and grand-total rows.
					numericPowStyleTotal = styleEngine.getStyle(XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, XLLineStyleEnum.Medium, 7f, bold: true, italic: false, XLAlignHorzEnum.Right, XLAlignVertEnum.Top, Color.White, Color.Black, "0.0000", wordWrap: false);
					numericStyleTotal = (XLStyle)numericPowStyleTotal.Clone();
					numericStyleTotal.Format = "0";
					textStyleTotal = (XLStyle)numericPowStyleTotal.Clone();
					textStyleTotal.Format = "@";
					textStyleTotal.AlignHorz = XLAlignHorzEnum.Left;
					// Holds this subarea's deferred merges. It is cleared at the start of every
					// subarea and applied after the page-break decision.
					List<MergeCellItem> mergeCells = new List<MergeCellItem>();
					DataTable cueTable = communityReportDataSet.TaxDescArodCueTable;
					DataTable goalTable = communityReportDataSet.TaxDescArodGoalTable;
					DataTable specAreaTable = communityReportDataSet.ArodSpecAreaSpeciesSpareaTable;
					DataTable categoryTable = communityReportDataSet.TaxDescArodCategoryTable;
					DataView damageDegreeView = new DataView(communityReportDataSet.DamageDegrDicTable);
					damageDegreeView.Sort = "DAMAGE_DEGREE_CD";
					// startRow is the first row of the current block and storeyStartRow is the
					// first row of the current storey. maxRow is the exclusive end row of the
					// latest block; it only grows, because blocks are written top to bottom.
					int startRow = rowIndex;
					int storeyStartRow = rowIndex;
					int storeyRowCount = 0;
					int maxRow = 0;
					double[] totalAreas = new double[3];
					for (index = 0; index < totalAreas.Length; index++)
					{
						totalAreas[index] = 0.0;
					}
					// The forest* counters are reset at every forest-address change and feed the
					// "Razem:" rows. The total* counters run over the whole report and feed the
					// final "Ogółem:" row.
					double forestArea = 0.0;
					double totalArea = 0.0;
					int forestVolume = 0;
					int totalVolume = 0;
					int forestCueGross = 0;
					int totalCueGross = 0;
					int forestCueNet = 0;
					int totalCueNet = 0;
					// Sorting by storey rank and then species rank keeps all species of a storey
					// adjacent. The storey-change detection below depends on that to merge each
					// storey's cells correctly.
					DataView storeySpeciesView = new DataView(communityReportDataSet.TaxDescArodStoreySpeciesTable);
					DataView protectedAreaView = new DataView(communityReportDataSet.TempArodessSetTable);
					storeySpeciesView.Sort = "storey_rank_order, species_rank_order";
					// The grouping key is the first 17 characters of adress_forest. A shorter
					// value makes Substring throw, which the outer catch turns into the error
					// message.
					string previousForestAddress = communityReportDataSet.TaxDescSubareaTable.Rows[0]["adress_forest"].ToString().Substring(0, 17);
					for (int i = 0; i < subareaCount; i++)
					{
						mergeCells.Clear();
						System.Data.DataRow subareaRow = communityReportDataSet.TaxDescSubareaTable.Rows[i];
						string forestAddress = subareaRow["adress_forest"].ToString().Substring(0, 17);
						// A "Razem:" row is written whenever the key differs from the previous
						// row's key. Subareas sharing a key must therefore be adjacent in
						// TaxDescSubareaTable to get a single subtotal per group.
						if (previousForestAddress != forestAddress)
						{
							previousForestAddress = forestAddress;
							rowTotal(xSheet, rowIndex, "Razem:", forestArea, forestVolume, forestCueGross, forestCueNet);
							forestArea = 0.0;
							forestVolume = 0;
							forestCueGross = 0;
							forestCueNet = 0;
							rowIndex++;
						}
						bool hasIncrementRows = false;
						int storeyEndRow = 0;
						int cueEndRow = 0;
						startRow = rowIndex;
						storeyStartRow = rowIndex;
						// The unboxing cast requires the column to hold an Int32. This value is
						// also spliced into every per-subarea query and RowFilter below.
						int arodesIntNum = (int)subareaRow["arodes_int_num"];
						string compartAddress = subareaRow["compart_adress"].ToString();
						// Only addresses ending in "-00" are shortened. For example, "12 a-00"
						// loses the suffix to "12 a" and then its spaces to "12a". Other addresses
						// are printed unchanged.
						if (compartAddress.EndsWith("-00"))
						{
							compartAddress = compartAddress.Substring(0, compartAddress.Length - 3).Replace(" ", "");
						}
						xSheet[startRow, 0].Value = compartAddress;
						// A null area counts as 0. The rounded value is printed with four decimals
						// and added to both area sums.
						double subArea = (subareaRow["sub_area"] != DBNull.Value) ? PolishNumericFunctions.Round((double)subareaRow["sub_area"], 4) : 0.0;
						xSheet[startRow, 1].Value = subArea.ToString("0.0000");
						forestArea += subArea;
						totalArea += subArea;
						int cueRowCount = 0;
						string volumeNetGroup = "";
						string density = "";
						string mixture = "";
						// Narrows the shared view to this subarea's storey and species rows. The
						// view stays sorted by the earlier Sort.
						storeySpeciesView.RowFilter = "arodes_int_num=" + arodesIntNum;
						int storeySpeciesCount = storeySpeciesView.Count;
						if (storeySpeciesCount > 0)
						{
							string previousStorey = string.Empty;
							// Each view row takes one sheet row, or two when an increment is
							// printed. When the storey code changes, the previous storey's cells
							// in columns 3 (storey) and 7 (stand density) are queued for merging
							// over the rows it used.
							foreach (System.Data.DataRowView storeyRow in storeySpeciesView)
							{
								string storeyCd = ((string)storeyRow["storey_cd"]).Trim();
								if (previousStorey != storeyCd)
								{
									// The first storey has no predecessor to close.
									if (previousStorey.Length > 0)
									{
										// This is the number of rows the previous storey used. For
										// example, a storey that started at row 20 with rowIndex
										// now 23 merges rows 20–22.
										storeyRowCount = rowIndex - storeyStartRow;
										if (storeyRowCount >= 1)
										{
											mergeCells.Add(new MergeCellItem(storeyStartRow, 3, storeyRowCount, 1));
											mergeCells.Add(new MergeCellItem(storeyStartRow, 7, storeyRowCount, 1));
											for (int j = storeyStartRow; j < storeyStartRow + storeyRowCount; j++)
											{
												xSheet[j, 3].Style = centerTextStyle;
												xSheet[j, 7].Style = centerTextStyle;
											}
										}
									}
									storeyStartRow = rowIndex;
									xSheet[rowIndex, 3].Value = storeyCd;
									xSheet[rowIndex, 3].Style = centerTextStyle;
									// Stand density is written only on the storey's first row,
									// which is the top cell of the later merge.
									if (storeyRow["standdensity_index"] != DBNull.Value)
									{
										xSheet[rowIndex, 7].Value = ((double)storeyRow["standdensity_index"]).ToString("0.0");
									}
									previousStorey = storeyCd;
								}
								string speciesCd = storeyRow["species_cd"].ToString().Trim();
								hasIncrementRows = false;
								// A row with an empty species code still advances rowIndex,
								// leaving a storey row with no species data.
								if (speciesCd.Length > 0)
								{
									string partCd = storeyRow["part_cd"].ToString().Trim();
									xSheet[rowIndex, 4].Value = speciesCd;
									xSheet[rowIndex, 4].Style = centerTextStyle;
									xSheet[rowIndex, 5].Value = partCd;
									xSheet[rowIndex, 5].Style = centerTextStyle;
									xSheet[rowIndex, 6].Value = storeyRow["species_age"];
									xSheet[rowIndex, 6].Style = integerStyle;
									xSheet[rowIndex, 8].Value = storeyRow["bhd"];
									xSheet[rowIndex, 8].Style = integerStyle;
									xSheet[rowIndex, 9].Value = storeyRow["height"];
									xSheet[rowIndex, 9].Style = integerStyle;
									xSheet[rowIndex, 10].Value = storeyRow["site_class_cd"].ToString().Trim();
									xSheet[rowIndex, 10].Style = centerTextStyle;
									// Density and mixture are refreshed from each row until one
									// row has a non-null volume_net_grp. After that they stay
									// fixed and later feed the "ZW:" and "ZM:" parts of the
									// description.
									if (volumeNetGroup.Length == 0)
									{
										if (storeyRow["volume_net_grp"] != DBNull.Value)
										{
											volumeNetGroup = Convert.ToString(storeyRow["volume_net_grp"]);
										}
										if (storeyRow["density_cd"] != DBNull.Value)
										{
											density = Convert.ToString(storeyRow["density_cd"]);
										}
										if (storeyRow["mixture_cd"] != DBNull.Value)
										{
											mixture = Convert.ToString(storeyRow["mixture_cd"]);
										}
									}
									xSheet[rowIndex, 11].Style = integerStyle;
									xSheet[rowIndex, 12].Style = integerStyle;
									xSheet[rowIndex, 13].Style = numeric2Style;
									if (storeyRow["volume"] != DBNull.Value)
									{
										// The volume is rounded to whole cubic metres before any
										// multiplication.
										int volume = (int)PolishNumericFunctions.Round((double)storeyRow["volume"], 0);
										// For the five listed storey codes, volume is treated as a
										// total and goes only into column 12. For other storeys,
										// column 11 gets the per-hectare value and column 12 gets
										// volume × area. For example, 210 with an area of 2.34
										// gives 491.4, which rounds to 491 and is added to both
										// volume sums.
										if (storeyCd != "PRZES" && storeyCd != "ZAKRZEW" && storeyCd != "ZADRZEW" && storeyCd != "SAMOS" && storeyCd != "PLANT")
										{
											xSheet[rowIndex, 11].Value = volume;
											int subareaVolume = (int)PolishNumericFunctions.Round(subArea * Convert.ToDouble(volume), 0);
											xSheet[rowIndex, 12].Value = subareaVolume;
											forestVolume += subareaVolume;
											totalVolume += subareaVolume;
										}
										else
										{
											xSheet[rowIndex, 12].Value = volume;
											forestVolume += volume;
											totalVolume += volume;
										}
										if (storeyRow["increment_current"] != DBNull.Value)
										{
											// For ordinary storeys the increment takes two rows:
											// the per-hectare value in column 13 and, in the row
											// below, increment × area. For example, 5.67 × 2.34 =
											// 13.2678, which rounds to 13.27. Columns 4–6 and 8–12
											// are queued to merge over both rows, and rowIndex
											// advances one extra row.
											double increment = (double)storeyRow["increment_current"];
											if (storeyCd != "PRZES" && storeyCd != "ZAKRZEW" && storeyCd != "ZADRZEW" && storeyCd != "SAMOS" && storeyCd != "PLANT")
											{
												xSheet[rowIndex, 13].Value = PolishNumericFunctions.Round(increment, 2);
												xSheet[rowIndex, 13].Style = numeric2Style;
												xSheet[rowIndex + 1, 13].Value = PolishNumericFunctions.Round(increment * subArea, 2);
												mergeCells.Add(new MergeCellItem(rowIndex, 4, 2, 1));
												mergeCells.Add(new MergeCellItem(rowIndex, 5, 2, 1));
												mergeCells.Add(new MergeCellItem(rowIndex, 6, 2, 1));
												mergeCells.Add(new MergeCellItem(rowIndex, 8, 2, 1));
												mergeCells.Add(new MergeCellItem(rowIndex, 9, 2, 1));
												mergeCells.Add(new MergeCellItem(rowIndex, 10, 2, 1));
												mergeCells.Add(new MergeCellItem(rowIndex, 11, 2, 1));
												mergeCells.Add(new MergeCellItem(rowIndex, 12, 2, 1));
												xSheet[rowIndex + 1, 4].Style = centerTextStyle;
												xSheet[rowIndex + 1, 5].Style = centerTextStyle;
												xSheet[rowIndex + 1, 6].Style = integerStyle;
												xSheet[rowIndex + 1, 8].Style = integerStyle;
												xSheet[rowIndex + 1, 9].Style = integerStyle;
												xSheet[rowIndex + 1, 10].Style = centerTextStyle;
												xSheet[rowIndex + 1, 11].Style = integerStyle;
												xSheet[rowIndex + 1, 12].Style = integerStyle;
												xSheet[rowIndex + 1, 13].Style = numeric2Style;
												rowIndex++;
												hasIncrementRows = true;
											}
										}
									}
								}
								// Every view row advances at least one row. maxRow follows the
								// lowest row reached so far.
								rowIndex++;
								if (maxRow < rowIndex)
								{
									maxRow = rowIndex;
								}
							}
							// After the loop, the last storey is closed and merged the same way
							// the earlier storeys were when the code changed.
							if (rowIndex > storeyStartRow)
							{
								storeyRowCount = rowIndex - storeyStartRow;
								mergeCells.Add(new MergeCellItem(storeyStartRow, 3, storeyRowCount, 1));
								mergeCells.Add(new MergeCellItem(storeyStartRow, 7, storeyRowCount, 1));
								for (int j = storeyStartRow; j < storeyStartRow + storeyRowCount; j++)
								{
									xSheet[j, 3].Style = centerTextStyle;
									xSheet[j, 7].Style = centerTextStyle;
								}
								if (maxRow < rowIndex)
								{
									maxRow = rowIndex;
								}
							}
						}
						// storeyEndRow is the first row after the storey rows. If the block ends
						// lower, columns 3–13 from here down are merged into one blank area.
						storeyEndRow = rowIndex;
						string cueSql = $"SELECT FAC.measure_cd, FAC.cutting_area, FAC.large_timber_perc, FAC.urgency, FAC.proc_area, FAC.large_timber_value , FAC.large_timber_value_net  FROM F_AROD_CUE FAC WHERE FAC.arodes_int_num={arodesIntNum} ORDER BY FAC.cue_rank_order, FAC.measure_cd";
						// The shared dataset table is cleared so it holds only this subarea's
						// cues.
						cueTable.Rows.Clear();
						int cueCount = m_baseManager.Connection.Fill(cueSql, cueTable);
						if (cueCount > 0)
						{
							cueRowCount = 0;
							ReportUtils.CalculateSummaryOfMultiplication(storeySpeciesView, subArea, out int firstSummary, out int secondSummary);
							foreach (System.Data.DataRow cueRow in cueTable.Rows)
							{
								string measureCd = cueRow["measure_cd"].ToString().Trim();
								string urgencyMark = "";
								if (cueRow["urgency"] != DBNull.Value)
								{
									urgencyMark = cueRow["urgency"].ToString().Trim().ToUpper();
								}
								// Only an urgency of "T" (after trimming and upper-casing) adds a
								// "!" suffix. A null or any other value adds nothing.
								urgencyMark = ((urgencyMark == "T") ? "!" : "");
								// Measure codes beginning with TP or TW are shortened to those two
								// letters.
								if (measureCd.StartsWith("TP"))
								{
									measureCd = "TP";
								}
								else if (measureCd.StartsWith("TW"))
								{
									measureCd = "TW";
								}
								// Cue rows are written from startRow downward, independently of
								// the storey rows. Storeys and cues therefore share the block's
								// rows in different column ranges.
								xSheet[startRow + cueRowCount, 14].Value = measureCd.Trim() + urgencyMark;
								xSheet[startRow + cueRowCount, 14].Style = centerTextStyle;
								double cuttingArea = (cueRow["cutting_area"] != DBNull.Value) ? PolishNumericFunctions.Round((double)cueRow["cutting_area"], 4) : 0.0;
								xSheet[startRow + cueRowCount, 15].Value = cuttingArea;
								xSheet[startRow + cueRowCount, 15].Style = numericPowStyle;
								int grossVolume = 0;
								int netVolume = 0;
								object grossValue = cueRow["large_timber_value"];
								object netValue = cueRow["large_timber_value_net"];
								if (grossValue != DBNull.Value)
								{
									// The unboxing cast expects Int32. Each non-null value is
									// written and added to the forest and report sums.
									grossVolume = (int)grossValue;
									xSheet[startRow + cueRowCount, 16].Value = grossVolume;
									forestCueGross += grossVolume;
									totalCueGross += grossVolume;
								}
								if (netValue != DBNull.Value)
								{
									netVolume = (int)netValue;
									xSheet[startRow + cueRowCount, 17].Value = netVolume;
									forestCueNet += netVolume;
									totalCueNet += netVolume;
								}
								xSheet[startRow + cueRowCount, 16].Style = integerStyle;
								xSheet[startRow + cueRowCount, 17].Style = integerStyle;
								cueRowCount++;
							}
							// If the cues run below the storey rows, the block is extended to the
							// cue end, but to at least three rows. For example, one storey row and
							// two cues give startRow + 3. If the storeys already reach further,
							// nothing changes here.
							if (rowIndex < startRow + cueRowCount)
							{
								if (cueRowCount >= 3)
								{
									rowIndex = startRow + cueRowCount;
								}
								else
								{
									rowIndex = startRow + 3;
								}
							}
						}
						else if (rowIndex - startRow < 3)
						{
							rowIndex = startRow + 3;
						}
						cueEndRow = startRow + cueRowCount;
						if (maxRow < rowIndex)
						{
							maxRow = rowIndex;
						}
						string description = string.Empty;
						// Protected areas are joined as "code-name" pairs separated by spaces. The
						// string casts require both columns to be non-null strings.
						protectedAreaView.RowFilter = "arodes_int_num=" + arodesIntNum;
						int protectedAreaCount = 0;
						string protectedAreas = string.Empty;
						foreach (System.Data.DataRowView protectedAreaRow in protectedAreaView)
						{
							if (protectedAreas.Length > 0)
							{
								protectedAreas += " ";
							}
							protectedAreas = protectedAreas + ((string)protectedAreaRow["protec_area_cd"]).Trim() + "-" + ((string)protectedAreaRow["land_protect_name"]).Trim();
							protectedAreaCount++;
						}
						if (protectedAreas.Length > 0)
						{
							description = description + "OC: " + protectedAreas + ", ";
						}
						string areaType = subareaRow["area_type_cd"].ToString();
						// RP and BP are always appended, even when empty. The other parts appear
						// only when non-empty. Every part ends with ", ", and the last one is
						// stripped when the text is written.
						description = description + "RP: " + areaType + ", ";
						string standStructure = subareaRow["stand_struct_cd"].ToString();
						description = description + "BP: " + standStructure + ", ";
						string forestFunction = subareaRow["forest_func_cd"].ToString();
						if (forestFunction.Length > 0)
						{
							description = description + "F: " + forestFunction + ", ";
						}
						string categorySql = string.Format(c_selectArodCategorySqlTemplate, arodesIntNum);
						categoryTable.Rows.Clear();
						string categories = string.Empty;
						int categoryCount = m_baseManager.Connection.Fill(categorySql, categoryTable);
						if (categoryCount > 0)
						{
							foreach (System.Data.DataRow categoryRow in categoryTable.Rows)
							{
								if (categories.Length > 0)
								{
									categories += " ";
								}
								categories += categoryRow["PROT_CATEGORY_CD"].ToString().Trim();
							}
						}
						if (categories.Length > 0)
						{
							description = description + "O: " + categories + ", ";
						}
						string siteType = subareaRow["site_type_cd"].ToString();
						if (siteType.Length > 0)
						{
							description = description + "S: " + siteType + ", ";
						}
						string goals = string.Empty;
						string goalSql = $"SELECT FAG.goal_rank_order, FAG.species_cd FROM F_AROD_GOAL FAG WHERE FAG.arodes_int_num={arodesIntNum} ORDER BY FAG.goal_rank_order";
						goalTable.Rows.Clear();
						int goalCount = m_baseManager.Connection.Fill(goalSql, goalTable);
						if (goalCount > 0)
						{
							foreach (System.Data.DataRow goalRow in goalTable.Rows)
							{
								if (goals.Length > 0)
								{
									goals += " ";
								}
								goals += goalRow["species_cd"].ToString().Trim();
							}
						}
						if (goals.Length > 0)
						{
							description = description + "TD: " + goals + ", ";
						}
						if (density.Length > 0)
						{
							description = description + "ZW: " + density + ", ";
						}
						if (mixture.Length > 0)
						{
							description = description + "ZM: " + mixture + ", ";
						}
						string subareaInfo = subareaRow["subarea_info"].ToString();
						if (subareaInfo.Length > 0)
						{
							description = description + "INFO: " + subareaInfo + ", ";
						}
						string registerNumbers = string.Empty;
						IDataReader dataReader = null;
						// GROUP BY returns each register number once, in order. The non-null
						// numbers are joined with ", " into the "NR.REJ.:" part.
						dataReader = m_baseManager.Connection.ExecuteReader($"SELECT LAND_REGISTER_NR \r\n                                                                                            FROM (F_PARCEL INNER JOIN F_AROD_LAND_USE ON F_PARCEL.PARCEL_INT_NUM = F_AROD_LAND_USE.PARCEL_INT_NUM)\r\n                                                                                            WHERE ARODES_INT_NUM = {arodesIntNum} GROUP BY LAND_REGISTER_NR ORDER BY LAND_REGISTER_NR");
						try
						{
							while (dataReader.Read())
							{
								if (!dataReader.IsDBNull(0))
								{
									if (registerNumbers.Length == 0)
									{
										registerNumbers = dataReader.GetString(0).Trim();
									}
									else
									{
										registerNumbers = registerNumbers + ", " + dataReader.GetString(0);
									}
								}
							}
						}
						catch (Exception ex)
						{
							throw ex;
						}
						finally
						{
							// The reader is closed whether reading succeeds or throws.
							dataReader.Close();
						}
						if (registerNumbers.Length > 0)
						{
							description = description + "NR.REJ.: " + registerNumbers + ", ";
						}
						string specAreaSql = $"SELECT FASA.AROD_SPAREA_ORDER, FASA.SPECIAL_AREA_CD, FASA.LOCATION_CD, FASA.SPECIAL_AREA, FASA.SPECIAL_AREA_NUM, FSS.SP_RANK_ORDER, FSS.SPECIES_CD, FSS.SP_AGE FROM F_AROD_SPEC_AREA FASA LEFT JOIN F_SPECIES_SPAREA FSS ON (FASA.ARODES_INT_NUM=FSS.ARODES_INT_NUM AND FASA.AROD_SPAREA_ORDER=FSS.AROD_SPAREA_ORDER) WHERE FASA.ARODES_INT_NUM={arodesIntNum} ORDER BY FASA.AROD_SPAREA_ORDER, FSS.SP_RANK_ORDER";
						specAreaTable.Rows.Clear();
						m_baseManager.Connection.Fill(specAreaSql, specAreaTable);
						int specialAreaLineCount = 0;
						string specialAreas = string.Empty;
						if (specAreaTable.Rows.Count > 0)
						{
							// previousLocation starts as null so the first row always counts as a
							// location change.
							string previousLocation = null;
							int previousSpareaOrder = -1;
							for (int k = 0; k < specAreaTable.Rows.Count; k++)
							{
								System.Data.DataRow specAreaRow = specAreaTable.Rows[k];
								string line = string.Empty;
								string locationCd = specAreaRow["LOCATION_CD"].ToString().Trim();
								// A new location starts a new line, "w części <code>- " or a bare
								// newline when there is no location. It also resets the area
								// order, so the first area under the new location is always
								// printed.
								bool locationChanged = previousLocation != locationCd;
								if (locationChanged)
								{
									previousLocation = locationCd;
									previousSpareaOrder = -1;
									if (locationCd.Length > 0)
									{
										line += $"\nw części {locationCd}- ";
									}
									else
									{
										line += "\n";
									}
								}
								int spareaOrder = DBMFunctions.GetInt32Value(specAreaRow["AROD_SPAREA_ORDER"], 0);
								bool spareaChanged = previousSpareaOrder != spareaOrder;
								// A new special area under the same location starts its own line,
								// indented by eight spaces when a location is set, or prefixed
								// with "- " otherwise.
								if (spareaChanged)
								{
									if (!locationChanged)
									{
										if (locationCd.Length > 0)
										{
											line += "\n        ";
										}
										else
										{
											line += "\n- ";
										}
									}
									previousSpareaOrder = spareaOrder;
									string specialAreaCd = specAreaRow["SPECIAL_AREA_CD"].ToString().Trim();
									line += specialAreaCd;
									// The optional number is added in parentheses, and the
									// optional area uses format 0.00##. For example, 1.5 becomes "
									// 1.50ha" and 1.23456 becomes " 1.2346ha".
									line = ((specAreaRow["SPECIAL_AREA_NUM"] != DBNull.Value) ? (line + $"({specAreaRow["SPECIAL_AREA_NUM"]})") : line);
									line = ((specAreaRow["SPECIAL_AREA"] == DBNull.Value) ? line : (line + $" {((double)specAreaRow["SPECIAL_AREA"]).ToString("0.00##")}ha"));
								}
								string spSpeciesCd = specAreaRow["SPECIES_CD"].ToString().Trim();
								if (spSpeciesCd.Length > 0)
								{
									// The first species after an area header is joined with ": "
									// and later ones with ", ". The age is added in parentheses.
									// For example, two rows of one area give "X 1.50ha: A(30), B".
									line = line + ((!spareaChanged) ? ", " : ": ") + spSpeciesCd;
									line = ((specAreaRow["SP_AGE"] == DBNull.Value) ? line : (line + $"({specAreaRow["SP_AGE"]})"));
								}
								specialAreas += line;
							}
							specialAreas = specialAreas.Trim();
							// The leading newline is trimmed first, so the line count equals the
							// number of lines actually shown.
							specialAreaLineCount = specialAreas.Split('\n').Length;
						}
						// This allows about 36 characters per row plus one spare row, with a
						// minimum of three. For example, 100 characters give ceil(2.78) + 1 = 4
						// rows, and 50 characters give 2 + 1 = 3, which stays at 3.
						int descriptionRowCount = (int)Math.Ceiling((double)description.Length / 36.0) + 1;
						if (descriptionRowCount < 3)
						{
							descriptionRowCount = 3;
						}
						if (description.Length > 2)
						{
							xSheet[startRow, 2].Value = description.Substring(0, description.Length - 2);
						}
						if (specialAreas.Length > 0 && specialAreaLineCount > 0)
						{
							// The special-area text starts in column 2 directly below the rows
							// reserved for the description.
							xSheet[startRow + descriptionRowCount, 2].Value = specialAreas;
						}
						int specialAreaRowCount = 0;
						// A non-empty special-area part takes at least three rows, otherwise one
						// row per line.
						if (specialAreaLineCount > 0 && specialAreaLineCount < 3)
						{
							specialAreaRowCount = 3;
						}
						else
						{
							specialAreaRowCount = specialAreaLineCount;
						}
						// The block end is the larger of the storey and cue rows and the
						// description plus special-area rows. For example, startRow 40, storeys
						// ending at 44, four description rows and three special rows give maxRow
						// 47.
						if (maxRow < startRow + descriptionRowCount + specialAreaRowCount)
						{
							maxRow = startRow + descriptionRowCount + specialAreaRowCount;
						}
						rowIndex = maxRow;
						int pageBreakOffset = 0;
						int rowsPerPage = EXCEL_ROWS_PER_PAGE;
						// Only one legend row is inserted per block, in front of it, and the block
						// is never split. For example, with the last break at 0, a block ending at
						// row 38 exceeds 36 and triggers the insert. The first page's count
						// includes the title and header rows.
						if (maxRow > lastPageBreakRow + rowsPerPage)
						{
							XLRow legendRow = new XLRow();
							// Inserting shifts the values and styles already written for this
							// block down one row. Every row marker is incremented to match, and
							// the queued merges receive the same offset below.
							xSheet.Rows.Insert(startRow, legendRow);
							xSheet[startRow, 0].Style = legendStyle;
							xSheet[startRow, 0].Value = " OC – obszary chronione; RP – rodzaj powierzchni; BP – budowa pionowa; F – funkcja lasu; O – kategoria ochronności; S – typ siedliskowy lasu; TD – typ drzewostanu; ZW – zwarcie; ZM – zmieszanie; INFO – informacje inne; NR.REJ. – numer rejestrowy";
							xSheet.Rows[startRow].PageBreak = true;
							lastPageBreakRow = startRow;
							startRow++;
							rowIndex++;
							storeyEndRow++;
							cueEndRow++;
							pageBreakOffset = 1;
							maxRow++;
						}
						for (int l = 0; l < mergeCells.Count; l++)
						{
							xSheet.MergedCells.Add(mergeCells[l].x + pageBreakOffset, mergeCells[l].y, mergeCells[l].mergeCellsX, mergeCells[l].mergeCellsY);
						}
						// Address, area and the three "done" columns (18–20) span the whole block.
						// Column 2 is split into a description merge and a special-area merge when
						// special areas exist.
						xSheet.MergedCells.Add(startRow, 0, maxRow - startRow, 1);
						xSheet.MergedCells.Add(startRow, 1, maxRow - startRow, 1);
						if (specialAreaLineCount > 0)
						{
							xSheet.MergedCells.Add(startRow, 2, descriptionRowCount, 1);
							// For example, startRow 41, four description rows and maxRow 48 give
							// rows 41–44 for the description and rows 45–47 for the special areas.
							xSheet.MergedCells.Add(startRow + descriptionRowCount, 2, maxRow - startRow - descriptionRowCount, 1);
						}
						else
						{
							xSheet.MergedCells.Add(startRow, 2, maxRow - startRow, 1);
						}
						xSheet.MergedCells.Add(startRow, 18, maxRow - startRow, 1);
						xSheet.MergedCells.Add(startRow, 19, maxRow - startRow, 1);
						xSheet.MergedCells.Add(startRow, 20, maxRow - startRow, 1);
						for (int m = startRow; m < maxRow; m++)
						{
							xSheet[m, 0].Style = centerTextStyle;
							xSheet[m, 14].Style = centerTextStyle;
							xSheet[m, 18].Style = centerTextStyle;
							xSheet[m, 19].Style = centerTextStyle;
							xSheet[m, 20].Style = centerTextStyle;
							xSheet[m, 2].Style = wrapTextStyle;
							xSheet[m, 1].Style = numericPowStyle;
						}
						// The empty rows below the storey data are merged across the 11 storey
						// columns so no inner grid lines remain.
						if (storeyEndRow < maxRow)
						{
							xSheet.MergedCells.Add(storeyEndRow, 3, maxRow - storeyEndRow, 11);
							xSheet[storeyEndRow, 3].Style = centerTextStyle;
							xSheet[storeyEndRow, 4].Style = centerTextStyle;
							xSheet[storeyEndRow, 5].Style = centerTextStyle;
							xSheet[storeyEndRow, 7].Style = centerTextStyle;
							xSheet[storeyEndRow, 6].Style = integerStyle;
							xSheet[storeyEndRow, 8].Style = integerStyle;
							xSheet[storeyEndRow, 9].Style = integerStyle;
							xSheet[storeyEndRow, 10].Style = centerTextStyle;
							xSheet[storeyEndRow, 11].Style = integerStyle;
							xSheet[storeyEndRow, 12].Style = integerStyle;
							xSheet[storeyEndRow, 13].Style = integerStyle;
						}
						// The empty rows below the last cue are merged across columns 14–17 for
						// the same reason.
						if (cueEndRow < maxRow)
						{
							xSheet.MergedCells.Add(cueEndRow, 14, maxRow - cueEndRow, 4);
							xSheet[cueEndRow, 14].Style = centerTextStyle;
							xSheet[cueEndRow, 15].Style = numericPowStyle;
							xSheet[cueEndRow, 16].Style = integerStyle;
							xSheet[cueEndRow, 17].Style = integerStyle;
						}
						// These styles overwrite the earlier ones on the block's last row to add
						// the medium bottom border that separates subareas.
						xSheet[rowIndex - 1, 0].Style = bottomCenterTextStyle;
						xSheet[rowIndex - 1, 1].Style = bottomNumericPowStyle;
						xSheet[rowIndex - 1, 2].Style = bottomWrapTextStyle;
						xSheet[rowIndex - 1, 3].Style = bottomCenterTextStyle;
						xSheet[rowIndex - 1, 4].Style = bottomCenterTextStyle;
						xSheet[rowIndex - 1, 5].Style = bottomCenterTextStyle;
						xSheet[rowIndex - 1, 7].Style = bottomCenterTextStyle;
						xSheet[rowIndex - 1, 6].Style = bottomIntegerStyle;
						xSheet[rowIndex - 1, 8].Style = bottomIntegerStyle;
						xSheet[rowIndex - 1, 9].Style = bottomIntegerStyle;
						xSheet[rowIndex - 1, 10].Style = bottomCenterTextStyle;
						xSheet[rowIndex - 1, 11].Style = bottomIntegerStyle;
						xSheet[rowIndex - 1, 12].Style = bottomIntegerStyle;
						// hasIncrementRows reflects only the last storey view row processed. It
						// decides whether column 13 of the closing row gets the integer or the
						// two-decimal bottom style.
						if (hasIncrementRows)
						{
							xSheet[rowIndex - 1, 13].Style = bottomIntegerStyle;
						}
						else
						{
							xSheet[rowIndex - 1, 13].Style = bottomNumeric2Style;
						}
						xSheet[rowIndex - 1, 14].Style = bottomCenterTextStyle;
						xSheet[rowIndex - 1, 15].Style = bottomNumericPowStyle;
						xSheet[rowIndex - 1, 16].Style = bottomIntegerStyle;
						xSheet[rowIndex - 1, 17].Style = bottomIntegerStyle;
						xSheet[rowIndex - 1, 18].Style = bottomCenterTextStyle;
						xSheet[rowIndex - 1, 19].Style = bottomCenterTextStyle;
						xSheet[rowIndex - 1, 20].Style = bottomCenterTextStyle;
					}
					// After the loop, the last forest group's subtotal is written, then the
					// report-wide "Ogółem:" total, then the legend.
					rowTotal(xSheet, rowIndex, "Razem:", forestArea, forestVolume, forestCueGross, forestCueNet);
					forestArea = 0.0;
					forestVolume = 0;
					forestCueGross = 0;
					forestCueNet = 0;
					rowIndex++;
					rowTotal(xSheet, rowIndex, "Ogółem:", totalArea, totalVolume, totalCueGross, totalCueNet);
					rowIndex++;
					xSheet[rowIndex, 0].Style = legendStyle;
					xSheet[rowIndex, 0].Value = " OC – obszary chronione; RP – rodzaj powierzchni; BP – budowa pionowa; F – funkcja lasu; O – kategoria ochronności; S – typ siedliskowy lasu; TD – typ drzewostanu; ZW – zwarcie; ZM – zmieszanie; INFO – informacje inne; NR.REJ. – numer rejestrowy";
				}
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Logger.Error("GenerateExcel(1): " + ex.GetType(), ex);
				return "Błąd podczas generowania raportu 'Opis taksacyjny'!";
			}
			return string.Empty;
		}

		/// <summary>
		/// Writes one total row at the given row without advancing it; callers increment rowIndex
		/// themselves. The label goes in column 0, the area in 1, the volume in 12, and the gross
		/// and net cue volumes in 16 and 17. Columns 2–11, 13–15 and 18–20 are merged blank ranges.
		/// Every cell first gets textStyleTotal, and the numeric cells are then restyled, so the
		/// three total styles must already be assigned.
		/// </summary>
		private void rowTotal(XLSheet xSheet, int rowIndex, string totalText, double totalPow, int totalV, int intTotalCueB, int intTotalCueN)
		{
			for (int i = 0; i < COLUMN_COUNT; i++)
			{
				xSheet[rowIndex, i].Style = textStyleTotal;
			}
			xSheet[rowIndex, 0].Value = totalText;
			xSheet[rowIndex, 1].Value = totalPow;
			xSheet.MergedCells.Add(rowIndex, 2, 1, 10);
			xSheet[rowIndex, 1].Style = numericPowStyleTotal;
			xSheet[rowIndex, 12].Value = totalV;
			xSheet[rowIndex, 12].Style = numericStyleTotal;
			xSheet.MergedCells.Add(rowIndex, 13, 1, 3);
			xSheet[rowIndex, 16].Value = intTotalCueB;
			xSheet[rowIndex, 16].Style = numericStyleTotal;
			xSheet[rowIndex, 17].Value = intTotalCueN;
			xSheet[rowIndex, 17].Style = numericStyleTotal;
			xSheet.MergedCells.Add(rowIndex, 18, 1, 3);
		}

		/// <summary>
		/// Writes four header rows plus a row numbering the columns 1–21, then sets rowIndex to
		/// startRowIndex + 5, the first data row. Single-column headings span all four rows, the
		/// group headings span whole column ranges in the first row, and the narrow columns use
		/// rotated text.
		/// </summary>
		private void GenerateExcelTableHeader(XLSheet xSheet, StyleEngine styleEngine, int startRowIndex, ref int rowIndex)
		{
			XLStyle headerStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 8f, bold: true, italic: false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", wordWrap: true);
			XLStyle smallHeaderStyle = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, 7f, bold: true, italic: false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", wordWrap: true);
			XLStyle rotatedHeaderStyle = (XLStyle)smallHeaderStyle.Clone();
			rotatedHeaderStyle.Rotation = 90;
			int columnCount = COLUMN_COUNT;
			rowIndex = startRowIndex;
			xSheet.MergedCells.Add(rowIndex, 0, 4, 1);
			xSheet[rowIndex, 0].Value = "Oddz. Poddz.";
			xSheet[rowIndex, 0].Style = smallHeaderStyle;
			xSheet[rowIndex + 1, 0].Style = smallHeaderStyle;
			xSheet[rowIndex + 2, 0].Style = smallHeaderStyle;
			xSheet[rowIndex + 3, 0].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex, 1, 4, 1);
			xSheet[rowIndex, 1].Value = "Pow. [ha]";
			xSheet[rowIndex, 1].Style = smallHeaderStyle;
			xSheet[rowIndex + 1, 1].Style = smallHeaderStyle;
			xSheet[rowIndex + 2, 1].Style = smallHeaderStyle;
			xSheet[rowIndex + 3, 1].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex, 2, 4, 1);
			xSheet[rowIndex, 2].Value = "Opis taksacyjny";
			xSheet[rowIndex, 2].Style = smallHeaderStyle;
			xSheet[rowIndex + 1, 2].Style = smallHeaderStyle;
			xSheet[rowIndex + 2, 2].Style = smallHeaderStyle;
			xSheet[rowIndex + 3, 2].Style = smallHeaderStyle;
			// "Elementy taksacyjne" spans columns 3–13, which are the same columns later merged as
			// the blank area below each block's storey rows.
			xSheet.MergedCells.Add(rowIndex, 3, 1, 11);
			xSheet[rowIndex, 3].Value = "Elementy taksacyjne";
			xSheet[rowIndex, 3].Style = smallHeaderStyle;
			xSheet[rowIndex, 4].Style = smallHeaderStyle;
			xSheet[rowIndex, 5].Style = smallHeaderStyle;
			xSheet[rowIndex, 6].Style = smallHeaderStyle;
			xSheet[rowIndex, 7].Style = smallHeaderStyle;
			xSheet[rowIndex, 8].Style = smallHeaderStyle;
			xSheet[rowIndex, 9].Style = smallHeaderStyle;
			xSheet[rowIndex, 10].Style = smallHeaderStyle;
			xSheet[rowIndex, 11].Style = smallHeaderStyle;
			xSheet[rowIndex, 12].Style = smallHeaderStyle;
			xSheet[rowIndex, 13].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 3, 3, 1);
			xSheet[rowIndex + 1, 3].Value = "Warstwa";
			xSheet[rowIndex + 1, 3].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 2, 3].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 3].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 4, 3, 1);
			xSheet[rowIndex + 1, 4].Value = "Gatunek";
			xSheet[rowIndex + 1, 4].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 2, 4].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 4].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 5, 3, 1);
			xSheet[rowIndex + 1, 5].Value = "Udział";
			xSheet[rowIndex + 1, 5].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 2, 5].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 5].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 6, 3, 1);
			xSheet[rowIndex + 1, 6].Value = "Wiek";
			xSheet[rowIndex + 1, 6].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 2, 6].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 6].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 7, 3, 1);
			xSheet[rowIndex + 1, 7].Value = "Zadrzewienie";
			xSheet[rowIndex + 1, 7].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 2, 7].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 7].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 8, 3, 1);
			xSheet[rowIndex + 1, 8].Value = "Pierśnica [cm]";
			xSheet[rowIndex + 1, 8].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 2, 8].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 8].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 9, 3, 1);
			xSheet[rowIndex + 1, 9].Value = "Wysokość [m]";
			xSheet[rowIndex + 1, 9].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 2, 9].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 9].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 10, 3, 1);
			xSheet[rowIndex + 1, 10].Value = "Bonitacja";
			xSheet[rowIndex + 1, 10].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 2, 10].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 10].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 11, 1, 2);
			xSheet[rowIndex + 1, 11].Value = "Miąższość";
			xSheet[rowIndex + 1, 11].Style = smallHeaderStyle;
			xSheet[rowIndex + 1, 12].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 2, 11, 2, 1);
			xSheet[rowIndex + 2, 11].Value = "Na 1 ha [m3/ha]";
			xSheet[rowIndex + 2, 11].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 11].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 2, 12, 2, 1);
			xSheet[rowIndex + 2, 12].Value = "Na całej pow.[m3]";
			xSheet[rowIndex + 2, 12].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 12].Style = rotatedHeaderStyle;
			// Column 13 is not merged. Its three stacked labels match the two-row increment
			// display: per hectare above, whole area below.
			xSheet[rowIndex + 1, 13].Value = "Przyrost bieżący";
			xSheet[rowIndex + 1, 13].Style = smallHeaderStyle;
			xSheet[rowIndex + 2, 13].Value = "na 1 ha [m3]";
			xSheet[rowIndex + 2, 13].Style = smallHeaderStyle;
			xSheet[rowIndex + 3, 13].Value = "Na całej pow. [m3]";
			xSheet[rowIndex + 3, 13].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex, 14, 1, 7);
			xSheet[rowIndex, 14].Value = "Wskazania gospodarcze";
			xSheet[rowIndex, 14].Style = smallHeaderStyle;
			xSheet[rowIndex, 15].Style = smallHeaderStyle;
			xSheet[rowIndex, 16].Style = smallHeaderStyle;
			xSheet[rowIndex, 17].Style = smallHeaderStyle;
			xSheet[rowIndex, 18].Style = smallHeaderStyle;
			xSheet[rowIndex, 19].Style = smallHeaderStyle;
			xSheet[rowIndex, 20].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 14, 1, 4);
			xSheet[rowIndex + 1, 14].Value = "Planowane";
			xSheet[rowIndex + 1, 14].Style = smallHeaderStyle;
			xSheet[rowIndex + 1, 15].Style = smallHeaderStyle;
			xSheet[rowIndex + 1, 16].Style = smallHeaderStyle;
			xSheet[rowIndex + 1, 17].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 1, 18, 1, 3);
			xSheet[rowIndex + 1, 18].Value = "Wykonane";
			xSheet[rowIndex + 1, 18].Style = smallHeaderStyle;
			xSheet[rowIndex + 1, 19].Style = smallHeaderStyle;
			xSheet[rowIndex + 1, 20].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 2, 14, 2, 1);
			xSheet[rowIndex + 2, 14].Value = "Rodzaj wskazania";
			xSheet[rowIndex + 2, 14].Style = smallHeaderStyle;
			xSheet[rowIndex + 3, 14].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 2, 15, 2, 1);
			xSheet[rowIndex + 2, 15].Value = "Pow [ha]";
			xSheet[rowIndex + 2, 15].Style = smallHeaderStyle;
			xSheet[rowIndex + 3, 15].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 2, 16, 1, 2);
			xSheet[rowIndex + 2, 16].Value = "Miąższość [m3]";
			xSheet[rowIndex + 2, 16].Style = smallHeaderStyle;
			xSheet[rowIndex + 2, 17].Style = smallHeaderStyle;
			xSheet[rowIndex + 3, 16].Value = "brutto";
			xSheet[rowIndex + 3, 16].Style = smallHeaderStyle;
			xSheet[rowIndex + 3, 17].Value = "netto";
			xSheet[rowIndex + 3, 17].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 2, 18, 2, 1);
			xSheet[rowIndex + 2, 18].Value = "Rodzaj zabiegu";
			xSheet[rowIndex + 2, 18].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 18].Style = rotatedHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 2, 19, 2, 1);
			xSheet[rowIndex + 2, 19].Value = "Pow [ha]";
			xSheet[rowIndex + 2, 19].Style = smallHeaderStyle;
			xSheet[rowIndex + 3, 19].Style = smallHeaderStyle;
			xSheet.MergedCells.Add(rowIndex + 2, 20, 2, 1);
			xSheet[rowIndex + 2, 20].Value = "Miąższość [m3]";
			xSheet[rowIndex + 2, 20].Style = rotatedHeaderStyle;
			xSheet[rowIndex + 3, 20].Style = rotatedHeaderStyle;
			// The number row keeps the header font but not its bold weight (new Font(...,
			// Regular)), and has medium top and bottom borders to close the header.
			XLStyle numberRowStyle = (XLStyle)headerStyle.Clone();
			numberRowStyle.Font = new Font(numberRowStyle.Font, FontStyle.Regular);
			numberRowStyle.BorderBottom = XLLineStyleEnum.Medium;
			numberRowStyle.BorderTop = XLLineStyleEnum.Medium;
			xSheet.Rows[rowIndex + 4].Height = c_excelRowHeight;
			for (int i = 0; i < columnCount; i++)
			{
				xSheet[rowIndex + 4, i].Value = i + 1;
				xSheet[rowIndex + 4, i].Style = numberRowStyle;
			}
			rowIndex = rowIndex + 5;
		}

		/// <summary>
		/// Sets F_SUBAREA.ROTATION_AGE for every subarea whose first-ranked storey's first-ranked
		/// species has an AVG_CUT_AGE. Only rows with rank order 1 on both levels are selected, and
		/// a null AVG_CUT_AGE is excluded.
		/// </summary>
		private void Prepare()
		{
			IDataReader dataReader = null;
			string sql = string.Empty;
			int arodesIntNum = 0;
			int rotationAge = 0;
			sql = "SELECT F_AROD_STOREY.ARODES_INT_NUM, F_TREE_SPECIES.AVG_CUT_AGE FROM F_AROD_STOREY, F_STOREY_SPECIES, F_TREE_SPECIES WHERE F_AROD_STOREY.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM AND F_AROD_STOREY.STOREY_CD = F_STOREY_SPECIES.STOREY_CD AND F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD AND F_AROD_STOREY.STOREY_RANK_ORDER = 1 AND F_STOREY_SPECIES.SPECIES_RANK_ORDER = 1 AND F_TREE_SPECIES.AVG_CUT_AGE IS NOT NULL";
			// Read into a table first: the UPDATEs below run on the same connection.
			DataTable dataTable = new DataTable();
			m_baseManager.Connection.Fill(sql, dataTable);
			dataReader = new DataTableReader(dataTable);
			try
			{
				while (dataReader.Read())
				{
					arodesIntNum = dataReader.GetInt32(0);
					// GetInt16 expects AVG_CUT_AGE to come back as a 16-bit integer. Another
					// column type makes the read throw and stops the remaining updates.
					rotationAge = dataReader.GetInt16(1);
					// Both values are integers, so they are concatenated into the statement
					// without quoting.
					sql = "UPDATE F_SUBAREA  SET ROTATION_AGE=" + rotationAge.ToString() + "  WHERE ARODES_INT_NUM=" + arodesIntNum.ToString();
					// One UPDATE per row.
					m_baseManager.Connection.ExecuteNonQuery(sql);
				}
			}
			finally
			{
				// The reader is closed even if an UPDATE throws. The exception still reaches the
				// constructor, which does not catch it.
				dataReader.Close();
			}
		}
	}
}
