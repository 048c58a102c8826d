/*
 * Switches the taxation-description editor between read-only and editable modes, attaches lookup
 * dropdowns to grid cells, commits and hides the pop-up inner grids, deletes a sub-area's related
 * rows, and loads lookup data from the database. Most of it shares the control's state: the
 * readOnly and addNewRecord flags, the dictionary dataset foresTaxDictDS, and one DataView plus
 * one dropdown per grid, which are rebound whenever the cursor moves to a column with a different
 * dictionary. The Set*ColumnDict methods read tables from foresTaxDictDS. FillDictionaries or
 * setFullSpeciesDict must fill those tables first, or each setter finds an empty view and clears
 * the column's dropdown. setFullSpeciesDict and InitializeDictCboArodLandUse use
 * baseManager.Connection without a null check, so baseManager must be set before they run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using TalvaVo.DBManager;
using TalvaVo.ForesTax;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.Windows;
using TalvaVo.ForesTax.Windows.Controls;
using TalvaVo.ComponentOne.Windows;
using TalvaVo.MathematicUtils;
using TalvaVo.Events;
using TalvaVo.Logging;

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
	/// <summary>
	/// Контрола за въвеждане на данни за таксация и описание
	/// </summary>
	public partial class TaxDescriptionEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Установява състоянията ReadOnly и AddNew за оторизация 
		/// </summary>
		private void ApplyReadOnly()
		{
			// The address box follows only the readOnly flag; it does not depend on whether a new
			// record is being added.
			adrBoxAdressForest.ReadOnly = readOnly;

			// The sub-area number can be edited only while a new record is being created. On an
			// existing record it stays locked even in editable mode.
			txtSubArea.ReadOnly	        = readOnly || !addNewRecord;
			txtSubareaInfo.ReadOnly     = readOnly;

			// These five grids hold variable-length lists, so adding and deleting rows is switched
			// together with updating.
			EnableTrueGridAddUpdate(trueGridArodCue, !readOnly);
			EnableTrueGridAddUpdate(trueGridArodPhenomena, !readOnly);
			EnableTrueGridAddUpdate(trueGridArodSpecAreaSparea, !readOnly);
			EnableTrueGridAddUpdate(trueGridArodStoreySpecies, !readOnly);
			EnableTrueGridAddUpdate(trueGridArodLandUse, !readOnly);

			// These two grids get only update and tab-stop switched, so their rows can be edited
			// but never added or deleted through this method.
			EnableTrueGridUpdate(trueGridSiteTypeDesc, !readOnly);
			EnableTrueGridUpdate(trueGridSubareaDesc, !readOnly);
			// Display column 18 of split 0 is hidden in both modes.
			trueGridArodStoreySpecies.Splits[0].DisplayColumns[18].Visible = false;

			if (readOnly)
			{
				// Removing the context menus takes away the menu commands for these two grids,
				// which include the record deletes below.
				trueGridArodCue.ContextMenu = null;
				trueGridArodStoreySpecies.ContextMenu = null;

				// Clearing addNewRecord means a later call with readOnly false still keeps
				// txtSubArea locked until the flag is set again elsewhere.
				addNewRecord = false;
				// Walks display columns 0–17 of splits 0 and 1. Each display column is mapped back
				// to its data column through IndexOf, and the dropdown is removed so no picker
				// opens on read-only cells. An index of -1 (no matching data column) is skipped.
				for (int i = 0; i < 2; i++)
				{
					for (int j = 0; j < 18; j++)
					{
						int index = trueGridArodStoreySpecies.Columns.IndexOf(trueGridArodStoreySpecies.Splits[i].DisplayColumns[j].DataColumn);
						if (index >= 0)
						{
							trueGridArodStoreySpecies.Columns[index].DropDown = null;
						}
					}
				}
				// Columns 11, 18 and 19 of split 1 are shown only in read-only mode. They get a
				// ControlLight background and right alignment; the editable branch hides them
				// again.
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[11].Visible = true;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[18].Visible = true;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[19].Visible = true;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[11].Style.BackColor = SystemColors.ControlLight;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[18].Style.BackColor = SystemColors.ControlLight;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[19].Style.BackColor = SystemColors.ControlLight;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[11].Style.HorizontalAlignment = AlignHorzEnum.Far;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[18].Style.HorizontalAlignment = AlignHorzEnum.Far;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[19].Style.HorizontalAlignment = AlignHorzEnum.Far;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[19].Width = 30;
				// ExtendRightColumn makes the last visible column of split 1 fill the remaining
				// width; the editable branch turns this off.
				trueGridArodStoreySpecies.Splits[1].ExtendRightColumn = true;
				// These indexes address the data-column collection directly, not split display
				// positions. With "0" a value of 12.6 shows as 13; with "0.00" a value of 12.345
				// shows as 12.35.
				trueGridArodStoreySpecies.Columns[18].NumberFormat = "0";
				trueGridArodStoreySpecies.Columns[19].NumberFormat = "0.00";
				// Column 6 of the cue grid is visible only in read-only mode.
				trueGridArodCue.Splits[0].DisplayColumns[6].Visible = true;

			}
			else
			{
				trueGridArodCue.ContextMenu = ctxMnuArodCue;
				trueGridArodStoreySpecies.ContextMenu = ctxMnuArodStoreySpecies;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[11].Visible = false;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[18].Visible = false;
				trueGridArodStoreySpecies.Splits[1].DisplayColumns[19].Visible = false;
				trueGridArodCue.Splits[0].DisplayColumns[6].Visible = false;
				trueGridArodStoreySpecies.Splits[1].ExtendRightColumn = false;

				// Rebinds the dictionary dropdown for the column each grid's cursor is currently
				// in. Otherwise that column would have no picker until the user moved to another
				// column.
				SetArodStoreySpeciesColumnDict(trueGridArodStoreySpecies.Col, trueGridArodStoreySpecies.SplitIndex);
				SetSiteTypeDescColumnDict(trueGridSiteTypeDesc.Col);
				SetSubareaDescColumnDict(trueGridSubareaDesc.Col);
				SetArodCueColumnDict(trueGridArodCue.Col);
			}

			taxDescMeasureData1.ReadOnly = readOnly;

			// In read-only mode the address box parts are left out of the tab order.
			adrBoxAdressForest.PartsTabStop = !readOnly;
		}

		/// <summary>
		/// Изтрива всички записи от базата данни, които са свързани с конкретна подотдел
		/// </summary>
		/// <param name="dbmConnection">КОнекция към базата данни</param>
		/// <param name="arodesIntNum">Вътрешен номер на подотдел</param>
		/// <param name="deleteAllRelated">Изтриване на всичкия данни</param>
		private static void DeleteSubareaRelated(IDBMConnection dbmConnection, int arodesIntNum, bool deleteAllRelated)
		{
			// Each template gets the internal sub-area number in its {0} placeholder, and the
			// statements run in this fixed sequence. STOREY_SPECIES rows are deleted before
			// AROD_STOREY rows, and SPECIES_SPAREA rows before AROD_SPEC_AREA rows.
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_AROD_CATEGORY_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_AROD_STAND_PEC_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_AROD_SOIL_SPEC_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_AROD_GOAL_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_STOREY_SPECIES_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_AROD_STOREY_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_AROD_PHENOMENA_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_SPECIES_SPAREA_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_AROD_SPEC_AREA_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_AROD_CUE_TEMPLATE, arodesIntNum));
			dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_AROD_LAND_USE_TEMPLATE, arodesIntNum));
			// Only when deleteAllRelated is true are the error-log, error-head and set rows
			// removed as well. With false, the description tables are cleared and those three are
			// kept.
			if (deleteAllRelated)
			{
				dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_ERROR_LOG_TEMPLATE, arodesIntNum));
				dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_ERROR_HEAD_TEMPLATE, arodesIntNum));
				dbmConnection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.DELETE_FROM_SET_TEMPLATE, arodesIntNum));
			}
		}

		/// <summary>
		/// Проверка за затваряне на един попъп грид
		/// </summary>
		private bool CheckPopTrueGridClose(C1TrueDBGrid trueGrid, int count)
		{
			// Returns true only when the cursor is on row index count and every cell in that row
			// is DBNull or an empty string. For example, with count 3, a blank row 3 gives true;
			// row 2 gives false; a row holding 0 in any column gives false, because any non-string
			// non-null value counts as data.
			int currentRowIndex = trueGrid.Row;
			if (currentRowIndex<0 || currentRowIndex != count) return false;
			// The cell edit is ended only after the row check passes, so a false return from the
			// first test leaves any active edit untouched.
			trueGrid.EditActive = false;
			C1DataColumnCollection dColumns = trueGrid.Columns;
			object value;
			for (int i = 0; i < dColumns.Count; i++)
			{
				value = dColumns[i].CellValue(currentRowIndex);
				if (value != DBNull.Value)
				{
					if (value is string)
					{
						if(((string)value).Length>0)
						{
							return false;
						}
					}else
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Изтрива запис от таблицата за покърития
		/// </summary>
		private void DeleteArodCueRecord()
		{
			// Deletes the grid's current row through the grid itself, so the change goes to the
			// bound data source rather than straight to the database.
			trueGridArodCue.Delete();
		}

		/// <summary>
		/// Изтрива запис от таблицата за дървостоите
		/// </summary>
		private void DeleteArodStoreySpeciesRecord()
		{
			trueGridArodStoreySpecies.Delete();
		}

		/// <summary>
		/// Пуска филтъра за адреса
		/// </summary>
		private void EnableAdressForestFilter()
		{
			// communityAdress is split on '-'. A non-blank first part locks the county and a
			// non-blank second part locks the district. "12-05" locks both, "12" locks only the
			// county, and an empty string yields one blank part and locks neither.
			string[] parts   = communityAdress.Split(new char[] { '-' });
			adrBoxAdressForest.ReadOnlyCounty   = parts.Length > 0 && parts[0].Trim().Length > 0;
			adrBoxAdressForest.ReadOnlyDistrict = parts.Length > 1 && parts[1].Trim().Length > 0;
		}

		/// <summary>
		/// Пуска или спира части от режим "Само за четене" на трюгрид
		/// </summary>
		private static void EnableTrueGridAddUpdate(C1TrueDBGrid trueGrid, bool enable )
		{
			// One flag drives add, delete, update, update-on-blur and tab stop together, so a
			// disabled grid is also skipped by the Tab key.
			trueGrid.AllowAddNew = enable;
			trueGrid.AllowDelete = enable;
			trueGrid.AllowUpdate = enable;
			trueGrid.AllowUpdateOnBlur = enable;
			trueGrid.TabStop = enable;
			if ( enable)
			{
				trueGrid.MarqueeStyle = MarqueeEnum.FloatingEditor;
			}
			else
			{
				// When disabled, the marquee becomes a dotted cell border instead of the floating
				// editor, and any open cell editor is closed.
				trueGrid.MarqueeStyle = MarqueeEnum.DottedCellBorder;
				trueGrid.EditActive = false;
			}
		}

		/// <summary>
		/// Пуска или спира част от режим "Само за четене" на трюгрид
		/// </summary>
		private static void EnableTrueGridUpdate(C1TrueDBGrid trueGrid, bool enable )
		{
			// Same as EnableTrueGridAddUpdate except that AllowAddNew and AllowDelete are left as
			// they are.
			trueGrid.AllowUpdate = enable;
			trueGrid.AllowUpdateOnBlur = enable;
			trueGrid.TabStop = enable;
			if ( enable )
			{
				trueGrid.MarqueeStyle = MarqueeEnum.FloatingEditor;
			}
			else
			{
				trueGrid.MarqueeStyle = MarqueeEnum.DottedCellBorder;
				trueGrid.EditActive = false;
			}
		}

		/// <summary>
		/// Установява речника, като променлива - за речниците на всички колони
		/// </summary>
		private void FillDictionaries()
		{
			// Does nothing without a base manager. The FillCompleted check means the dictionary
			// tables are loaded once, and repeated calls only pass the manager on to the child
			// controls.
			if (null != baseManager)
			{
				if (!foresTaxDictDS.FillCompleted)
				{
					foresTaxDictDS.FillTables(baseManager);
				}
				taxDescMeasureData1.BaseManager = baseManager;
				adrBoxAdressForest.SetBaseManager(baseManager);
			}
		}

		/// <summary>
		/// Определя реч`ника за дървесни видове - зарежда изцяло или само държавните видове
		/// </summary>
		/// <param name="fullDict">Запълва изцяло класификацията</param>
		/// <param name="force">Дали да се презапълни речника</param>
		public void setFullSpeciesDict(bool fullDict, bool force)
		{
			// Reloads only when the requested mode differs from the current one, unless force is
			// set.
			if (fullSpecDict != fullDict || force)
			{
				fullSpecDict = fullDict;
				DataTable speciesTable = foresTaxDictDS.DataSet.Tables["TREE_SPECIES"];
				// The TREE_SPECIES table is cleared and refilled in place rather than replaced.
				// DataViews bound to it (the species columns and the goal combo) therefore see the
				// new rows without being rebound.
				speciesTable.Clear();
				string wherePart = "";
				// In restricted mode only species with a non-null BUL_SPECIES_NR are loaded. That
				// value is the key the species dropdowns store, so rows without it are left out.
				if (!fullDict)
				{
					wherePart = " WHERE BUL_SPECIES_NR IS NOT NULL ";
				}
				baseManager.Connection.Fill(string.Format("SELECT " +
					"BUL_SPECIES_NR, SPECIES_CD, SPECIES_NAME " +
					"FROM F_TREE_SPECIES {0} ", wherePart), speciesTable);
			}
		}

		/// <summary>
		/// Криие InnerTrueGrid-а ( трюгрид за цел по сечения ) при загубване на фокуса.
		/// Ако има въведени данни, информацията се синхронизира
		/// </summary>
		private void HideSiteTypeArodGoal(bool goToSubareaDesc)
		{
			// Nothing happens unless the inner grid is visible, so calling this repeatedly is
			// harmless.
			if(((Control)trueGridSiteTypeArodGoal).Visible)
			{
				if(trueGridSiteTypeArodGoal.DataChanged)
				{
					// UpdateData commits the pending row edit. If the grid still reports a change
					// afterwards, the flag is cleared so the hidden grid does not carry the change
					// forward.
					trueGridSiteTypeArodGoal.UpdateData();
					if(trueGridSiteTypeArodGoal.DataChanged)
					{
						trueGridSiteTypeArodGoal.DataChanged = false;
					}
				}
				// Focus returns to column 8 of the sub-area grid before the inner grid is hidden.
				if(goToSubareaDesc)
				{
					((Control)trueGridSubareaDesc).Select();
					trueGridSubareaDesc.Col = 8;
				}
				((Control)trueGridSiteTypeArodGoal).Hide();

				// The goal description is refreshed from the inner grid only in editable mode.
				if(!readOnly)
				{
					RefreshArodGoalDesc();
				}
			}
		}
		
		/// <summary>
		/// Криие InnerTrueGrid-а ( трюгрид за почви ).
		/// Ако има въведени данни, информацията се синхронизира
		/// </summary>
		private void HideSiteTypeArodSoil(bool goToSiteTypeDesc)
		{
			if(((Control)trueGridSiteTypeArodSoil).Visible)
			{
				if(trueGridSiteTypeArodSoil.DataChanged)
				{
					// UpdateData commits the pending row edit. If the flag is still set
					// afterwards, it is cleared.
					trueGridSiteTypeArodSoil.UpdateData();
					if(trueGridSiteTypeArodSoil.DataChanged)
					{
						trueGridSiteTypeArodSoil.DataChanged = false;
					}
				}
				((Control)trueGridSiteTypeArodSoil).Hide();
				trueGridSiteTypeArodSoil.EditActive = false;
				if(goToSiteTypeDesc)
				{
					((Control)trueGridSiteTypeDesc).Select();
					trueGridSiteTypeDesc.Col = 4;
				}
				if(!readOnly)
				{
					// The soil description is refreshed only in editable mode.
					RefreshArodSoilDesc();
				}
			}		
		}
		/// <summary>
		/// Криие InnerTrueGrid-а ( трюгрид за SubareaStandPec ) при загубване на фокуса.
		/// Ако има въведени данни, информацията се синхронизира
		/// </summary>
		private void HideSubareaArodStandPec(bool goToSubareaDesc)
		{
			if(((Control)trueGridSubareaArodStandPec).Visible)
			{
				if(trueGridSubareaArodStandPec.DataChanged)
				{
					// UpdateData commits the pending row edit, and a flag still left set is
					// cleared.
					trueGridSubareaArodStandPec.UpdateData();
					if(trueGridSubareaArodStandPec.DataChanged)
					{
						trueGridSubareaArodStandPec.DataChanged = false;
					}
				}
				// Focus returns to column 3 of the sub-area grid. Column 3 has no dropdown in
				// SetSubareaDescColumnDict and is handled through this pop-up.
				if(goToSubareaDesc)
				{
					((Control)trueGridSubareaDesc).Select();
					trueGridSubareaDesc.Col = 3;
				}
				((Control)trueGridSubareaArodStandPec).Hide();
				if(!readOnly)
				{
					// The stand-peculiarity description is refreshed only in editable mode.
					RefreshArodStandPecDesc();
				}
			}
		}
		/// <summary>
		/// Криие InnerTrueGrid-а ( трюгрид за Категории ) при загубване на фокуса.
		/// Ако има въведени данни, информацията се синхронизира
		/// </summary>
		private void HideSubareaArodCategory(bool goToSubareaDesc)
		{
			if(((Control)trueGridSubareaArodCategory).Visible)
			{
				if(trueGridSubareaArodCategory.DataChanged)
				{
					// UpdateData commits the pending row edit, and a flag still left set is
					// cleared.
					trueGridSubareaArodCategory.UpdateData();
					if(trueGridSubareaArodCategory.DataChanged)
					{
						trueGridSubareaArodCategory.DataChanged = false;
					}
				}
				// Focus returns to column 2 of the sub-area grid, which also has no entry in
				// SetSubareaDescColumnDict.
				if(goToSubareaDesc)
				{
					((Control)trueGridSubareaDesc).Select();
					trueGridSubareaDesc.Col = 2;
				}
				((Control)trueGridSubareaArodCategory).Hide();
				if(!readOnly)
				{
					// The category description is refreshed only in editable mode.
					RefreshArodCategoryDesc();
				}
			}
		}
		/// <summary>
		/// Задава пълнен речник за SiteTypeDesc трюгрида
		/// </summary>
		private void SetSiteTypeDescColumnDict(int colIndex)
		{
			DataTable dictTable = null;
			string keyColumn = null,codeColumn = null, nameColumn = null;
			// The column index selects a dictionary table and its key, code and name columns; for
			// example, 5 selects RELIEF_DIC sorted by RELIEF_CD. Column 3 and indexes above 9
			// leave dictTable null, so nothing is changed for them.
			switch(colIndex)
			{
				case 0:
					dictTable = foresTaxDictDS.DataSet.Tables["MOISTENING_DIC"];
					keyColumn  = "MOISTURE_NR";
					codeColumn = "MOISTURE_CD";
					nameColumn = "MOISTURE_NAME";
					break;
				case 1:
					dictTable = foresTaxDictDS.DataSet.Tables["DEGRADATION_DIC"];
					keyColumn  = "DEGRADATION_NR";
					codeColumn = "DEGRADATION_CD";
					nameColumn = "DEGRADATION_NAME";
					break;
				case 2:
					dictTable = foresTaxDictDS.DataSet.Tables["SOIL_SUBTYPE_DIC"];
					keyColumn  = "SOIL_SUBTYPE_NR";
					codeColumn = "SOIL_SUBTYPE_CD";
					nameColumn = "SOIL_SUBTYPE_NAME";
					break;
				case 4:
					dictTable = foresTaxDictDS.DataSet.Tables["SOIL_PEC_DIC"];
					keyColumn  = "SOIL_PEC_NR";
					codeColumn = "SOIL_PEC_CD";
					nameColumn = "SOIL_PEC_NAME";
					break;
				case 5:
					dictTable = foresTaxDictDS.DataSet.Tables["RELIEF_DIC"];
					keyColumn  = "RELIEF_NR";
					codeColumn = "RELIEF_CD";
					nameColumn = "RELIEF_NAME";
					break;
				case 6:
					dictTable = foresTaxDictDS.DataSet.Tables["POSITION_DIC"];
					keyColumn  = "POSITION_NR";
					codeColumn = "POSITION_CD";
					nameColumn = "POSITION_NAME";
					break;
				case 7:
					dictTable = foresTaxDictDS.DataSet.Tables["SLOPE_DIC"];
					keyColumn  = "SLOPE_NR";
					codeColumn = "SLOPE_CD";
					nameColumn = "SLOPE_NAME";
					break;
				case 8:
					dictTable = foresTaxDictDS.DataSet.Tables["EXPOSURE_DIC"];
					keyColumn  = "EXPOSURE_NR";
					codeColumn = "EXPOSURE_CD";
					nameColumn = "EXPOSURE_NAME";
					break;
				case 9:
					dictTable = foresTaxDictDS.DataSet.Tables["PLANT_COMM_DIC"];
					keyColumn  = "PLANT_COMM_NR";
					codeColumn = "PLANT_COMM_CD";
					nameColumn = "PLANT_COMM_NAME";
					break;
			}
			// One view and one dropdown serve every column of this grid. Rebinding happens only
			// when the view holds a different table, so moving between two columns that share a
			// table does no work.
			if (null != dictTable && m_siteTypeDescDictView.Table != dictTable)
			{
				m_siteTypeDescDictView.Table = dictTable;
				m_siteTypeDescDictView.Sort = codeColumn;
				if (m_siteTypeDescDictView.Count > 0)
				{
					// Dropdown columns 0–2 show code, key and name. DataField is set to the code
					// column, so the code is what the dropdown matches against.
					siteTypeDescTrueDBDropdown.SetDataBinding(m_siteTypeDescDictView, string.Empty, true);
					siteTypeDescTrueDBDropdown.Columns[0].DataField = codeColumn;
					siteTypeDescTrueDBDropdown.Columns[1].DataField = keyColumn;
					siteTypeDescTrueDBDropdown.Columns[2].DataField = nameColumn;
					siteTypeDescTrueDBDropdown.DataField = codeColumn;
					trueGridSiteTypeDesc.Columns[colIndex].DropDown = siteTypeDescTrueDBDropdown;
				}
				else
				{
					// If the dictionary is empty, the column gets no dropdown.
					trueGridSiteTypeDesc.Columns[colIndex].DropDown = null;
				}
			}
		}
		/// <summary>
		/// Задава пълнен речник за ArodStoreySpecies трюгрида
		/// </summary>
		private void SetArodStoreySpeciesColumnDict(int colIndex, int splitIndex)
		{
			DataTable dictTable = null;
			string keyColumn = null,codeColumn = null, nameColumn = null;
			// colIndex here is a display position within split splitIndex, not a data-column
			// index. It is resolved through IndexOf below, unlike the other setters.
			switch(colIndex)
			{
				case 0:
					dictTable = foresTaxDictDS.DataSet.Tables["STOREY_DIC"];
					keyColumn  = "STOREY_NR";
					codeColumn = "STOREY_CD";
					nameColumn = "STOREY_NAME";
					break;
				case 1:
					dictTable = foresTaxDictDS.DataSet.Tables["MIXTURE_DIC"];
					keyColumn  = "MIXTURE_NR";
					codeColumn = "MIXTURE_CD";
					nameColumn = "MIXTURE_NAME";
					break;
				case 2:
					dictTable = foresTaxDictDS.DataSet.Tables["DENSITY_DIC"];
					keyColumn  = "DENSITY_NR";
					codeColumn = "DENSITY_CD";
					nameColumn = "DENSITY_NAME";
					break;
				case 4:
					// This table's contents depend on setFullSpeciesDict: either all species or
					// only those with a BUL_SPECIES_NR.
					dictTable = foresTaxDictDS.DataSet.Tables["TREE_SPECIES"];
					keyColumn  = "BUL_SPECIES_NR";
					codeColumn = "SPECIES_CD";
					nameColumn = "SPECIES_NAME";
					break;
				case 5:
					dictTable = foresTaxDictDS.DataSet.Tables["PART_DIC"];
					keyColumn  = "PART_NR";
					codeColumn = "PART_CD";
					nameColumn = "PART_NAME";
					break;
				case 9:
					dictTable = foresTaxDictDS.DataSet.Tables["SITE_CLASS_DIC"];
					keyColumn  = "SITE_CLASS_NR";
					codeColumn = "SITE_CLASS_CD";
					nameColumn = "SITE_CLASS_NAME";
					break;
				case 13:
					dictTable = foresTaxDictDS.DataSet.Tables["TREE_STOCK_DIC"];
					keyColumn  = "TREE_STOCK_NR";
					codeColumn = "TREE_STOCK_CD";
					nameColumn = "TREE_STOCK_NAME";
					break;
				case 14:
					dictTable = foresTaxDictDS.DataSet.Tables["SILV_QUALITY_DIC"];
					// For columns 14 and 17 the key and code are the same column, and the
					// dropdown's key column is hidden below.
					keyColumn  = "SILV_QUALITY_CD";
					codeColumn = "SILV_QUALITY_CD";
					nameColumn = "SILV_QUALITY_NAME";
					break;
				case 15:
					dictTable = foresTaxDictDS.DataSet.Tables["LOCATION_DIC"];
					keyColumn  = "LOCATION_NR";
					codeColumn = "LOCATION_CD";
					nameColumn = "LOCATION_NAME";
					break;
				case 17:
					dictTable = foresTaxDictDS.DataSet.Tables["TECHN_QUAL_DIC"];
					keyColumn  = "TECHN_QUALITY_CD";
					codeColumn = "TECHN_QUALITY_CD";
					nameColumn = "TECHN_QUALITY_NAME";
					break;
			}
			if (null != dictTable && m_arodStoreySpeciesDictView.Table != dictTable)
			{
				m_arodStoreySpeciesDictView.Table = dictTable;
				m_arodStoreySpeciesDictView.Sort = codeColumn;
				if (m_arodStoreySpeciesDictView.Count > 0)
				{
					arodStoreySpeciesDictTrueDBDropdown.SetDataBinding(m_arodStoreySpeciesDictView, string.Empty, true);
					arodStoreySpeciesDictTrueDBDropdown.Columns[0].DataField = codeColumn;
					arodStoreySpeciesDictTrueDBDropdown.Columns[1].DataField = keyColumn;
					arodStoreySpeciesDictTrueDBDropdown.Columns[2].DataField = nameColumn;
					arodStoreySpeciesDictTrueDBDropdown.DataField = codeColumn;
					// The key column is shown only when it differs from the code column; for
					// example, it is hidden for SILV_QUALITY_DIC.
					arodStoreySpeciesDictTrueDBDropdown.DisplayColumns[1].Visible = keyColumn != codeColumn;
					// An index of -1 (no matching data column) means no dropdown is attached or
					// cleared.
					int index = trueGridArodStoreySpecies.Columns.IndexOf(trueGridArodStoreySpecies.Splits[splitIndex].DisplayColumns[colIndex].DataColumn);
					if (index >= 0)
					{
						trueGridArodStoreySpecies.Columns[index].DropDown = arodStoreySpeciesDictTrueDBDropdown;
					}
				}
				else
				{
					int index = trueGridArodStoreySpecies.Columns.IndexOf(trueGridArodStoreySpecies.Splits[splitIndex].DisplayColumns[colIndex].DataColumn);
					if (index >= 0)
					{
						trueGridArodStoreySpecies.Columns[index].DropDown = null;
					}
				}
			}
		}
		/// <summary>
		/// Задава пълнен речник за SubareaDesc трюгрида
		/// </summary>
		private void SetSubareaDescColumnDict(int colIndex)
		{
			DataTable dictTable = null;
			string keyColumn = null,codeColumn = null, nameColumn = null;
			switch(colIndex)
			{
				case 0:
					dictTable = foresTaxDictDS.DataSet.Tables["AREA_TYPE_DIC"];
					keyColumn  = "AREA_TYPE_NR";
					codeColumn = "AREA_TYPE_CD";
					nameColumn = "AREA_TYPE_NAME";
					break;
				case 4:
					dictTable = foresTaxDictDS.DataSet.Tables["STAND_STRUCT_DIC"];
					keyColumn  = "STAND_STRUCT_NR";
					codeColumn = "STAND_STRUCT_CD";
					nameColumn = "STAND_STRUCT_NAME";
					break;
				case 5:
					dictTable = foresTaxDictDS.DataSet.Tables["DAMAGE_DEGR_DIC"];
					keyColumn  = "DAMAGE_DEGREE_NR";
					codeColumn = "DAMAGE_DEGREE_CD";
					nameColumn = "DAMAGE_DEGREE_NAME";
					break;
				case 6:
					dictTable = foresTaxDictDS.DataSet.Tables["END_CAUSE_DIC"];
					keyColumn  = "CAUSE_NR";
					codeColumn = "CAUSE_CD";
					nameColumn = "CAUSE_NAME";
					break;
				case 8:
					dictTable = foresTaxDictDS.DataSet.Tables["SITE_TYPE_DIC"];
					keyColumn  = "SITE_TYPE_NR";
					codeColumn = "SITE_TYPE_CD";
					nameColumn = "SITE_TYPE_NAME";
					break;
				case 9:
					dictTable = foresTaxDictDS.DataSet.Tables["VEG_COVER_DIC"];
					keyColumn  = "VEG_COVER_NR";
					codeColumn = "VEG_COVER_CD";
					nameColumn = "VEG_COVER_NAME";
					break;
			}
			if (null != dictTable && m_subareaDescDictView.Table != dictTable)
			{
				m_subareaDescDictView.Table = dictTable;
				m_subareaDescDictView.Sort = codeColumn;
				if (m_subareaDescDictView.Count > 0)
				{
					subareaDescTrueDBDropdown.SetDataBinding(m_subareaDescDictView, string.Empty, true);
					subareaDescTrueDBDropdown.Columns[0].DataField = codeColumn;
					subareaDescTrueDBDropdown.Columns[1].DataField = keyColumn;
					subareaDescTrueDBDropdown.Columns[2].DataField = nameColumn;
					subareaDescTrueDBDropdown.DataField = codeColumn;
					trueGridSubareaDesc.Columns[colIndex].DropDown = subareaDescTrueDBDropdown;
				}
				else
				{
					trueGridSubareaDesc.Columns[colIndex].DropDown = null;
				}
			}
		}

		/// <summary>
		/// Only column 0 of the cue grid has a dictionary (MEASURE). Any other column leaves the
		/// current binding unchanged.
		/// </summary>
		private void SetArodCueColumnDict(int colIndex)
		{
			DataTable dictTable = null;
			string keyColumn = null,codeColumn = null, nameColumn = null;
			
			switch(colIndex)
			{
				case 0:
					dictTable = foresTaxDictDS.DataSet.Tables["MEASURE"];
					keyColumn  = "MEASURE_NR";
					codeColumn = "MEASURE_CD";
					nameColumn = "MEASURE_NAME";
					break;
			}
			if (null != dictTable && m_arodCueDictView.Table != dictTable)
			{
				m_arodCueDictView.Table = dictTable;
				m_arodCueDictView.Sort = codeColumn;
				if (m_arodCueDictView.Count > 0)
				{
					arodCueDictTrueDBDropdown.SetDataBinding(m_arodCueDictView, "", true);
					arodCueDictTrueDBDropdown.Columns[0].DataField = codeColumn;
					arodCueDictTrueDBDropdown.Columns[1].DataField = keyColumn;
					arodCueDictTrueDBDropdown.Columns[2].DataField = nameColumn;
					arodCueDictTrueDBDropdown.DataField = codeColumn;
					trueGridArodCue.Columns[colIndex].DropDown = arodCueDictTrueDBDropdown;
					// Unlike the other grids, this column also gets auto-complete and opens its
					// dropdown automatically. RefreshCol then redraws the column with the new
					// settings.
					trueGridArodCue.Splits[0].DisplayColumns[colIndex].AutoComplete = true;
					trueGridArodCue.Splits[0].DisplayColumns[colIndex].AutoDropDown = true;
					trueGridArodCue.RefreshCol(colIndex);
				}
				else
				{
					trueGridArodCue.Columns[colIndex].DropDown = null;
				}
			}
		}

		/// <summary>
		/// Columns 1, 2 and 6 get dictionaries. Column 6 uses the same TREE_SPECIES table that
		/// setFullSpeciesDict reloads.
		/// </summary>
		private void SetArodSpecSpareaColumnDict(int colIndex)
		{
			DataTable dictTable = null;
			string keyColumn = null,codeColumn = null, nameColumn = null;
			
			switch(colIndex)
			{
				case 1:
					dictTable = foresTaxDictDS.DataSet.Tables["SPECIALAREA_DIC"];
					keyColumn  = "SPECIAL_AREA_NR";
					codeColumn = "SPECIAL_AREA_CD";
					nameColumn = "SPECIAL_AREA_NAME";
					break;
				case 2:
					dictTable = foresTaxDictDS.DataSet.Tables["LOCATION_DIC"];
					keyColumn  = "LOCATION_NR";
					codeColumn = "LOCATION_CD";
					nameColumn = "LOCATION_NAME";
					break;
				case 6:
					dictTable = foresTaxDictDS.DataSet.Tables["TREE_SPECIES"];
					keyColumn  = "BUL_SPECIES_NR";
					codeColumn = "SPECIES_CD";
					nameColumn = "SPECIES_NAME";
					break;
			}
			if (null != dictTable && m_arodSpecSpareaDictView.Table != dictTable)
			{
				m_arodSpecSpareaDictView.Table = dictTable;
				m_arodSpecSpareaDictView.Sort = codeColumn;
				if (m_arodSpecSpareaDictView.Count > 0)
				{
					arodSpecSpareaDictTrueDBDropdown.SetDataBinding(m_arodSpecSpareaDictView, string.Empty, true);
					arodSpecSpareaDictTrueDBDropdown.Columns[0].DataField = codeColumn;
					arodSpecSpareaDictTrueDBDropdown.Columns[1].DataField = keyColumn;
					arodSpecSpareaDictTrueDBDropdown.Columns[2].DataField = nameColumn;
					arodSpecSpareaDictTrueDBDropdown.DataField = codeColumn;
					trueGridArodSpecAreaSparea.Columns[colIndex].DropDown = arodSpecSpareaDictTrueDBDropdown;
					// The column is redrawn so the new dropdown binding shows at once.
					trueGridArodSpecAreaSparea.RefreshCol(colIndex);
				}
				else
				{
					trueGridArodSpecAreaSparea.Columns[colIndex].DropDown = null;
				}
			}
		}

		/// <summary>
		/// Инициализация на речника за cbSiteTypeDesc - Почви
		/// </summary>
		private void InitializeDictCboSiteTypeDesc()
		{
			SetSiteTypeArodSoilColumnDict(0);
			
			// The goal combo uses TREE_SPECIES sorted by species code. Its binding passes false as
			// the third argument, unlike the other bindings here, so its columns are not kept from
			// the designer.
			dViewSiteTypeArodGoalDict.Table = foresTaxDictDS.DataSet.Tables["TREE_SPECIES"];
			dViewSiteTypeArodGoalDict.Sort = "SPECIES_CD";
			trueCboSiteTypeArodGoalDict.SetDataBinding(dViewSiteTypeArodGoalDict, string.Empty, false);
			trueGridSiteTypeArodGoal.Columns[0].DropDown = trueCboSiteTypeArodGoalDict;
		}

		/// <summary>
		/// Инициализация на речника за SubareaDesc
		/// </summary>
		private void InitializeDictCboSubareaDesc()
		{
			// The category combo keeps its designer column layout. Its fields are not remapped
			// here, unlike the stand-peculiarity combo below.
			dViewSubareaArodCategoryDict.Table = foresTaxDictDS.DataSet.Tables["PROT_CATEG_DIC"];
			dViewSubareaArodCategoryDict.Sort = "PROT_CATEGORY_CD";
			trueCboSubareaArodCategoryDict.SetDataBinding(dViewSubareaArodCategoryDict, string.Empty, true);
			trueGridSubareaArodCategory.Columns[0].DropDown = trueCboSubareaArodCategoryDict;

			dViewSubareaArodStandPecDict.Table = foresTaxDictDS.DataSet.Tables["FOREST_PEC_DIC"];
			dViewSubareaArodStandPecDict.Sort = "FOREST_PEC_CD";
			trueCboSubareaArodStandPecDict.SetDataBinding(dViewSubareaArodStandPecDict, string.Empty, true);
			// The combo's three columns are mapped to code, number and name, matching the order
			// used by the column-dictionary setters.
			trueCboSubareaArodStandPecDict.Columns[0].DataField = "FOREST_PEC_CD";
			trueCboSubareaArodStandPecDict.Columns[1].DataField = "FOREST_PEC_NR";
			trueCboSubareaArodStandPecDict.Columns[2].DataField = "FOREST_PEC_NAME";
			trueGridSubareaArodStandPec.Columns[0].DropDown = trueCboSubareaArodStandPecDict;		
		}

		/// <summary>
		/// Удвоява апострофите в стойност за SQL литерал
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			// Each apostrophe is doubled, so "a'b" becomes "a''b" and can sit inside a quoted SQL
			// literal. A null value is returned as null.
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Инициализация на речника за ArodLandUse
		/// </summary>
		private void InitializeDictCboArodLandUse()
		{
			// Both queries filter on the four address codes m_strCountyNr, m_strDistrictNr,
			// m_strMunicipalityNr and m_strCommunityNr, which must be set before this runs.
			string sqlString = string.Empty;

			sqlString = string.Format("SELECT PARCEL_INT_NUM, PARCEL_NR FROM F_PARCEL " + 
				"WHERE COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}' AND COMMUNITY_CD='{3}'",
				EscapeSqlLiteral(m_strCountyNr), EscapeSqlLiteral(m_strDistrictNr), EscapeSqlLiteral(m_strMunicipalityNr), EscapeSqlLiteral(m_strCommunityNr));

			// Loads the parcels of the selected community into dTabParcel.
			baseManager.Connection.Fill(sqlString, dTabParcel);

			// Loads the land-use rows for the same parcels, joined on PARCEL_INT_NUM, together
			// with the parcel number each row belongs to.
			sqlString = string.Format("SELECT AREA_USE_CD, SOIL_QUALITY_CD, LAND_USE_AREA, F_PARCEL.PARCEL_INT_NUM, F_PARCEL_LAND_USE.SHAPE_NR " + 
				"FROM F_PARCEL, F_PARCEL_LAND_USE WHERE F_PARCEL.PARCEL_INT_NUM = F_PARCEL_LAND_USE.PARCEL_INT_NUM AND COUNTY_CD='{0}' AND DISTRICT_CD='{1}' AND MUNICIPALITY_CD='{2}' AND COMMUNITY_CD='{3}'",
				EscapeSqlLiteral(m_strCountyNr), EscapeSqlLiteral(m_strDistrictNr), EscapeSqlLiteral(m_strMunicipalityNr), EscapeSqlLiteral(m_strCommunityNr));
			baseManager.Connection.Fill(sqlString, dTabParcelLandUse);

		}
	}
}
