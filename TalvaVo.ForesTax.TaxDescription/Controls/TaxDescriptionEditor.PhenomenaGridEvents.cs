/*
 * Event handlers for the editor's True DB Grid controls: they check cell and row edits against the
 * ForesTax dictionary tables, fill in keys for new rows, change the displayed text, attach
 * dropdown dictionaries as the cursor moves, and move focus between grids on Enter and Tab.
 * Per-cell checks run in BeforeColUpdate, whole-row checks and key assignment in BeforeUpdate, and
 * AfterUpdate or AfterDelete then renumber ranks or accept table changes. The handlers share the
 * readOnly flag, the msgBoxDlg warning dialog, the foresTaxDictDS dictionary data set and the
 * bound tables and views. IsEmpty, IsUnique and IsUniqueAS are row and column helpers at the end.
 */
using System;
using System.Windows.Forms;
using System.Data;
using TalvaVo.ComponentOne.Windows;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.Windows;
using TalvaVo.Windows.Components;

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
	/// <summary>
	/// Summary description for TaxDescriptionEditor.
	/// </summary>
	public partial class TaxDescriptionEditor : System.Windows.Forms.UserControl
	{
		//------------True DB Grid column definition-------------------

		#region True DB Grid column definition

		private void trueGridSubareaDesc_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
		{
			// Remembers the current column so that, when the row check fails, the cursor goes back
			// to the column the user was editing.
			int jump = trueGridSubareaDesc.Col;
			// A false result from CheckGridSubareaDesc cancels the row commit, so the edit stays
			// pending in the grid.
			if(!CheckGridSubareaDesc())
			{
				e.Cancel = true;
				trueGridSubareaDesc.Col = jump;
				trueGridSubareaDesc.Select();
			}
		}

		/// <summary>
		/// Checks the current site type row by walking columns 0 to 10 and looking up each non-null
		/// value of a column that has a dictionary. Columns 3 and 10 take the default branch and
		/// are not checked. At the first code with no match it shows that column's warning and
		/// returns false, so one check shows at most one warning. It returns true when every mapped
		/// value is found or null.
		/// </summary>
		private bool CheckTrueGridSiteTypeDesc()
		{
			C1.Win.C1TrueDBGrid.C1DataColumnCollection dbColl = trueGridSiteTypeDesc.Columns;
			string msg = String.Empty;
			string dbTable, colName;
			for(int i = 0; i <= 10; i++)
			{
				// Null cells are skipped, so empty fields pass and only codes that were entered
				// must exist in a dictionary.
				if(dbColl[i].Value != DBNull.Value)
				{
					switch(i)
					{
                        case 0:
                            msg = "Nieprawidłowy kod wariantu uwilgotnienia!";
                            dbTable = "MOISTENING_DIC";
                            colName = "MOISTURE_CD";
                            break;

                        case 1:
                            msg = "Nieprawidłowy kod stanu siedliska!";
                            dbTable = "DEGRADATION_DIC";
                            colName = "DEGRADATION_CD";
                            break;

                        case 2:
                            msg = "Nieprawidłowy kod podtypu gleby!";
                            dbTable = "SOIL_SUBTYPE_DIC";
                            colName = "SOIL_SUBTYPE_CD";
                            break;

                        case 4:
                            msg = "Nieprawidłowy kod cechy gleby!";
                            dbTable = "SOIL_PEC_DIC";
                            colName = "SOIL_PEC_CD";
                            break;

                        case 5:
                            msg = "Nieprawidłowy kod makrorzeźby!";
                            dbTable = "RELIEF_DIC";
                            colName = "RELIEF_CD";
                            break;

                        case 6:
                            msg = "Nieprawidłowy kod położenia terenu!";
                            dbTable = "POSITION_DIC";
                            colName = "POSITION_CD";
                            break;

                        case 7:
                            msg = "Nieprawidłowy kod nachylenia!";
                            dbTable = "SLOPE_DIC";
                            colName = "SLOPE_CD";
                            break;

                        case 8:
                            msg = "Nieprawidłowy kod wystawy stoku!";
                            dbTable = "EXPOSURE_DIC";
                            colName = "EXPOSURE_CD";
                            break;

                        case 9:
                            msg = "Nieprawidłowy kod zbiorowiska roślinnego!";
                            dbTable = "PLANT_COMM_DIC";
                            colName = "PLANT_COMM_CD";
                            break;

                        // continue skips the lookup for columns that have no dictionary, and so
                        // dbTable and colName are never read unassigned.
                        default:
                            continue;
					}

					// A result of length zero means the code is missing; any number of matches
					// counts as valid here, while the per-cell checks below require exactly one.
					if(SelectFromForesTaxDictTable(dbTable, colName, ((string)dbColl[i].Text)).Length == 0)
					{
						msgBoxDlg.ShowWarning(msg);
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Same row guard as the subarea grid, except that the grid gets focus before the column is
		/// restored.
		/// </summary>
		private void trueGridSiteTypeDesc_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
		{
			int jump = trueGridSiteTypeDesc.Col;
			if(!CheckTrueGridSiteTypeDesc())
			{
				e.Cancel = true;
				trueGridSiteTypeDesc.Select();
				trueGridSiteTypeDesc.Col = jump;
			}
		}

		/// <summary>
		/// RecalculatePhenRankOrder renumbers the rank order after a phenomena row is deleted or
		/// committed.
		/// </summary>
		private void trueGridArodPhenomena_AfterDelete(object sender, EventArgs e)
		{
			RecalculatePhenRankOrder();
		}

		private void trueGridArodPhenomena_AfterUpdate(object sender, EventArgs e)
		{
			RecalculatePhenRankOrder();
		}

		/// <summary>
		/// After column 4 is edited, its value is copied into the column that belongs to the row's
		/// phenomenon kind: column 3 for the plant dictionary phenomenon, column 2 for the tree
		/// species phenomenon. Other phenomenon codes get no copy. Blank or whitespace-only input
		/// becomes DBNull first, so the copied value is null and not an empty string.
		/// </summary>
		private void trueGridArodPhenomena_AfterColUpdate(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			C1.Win.C1TrueDBGrid.C1DataColumnCollection dbColl = trueGridArodPhenomena.Columns;
			string str = e.Column.DataColumn.Text.Trim();
			if(e.ColIndex == 4)
			{
				//sprawdz kod pusty
				if(str.Length == 0)
				{
					e.Column.DataColumn.Value = DBNull.Value;
				}

				int r = trueGridArodPhenomena.Row;
				// The meaning of column 4 depends on the phenomenon code, which is read from
				// column 1 of the current row.
				object objVal = dbColl[1].CellValue(r);
				if(objVal != DBNull.Value)
				{
					string phCD = ((string) objVal).Trim();
					if(phCD.Equals(PHENOMENA_CD_PLANT_DIC))
					{
						dbColl[3].Value = e.Column.DataColumn.Value;
						return;
					}
					
					if(phCD.Equals(PHENOMENA_CD_TREE_SPECIES))
					{
						dbColl[2].Value = e.Column.DataColumn.Value;
					}
				}
			}
		}

		/// <summary>
		/// Per-cell checks before a value is written to the phenomena row. Code columns 1 and 6
		/// must match exactly one dictionary entry, area column 7 must parse as a positive double
		/// and count column 8 as a positive integer. Any failure shows a warning, cancels the
		/// update and puts focus back on that column.
		/// </summary>
		private void trueGridArodPhenomena_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
		{
			object objVal = e.Column.DataColumn.Value;
			if(objVal != DBNull.Value)
			{
				string str;
				switch(e.ColIndex)
				{
					case 1:		// kod osobliwosci
						str = ((string)objVal).Trim();
						// The blank test uses the trimmed value but the lookup uses the raw one;
						// input made only of whitespace passes without a lookup.
						if((str.Length > 0) && (SelectFromForesTaxDictTable("PHENOMENA_DIC", "PHENOMENA_CD", ((string)objVal)).Length != 1))
						{
							msgBoxDlg.ShowWarning("Nieznany kod osobliwości!");
							e.Cancel = true;
						}
						break;

					case 6:		// kod lokalizacji
						str = ((string)objVal).Trim();
						if((str.Length > 0) && (SelectFromForesTaxDictTable("LOCATION_DIC", "LOCATION_CD", ((string)objVal)).Length != 1))
						{
							msgBoxDlg.ShowWarning("Nieznany kod Lokalizacji!");
							e.Cancel = true;
						}
						break;

					case 7:		// powierzchnia
						str = (string)objVal;
						if(str.Trim().Length > 0)
						{
							try
							{
								// Double.Parse follows the current culture, so the accepted
								// decimal separator depends on the regional settings. A value such
								// as 0 fails the positivity check, while text that cannot be
								// parsed throws and gets the format warning.
								Double d = Double.Parse(str);
								if(d <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Powierzchnia!");
									e.Cancel = true;
								}
							}
							catch(Exception)
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Powierzchnia!");
								e.Cancel = true;
							}
						}
						else if(str.Length > 0)
						{
							// Input made only of whitespace is stored as DBNull and is not
							// rejected.
							e.Column.DataColumn.Value = DBNull.Value;
						}
						break;

					case 8:		// liczba
						str = (string)objVal;
						if(str.Trim().Length > 0)
						{
							try
							{
								// Int32.Parse also throws on overflow, for example 3000000000,
								// which ends in the same format warning.
								int i = Int32.Parse(str);
								if(i <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Liczba!");
									e.Cancel = true;
								}
							}
							catch(Exception)
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Liczba!");
								e.Cancel = true;
							}
						}
						else if(str.Length > 0)
						{
							e.Column.DataColumn.Value = DBNull.Value;
						}
						break;
				}
			}
			// The focus reset runs after the switch, so every cancelled path returns the user to
			// the edited column.
			if(e.Cancel)
			{
				trueGridArodPhenomena.Select();
				trueGridArodPhenomena.Col = e.ColIndex;
			}
		}

		/// <summary>
		/// Row check before a phenomena row is committed. It requires a phenomenon code, checks
		/// column 4 against the dictionary chosen by that code and, for a new record, assigns the
		/// key in column 0.
		/// </summary>
		private void trueGridArodPhenomena_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
		{
			C1.Win.C1TrueDBGrid.C1DataColumnCollection dbColl = trueGridArodPhenomena.Columns;
			// A row without a phenomenon code is rejected at once and focus goes to column 1;
			// nothing else is checked.
			if(dbColl[1].Value == DBNull.Value)
			{
				e.Cancel = true;
				msgBoxDlg.ShowWarning("Brak kodu osobliwości przyrodniczej!");
				trueGridArodPhenomena.Select();
				
				trueGridArodPhenomena.Col = 1;
				return;
			}

			if(dbColl[4].Value != DBNull.Value)
			{
				object phValue = dbColl[1].Value;
				object spValue = dbColl[4].Value;
				if(phValue != DBNull.Value)
				{
					string phCD = ((string)phValue).Trim();
					DataTable dTabSp = null;
					string selectStr = String.Empty;
					string errMsg = String.Empty;
					// Single quotes are doubled so the value can sit inside the quoted literal of
					// the DataTable.Select filter; for example O'x becomes O''x.
					string spFilterValue = spValue.ToString().Replace("'", "''");

					if(phCD.Equals(PHENOMENA_CD_PLANT_DIC))
					{
						dTabSp = foresTaxDictDS.DataSet.Tables["PLANT_DIC"];
						selectStr = String.Format("PLANT_CD='{0}'", spFilterValue);
						errMsg = "Nieodpowiedni kod gatunku rośliny!";
					}
					else if(phCD.Equals(PHENOMENA_CD_TREE_SPECIES))
					{
						dTabSp = foresTaxDictDS.DataSet.Tables["TREE_SPECIES"];
						selectStr = String.Format("SPECIES_CD='{0}'", spFilterValue);
						errMsg = "Nieodpowiedni kod gatunku drzewa!";
					}

					// For a phenomenon that is neither the plant one nor the tree species one,
					// dTabSp stays null and column 4 is not checked.
					if(dTabSp != null)
					{
						DataRow[] rows = dTabSp.Select(selectStr);
						// An unknown species code is cleared and the column redrawn before
						// cancelling, so the user sees an empty cell to fill in again.
						if(rows.Length == 0)
						{
							dbColl[4].Value = DBNull.Value;
							trueGridArodPhenomena.RefreshCol(4);
							e.Cancel = true;
							msgBoxDlg.ShowWarning(errMsg);
							trueGridArodPhenomena.Select();
							trueGridArodPhenomena.Col = 4;
						}
					}
				}
			}

			// The key is assigned only while the current record is the grid's new-record row.
			if(trueGridArodPhenomena.AddNewMode == C1.Win.C1TrueDBGrid.AddNewModeEnum.AddNewCurRecord)
			{
				int rowCount = dTabArodPhenomena.Rows.Count;
				if(rowCount > 0)
				{
					// The new key is one more than column 0 of the table's last row, so a last key
					// of 7 gives 8; an empty table starts at 1. The cast requires that value to be
					// an int.
					dbColl[0].Value = (int)dTabArodPhenomena.Rows[rowCount - 1][0] + 1;
				}
				else
				{
					dbColl[0].Value = 1;
				}
			}
		}

		/// <summary>
		/// Column 0 shows the row position plus one and not the stored key, so row 0 reads 1 and
		/// row 1 reads 2; an empty cell stays blank. Column 4 shows the text of column 3 for the
		/// plant phenomenon and of column 2 for the tree species phenomenon; for other phenomena it
		/// shows its own text.
		/// </summary>
		private void trueGridArodPhenomena_FormatText(object sender, C1.Win.C1TrueDBGrid.FormatTextEventArgs ea)
		{
			if(ea.ColIndex == 0)
			{
				if(ea.Value.Length > 0)
				{
					ea.Value = (ea.Row + 1).ToString();
				}
			}
			else if(ea.ColIndex == 4)
			{
				object objVal = trueGridArodPhenomena.Columns[1].CellValue(ea.Row);
				if(objVal != DBNull.Value)
				{
					string phCD = ((string)objVal).Trim();
					if(phCD.Equals(PHENOMENA_CD_PLANT_DIC))
					{
						ea.Value = trueGridArodPhenomena.Columns[3].CellText(ea.Row);
						return;
					}
					else if(phCD.Equals(PHENOMENA_CD_TREE_SPECIES))
					{
						ea.Value = trueGridArodPhenomena.Columns[2].CellText(ea.Row);
					}
				}
			}
		}

		/// <summary>
		/// Runs when the cursor enters a column and either attaches the matching dropdown
		/// dictionary or moves the cursor on. Column 0 is skipped to column 1. Column 1 gets the
		/// phenomena dictionary and column 6 the location dictionary. The dictionary for column 4
		/// depends on the row's phenomenon.
		/// </summary>
		private void trueGridArodPhenomena_RowColChange(object sender, C1.Win.C1TrueDBGrid.RowColChangeEventArgs ea)
		{
			int newCol = trueGridArodPhenomena.Col;
			
			if(newCol == 0)
			{
				trueGridArodPhenomena.Col = 1;
				return;
			}
			else if(newCol == 1)
			{
				SetArodPhenomenaColumnDictionary(newCol, foresTaxDictDS.DataSet.Tables["PHENOMENA_DIC"], "PHENOMENA_NR", "PHENOMENA_CD", "PHENOMENA_NAME");
				return;
			}
			else if(newCol == 4)
			{
				string dictName = String.Empty;
				string valCol = String.Empty;
				string displCol = String.Empty;
				string names = String.Empty;
				// If column 1 of the current row is null, nothing changes and column 4 keeps
				// whatever dropdown it had.
				object objVal = trueGridArodPhenomena.Columns[1].CellValue(trueGridArodPhenomena.Row);
				if(objVal != DBNull.Value)
				{
					string phCD = ((string)objVal).Trim();
					if(phCD.Equals(PHENOMENA_CD_PLANT_DIC))
					{
						dictName = "PLANT_DIC";
						valCol = "PLANT_NR";
						displCol = "PLANT_CD";
						names = "PLANT_NAME";
					}
					else if(phCD.Equals(PHENOMENA_CD_TREE_SPECIES))
					{
						dictName = "TREE_SPECIES";
						valCol = "BUL_SPECIES_NR";
						displCol = "SPECIES_CD";
						names = "SPECIES_NAME";
					}

					if(dictName != String.Empty)
					{
						SetArodPhenomenaColumnDictionary(newCol, foresTaxDictDS.DataSet.Tables[dictName], valCol, displCol, names);
						return;
					}
					else
					{
						// The phenomenon has no species dictionary, so the dropdown is removed and
						// the cursor skips column 4.
						trueGridArodPhenomena.Columns[4].DropDown = null;
						// Comparing with LastCol shows the direction of travel: moving right from
						// column 3 lands on 5, and moving left from 5 lands on 1.
						if(newCol > ea.LastCol)
						{
							trueGridArodPhenomena.Col = 5;
							return;
						}
						else if(newCol < ea.LastCol)
						{
							trueGridArodPhenomena.Col = 1;
							return;
						}
					}
				}
			}
			else if(newCol == 6)
			{
				SetArodPhenomenaColumnDictionary(newCol, foresTaxDictDS.DataSet.Tables["LOCATION_DIC"], "LOCATION_NR", "LOCATION_CD", "LOCATION_NAME");
			}
		}

		/// <summary>
		/// After code columns 1, 2 or 6 of the special area grid are edited, a value made only of
		/// whitespace becomes DBNull, so later null checks treat it as empty.
		/// </summary>
		private void trueGridArodSpecAreaSparea_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			if(!readOnly)
			{
				if((e.ColIndex >= 1 && e.ColIndex <= 2) || e.ColIndex == 6)
				{
					object objVal = e.Column.DataColumn.Value;
					if(objVal != DBNull.Value)
					{
						if(objVal.ToString().Trim().Length == 0)
						{
							e.Column.DataColumn.Value = DBNull.Value;
						}
					}
				}
			}
		}

		private void trueGridArodSpecAreaSparea_AfterDelete(object sender, EventArgs e)
		{
			// AcceptChanges removes deleted rows from the table and marks changed rows unchanged;
			// the grid is then redrawn to match.
			dTabArodSpecAreaSparea.AcceptChanges();
			this.trueGridArodSpecAreaSparea.Refresh();
		}

		private void trueGridArodSpecAreaSparea_AfterUpdate(object sender, EventArgs e)
		{
			dTabArodSpecAreaSparea.AcceptChanges();
			this.trueGridArodSpecAreaSparea.Refresh();
		}

		/// <summary>
		/// Per-cell checks for the special area grid, in the same pattern as the phenomena grid.
		/// Codes in columns 1, 2 and 6 must match exactly one dictionary entry. Columns 3 (area), 4
		/// (count) and 7 (age) must be positive numbers. Column 5 has no case and is not checked.
		/// </summary>
		private void trueGridArodSpecAreaSparea_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
		{
			object objVal = e.Column.DataColumn.Value;
			if(objVal != DBNull.Value)
			{
				string str;
				switch(e.ColIndex)
				{
					case 1:		// kod powierzchni
						str = ((string)objVal).Trim();
						if((str.Length > 0) && (SelectFromForesTaxDictTable("SPECIALAREA_DIC", "SPECIAL_AREA_CD", ((string)objVal)).Length != 1))
						{
							msgBoxDlg.ShowWarning("Nieznany kod powierzchni!");
							e.Cancel = true;
						}
						break;

					case 2:		// kod lokalizacji
						str = ((string)objVal).Trim();
						if((str.Length > 0) && (SelectFromForesTaxDictTable("LOCATION_DIC", "LOCATION_CD", ((string)objVal)).Length != 1))
						{
							msgBoxDlg.ShowWarning("Nieznany kod Lokalizacji!");
							e.Cancel = true;
						}
						break;

					case 3:		// powierzchnia
						str = (string)objVal;
						if(str.Trim().Length > 0)
						{
							try
							{
								Double d = Double.Parse(str);
								if(d <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Powierzchnia!");
									e.Cancel = true;
								}
							}
							catch(Exception)
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Powierzchnia!");
								e.Cancel = true;
							}
						}
						else if(str.Length > 0)
						{
							e.Column.DataColumn.Value = DBNull.Value;
						}
						break;

					case 4:		// liczba stojąca / leżąca
						str = (string)objVal;
						if(str.Trim().Length > 0)
						{
							try
							{
								int i = Int32.Parse(str);
								if(i <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Liczba!");
									e.Cancel = true;
								}
							}
							catch(Exception)
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Liczba!");
								e.Cancel = true;
							}
						}
						else if(str.Length > 0)
						{
							e.Column.DataColumn.Value = DBNull.Value;
						}
						break;

					case 6:		// kod gatunku
						str = ((string)objVal).Trim();
						if((str.Length > 0) && (SelectFromForesTaxDictTable("TREE_SPECIES", "SPECIES_CD", ((string)objVal)).Length != 1))
						{
							msgBoxDlg.ShowWarning("Nieznany kod gatunku!");
							e.Cancel = true;
						}
						break;

					case 7:		// wiek
						str = (string)objVal;
						if(str.Trim().Length > 0)
						{
							try
							{
								int i = Int32.Parse(str);
								if(i <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Wiek!");
									e.Cancel = true;
								}
							}
							catch(Exception)
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Wiek!");
								e.Cancel = true;
							}
						}
						else if(str.Length > 0)
						{
							e.Column.DataColumn.Value = DBNull.Value;
						}
						break;
				}
			}
			if(e.Cancel)
			{
				trueGridArodSpecAreaSparea.Select();
				trueGridArodSpecAreaSparea.Col = e.ColIndex;
			}
		}

		/// <summary>
		/// Row check for the special area grid, skipped when the editor is read-only. A species
		/// code in column 6 is required whenever column 7 has a value. A new row either continues
		/// the previous area group or starts a new one, and column 1 is then required.
		/// </summary>
		private void trueGridArodSpecAreaSparea_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
		{
			if(!readOnly)
			{
				C1.Win.C1TrueDBGrid.C1DataColumnCollection dbColl = trueGridArodSpecAreaSparea.Columns;
				// jeżeli dla powierzchni zaznaczono typowy gatunek - KOD gatunku musi być obowiązkowo
				if((dbColl[7].Value != DBNull.Value) && (dbColl[6].Value == DBNull.Value))
				{
					e.Cancel = true;
					msgBoxDlg.ShowWarning("Brak kodu gatunku!");
					trueGridArodSpecAreaSparea.Select();
					
					trueGridArodSpecAreaSparea.Col = 6;
					return;
				}
		
				if(trueGridArodSpecAreaSparea.AddNewMode == C1.Win.C1TrueDBGrid.AddNewModeEnum.AddNewCurRecord)
				{
					// Checks whether any of columns 1 to 4 was filled; when all are empty, the new
					// row continues the previous group.
					bool exists = false;
					for(int i = 1; i <= 4; i++)
					{
						if(dbColl[i].Value != DBNull.Value)
						{
							exists = true;
							break;
						}
					}
					if(!exists && dViewArodSpecAreaSparea.Count > 1)
					{
						// Count - 2 skips the view's last entry, taken here to be the row being
						// added; with 3 entries it reads index 1. Columns 0 to 4 are copied and
						// column 5 becomes that row's value plus one, so column 0 names the group
						// and column 5 numbers rows within it.
						DataRowView lastDView = dViewArodSpecAreaSparea[dViewArodSpecAreaSparea.Count - 2];
						for(int i = 0; i <= 4; i++)
						{
							dbColl[i].Value = lastDView[i];
						}
						dbColl[5].Value = (int)lastDView[5] + 1 ;
					}
					else if(dbColl[0].Value == DBNull.Value)
					{
						// Area data was typed but no group number was given, so a new group opens:
						// column 0 is the previous row's group plus one, or 1 when there is no
						// previous row, and column 5 restarts at 1.
						if(dViewArodSpecAreaSparea.Count > 1)
						{
							DataRowView lastDView = dViewArodSpecAreaSparea[dViewArodSpecAreaSparea.Count - 2];
							dbColl[0].Value = (int)lastDView[0] + 1 ;
						}
						else
						{
							dbColl[0].Value = 1;
						}
						dbColl[5].Value = 1;
					}
				}

				// This runs after the copy, so a row that took its code from the previous row
				// passes.
				if(dbColl[1].Value == DBNull.Value)
				{
					e.Cancel = true;
					msgBoxDlg.ShowWarning("Brak kodu dla powierzchni!");
					trueGridArodSpecAreaSparea.Col = 1;
					trueGridArodSpecAreaSparea.Select();
				}
			}
		}

		/// <summary>
		/// In split 0, a row whose column 0 equals that of the row above has its text drawn in the
		/// background color, so group fields appear only on the first row of each group. For group
		/// values 1, 1, 2 only the second row is hidden. Row 0 has no row above and is always
		/// drawn.
		/// </summary>
		private void trueGridArodSpecAreaSparea_FetchCellStyle(object sender, C1.Win.C1TrueDBGrid.FetchCellStyleEventArgs e)
		{
			if(e.Split == 0)
			{
				int prevRow = e.Row - 1;
				if(prevRow >= 0)
				{
					C1.Win.C1TrueDBGrid.C1DataColumn dbColumn = trueGridArodSpecAreaSparea.Columns[0];
					object objVal = dbColumn.CellValue(e.Row);
					if(objVal != DBNull.Value && objVal.ToString().Length != 0)
					{
						if((int) dbColumn.CellValue(e.Row) == (int) dbColumn.CellValue(prevRow))
						{
							e.CellStyle.ForeColor = e.CellStyle.BackColor;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the index of the first visible display column in split 0 whose BackColor equals
		/// BackColor2, or -1 when there is none.
		/// </summary>
		private int trueGridFirstCol(C1.Win.C1TrueDBGrid.C1TrueDBGrid trueDbGrid)
		{
			return trueGridFirstCol(trueDbGrid, 0);
		}

		private int trueGridFirstCol(C1.Win.C1TrueDBGrid.C1TrueDBGrid trueDbGrid, int splitIndex)
		{
			C1.Win.C1TrueDBGrid.C1DisplayColumnCollection displColl = trueDbGrid.Splits[splitIndex].DisplayColumns;
			for(int i = 0; i < displColl.Count; i++)
			{
				if(displColl[i].Visible && displColl[i].Style.BackColor == displColl[i].Style.BackColor2)
				{
					return i;
				}
			}

			return -1;
		}

		private void trueGridArodSpecAreaSparea_RowColChange(object sender, C1.Win.C1TrueDBGrid.RowColChangeEventArgs e)
		{
			if(!readOnly)
			{
				int newCol = trueGridArodSpecAreaSparea.Col;
				if(newCol == 0)
				{
					// The cursor is kept out of column 0 and sent to the column that
					// trueGridFirstCol picks.
					trueGridArodSpecAreaSparea.Col = trueGridFirstCol(trueGridArodSpecAreaSparea);
				}
				else
				{
					// Any other column gets its dropdown dictionary from
					// SetArodSpecSpareaColumnDict.
					SetArodSpecSpareaColumnDict(newCol);
				}
			}
		}

		// key down "trueGridSubareaDesc"
		private void trueGridSubareaDesc_KeyDown(object sender, KeyEventArgs e)
		{
			// Works only when the editor is editable. Enter passes dropdown input through
			// replaceNumber. On column 9 it checks and commits the row, then moves to the site
			// type grid, or to the storey species grid when site type is hidden. Alt+Down on
			// columns 1, 2 and 7 opens the matching pop-up editors. Tab commits and moves forward;
			// Shift+Tab moves to the land use grid.
			if(!readOnly)
			{
				if(e.KeyCode == Keys.Return)
				{
					{
						C1.Win.C1TrueDBGrid.C1TrueDBGrid trueDbGrid = (C1.Win.C1TrueDBGrid.C1TrueDBGrid)sender;
						// Col is a position among the current split's display columns, so it is
						// mapped through that display column to its index in Columns, because the
						// two orders can differ.
						int col = trueDbGrid.Columns.IndexOf(trueDbGrid.Splits[trueDbGrid.SplitIndex].DisplayColumns[trueDbGrid.Col].DataColumn);
						
						if(trueDbGrid.Columns[col].DropDown != null)
						{
							replaceNumber(trueDbGrid, col);
						}

						int actCol = trueGridSubareaDesc.Col;
						if(actCol == 9)
						{
							// A failed check leaves the row uncommitted and focus in this grid;
							// e.Handled stays false.
							if(!CheckGridSubareaDesc())
							{
								trueGridSubareaDesc.Select();
								return;
							}

							trueGridSubareaDesc.UpdateData();

							if(trueGridSiteTypeDesc.Visible == true)
							{
								trueGridSiteTypeDesc.Select();
								trueGridSiteTypeDesc.Col = 0;
							}
							else
							{
								trueGridArodStoreySpecies.Select();
								trueGridArodStoreySpecies.Col = 0;
							}
							
							// Marking the key as handled stops the grid's own Enter processing
							// once focus has moved.
							e.Handled = true;
						}
					}
				}
				else if(e.Alt && e.KeyCode == Keys.Down)
				{
					switch(trueGridSubareaDesc.Col)
					{
						case 1:
							ShowSubareaArodCategory();
							break;

						case 2:
							ShowSubareaArodStandPec();
							break;

						case 7:
							ShowSiteTypeArodGoal();
							break;
					}
				}
				else if(e.KeyCode == Keys.Tab)
				{
					trueGridSubareaDesc.UpdateData();
					if(!e.Shift)
					{
						if(trueGridSiteTypeDesc.Visible == true)
						{
							trueGridSiteTypeDesc.Select();
							trueGridSiteTypeDesc.Col = 0;
						}
						else
						{
							trueGridArodStoreySpecies.Select();
							trueGridArodStoreySpecies.Col = 0;
							trueGridArodStoreySpecies.Row = 0;
						}
					}
					else
					{
						trueGridArodLandUse.Select();
						trueGridArodLandUse.Col = 0;
						trueGridArodLandUse.Row = 0;
					}
					e.Handled = true;
				}
			}
		}

		// key down "trueGridSiteTypeDesc"
		private void trueGridSiteTypeDesc_KeyDown(object sender, KeyEventArgs e)
		{
			// On Enter, the last column is 9 when m_showHabitatDesc is set and 8 otherwise. On
			// that column the row is checked and committed and focus moves to the storey species
			// grid. Alt+Down on column 3 opens the soil pop-up.
			if(!readOnly)
			{
				if(e.Alt && e.KeyCode == Keys.Down)
				{
					if(trueGridSiteTypeDesc.Col == 3)
					{
						ShowSiteTypeArodSoil();
					}
				}
				else if(e.KeyCode == Keys.Return)
				{
					C1.Win.C1TrueDBGrid.C1TrueDBGrid trueDbGrid = (C1.Win.C1TrueDBGrid.C1TrueDBGrid)sender;
					// Unlike the subarea handler, Col is used directly as the index into Columns.
					if(trueDbGrid.Columns[trueDbGrid.Col].DropDown != null)
					{
						replaceNumber(trueDbGrid, trueDbGrid.Col);
					}
					
					if(m_showHabitatDesc && trueGridSiteTypeDesc.Col == 9 || !m_showHabitatDesc && trueGridSiteTypeDesc.Col == 8 )
					{
						if(!CheckTrueGridSiteTypeDesc())
						{
							trueGridSiteTypeDesc.Select();
							return;
						}
												
						trueGridSiteTypeDesc.UpdateData();

						// SplitIndex is reset to 0 so the cursor lands at the very start of the
						// storey species grid.
						trueGridArodStoreySpecies.SplitIndex = 0;
						trueGridArodStoreySpecies.Select();
						trueGridArodStoreySpecies.Col = 0;
						trueGridArodStoreySpecies.Row = 0;
						e.Handled = true;
					}
				}
				else if(e.KeyCode == Keys.Tab)
				{
					// Tab commits first; forward goes to storey species and Shift+Tab back to the
					// subarea grid.
					trueGridSiteTypeDesc.UpdateData();
					if(!e.Shift)
					{
						trueGridArodStoreySpecies.SplitIndex = 0;
						trueGridArodStoreySpecies.Select();
						trueGridArodStoreySpecies.Col = 0;
						trueGridArodStoreySpecies.Row = 0;
					}
					else
					{
						trueGridSubareaDesc.Select();
						trueGridSubareaDesc.Col = 0;
					}
					e.Handled = true;
				}
			}
		}

		// subarea arod category
		private void trueGridSubareaArodCategory_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			// A category code made only of whitespace is stored as DBNull, so the row check below
			// deletes that row.
			if(!readOnly)
			{
				object objVal = e.Column.DataColumn.Value;
				if(objVal != DBNull.Value)
				{
					if(((string)objVal).Trim().Length == 0)
					{
						objVal = DBNull.Value;
						e.Column.DataColumn.Value = DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// A non-empty code that DataView.Find cannot locate in the view's sort key is rejected. A
		/// null or blank code removes the row and accepts the change, so empty rows do not stay in
		/// the category table.
		/// </summary>
		private void trueGridSubareaArodCategory_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
		{
			object objVal = trueGridSubareaArodCategory.Columns[0].Value;
			if(objVal != DBNull.Value)
			{
				string acCode = ((string)objVal).Trim();
				if(acCode.Length > 0)
				{
					if(dViewSubareaArodCategoryDict.Find(objVal) == -1)
					{
						e.Cancel = true;
						msgBoxDlg.ShowWarning("Niepoprawny kod kategorii ochrony!");
						trueGridSubareaArodCategory.Select();
					}
				}
				else
				{
					objVal = DBNull.Value;
				}
			}
			
			// Reached with DBNull both when the cell was null and when it held only whitespace; a
			// cancelled unknown code keeps its value and is not deleted.
			if(objVal == DBNull.Value)
			{
				trueGridSubareaArodCategory.Delete();
				dTabSubareaArodCategory.AcceptChanges();
			}
		}

		/// <summary>
		/// Escape closes the pop-up through HideSubareaArodCategory(true). Enter with any modifier
		/// key also closes it. Plain Enter closes it only when CheckPopTrueGridClose agrees, after
		/// the table changes are accepted.
		/// </summary>
		private void trueGridSubareaArodCategory_KeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				// no changes
				case Keys.Escape:
					HideSubareaArodCategory(true);
					break;

				case Keys.Return:
					C1.Win.C1TrueDBGrid.C1TrueDBGrid trueDbGrid = (C1.Win.C1TrueDBGrid.C1TrueDBGrid)sender;
					if(trueDbGrid.Columns[trueDbGrid.Col].DropDown != null)
					{
						replaceNumber(trueDbGrid, trueDbGrid.Col);
					}
					if(e.Modifiers != Keys.None)
					{
						HideSubareaArodCategory(true);
					}
					else if(CheckPopTrueGridClose(trueGridSubareaArodCategory, dTabSubareaArodCategory.Rows.Count))
					{
						dTabSubareaArodCategory.AcceptChanges();
						HideSubareaArodCategory(true);
					}
					break;
			}
		}

		/// <summary>
		/// When focus leaves the pop-up, an unknown code is cleared, then the pop-up is hidden with
		/// false.
		/// </summary>
		private void trueGridSubareaArodCategory_Leave(object sender, System.EventArgs e)
		{
			object objVal = trueGridSubareaArodCategory.Columns[0].Value;
			if(objVal != DBNull.Value)
			{
				string acCode = ((string)objVal).Trim();
				if(acCode.Length > 0)
				{
					if(dViewSubareaArodCategoryDict.Find(objVal) == -1)
					{
						trueGridSubareaArodCategory.Columns[0].Value = DBNull.Value;
					}
				}
				else
				{
					objVal = DBNull.Value;
				}
			}

			HideSubareaArodCategory(false);
		}

		/// <summary>
		/// Enter in split 1 drives row entry. On column 6, when split 0 from its first column and
		/// split 1 from column 6 are empty in the current row, the row is committed and the cursor
		/// goes to split 0, column 0 of the next row. On column 7 it commits and goes to column 6
		/// of split 1 on the next row, so several species lines can be typed with Enter.
		/// </summary>
		private void trueGridArodSpecAreaSparea_KeyDown(object sender, KeyEventArgs e)
		{
			if(!readOnly)
			{
				if(e.KeyCode == Keys.Return)
				{
					C1.Win.C1TrueDBGrid.C1TrueDBGrid trueDbGrid = (C1.Win.C1TrueDBGrid.C1TrueDBGrid)sender;
					if(trueDbGrid.Columns[trueDbGrid.Col].DropDown != null)
					{
						replaceNumber(trueDbGrid, trueDbGrid.Col);
					}						
					
					if(trueGridArodSpecAreaSparea.SplitIndex == 1)
					{
						if(trueGridArodSpecAreaSparea.Col == 6)
						{
							if(IsEmpty(trueGridArodSpecAreaSparea, 0, 0) && IsEmpty(trueGridArodSpecAreaSparea, 1, 6))
							{
								trueGridArodSpecAreaSparea.UpdateData();
								trueGridArodSpecAreaSparea.SplitIndex = 0;
								trueGridArodSpecAreaSparea.Col = 0;
								trueGridArodSpecAreaSparea.Row = trueGridArodSpecAreaSparea.Row + 1;
								e.Handled = true;
							}
						}
						else if(trueGridArodSpecAreaSparea.Col == 7)
						{
							trueGridArodSpecAreaSparea.UpdateData();
							trueGridArodSpecAreaSparea.SplitIndex = 1;
							trueGridArodSpecAreaSparea.Col = 6;
							trueGridArodSpecAreaSparea.Row = trueGridArodSpecAreaSparea.Row + 1;
							e.Handled = true;
						}
					}
				}
			}
		}

		#endregion True DB Grid column definition

		//									END OF
		//		 True DB Grid column definition
		//*************************************************************************

		private bool IsEmpty(C1.Win.C1TrueDBGrid.C1TrueDBGrid grid, int split, int column)
		{
			// Returns true when every display column of the split, from the given position to the
			// end, shows empty text in the current row. Columns are matched by name because
			// display order and Columns order can differ; for example, blank display columns 6 and
			// 7 of split 1 give true.
			C1.Win.C1TrueDBGrid.C1DisplayColumnCollection dispColl = grid.Splits[split].DisplayColumns;
			string colName = String.Empty;
			string strVal = String.Empty;
			int currRow = grid.Row;
			for(int i = column; i < dispColl.Count; i++)
			{
				colName = dispColl[i].Name;
				strVal = grid.Columns[colName].CellText(currRow);
				if(strVal.Length > 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Compares the string form of the column for each pair of non-deleted rows and returns
		/// false at the first repeat. DBNull gives an empty string, so two null values count as
		/// duplicates.
		/// </summary>
		private bool IsUnique(DataRowCollection rows, int column)
		{
			string str1, str2;
			for(int i = 0; i < rows.Count; i++)
			{
				if(rows[i].RowState != DataRowState.Deleted)
				{
					str1 = rows[i][column].ToString();
					for(int j = i+1; j < rows.Count; j++)
					{
						if(rows[j].RowState != DataRowState.Deleted)
						{
							str2 = rows[j][column].ToString();
							if(str1 == str2)
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns false when a value appears again after a different value came between, so equal
		/// values must lie next to each other among non-deleted rows. A, A, B passes; A, B, A fails
		/// at i=0, j=1, k=2.
		/// </summary>
		private bool IsUniqueAS(DataRowCollection rows, int column)
		{
			string str1, str2;
			for(int i = 0; i < rows.Count; i++)
			{
				if(rows[i].RowState != DataRowState.Deleted)
				{
					str1 = rows[i][column].ToString();
					for(int j = i+1; j < rows.Count; j++)
					{
						if(rows[j].RowState != DataRowState.Deleted)
						{
							if(str1 != rows[j][column].ToString())
							{
								for(int k = j+1; k < rows.Count; k++)
								{
									if(rows[k].RowState != DataRowState.Deleted)
									{
										str2 = rows[k][column].ToString();
										if(str1 == str2)
										{
											return false;
										}
									}
								}
							}
						}
					}
				}
			}
			return true;
		}
	}
}
