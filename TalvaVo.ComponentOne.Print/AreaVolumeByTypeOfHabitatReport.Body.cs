/*
 * Runs the report query into a DataTable, then walks its rows in order, opening a table row
 * whenever the site type or species changes and keeping a running area total in column 19 of that
 * row.
 */
using System;
using System.Data;
using System.Drawing;

using TalvaVo.ComponentOne.ReportsEngine;
using TalvaVo.DBManager;

namespace TalvaVo.ComponentOne.Print
{
	/// <summary>
	/// Body of the preview table: one row per site type and species, with the summed area in the
	/// "Ogółem" column, read with the same query and order as the Excel output.
	/// </summary>
	internal partial class AreaVolumeByTypeOfHabitatReport
	{
		private void tableReport_TableBody(Object sender, TableRenderingEventArgs args)
		{
			ITableRenderer tr = args.TableRenderer;
			Document2TableRenderer renderer = tr as Document2TableRenderer;
			if (renderer != null)
			{
				renderer.AutoAddRows = true;
			}
			tr.SetDefaultRowHeight(5.2);

			ICellStyle textStyle = tr.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7, FontStyle.Regular), ContentAlignment.TopLeft, true);
			ICellStyle numberStyle = tr.CreateCellStyle(new Font(DOCUMENT_FONT_NAME, 7, FontStyle.Regular), ContentAlignment.TopRight, true);

			DataTable dataTable = new DataTable("AREA_VOLUME");
			m_baseManager.Connection.Fill(getSelectCommand(m_countyCd, m_districtCd, m_municipalityCd, m_communityCd,
				m_forestArea, m_otherArea, m_forAfforestation, " 12, 11 "), dataTable);

			// Starts at -1 so the first group lands on row 0; rows with a blank site type or
			// species are skipped and open no row.
			int rowIndex = -1;
			string lastKey = null;
			double area = 0;
			foreach (DataRow dataRow in dataTable.Rows)
			{
				string siteTypeCd = DBMFunctions.GetStringValue(dataRow["site_type_cd"], string.Empty).Trim();
				string speciesCd = DBMFunctions.GetStringValue(dataRow["species_cd"], string.Empty).Trim();
				if (siteTypeCd.Length == 0 || speciesCd.Length == 0)
				{
					continue;
				}
				// Grouping relies on the query order putting equal pairs next to each other: rows
				// A/So 1.2, A/So 0.3 and B/Md 2.0 give row 0 with 1.5 and row 1 with 2.0, while a
				// pair met again later would open a second row.
				if (lastKey != siteTypeCd + "/" + speciesCd)
				{
					lastKey = siteTypeCd + "/" + speciesCd;
					rowIndex++;
					area = 0;
					tr.SetCellText(rowIndex, 0, siteTypeCd);
					tr.SetCellStyle(rowIndex, 0, textStyle);
					tr.SetCellText(rowIndex, 1, speciesCd);
					tr.SetCellStyle(rowIndex, 1, textStyle);
					tr.SetCellStyle(rowIndex, 19, numberStyle);
				}
				area += DBMFunctions.GetDoubleValue(dataRow["sub_area"], 0);
				// The cell is rewritten after each added row, so it ends up holding the group's
				// total.
				tr.SetCellText(rowIndex, 19, ReportUtils.FormatNumber(area, 4));
			}
		}
	}
}
