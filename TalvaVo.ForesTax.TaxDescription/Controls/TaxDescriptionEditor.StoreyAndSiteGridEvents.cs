/*
 * Event handlers for the tax description editor's grids: the storey-species grid, the cue grid,
 * the stand-feature, goal and soil pop-up grids, and the tab control. When a storey-species cell
 * commits, the site class is recalculated from species, age and height. A stand density is then
 * computed for every row that shares the current row's storey code and written to column 3 of
 * those rows in dTabArodStoreySpecies. Before a cell commits, its value is checked against a
 * dictionary table or parsed as a number, and a new row gets its rank order values. The pop-up
 * grids share one key flow: Enter validates and may delete or close, Escape clears and hides, and
 * Leave drops unknown codes. The readOnly flag blocks most edits.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using C1.Win.C1TrueDBGrid;
using TalvaVo.Windows.Components;
using TalvaVo.DBManager;
namespace TalvaVo.ForesTax.TaxDescription.Controls
{
	public partial class TaxDescriptionEditor : System.Windows.Forms.UserControl {

		/// <summary>
		/// Runs after a storey-species cell commits. Columns used: 0 storey code, 3 stand density,
		/// 4 species, 6 age, 8 height, 9 site class, 10 volume. The outer catch swallows every
		/// exception, so a failure anywhere leaves the grid as far as it got with no message.
		/// </summary>
		private void trueGridArodStoreySpecies_AfterColUpdate(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		{  string speciesCd;
			// Age and height stay 0 when their cells are blank or fail to parse, and the "> 0"
			// guards below then skip the calculation.
			int ageN=0;
			double heightN=0;
			try{
				// SITE_CLASS_CD
				if(e.ColIndex == 4 || e.ColIndex==6 || e.ColIndex==8)
				{	speciesCd=this.trueGridArodStoreySpecies.Columns[4].Text;
					// A parse failure is swallowed. If the age fails to parse, the height parse is
					// skipped too, so heightN stays 0.
					try
					{
						if (this.trueGridArodStoreySpecies.Columns[6].Text.Trim().Length  > 0)
							ageN= Int32.Parse(this.trueGridArodStoreySpecies.Columns[6].Text);
						if (this.trueGridArodStoreySpecies.Columns[8].Text.Trim().Length  > 0)
							heightN= Double.Parse(this.trueGridArodStoreySpecies.Columns[8].Text);
					}
					catch{}					
					// The site class is recalculated only when species, age and height are all
					// present. For example, age "60" with a blank height leaves column 9 as it
					// was.
					if(speciesCd.Length > 0 && ageN > 0 && heightN > 0)
					{	string calculatedSiteClassCd=TaxElementCalculator.CalculateSiteClass(
							baseManager,
							speciesCd,ageN,heightN);
						// An empty result from the calculator clears column 9 to DBNull, so no
						// earlier class is left behind.
						if(calculatedSiteClassCd.Length>0)
						   this.trueGridArodStoreySpecies.Columns[9].Text=calculatedSiteClassCd;
						else
							this.trueGridArodStoreySpecies.Columns[	9].Value=System.DBNull.Value;
					}
				}
				// POP_SPECIES_NUMBER
				if(e.ColIndex == 4 || e.ColIndex==6 || e.ColIndex==8 || e.ColIndex==10 || e.ColIndex == 9)
				{
					// This block also runs on edits to site class (9) and volume (10). Because it
					// runs after the first block, it reads the site class the first block may just
					// have written into column 9.
					double volumeN=0;
					speciesCd=this.trueGridArodStoreySpecies.Columns[4].Text;
					string siteClassCd=this.trueGridArodStoreySpecies.Columns[9].Text;
					// Age and height are parsed again here because the first block does not run
					// for columns 9 and 10.
					try
					{
						if (this.trueGridArodStoreySpecies.Columns[10].Text.Trim().Length  > 0)
							volumeN= Double.Parse(this.trueGridArodStoreySpecies.Columns[10].Text);
						if (this.trueGridArodStoreySpecies.Columns[6].Text.Trim().Length  > 0)
							ageN= Int32.Parse(this.trueGridArodStoreySpecies.Columns[6].Text);
						if (this.trueGridArodStoreySpecies.Columns[8].Text.Trim().Length  > 0)
							heightN= Double.Parse(this.trueGridArodStoreySpecies.Columns[8].Text);
					}
					catch{}
					// Density is computed only when all five inputs are present and the numbers
					// are positive.
					if(speciesCd.Length>0 && ageN>0 && heightN>0 && volumeN>0 && siteClassCd.Length>0)
					{
						// Rows whose storey code is one of these three values get no density
						// calculation.
						string rankCd =(string)this.trueGridArodStoreySpecies.Columns[0].Text;
						if(rankCd != "PRZES" && rankCd != "ZADRZEW" && rankCd != "ZAKRZEW")
						{	System.Data.DataTable tmpTaBArodStoreySpecies=this.dTabArodStoreySpecies.Copy();
							tmpTaBArodStoreySpecies.AcceptChanges();
							// A new row that is pending in the grid is not in the table yet, so an
							// empty row is appended to give the bookmark a slot in the copy.
							if(this.trueGridArodStoreySpecies.AddNewMode == AddNewModeEnum.AddNewPending)
								tmpTaBArodStoreySpecies.Rows.Add(new object[]{});
							// The copy's current row receives the parsed values, so the calculator
							// sees what the grid shows rather than what the bound row holds.
							if(this.trueGridArodStoreySpecies.Bookmark < tmpTaBArodStoreySpecies.Rows.Count)
							{
								tmpTaBArodStoreySpecies.Rows[trueGridArodStoreySpecies.Bookmark][10]=volumeN;
								tmpTaBArodStoreySpecies.Rows[trueGridArodStoreySpecies.Bookmark][6]=ageN;
								tmpTaBArodStoreySpecies.Rows[trueGridArodStoreySpecies.Bookmark][9]=siteClassCd;
								tmpTaBArodStoreySpecies.Rows[trueGridArodStoreySpecies.Bookmark][4]=speciesCd;
							}
							
							// These lines find the run of adjacent rows that share a storey code
							// in column 0. For example, with codes A, A, B, B, B and bookmark 3,
							// the run is rows 2 to 4.
							int index=trueGridArodStoreySpecies.Bookmark;
							int rangeStartIndex=index;
							int rangeEndIndex=index;
							// A blank storey code on the current row is resolved by walking up to
							// the nearest non-blank code, or to row 0. The run is then rebuilt
							// around that code.
							if(rankCd=="")
							{
								for(;rangeStartIndex!=0 &&trueGridArodStoreySpecies.Columns[0].CellText(rangeStartIndex)=="";rangeStartIndex--);
								rankCd=trueGridArodStoreySpecies.Columns[0].CellText(rangeStartIndex);
							}
							for(;rangeStartIndex!=0 && trueGridArodStoreySpecies.Columns[0].CellText(rangeStartIndex-1)==rankCd;rangeStartIndex--);
							for(;rangeEndIndex<trueGridArodStoreySpecies.RowCount-1 && trueGridArodStoreySpecies.Columns[0].CellText(rangeEndIndex+1)==rankCd;rangeEndIndex++);

							object standDensity;
							// If the run reaches past the copy's rows, the density is 0, which the
							// next check turns into DBNull.
							if(rangeStartIndex<tmpTaBArodStoreySpecies.Rows.Count && rangeEndIndex<tmpTaBArodStoreySpecies.Rows.Count)
								standDensity =TaxElementCalculator.CalculateStanddensity(
									baseManager,tmpTaBArodStoreySpecies,
									rangeStartIndex,rangeEndIndex,10,6,9,4);
							else
								standDensity=(double)0;
							// A zero density becomes DBNull, so the write below is skipped and the
							// rows keep their old density.
							if((double)standDensity == 0)
								standDensity = System.DBNull.Value;

							// This is the edited column's value before the density writes below.
							// The lines after those writes put it back into the grid (for volume
							// edits) and into the bound row.
							object oldStanding=e.Column.DataColumn.Value;
							if(standDensity != System.DBNull.Value && (double)standDensity > 0)
							{
								// The loop is bounded by the bound table's row count as well as
								// the run. A pending new row outside the table gets the density
								// only through grid column 3.
								for(int rowIterator=rangeStartIndex;rowIterator<=rangeEndIndex && rowIterator<this.dTabArodStoreySpecies.Rows.Count ;rowIterator++)
								{
									this.dTabArodStoreySpecies.Rows[rowIterator][3]=standDensity;
								}
								trueGridArodStoreySpecies.Columns[3].Value=standDensity;
								if(e.ColIndex == 10)
									trueGridArodStoreySpecies.Columns[e.ColIndex].Value = oldStanding;
								// It is assumed that at this moment volume of current cell is greater than zero.
								if(this.trueGridArodStoreySpecies.Bookmark < this.dTabArodStoreySpecies.Rows.Count)
									this.dTabArodStoreySpecies.Rows[trueGridArodStoreySpecies.Bookmark][e.ColIndex]=oldStanding;
							}
						}
					}
				}
			}
			catch{}		
		}

		/// <summary>
		/// Validates a storey-species cell before it commits. In read-only mode every edit is
		/// cancelled.
		/// </summary>
		private void trueGridArodStoreySpecies_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
		{
			if(readOnly)
			{
				e.Cancel = true;
				return;
			}
			// This is the value in the cell being committed, and it is what gets validated. Every
			// branch casts it to string.
			Object oldValue = e.Column.DataColumn.Value;
			// A DBNull value skips both the validation and the rank-order assignment below.
			if(oldValue != System.DBNull.Value)
			{
				string value;
				bool showError = false;
				// Code columns pass when blank after trimming, or when the dictionary lookup
				// returns exactly one row. Numeric columns must parse. A value made only of
				// whitespace is replaced by DBNull.
				switch(e.ColIndex)
				{
					case 0: // STOREY_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "STOREY_DIC";
							const string columnName = "STOREY_CD";
							// Zero matches and several matches both count as an error.
							showError = SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length != 1;
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Warstwy!");
						}
						break;
					case 1: // MIXTURE_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "MIXTURE_DIC";
							const string columnName = "MIXTURE_CD";
							showError = !( SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1 );
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Zmieszania!");
						}
						break;
					case 2: // DENSITY_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "DENSITY_DIC";
							const string columnName = "DENSITY_CD";
							showError = !(SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1) ;
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Zwarcia!");
						}
						break;
					case 3: // STANDDENSITY
						// Stand density is only checked for format; no range is enforced here.
						value = (string)oldValue;
						if( value.Trim().Length > 0 )
						{
							try
							{
								Double.Parse(value);
							}
							catch( Exception )
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Zadrzewienie!");
								showError = true;
							}
						}
						else
							if(value.Length > 0) // Whitespace disallowed.
							e.Column.DataColumn.Value = System.DBNull.Value;
						break;
					case 4: // SPECIES_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "TREE_SPECIES";
							const string columnName = "SPECIES_CD";
							showError = !(SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1);
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Gatunku!");
						}
						break;
					case 5: // PART_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "PART_DIC";
							const string columnName = "PART_CD";
							showError = !(SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1);
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Udziału!");
						}
						break;
					case 6: // STANDAGE
						value = (string)oldValue;
						if( value.Trim().Length > 0 )
						{
							try
							{
								// Age must be a positive whole number.
								int value2 = Int32.Parse( value );
								if(value2 <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Wiek!");
									showError = true;
								}
							}
							catch( Exception )
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Wiek!");
								showError = true;
							}
						}
						else
							if(value.Length > 0) // Whitespace disallowed.
							e.Column.DataColumn.Value = System.DBNull.Value;
						break;
					case 7: // STANDDIAM
						value = (string)oldValue;
						if( value.Trim().Length > 0 )
						{
							try
							{
								// Diameter is parsed as Int32, so it must be a positive whole
								// number.
								int value2 = Int32.Parse( value );
								if(value2 <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Pierśnica!");
									showError = true;
								}
							}
							catch( Exception )
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Pierśnica!");
								showError = true;
							}
						}
						else
							if(value.Length > 0) // Whitespace disallowed.
							e.Column.DataColumn.Value = System.DBNull.Value;
						break;
					case 8: // STANDHEIGHT
						value = (string)oldValue;
						if( value.Trim().Length > 0 )
						{
							try
							{
								// Height is also parsed as Int32 here, so it must be a positive
								// whole number when entered.
								int value2 = Int32.Parse( value );
								if(value2 <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Wysokość!");
									showError = true;
								}
							}
							catch( Exception )
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Wysokość!");
								showError = true;
							}
						}
						else
							if(value.Length > 0) // Whitespace disallowed.
							e.Column.DataColumn.Value = System.DBNull.Value;
						break;
					case 9: // SITE_CLASS_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "SITE_CLASS_DIC";
							const string columnName = "SITE_CLASS_CD";
							showError = !(SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1);
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Bonitacji!");
						}
						break;
					case 10: // POP_SPECIES_NUMBER
						value = (string)oldValue;
						if( value.Trim().Length > 0 )
						{
							try
							{
								// Volume may have a fraction but must be greater than zero.
								double val = Double.Parse( value );
								if(val <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Zasobność!");
									showError = true;
								}
							}
							catch( Exception )
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Zasobność!");
								showError = true;
							}
						}
						else
							if(value.Length > 0) // Whitespace disallowed.
							e.Column.DataColumn.Value = System.DBNull.Value;
						break;
					// Columns 11 and 12 fall through to the default case and are not validated.
					case 13: // TREE_STOCK_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "TREE_STOCK_DIC";
							const string columnName = "TREE_STOCK_CD";
							showError = !(SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1);
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Zagęszczenia!");
						}
						break;
					case 14: // SILV_QUALITY_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "SILV_QUALITY_DIC";
							const string columnName = "SILV_QUALITY_CD";
							showError = !(SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1);
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Jakości hodowlanej!");
						}
						break;
					case 15: // LOCATION_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "LOCATION_DIC";
							const string columnName = "LOCATION_CD";
							showError = !(SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1);
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Lokalizacji!");
						}
						break;
					case 16: // TECHN_QUALITY_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "TECHN_QUAL_DIC";
							const string columnName = "TECHN_QUALITY_CD";
							showError = !(SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1);
							if(showError)
								msgBoxDlg.ShowWarning("Nieznany kod dla Jakości technologicznej!");
						}
						break;
					default:
						break;
				}
				// On an error the commit is cancelled, and the current column and focus go back to
				// the rejected cell.
				if(showError)
				{
					e.Cancel = true;
					this.trueGridArodStoreySpecies.Col = e.ColIndex;
					trueGridArodStoreySpecies.Select();
					return;
				}
				// Rank orders are assigned only on a row being added, and only while
				// STOREY_RANK_ORDER is still null, which means at the first cell committed on the
				// new row.
				if(this.trueGridArodStoreySpecies.AddNewMode!= AddNewModeEnum.NoAddNew)
				{
					C1DataColumnCollection columns= this.trueGridArodStoreySpecies.Columns;
					if(columns["STOREY_RANK_ORDER"].Value == System.DBNull.Value)
					{
						int lastRowIndex;
						int rowCount=dViewArodStoreySpecies.Count;
						lastRowIndex = rowCount-1;
						object val;
						// If the first edit is in a storey column (0 to 3), or the view is empty,
						// a new storey starts. Its storey rank is the last row's rank plus 1 (1
						// for an empty view, 401 if the last row has none), and its species rank
						// is 1.
						if(e.ColIndex<=3 || rowCount == 0)
						{
							if(rowCount == 0)
								val=1;
							else
							{
								val=columns["STOREY_RANK_ORDER"].CellValue(lastRowIndex);
								if(val == System.DBNull.Value)
									val = 400;
								// The cast assumes the rank cell holds a boxed int.
								val=((int)val)+1;
							}
							columns["STOREY_RANK_ORDER"].Value=val;
							columns["SPECIES_RANK_ORDER"].Value=1;
						}
						else
						{
							// Otherwise the row joins the last row's storey: columns 0 to 3 and
							// the storey rank are copied, and the species rank is the last row's
							// plus 1 (1001 if it has none). For example, a last row with storey
							// rank 3 and species rank 2 gives 3 and 3.
							for(int i=0;i<=3;i++)
									columns[i].Value=columns[i].CellValue(lastRowIndex);
							columns["STOREY_RANK_ORDER"].Value = columns["STOREY_RANK_ORDER"].CellValue(lastRowIndex);

							val = columns["SPECIES_RANK_ORDER"].CellValue(lastRowIndex);
							if(val == System.DBNull.Value)
								val=1000;
							columns["SPECIES_RANK_ORDER"].Value=((int)val)+1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Row-level check on the cue grid: a row with no activity type in column 0 cannot be
		/// saved, and the cursor goes to column 0.
		/// </summary>
		private void trueGridArodCue_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
		{
			C1DataColumnCollection columns= this.trueGridArodCue.Columns;
  			if(columns[0].Value == System.DBNull.Value)
			{	
				e.Cancel=true;
				msgBoxDlg.ShowWarning("Brak rodzaju czynności!");
				trueGridArodCue.Col=0;
			}
			if(e.Cancel)
				trueGridArodCue.Select();
		}

		/// <summary>
		/// Validates a cue cell before it commits. Column 0 must match exactly one MEASURE row.
		/// Column 3 must be a positive number. Column 4 must be a whole number from 0 to 100, so
		/// "100" passes and "101" does not.
		/// </summary>
		private void trueGridArodCue_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
		{
			Object oldValue = e.Column.DataColumn.Value;
			if(oldValue != System.DBNull.Value)
			{
				string value;
				switch(e.ColIndex)
				{
					case 0: // MEASURE_CD
						value = ((string)oldValue).Trim();
						if( value.Length > 0 )
						{
							const string tableName = "MEASURE";
							const string columnName = "measure_cd";
							bool isCorrectElement = SelectFromForesTaxDictTable( tableName, columnName, (string)oldValue ).Length == 1;
							if(!isCorrectElement)
							{
								e.Cancel=true;
								msgBoxDlg.ShowWarning("Niepoprawny kod dla grupy czynności!");
							}
						}
						break;
					case 3: // P_MANAGEMENT_AREA
						value = (string)oldValue;
						if( value.Trim().Length > 0 )
						{
							try
							{
								double val = Double.Parse( value );
								if(val <= 0)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu Powierzchnia!");
									e.Cancel=true;
								}
							}
							catch( Exception )
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Powierzchnia!");
								e.Cancel=true;
							}
						}
						else
							if(value.Length > 0) // Whitespace disallowed.
							e.Column.DataColumn.Value = System.DBNull.Value;
						break;
					case 4: // P_BIG_WOOD
						value = (string)oldValue;
						if( value.Trim().Length > 0 )
						{
							try
							{
								int val = Int32.Parse( value );
								if(val < 0 || val > 100)
								{
									msgBoxDlg.ShowWarning("Niewłaściwa wartość w polu % grubizny!");
									e.Cancel=true;
								}
							}
							catch( Exception )
							{
								msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu % grubizny!");
								e.Cancel=true;
							}
						}
						else
							if(value.Length > 0) // Whitespace disallowed.
							e.Column.DataColumn.Value = System.DBNull.Value;
						break;
				}
			}
			// On any cancellation, the current column and focus return to the rejected cell.
			if(e.Cancel == true)
			{
				trueGridArodCue.Col=e.ColIndex;
				trueGridArodCue.Select();
			}
		}
		#region Subarea
		//===================================================================================
		private void trueGridSubareaDesc_ButtonClick(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			// In read-only mode, clicks on cell buttons do nothing.
			if(!this.readOnly)
			{
				switch(e.ColIndex)
				{
					case 1:
						ShowSubareaArodCategory();
						break;
					case 2:
						ShowSubareaArodStandPec();
						break;
					case 7:
						// When isGtdDict is set, no pop-up opens. Only a message box appears, and
						// only if gtdDictTab has no rows.
						if (!isGtdDict) ShowSiteTypeArodGoal(); else
						{
							if (this.gtdDictTab.Rows.Count == 0)
								System.Windows.Forms.MessageBox.Show("Zdefiniuj wartości w słowniku typów drzewostanu", "Bra pozycji w słowniku", MessageBoxButtons.OK);
						}
						break;
				}
			}
		}

		private void trueGridSubareaArodStandPec_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			if(!this.readOnly)
			{
				// Blank text becomes DBNull before replaceNumber runs on the column.
				object value = e.Column.DataColumn.Value;
				if(value != System.DBNull.Value && ((string)value).Trim().Length == 0)
				{
					value = System.DBNull.Value;
					e.Column.DataColumn.Value = System.DBNull.Value;
				}
				replaceNumber((C1TrueDBGrid)sender,e.ColIndex);
			}
		}

		private void trueGridSubareaArodStandPec_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape hides the pop-up first and then sets column 0 to an empty string.
			switch(e.KeyCode)
			{
				case Keys.Escape:
					HideSubareaArodStandPec(true);
					trueGridSubareaArodStandPec.Columns[0].Value = string.Empty;
					break;
				case Keys.Enter:
					// Enter with any modifier key hides the pop-up without validating.
					if(e.Modifiers != 0)
						HideSubareaArodStandPec(true);
					else
					{
						C1TrueDBGrid localTrueDBGrid = (C1TrueDBGrid)sender;
						replaceNumber(localTrueDBGrid,localTrueDBGrid.Col);
						object newValue = trueGridSubareaArodStandPec.Columns[0].Value;
						if(newValue != System.DBNull.Value)
						{
							string val = ((string)newValue).Trim();
							if(val.Length > 0)
							{
								// DataView.Find searches the view's sort key and returns -1 when
								// no row matches.
								if(dViewSubareaArodStandPecDict.Find(newValue) == -1)
								{
									msgBoxDlg.ShowWarning("Niepoprawny kod cechy drzewostanu!");
									// On an unknown code, the cell is reassigned its own value and
									// the handler returns, which skips the Update and the move to
									// the next row.
									trueGridSubareaArodStandPec.Columns[0].Value = trueGridSubareaArodStandPec.Columns[0].Value;
									return;
								}
							}
							else
								newValue = System.DBNull.Value;
						}
						// An empty code deletes the row, unless it is the grid's add-new row.
						if(newValue == System.DBNull.Value && trueGridSubareaArodStandPec.AddNewMode != AddNewModeEnum.AddNewCurrent)
						{
							trueGridSubareaArodStandPec.Delete();
							dTabSubareaArodStandPec.AcceptChanges();
						}
						// CheckPopTrueGridClose decides whether the pop-up closes. The table's
						// changes are accepted before it hides.
						if(CheckPopTrueGridClose(trueGridSubareaArodStandPec,dTabSubareaArodStandPec.Rows.Count))
						{
							dTabSubareaArodStandPec.AcceptChanges();
							HideSubareaArodStandPec(true);
						}
					}
					// Every Enter that does not return early commits the grid and moves down one
					// row.
					trueGridSubareaArodStandPec.Update();
					trueGridSubareaArodStandPec.Row = trueGridSubareaArodStandPec.Row + 1;
					break;
			}
		}

		private void trueGridSubareaArodStandPec_Leave(object sender, System.EventArgs e)
		{
			// Leave applies the Enter checks silently: an unknown code is set to DBNull, and no
			// warning appears. The pop-up is then hidden with false.
			C1TrueDBGrid localTrueDBGrid = (C1TrueDBGrid)sender;
			replaceNumber(localTrueDBGrid,localTrueDBGrid.Col);
			object newValue = trueGridSubareaArodStandPec.Columns[0].Value;
			if(newValue != System.DBNull.Value)
			{
				string val = ((string)newValue).Trim();
				if(val.Length > 0)
				{
					if(dViewSubareaArodStandPecDict.Find(newValue) == -1)
						trueGridSubareaArodStandPec.Columns[0].Value = System.DBNull.Value;
				}
				else
					newValue = System.DBNull.Value;
			}
			HideSubareaArodStandPec(false);
		}
		#endregion Subarea

		#region TypeBy
		//===================================================================================
		
		private void trueGridSiteTypeArodGoal_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			// Order differs from the stand-feature grid: replaceNumber runs first, then blank text
			// becomes DBNull.
			if(!this.readOnly)
			{
				replaceNumber((C1TrueDBGrid)sender,e.ColIndex);
				Object value = e.Column.DataColumn.Value;
				if(value != System.DBNull.Value && ((string)value).Trim().Length == 0)
					e.Column.DataColumn.Value = System.DBNull.Value;
			}
		}

		private void trueGridSiteTypeArodGoal_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				// Here Escape clears column 0 before hiding.
				case Keys.Escape:
					trueGridSiteTypeArodGoal.Columns[0].Value = string.Empty;
					HideSiteTypeArodGoal(true);
					break;
				case Keys.Enter:
					if(e.Modifiers != 0)
						HideSiteTypeArodGoal(true);
					else
					{
						C1TrueDBGrid localTrueDBGrid = (C1TrueDBGrid)sender;
						replaceNumber(localTrueDBGrid,localTrueDBGrid.Col);
						
						object newValue = trueGridSiteTypeArodGoal.Columns[0].Value;
						if(newValue != System.DBNull.Value)
						{
							string val = ((string)newValue).Trim();
							if(val.Length > 0)
							{
								// The code is checked against dViewSiteTypeArodGoalDict. An
								// unknown code reassigns the cell its own value and returns, so
								// the row does not advance.
								if(dViewSiteTypeArodGoalDict.Find(newValue) == -1)
								{
									msgBoxDlg.ShowWarning("Niepoprawny kod gatunku drzewa!");
									trueGridSiteTypeArodGoal.Columns[0].Value = trueGridSiteTypeArodGoal.Columns[0].Value;
									return;
								}
							}
							else
								newValue = System.DBNull.Value;
						}
						if(newValue == System.DBNull.Value && trueGridSiteTypeArodGoal.AddNewMode != AddNewModeEnum.AddNewCurrent)
						{
							trueGridSiteTypeArodGoal.Delete();
							dTabSiteTypeArodGoal.AcceptChanges();
						}
						
						// Update runs only when the pop-up closes. The row still advances on every
						// Enter that passes the checks.
						if(CheckPopTrueGridClose(trueGridSiteTypeArodGoal,dTabSiteTypeArodGoal.Rows.Count))
						{
							dTabSiteTypeArodGoal.AcceptChanges();
							HideSiteTypeArodGoal(true);
							trueGridSiteTypeArodGoal.Update();
						}
					}
					trueGridSiteTypeArodGoal.Row = trueGridSiteTypeArodGoal.Row + 1;
					break;
			}
		}

		private void trueGridSiteTypeArodGoal_Leave(object sender, System.EventArgs e)
		{
			// Same silent checks as the stand-feature Leave: an unknown code is set to DBNull,
			// then the pop-up is hidden with false.
			C1TrueDBGrid localTrueDBGrid = (C1TrueDBGrid)sender;
			replaceNumber(localTrueDBGrid,localTrueDBGrid.Col);
			object newValue = trueGridSiteTypeArodGoal.Columns[0].Value;
			if(newValue != System.DBNull.Value)
			{
				string val = ((string)newValue).Trim();
				if(val.Length > 0)
				{
					if(dViewSiteTypeArodGoalDict.Find(newValue) == -1)
						trueGridSiteTypeArodGoal.Columns[0].Value = System.DBNull.Value;
				}
				else
					newValue = System.DBNull.Value;
			}
			HideSiteTypeArodGoal(false);
		}
		#endregion TypeBy

		#region Soil
		//===================================================================================
		private void trueGridSiteTypeArodSoil_RowColChange(object sender, C1.Win.C1TrueDBGrid.RowColChangeEventArgs e)
		{
			// The column dictionary is reset only when the current column actually changes.
			int col = trueGridSiteTypeArodSoil.Col; 
			if (col!=e.LastCol)				
				SetSiteTypeArodSoilColumnDict(col);
		}

		private void trueGridSiteTypeArodSoil_Leave(object sender, System.EventArgs e)
		{
			// Ends any active cell edit before the pop-up is hidden.
			trueGridSiteTypeArodSoil.EditActive = false;
			HideSiteTypeArodSoil(false);
		}
		
		private void trueGridSiteTypeArodSoil_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Two switch statements run in turn on the same key. Warnings in the first do not stop
			// the second.
			switch(e.KeyCode)
			{
				case Keys.Enter:
					if(e.Modifiers != 0)
						HideSiteTypeArodSoil(true);
					else
					{
						C1TrueDBGrid localTrueDBGrid = (C1TrueDBGrid)sender;
						replaceNumber(localTrueDBGrid,localTrueDBGrid.Col);
						C1DataColumnCollection columns= this.trueGridSiteTypeArodSoil.Columns;
						object speciesCD = columns[0].Value;
						object levelCD = columns[1].Value;
						// A value counts as empty when it is DBNull or its text has length 0.
						bool specValEmpty = speciesCD == System.DBNull.Value || speciesCD.ToString().Length == 0;
						bool lvlValEmpty = levelCD == System.DBNull.Value || levelCD.ToString().Length == 0;

						if(specValEmpty)
						{
							if(lvlValEmpty)
							{
								// A row with neither code is deleted, unless it is the add-new
								// row.
								if(trueGridSiteTypeArodSoil.AddNewMode != AddNewModeEnum.AddNewCurrent)
								{
									trueGridSiteTypeArodSoil.Delete();
									dTabSiteTypeArodSoil.AcceptChanges();
								}
							}
							else
							{
								msgBoxDlg.ShowWarning("Brak gatunku dla gleby!");
								trueGridSiteTypeArodSoil.Columns[0].Value = trueGridSiteTypeArodSoil.Columns[0].Value;
							}
						}
						else
						{
							// Here only zero matches is an error; several matches pass. The level
							// is checked only after the species passes.
							System.Data.DataRow[] foundRows = SelectFromForesTaxDictTable( "SOIL_SPECIES_DIC", "SOIL_SPECIES_CD", speciesCD.ToString() );
							if(foundRows.Length == 0)
							{
								msgBoxDlg.ShowWarning("Niepoprawny kod gatunku gleby!");
								trueGridSiteTypeArodSoil.Columns[0].Value = trueGridSiteTypeArodSoil.Columns[0].Value;
							}
							else if(!lvlValEmpty)
							{
								foundRows = SelectFromForesTaxDictTable( "SOIL_LEVEL_DIC", "SOIL_LEVEL_CD", levelCD.ToString() );
								if(foundRows.Length == 0)
								{
									msgBoxDlg.ShowWarning("Niepoprawny kod poziomu gleby!");
									trueGridSiteTypeArodSoil.Columns[1].Value = trueGridSiteTypeArodSoil.Columns[1].Value;
								}
							}
						}
					}
					break;
				case Keys.Escape:
					trueGridSiteTypeArodSoil.Columns[0].Value = string.Empty;
					trueGridSiteTypeArodSoil.Columns[1].Value = string.Empty;
					HideSiteTypeArodSoil(true);
					break;
			}
			// The second switch hides the pop-up again on Escape and on modified Enter. A plain
			// Enter closes it only when the current column is 1 and CheckPopTrueGridClose agrees.
			switch(e.KeyCode)
			{
				case Keys.Escape:
					HideSiteTypeArodSoil(true);
					break;
				case Keys.Enter:
					if(e.Modifiers != 0)
						HideSiteTypeArodSoil(true);
					else
					{
						C1TrueDBGrid localTrueDBGrid = (C1TrueDBGrid)sender;
						replaceNumber(localTrueDBGrid,localTrueDBGrid.Col);
						if(trueGridSiteTypeArodSoil.Col==1 && CheckPopTrueGridClose(trueGridSiteTypeArodSoil,dTabSiteTypeArodSoil.Rows.Count))
						{
							dTabSiteTypeArodSoil.AcceptChanges();
							HideSiteTypeArodSoil(true);
						}
					}
					break;
			}

		}

		private void trueGridSiteTypeArodSoil_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			if(!this.readOnly)
			{
				// A cell left with only whitespace is stored as DBNull.
				Object value = e.Column.DataColumn.Value;
				if(value != System.DBNull.Value && ((string)value).Trim().Length == 0)
				{
					value = System.DBNull.Value;
					e.Column.DataColumn.Value = value;
				}
			}
		}

		/// <summary>
		/// Row-level version of the Enter checks. A row with both codes empty is deleted without
		/// cancelling. Level without species, an unknown species, or an unknown level cancels the
		/// save and moves to column 0 or column 1.
		/// </summary>
		private void trueGridSiteTypeArodSoil_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
		{
			C1DataColumnCollection columns= this.trueGridSiteTypeArodSoil.Columns;
			object speciesCD = columns[0].Value;
			object levelCD = columns[1].Value;
			bool specValEmpty = speciesCD == System.DBNull.Value || speciesCD.ToString().Length == 0;
			bool lvlValEmpty = levelCD == System.DBNull.Value || levelCD.ToString().Length == 0;

			if(specValEmpty)
			{
				if(lvlValEmpty)
				{
					trueGridSiteTypeArodSoil.Delete();
					dTabSiteTypeArodSoil.AcceptChanges();
				}
				else
				{
					msgBoxDlg.ShowWarning("Brak gatunku dla gleby!");
					e.Cancel=true;
					trueGridSiteTypeArodSoil.Select();
					trueGridSiteTypeArodSoil.Col = 0;
					// Returning here skips the focus step at the end.
					return;
				}
			}
			else
			{
				System.Data.DataRow[] foundRows = SelectFromForesTaxDictTable( "SOIL_SPECIES_DIC", "SOIL_SPECIES_CD", speciesCD.ToString() );
				if(foundRows.Length == 0)
				{
					msgBoxDlg.ShowWarning("Niepoprawny kod gatunku gleby!");
					e.Cancel=true;
					trueGridSiteTypeArodSoil.Select();
					trueGridSiteTypeArodSoil.Col = 0;
				}
				else if(!lvlValEmpty)
				{
					foundRows = SelectFromForesTaxDictTable( "SOIL_LEVEL_DIC", "SOIL_LEVEL_CD", levelCD.ToString() );
					if(foundRows.Length == 0)
					{
						msgBoxDlg.ShowWarning("Niepoprawny kod poziomu gleby!");
						e.Cancel=true;
						trueGridSiteTypeArodSoil.Select();
						trueGridSiteTypeArodSoil.Col = 1;
					}
				}
			}
			// Focus is restored only when the save was cancelled and the pop-up is visible.
			if(e.Cancel && ((Control)trueGridSiteTypeArodSoil).Visible)
				trueGridSiteTypeArodSoil.Focus();
		}
		#endregion Soil

		private void trueGridSiteTypeDesc_BeforeColEdit(object sender, C1.Win.C1TrueDBGrid.BeforeColEditEventArgs e)
		{
			// Only a non-zero KeyChar opens the pop-up. A zero character lets the edit go on as
			// normal.
			string newChar = e.KeyChar.ToString();
			if(!this.readOnly && newChar != "\0")
			{
				int column = e.ColIndex;
				switch(column)
				{
					case 3:
						// Typing in column 3 cancels inline editing and opens the soil pop-up,
						// seeded with the typed character.
						e.Cancel = true;
						ShowSiteTypeArodSoil(newChar);
						break;
				}
			}
		}

		private void trueGridSiteTypeDesc_ButtonClick(object sender,C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			if(!this.readOnly)
			{
				int column = e.ColIndex;
				switch(column)
				{
					// The column 3 button opens the soil pop-up with no seed character.
					case 3:
						ShowSiteTypeArodSoil();
						break;
					default:
						break;
				}
			}
		}
		
		private void tabCtlPages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = tabCtlPages.SelectedIndex;
			if(!this.readOnly)
			{
				// When the control is editable, selecting tab 0 or 1 moves focus to that tab's
				// grid at a set column.
				switch(index)
				{
					case 0:
						this.trueGridArodLandUse.Col = 0;
						this.trueGridArodLandUse.Focus();
						break;
					case 1:
						this.trueGridArodPhenomena.Col = 1;
						this.trueGridArodPhenomena.Focus();
						break;
				}
			}
			// The tab index is recorded even in read-only mode.
			this.lastTabPageIndex = index;
		}

		private void trueGridSiteTypeArodSoil_VisibleChanged(object sender, System.EventArgs e)
		{
			// The soil grid's change and edit state is reset on every visibility change, both when
			// it is shown and when it is hidden.
			trueGridSiteTypeArodSoil.DataChanged = false;
			trueGridSiteTypeArodSoil.EditActive = false;
		}
	}
}
