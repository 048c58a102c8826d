/*
 * Produces a report of area and volume per forest site type and species, either as a modal print
 * preview or as an Excel sheet. The preview path copies its arguments into fields, configures a
 * Document2TableReport, and attaches tableReport_TableHeader as one of the rendering handlers
 * while GenerateReport runs. The Excel path gets SQL from getSelectCommand, sorts rows by site
 * type number and then species number, and walks them in that order. It opens an area row and a
 * volume row for each species, closes each site type with a 'RAZEM:' pair, then derives
 * per-species totals through groupGatMatrix. Values collect in DataMatrix objects keyed by sheet
 * row and are copied into cells at the end.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.C1Excel;
using C1.C1Preview;
using TalvaVo.ComponentOne.ReportsEngine;

using TalvaVo.DBManager;
using TalvaVo.Logging;
using TalvaVo.MathematicUtils;

namespace TalvaVo.ComponentOne.Print
{
	/// <summary>
	/// Raport powierzchni i miazszosci gatunkow panujacych w typach siedliskowych lasu
	/// </summary>
	internal partial class AreaVolumeByTypeOfHabitatReport
	{
		#region Constructors

		/// <summary>
		/// Keeps the database manager that every query in both output paths runs through. The
		/// preview dialog starts out null and is created on the first Generate call. The white
		/// header colour is used only by the Excel header styles.
		/// </summary>
		public AreaVolumeByTypeOfHabitatReport( IDBMBaseManager baseManager)
		{
			this.m_baseManager = baseManager;
			this.m_headerBackColor = Color.White;
			this.m_printPreviewDialog = null;
        }

		#endregion

		#region Public methods

		/// <summary>
		/// Always returns string.Empty when it returns normally. Exceptions from building the table
		/// or from the dialog still propagate, after the finally block has disposed the document.
		/// The location codes, community name and flags are stored in member fields first, because
		/// the private Generate reads them from there when it builds the subtitle.
		/// </summary>
		public string Generate(IWin32Window owner, CommunityReportDataSet communityReportDataSet, string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName, bool forestArea, bool otherArea, bool forAfforestation) 
		{
		    Document2TableReport tableReport = new Document2TableReport();
			DefaultPrintDocument2 printDocument = new DefaultPrintDocument2();
		    C1PrintDocument      document = printDocument.Document;
			
			this.m_communityReportDataSet = communityReportDataSet;
			this.m_countyCd = countyCd;
			this.m_districtCd = districtCd;
			this.m_municipalityCd = municipalityCd;
			this.m_communityCd = communityCd;
			this.m_communityName = communityName;
			this.m_forestArea = forestArea;
			this.m_otherArea = otherArea;
			this.m_forAfforestation = forAfforestation;

			// The table report draws into the same C1PrintDocument that is later handed to the
			// preview dialog, so nothing is copied between them.
			tableReport.Document = document; 
			
			//Initial document settings
			document.DefaultUnit = UnitTypeEnum.Mm;

			// landscape
			PageLayout pageLayout = document.PageLayouts.Default;
			// The document may have no default page layout, so one is created and installed first.
			// Without it, the landscape and margin settings below would run against a null layout.
			if (pageLayout == null) 
			{
				pageLayout = new PageLayout();
				document.PageLayouts.Default = pageLayout;
			}
            pageLayout.PageSettings.Landscape    = true;
			
			// Only the top and bottom margins are set, both from the "20mm" constant. The side
			// margins keep the layout's own values.
			pageLayout.PageSettings.TopMargin    = new Unit(c_bottomTopMarginUnit);
			pageLayout.PageSettings.BottomMargin = new Unit(c_bottomTopMarginUnit);
            // The 1 mm padding comes from c_defaultDocumentPadding and applies through the
            // document's root style.
            document.Style.Padding.All = new Unit(c_defaultDocumentPadding);

			try 
			{
				//Generate the report 
				Generate(tableReport);

				// The dialog is kept in m_printPreviewDialog and reused by later calls on the same
				// instance. Each call only swaps in the new document.
				if (m_printPreviewDialog == null) 
				{
					m_printPreviewDialog = new PrintDocument2PreviewDialog();
				}

				m_printPreviewDialog.Document = document; 
				// ShowDialog is modal, so the finally block below disposes the document only after
				// the user closes the preview.
				m_printPreviewDialog.ShowDialog(owner);
			} 
			finally 
			{
				// The cached dialog still refers to this disposed document until the next call
				// assigns a fresh one.
				document.Dispose();
			}

			// Unlike GenerateExcel, this path never returns an error text, so callers only see
			// failures as exceptions.
			return string.Empty;
		}

	    /// <summary>
	    /// Configures the table report and runs it. COLUMN_WIDTHS_TSL has 20 entries, one for each
	    /// header column 0–19 that tableReport_TableHeader lays out. The title is 14 pt bold, the
	    /// subtitle 10 pt regular, and both keep the report's existing font family.
	    /// </summary>
	    private void Generate(Document2TableReport tableReport)
	    {
            tableReport.SetColumnWidths(COLUMN_WIDTHS_TSL);

            tableReport.ReportTitleText = REPORT_NAME;
            tableReport.ReportTitleFont = new Font(tableReport.ReportTitleFont.Name, 14, FontStyle.Bold);
            // getSubTitleText queries F_PARAMETER on every run. It works from the fields that the
            // public Generate has just set.
            tableReport.ReportSubTitleText = this.getSubTitleText(this.m_countyCd, this.m_districtCd, this.m_municipalityCd, this.m_communityCd, this.m_communityName);
            tableReport.ReportSubTitleFont = new Font(tableReport.ReportSubTitleFont.Name, 10, FontStyle.Regular);

            // Header text is centred both horizontally and vertically.
            tableReport.HeaderTextAlignment = ContentAlignment.MiddleCenter;

			//Set handlers for table rendering
            tableReport.TableHeaderRendering = new TableRenderingEventHandler(this.tableReport_TableHeader);
            tableReport.TableBodyRendering = new TableRenderingEventHandler(this.tableReport_TableBody);
			
			// Both handlers are cleared in finally, even when GenerateReport throws. After the
			// call the table report therefore holds no delegates pointing back at this instance.
			try 
			{
                //Call table generation
                tableReport.GenerateReport();
			} 
			finally 
			{
				//Reset handlers for table rendering
                tableReport.TableHeaderRendering = null;
                tableReport.TableBodyRendering   = null;
			}	
	    }


        /// <summary>
        /// Writes the same four-row column header that tableReport_TableHeader draws, but into the
        /// Excel sheet starting at startRowIndex. MergedCells.Add takes the first row, first
        /// column, row count and column count. For example, 'Powierzchnia leśna zalesiona' spans
        /// one row over columns 3–18, while 'Ogółem' spans three rows in column 19. The caller
        /// moves its row index on by 4 after this call.
        /// </summary>
        private void GenerateExcelTableHeader(XLSheet xlSheet, StyleEngine styleEngine, int startRowIndex)
        {
            int rowIndex = startRowIndex;
            // headerStyle1 is thin-bordered on all four sides, uses text format "@" and is filled
            // with m_headerBackColor. It styles the first three header rows.
            XLStyle headerStyle1 = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                    8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
                    this.m_headerBackColor, Color.Black, "@", true);

            XLStyle headerStyle2 = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                                        7, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
                                        this.m_headerBackColor, Color.Black, "@", false);

            // Rows are appended to the sheet for the header block before its cells are merged and
            // filled.
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();
            xlSheet.Rows.Add();

            //Typ siedliskowy lasu
            xlSheet.MergedCells.Add(rowIndex, 0, 4 , 1);
            xlSheet[rowIndex, 0].Value = "Typ siedliskowy lasu";

            //Gatunek
            xlSheet.MergedCells.Add(rowIndex, 1, 4, 1);
            xlSheet[rowIndex, 1].Value = "Gatunek";

            //Pow. leśna niezal.
            xlSheet.MergedCells.Add(rowIndex, 2, 3, 1);
            xlSheet[rowIndex, 2].Value = "Pow. leśna niezal.";

            //Powierzchnia leśna zalesiona
            xlSheet.MergedCells.Add(rowIndex, 3, 1, 16);
            xlSheet[rowIndex, 3].Value = "Powierzchnia leśna zalesiona";

            //Ogółem
            xlSheet.MergedCells.Add(rowIndex, 19, 3, 1);
            xlSheet[rowIndex, 19].Value = "Ogółem";
            rowIndex++;

            xlSheet.MergedCells.Add(rowIndex, 3, 2, 1);
            xlSheet[rowIndex, 3].Value = "Przest.";

            xlSheet.MergedCells.Add(rowIndex, 14, 2, 1);
            xlSheet[rowIndex, 14].Value = "VI i st.";

            xlSheet.MergedCells.Add(rowIndex, 15, 2, 1);
            xlSheet[rowIndex, 15].Value = "KO";

            xlSheet.MergedCells.Add(rowIndex, 16, 2, 1);
            xlSheet[rowIndex, 16].Value = "KDO";

            xlSheet.MergedCells.Add(rowIndex, 17, 2, 1);
            xlSheet[rowIndex, 17].Value = "Bud. przer.";

            xlSheet.MergedCells.Add(rowIndex, 18, 2, 1);
            xlSheet[rowIndex, 18].Value = "R-m";

            xlSheet.MergedCells.Add(rowIndex, 4, 1, 2);
            xlSheet[rowIndex, 4].Value = "I";
            
            xlSheet.MergedCells.Add(rowIndex, 6, 1, 2);
            xlSheet[rowIndex, 6].Value = "II";
            
            xlSheet.MergedCells.Add(rowIndex, 8, 1, 2);
            xlSheet[rowIndex, 8].Value = "III";
            
            xlSheet.MergedCells.Add(rowIndex, 10, 1, 2);
            xlSheet[rowIndex, 10].Value = "IV";
            
            xlSheet.MergedCells.Add(rowIndex, 12, 1, 2);
            xlSheet[rowIndex, 12].Value = "V";
            
            rowIndex++;

            // Labels the halves of each age class on the third header row. Even columns 4, 6, …,
            // 12 get "a" and odd columns 5, …, 13 get "b", so class III shows "a" in column 8 and
            // "b" in column 9.
            for (int j = 4; j <= 13; j++)
            {
                string s;

                switch (j)
                {
                    case 4:
                    case 6:
                    case 8:
                    case 10:
                    case 12:
                        s = "a";
                        break;
                    case 5:
                    case 7:
                    case 9:
                    case 11:
                    case 13:
                        s = "b";
                        break;
                    default:
                        continue;
                }
                xlSheet[rowIndex, j].Value = s;
            }

            //Powierzchnia w ha / miąż
            rowIndex++;
            xlSheet.Rows.Add();
            // The unit label on the fourth row spans 18 columns, 2–19. Columns 0 and 1 on that row
            // are already covered by their four-row merges.
            xlSheet.MergedCells.Add(rowIndex, 2, 1, 18);
            xlSheet[rowIndex, 2].Value = "Powierzchnia w ha / miąższość w m3";

            // bodyStyle2 copies headerStyle1 with a regular font and a medium bottom border. That
            // border visually closes the header above the first data row.
            XLStyle bodyStyle2 = headerStyle1.Clone() as XLStyle;
            bodyStyle2.Font = new Font(bodyStyle2.Font, FontStyle.Regular);
            bodyStyle2.BorderBottom = XLLineStyleEnum.Medium;

            // Styles columns 0–19 on all four header rows. For startRowIndex 4, rows 4–6 get
            // headerStyle1 and row 7 gets bodyStyle2.
            int rowEndIdx = startRowIndex + (3);
            for (rowIndex = startRowIndex; rowIndex <= rowEndIdx; rowIndex++)
            {
                for (int j = 0; j <= 19; j++)
                {
                    if (rowIndex - startRowIndex < 3)
                    {
                        xlSheet[rowIndex, j].Style = headerStyle1;
                    }
                    else
                    {
                        xlSheet[rowIndex, j].Style = bodyStyle2;
                    }
                }
            }

        }

        /// <summary>
        /// Returns one SQL text in which each record has 13 columns, the fifth being a literal
        /// NULL. The first half of the UNION ALL reads 'grunty leśne zalesione' land, taking
        /// species and age from VIEW_AROD_STOREY_RULE_SPECIES. The second half reads 'grunty leśne
        /// niezalesione' land, taking species from VIEW_AROD_GOAL_RULE_SPECIES and storey and age
        /// through a LEFT OUTER JOIN, so those two can be NULL there. The positional ORDER BY
        /// applies to the combined result.
        /// </summary>
        private string getSelectCommand(string countyCd, string districtCd, string municipalityCd, string communityCd, bool forestArea, bool otherArea, bool forAfforestation, string orderBy)
        {
            // When forestArea and otherArea are both true, no land-use filter is added. Otherwise
            // forestArea true keeps only AREA_USE_CD 'LS' (compared in upper case) and forestArea
            // false keeps every other use. The same applies when both flags are false.
            bool isArea = forestArea && otherArea;
            string afforestationCond = "";
            if (!isArea)
            {
                afforestationCond += string.Format(" AND UCASE(FPLU.AREA_USE_CD){0}'LS' ",
                        (forestArea ? "=" : "<>"));
            }
            // "0000" applies no location filter. "9999" joins F_ARODES and keeps arods with
            // TEMP_RAPORT=1. Any other code filters on the four parcel codes. getSubTitleText
            // switches on the same two special values.
            switch (communityCd)
            {
                case "0000":
                    return string.Format(
                                "SELECT DISTINCT FALU.arodes_int_num, FS.site_type_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FSTD.site_type_nr, FS.sub_area " +
                                "FROM ( ( ( ( ( ( (F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
                                "INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr) " +
                                "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) " +
                                "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
                                "INNER JOIN F_SITE_TYPE_DIC FSTD ON FS.site_type_cd=FSTD.site_type_cd) " +
                                "INNER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
                                "INNER JOIN F_TREE_SPECIES FTS ON VASRS.species_cd=FTS.species_cd) " +
                                "WHERE FATD.supergr_cat_name='grunty leśne zalesione'" +
                                (!forAfforestation ? "" : " AND FPLU.AFFORESTATION = TRUE ") + afforestationCond +
                                " UNION ALL " +
                                "SELECT DISTINCT FALU.arodes_int_num, FS.site_type_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VAGRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FSTD.site_type_nr, FS.sub_area " +
                                "FROM ( ( ( ( ( ( ( (F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM) " +
                                "INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr) " +
                                "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) " +
                                "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
                                "INNER JOIN F_SITE_TYPE_DIC FSTD ON FS.site_type_cd=FSTD.site_type_cd) " +
                                "INNER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num) " +
                                "INNER JOIN F_TREE_SPECIES FTS ON VAGRS.species_cd=FTS.species_cd ) " +
                                "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
                                "WHERE FATD.supergr_cat_name='grunty leśne niezalesione'" +
                                (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "") + afforestationCond +
                                " ORDER BY {0}"
                                , orderBy);
                // Same two halves as the "0000" case, with an extra join on F_ARODES so that each
                // half can require TEMP_RAPORT=1.
                case "9999":
                    return string.Format(
                            "SELECT DISTINCT FALU.arodes_int_num, FS.site_type_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FSTD.site_type_nr, FS.sub_area " +
                            "FROM ( ( ( ( ( ( ( ( F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM)  " +
                            "INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr)  " +
                            "INNER JOIN F_ARODES FAROD ON FALU.arodes_int_num=FAROD.arodes_int_num) " +
                            "INNER JOIN F_SUBAREA FS ON FAROD.arodes_int_num=FS.arodes_int_num) " +
                            "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
                            "INNER JOIN F_SITE_TYPE_DIC FSTD ON FS.site_type_cd=FSTD.site_type_cd) " +
                            "INNER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
                            "INNER JOIN F_TREE_SPECIES FTS ON VASRS.species_cd=FTS.species_cd) " +
                            "WHERE FAROD.TEMP_RAPORT=1 AND FATD.supergr_cat_name='grunty leśne zalesione'" +
                            (!forAfforestation ? "" : " AND FPLU.AFFORESTATION = TRUE ") + afforestationCond +
                            " UNION ALL " +
                            "SELECT DISTINCT FALU.arodes_int_num, FS.site_type_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VAGRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FSTD.site_type_nr, FS.sub_area " +
                            "FROM ( ( ( ( ( ( ( ( (F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM)  " +
                            "INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr)  " +
                            "INNER JOIN F_ARODES FAROD ON FALU.arodes_int_num=FAROD.arodes_int_num) " +
                            "INNER JOIN F_SUBAREA FS ON FAROD.arodes_int_num=FS.arodes_int_num) " +
                            "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
                            "INNER JOIN F_SITE_TYPE_DIC FSTD ON FS.site_type_cd=FSTD.site_type_cd) " +
                            "INNER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num) " +
                            "INNER JOIN F_TREE_SPECIES FTS ON VAGRS.species_cd=FTS.species_cd ) " +
                            "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
                            "WHERE FAROD.TEMP_RAPORT=1 AND FATD.supergr_cat_name='grunty leśne niezalesione'" +
                            (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "") + afforestationCond +
                            " ORDER BY {0}"
                            , orderBy);
                // The four codes go into quoted literals after EscapeSqlLiteral. orderBy is placed
                // after ORDER BY exactly as given; the only caller shown passes a fixed column
                // list.
                default:
                    return string.Format(
                                "SELECT DISTINCT FALU.arodes_int_num, FS.site_type_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VASRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FSTD.site_type_nr, FS.sub_area " +
                                "FROM ( ( ( ( ( ( (F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM)  " +
                                "INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr)  " +
                                "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) " +
                                "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
                                "INNER JOIN F_SITE_TYPE_DIC FSTD ON FS.site_type_cd=FSTD.site_type_cd) " +
                                "INNER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
                                "INNER JOIN F_TREE_SPECIES FTS ON VASRS.species_cd=FTS.species_cd) " +
                                "WHERE FP.county_cd='{0}' AND FP.district_cd='{1}' AND FP.municipality_cd='{2}' AND FP.community_cd='{3}' AND FATD.supergr_cat_name='grunty leśne zalesione'" +
                                (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "") + afforestationCond +
                                " UNION ALL " +
                                "SELECT DISTINCT FALU.arodes_int_num, FS.site_type_cd, FS.area_type_cd, FS.stand_struct_cd, NULL, FATD.grp_category_name, FATD.supergr_cat_name, VASRS.storey_cd, VAGRS.species_cd, VASRS.species_age, FTS.bul_species_nr, FSTD.site_type_nr, FS.sub_area " +
                                "FROM ( ( ( ( ( ( ( (F_PARCEL FP INNER JOIN F_PARCEL_LAND_USE FPLU ON FP.PARCEL_INT_NUM = FPLU.PARCEL_INT_NUM)  " +
                                "INNER JOIN F_AROD_LAND_USE FALU ON FALU.parcel_int_num=FPLU.parcel_int_num AND FALU.shape_nr=FPLU.shape_nr)  " +
                                "INNER JOIN F_SUBAREA FS ON FALU.arodes_int_num=FS.arodes_int_num) " +
                                "INNER JOIN F_AREA_TYPE_DIC FATD ON FS.area_type_cd=FATD.area_type_cd) " +
                                "INNER JOIN F_SITE_TYPE_DIC FSTD ON FS.site_type_cd=FSTD.site_type_cd) " +
                                "INNER JOIN VIEW_AROD_GOAL_RULE_SPECIES VAGRS ON FS.arodes_int_num=VAGRS.arodes_int_num) " +
                                "INNER JOIN F_TREE_SPECIES FTS ON VAGRS.species_cd=FTS.species_cd ) " +
                                "LEFT OUTER JOIN VIEW_AROD_STOREY_RULE_SPECIES VASRS ON FS.arodes_int_num=VASRS.arodes_int_num) " +
                                "WHERE FP.county_cd='{0}' AND FP.district_cd='{1}' AND FP.municipality_cd='{2}' AND FP.community_cd='{3}' AND FATD.supergr_cat_name='grunty leśne niezalesione'" +
                                (forAfforestation ? " AND FPLU.AFFORESTATION = TRUE " : "") + afforestationCond +
                                " ORDER BY {4}"
                                , EscapeSqlLiteral(countyCd), EscapeSqlLiteral(districtCd), EscapeSqlLiteral(municipalityCd), EscapeSqlLiteral(communityCd), orderBy);
            }
        }

        /// <summary>
        /// Doubles every single quote, so O'K becomes O''K inside the quoted literal. A null value
        /// is returned as null, and string.Format renders that as an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Header handler that the private Generate attaches. It inserts four rows above the table
        /// body and builds the same merges and labels as GenerateExcelTableHeader, with the same
        /// span arguments. Row 0 holds the group headings, row 1 the categories and age classes,
        /// row 2 the a/b split and row 3 the unit label.
        /// </summary>
        private void tableReport_TableHeader(Object sender, TableRenderingEventArgs args)
        {
            ITableRenderer tableRender = args.TableRenderer;

            // The default row height is set before the four header rows are inserted.
            tableRender.SetDefaultRowHeight(6.4);
            tableRender.InsertRows(0, 4);

            // headerStyle1 is 7 pt bold in DOCUMENT_FONT_NAME and styles header rows 0–2.
            // bodyStyle2 is the regular-weight style used for the unit row.
            ICellStyle headerStyle1 = tableRender.CreateCellStyle(
                new Font(DOCUMENT_FONT_NAME, 7, FontStyle.Bold),
                ContentAlignment.MiddleCenter, true);

            ICellStyle headerStyle2 = tableRender.CreateCellStyle(
                new Font(DOCUMENT_FONT_NAME, 7, FontStyle.Regular),
                ContentAlignment.MiddleCenter, true);

            ICellStyle bodyStyle2 = tableRender.CreateCellStyle(
                new Font(DOCUMENT_FONT_NAME, 7, FontStyle.Regular),
                ContentAlignment.MiddleCenter, true);

            int rowIndex = 0, colIndex = 0;

            //Typ siedliskowy lasu
            tableRender.MergeCells(rowIndex, 0, 4 , 1);
            tableRender.SetCellText(rowIndex, 0, "Typ siedliskowy lasu");

            //Gatunek
            tableRender.MergeCells(rowIndex, 1, 4, 1);
            tableRender.SetCellText(rowIndex, 1, "Gatunek");

            //Pow. leśna niezal.
            tableRender.MergeCells(rowIndex, 2, 3, 1);
            tableRender.SetCellText(rowIndex, 2, "Pow. leśna niezal.");

            //Powierzchnia leśna zalesiona
            tableRender.MergeCells(rowIndex, 3, 1, 16);
            tableRender.SetCellText(rowIndex, 3, "Powierzchnia leśna zalesiona");

            //Ogółem
            tableRender.MergeCells(rowIndex, 19, 3, 1);
            tableRender.SetCellText(rowIndex, 19, "Ogółem");
            rowIndex++;

            tableRender.MergeCells(rowIndex, 3, 2, 1);
            tableRender.SetCellText(rowIndex, 3, "Przest.");

            tableRender.MergeCells(rowIndex, 14, 2, 1);
            tableRender.SetCellText(rowIndex, 14, "VI i st.");

            tableRender.MergeCells(rowIndex, 15, 2, 1);
            tableRender.SetCellText(rowIndex, 15, "KO");

            tableRender.MergeCells(rowIndex, 16, 2, 1);
            tableRender.SetCellText(rowIndex, 16, "KDO");

            tableRender.MergeCells(rowIndex, 17, 2, 1);
            tableRender.SetCellText(rowIndex, 17, "Bud. przer.");

            tableRender.MergeCells(rowIndex, 18, 2, 1);
            tableRender.SetCellText(rowIndex, 18, "R-m");

            tableRender.MergeCells(rowIndex, 4, 1, 2);
            tableRender.SetCellText(rowIndex, 4, "I");
            
            tableRender.MergeCells(rowIndex, 6, 1, 2);
            tableRender.SetCellText(rowIndex, 6, "II");
            
            tableRender.MergeCells(rowIndex, 8, 1, 2);
            tableRender.SetCellText(rowIndex, 8, "III");
            
            tableRender.MergeCells(rowIndex, 10, 1, 2);
            tableRender.SetCellText(rowIndex, 10, "IV");
            
            tableRender.MergeCells(rowIndex, 12, 1, 2);
            tableRender.SetCellText(rowIndex, 12, "V");
            
            rowIndex++;

            // Same a/b labelling as the Excel header: even columns 4–12 get "a" and odd columns
            // 5–13 get "b".
            for (colIndex = 4; colIndex <= 13; colIndex++)
            {
                string s;

                switch (colIndex)
                {
                    case 4:
                    case 6:
                    case 8:
                    case 10:
                    case 12:
                        s = "a";
                        break;
                    case 5:
                    case 7:
                    case 9:
                    case 11:
                    case 13:
                        s = "b";
                        break;
                    default:
                        continue;
                }
                tableRender.SetCellText(rowIndex, colIndex, s);
            }
            //Powierzchnia w ha / miąż
            rowIndex++;
            tableRender.MergeCells(rowIndex, 2, 1, 18);
            tableRender.SetCellText(rowIndex, 2, "Powierzchnia w ha / miąższość w m3");

            // Walks all 20 columns of the four header rows. Rows 0–2 get the bold style and row 3
            // gets the regular one.
            for (rowIndex = 0; rowIndex <= 3; rowIndex++)
            {
                for (colIndex = 0; colIndex <= 19; colIndex++)
                {
                    if (rowIndex < 3)
                    {
                        tableRender.SetCellStyle(rowIndex, colIndex, headerStyle1);
                    }
                    else
                    {
                        tableRender.SetCellStyle(rowIndex, colIndex, bodyStyle2);
                    }
                }
            }
        }

        /// <summary>
        /// Stores one value at a sheet row and matrix column in matrix. When gat is non-empty, it
        /// also stores it at the same coordinates in that species' own DataMatrix, which is created
        /// the first time the species appears. Callers always pass running totals from the head,
        /// body or sum arrays, and Set is used rather than SetSum. Subtotal and total rows pass ""
        /// and so land only in the shared matrix.
        /// </summary>
        private void addToGatMatrix(int rowIdx, int colIdx, Double value, string gat, DataMatrix matrix, Dictionary<string, DataMatrix> gat_matrix)
        {
            matrix.Set(rowIdx, colIdx, value);
            if (!string.IsNullOrEmpty(gat))
            {
                if (!gat_matrix.ContainsKey(gat))
                {
                    gat_matrix.Add(gat, new DataMatrix());
                }
                gat_matrix[gat].Set(rowIdx, colIdx, value);
            }
        }

        /// <summary>
        /// Collapses each species' matrix from sheet rows down to two rows, combining values per
        /// column through SetSum. Even sheet rows, which are area rows, fold into row 0; odd rows,
        /// which are volume rows, fold into row 1. For example, area rows 8 and 14 become row 0 and
        /// volume rows 9 and 15 become row 1. This depends on GenerateExcel starting species pairs
        /// at row 8 and only ever stepping by 2.
        /// </summary>
        private Dictionary<string, DataMatrix> groupGatMatrix(Dictionary<string, DataMatrix> gat_matrix)
        {
            Dictionary<string, DataMatrix> result = new Dictionary<string, DataMatrix>();
            foreach(KeyValuePair<string, DataMatrix> entry in gat_matrix){
                result.Add(entry.Key, new DataMatrix());
                foreach(KeyValuePair<int, SortedList<int, Double>> entry2 in entry.Value.All()){
                    foreach(KeyValuePair<int, Double> entry3 in entry2.Value){
                        result[entry.Key].SetSum(entry2.Key % 2 == 0 ? 0 : 1, entry3.Key, entry3.Value);
                    }
                }
            }
            return result;
        }

		/// <summary>
		/// Funkcja zwraca podtytul dla raportu
		/// </summary>
		private string getSubTitleText(string countyCd, string districtCd, string municipalityCd, string communityCd, string communityName)
		{
            // ObjectFullName is the third selected column. It is taken from the first F_PARAMETER
            // row only, and a NULL value or an empty table leaves objectName empty.
            string objectName = string.Empty;

            const string nameSelectCommand = "SELECT DbValidityYearFrom, DbValidityYearTo, ObjectFullName FROM F_PARAMETER";

            DataTable paramTable = new DataTable();
            this.m_baseManager.Connection.Fill(nameSelectCommand, paramTable);
            using (IDataReader paramReader = new DataTableReader(paramTable))
            {
                if (paramReader.Read())
                {
                    objectName = (paramReader.IsDBNull(2) ? string.Empty : paramReader.GetString(2));
                }
            }

            string result = string.Empty;
            // "9999" gives an empty subtitle and "0000" gives 'dla obiektu <name>.'. Any other
            // code gives the 'Obiekt (obr. ew.): ' prefix followed by the codes and name. For
            // example, codes 02, 05, 3, 0001 with name X give '02/05/3/0001 - X' after the prefix.
            switch(communityCd)
            {
                case "9999":
                    break;
                case "0000":
                    result = string.Format("dla obiektu {0}.", objectName);
                    break;
                default:
					result = "Obiekt (obr. ew.): " +
						string.Format("{0}/{1}/{2}/{3} - {4}", countyCd, districtCd, municipalityCd, communityCd, communityName);
                    break;
            }
			return result;
		}

        #endregion Public methods

        #region Excel output implementation

        /// <summary>
        /// Fills xlSheet and returns string.Empty on success. For any exception except
        /// ThreadAbortException, it logs the exception and returns a fixed Polish message. Rows are
        /// written top to bottom with a running rowIndex: title on 0–1, subtitle on 2–3, header on
        /// 4–7, site-type groups from row 8, then species totals, two extra land rows and a final
        /// total. Most numbers are gathered in matrices keyed by sheet row and written to cells
        /// only at the end.
        /// </summary>
        public string GenerateExcel(XLSheet xlSheet, CommunityReportDataSet communityReportDataSet, string countyCd,
                                    string districtCd, string municipalityCd, string communityCd, string communityName,
                                    bool forestArea, bool otherArea, bool forAfforestation)
		{
            // StyleEngine builds its styles against the sheet's workbook, and every getStyle call
            // below goes through it.
            StyleEngine styleEngine = new StyleEngine(xlSheet.Book);

            xlSheet.Name = "TPM_TH";
            
            string header = REPORT_NAME;

            xlSheet.PrintSettings.PaperKind = PaperKind.A4;
            xlSheet.PrintSettings.Landscape = true;
            // Landscape A4, scaled to one page across. Page breaks down the sheet are set by the
            // group code below.
            xlSheet.PrintSettings.FitPagesAcross = 1;
            xlSheet.DefaultRowHeight = c_excelRowHeight;

            try
            {
                // Number of columns in header and body
                const int column_count = 18;

                // The positional ORDER BY sorts by column 12, site_type_nr, then column 11,
                // bul_species_nr. Rows therefore arrive grouped by site type and by species within
                // it. The loop relies on this order, because it opens a new row pair only when the
                // site type or species differs from the previous row.
                string orderBy = " 12, 11 ";
                // column_count + 1 gives 19, the number of columns (0–18) used for the title and
                // subtitle merges and for the width loop.
                int memberCount = column_count + 1;

                string selectCommand = this.getSelectCommand(countyCd, districtCd, municipalityCd, communityCd, forestArea, otherArea, forAfforestation, orderBy);

                // Table with descriptions
                DataTable dataTable = new DataTable("AREA_VOLUME");

                // The query result is loaded into memory in full before any rows are written.
                this.m_baseManager.Connection.Fill(selectCommand, dataTable);

                // Style sheet initializations
                XLStyle headerStyle = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                    12, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Center,
                    Color.White, Color.Black, "@", false);

                XLStyle headerBList1Style = styleEngine.getStyle(XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None, XLLineStyleEnum.None,
                    12, false, false, XLAlignHorzEnum.Left, XLAlignVertEnum.Center,
                    Color.White, Color.Black, "@", false);
                
                int rowIndex = 0;
                
                // Nagłówek
                xlSheet.Rows.Add();
                xlSheet.Rows.Add();

                // The title is merged over two rows and 19 columns and then styled cell by cell
                // across those columns.
                xlSheet.MergedCells.Add(rowIndex, 0, 2, column_count + 1);
                xlSheet[rowIndex, 0].Value = header;
                for (int colIndex = 0; colIndex < memberCount; colIndex++)
                    xlSheet[rowIndex, colIndex].Style = headerStyle;

                rowIndex += 2;

                xlSheet.Rows.Add();
                xlSheet.Rows.Add();
                
                xlSheet.MergedCells.Add(rowIndex, 0, 2, column_count + 1);
                // getSubTitleText runs its F_PARAMETER query here as well. For "9999" the merged
                // subtitle cells stay empty.
                xlSheet[rowIndex, 0].Value = this.getSubTitleText(countyCd, districtCd, municipalityCd, communityCd, communityName);
                
                //informacje o obiekcie
                for (int colIndex = 0; colIndex < memberCount; colIndex++)
                    xlSheet[rowIndex, colIndex].Style = headerBList1Style;
                
                //szerokości kolumn
                for (int colIndex = 0; colIndex <= column_count; colIndex++)
                {
                    // Columns 0 and 1 get 1200, columns 2 and 3 get 1000, column 18 gets 1300, and
                    // columns 4–17 keep the default of 800.
                    int width = 800;
                    if (colIndex == 0 || colIndex == 1)
                    {
                        width = 1200;
                    } else if (colIndex == 2 || colIndex == 3) 
                    {
                        width = 1000;
                    } else if (colIndex >= 18)
                    {
                        width = 1300;
                    }
                    xlSheet.Columns[colIndex].Width = width;
                }

                rowIndex += 2;

                // The header occupies rows 4–7, so the data would start at row 8.
                this.GenerateExcelTableHeader(xlSheet, styleEngine, rowIndex);
                rowIndex += 4;

                // summaryMatrix is keyed by sheet row, but its columns are 2 + slot, where slot
                // indexes the 23-element arrays below. Its columns therefore run from 2 to 24 and
                // are not sheet columns. The final loop translates them into sheet columns,
                // summing some together.
                DataMatrix summaryMatrix = new DataMatrix();
                Dictionary<string, DataMatrix> gat_matrix = new Dictionary<string, DataMatrix>();

                // headerStyle1 has a dotted bottom border and the "0.0000" format for area rows.
                // headerStyle2 has a dotted top border and the "#" format for volume rows, so each
                // species pair reads as a single bordered block.
                XLStyle headerStyle1 = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Dotted,
                    7, false, false, XLAlignHorzEnum.Right, XLAlignVertEnum.Center,
                    Color.White, Color.Black, "0.0000", false);

                XLStyle headerStyle2 = headerStyle1.Clone() as XLStyle;
                headerStyle2.BorderBottom = XLLineStyleEnum.Thin;
                headerStyle2.BorderTop = XLLineStyleEnum.Dotted;
                headerStyle2.Format = "#";

                XLStyle headerStyle21 = headerStyle1.Clone() as XLStyle;
                headerStyle21.BorderBottom = XLLineStyleEnum.Thin;
                headerStyle21.BorderTop = XLLineStyleEnum.Dotted;
                headerStyle21.Format = "0.0000";

                // bodyStyle1 adds a medium top border and marks the first species row of a new
                // site type. The Bold variants style the 'RAZEM:' subtotal pairs.
                XLStyle bodyStyle1 = headerStyle1.Clone() as XLStyle;
                bodyStyle1.BorderTop = XLLineStyleEnum.Medium;

                XLStyle bodyStyle1Bold = headerStyle1.Clone() as XLStyle;
                bodyStyle1Bold.Font = new Font(bodyStyle1Bold.Font, FontStyle.Bold);

                XLStyle bodyStyle2Bold = headerStyle2.Clone() as XLStyle;
                bodyStyle2Bold.Font = new Font(bodyStyle2Bold.Font, FontStyle.Bold);
                bodyStyle2Bold.Format = "#";

                XLStyle bodyStyle21Bold = headerStyle21.Clone() as XLStyle;
                bodyStyle21Bold.Font = new Font(bodyStyle21Bold.Font, FontStyle.Bold);

                //Gatunek
                XLStyle bodyStyle3 = styleEngine.getStyle(XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin,
                    8, true, false, XLAlignHorzEnum.Center, XLAlignVertEnum.Top,
                    Color.White, Color.Black, "@", false);

                // Derived from bodyStyle3 for text cells. bodyStyle32 is left-aligned and
                // vertically centred for labels such as 'RAZEM:'. bodyStyle33 adds a medium top
                // border for the first species of a group.
                XLStyle bodyStyle31 = bodyStyle3.Clone() as XLStyle;
                bodyStyle31.BorderBottom = XLLineStyleEnum.Thin;

                XLStyle bodyStyle32 = bodyStyle31.Clone() as XLStyle;
                bodyStyle32.AlignHorz = XLAlignHorzEnum.Left;
                bodyStyle32.AlignVert = XLAlignVertEnum.Center;

                XLStyle bodyStyle33 = bodyStyle3.Clone() as XLStyle;
                bodyStyle33.BorderTop = XLLineStyleEnum.Medium;
                
                //Typ siedliskowy lasu
                string lstSiteTypeCd = string.Empty;
                //Gatunek
                string lstSpeciesCd = string.Empty;

                XLStyle bodyStyle4 = bodyStyle3.Clone() as XLStyle;
                bodyStyle4.BorderLeft = XLLineStyleEnum.Medium;
                bodyStyle4.BorderRight = XLLineStyleEnum.Medium;
                
                // rowIndex is moved back by two so that the first group's step of two lands on row
                // 8, directly under the header.
                rowIndex -= 2;

                // Each array has 23 slots. Slots 0–3 are unafforested categories, slot 4 takes
                // forest volume only, slots 5–17 are age classes, and slots 18, 19 and 20 are KO,
                // KDO and SP. Slot 21 is the forest total and slot 22 the total over all land.
                // head and body hold the current species' area and volume rows. headSum and
                // bodySum hold the site type's subtotal, and headSumG and bodySumG hold the
                // report's total.
                double[] head = new double[23];
                double[] body = new double[23];

                double[] headSum = new double[23];
                double[] bodySum = new double[23];
                double[] headSumG = new double[23];
                double[] bodySumG = new double[23];

                for (int i = 0; i < headSumG.Length; i++)
                {
                    headSumG[i] = 0F;
                    bodySumG[i] = 0F;
                }

                // Species opened in the current site-type group, and their rounded area and volume
                // totals. All three are cleared when a group closes, and a non-empty species list
                // means the group has something to total.
                ArrayList speciesCdAl = new ArrayList();
                Hashtable areaSummaryHTab = new Hashtable();
                Hashtable volumeSummaryHTab = new Hashtable();

                // Page tracking state. subPageRowIdx is the first row of the part still being
                // measured, and starpageRowIdx is the last row of the previous group, where a
                // break can go. obrSubPageStartIdx is the first row of the current group, used for
                // the column-0 merge.
                const int excelPageHeight = 13000;
                const int excelRowHeight = 300;
                int obrSubPageStartIdx = rowIndex;

                int subPageRowIdx = 0;
                int starpageRowIdx = 0;

                const string cSupergrpCatForest = "grunty leśne zalesione";
                const string cSupergrpCatNonForest = "grunty leśne niezalesione";

                // Storey-species rows from the data set, filtered to one arod at a time further
                // down.
                DataView arodStoreySpeciesDataView = new DataView(communityReportDataSet.TaxDescArodStoreySpeciesTable);
                // -1 forces the first record to compute childArea and childVolume. Those two are
                // kept between records so consecutive records of the same arod reuse them.
                int lstArodIntNum = -1;
                int childArea = 0;
                int childVolume = 0;

                int rowNo;
                for (rowNo = 0; rowNo < dataTable.Rows.Count; rowNo++)
                {
                    DataRow dataRow = dataTable.Rows[rowNo];

                    // Records with a blank site type or blank species code are dropped completely
                    // and add to no total.
                    string siteTypeCd = DBMFunctions.GetStringValue(dataRow["site_type_cd"], string.Empty).Trim();
                    if (siteTypeCd.Length == 0)
                    {
                        continue;//pomijam 
                    }

                    string speciesCd = DBMFunctions.GetStringValue(dataRow["species_cd"], string.Empty).Trim();
                    if (speciesCd.Length == 0)
                    {
                        continue;//pomijam 
                    }

                    // A NULL arodes_int_num makes Convert.ToInt32 throw. The outer catch then
                    // turns that into the error message.
                    int arodesIntNum = Convert.ToInt32(dataRow["arodes_int_num"]);
                    
                    // A new row pair opens whenever the species or the site type differs from the
                    // previous kept record. The same species under a new site type therefore
                    // starts a new pair, and a species that comes back after another species gets
                    // a second pair.
                    bool siteTypeCdChanged = lstSiteTypeCd != siteTypeCd;
                    if (lstSpeciesCd != speciesCd || siteTypeCdChanged)
                    {
                        lstSpeciesCd = speciesCd;
                        // Moves to the next free pair. When a site type closes a group that has
                        // species, this slot takes that group's 'RAZEM:' pair and rowIndex moves
                        // on by two again.
                        rowIndex += 2;
                        if (siteTypeCdChanged)
                        {
                            if (speciesCdAl.Count > 0)
                            {//podsumowanie
                                Double areaSummary = CalculateValueSummary(areaSummaryHTab, 4);
                                Double volumeSummary = CalculateValueSummary(volumeSummaryHTab, 0);

                                Double maxA = -1, maxV = -1;
                                Double sumAreaA = 0, sumAreaV = 0;
                                for (int i = 0; i < speciesCdAl.Count; i++)
                                {
                                    string vSpecCd = speciesCdAl[i] as string;
                                    if (areaSummary > 0 && areaSummaryHTab.Contains(vSpecCd))
                                    {
                                        Double vA = PolishNumericFunctions.Round(100d * (Double)areaSummaryHTab[vSpecCd] / areaSummary, 2);
                                        sumAreaA += vA;
                                        if (vA > maxA)
                                        {
                                            maxA = vA;
                                        }
                                    }

                                    if (volumeSummary > 0 && volumeSummaryHTab.Contains(vSpecCd))
                                    {
                                        Double vV = PolishNumericFunctions.Round(100d * (Double)volumeSummaryHTab[vSpecCd] / volumeSummary, 2);
                                        sumAreaV += vV;
                                        if (vV > maxV)
                                        {
                                            maxV = vV;
                                        }
                                    }
                                }

                                //merge RAZEM:
                                xlSheet.MergedCells.Add(obrSubPageStartIdx, 0, 2 + rowIndex - obrSubPageStartIdx, 1);
                                
                                xlSheet[rowIndex, 0].Style = bodyStyle3;
                                xlSheet[rowIndex + 1, 0].Style = bodyStyle3;

                                xlSheet.MergedCells.Add(rowIndex, 1, 2, 1);
                                xlSheet[rowIndex, 1].Value = "RAZEM:";//RAZEM
                                xlSheet[rowIndex, 0].Style = bodyStyle3;
                                xlSheet[rowIndex + 1, 0].Style = bodyStyle3;

                                xlSheet[rowIndex, 1].Style = bodyStyle32;
                                xlSheet[rowIndex + 1, 1].Style = bodyStyle32;

                                // Subtotal values go in with an empty species code, so they reach
                                // summaryMatrix only. Only the first 18 slots get a cell style,
                                // which covers sheet columns 2–19.
                                for (int i = 0; i < 23; i++)
                                {
                                    if (headSum[i] > 0)
                                    {
                                        this.addToGatMatrix(rowIndex, 2 + i, headSum[i], "", summaryMatrix, gat_matrix);
                                    }
                                    if (bodySum[i] > 0)
                                    {
                                        this.addToGatMatrix(rowIndex + 1, 2 + i, bodySum[i], "", summaryMatrix, gat_matrix);
                                    }

                                    if (i < 18)
                                    {
                                        xlSheet[rowIndex, 2 + i].Style = bodyStyle1Bold;
                                        xlSheet[rowIndex + 1, 2 + i].Style = bodyStyle2Bold;
                                    }
                                }

                                rowIndex += 2;

                                areaSummaryHTab.Clear();
                                volumeSummaryHTab.Clear();
                                speciesCdAl.Clear();
                            }

                            // The new group starts here. Its site type code is written once into
                            // the cell that the later column-0 merge will cover. The group's
                            // subtotals start again from zero.
                            obrSubPageStartIdx = rowIndex;

                            lstSiteTypeCd = siteTypeCd;
                            xlSheet[rowIndex, 0].Value = siteTypeCd;//site_type_cd klasa wynikowa

                            for (int i = 0; i < headSum.Length; i++)
                            {
                                headSum[i] = 0F; 
                                bodySum[i] = 0F;
                            }
                        }

                        // Runs on every site-type change except at the first query row. It sums
                        // the heights of rows from subPageRowIdx up to the row before rowIndex,
                        // counting 300 for any row without a height, plus 1500 once an earlier
                        // break exists. For example, if subtotals end at rows 41 and 59 with
                        // default heights, rows 0–41 give 12600, which does not break; rows 0–59
                        // give 18000, so row 41 breaks.
                        if (siteTypeCdChanged && rowNo > 0)
                        {// liczby stron
                            int subPageHeight = 0;
                            if (subPageRowIdx > 0)
                            {
                                subPageHeight += 1500;//wiersz powierzchni ogólnej dla typu sieds
                            }

                            for (int j = rowIndex - 1; j >= subPageRowIdx; j--)
                            {
                                int height = xlSheet.Rows[j].Height;
                                if (height <= 0)
                                {
                                    height = excelRowHeight;
                                }

                                subPageHeight += height;
                            }

                            // No break is set while starpageRowIdx is still 0, meaning no earlier
                            // group end has been recorded. After a break, measuring restarts on
                            // the row following the break.
                            if (subPageHeight >= excelPageHeight && starpageRowIdx > 0)
                            {
                                xlSheet.Rows[starpageRowIdx].PageBreak = true;
                                subPageRowIdx = starpageRowIdx + 1;
                            }
                            // The last row written so far, usually the volume row of the subtotal
                            // just closed, becomes the next candidate break.
                            starpageRowIdx = rowIndex - 1;
                        }

                        speciesCdAl.Add(speciesCd);

                        // The species code is merged over the species' two rows in column 1. The
                        // first species of a group gets the medium top border, and later ones get
                        // plain thin borders.
                        xlSheet.MergedCells.Add(rowIndex, 1, 2, 1);
                        xlSheet[rowIndex, 1].Value = speciesCd; //species_cd
                        if (siteTypeCdChanged)
                        {
                            xlSheet[rowIndex, 0].Style = bodyStyle33;
                            xlSheet[rowIndex, 1].Style = bodyStyle33;
                        }
                        else
                        {
                            xlSheet[rowIndex, 0].Style = bodyStyle3;
                            xlSheet[rowIndex, 1].Style = bodyStyle31;
                        }
                        xlSheet[rowIndex + 1, 0].Style = bodyStyle3;
                        xlSheet[rowIndex + 1, 1].Style = bodyStyle31;

                        // Clears the per-species running totals for the new pair and styles sheet
                        // columns 2–19 of both rows: the area row top-bordered or dotted, and the
                        // volume row with headerStyle2.
                        for (int i = 0; i < head.Length; i++)
                        {
                            head[i] = 0f;
                            body[i] = 0f;
                            if (i < 18)
                            {
                                if (siteTypeCdChanged)
                                {
                                    xlSheet[rowIndex, 2 + i].Style = bodyStyle1;
                                }
                                else
                                {
                                    xlSheet[rowIndex, 2 + i].Style = headerStyle1;
                                }
                                xlSheet[rowIndex + 1, 2 + i].Style = headerStyle2;
                            }
                        }
                    }
                    
                    string supergrp_cat = DBMFunctions.GetStringValue(dataRow["supergr_cat_name"], string.Empty).Trim();
                    string areaTypeCd = DBMFunctions.GetStringValue(dataRow["area_type_cd"], string.Empty).Trim();

                    // A NULL sub_area counts as 0. That still adds nothing to area totals, but the
                    // record's child values from the arod are still added.
                    double subArea = DBMFunctions.GetDoubleValue(dataRow["sub_area"], 0); 
                    
                    // The view filter and the CalculateSummaryOfMultiplication call only run when
                    // arodes_int_num changes. Later consecutive records of the same arod reuse the
                    // first record's results, which were computed from that first record's
                    // sub_area.
                    if (lstArodIntNum != arodesIntNum)
                    {
                        arodStoreySpeciesDataView.RowFilter = "arodes_int_num=" + arodesIntNum;
                        
                        // powierzchnia i miąższość
                        ReportUtils.CalculateSummaryOfMultiplication(arodStoreySpeciesDataView, subArea, out childArea, out childVolume);
                        lstArodIntNum = arodesIntNum;
                    }

                    string storeyCd = DBMFunctions.GetStringValue(dataRow["storey_cd"], "").Trim();

                    // Copies of the integer out values as doubles for the running sums below.
                    double childArea2 = childArea, childVolume2 = childVolume;
                    
                    #region kat. gruntu
                    // Only the two supergroup names selected by the query are counted. Any other
                    // value goes to the debug log at the else branch.
                    if (supergrp_cat == cSupergrpCatForest || supergrp_cat == cSupergrpCatNonForest)
                    {
                        int i = 0;
                        if (supergrp_cat == cSupergrpCatForest) //grunty leśne zalesione
                        {
                            string standStructCd = DBMFunctions.GetStringValue(dataRow["stand_struct_cd"], string.Empty).Trim();
                            // Stand structures KO, KDO and SP go to slots 18, 19 and 20. Any other
                            // structure is classified by species age.
                            if (standStructCd == "KO")
                            {
                                i = 18;
                            }
                            else if (standStructCd == "KDO")
                            {
                                i = 19;
                            }
                            else if (standStructCd == "SP")
                            {
                                i = 20;
                            }
                            else
                            {
                                // A NULL age reads as -1. A record with age 0 or below is logged
                                // and skipped, adding nothing to any total.
                                int speciesAge = DBMFunctions.GetInt32Value(dataRow["species_age"], -1);
                                if (speciesAge <= 0)
                                {
                                    Logger.Debug("arodesIntNum={0}, standStructCd='{1}', speciesAge={2}",
                                        dataRow["arodes_int_num"], standStructCd, speciesAge);
                                    continue;
                                }
                                if (speciesAge <= 100)
                                {
                                    i = 5 + (speciesAge - 1) / 10;
                                }
                                else if (speciesAge <= 120)
                                {
                                    i = 15;
                                }
                                else if (speciesAge <= 140)
                                {
                                    i = 16;
                                }
                                else
                                {
                                    i = 17; // więcej niż 140
                                }
                            }
                            // dodanie do kolumny '*Ogółem'
                            head[21] += subArea;
                            // Forest total slot 21: the area row gets sub_area, and the volume row
                            // gets both childArea2 and childVolume2. Slot 4 takes forest volume
                            // only.
                            headSum[21] += subArea;
                            headSumG[21] += subArea;

                            body[21] += childArea2;
                            bodySum[21] += childArea2;
                            bodySumG[21] += childArea2;

                            body[21] += childVolume2;
                            bodySum[21] += childVolume2;
                            bodySumG[21] += childVolume2;

                            // dodanie do kolumny 'Razem2'
                            body[4] += childVolume2;
                            bodySum[4] += childVolume2;
                            bodySumG[4] += childVolume2;
                            if (head[21] > 0)
                            {
                                // Slot 21 is stored at matrix column 23, which is 2 + 21. The
                                // final loop writes that column into sheet column 18 and also
                                // counts it in column 19.
                                this.addToGatMatrix(rowIndex, 23, head[21], speciesCd, summaryMatrix, gat_matrix);
                            }
                            if (body[21] > 0)
                            {
                                this.addToGatMatrix(rowIndex + 1, 23, body[21], speciesCd, summaryMatrix, gat_matrix);
                            }
                        }
                        else if (supergrp_cat == cSupergrpCatNonForest) //grunty leśne niezalesione
                        {
                            // Unafforested land is sorted by area type first and then by group
                            // category. PŁAZ goes to slot 0, HAL or ZRĄB to slot 1, group 'w
                            // prod.ubocznej' to slot 2 and everything else to slot 3. The final
                            // loop adds all four together into sheet column 2.
                            const string cPlaz = "PŁAZ";
                            const string cZrab = "ZRĄB";
                            const string cHal = "HAL";
                            const string cGroupCategoryProdUb = "w prod.ubocznej";

                            string grp_category = DBMFunctions.GetStringValue(dataRow["grp_category_name"], string.Empty).Trim();
                            if (areaTypeCd == cPlaz)
                            {
                                i = 0;
                            }
                            else if (areaTypeCd == cHal || areaTypeCd == cZrab)
                            {
                                i = 1;
                            }
                            else if (grp_category == cGroupCategoryProdUb)
                            {
                                i = 2;
                            }
                            else
                            {
                                i = 3;
                            }
                            // For unafforested land the volume row receives childVolume2 at the
                            // category slot. childArea2 is added to it as well, below.
                            body[i] += childVolume2;
                            bodySum[i] += childVolume2;
                            bodySumG[i] += childVolume2;
                        }

                        // Shared by both supergroups: sub_area goes to the area row and childArea2
                        // to the volume row at the record's slot, at the species, site-type and
                        // report levels at once.
                        head[i] += subArea;
                        headSum[i] += subArea;
                        headSumG[i] += subArea;
                        body[i] += childArea2;
                        bodySum[i] += childArea2;
                        bodySumG[i] += childArea2;
                        // Writes the species' running totals at matrix column 2 + slot. A later
                        // record in the same pair overwrites the cell with the larger running
                        // total.
                        if (head[i] > 0)
                        {
                            this.addToGatMatrix(rowIndex, 2 + i, head[i], speciesCd, summaryMatrix, gat_matrix);
                        }
                        if (body[i] > 0)
                        {
                            this.addToGatMatrix(rowIndex + 1, 2 + i, body[i], speciesCd, summaryMatrix, gat_matrix);
                        }

                        // dodanie do kolumny REAZM 2
                        if (head[4] > 0)
                        {
                            // Slot 4 is stored at matrix column 6, which the final loop and the
                            // species block copy into sheet column 3.
                            this.addToGatMatrix(rowIndex, 6, head[4], speciesCd, summaryMatrix, gat_matrix);
                        }
                        if (body[4] > 0)
                        {
                            this.addToGatMatrix(rowIndex + 1, 6, body[4], speciesCd, summaryMatrix, gat_matrix);
                        }
                        // dodanie dokolumny STARE OGÓŁEM
                        head[22] += subArea;
                        // Slot 22 collects every counted record at matrix column 24. That column
                        // is used only for the final total adjustment and never reaches a cell
                        // directly.
                        headSum[22] += subArea;
                        headSumG[22] += subArea;
                        body[22] += childArea2;
                        bodySum[22] += childArea2;
                        bodySumG[22] += childArea2;
                        body[22] += childVolume2;
                        bodySum[22] += childVolume2;
                        bodySumG[22] += childVolume2;
                        if (head[22] > 0)
                        {
                            this.addToGatMatrix(rowIndex, 24, head[22], speciesCd, summaryMatrix, gat_matrix);
                        }
                        if (body[22] > 0)
                        {
                            this.addToGatMatrix(rowIndex + 1, 24, body[22], speciesCd, summaryMatrix, gat_matrix);
                        }
                        
                        // Assignment rather than addition is used because head[22] and body[22]
                        // already hold the species' running totals. Area is rounded to 4 decimals
                        // and volume to 0.
                        areaSummaryHTab[speciesCd] = PolishNumericFunctions.Round(head[22], 4);
                        volumeSummaryHTab[speciesCd] = PolishNumericFunctions.Round(body[22], 0);
                    }
                    else
                    {
                        // Records outside the two supergroups are only logged. Their row pair, if
                        // one was just opened, keeps empty cells.
                        Logger.Debug("arodesIntNum={0}, areaTypeCd='{1}', supergrCatName='{2}'", arodesIntNum, areaTypeCd, supergrp_cat);
                    }
                    #endregion
                }

                // After the loop rowNo equals the number of query rows, so this is skipped for an
                // empty result. An empty species list also skips it, which happens when every row
                // was filtered out.
                if (rowNo > 0 && speciesCdAl.Count > 0)
                {//podsumowanie
                    Double areaSummary = CalculateValueSummary(areaSummaryHTab, 4);
                    Double volumeSummary = CalculateValueSummary(volumeSummaryHTab, 0);

                    Double maxA = -1, maxV = -1;
                    Double sumAreaA = 0, sumAreaV = 0;
                    for (int i = 0; i < speciesCdAl.Count; i++)
                    {
                        string vSpecCd = speciesCdAl[i] as string;
                        if (areaSummary > 0 && areaSummaryHTab.Contains(vSpecCd))
                        {
                            Double vA = PolishNumericFunctions.Round(100d * (Double)areaSummaryHTab[vSpecCd] / areaSummary, 2);
                            sumAreaA += vA;
                            if (vA > maxA)
                            {
                                maxA = vA;
                            }
                        }

                        if (volumeSummary > 0 && volumeSummaryHTab.Contains(vSpecCd))
                        {
                            Double vV = PolishNumericFunctions.Round(100d * (Double)volumeSummaryHTab[vSpecCd] / volumeSummary, 2);
                            sumAreaV += vV;
                            if (vV > maxV)
                            {
                                maxV = vV;
                            }
                        }
                    }

                    // Here rowIndex still points at the last species pair. Unlike the in-loop
                    // case, it has to step past that pair before the subtotal is written.
                    rowIndex += 2;
                    //merge RAZEM:
                    xlSheet.MergedCells.Add(obrSubPageStartIdx, 0, 2 + rowIndex - obrSubPageStartIdx, 1);

                    // The column-0 merge is computed just as in the loop, taking in the final
                    // subtotal pair.
                    xlSheet[rowIndex, 0].Style = bodyStyle3;
                    xlSheet[rowIndex + 1, 0].Style = bodyStyle3;

                    xlSheet.MergedCells.Add(rowIndex, 1, 2, 1);
                    xlSheet[rowIndex, 1].Value = "RAZEM:";//RAZEM
                    xlSheet[rowIndex, 1].Style = bodyStyle32;
                    xlSheet[rowIndex + 1, 1].Style = bodyStyle32;

                    // The last group's subtotal goes in with an empty species code, the same way
                    // as the in-loop subtotals.
                    for (int i = 0; i < 23; i++)
                    {
                        if (headSum[i] > 0)
                        {
                            this.addToGatMatrix(rowIndex, 2 + i, headSum[i], "", summaryMatrix, gat_matrix);
                        }
                        if (bodySum[i] > 0)
                        {
                            this.addToGatMatrix(rowIndex + 1, 2 + i, bodySum[i], "", summaryMatrix, gat_matrix);
                        }

                        if (i < 18)
                        {
                            xlSheet[rowIndex, 2 + i].Style = bodyStyle1Bold;
                            xlSheet[rowIndex + 1, 2 + i].Style = bodyStyle2Bold;
                        }
                    }
                    rowIndex += 2;
                    {// liczby stron
                        // Applies the same height measure once more after the final subtotal. If
                        // the measured part already overflows, the last group's start row breaks.
                        // Otherwise 600 is added as room for what follows, and if that overflows,
                        // the subtotal's last row breaks. For example, 12600 plus 600 gives 13200
                        // and sets that break.
                        int subPageHeight = 0;
                        if (subPageRowIdx > 0)
                        {
                            subPageHeight += 1500;//wiersz powierzchni ogólnej dla typu sieds
                        }

                        for (int j = rowIndex - 1; j >= subPageRowIdx; j--)
                        {
                            int height = xlSheet.Rows[j].Height;
                            if (height <= 0)
                            {
                                height = excelRowHeight;
                            }

                            subPageHeight += height;
                        }

                        if (subPageHeight >= excelPageHeight)
                        {
                            xlSheet.Rows[starpageRowIdx].PageBreak = true;
                        }
                        else
                        {
                            subPageHeight += 600;
                            if (subPageHeight >= excelPageHeight)
                            {
                                xlSheet.Rows[rowIndex - 1].PageBreak = true;
                            }

                        }
                    }

                    // Per-species totals across all site types, built from the species matrices
                    // folded into an area row and a volume row.
                    Dictionary<string, DataMatrix> gat_matrix2 = groupGatMatrix(gat_matrix);
                    {
                        DataMatrix summaryMatrix2 = new DataMatrix();
                        // rowIndex2 keeps the block's first row for its top border and for the
                        // 'Ogółem' merge in column 0.
                        int rowIndex2 = rowIndex;
                        foreach(KeyValuePair<string, DataMatrix> entry in gat_matrix2)
                        {
                            // Each species gets a pair in the order the dictionary enumerates
                            // them. Only the first pair of the block gets the medium top border.
                            xlSheet.MergedCells.Add(rowIndex, 1, 2, 1);
                            xlSheet[rowIndex, 1].Value = entry.Key;
                            xlSheet[rowIndex, 1].Style = rowIndex2 == rowIndex ? bodyStyle33 : bodyStyle3;
                            xlSheet[rowIndex + 1, 1].Style = bodyStyle32;
                            // entry2.Key is 0 for the area row and 1 for the volume row, so each
                            // value lands at rowIndex plus that key. Matrix columns map to sheet
                            // columns as follows: 2–5 added into 2, 6 into 3, 7–16 into 4–13,
                            // 17–19 added into 14, 20–23 into 15–18, and 2–5 plus 23 into 19.
                            foreach(KeyValuePair<int, SortedList<int, Double>> entry2 in entry.Value.All()) {
                                // For example, a species with 0.5 ha in PŁAZ and 0.25 ha in HAL
                                // shows 0.75 in sheet column 2. Zero results leave the cell empty.
                                Double val = entry.Value.GetSum(entry2.Key, new int [] { 2, 3, 4, 5});
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 2].Value = val;
                                    // summaryMatrix2 is keyed by sheet column and by 0/1, so it
                                    // adds up every species into the block's 'RAZEM:' pair.
                                    summaryMatrix2.SetSum(entry2.Key, 2, val);
                                }
                                
                                val = entry.Value.Get(entry2.Key, 6);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 3].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 3, val);
                                }
                                val = entry.Value.Get(entry2.Key, 7);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 4].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 4, val);
                                }
                                val = entry.Value.Get(entry2.Key, 8);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 5].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 5, val);
                                }
                                val = entry.Value.Get(entry2.Key, 9);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 6].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 6, val);
                                }
                                val = entry.Value.Get(entry2.Key, 10);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 7].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 7, val);
                                }
                                val = entry.Value.Get(entry2.Key, 11);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 8].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 8, val);
                                }
                                val = entry.Value.Get(entry2.Key, 12);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 9].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 9, val);
                                }
                                val = entry.Value.Get(entry2.Key, 13);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 10].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 10, val);
                                }
                                val = entry.Value.Get(entry2.Key, 14);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 11].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 11, val);
                                }
                                
                                val = entry.Value.Get(entry2.Key, 15);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 12].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 12, val);
                                }
                                val = entry.Value.Get(entry2.Key, 16);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 13].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 13, val);
                                }
                                
                                val = entry.Value.GetSum(entry2.Key, new int [] {17, 18, 19});
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 14].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 14, val);
                                }
                                val = entry.Value.Get(entry2.Key, 20);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 15].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 15, val);
                                }
                                val = entry.Value.Get(entry2.Key, 21);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 16].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 16, val);
                                }
                                
                                val = entry.Value.Get(entry2.Key, 22);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 17].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 17, val);
                                }

                                val = entry.Value.Get(entry2.Key, 23);
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 18].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 18, val);
                                }
                                // Column 19 adds unafforested land to the forest total. For
                                // example, 0.75 in columns 2–5 plus 3.0 in matrix column 23 gives
                                // 3.75.
                                val = entry.Value.GetSum(entry2.Key, new int [] {2, 3, 4, 5, 23});
                                if (val > 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, 19].Value = val;
                                    summaryMatrix2.SetSum(entry2.Key, 19, val);
                                }
                            }

                            // Styles sheet columns 2–19 of the pair whether or not values were
                            // written, keeping the grid continuous.
                            for(int i = 2; i <= 19; i++)
                            {
                                xlSheet[rowIndex, i].Style = rowIndex2 == rowIndex ? bodyStyle1 : headerStyle1;
                                xlSheet[rowIndex + 1, i].Style = headerStyle2;
                            }
                            rowIndex += 2;
                        }
                        xlSheet.MergedCells.Add(rowIndex, 1, 2, 1);
                        xlSheet[rowIndex, 1].Value = "RAZEM:";
                        xlSheet[rowIndex, 1].Style = bodyStyle3;
                        xlSheet[rowIndex + 1, 1].Style = bodyStyle32;

                        // Writes the block's 'RAZEM:' pair, area row with the four-decimal style
                        // and volume row with the whole-number style.
                        foreach(KeyValuePair<int, SortedList<int, Double>> entry2 in summaryMatrix2.All()) {
                            foreach(KeyValuePair<int, Double> entry3 in entry2.Value){
                                if (entry3.Value != 0)
                                {
                                    xlSheet[rowIndex + entry2.Key, entry3.Key].Value = entry3.Value;
                                }
                                xlSheet[rowIndex + entry2.Key, entry3.Key].Style = entry2.Key == 0 ? headerStyle1 : headerStyle2;
                            }
                        }

                        rowIndex += 2;

                        // Merges column 0 from the first species pair through the 'RAZEM:' pair
                        // and labels the whole block 'Ogółem'.
                        xlSheet.MergedCells.Add(rowIndex2, 0, rowIndex - rowIndex2, 1);
                        xlSheet[rowIndex2, 0].Value = "Ogółem";

                        xlSheet[rowIndex2, 0].Style = bodyStyle33;

                        
                        for(int i = rowIndex2 + 1; i < rowIndex; i++) {
                            xlSheet[i, 0].Style = bodyStyle3;
                        }

                        // A double top border and a medium bottom border set the forest 'OGÓŁEM:'
                        // pair apart from the block above.
                        XLStyle bodyStyle5 = bodyStyle32.Clone() as XLStyle;
                        bodyStyle5.BorderTop = XLLineStyleEnum.Double;
                        bodyStyle5.BorderBottom = XLLineStyleEnum.Medium;

                        // The label is merged over two rows and columns 0–1. The numbers go
                        // through addToGatMatrix into summaryMatrix and are written only by the
                        // final loop.
                        xlSheet.MergedCells.Add(rowIndex, 0, 2, 2);
                        xlSheet[rowIndex, 0].Value = "OGÓŁEM:";
                        xlSheet[rowIndex, 0].Style = bodyStyle5;
                        xlSheet[rowIndex + 1, 0].Style = bodyStyle5;

                        xlSheet[rowIndex, 1].Style = bodyStyle5;
                        xlSheet[rowIndex + 1, 1].Style = bodyStyle5;

                        XLStyle bodyStyle1Bold1 = bodyStyle1Bold.Clone() as XLStyle;
                        bodyStyle1Bold1.BorderTop = XLLineStyleEnum.Double;

                        XLStyle bodyStyle2Bold1 = bodyStyle2Bold.Clone() as XLStyle;
                        bodyStyle2Bold1.BorderBottom = XLLineStyleEnum.Medium;

                        XLStyle bodyStyle21Bold1 = bodyStyle21Bold.Clone() as XLStyle;
                        bodyStyle21Bold1.BorderBottom = XLLineStyleEnum.Medium;

                        for (int i = 0; i < 23; i++)
                        {
                            if (headSumG[i] > 0)
                            {
                                this.addToGatMatrix(rowIndex, 2 + i, headSumG[i], "", summaryMatrix, gat_matrix);
                            }
                            if (bodySumG[i] > 0)
                            {
                                this.addToGatMatrix(rowIndex + 1, 2 + i, bodySumG[i], "", summaryMatrix, gat_matrix);
                            }
                            
                            if (i < 18)
                            {
                                xlSheet[rowIndex, 2 + i].Style = bodyStyle1Bold1;
                                xlSheet[rowIndex + 1, 2 + i].Style = bodyStyle2Bold1;
                            }
                        }
                    }
                }
                // Moves past the 'OGÓŁEM:' pair. For an empty result it goes from 6 to 8, so the
                // land rows follow directly under the header.
                rowIndex += 2;

                // 'Grunty związane z gospodarką leśną'
                xlSheet.MergedCells.Add(rowIndex, 0, 1, 19);
                // A single row whose label is merged over columns 0–18, so only column 19 shows a
                // number.
                xlSheet[rowIndex, 0].Value = "Grunty związane z gospodarką leśną:";
                xlSheet[rowIndex, 0].Style = bodyStyle32;
                xlSheet[rowIndex, 1].Style = bodyStyle32;
                xlSheet[rowIndex, 2].Style = bodyStyle32;
                xlSheet[rowIndex, 3].Style = bodyStyle32;
                xlSheet[rowIndex, 4].Style = bodyStyle32;
                xlSheet[rowIndex, 5].Style = bodyStyle32;
                xlSheet[rowIndex, 6].Style = bodyStyle32;
                xlSheet[rowIndex, 7].Style = bodyStyle32;
                xlSheet[rowIndex, 8].Style = bodyStyle32;
                xlSheet[rowIndex, 9].Style = bodyStyle32;
                xlSheet[rowIndex, 10].Style = bodyStyle32;
                xlSheet[rowIndex, 11].Style = bodyStyle32;
                xlSheet[rowIndex, 12].Style = bodyStyle32;
                xlSheet[rowIndex, 13].Style = bodyStyle32;
                xlSheet[rowIndex, 14].Style = bodyStyle32;
                xlSheet[rowIndex, 15].Style = bodyStyle32;
                xlSheet[rowIndex, 16].Style = bodyStyle32;
                xlSheet[rowIndex, 17].Style = bodyStyle32;
                xlSheet[rowIndex, 18].Style = bodyStyle32;

                // The value is stored at matrix column 23. The final loop writes it into column
                // 18, inside the merged label, and also counts it in column 19.
                double value1 = AreaVolumeByForestFunctionReport.getGruntyZwiazaneZGospodarkaLesna(countyCd, districtCd, municipalityCd, communityCd, forAfforestation, m_baseManager);
                summaryMatrix.Set(rowIndex, 23, value1);
                xlSheet[rowIndex, 19].Style = headerStyle1;

                rowIndex++;
                // 'Inne grunty'
                xlSheet.MergedCells.Add(rowIndex, 0, 1, 19);
                xlSheet[rowIndex, 0].Value = "Inne grunty:";
                xlSheet[rowIndex, 0].Style = bodyStyle32;
                xlSheet[rowIndex, 1].Style = bodyStyle32;
                xlSheet[rowIndex, 2].Style = bodyStyle32;
                xlSheet[rowIndex, 3].Style = bodyStyle32;
                xlSheet[rowIndex, 4].Style = bodyStyle32;
                xlSheet[rowIndex, 5].Style = bodyStyle32;
                xlSheet[rowIndex, 6].Style = bodyStyle32;
                xlSheet[rowIndex, 7].Style = bodyStyle32;
                xlSheet[rowIndex, 8].Style = bodyStyle32;
                xlSheet[rowIndex, 9].Style = bodyStyle32;
                xlSheet[rowIndex, 10].Style = bodyStyle32;
                xlSheet[rowIndex, 11].Style = bodyStyle32;
                xlSheet[rowIndex, 12].Style = bodyStyle32;
                xlSheet[rowIndex, 13].Style = bodyStyle32;
                xlSheet[rowIndex, 14].Style = bodyStyle32;
                xlSheet[rowIndex, 15].Style = bodyStyle32;
                xlSheet[rowIndex, 16].Style = bodyStyle32;
                xlSheet[rowIndex, 17].Style = bodyStyle32;
                xlSheet[rowIndex, 18].Style = bodyStyle32;

                // Same layout as the row above, with its total in a bold cell.
                double value2 = AreaVolumeByForestFunctionReport.getInneGrunty(countyCd, districtCd, municipalityCd, communityCd, forAfforestation, m_baseManager);
                summaryMatrix.Set(rowIndex, 23, value2);
                xlSheet[rowIndex, 19].Style = bodyStyle1Bold;
                rowIndex++;

                // 'Ogółem' 
                XLStyle bodyStyle5a = bodyStyle32.Clone() as XLStyle;
                // A second 'OGÓŁEM:' pair follows, with the same double and medium borders as the
                // forest one.
                bodyStyle5a.BorderTop = XLLineStyleEnum.Double;
                bodyStyle5a.BorderBottom = XLLineStyleEnum.Medium;

                xlSheet.MergedCells.Add(rowIndex, 0, 2, 2);
                xlSheet[rowIndex, 0].Value = "OGÓŁEM:";
                xlSheet[rowIndex, 0].Style = bodyStyle5a;
                xlSheet[rowIndex + 1, 0].Style = bodyStyle5a;

                xlSheet[rowIndex, 1].Style = bodyStyle5a;
                xlSheet[rowIndex + 1, 1].Style = bodyStyle5a;

                XLStyle bodyStyle1Bold2 = bodyStyle1Bold.Clone() as XLStyle;
                bodyStyle1Bold2.BorderTop = XLLineStyleEnum.Double;

                XLStyle bodyStyle2Bold2 = bodyStyle2Bold.Clone() as XLStyle;
                bodyStyle2Bold2.BorderBottom = XLLineStyleEnum.Medium;

                for (int i = 0; i < 23; i++)
                {
                    // Only matrix column 24 (index 22) adds the two extra land values; this column
                    // is not written by the final loop, so the grand total below adds them itself.
                    if (i == 22)
                    {//skladnik stare OGÓŁEM
                        if (headSumG[i] > 0)
                        {
                            this.addToGatMatrix(rowIndex, 2 + i, headSumG[i] + value1 + value2, "", summaryMatrix, gat_matrix);
                        }
                    }
                    else if (headSumG[i] > 0)
                    {
                        this.addToGatMatrix(rowIndex, 2 + i, headSumG[i], "", summaryMatrix, gat_matrix);
                    }

                    // The volume row of this final pair repeats the report-wide volume totals
                    // unchanged.
                    if (bodySumG[i] > 0)
                    {
                        this.addToGatMatrix(rowIndex + 1, 2 + i, bodySumG[i], "", summaryMatrix, gat_matrix);
                    }

                    if (i < 18)
                    {
                        xlSheet[rowIndex, 2 + i].Style = bodyStyle1Bold2;
                        xlSheet[rowIndex + 1, 2 + i].Style = bodyStyle2Bold2;
                    }
                }
                
                // Converts every recorded sheet row — species pairs, site subtotals, both
                // 'OGÓŁEM:' pairs and the two land rows — from matrix columns into sheet cells. It
                // uses the same mapping as the species block. Cells whose value is 0 or below stay
                // empty.
                foreach (KeyValuePair<int, SortedList<int, Double>> entry in summaryMatrix.All()){
                    // For example, an area row with PŁAZ 0.5 and HAL 0.25 gets 0.75 in sheet
                    // column 2.
                    Double value = summaryMatrix.GetSum(entry.Key, new int [] { 2, 3, 4, 5});
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 2].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 6);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 3].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 7);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 4].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 8);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 5].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 9);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 6].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 10);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 7].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 11);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 8].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 12);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 9].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 13);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 10].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 14);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 11].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 15);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 12].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 16);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 13].Value = value;
                    }
                    
                    // Age slots for 101–120, 121–140 and above 140 are added together into the
                    // single 'VI i st.' column.
                    value = summaryMatrix.GetSum(entry.Key, new int [] { 17, 18, 19});
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 14].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 20);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 15].Value = value;
                    }

                    value = summaryMatrix.Get(entry.Key, 21);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 16].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 22);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 17].Value = value;
                    }
                    
                    value = summaryMatrix.Get(entry.Key, 23);
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 18].Value = value;
                    }
                    
                    // The row total is unafforested land plus the forest total. The final row's
                    // value is replaced right after this loop.
                    value = summaryMatrix.GetSum(entry.Key, new int [] {2, 3, 4, 5, 23});
                    if (value > 0)
                    {
                        xlSheet[entry.Key, 19].Value = value;
                    }
                }
                // The grand total also counts the two land rows above it; "R-m" stays forest only.
                double grandTotal = summaryMatrix.GetSum(rowIndex, new int [] {2, 3, 4, 5, 23}) + value1 + value2;
                // A zero or negative grand total leaves the cell with whatever the loop wrote
                // there.
                if (grandTotal > 0)
                {
                    xlSheet[rowIndex, 19].Value = grandTotal;
                }
            }
            catch (System.Threading.ThreadAbortException) 
            {
                // Rethrown so that an aborting thread is not reported as a report error.
                throw;
            } 
            catch (Exception x) 
            {
                // The exception type and the exception itself are logged. The sheet keeps whatever
                // rows were written before the failure.
                Logger.Error("GenerateExcel(): " + x.GetType(), x);
                // This fixed message is the only error signal callers get, and a non-empty return
                // means failure.
                return string.Format("Błąd przy generowaniu raportu 'Powierzchniowa i miąższościowa tabela'!");
            }

            return string.Empty;
		}
		
        #endregion Excel output implementation

        #region Private methods

        /// <summary>
        /// Rounds each value to decimalPlaces before adding it, then rounds the sum, so the total
        /// matches the sum of the values as rounded. Every value in the table must be a boxed
        /// Double.
        /// </summary>
        private static double CalculateValueSummary(Hashtable valueHTab, int decimalPlaces)
        {
            Double sum = 0f;
            foreach (Double value in valueHTab.Values)
            {
                sum += PolishNumericFunctions.Round(value, decimalPlaces);
            }
            return PolishNumericFunctions.Round(sum, decimalPlaces);
        }

        #endregion Private methods

        #region Constants

        /// <summary>
        /// One width for each of the 20 print table columns 0–19, in the order of the header
        /// layout.
        /// </summary>
        private readonly static double[] COLUMN_WIDTHS_TSL = { 14F, 14F, 12F, 12F, 10F, 10F, 10F, 10F, 10F, 10F, 10F, 10F, 10F, 10F, 10F, 10F, 10F, 10F, 10F, 13F };

		/// <summary>
		/// Used both as the print report title and as the merged title of the Excel sheet.
		/// </summary>
		public const string REPORT_NAME = "ZESTAWIENIE POWIERZCHNI I MIĄŻSZOŚCI GATUNKÓW PANUJĄCYCH W TYPACH SIEDLISKOWYCH LASU WG. KLAS I PODKLAS WIEKU";

		public const string FILENAMEPATTERN = "TabelaWgSiedl";

        /// <summary>
        /// The font for the print header cell styles created in tableReport_TableHeader.
        /// </summary>
        private const string DOCUMENT_FONT_NAME = "Arial Narrow";

        private const float HEADER_FONT_SIZE = 7.0F;

        /// <summary>
        /// Applied to both top and bottom page margins of the print document.
        /// </summary>
        private const string c_bottomTopMarginUnit = "20mm";

        private const string c_defaultDocumentPadding = "1mm";
        
        /// <summary>
        /// Set to white in the constructor and used only as the background of the Excel header
        /// styles.
        /// </summary>
        private readonly Color m_headerBackColor;

        private const string c_selectArodSubareaAreaSqlTemplate = "SELECT FS.sub_area FROM F_SUBAREA FS WHERE FS.arodes_int_num={0}";
        private const int c_excelPageHeight = 13000;
        /// <summary>
        /// Applied as the Excel sheet's default row height. The page measuring in GenerateExcel
        /// uses its own local constants with the same values.
        /// </summary>
        private const int c_excelRowHeight = 300;
        #endregion Constants

        #region Member variables
        
        /// <summary>
        /// Set by Generate for the print path. GenerateExcel works from its own parameter instead.
        /// </summary>
        private CommunityReportDataSet m_communityReportDataSet;
        private IDBMBaseManager m_baseManager;
        /// <summary>
        /// Created lazily by Generate and kept for reuse. It may still hold the last, already
        /// disposed document.
        /// </summary>
        private PrintDocument2PreviewDialog m_printPreviewDialog;

        // Report parameters
        private string m_countyCd = null;
        /// <summary>
        /// Copied from the arguments by Generate before the table is built. The private Generate
        /// passes them on to getSubTitleText.
        /// </summary>
        private string m_districtCd = null;
        private string m_municipalityCd = null;
        private string m_communityCd = null;
        private string m_communityName = null;

        /// <summary>
        /// Filter flags stored by Generate. In the Excel path the same flags go straight to
        /// getSelectCommand as parameters.
        /// </summary>
        private bool m_forestArea, m_otherArea, m_forAfforestation;

        #endregion Member variables
    }
}
