/*
 * Produces a landscape summary of planned measures, either as a print-preview document or as an
 * Excel sheet. For each measure it totals cutting area, gross timber volume and net timber volume.
 * getReportData builds one SQL query from the location codes and area flags, runs it, and groups
 * the rows by integer measure number into a sorted list, so both outputs list measures in
 * ascending numeric order. The print path stores its arguments in fields before building the
 * document. Two rendering callbacks later read those fields, so the fields must be set before the
 * report is generated. The Excel path writes title rows, a subtitle with validity years read from
 * F_PARAMETER, a three-row header and one row per measure, and it inserts page breaks based on the
 * accumulated row height. The class also holds species-dependent numeric helpers that work from
 * diameter and height values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Resources;

using C1.C1PrintDocument;

using TalvaVo.DBManager;
using TalvaVo.Logging;

using TalvaVo.ComponentOne.ReportsEngine;

using C1.C1Excel;
using TalvaVo.Configuration;
using TalvaVo.ForesTax;
using TalvaVo.Windows.Components;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Keeps the database manager for every query. Between the public Generate and its rendering
    /// callbacks it also keeps the selection arguments in fields, and one instance reuses its
    /// preview dialog across calls.
    /// </summary>
    internal class EconomicTasksDesignedToPerformReport
    {
        /// <summary>
        /// Used as the print title; the Excel path writes the same wording as a literal.
        /// </summary>
        public const string REPORT_NAME = "Zestawienie zadań gospodarczych projektowanych do wykonania";
        public const string FILENAMEPATTERN = "ZestZadanGosp";

		/// <summary>
		/// Four widths, one per print column: measure code, area, gross volume and net volume. They
		/// are passed to SetColumnWidths before the report is generated.
		/// </summary>
		private static readonly double[] COLUMN_WIDTHS = new double[] { 27d, 20d, 15d, 15d };

		private const int c_addressLineLengthMax = 27;
		private const string c_addressWhitespaceChars = " ;,";
		/// <summary>
		/// Applied to the padding of the whole print document's style.
		/// </summary>
		private const string c_defaultDocumentPadding = "0.5mm";
		private const string c_defaultFontName = "Arial Narrow";
		/// <summary>
		/// Used for both the top and bottom page margins of the print layout.
		/// </summary>
		private const string c_bottomTopMarginUnit = "20mm";
		// Excel:
		private const int c_excelPageHeight = 200 * 60; // 200mm = stosunek szerokości do wysokości A4.
		private const int c_excelRowHeight = 5 * 60; // 5mm.
		/// <summary>
		/// Added once to the running page height when the table does not start at sheet row 0. It
		/// accounts for the title and header rows written above the data.
		/// </summary>
		private const int c_excelTableHeaderHeight = 30 * 60; // 30mm.
      /// <summary>
      /// Background colour for both Excel header styles; the constructor sets it to white.
      /// </summary>
      private Color m_headerBackColor;

      /// <summary>
      /// Creates no preview dialog here; Generate creates it on first use.
      /// </summary>
      public EconomicTasksDesignedToPerformReport(TalvaVo.DBManager.IDBMBaseManager baseManager)
      {
         m_baseManager = baseManager;
         m_headerBackColor = Color.White;
         m_printPreviewDialog = null;
      }

      /// <summary>
      /// Copies every argument into a field before building the document, because the body callback
      /// takes no extra parameters and reads the selection from those fields. It shows the preview
      /// modally and disposes the document in finally, even when generation or the dialog throws.
      /// It returns an empty string whenever no exception escapes.
      /// </summary>
      public string Generate(IWin32Window owner, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
      {
         Document2TableReport rep = new Document2TableReport();
         C1.C1Preview.C1PrintDocument pdoc = new DefaultPrintDocument2().Document;
         m_communityReportDataSet = communityReportDataSet;
         m_countyCd = countyCd;
         m_districtCd = districtCd;
         m_municipalityCd = municipalityCd;
         m_communityCd = communityCd;
         m_communityName = communityName;
         m_forestArea = forestArea;
         m_otherArea = otherArea;
         m_forAfforestation = forAfforestation;

         pdoc.DefaultUnit = C1.C1Preview.UnitTypeEnum.Mm;
         C1.C1Preview.PageLayout pageLayout = pdoc.PageLayouts.Default;
         // The document may come with no default page layout. One is created so that the landscape
         // and margin settings below have something to apply to.
         if (pageLayout == null)
         {
            pageLayout = new C1.C1Preview.PageLayout();
            pdoc.PageLayouts.Default = pageLayout;
         }
         pageLayout.PageSettings.Landscape = true;
         pageLayout.PageSettings.TopMargin = new C1.C1Preview.Unit(c_bottomTopMarginUnit);
         pageLayout.PageSettings.BottomMargin = new C1.C1Preview.Unit(c_bottomTopMarginUnit);

         pdoc.Style.Padding.All = new C1.C1Preview.Unit(c_defaultDocumentPadding);

         // The document must be attached before Generate(rep) runs, because the report writes its
         // content into it.
         rep.Document = pdoc;

         try
         {
            // Must run after the fields above are filled, since the rendering callbacks it
            // triggers query the database with those values.
            Generate(rep);

            // Created once per instance and then reused, so later calls only swap in the new
            // document.
            if (m_printPreviewDialog == null)
            {
               m_printPreviewDialog = new PrintDocument2PreviewDialog();
            }
            m_printPreviewDialog.Document = pdoc;
            m_printPreviewDialog.ShowDialog(owner);
         }
         finally
         {
            pdoc.Dispose();
         }
         return String.Empty;
      }

		/// <summary>
		/// Sets up the sheet, adds six columns and delegates the content to the private overload,
		/// starting at row 0 so that column widths are applied. An empty return means success. Any
		/// exception other than ThreadAbortException is logged and turned into the Polish error
		/// text instead of propagating.
		/// </summary>
		public string GenerateExcel(C1.C1Excel.XLSheet xSheet, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation, bool doubleSidedMode)
		{
			// The style engine is bound to the sheet's workbook and supplies every style used in
			// the sheet.
			StyleEngine styleEngine = new StyleEngine(xSheet.Book);
			xSheet.DefaultRowHeight = c_excelRowHeight;
			xSheet.Name = "Zestawienie"; 

			xSheet.PrintSettings.Landscape = true;  
			// Scales printing so that all columns fit across one page width.
			xSheet.PrintSettings.FitPagesAcross = 1;  
			xSheet.PrintSettings.PaperKind = PaperKind.A4;
			xSheet.PrintSettings.MarginTop = 0.6;  
			xSheet.PrintSettings.MarginBottom = 0.4;  
			xSheet.PrintSettings.MarginRight = 0.6;  


			// The table occupies columns 1 to 4; columns 0 and 5 flank it. The loop counts down,
			// but only the number of additions matters.
			int columnsCount = 6;
			for (int colIndex = columnsCount; colIndex > 0; colIndex--)
			{
				xSheet.Columns.Add();
			}
			try
			{
				int rowIndex = 0;
				GenerateExcel(xSheet, styleEngine, communityReportDataSet,
							  countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation, ref rowIndex, doubleSidedMode);
			}
			catch (System.Threading.ThreadAbortException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Logger.Error("GenerateExcel(1)", ex);
				return "Błąd podczas generowania raportu!";
			}
			return String.Empty;
		}



       /// <summary>
       /// Writes a three-row header starting at startRowIndex over four columns from
       /// colIndexOffset. The first two columns are merged three rows tall. The volume title covers
       /// two rows over two columns, and the third row carries the gross and net labels. The caller
       /// advances its row index by three afterwards.
       /// </summary>
       private void GenerateExcelTableHeader(C1.C1Excel.XLSheet xSheet, StyleEngine styleEngine, int startRowIndex, int colIndexOffset)
       {
          const float numberFontSize = 8f;

          // Bold 8-point text, centred both ways, with thin borders on all sides and text format.
          C1.C1Excel.XLStyle xlHeaderStyle = styleEngine.getStyle(
              C1.C1Excel.XLLineStyleEnum.Thin,
              C1.C1Excel.XLLineStyleEnum.Thin,
              C1.C1Excel.XLLineStyleEnum.Thin,
              C1.C1Excel.XLLineStyleEnum.Thin,
              numberFontSize, true, false, C1.C1Excel.XLAlignHorzEnum.Center, C1.C1Excel.XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);

          // Same as the header style but at 7.2 points, used only for the gross and net
          // sub-labels.
          C1.C1Excel.XLStyle xlCuStyle = styleEngine.getStyle(
              C1.C1Excel.XLLineStyleEnum.Thin,
              C1.C1Excel.XLLineStyleEnum.Thin,
              C1.C1Excel.XLLineStyleEnum.Thin,
              C1.C1Excel.XLLineStyleEnum.Thin,
              7.2f, true, false, C1.C1Excel.XLAlignHorzEnum.Center, C1.C1Excel.XLAlignVertEnum.Center, m_headerBackColor, Color.Black, "@", true);

          xSheet.Rows.Add();
          int rowIndex = startRowIndex;
          // Only the first header row gets an explicit height of 500; the other two keep the sheet
          // default.
          xSheet.Rows[rowIndex].Height = 500;
          xSheet.MergedCells.Add(rowIndex, colIndexOffset, 3, 1);
          xSheet[rowIndex, colIndexOffset].Value = "Zadania gospodarcze";
          xSheet[rowIndex, colIndexOffset].Style = xlHeaderStyle;
          // Every cell under a merge is styled, not just the top-left one, so the borders are
          // drawn around the whole merged block.
          xSheet[rowIndex + 1, colIndexOffset].Style = xlHeaderStyle;
          xSheet[rowIndex + 2, colIndexOffset].Style = xlHeaderStyle;

          xSheet.MergedCells.Add(rowIndex, colIndexOffset + 1, 3, 1);
          xSheet[rowIndex, colIndexOffset + 1].Value = "Pow. (ha)";
          xSheet[rowIndex, colIndexOffset + 1].Style = xlHeaderStyle;
          xSheet[rowIndex + 1, colIndexOffset + 1].Style = xlHeaderStyle;
          xSheet[rowIndex + 2, colIndexOffset + 1].Style = xlHeaderStyle;

          // Spans two rows and two columns (offset+2 and offset+3), which leaves the third row
          // free for the gross and net labels below.
          xSheet.MergedCells.Add(rowIndex, colIndexOffset + 2, 2, 2);
          xSheet[rowIndex, colIndexOffset + 2].Value = "Miąższość (m3)";
          xSheet[rowIndex, colIndexOffset + 2].Style = xlHeaderStyle;
          xSheet[rowIndex + 1, colIndexOffset + 2].Style = xlHeaderStyle;
          xSheet[rowIndex, colIndexOffset + 3].Style = xlHeaderStyle;
          xSheet[rowIndex + 1, colIndexOffset + 3].Style = xlHeaderStyle;
          xSheet[rowIndex + 2, colIndexOffset + 2].Value = "brutto";
          xSheet[rowIndex + 2, colIndexOffset + 3].Value = "netto";
          xSheet[rowIndex + 2, colIndexOffset + 2].Style = xlCuStyle;
          xSheet[rowIndex + 2, colIndexOffset + 3].Style = xlCuStyle;
       }

       /// <summary>
       /// Collects the values of one measure across many query rows. The three lists grow in step,
       /// one entry per accepted row, because getReportData appends to all three together. The sums
       /// are recomputed on every read.
       /// </summary>
       private class EconomicTasksReportItem
       {
         public string MeasureCd { get; private set; }
         public string MeasureName { get; set; }
         public int MesasureNr { get; private set; }
         public List<double> CuttingAreas { get { return _cuttingAreas; } }
          public List<int> LargeTimberValues { get { return _largeTimberValues; } }
          public List<int> LargeTimberValuesNetto { get {return _largeTimberValuesNetto;}  }
         /// <summary>
         /// Adds up all collected areas; it gives 0.0 when no row was added. For example, 1.25 and
         /// 0.5 give 1.75.
         /// </summary>
         public double SumCuttingArea
         {
            get
            {
               double sum = 0.0;
               foreach (double cuttingArea in CuttingAreas)
               {
                  double validCuttingArea = cuttingArea;
                  sum += validCuttingArea;
               }
               return sum;
            }
         }
         /// <summary>
         /// Integer sum of the gross volumes; for example, 120 and 35 give 155.
         /// </summary>
         public int SumLargeTimberValues
         {
            get
            {
               int sum = 0;
               foreach (int largeTimberValues in LargeTimberValues)
               {
                  sum += largeTimberValues;
               }
               return sum;
            }
         }
			/// <summary>
			/// Integer sum of the net volumes, computed the same way as the gross total.
			/// </summary>
			public int SumLargeTimberValuesNetto
			{
				get
				{
					int sum = 0;
					foreach (int largeTimberValuesNetto in LargeTimberValuesNetto)
					{
						sum += largeTimberValuesNetto;
					}
					return sum;
				}
			}
         readonly List<double> _cuttingAreas = new List<double>();
			readonly List<int> _largeTimberValues = new List<int>();
			readonly List<int> _largeTimberValuesNetto = new List<int>();

         /// <summary>
         /// Only the code and number are set here; getReportData assigns the name right after
         /// construction.
         /// </summary>
         public EconomicTasksReportItem(string measureCd, int measureNr)
         {
            MeasureCd = measureCd;
            MesasureNr = measureNr;
         }
      }

      /// <summary>
      /// Chooses between two query shapes. When both forestArea and otherArea are true, there is no
      /// land-use code filter and no F_SUBAREA join. Otherwise F_SUBAREA is joined and AREA_USE_CD
      /// must equal 'LS' when forestArea is set, or differ from it when it is not. communityCd
      /// "0000" adds no location filter, "9999" restricts to TEMP_RAPORT = 1, and any other code
      /// filters on all four location codes.
      /// </summary>
      private SortedList<int, EconomicTasksReportItem> getReportData(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation)
      {
         // True only when both flags are set. With both flags false, the else branch runs with the
         // "<>" comparison, just as for otherArea alone.
         bool forestAreaAndOtherArea = forestArea && otherArea;
         string reportSQLString = "";
         string orderBy = " ORDER BY F_MEASURE.MEASURE_NR, F_ARODES.ARODES_INT_NUM";
         // DISTINCT removes join duplicates only where all seven selected columns match. Rows are
         // ordered by measure number and then by the stand's internal number.
         string sqlCommunity =
            "SELECT DISTINCT F_ARODES.ARODES_INT_NUM, F_AROD_CUE.MEASURE_CD, F_AROD_CUE.CUTTING_AREA, F_AROD_CUE.LARGE_TIMBER_VALUE, F_AROD_CUE.LARGE_TIMBER_VALUE_NET, F_MEASURE.MEASURE_NR, F_MEASURE.MEASURE_NAME " +
            "FROM " +
            "(((((F_PARCEL  " +
            "INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)" +
            "INNER JOIN F_AROD_LAND_USE ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)" +
            "INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)" +
            "INNER JOIN F_AROD_CUE ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)" +
            "INNER JOIN F_MEASURE ON F_AROD_CUE.MEASURE_CD = F_MEASURE.MEASURE_CD)" +
            "WHERE 1=1" + (forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION = TRUE " : "");
         if (forestAreaAndOtherArea)
         {
            switch (communityCd)
            {
               case "0000": reportSQLString = sqlCommunity + (forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION = TRUE " : "") + orderBy;
                  break;
               case "9999": reportSQLString = sqlCommunity + " AND F_ARODES.TEMP_RAPORT = 1" + orderBy;
                  break;
               default:
                  // Placeholders {0} to {3} are filled below with the values returned by
                  // StringToSql for each location code.
                  string strSQLCommand = sqlCommunity + " AND F_PARCEL.county_cd={0}\r\n    AND F_PARCEL.district_cd={1}\r\n    AND F_PARCEL.municipality_cd={2}\r\n    AND F_PARCEL.community_cd={3}" + orderBy;
                  reportSQLString = String.Format(strSQLCommand,
                     m_baseManager.StringToSql(countyCd),
                     m_baseManager.StringToSql(districtCd),
                     m_baseManager.StringToSql(municipalityCd),
                     m_baseManager.StringToSql(communityCd));
                  break;
            }
         }
         else
         {
            string sqlParceId =
               "SELECT DISTINCT F_ARODES.ARODES_INT_NUM, F_AROD_CUE.MEASURE_CD, F_AROD_CUE.CUTTING_AREA, F_AROD_CUE.LARGE_TIMBER_VALUE, F_AROD_CUE.LARGE_TIMBER_VALUE_NET, F_MEASURE.MEASURE_NR, F_MEASURE.MEASURE_NAME " +
               "FROM " +
               "((((((F_PARCEL  " +
               "INNER JOIN F_PARCEL_LAND_USE ON F_PARCEL.parcel_int_num = F_PARCEL_LAND_USE.parcel_int_num)" +
               "INNER JOIN F_AROD_LAND_USE ON F_PARCEL.parcel_int_num = F_AROD_LAND_USE.parcel_int_num AND F_PARCEL_LAND_USE.shape_nr = F_AROD_LAND_USE.shape_nr)" +
               "INNER JOIN F_ARODES ON F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM)" +
               "INNER JOIN F_AROD_CUE ON F_ARODES.ARODES_INT_NUM = F_AROD_CUE.ARODES_INT_NUM)" +
               "INNER JOIN F_MEASURE ON F_AROD_CUE.MEASURE_CD = F_MEASURE.MEASURE_CD)" +
               "INNER JOIN F_SUBAREA ON F_SUBAREA.ARODES_INT_NUM=F_ARODES.ARODES_INT_NUM)" +
               "WHERE 1=1" + (forAfforestation ? " AND F_PARCEL_LAND_USE.AFFORESTATION = TRUE " : "");

            switch (communityCd)
            {
               // UCASE makes the land-use code match regardless of case. forestArea picks "=" to
               // keep 'LS' rows or "<>" to exclude them.
               case "0000": reportSQLString = sqlParceId + String.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>") + orderBy;
                  break;
               case "9999": reportSQLString = sqlParceId + " AND F_ARODES.TEMP_RAPORT = 1" + String.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>") + orderBy;
                  break;
               default:
                  string strSQLCommand = sqlParceId + " AND F_PARCEL.county_cd={0}\r\n    AND F_PARCEL.district_cd={1}\r\n    AND F_PARCEL.municipality_cd={2}\r\n    AND F_PARCEL.community_cd={3}" + String.Format(" AND UCASE(F_PARCEL_LAND_USE.AREA_USE_CD){0}'LS'", forestArea ? "=" : "<>") + orderBy;
                  reportSQLString = String.Format(strSQLCommand,
                     m_baseManager.StringToSql(countyCd),
                     m_baseManager.StringToSql(districtCd),
                     m_baseManager.StringToSql(municipalityCd),
                     m_baseManager.StringToSql(communityCd));
                  break;
            }
         }

         // Keyed by the parsed integer measure number, so enumeration runs in numeric order; for
         // example, 2 comes before 10, unlike text ordering.
         SortedList<int, EconomicTasksReportItem> reportData = new SortedList<int, EconomicTasksReportItem>();

         DataTable dt = new DataTable();
         // The whole result is loaded into memory first and then walked with a DataTableReader.
         m_baseManager.Connection.Fill(reportSQLString, dt);
         IDataReader reader = new DataTableReader(dt);
         try
         {
            while (reader.Read())
            {
               int arodesIntNumColIndex = reader.GetOrdinal("ARODES_INT_NUM");
               int measureCdColIndex = reader.GetOrdinal("MEASURE_CD");
               int measureNrColIndex = reader.GetOrdinal("MEASURE_NR");
               int measureNameColIndex = reader.GetOrdinal("MEASURE_NAME");
               int cuttingAreaColIndex = reader.GetOrdinal("CUTTING_AREA");
               int largeTimberValueColIndex = reader.GetOrdinal("LARGE_TIMBER_VALUE");
               int largeTimberValueNetColIndex = reader.GetOrdinal("LARGE_TIMBER_VALUE_NET");

               // A row with a null area, gross volume or net volume is skipped entirely. No list
               // gets a partial entry, so the three lists stay the same length.
               if ((!reader.IsDBNull(cuttingAreaColIndex)) && (!reader.IsDBNull(largeTimberValueColIndex))  && (!reader.IsDBNull(largeTimberValueNetColIndex))  )
               {
                  // MEASURE_NR is read as text and parsed. Int32.Parse throws FormatException for
                  // non-numeric text, and the exception leaves this method.
                  string measureNrItem = reader.GetString(measureNrColIndex);
                  int measureNrKey = Int32.Parse(measureNrItem);
                  int arodesIntNum = reader.GetInt32(arodesIntNumColIndex);
                  int largeTimberValueNet = reader.GetInt32(largeTimberValueNetColIndex);
           
                  // The first accepted row for a measure number supplies the item's code and name.
                  // Later rows with the same number only append their values.
                  if (reportData.ContainsKey(measureNrKey))
                  {
                     reportData[measureNrKey].CuttingAreas.Add(reader.GetDouble(cuttingAreaColIndex));
                     reportData[measureNrKey].LargeTimberValues.Add(reader.GetInt32(largeTimberValueColIndex));
                     reportData[measureNrKey].LargeTimberValuesNetto.Add(largeTimberValueNet);
                  }
                  else
                  {
                     EconomicTasksReportItem economicTasksItem = new EconomicTasksReportItem(reader.GetString(measureCdColIndex), measureNrKey);
                     economicTasksItem.MeasureName = reader.GetString(measureNameColIndex);
                     economicTasksItem.CuttingAreas.Add(reader.GetDouble(cuttingAreaColIndex));
                     economicTasksItem.LargeTimberValues.Add(reader.GetInt32(largeTimberValueColIndex));
                     economicTasksItem.LargeTimberValuesNetto.Add(largeTimberValueNet);
                     reportData.Add(measureNrKey, economicTasksItem);
                  }
               }
            }
         }
         finally
         {
            if (reader != null)
            {
               reader.Dispose();
            }
         }

         return reportData;
      }



		/// <summary>
		/// Writes the sheet content from the row in rowIndex onward and leaves rowIndex just past
		/// the last row used, so the caller can keep writing. In order it writes a two-row title, a
		/// year subtitle, an object line, a three-row header from column 1, and then one row per
		/// measure in columns 1 to 4.
		/// </summary>
		private void GenerateExcel(C1.C1Excel.XLSheet xSheet, StyleEngine styleEngine, CommunityReportDataSet communityReportDataSet,
										  string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName,
										  bool forestArea, bool otherArea, bool forAfforestation,
										  ref int rowIndex, bool doubleSidedMode)
		{
			// Remembers the starting row; a start below row 0 makes the first page's running
			// height include the header height.
			int rowIndChecking = rowIndex;
			int numColumns = xSheet.Columns.Count;
			// Int32.Parse throws for a non-numeric community code; the public GenerateExcel
			// catches the exception and returns its error text.
			int communityCdAsInt = Int32.Parse(communityCd);
			String areaTitle = "Zestawienie zadań gospodarczych projektowanych do wykonania";

			// Starts at 1 and grows with each forced page break. The double-sided check at the end
			// reads it.
			int currentPageNo = 1;

			SortedList<int, EconomicTasksReportItem> reportData = getReportData(countyCd, districtCd, municipalityCd, communityCd, communityName, forestArea, otherArea, forAfforestation);

			C1.C1Excel.XLStyle xlTitleStyle = styleEngine.getStyle(
				  C1.C1Excel.XLLineStyleEnum.None,
				  C1.C1Excel.XLLineStyleEnum.None,
				  C1.C1Excel.XLLineStyleEnum.None,
				  C1.C1Excel.XLLineStyleEnum.None,
				  13, true, false, C1.C1Excel.XLAlignHorzEnum.Center, C1.C1Excel.XLAlignVertEnum.Center, Color.White, Color.Black, "@", false);

			C1.C1Excel.XLStyle xlSubTitleStyle = styleEngine.getStyle(
				  C1.C1Excel.XLLineStyleEnum.None,
				  C1.C1Excel.XLLineStyleEnum.None,
				  C1.C1Excel.XLLineStyleEnum.None,
				  C1.C1Excel.XLLineStyleEnum.None,
				  10, true, false, C1.C1Excel.XLAlignHorzEnum.Left, C1.C1Excel.XLAlignVertEnum.Center, Color.White, Color.Black, "@", true);


			// Widths are set only when writing from the top of the sheet, so appending below
			// earlier content leaves the existing widths alone.
			if (rowIndex == 0)
			{
				for (int colIndex = 0; colIndex < numColumns; colIndex++)
				{
					// Column 0, and any column not listed below, keeps this default width of 700.
					int colSize = 700;
					switch (colIndex)
					{
					case 1:
						colSize = 2700;
						break;
					case 2:
						colSize = 1500;
						break;
					case 3:
					case 4:
						colSize = 900;
						break;
					case 5:
						colSize = 3000;
						break;

					default:
						break;
					}
					xSheet.Columns[colIndex].Width = colSize;
				}
			}
			// Two rows are appended for the title, which is merged two rows tall across every
			// column.
			xSheet.Rows.Add();
			xSheet.Rows.Add();
			xSheet.MergedCells.Add(rowIndex, 0, 2, numColumns);
			xSheet[rowIndex, 0].Value = areaTitle;
			for (int colIndex = 0; colIndex < numColumns; colIndex++)
			{
				xSheet[rowIndex, colIndex].Style = xlTitleStyle;
			}
			rowIndex += 2;

			// Two more rows are appended, one for the year subtitle and one for the object line.
			xSheet.Rows.Add();
			xSheet.Rows.Add();
			int DbValidityYearFrom = 0;
			int DbValidityYearTo = 0;
			var ObjectFullName = String.Empty;
			// Only the first row of F_PARAMETER is used. If there is no row or a value is null,
			// the years stay 0 and the object name stays empty.
			String s = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
			DataTable dt = new DataTable();
			m_baseManager.Connection.Fill(s, dt);
			using (IDataReader reader = new DataTableReader(dt))
			{
				if (reader.Read())
				{
					DbValidityYearFrom = reader.IsDBNull(0) ? 0 : reader.GetInt32(0);
					DbValidityYearTo = reader.IsDBNull(1) ? 0 : reader.GetInt32(1);
					ObjectFullName = reader.IsDBNull(2) ? String.Empty : reader.GetString(2);
				}
			}

			xSheet.MergedCells.Add(rowIndex, 0, 1, numColumns);
			// For example, when F_PARAMETER has no row, this prints "od 0 do 0".
			xSheet[rowIndex, 0].Value = String.Format(@"w 10-leciu od {0} do {1} wg. wskazań gospodarczych", DbValidityYearFrom, DbValidityYearTo);
			for (int colIndex = 0; colIndex < numColumns; colIndex++)
			{
				xSheet[rowIndex, colIndex].Style = xlSubTitleStyle;
			}
			rowIndex += 1;


			// "9999" leaves the object line blank, although it is still styled and counted. "0000"
			// names the object from F_PARAMETER, and any other code prints the four location codes
			// joined by dashes, followed by the community name.
			switch (communityCd)
			{
				case "9999":
					break;
				case "0000":
					xSheet.MergedCells.Add(rowIndex, 0, 1, numColumns);
					xSheet[rowIndex, 0].Value = String.Format(@"dla obiektu {0}.", ObjectFullName);
					break;
				default:
					xSheet.MergedCells.Add(rowIndex, 0, 1, numColumns);
					xSheet[rowIndex, 0].Value = String.Format(@"dla obiektu {0}-{1}-{2}-{3} {4}.", countyCd, districtCd, municipalityCd, communityCd, communityName);
					break;
			}
			for (int colIndex = 0; colIndex < numColumns; colIndex++)
			{
				xSheet[rowIndex, colIndex].Style = xlSubTitleStyle;
			}
			rowIndex += 1;

			// The header is placed at column 1 and fills three rows, hence the advance by three.
			GenerateExcelTableHeader(xSheet, styleEngine, rowIndex, 1);
			rowIndex += 3;

			int reportDataCount = reportData.Count;
			// With no data rows, only the titles and header are written, and the page count stays
			// at 1.
			if (reportDataCount > 0)
			{
				C1.C1Excel.XLStyle xlDoubleDataStyle = styleEngine.getStyle(
					 C1.C1Excel.XLLineStyleEnum.Thin,
					 C1.C1Excel.XLLineStyleEnum.Thin,
					 C1.C1Excel.XLLineStyleEnum.Thin,
					 C1.C1Excel.XLLineStyleEnum.Thin,
					 7, false, false, C1.C1Excel.XLAlignHorzEnum.Right, C1.C1Excel.XLAlignVertEnum.Top, Color.White, Color.Black, "0.0000", false);

				  // A cloned style with integer format shows the volumes without decimals, while
				  // the area style keeps its four decimal places.
				  C1.C1Excel.XLStyle xlIntDataStyle = xlDoubleDataStyle.Clone() as C1.C1Excel.XLStyle;
					xlIntDataStyle.Format = "0";

				C1.C1Excel.XLStyle xlCodeDataStyle = styleEngine.getStyle(
					 C1.C1Excel.XLLineStyleEnum.Thin,
					 C1.C1Excel.XLLineStyleEnum.Thin,
					 C1.C1Excel.XLLineStyleEnum.Thin,
					 C1.C1Excel.XLLineStyleEnum.Thin,
					 7, false, false, C1.C1Excel.XLAlignHorzEnum.Left, C1.C1Excel.XLAlignVertEnum.Top, Color.White, Color.Black, "@", true);

				// rowHeight tracks the height used on the current page. It includes the header
				// height only when the table began below row 0, so titles written from row 0 are
				// not counted.
				int sumHeight = rowIndChecking;
				int rowHeight = 0;
				if (sumHeight > 0)
				{
					rowHeight += c_excelTableHeaderHeight;
				}

				foreach (KeyValuePair<int, EconomicTasksReportItem> reportDataEntry in reportData)
				{
					xSheet[rowIndex, 1].Style = xlCodeDataStyle;
					xSheet[rowIndex, 1].Value = reportDataEntry.Value.MeasureCd;
					xSheet[rowIndex, 2].Style = xlDoubleDataStyle;
					xSheet[rowIndex, 2].Value = reportDataEntry.Value.SumCuttingArea;
					xSheet[rowIndex, 3].Style = xlIntDataStyle;
					xSheet[rowIndex, 3].Value = reportDataEntry.Value.SumLargeTimberValues;
					xSheet[rowIndex, 4].Style = xlIntDataStyle;
					xSheet[rowIndex, 4].Value = reportDataEntry.Value.SumLargeTimberValuesNetto;

					// A row without an explicit height reports zero or less, and the sheet default
					// of 300 is counted instead. At 300 per row, a table starting at row 0 breaks
					// on its 40th data row. Starting lower, 1800 + 34 × 300 reaches 12000 on the
					// 34th row.
					int sheetRowHeight = xSheet.Rows[rowIndex].Height;
					if (sheetRowHeight <= 0)
					{
						sheetRowHeight = c_excelRowHeight;
					}
					rowHeight += sheetRowHeight;
					if (rowHeight >= c_excelPageHeight)
					{
						// The break is set on the row that reached the limit, and counting starts
						// again from zero for the next page.
						xSheet.Rows[rowIndex].PageBreak = true;
						currentPageNo++;
						rowHeight = 0;
					}

					rowIndex += 1;
				}
			}
			// In double-sided mode with an odd page count, the last written row gets a page break
			// and rowIndex skips one row. With no data rows, that last row is the final header
			// row.
			if (doubleSidedMode && ((currentPageNo % 2) == 1))
			{
				xSheet.Rows[rowIndex - 1].PageBreak = true;
				rowIndex += 1;
			}
		}



      /// <summary>
      /// Sets the column widths, the title and the subtitle, attaches the two rendering callbacks
      /// and runs the report. The callbacks are detached in finally, so the report object stops
      /// referring to this instance even if generation throws.
      /// </summary>
      private void Generate(Document2TableReport tableReport)
      {
         tableReport.SetColumnWidths(COLUMN_WIDTHS);

        

         tableReport.ReportTitleText = REPORT_NAME;
         // Keeps the report's current title font family and only changes its size and weight.
         tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14F, FontStyle.Bold);

         int DbValidityYearFrom = 0;
         int DbValidityYearTo = 0;
			var ObjectFullName = String.Empty;

         // Same single-row read as in the Excel path; a missing row or null values leave 0 and an
         // empty name.
         String s = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";
         DataTable dt = new DataTable();
         m_baseManager.Connection.Fill(s, dt);
         using (IDataReader reader = new DataTableReader(dt))
         {
            if (reader.Read())
            {
               DbValidityYearFrom = reader.IsDBNull(0) ? 0 : reader.GetInt32(0);
               DbValidityYearTo = reader.IsDBNull(1) ? 0 : reader.GetInt32(1);
					ObjectFullName = reader.IsDBNull(2) ? String.Empty : reader.GetString(2);
            }
         }

			// The subtitle depends on the code stored by the public Generate. "0000" names the
			// object from F_PARAMETER, "9999" has no object clause, and any other code lists the
			// four location codes and the community name.
			switch (m_communityCd)
			{
				case "0000":
					tableReport.ReportSubTitleText = String.Format("w 10-leciu od {0} do {1} wg. wskazań gospodarczych dla obiektu {2}.", DbValidityYearFrom, DbValidityYearTo, ObjectFullName);
						break;
				case "9999":
					tableReport.ReportSubTitleText = String.Format("w 10-leciu od {0} do {1} wg. wskazań gospodarczych.", DbValidityYearFrom, DbValidityYearTo);
					break;
				default:
					tableReport.ReportSubTitleText = String.Format("w 10-leciu od {0} do {1} wg. wskazań gospodarczych dla obiektu {2}-{3}-{4}-{5} {6}.", DbValidityYearFrom, DbValidityYearTo, m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_communityName);
					break;
			}



         tableReport.ReportSubTitleFont = new Font(tableReport.ReportSubTitleFont.Name, 10F, FontStyle.Regular);
         tableReport.HeaderTextAlignment = ContentAlignment.MiddleCenter;

         // Both handlers are invoked during GenerateReport below, never after the finally block
         // clears them.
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

      /// <summary>
      /// Inserts three header rows and lays out the same header as the Excel version, but starting
      /// at column 0 across the four print columns. The merged volume title sits above separate
      /// gross and net labels in the third row.
      /// </summary>
      void tableReport_TableHeader(object sender, TableRenderingEventArgs args)
      {
         ITableRenderer tableRenderer = args.TableRenderer;
         ICellStyle headerStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 8, FontStyle.Bold), ContentAlignment.MiddleCenter, true);
			ICellStyle headerStyle2 = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 7, FontStyle.Bold), ContentAlignment.MiddleCenter, true);
			int rowIndex = 0;
         tableRenderer.SetDefaultRowHeight(7);
         tableRenderer.InsertRows(0, 3);
         tableRenderer.MergeRows(rowIndex, 0, 3);
         tableRenderer.SetCellText(rowIndex, 0, "Zadania gospodarcze");
         tableRenderer.SetCellStyle(rowIndex, 0, headerStyle);

         tableRenderer.MergeRows(rowIndex, 1, 3);
         tableRenderer.SetCellText(rowIndex, 1, "Pow. (ha)");
         tableRenderer.SetCellStyle(rowIndex, 1, headerStyle);

         tableRenderer.MergeCells(rowIndex, 2, 2, 2);
         tableRenderer.SetCellText(rowIndex, 2, "Miąższość (m3)");
         tableRenderer.SetCellStyle(rowIndex, 2, headerStyle);

         tableRenderer.SetCellText(rowIndex + 2, 2, "brutto");
         tableRenderer.SetCellText(rowIndex + 2, 3, "netto");

         tableRenderer.SetCellStyle(rowIndex + 2, 2, headerStyle2);
         tableRenderer.SetCellStyle(rowIndex + 2, 3, headerStyle2);
      }

      /// <summary>
      /// Queries the database again with the selection fields stored by the public Generate, then
      /// writes one row per measure in ascending measure number. AutoAddRows is switched on only
      /// when the renderer is a Document2TableRenderer, since this callback inserts no rows itself.
      /// </summary>
      void tableReport_TableBody(object sender, TableRenderingEventArgs args)
      {
			ITableRenderer tableRenderer = args.TableRenderer;
			Document2TableRenderer staticText2TableRenderer = tableRenderer as Document2TableRenderer;
			if (staticText2TableRenderer != null)
			{
				staticText2TableRenderer.AutoAddRows = true;
			}
			tableRenderer.SetDefaultRowHeight(5.2);
			ICellStyle dataStyle = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6, FontStyle.Regular), ContentAlignment.TopRight, true);
			ICellStyle dataStyle2 = tableRenderer.CreateCellStyle(new Font(c_defaultFontName, 6, FontStyle.Regular), ContentAlignment.TopLeft, true);

			SortedList<int, EconomicTasksReportItem> reportData = getReportData(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd, m_communityName, m_forestArea, m_otherArea, m_forAfforestation);
			int rowIndex = 0;
			foreach (KeyValuePair<int, EconomicTasksReportItem> reportDataEntry in reportData)
			{
				tableRenderer.SetCellStyle(rowIndex, 0, dataStyle2);
				tableRenderer.SetCellText(rowIndex, 0, reportDataEntry.Value.MeasureCd);
				tableRenderer.SetCellStyle(rowIndex, 1, dataStyle);
				// The area is formatted to four decimals; both volumes are formatted as integers.
				tableRenderer.SetCellText(rowIndex, 1, ReportUtils.FormatNumber(reportDataEntry.Value.SumCuttingArea,4));
				tableRenderer.SetCellStyle(rowIndex, 2, dataStyle);
				tableRenderer.SetCellText(rowIndex, 2, ReportUtils.FormatInteger(reportDataEntry.Value.SumLargeTimberValues));
				tableRenderer.SetCellStyle(rowIndex, 3, dataStyle);
				tableRenderer.SetCellText(rowIndex, 3, ReportUtils.FormatInteger(reportDataEntry.Value.SumLargeTimberValuesNetto));
				rowIndex++;
			}
      }



      /// <summary>
      /// Upper-cases the species code and evaluates a per-species power or log formula of d; any
      /// other code returns 0.0. For "SO", d must exceed 3: at d = 3, Math.Pow(0, -0.0937) returns
      /// infinity, and below 3 a negative base with a fractional exponent gives NaN.
      /// </summary>
      private double f3(string gat, double d)
      {
         double f3Value = 0.0;
         gat = gat.ToUpper();
         switch (gat)
         {
            case "SO":
               f3Value = 0.5139 * Math.Pow((double)(d - 3), (double)-0.0937);
               break;
            case "ŚW":
            case "SW":
               // At d = 1 the divisor is zero, so the result is infinite rather than an exception
               // being thrown.
               f3Value = ((0.4469) + 0.461 * Math.Pow((double)(d - 1), (double)0.955)) / (d - 1);
               break;
            case "JD":
               f3Value = 0.6769 * Math.Pow((double)(d), (double)-0.1287);
               break;
            case "DB":
               f3Value = 0.43588 * Math.Pow((double)(d - 1), (double)(-0.035));
               break;
            case "BK":
               f3Value = 0.4872 * Math.Pow((double)d - 1, (double)(-0.04));
               break;
            case "BRZ":
               // Uses the natural log of d − 1; for example, d = 2 gives ln 1 = 0, so the value is
               // exactly 0.525.
               f3Value = (0.525) - 0.05367 * (Math.Log((double)d - 1));
               break;
            case "OL":
               f3Value = 0.4047 * Math.Pow((double)d - 1, -0.03);
               break;
         }
         return f3Value;
      }

      /// <summary>
      /// Multiplies a given f3 value by a correction factor of the form 1 − k·(d − c)^−p; any other
      /// species code returns 0.0. Example for "BRZ" at d = 10: 10^−3.6 ≈ 0.000251, times 274 ≈
      /// 0.0688, giving a factor of about 0.931.
      /// </summary>
      private double f5(string gat, double f3, double d)
      {
         double f5Value = 0.0;
         gat = gat.ToUpper();
            switch (gat)
            {
               case "SO":
                  f5Value = f3 * (1 - 2101 * Math.Pow((double)d - 3, -5));
                  break;
               case "ŚW":
               case "SW":
                  f5Value = f3 * (1 - 1000 * Math.Pow((double)d - 1, (double)-4.64));
                  break;
               case "JD":
                  f5Value = f3 * (1 - 124 * Math.Pow((double)d - 4, (double)-4));
                  break;
               case "DB":
                  f5Value = f3 * (1 - 392 * Math.Pow((double)d - 1, (double)-3.8));
                  break;
               case "BK":
                  f5Value = f3 * (1 - 620 * Math.Pow((double)d - 0.5, (double)-4));
                  break;
               case "BRZ":
                  f5Value = f3 * (1 - 274 * Math.Pow((double)d, (double)-3.6));
                  break;
               case "OL":
                  f5Value = f3 * (1 - 171 * Math.Pow((double)d - 1, (double)-3.4));
                  break;
            }
         return f5Value;
      }

      /// <summary>
      /// Linear in d and clamped so that negative results become 0. For "SO" the line crosses zero
      /// near d ≈ 13.95; d = 20 gives −0.00084 + 0.001204 = 0.000364.
      /// </summary>
      private double fg(string gat, double d)
      {
         double fgValue = 0.0;
         gat = gat.ToUpper();
         switch (gat)
         {
            case "SO":
               fgValue = -0.00084 + 0.0000602 * d;
               break;
            case "ŚW":
            case "SW":
               fgValue = -0.00047 + 0.0000272 * d;
               break;
            case "JD":
               fgValue = -0.00047 + 0.0000272 * d;
               break;
            case "DB":
               fgValue = -0.028261 + 0.001555 * d;
               break;
            case "BK":
               fgValue = -0.035938 + 0.002185 * d;
               break;
            case "BRZ":
               fgValue = -0.007001 + 0.000446 * d;
               break;
            case "OL":
               fgValue = -0.006878 + 0.000322 * d;
               break;
         }

         if (fgValue > 0)
         {
            return fgValue;
         }
         else
         {
            return 0;
         }
      }

      /// <summary>
      /// Returns a species-specific value multiplied by a ratio. Both start at 0, so an unmatched
      /// code or a tripped guard returns 0. strGrGat is trimmed and upper-cased, while strTS is
      /// matched against the list exactly as given and only affects the "BK" branch. An unaccented
      /// "SW" matches no case here.
      /// </summary>
      private double Fq(double d, double h, string strGrGat, string strTS)
      {
         double fqValue = 0;
         double fRatio = 0;
         List<string> grGatList = new List<string>(new string[]{"BWG", "LŁG","BGB","BGŚW","BGW","BMGB","BMGŚW","BMGW","LGŚW","LGW","LMGŚW","LMGW","OLJG"});
         strGrGat = strGrGat.ToUpper().Trim();

         bool isG=grGatList.IndexOf(strTS)>-1;

         if (strGrGat == "¦W")
         {
            strGrGat = "ŚW";
         }

         switch (strGrGat)
         {
            case "SO":
            case "MD":
               // Skips the formula when the divisor would be zero, which happens only at d =
               // −1.2895/0.90645.
               if (1.2895 + 0.90645 * d == 0.0)
               {
                  break;
               }
               fqValue = 1 / (1 + Math.Pow((d / (1.2895 + 0.90645 * d)), 4));

               fRatio = Math.Pow((d - 6) / (0.2834 + 0.988 * (d - 6)), 4);
               break;
            case "ŚW":
               if (d == 0)
               {
                  break;
               }
               fqValue = 0.34 + 0.684 / Math.Sqrt(d);

               fRatio = 1 - 225.73 * Math.Pow(d - 1, -3.2542);
               break;
            case "JD":
               if (h <= 0)
               {
                  break;
               }
               fqValue = 0.4132 + 0.4779 / Math.Sqrt(h);

               fRatio = 1 - 559.4519 * Math.Pow(d, -3.5946);
               break;
            case "DB":
            case "GB":
               if (d <= 0)
               {
                  break;
               }
               fqValue = 0.5441 * Math.Pow(d, -0.0415);

               fRatio = Math.Pow((d - 3) / (0.9549 + 0.9439 * (d - 3)), 4);
               break;
            case "BK":
               if (d <= 0)
               {
                  break;
               }

					// Stand types found in the list use one pair of "BK" formulas; all others use
					// the second pair.
					if (isG)
					{
						fqValue = 0.5526 * Math.Pow(d, -0.0566);

						fRatio = 1.2224 - 3.9316 / d;
					}
					else 
					{ 
						fqValue = 0.46 * Math.Pow(d, -0.008); 
						fRatio = 1.1168 - 48.115 / Math.Pow (d,2); 
					}
               break;
            case "BRZ":
            case "TP":
				case "LP":
            case "OS":
               if (d == 0)
               {
                  break;
               }
               fqValue = 0.669802 - 0.07496122 * Math.Log(d);

               fRatio = 1.03242 - 50.051 / Math.Pow(d, 2.3);
               break;
            case "OL":
               if (d == 0)
               {
                  break;
               }
               fqValue = 0.5755 * Math.Pow(d, -0.0609);

               fRatio = 1.0207 - 16.613 / Math.Pow(d, 2);
               break;
            case "DG":
               // Guards the (h − 1.3) divisor, which is zero at h = 1.3.
               if (h == 1.3)
               {
                  break;
               }
               if (d == 0)
               {
                  break;
               }
               fqValue = (0.358) * Math.Pow((h / (h - 1.3)), 3.8) - 160 / (d * (Math.Pow((h - 1.3), 2)));

               fRatio = 0;
               break;
         }
         // Example for "BRZ" at d = 10: 0.669802 − 0.07496122·ln 10 ≈ 0.497197, and the ratio is
         // 1.03242 − 50.051/10^2.3 ≈ 0.781571, so the product is about 0.3886.
         return fqValue * fRatio;
      }

      /// <summary>
      /// Used by every query in this class: the report data, the F_PARAMETER read and the location
      /// formatting through StringToSql.
      /// </summary>
      private TalvaVo.DBManager.IDBMBaseManager m_baseManager;
      CommunityReportDataSet m_communityReportDataSet;
      /// <summary>
      /// Created on the first print call and kept for later calls on the same instance.
      /// </summary>
      PrintDocument2PreviewDialog m_printPreviewDialog;
      /// <summary>
      /// These selection fields are filled only by the public Generate and are read by the print
      /// subtitle and the body callback; the Excel path passes its arguments directly instead.
      /// </summary>
      string m_countyCd;
      string m_districtCd;
      string m_municipalityCd;
      string m_communityCd;
      string m_communityName;
      bool m_forestArea;
      bool m_otherArea;
      bool m_forAfforestation;
   }

}
