/*
 * Builds a list of the tree species codes, area type codes and measure codes that occur in a
 * chosen scope, each with its name, and outputs it either as a C1 print preview or into a C1Excel
 * sheet. Both outputs get their rows from getReportData, which runs five queries and merges their
 * results into one sorted list without duplicate keys. They get the scope line under the title
 * from getSubTitleText. The preview path first stores its arguments in fields, because the table
 * body callback rebuilds the data from those fields while the report is generated. The Excel path
 * passes its arguments straight down and reports failure as a returned message instead of an
 * exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.DBManager;
using C1.C1Preview;
using C1.C1Excel;
using TalvaVo.Logging;
using System.Drawing;

namespace TalvaVo.ComponentOne.Print
{
	/// <summary>
	/// Klasa wydruku Wykazu skrotow i symboli (wykaz stosowanych w dokumentach ds ewidencyjnych skrotow i symboli)
	/// </summary>
	class ListOfSymbolsReport
	{
		#region Private consts section

		//wartosci wszystkich szerokosci kolumn
		private static readonly double[] COLUMN_WIDTHS = 
			{
				5.0,			//Lp
				6.0,			//skrot/symbol
				35.0,			//objanienie skrotu/ symbolu
			};
		//nazwa aplikacji, wystepuje wewnatrz raportu
		public const string REPORT_NAME = "Wykaz skrótów i symboli";

		//nazwa pliku Excela, lub Pdf-a w wersji zapisu do pliku
		public const string FILENAMEPATTERN = @"WykazSkrotow";

		private const int c_addressLineLengthMax = 27;
		private const string c_addressWhitespaceChars = " ;,";

		/// <summary>
		/// Padding applied to the whole print document's style in the public Generate. The string
		/// carries its own unit, so it does not depend on the document's default unit.
		/// </summary>
		private const string c_defaultDocumentPadding = "0.5mm";
		/// <summary>
		/// Font family for both cell styles created in tableReport_TableBody. The group heading
		/// style and the value style differ only in size, weight and alignment.
		/// </summary>
		private const string c_defaultFontName = "Arial Narrow";

		/// <summary>
		/// Used for both the top and the bottom page margin of the landscape preview layout. Left
		/// and right margins keep whatever the default page layout already has.
		/// </summary>
		private const string c_bottomTopMarginUnit = "20mm";

		private const int c_excelPageHeight = 12000; //ustawienie z wydrukami z Access-a
		/// <summary>
		/// Becomes the Excel sheet's DefaultRowHeight in the public GenerateExcel. Rows written
		/// later by the private GenerateExcel get no explicit height, so they all take this value.
		/// </summary>
		private const int c_excelRowHeight = 300; //ustawienie z wydrukami z Access-a
		private const int c_excelTableHeaderHeight = 1800;

		#endregion

		#region Private fields section

		/// <summary>
		/// Background colour of the Excel group heading cells, passed into groupNameStyle. The
		/// constructor sets it to White again, so it is white unless changed after construction.
		/// </summary>
		private Color m_headerBackColor = Color.White;
		private CommunityReportDataSet m_communityReportDataSet;
		/// <summary>
		/// Source of every database query and of StringToSql. StringToSql converts each parcel code
		/// before it is spliced into the SQL text in getReportData.
		/// </summary>
		private IDBMBaseManager m_baseManager;

		#endregion
		/// <summary>
		/// Created on the first preview Generate call and kept for later calls on the same
		/// instance. Each call points its Document at the newly built print document before showing
		/// it.
		/// </summary>
		PrintDocument2PreviewDialog m_printPreviewDialog;
		/// <summary>
		/// Scope arguments from the last preview Generate call. tableReport_TableBody reads them to
		/// rebuild the data during report generation, so they must be assigned before the private
		/// Generate runs.
		/// </summary>
		private string m_countyCd;
		private string m_districtCd;
		private string m_municipalityCd;
		private string m_communityCd;
		private string m_communityName;
		/// <summary>
		/// The three flags choose the filter branch in getReportData. They are stored here only for
		/// the preview path; the Excel path passes its own copies down as arguments.
		/// </summary>
		private bool m_forestArea;
		private bool m_otherArea;
		private bool m_forAfforestation;

		#region Constructors

		/// <summary>
		/// Only stores the database manager and resets the colour and dialog fields. No query runs
		/// until one of the Generate methods is called.
		/// </summary>
		public ListOfSymbolsReport(IDBMBaseManager baseManager)
		{
			m_baseManager = baseManager;
			m_headerBackColor = Color.White;

			m_printPreviewDialog = null;
		}
		#endregion

		#region Private method section
		/// <summary>
		/// Returns the scope line printed under the title. It first reads the object's full name
		/// from the first row of F_PARAMETER, then chooses the text by community code. For example,
		/// county "12", district "03", municipality "05", community "0007" and name "Xyz" give "dla
		/// obiektu 12/03/05/0007 - Xyz". "0000" gives the object's full name, and "9999" gives an
		/// empty line. The F_PARAMETER query runs in every case, including "9999", whose result
		/// ignores it.
		/// </summary>
		private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
		{
			string objectFullName = string.Empty;
			string sql =
				"SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
			// The result is loaded into a DataTable and read back through a DataTableReader. Only
			// the first row is used; any further rows are ignored.
			DataTable dataTable = new DataTable();
			m_baseManager.Connection.Fill(sql, dataTable);
			using (IDataReader dataReader = new DataTableReader(dataTable))
			{
				// If F_PARAMETER has no rows, objectFullName stays empty, so "0000" then yields
				// "dla obiektu ." with nothing between the words and the dot.
				if (dataReader.Read())
				{
					// Index 2 is the third column of the SELECT list above. Reordering that list
					// would make this read a year column instead of the full name.
					objectFullName =
						dataReader.IsDBNull(2) ? string.Empty : dataReader.GetString(2);
				}
			}


			string parcelDescriptiveParameters = string.Empty;
			switch (communityCd)
			{
				// For "9999" the subtitle stays empty, so both outputs print a blank scope line.
				case "9999":
					break;
				case "0000":
					// "0000" names the whole object by its full name, without any parcel codes.
					parcelDescriptiveParameters = string.Format(
						"dla obiektu {0}.", objectFullName);
					break;
				default:
					// Any other community code prints the four codes separated by slashes,
					// followed by the community name.
					parcelDescriptiveParameters = string.Format(
						"dla obiektu {0}/{1}/{2}/{3} - {4}",
						countyCd, districtCd, municipalityCd, communityCd, communityName);

					break;
			}
			return parcelDescriptiveParameters;
		}


		/// <summary>
		/// Collects the report rows in five passes, one query each. Passes 0, 1 and 2 read species
		/// through the storey, measure data and species subarea link tables. Pass 3 reads area
		/// types through subareas, and pass 4 reads measures through F_AROD_CUE. The flags and
		/// communityCd choose which of nine query sets is used. Rows from all passes go into one
		/// SortedList keyed by UniqueKey, and the first row for a key wins. Both output paths call
		/// this and then walk the list in key order.
		/// </summary>
		private SortedList<string, ListOfSymbolsReportItem> getReportData(
			string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
			bool forestArea, bool otherArea, bool forAfforestation
			)
		{
			// True only when forestArea and otherArea are both set. In that case no AREA_USE_CD
			// filter is applied, and forAfforestation decides whether only afforestation land-use
			// shapes count. When either flag is clear, the else branch filters by AREA_USE_CD
			// using forestArea alone and never reads forAfforestation.
			bool nonForestArea = forestArea && otherArea;
			string sql;

			// Keyed by ListOfSymbolsReportItem.UniqueKey. The SortedList orders items by that key,
			// and this order is the order in which both outputs print the rows.
			SortedList<string, ListOfSymbolsReportItem> reportRowData =
				new SortedList<string, ListOfSymbolsReportItem>();

			// Pass i picks both the query and, further down, the column names and group number
			// used to read its rows. The query's column names and the names read at the bottom
			// must change together.
			for (int i = 0; i < 5; i++)
			{
				if (nonForestArea)
				{
					if (!forAfforestation)
					{
						// The community code sets the scope. "0000" applies no location filter,
						// "9999" keeps only arodes with TEMP_RAPORT=1, and any other code keeps
						// rows linked to parcels whose four codes all match.
						switch (communityCd)
						{
							case "0000":
								switch (i)
								{
									case 0:
										// For "0000" without afforestation, the query joins only
										// the dictionary and the link table. A code is listed if
										// it appears anywhere in that link table.
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_STOREY_SPECIES ON F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)";
										break;
									case 1:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_AROD_MEASURE_DATA ON F_AROD_MEASURE_DATA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)";
										break;
									case 2:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_SPECIES_SPAREA ON F_SPECIES_SPAREA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)";
										break;
									case 3:
										sql =
											"SELECT DISTINCT F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME\r\n" +
											"FROM (F_AREA_TYPE_DIC\r\n" +
											"INNER JOIN F_SUBAREA ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)";
										break;
									default:
										sql =
											"SELECT DISTINCT F_MEASURE.MEASURE_CD, F_MEASURE.MEASURE_NAME FROM (F_MEASURE\r\n" +
											"INNER JOIN F_AROD_CUE ON F_MEASURE.MEASURE_CD = F_AROD_CUE.MEASURE_CD)";
										break;
								}
								break;
							case "9999":
								switch (i)
								{
									case 0:
										// "9999" adds the F_ARODES join solely to test
										// TEMP_RAPORT=1. The flag must therefore be set on the
										// wanted arodes before the report runs.
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_STOREY_SPECIES ON F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1";
										break;
									case 1:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_AROD_MEASURE_DATA ON F_AROD_MEASURE_DATA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_MEASURE_DATA.ARODES_INT_NUM)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1";
										break;
									case 2:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_SPECIES_SPAREA ON F_SPECIES_SPAREA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SPECIES_SPAREA.ARODES_INT_NUM)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1";
										break;
									case 3:
										sql =
											"SELECT DISTINCT F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME\r\n" +
											"FROM ((F_AREA_TYPE_DIC\r\n" +
											"INNER JOIN F_SUBAREA ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1";
										break;
									default:
										sql =
											"SELECT DISTINCT F_MEASURE.MEASURE_CD, F_MEASURE.MEASURE_NAME \r\n" +
											"FROM ( (F_MEASURE\r\n" +
											"INNER JOIN F_AROD_CUE ON F_MEASURE.MEASURE_CD = F_AROD_CUE.MEASURE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1";
										break;
								}
								break;
							default:
								switch (i)
								{
									case 0:
										// Parcel scope joins from the link table through F_ARODES
										// and F_AROD_LAND_USE to F_PARCEL. The {0}–{3}
										// placeholders are filled by the string.Format after this
										// inner switch.
										sql = "SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_STOREY_SPECIES ON F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}";
										break;
									case 1:
										sql = "SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_AROD_MEASURE_DATA ON F_AROD_MEASURE_DATA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_MEASURE_DATA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}";
										break;
									case 2:
										sql = "SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_SPECIES_SPAREA ON F_SPECIES_SPAREA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SPECIES_SPAREA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}";
										break;
									case 3:
										sql = "SELECT DISTINCT F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME\r\n" +
											"FROM ((((F_AREA_TYPE_DIC\r\n" +
											"INNER JOIN F_SUBAREA ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}";
										break;
									default:
										sql = "SELECT DISTINCT F_MEASURE.MEASURE_CD, F_MEASURE.MEASURE_NAME \r\n" +
											"FROM ( ( ( (F_MEASURE\r\n" +
											"INNER JOIN F_AROD_CUE ON F_MEASURE.MEASURE_CD = F_AROD_CUE.MEASURE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}";
										break;
								}
								// Fills the placeholders in the order county, district,
								// municipality, community, each converted by StringToSql. The
								// "0000" and "9999" texts have no placeholders and skip this step.
								sql = string.Format(sql,
									m_baseManager.StringToSql(countyCd),
									m_baseManager.StringToSql(districtCd),
									m_baseManager.StringToSql(municipalityCd),
									m_baseManager.StringToSql(communityCd));
								break;
						}
					}
					else
					{
						// Afforestation branch. F_PARCEL_LAND_USE is joined on both the parcel
						// number and SHAPE_NR, so only the land-use piece matching the arode's
						// shape is tested for AFFORESTATION=TRUE.
						switch (communityCd)
						{
							case "0000":
								switch (i)
								{
									case 0:
										// Even with "0000" scope, this query inner-joins F_PARCEL
										// without filtering on it. A row therefore also needs a
										// matching parcel record to be listed.
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_STOREY_SPECIES ON F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									case 1:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_AROD_MEASURE_DATA ON F_AROD_MEASURE_DATA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_MEASURE_DATA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL_LAND_USE.AFFORESTATION=TRUE";
										break;
									case 2:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_SPECIES_SPAREA ON F_SPECIES_SPAREA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SPECIES_SPAREA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									case 3:
										sql =
											"SELECT DISTINCT F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME\r\n" +
											"FROM ( ( ( ( ( F_AREA_TYPE_DIC\r\n" +
											"INNER JOIN F_SUBAREA ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									default:
										sql =
											"SELECT DISTINCT F_MEASURE.MEASURE_CD, F_MEASURE.MEASURE_NAME \r\n" +
											"FROM ( ( ( ( (F_MEASURE\r\n" +
											"INNER JOIN F_AROD_CUE ON F_MEASURE.MEASURE_CD = F_AROD_CUE.MEASURE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
								}
								break;
							case "9999":
								switch (i)
								{
									case 0:
										// "9999" with afforestation combines both conditions: the
										// arode must have TEMP_RAPORT=1 and its land-use shape
										// must be marked for afforestation.
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_STOREY_SPECIES ON F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1 AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									case 1:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_AROD_MEASURE_DATA ON F_AROD_MEASURE_DATA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_MEASURE_DATA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1 AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									case 2:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_SPECIES_SPAREA ON F_SPECIES_SPAREA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SPECIES_SPAREA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1 AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									case 3:
										sql =
											"SELECT DISTINCT F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME\r\n" +
											"FROM (((((F_AREA_TYPE_DIC\r\n" +
											"INNER JOIN F_SUBAREA ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1 AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									default:
										sql =
											"SELECT DISTINCT F_MEASURE.MEASURE_CD, F_MEASURE.MEASURE_NAME \r\n" +
											"FROM ( ( ( ( ( F_MEASURE\r\n" +
											"INNER JOIN F_AROD_CUE ON F_MEASURE.MEASURE_CD = F_AROD_CUE.MEASURE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_ARODES.TEMP_RAPORT=1 AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
								}
								break;
							default:
								switch (i)
								{
									case 0:
										// Parcel scope with afforestation adds AFFORESTATION=TRUE
										// after the four code conditions. The codes are filled in
										// by the string.Format at the end of this case.
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_STOREY_SPECIES ON F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}\r\n" +
											"    AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									case 1:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( ( ( F_TREE_SPECIES\r\n" +
											"INNER JOIN F_AROD_MEASURE_DATA ON F_AROD_MEASURE_DATA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_MEASURE_DATA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}\r\n" +
											"    AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									case 2:
										sql =
											"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
											"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
											"INNER JOIN F_SPECIES_SPAREA ON F_SPECIES_SPAREA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SPECIES_SPAREA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}\r\n" +
											"    AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									case 3:
										sql =
											"SELECT DISTINCT F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME\r\n" +
											"FROM (((((F_AREA_TYPE_DIC\r\n" +
											"INNER JOIN F_SUBAREA ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE  F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}\r\n" +
											"    AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
									default:
										sql =
											"SELECT DISTINCT F_MEASURE.MEASURE_CD, F_MEASURE.MEASURE_NAME \r\n" +
											"FROM ( ( ( ( (F_MEASURE\r\n" +
											"INNER JOIN F_AROD_CUE ON F_MEASURE.MEASURE_CD = F_AROD_CUE.MEASURE_CD)\r\n" +
											"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
											"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.SHAPE_NR = F_AROD_LAND_USE.SHAPE_NR)\r\n" +
											"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
											"WHERE F_PARCEL.county_cd={0}\r\n" +
											"    AND F_PARCEL.district_cd={1}\r\n" +
											"    AND F_PARCEL.municipality_cd={2}\r\n" +
											"    AND F_PARCEL.community_cd={3}\r\n" +
											"    AND F_PARCEL_LAND_USE.AFFORESTATION=TRUE ";
										break;
								}
								// Same placeholder filling as in the non-afforestation parcel
								// scope: four codes, each passed through StringToSql, in county,
								// district, municipality, community order.
								sql = string.Format(sql,
									m_baseManager.StringToSql(countyCd),
									m_baseManager.StringToSql(districtCd),
									m_baseManager.StringToSql(municipalityCd),
									m_baseManager.StringToSql(communityCd));
								break;
						}
					}
				}
				else
				{
					// Single area-use branch. AREA_USE_CD is upper-cased and compared with 'LS',
					// using "=" when forestArea is set and "<>" otherwise. For example,
					// forestArea=true and otherArea=false gives "= 'LS'", and both flags false
					// gives "<> 'LS'".
					switch (communityCd)
					{
						case "0000":
							switch (i)
							{
								case 0:
									// "WHERE 1=1" lets the area-use condition always be appended
									// with a leading AND. Like the other "0000" queries, it joins
									// no F_PARCEL.
									sql =
										"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
										"FROM ( ( ( (F_TREE_SPECIES\r\n" +
										"INNER JOIN F_STOREY_SPECIES ON F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE 1=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								case 1:
									sql =
										"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
										"FROM ( ( ( (F_TREE_SPECIES\r\n" +
										"INNER JOIN F_AROD_MEASURE_DATA ON F_AROD_MEASURE_DATA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_MEASURE_DATA.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE 1=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								case 2:
									sql =
										"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
										"FROM ( ( ( (F_TREE_SPECIES\r\n" +
										"INNER JOIN F_SPECIES_SPAREA ON F_SPECIES_SPAREA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SPECIES_SPAREA.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +           
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE 1=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								case 3:
									sql =
										"SELECT DISTINCT F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME\r\n" +
										"FROM ((((F_AREA_TYPE_DIC\r\n" +
										"INNER JOIN F_SUBAREA ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE 1=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								default:
									sql =
										"SELECT DISTINCT F_MEASURE.MEASURE_CD, F_MEASURE.MEASURE_NAME \r\n" + 
										"FROM ( ( ( (F_MEASURE\r\n" +
										"INNER JOIN F_AROD_CUE ON F_MEASURE.MEASURE_CD = F_AROD_CUE.MEASURE_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE 1=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
							}
							break;
						case "9999":
							switch (i)
							{
								case 0:
									// For "9999", TEMP_RAPORT=1 replaces 1=1, and the area-use
									// condition follows it.
									sql =
										"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
										"FROM ( ( ( (F_TREE_SPECIES\r\n" +
										"INNER JOIN F_STOREY_SPECIES ON F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE F_ARODES.TEMP_RAPORT=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								case 1:
									sql =
										"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
										"FROM ( ( ( (F_TREE_SPECIES\r\n" +
										"INNER JOIN F_AROD_MEASURE_DATA ON F_AROD_MEASURE_DATA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_MEASURE_DATA.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE F_ARODES.TEMP_RAPORT=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								case 2:
									sql =
										"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
										"FROM ( ( ( (F_TREE_SPECIES\r\n" +
										"INNER JOIN F_SPECIES_SPAREA ON F_SPECIES_SPAREA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SPECIES_SPAREA.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE F_ARODES.TEMP_RAPORT=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								case 3:
									sql =
										"SELECT DISTINCT F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME\r\n" +
										"FROM ( ( ( (F_AREA_TYPE_DIC\r\n" +
										"INNER JOIN F_SUBAREA ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE F_ARODES.TEMP_RAPORT=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								default:
									sql =
										"SELECT DISTINCT F_MEASURE.MEASURE_CD, F_MEASURE.MEASURE_NAME \r\n" +
										"FROM ( ( ( (F_MEASURE\r\n" +
										"INNER JOIN F_AROD_CUE ON F_MEASURE.MEASURE_CD = F_AROD_CUE.MEASURE_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"WHERE F_ARODES.TEMP_RAPORT=1 " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
							}
							break;
						default:
							switch (i)
							{
								case 0:
									// The inner string.Format builds the area-use condition before
									// the outer Format fills the codes. The condition text
									// contains no braces, so the outer Format touches only
									// {0}–{3}. Adding braces to that text would break the outer
									// Format.
									sql =
										"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
										"FROM ( ( ( ( ( F_TREE_SPECIES\r\n" +
										"INNER JOIN F_STOREY_SPECIES ON F_STOREY_SPECIES.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_STOREY_SPECIES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
										"WHERE F_PARCEL.county_cd={0}\r\n" +
										"    AND F_PARCEL.district_cd={1}\r\n" +
										"    AND F_PARCEL.municipality_cd={2}\r\n" +
										"    AND F_PARCEL.community_cd={3} " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								case 1:
									sql =
										"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
										"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
										"INNER JOIN F_AROD_MEASURE_DATA ON F_AROD_MEASURE_DATA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_MEASURE_DATA.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
										"WHERE F_PARCEL.county_cd={0}\r\n" +
										"    AND F_PARCEL.district_cd={1}\r\n" +
										"    AND F_PARCEL.municipality_cd={2}\r\n" +
										"    AND F_PARCEL.community_cd={3} " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								case 2:
									sql =
										"SELECT DISTINCT F_TREE_SPECIES.SPECIES_CD, F_TREE_SPECIES.SPECIES_NAME\r\n" +
										"FROM ( ( ( ( (F_TREE_SPECIES\r\n" +
										"INNER JOIN F_SPECIES_SPAREA ON F_SPECIES_SPAREA.SPECIES_CD = F_TREE_SPECIES.SPECIES_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SPECIES_SPAREA.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
										"WHERE F_PARCEL.county_cd={0}\r\n" +
										"    AND F_PARCEL.district_cd={1}\r\n" +
										"    AND F_PARCEL.municipality_cd={2}\r\n" +
										"    AND F_PARCEL.community_cd={3} " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								case 3:
									sql =
										"SELECT DISTINCT F_SUBAREA.AREA_TYPE_CD, F_AREA_TYPE_DIC.AREA_TYPE_NAME\r\n" +
										"FROM ( ( ( ( (F_AREA_TYPE_DIC\r\n" +
										"INNER JOIN F_SUBAREA ON F_SUBAREA.AREA_TYPE_CD = F_AREA_TYPE_DIC.AREA_TYPE_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
										"WHERE F_PARCEL.county_cd={0}\r\n" +
										"    AND F_PARCEL.district_cd={1}\r\n" +
										"    AND F_PARCEL.municipality_cd={2}\r\n" +
										"    AND F_PARCEL.community_cd={3} " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
								default:
									sql =
										"SELECT DISTINCT F_MEASURE.MEASURE_CD, F_MEASURE.MEASURE_NAME \r\n" +
										"FROM ( ( ( ( (F_MEASURE\r\n" +
										"INNER JOIN F_AROD_CUE ON F_MEASURE.MEASURE_CD = F_AROD_CUE.MEASURE_CD)\r\n" +
										"INNER JOIN F_ARODES ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_AROD_LAND_USE ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)\r\n" +
										"INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL_LAND_USE.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)\r\n" +
										"INNER JOIN F_PARCEL ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)\r\n" +
										"WHERE F_PARCEL.county_cd={0}\r\n" +
										"    AND F_PARCEL.district_cd={1}\r\n" +
										"    AND F_PARCEL.municipality_cd={2}\r\n" +
										"    AND F_PARCEL.community_cd={3} " +
										string.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>");
									break;
							}

							// Fills the parcel codes into the area-use query for this pass, as in
							// the other parcel-scope branches.
							sql = string.Format(sql,
								m_baseManager.StringToSql(countyCd),
								m_baseManager.StringToSql(districtCd),
								m_baseManager.StringToSql(municipalityCd),
								m_baseManager.StringToSql(communityCd));
							break;
					}
				}


				// Runs the chosen query. Its rows are read by column name, so the SELECT aliases
				// must match the names chosen by i below.
				DataTable dataTable = new DataTable();
				m_baseManager.Connection.Fill(sql, dataTable);
				using (IDataReader dataReader = new DataTableReader(dataTable))
				{
					while (dataReader.Read())
					{
						// All three species passes (i 0–2) get group number 1, so a species found
						// through any link table belongs to one group. Area types get 3 and
						// measures get 4. The code column name is chosen with the same split.
						ListOfSymbolsReportItem reportItem = new ListOfSymbolsReportItem(
							i < 3 ? 1 : i,							
							ReportUtils.Null2String(dataReader, i < 3 ? "SPECIES_CD" : (i == 3 ? "AREA_TYPE_CD" : "MEASURE_CD")));

						// Items whose UniqueKey is already present are dropped. The first pass
						// that returns a key therefore supplies its description, and the
						// description is read only for new items.
						if (!reportRowData.ContainsKey(reportItem.UniqueKey))
						{
							reportItem.Description = ReportUtils.Null2String(dataReader, i < 3 ? "SPECIES_NAME" : (i == 3 ? "AREA_TYPE_NAME" : "MEASURE_NAME"));
							reportRowData.Add(reportItem.UniqueKey, reportItem);
						}
					}
				}

			}
			// May be empty when no query returns rows. Both outputs then print only the titles.
			return reportRowData;
		}
		
		#endregion

		#region Public members section
		/// <summary>
		/// Preview entry point. It stores the arguments in fields for the body callback, sets up a
		/// landscape layout, builds the table report and shows it in the modal preview dialog. The
		/// print document is disposed in finally after the dialog closes or generation throws.
		/// Exceptions are not caught here, and a normal run always returns an empty string.
		/// </summary>
		public string Generate(
			IWin32Window owner,
			CommunityReportDataSet communityReportDataSet,
			string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
			bool forestArea, bool otherArea, bool forAfforestation
			)
		{
			Document2TableReport tableReport = new Document2TableReport();
			// Each call builds a fresh print document from DefaultPrintDocument2, so nothing from
			// an earlier preview is carried over.
			C1PrintDocument printDocument = new DefaultPrintDocument2().Document;
			m_communityReportDataSet = communityReportDataSet;
			m_countyCd = countyCd;
			m_districtCd = districtCd;
			m_municipalityCd = municipalityCd;
			m_communityCd = communityCd;
			m_communityName = communityName;
			m_forestArea = forestArea;
			m_otherArea = otherArea;
			m_forAfforestation = forAfforestation;

			// Sizes given without an explicit unit in this document are taken as millimetres. The
			// margin and padding strings carry their own units.
			printDocument.DefaultUnit = UnitTypeEnum.Mm;
			PageLayout pageLayout = printDocument.PageLayouts.Default;
			// The default page layout may be missing. In that case a new one is created and
			// registered before the page settings are changed.
			if (pageLayout == null)
			{
				pageLayout = new PageLayout();
				printDocument.PageLayouts.Default = pageLayout;
			}
			pageLayout.PageSettings.Landscape = true;
			pageLayout.PageSettings.TopMargin = new Unit(c_bottomTopMarginUnit);
			pageLayout.PageSettings.BottomMargin = new Unit(c_bottomTopMarginUnit);
			printDocument.Style.Padding.All = new Unit(c_defaultDocumentPadding);

			// The table report renders into this document. The private Generate fills it, and the
			// preview dialog then displays it.
			tableReport.Document = printDocument;
			try
			{
				// Generating runs tableReport_TableBody, which queries the database again using
				// the fields assigned above. The assignments must therefore stay before this call.
				this.Generate(tableReport);
				if (m_printPreviewDialog == null)
				{
					m_printPreviewDialog = new PrintDocument2PreviewDialog();
				}
				m_printPreviewDialog.Document = printDocument;
				// ShowDialog is modal, so the Dispose in finally runs only after the user closes
				// the preview.
				m_printPreviewDialog.ShowDialog(owner);
			}
			finally
			{
				printDocument.Dispose();
			}
			return string.Empty;
		}

		/// <summary>
		/// Excel entry point. It sets up the sheet (name, landscape A4, one page across, margins,
		/// three columns) and then writes the report from row 0. Success returns an empty string.
		/// Any exception other than ThreadAbortException is logged and turned into an error
		/// message.
		/// </summary>
		public string GenerateExcel(
			XLSheet xSheet,
			CommunityReportDataSet communityReportDataSet,
			string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
			bool forestArea, bool otherArea, bool forAfforestation, bool doubleSidedMode
			)
		{
			// All cell styles used by the private GenerateExcel are created through this engine,
			// which is bound to the sheet's workbook.
			StyleEngine styleEngine = new StyleEngine(xSheet.Book);

			xSheet.DefaultRowHeight = c_excelRowHeight;
			xSheet.Name = @"Skroty";
			xSheet.PrintSettings.Landscape = true;
			xSheet.PrintSettings.FitPagesAcross = 1;
			xSheet.PrintSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;

			xSheet.PrintSettings.MarginTop = 0.6;
			xSheet.PrintSettings.MarginBottom = 0.4;
			xSheet.PrintSettings.MarginRight = 0.6;

			// The loop counts down from 3 and adds exactly three columns. This matches the three
			// widths set later and the three cells used per row.
			int xLSheetCellsIdx = 3;
			for (int i = xLSheetCellsIdx; i > 0; i--)
			{
				xSheet.Columns.Add();
			}

			try
			{
				int rowHeight = 0;
				// rowHeight is passed as the ref row index, so writing starts at row 0 and the
				// column widths are set. The last argument is false, so the private method adds no
				// closing page break.
				GenerateExcel(xSheet, styleEngine, communityReportDataSet, countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, ref rowHeight, false);
			}
			catch (ThreadAbortException)
			{
				// Rethrown so a thread abort is not turned into an ordinary error message.
				throw;
			}
			catch (Exception ex)
			{
				// Logged under the tag "GenerateExcel(1)". The non-empty return value signals
				// failure, as opposed to the empty string on success.
				Logger.Error("GenerateExcel(1)", ex);
				return @"Błąd podczas generowania raportu!";
			}
			return string.Empty;
		}

		private void GenerateExcelTableHeader(XLSheet xSheet, StyleEngine styleEngine, int startRowIndex)
		{
		}

		/// <summary>
		/// Writes one report block starting at rowIndex: a merged two-row title, a subtitle row,
		/// blank rows, then the grouped items. It advances the ref rowIndex past everything
		/// written, so the caller learns the next free row.
		/// </summary>
		private void GenerateExcel(
			XLSheet xSheet,
			StyleEngine styleEngine,
			CommunityReportDataSet communityReportDataSet,
			string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
			bool forestArea, bool otherArea, bool forAfforestation,
			ref int rowIndex,
			bool doubleSidedMode)
		{
			// Only compared with zero further down.
			int startRowIndex = rowIndex;
			int xSheetColumnsCount = xSheet.Columns.Count;
			// The parsed value is not kept. A community code that is not an integer throws
			// FormatException here, which the public GenerateExcel turns into its error message.
			int.Parse(communityCd);
			string reportTitle = REPORT_NAME;

			int parcelsCount;
			// Fixed at 1, so the closing page-break test depends only on doubleSidedMode.
			int listOrder = 1;


			// The data is fetched before any cell is written. A query failure therefore leaves the
			// sheet with only its columns and print settings.
			SortedList<string, ListOfSymbolsReportItem> reportRowData = 
				this.getReportData(countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);

			// The three styles differ in font size (8 for group headings, 13 for the title, 10 for
			// the subtitle) and in horizontal alignment. Only the heading style uses
			// m_headerBackColor as its background.
			XLStyle groupNameStyle = styleEngine.getStyle(
				XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
				8, true, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center,
				m_headerBackColor, Color.Black, @"@", true);

			XLStyle reportTitleStyle = styleEngine.getStyle(
				XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
				13, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
				Color.White, Color.Black, @"@", false);

			XLStyle subReportTitleStyle = styleEngine.getStyle(
				XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
				10, true, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center,
				Color.White, Color.Black, @"@", true);


			// Column widths are set only when the block starts at row 0, so a block written lower
			// down keeps the existing widths.
			if (rowIndex == 0)
			{
				for (int i = 0; i < xSheetColumnsCount; i++)
				{
					//szerokosci xSheet.Columns
					int cw0 = 800;
					// Column 0 gets 800, column 1 gets 1400 and column 2 gets 3500. Any extra
					// column would keep the 800 from cw0's initial value.
					switch (i)
					{
						case 0: cw0 = 800; break;
						case 1: cw0 = 1400; break;
						case 2: cw0 = 3500; break;
					}
					xSheet.Columns[i].Width = cw0;
				}
			}

			// The title is merged over two rows and all columns. Only the top-left cell of the
			// merged range gets the style and the text.
			xSheet.Rows.Add(); //[0]
			xSheet.Rows.Add(); //[1]
			xSheet.MergedCells.Add(rowIndex, 0, 2, xSheetColumnsCount);
			xSheet[rowIndex, 0].Style = reportTitleStyle;
			xSheet[rowIndex, 0].Value = reportTitle;

			// Starting from 0, the title uses rows 0–1 and the subtitle goes to row 2.
			rowIndex += 2;
			xSheet.Rows.Add(); //[2]
			xSheet.Rows.Add(); //[3]
			xSheet.MergedCells.Add(rowIndex, 0, 1, xSheetColumnsCount);
			xSheet[rowIndex, 0].Style = subReportTitleStyle;
			xSheet[rowIndex, 0].Value = getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
			// Every cell of the merged subtitle row gets the same style, so the whole band is
			// formatted alike and not only its first cell.
			for (int j = 0; j < xSheetColumnsCount; j++)
			{
				xSheet[rowIndex, j].Style = subReportTitleStyle;
			}

			// Skipping three rows leaves rows 3 and 4 blank, so item rows start at row 5 when the
			// block starts at 0.
			rowIndex += 3;
			xSheet.Rows.Add(); //[4]
			xSheet.Rows.Add(); //[5]

			GenerateExcelTableHeader(xSheet, styleEngine, rowIndex);

			// With no items, only the title and subtitle are written, and rowIndex stays at the
			// row after the blank gap.
			parcelsCount = reportRowData.Count;
			if (parcelsCount > 0)
			{

				XLStyle contentStyleAlignLeft = styleEngine.getStyle(
					XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
					7, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Top,
					Color.White, Color.Black, @"@", true);

				int dEcAdd = 0;
				if (startRowIndex > 0)
				{
					dEcAdd += c_excelTableHeaderHeight;
				}
				// Starts at 0, which none of the group numbers set in getReportData (1, 3, 4)
				// equals. The first item therefore always opens a heading.
				int groupId = 0;

				foreach (KeyValuePair<string, ListOfSymbolsReportItem> reportRow in reportRowData)
				{
					// A heading is written whenever OrderIdx changes between consecutive items.
					// Items of one group form a single section only if their keys sort next to
					// each other.
					if (reportRow.Value.OrderIdx != groupId)
					{
						// The heading spans the three columns. Its text comes from the item's
						// ItemGroupName.
						xSheet.MergedCells.Add(rowIndex, 0, 1, 3);
						xSheet[rowIndex, 0].Style = groupNameStyle;
						xSheet[rowIndex, 0].Value = reportRow.Value.ItemGroupName;
						groupId = reportRow.Value.OrderIdx;
						rowIndex++;
					}
					// Item rows leave column 0 empty, so codes sit to the right of the heading's
					// start, with descriptions in column 2.
					xSheet[rowIndex, 1].Style = contentStyleAlignLeft;
					xSheet[rowIndex, 1].Value = reportRow.Value.Cd;

					xSheet[rowIndex, 2].Style = contentStyleAlignLeft;
					// Descriptions are prefixed with "- ". An empty name therefore still prints
					// the dash.
					xSheet[rowIndex, 2].Value = "- " + reportRow.Value.Description;

					rowIndex++;
				}
				// Leaves one blank row after the list before any following block.
				rowIndex++;
			}
			// In double-sided mode, a page break is set on the last written row, and one more row
			// is skipped before the next block.
			if (doubleSidedMode && ((listOrder % 2) == 1))
			{ //odstep
				xSheet.Rows[rowIndex - 1].PageBreak = true;
				rowIndex++;
			}
		}
		#endregion

		#region c1Report members
		/// <summary>
		/// Configures the table report from the constants and the fields set by the public
		/// Generate, then generates it. It must only run after those fields are assigned.
		/// </summary>
		private void Generate(Document2TableReport tableReport)
		{
			tableReport.SetColumnWidths(COLUMN_WIDTHS);
			tableReport.ReportTitleText = REPORT_NAME;
			tableReport.ReportSubTitleText = getSubTitleText(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_communityName);
			// Keeps the report's existing title font family and changes only the size to 14 and
			// the style to bold.
			tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14, FontStyle.Bold);
			tableReport.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			// The handlers are attached only for this GenerateReport call. They are removed in
			// finally, even on failure, so the report object no longer calls back into this
			// instance afterwards.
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

		private void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
		{

		}

		private void tableReport_TableBody(object sender, TableRenderingEventArgs args)
		{
			// The body callback fills the table through this renderer, which both outputs' layouts
			// mirror: heading rows spanning the columns, then code and description rows.
			ITableRenderer tableRenderer = args.TableRenderer;

			Document2TableRenderer report2 = tableRenderer as Document2TableRenderer;
			// Automatic row adding is switched on only when the renderer is a
			// Document2TableRenderer. Other renderer types are used as they come.
			if (report2 != null)
			{
				report2.AutoAddRows = true;
			}

			tableRenderer.SetDefaultRowHeight(5.2);

			#region Styles Initialization
			// Group headings use bold 8-point text aligned middle-left, and item values use
			// regular 6-point text aligned top-left, both in c_defaultFontName.
			ICellStyle labelCellStyleBoldLeft = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 8, FontStyle.Bold), System.Drawing.ContentAlignment.MiddleLeft, true);
			ICellStyle valueCellStyleLeft = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6, FontStyle.Regular), System.Drawing.ContentAlignment.TopLeft, true);


			#endregion Styles Initialization

			// The data is queried again here from the stored fields, not passed in. This is why
			// the public Generate assigns those fields before generating.
			SortedList<string, ListOfSymbolsReportItem> reportRowData = 
				this.getReportData(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_communityName, m_forestArea, m_otherArea, m_forAfforestation);

			// Row numbers count from 0 within the table body, independent of the title and
			// subtitle rendered by the report.
			int tableRenderer_RowIndex = 0;
			int groupId = 0;
			foreach (KeyValuePair<string, ListOfSymbolsReportItem> reportRow in reportRowData)
			{
				// Same grouping rule as the Excel output: a new heading whenever OrderIdx differs
				// from the previous item's, starting from group 0, which matches no item.
				if (reportRow.Value.OrderIdx != groupId)
				{
					// The heading cell is merged across the three columns defined by COLUMN_WIDTHS
					// before its style and text are set.
					tableRenderer.MergeCells(tableRenderer_RowIndex, 0, 1, 3);
					tableRenderer.SetCellStyle(tableRenderer_RowIndex, 0, labelCellStyleBoldLeft);
					tableRenderer.SetCellText(tableRenderer_RowIndex, 0, reportRow.Value.ItemGroupName);
					groupId = reportRow.Value.OrderIdx;
					tableRenderer_RowIndex++;
				}
				// Column 0 stays empty on item rows. Column 1 gets the code and column 2 gets the
				// "- " prefixed description, matching the Excel layout.
				tableRenderer.SetCellStyle(tableRenderer_RowIndex, 1, valueCellStyleLeft);
				tableRenderer.SetCellText(tableRenderer_RowIndex, 1, reportRow.Value.Cd);

				tableRenderer.SetCellStyle(tableRenderer_RowIndex, 2, valueCellStyleLeft);
				tableRenderer.SetCellText(tableRenderer_RowIndex, 2, "- " + reportRow.Value.Description);

				tableRenderer_RowIndex++;
			}
			tableRenderer_RowIndex++;
		}
		#endregion
	}
}
