/*
 * Handles editing in the grids of a tax description editor: it turns blank cells into DBNull,
 * checks codes against dictionaries and parcel tables, and recalculates area totals. Each dropdown
 * close handler records the grid, column and split in the shared fields m_dropDownDataGrid,
 * m_dropDownColumn and m_dropDownSplit, then starts the timer. timer_Tick later moves focus with
 * NextColumn and resets those fields. Key handlers commit edits with UpdateData and move focus
 * between controls on Tab; on Enter they call replaceNumber to swap a typed number for a
 * dictionary code. Saved or deleted land-use rows trigger ReCalculateSubArea, which writes the
 * summed area to txtSubArea and rescales the cutting areas in dTabArodCue.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using C1.Win.C1TrueDBGrid;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.Windows.Controls;
using TalvaVo.MathematicUtils;
using TalvaVo.Windows.Components;
using TalvaVo.Logging;
using TalvaVo.Events;

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
	public partial class TaxDescriptionEditor : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Sprawdza czy w danej table dla wybranych kolumn występują duplikaty danych
        /// Sprawdzane są wszystkie wiersze i kolumny, pomijane wiersze z danymi DataRowState.Deleted,
        /// </summary>
        /// <param name="rows">Table z danymi</param>
        /// <param name="column1">Numer1 kolumny</param>
        /// <param name="column2">Numer2 kolumny</param>
        /// <returns>true - unikalne dane w kolumnach; false - istnieją zdublowane wiersze</returns>
        private bool IsUnique(DataRowCollection rows, int column1, int column2)
        {
            //sprawdzam czy w zbiorze występują zduplikowane dane
            string value1, value2, value1x, value2x;
            // Each pair of rows is compared once, because j starts after i, so the cost grows with
            // the square of the row count. An empty collection or a single row returns true.
            for (int i = 0; i < rows.Count; i++)
            {
                // Deleted rows are skipped because reading their current values throws, and they
                // cannot clash with live rows.
                if (rows[i].RowState != DataRowState.Deleted)
                {
                    // Values are compared as strings, so DBNull and an empty string both become ""
                    // and count as equal. For example, rows (A,1), (B,1), (A,1) match at i=0, j=2
                    // and the method returns false.
                    value1 = rows[i][column1].ToString();
                    value2 = rows[i][column2].ToString();
                    for (int j = i + 1; j < rows.Count; j++)
                    {
                        if (rows[j].RowState != DataRowState.Deleted)
                        {
                            value1x = rows[j][column1].ToString();
                            value2x = rows[j][column2].ToString();
                            if (value1 == value1x && value2 == value2x)
                            {
                                // Returns on the first duplicate pair found; the remaining rows
                                // are not scanned.
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Three-column variant of IsUnique with the same pairwise scan, deleted-row skipping and
        /// string comparison; true means no two live rows share all three values.
        /// </summary>
        private bool IsUnique(DataRowCollection rows, int column1, int column2, int column3)
        {
            //sprawdzam czy w zbiorze występują zduplikowane dane
            string value1, value2, value3, value1x, value2x, value3x;
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].RowState != DataRowState.Deleted)
                {
                    value1 = rows[i][column1].ToString();
                    value2 = rows[i][column2].ToString();
                    value3 = rows[i][column3].ToString();
                    for (int j = i + 1; j < rows.Count; j++)
                    {
                        if (rows[j].RowState != DataRowState.Deleted)
                        {
                            value1x = rows[j][column1].ToString();
                            value2x = rows[j][column2].ToString();
                            value3x = rows[j][column3].ToString();
                            // All three values must match, so rows (A,1,x) and (A,1,y) still count
                            // as unique.
                            if (value1 == value1x && value2 == value2x && value3 == value3x)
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
        /// Records the grid and column that were active when the dropdown closed, then starts the
        /// timer. The focus move is deferred to timer_Tick so it runs after this close event has
        /// returned. m_dropDownSplit is not set here, so the 0 left by the previous tick is used.
        /// </summary>
        private void dictCboSiteTypeDesc_DropDownClose(object sender, EventArgs e)
        {
            m_dropDownColumn = trueGridSiteTypeDesc.Col;
            m_dropDownDataGrid = trueGridSiteTypeDesc;
            timer.Enabled = true;
        }

        /// <summary>
        /// Shared tick handler that finishes the focus move for every dropdown close handler in
        /// this class.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is disabled first, so each dropdown close produces exactly one tick's
            // worth of work.
            timer.Enabled = false;
            if (m_dropDownDataGrid != null)
            {
                // Advances only if the grid is still on the column recorded at close; if focus
                // moved elsewhere in the meantime, nothing changes.
                if (m_dropDownDataGrid.Col == m_dropDownColumn)
                {
                    NextColumn(m_dropDownDataGrid, m_dropDownSplit, m_dropDownColumn);
                }
            }
            // Resets the shared state, so a later close handler that sets no split starts from
            // split 0, and a stray tick with no recorded grid does nothing.
            m_dropDownDataGrid = null;
            m_dropDownColumn = -1;
            m_dropDownSplit = 0;
        }

        #region POWIERZCHNIE
        private void dictCboSubareaDesc_DropDownClose(object sender, EventArgs e)
        {
            m_dropDownColumn = trueGridSubareaDesc.Col;
            m_dropDownDataGrid = trueGridSubareaDesc;
            timer.Enabled = true;
        }

        /// <summary>
        /// This grid has splits, so the current split is stored too, and NextColumn searches that
        /// split's display columns.
        /// </summary>
        private void dictCboArodStoreySpecies_DropDownClose(object sender, EventArgs e)
        {
            m_dropDownColumn = trueGridArodStoreySpecies.Col;
            m_dropDownDataGrid = trueGridArodStoreySpecies;
            m_dropDownSplit = trueGridArodStoreySpecies.SplitIndex;
            timer.Enabled = true;
        }
        #endregion

        private void dictCboArodCue_DropDownClose(object sender, EventArgs e)
        {
            m_dropDownColumn = trueGridArodCue.Col;
            m_dropDownDataGrid = trueGridArodCue;
            timer.Enabled = true;
        }

        private void trueCboArodPhenomenaDict_DropDownClose(object sender, EventArgs e)
        {
            m_dropDownColumn = trueGridArodPhenomena.Col;
            m_dropDownDataGrid = trueGridArodPhenomena;
            timer.Enabled = true;
        }

        /// <summary>
        /// Stores the split index as well, like the storey species handler.
        /// </summary>
        private void trueCboArodSpecAreaSpareaDict_DropDownClose(object sender, EventArgs e)
        {
            m_dropDownColumn = trueGridArodSpecAreaSparea.Col;
            m_dropDownDataGrid = trueGridArodSpecAreaSparea;
            m_dropDownSplit = trueGridArodSpecAreaSparea.SplitIndex;
            timer.Enabled = true;
        }



        /// <summary>
        /// Przechodzi do następnej widocznej kolumny, która może przyjąć fokus.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="split"></param>
        /// <param name="column"></param>
        private void NextColumn(C1.Win.C1TrueDBGrid.C1TrueDBGrid grid, int split, int column)
        {
            // Works on the display columns of the given split, so the indices are display
            // positions within that split, matching grid.Col.
            C1DisplayColumnCollection displayColumns = grid.Splits[split].DisplayColumns;
            // Searches only to the right of column. If no later column is both visible and
            // focusable, grid.Col stays the same; for example, at the last column focus remains
            // where it is.
            for (int i = column + 1; i < displayColumns.Count; i++)
            {
                if (displayColumns[i].Visible && displayColumns[i].AllowFocus) //Checking if the column is visible and focusable
                {
                    grid.Col = i; //Setting focus to the next column
                    return;
                }
            }
        }

        private void FirstColumn(C1.Win.C1TrueDBGrid.C1TrueDBGrid grid)
        {
            // Uses split 0 only and checks Visible alone, not AllowFocus as NextColumn does.
            C1DisplayColumnCollection displayColumns = grid.Splits[0].DisplayColumns; //Getting all columns
            for (int i = 0; i < displayColumns.Count; i++)
            {
                if (displayColumns[i].Visible) //Checking if the column is visible or not
                {
                    grid.Col = i; //Setting focus to the first column
                    return;
                }
            }
        }

        /// <summary>
        /// For columns 1, 4 and 6 of the phenomena grid, a value made only of whitespace is stored
        /// as DBNull instead of a blank string. Other columns keep what was typed.
        /// </summary>
        void trueGridArodPhenomena_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            if (!readOnly)
            {
                switch (e.ColIndex)
                {
                    case 1:
                    case 4:
                    case 6:
                        // pustą wartość zamieniam na DBNull
                        object item = e.Column.DataColumn.Value;
                        // DBNull is left as it is. For example, "   " trims to length 0 and
                        // becomes DBNull, while " A " is kept untouched.
                        if (item !=System.DBNull.Value)
                        {
                            if (item.ToString().Trim().Length == 0)
                            {
                                e.Column.DataColumn.Value = System.DBNull.Value;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the same blank-to-DBNull rule to columns 1, 2, 5 and 9 of the storey species
        /// grid.
        /// </summary>
        void trueGridArodStoreySpecies_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            if (!readOnly)
            {
                switch (e.ColIndex)
                {
                    case 1:
                    case 2:
                    case 5:
                    case 9:
                        // pustą wartość zamieniam na DBNull
                        object item = e.Column.DataColumn.Value;
                        if (item != System.DBNull.Value)
                        {
                            if (item.ToString().Trim().Length == 0)
                            {
                                e.Column.DataColumn.Value = System.DBNull.Value;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies blank-to-DBNull to columns 0 to 9 except column 5.
        /// </summary>
        private void trueGridSiteTypeDesc_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            if (!readOnly)
            {
                switch (e.ColIndex)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        // pustą wartość zamieniam na DBNull
                        object item = e.Column.DataColumn.Value;
                        if (item != System.DBNull.Value)
                        {
                            if (item.ToString().Trim().Length == 0)
                            {
                                e.Column.DataColumn.Value = System.DBNull.Value;
                                // Blanking column 3 also empties dTabSiteTypeArodSoil, so its rows
                                // do not outlive the value they follow.
                                if (e.ColIndex == 3)
                                {
                                    dTabSiteTypeArodSoil.Rows.Clear();
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies blank-to-DBNull to columns 0 to 9; three of these columns also clear a dependent
        /// table when blanked.
        /// </summary>
        private void trueGridSubareaDesc_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            if (!readOnly)
            {
                switch (e.ColIndex)
                {
                    case 0:
                    case 1: // kat powierzchni
                    case 2: // drzewost
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        // pustą wartość zamieniam na DBNull
                        object item = e.Column.DataColumn.Value;
                        if (item != System.DBNull.Value)
                        {
                            if (item.ToString().Trim().Length == 0)
                            {
                                e.Column.DataColumn.Value = System.DBNull.Value;
                                // Column 1 clears dTabSubareaArodCategory, column 2 clears
                                // dTabSubareaArodStandPec and column 7 clears
                                // dTabSiteTypeArodGoal; blanking any other column clears nothing.
                                if (e.ColIndex == 1)
                                {
                                    dTabSubareaArodCategory.Rows.Clear();
                                }
                                else if (e.ColIndex == 2)
                                {
                                    dTabSubareaArodStandPec.Rows.Clear();
                                }
                                else if (e.ColIndex == 7)
                                {
                                    dTabSiteTypeArodGoal.Rows.Clear();
                                }
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Sprawdzenie kompletności adresu leśnego.
        /// </summary>
        /// <param name="adressForest"></param>
        /// <returns></returns>
        private string CheckAdress(string adressForest)
        {
            // Checks fixed positions of the forest address and returns a message for the first
            // missing part, or "" when every part is present. The string needs at least 25
            // characters, otherwise Substring throws. The first five parts must be full length
            // after trimming; the last three only need to be non-blank. Positions 10, 17 and 22
            // are not inspected.
            if (adressForest.Substring(0, 1).Trim().Length != 1)
            {
                return "Brak kodu województwa";
            }
            // For example, " 1" at positions 1-2 trims to length 1 and yields the county message.
            if (adressForest.Substring(1, 2).Trim().Length != 2)
            {
                return "Brak kodu powiatu";
            }
            if (adressForest.Substring(3, 3).Trim().Length != 3)
            {
                return "Brak kodu gminy";
            }
            if (adressForest.Substring(6, 4).Trim().Length != 4)
            {
                return "Brak kodu obrębu ewidencyjnego";
            }
            if (adressForest.Substring(11, 2).Trim().Length != 2)
            {
                return "Brak kodu rodzaju własności";
            }
            // From here on only emptiness is checked, so a partly filled field such as "12  "
            // passes.
            if (adressForest.Substring(13, 4).Trim().Length == 0)
            {
                return "Brak oddziału";
            }
            if (adressForest.Substring(18, 4).Trim().Length == 0)
            {
                return "Brak kodu pododdziału";
            }
            if (adressForest.Substring(23, 2).Trim().Length == 0)
            {
                return "Brak kodu wydzielenia";
            }
            // An empty string means the address is complete, so callers test for "" rather than
            // null.
            return "";
        }
        #region OPIS METRYCZNY
        /// <summary>
        /// Checks a land-use cell before it is written; setting e.Cancel keeps the edited value out
        /// of the row. In read-only mode every update is cancelled.
        /// </summary>
        private void trueGridArodLandUse_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
        {
            if (readOnly)
            {
                e.Cancel = true;
                return;
            }
            object value = e.Column.DataColumn.Value;
            // A DBNull value skips every check, and the update goes through.
            if (value != System.DBNull.Value)
            {
                bool isWrongAnswer = false;
                switch (e.ColIndex)
                {
                    case 2:
                        // Działka: wpisana musi istnieć w tabeli działek
                        string parcelNumStr = ((string)value).Trim();
                        if (parcelNumStr.Length > 0)
                        {
                            // Single quotes are doubled so the number can sit inside the
                            // DataTable.Select filter literal. Exactly one matching parcel is
                            // required, so zero or several matches both count as wrong.
                            DataRow[] parcelRows = dTabParcel.Select("PARCEL_NR='" + parcelNumStr.Replace("'", "''") + "'");
                            isWrongAnswer = (parcelRows.Length != 1);
                            if (isWrongAnswer)
                            {
                                msgBoxDlg.ShowWarning("Nieznany numer działki!");
                            }
                        }
                        break;
                    case 3:
                        // Rodzaj użytku: musi istnieć w słowniku
                        parcelNumStr = ((string)value).Trim();
                        if (parcelNumStr.Length > 0)
                        {
                            // Emptiness is tested on the trimmed text, but the dictionary lookup
                            // uses the untrimmed value. Exactly one dictionary row must match.
                            isWrongAnswer = (SelectFromForesTaxDictTable("AREA_USE_DIC", "AREA_USE_CD", (string)value).Length != 1);
                            if (isWrongAnswer)
                            {
                                msgBoxDlg.ShowWarning("Nieznany kod Rodzaju użytku!");
                            }
                        }
                        break;
                    case 4:
                        // Klasa: musi istnieć w słowniku
                        parcelNumStr = ((string)value).Trim();
                        if (parcelNumStr.Length > 0)
                        {
                            isWrongAnswer = (SelectFromForesTaxDictTable("SOIL_QUALITY_DIC", "SOIL_QUALITY_CD", (string)value).Length != 1);
                            if (isWrongAnswer)
                            {
                                msgBoxDlg.ShowWarning("Nieznany kod Klasy gleby!");
                            }
                        }
                        break;
                    case 5:
                        // Pow. użytku
                        string wartStr = (string)value;
                        if (wartStr.Trim().Length > 0)
                        {
                            try
                            {
                                // Parsing only checks the text: the parsed number is discarded and
                                // the string stays in the cell. double.Parse follows the current
                                // culture, so the decimal separator it accepts depends on that
                                // culture.
                                double.Parse(wartStr);
                            }
                            catch (Exception)
                            {
                                msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Pow. użytku!");
                                isWrongAnswer = true;
                            }
                        }
                        else
                        {
                            // Whitespace-only text becomes DBNull, while an empty string is left
                            // as it is.
                            if (wartStr.Length > 0)
                            {
                                // same spacje zamieniam na DBNull
                                e.Column.DataColumn.Value = System.DBNull.Value;
                            }
                        }
                        break;
                    case 6:
                        // Powierzchnia w wydzieleniu
                        wartStr = (string)value;
                        if (wartStr.Trim().Length > 0)
                        {
                            try
                            {
                                double.Parse(wartStr);
                            }
                            catch (Exception)
                            {
                                msgBoxDlg.ShowWarning("Niewłaściwy format danych w polu Pow. w wydz.!");
                                isWrongAnswer = true;
                            }
                        }
                        else
                        {
                            // Follows the same rule as the Pow. użytku column.
                            if (wartStr.Length > 0)
                            {
                                // same spacje zamieniam na DBNull
                                e.Column.DataColumn.Value = System.DBNull.Value;
                            }
                        }
                        break;
                }
                // On failure the edit is cancelled and focus returns to the same column so the
                // user can correct it.
                if (isWrongAnswer)
                {
                    e.Cancel = true;
                    trueGridArodLandUse.Col = e.ColIndex;
                    trueGridArodLandUse.Select();
                }
            }
        }

        /// <summary>
        /// After a land-use cell is stored, copies related values from the current dropdown row
        /// into the grid row. Column 0 receives the parcel key that
        /// trueGridArodLandUse_RowColChange later uses to filter the land-use dictionary.
        /// </summary>
        private void trueGridArodLandUse_AfterColUpdate(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            string value1;
            string value2;

            object item1 = e.Column.DataColumn.Value;
            if (item1 != System.DBNull.Value)
            {
                if (e.ColIndex == 2)
                {
                    // Picking a parcel writes the parcel dropdown's column 1 into grid column 0.
                    // It then clears columns 3 and 4, so a use chosen for an earlier parcel does
                    // not stay, and clears column 2 as well.
                    value1 = trueCboParcelDict.Columns[1].Text;
                    trueGridArodLandUse.Columns[0].Text = value1;
                    trueGridArodLandUse.Columns[3].Text = string.Empty;
                    trueGridArodLandUse.Columns[4].Text = String.Empty;

                    trueGridArodLandUse.Columns[2].Text = string.Empty;
                }
                else if (e.ColIndex == 3)
                {
                    // Reads the selected row of trueCboParcelLandUseDict and maps its columns 0,
                    // 1, 2, 3 and 4 to grid columns 3, 4, 2, 0 and 6.
                    value1 = trueCboParcelLandUseDict.Columns[3].Text;
                    value2 = trueCboParcelLandUseDict.Columns[4].Text;

                    trueGridArodLandUse.Columns[0].Text = value1;
                    trueGridArodLandUse.Columns[6].Text = value2;
                    trueGridArodLandUse.Columns[3].Text = trueCboParcelLandUseDict.Columns[0].Text;
                    trueGridArodLandUse.Columns[4].Text = trueCboParcelLandUseDict.Columns[1].Text;

                    trueGridArodLandUse.Columns[2].Text = trueCboParcelLandUseDict.Columns[2].Text;
                }
            }
        }

        /// <summary>
        /// When the cursor is in column 3, limits the land-use dictionary view to the parcel held
        /// in column 0, so the dropdown lists only that parcel's uses.
        /// </summary>
        private void trueGridArodLandUse_RowColChange(object sender, C1.Win.C1TrueDBGrid.RowColChangeEventArgs e)
        {
            // wiersze filtruję po wybranym numerze działki
            if (!readOnly)
            {
                int col = trueGridArodLandUse.Col;
                if (col == 3)
                {
                    string ree = (string)trueGridArodLandUse.Columns[0].Text;
                    string filter;
                    if (ree.Length > 0)
                    {
                        // The text is inserted without quotes, so the filter compares it as a
                        // number; for example, "15" gives PARCEL_INT_NUM=15.
                        filter = "PARCEL_INT_NUM=" + ree;
                        dViewParcelLandUseDict.RowFilter = filter;
                    }
                    else
                    {
                        // With no parcel chosen, the filter keeps only rows whose PARCEL_INT_NUM
                        // equals -1 and hides the rest of the list.
                        dViewParcelLandUseDict.RowFilter = "PARCEL_INT_NUM='-1'";
                    }
                }
            }
        }

        /// <summary>
        /// Przelicza powierzchnię wydzielenia z powierzchni użytków i aktualizuje powierzchnie cięć.
        /// </summary>
        private void ReCalculateSubArea()
        {
            // Sums AROD_LAND_USE_AREA over the land-use rows, rounding each value to four
            // decimals, and shows the total. It then recomputes CUTTING_AREA for each cue row that
            // has a PROC_AREA percentage.
            DataView dView;
            double area;
            double totalArea = 0;
            // DefaultView's default row state filter leaves out deleted rows, so a deleted land
            // use no longer counts toward the total.
            dView = dTabArodLandUse.DefaultView;   // `arodLandUse` zawiera informacje o użytkach gruntu w wydzieleniu.
            for (int i = 0; i < dView.Count; i++)
            {
                if ((dView[i]["AROD_LAND_USE_AREA"] != System.DBNull.Value))
                {
                    area = Convert.ToDouble(dView[i]["AROD_LAND_USE_AREA"]);
                    // Each area is rounded before it is added; for example, 1.25 and 0.5 sum to
                    // 1.75, shown as "1.7500".
                    totalArea += PolishNumericFunctions.Round(area, 4);
                }
            }
            // Only a positive total counts as an area. Zero, from no rows or only DBNull areas,
            // clears the text box and the cutting areas.
            if (totalArea > 0)
            {
                // Pow. wydzielenia jako suma powierzchni użytków.
                txtSubArea.Text = string.Format("{0:0.0000}",totalArea);
                dView = dTabArodCue.DefaultView;
                for (int i = 0; i < dView.Count; i++)
                {
                    if (dView[i]["PROC_AREA"] != System.DBNull.Value)
                    {
                        // PROC_AREA is a percentage: 40 with a total of 2.5 gives 0.4 * 2.5 = 1.0.
                        // At 100 the total is copied directly.
                        int procSurface = (int)dView[i]["PROC_AREA"];
                        if (procSurface == 100)
                        {
                            dView[i]["CUTTING_AREA"] = totalArea;
                        }
                        else
                        {
                            // Dividing by 100.0 forces floating-point division; integer division
                            // by 100 would give 0 for any value below 100.
                            dView[i]["CUTTING_AREA"] = procSurface / 100.0 * totalArea;
                        }
                    }
                }
            }
            else
            {
                txtSubArea.Text = String.Empty;
                dView = dTabArodCue.DefaultView;
                for (int i = 0; i < dView.Count; i++)
                {
                    if (dView[i]["PROC_AREA"] != System.DBNull.Value)
                    {
                        // In both branches, cue rows without PROC_AREA keep their CUTTING_AREA.
                        dView[i]["CUTTING_AREA"] = System.DBNull.Value;
                    }
                }
            }
        }


        /// <summary>
        /// Recomputes after each committed row, so the subarea total follows every saved land-use
        /// change.
        /// </summary>
        private void trueGridArodLandUse_AfterUpdate(object sender, System.EventArgs e)
        {
            ReCalculateSubArea();
        }

        /// <summary>
        /// Recomputes after a delete too, so the removed row's area drops out of the total.
        /// </summary>
        private void trueGridArodLandUse_AfterDelete(object sender, System.EventArgs e)
        {
            ReCalculateSubArea();
        }

        /// <summary>
        /// Tab and Shift+Tab leave the grid for the next or previous control. Enter on a column
        /// with a dropdown turns a typed number into a code.
        /// </summary>
        private void trueGridArodLandUse_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                // Commits the pending cell edit before focus leaves, so the value passes through
                // the update events first.
                trueGridArodLandUse.UpdateData();

                if (!e.Shift)
                {
                    trueGridSubareaDesc.Col = 0;
                    trueGridSubareaDesc.Select();
                }
                else
                {
                    adrBoxAdressForest.Focus();
                }
                // Marks the key as handled so the grid does not also process the Tab and move
                // within its own cells.
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Return)
            {
                C1TrueDBGrid control = (C1TrueDBGrid)sender;
                // Only columns with a dropdown attached are converted; replaceNumber repeats this
                // check and also does nothing in read-only mode.
                if (control.Columns[control.Col].DropDown != null)
                {
                    replaceNumber(control, control.Col);
                }
            }
        }

        /// <summary>
        /// Coming in from the address box, focus lands on column 2, the parcel column checked in
        /// BeforeColUpdate.
        /// </summary>
        private void adrBoxAdressForest_SubareaKeyDown(object sender, EventArgs e)
        {
            if (!readOnly)
            {
                trueGridArodLandUse.Col = 2;
                trueGridArodLandUse.Select();
            }
        }

        #endregion

        #region OPIS GOSPODARCZY
        /// <summary>
        /// Follows the land-use grid's pattern: Tab moves forward to txtSubareaInfo, and Shift+Tab
        /// moves back to the storey species grid.
        /// </summary>
        private void trueGridArodCue_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {

            if (e.KeyCode == Keys.Tab)
            {
                trueGridArodCue.UpdateData();
                if (!e.Shift)
                {
                    txtSubareaInfo.Focus();
                }
                else
                {
                    // The split is set before Select and the cell position after it, which puts
                    // focus on the first cell of split 0.
                    trueGridArodStoreySpecies.SplitIndex = 0;
                    trueGridArodStoreySpecies.Select();
                    trueGridArodStoreySpecies.Col = 0;
                    trueGridArodStoreySpecies.Row = 0;
                }
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Return)
            {
                C1TrueDBGrid control = (C1TrueDBGrid)sender;
                if (control.Columns[control.Col].DropDown != null)
                {
                    replaceNumber(control, control.Col);
                }
            }
        }
        #endregion
        /// <summary>
        /// Both land-use dropdowns record the land-use grid, so the timer moves focus past the
        /// column just filled.
        /// </summary>
        private void trueCboParcelDict_DropDownClose(object sender, EventArgs e)
        {
            m_dropDownColumn = trueGridArodLandUse.Col;
            m_dropDownDataGrid = trueGridArodLandUse;
            timer.Enabled = true;
        }
        
        private void trueCboParcelLandUseDict_DropDownClose(object sender, EventArgs e)
        {
            m_dropDownColumn = trueGridArodLandUse.Col;
            m_dropDownDataGrid = trueGridArodLandUse;
            timer.Enabled = true;
        }

        /// <summary>
        /// Sprawdzenie czy dane zostały właściwie wypełnione
        /// </summary>
        private void trueGridArodLandUse_BeforeUpdate(object sender, CancelEventArgs e)
        {
            // Checks the row before it is saved, in the order parcel, use type, area; only the
            // first missing field is reported.
            C1DataColumnCollection trueCol = trueGridArodLandUse.Columns;
            // For the parcel and the use type, an empty string counts as missing; for the area
            // only DBNull does.
            if ((trueCol[1].Value == System.DBNull.Value) || trueCol[1].Value.ToString().Length == 0)
            {
                e.Cancel = true;
                msgBoxDlg.ShowWarning("Brak numeru działki!");
                trueGridArodLandUse.Col = 2;
            }
            else if ((trueCol[3].Value == System.DBNull.Value) || trueCol[3].Value.ToString().Length == 0)
            {
                e.Cancel = true;
                msgBoxDlg.ShowWarning("Brak rodzaju użytku!");
                trueGridArodLandUse.Col = 3;
            }
            else if ((trueCol[5].Value == System.DBNull.Value))
            {
                e.Cancel = true;
                msgBoxDlg.ShowWarning("Brak powierzchni przywiązania!");
                trueGridArodLandUse.Col = 6;
            }
            // After a cancel, selecting the grid keeps focus on it with the chosen column active.
            if (e.Cancel)
            {
                trueGridArodLandUse.Select();
            }
        }
        /// <summary>
        /// Zastępuje wpisany numer kodem z tabeli słownika przypiętego do kolumny
        /// </summary>
        /// <param name="trueDBGrid"></param>
        /// <param name="colIndex"></param>
        /// <returns></returns>
        private bool replaceNumber(C1TrueDBGrid trueDBGrid, int colIndex)
        {
            // Goes ahead only when editing is allowed, the column has a dropdown and the grid is
            // not on the add-new row; otherwise it returns false and the cell is unchanged.
            if (!readOnly && trueDBGrid.Columns[colIndex].DropDown != null && trueDBGrid.AddNewMode != AddNewModeEnum.AddNewCurrent)
            {
                DataTable dTab = null;
                DataView dView = null;
                Int32 orgNum = 0;
                string text = trueDBGrid.Columns[colIndex].Text;
                // Only text that parses as a 32-bit integer is looked up; anything else, such as a
                // code already typed, returns false.
                if (Int32.TryParse(text, out orgNum))
                {
                    C1TrueDBDropdown dBox = trueDBGrid.Columns[colIndex].DropDown;
                    // The dropdown must be bound to a DataView. Its underlying Table is searched,
                    // so rows hidden by the view's filter can still match.
                    if (dBox.DataSource != null && dBox.DataSource is DataView)
                    {
                        dView = (DataView)dBox.DataSource;
                        if (dView.Table != null)
                        {
                            dTab = dView.Table;
                            // Column 2 holds the number compared with the text and column 0 holds
                            // the code written back, so a table with fewer than three columns is
                            // not searched.
                            if (dTab != null && dTab.Columns.Count >= 3)
                            {
                                int count = dTab.Rows.Count;
                                for (int i = 0; i < count; i++)
                                {
                                    // The exact text is compared, not the parsed number: "12"
                                    // matches a row whose column 2 is "12", but "012" does not,
                                    // even though both parse.
                                    if (dTab.Rows[i][2].ToString() == text)
                                    {
                                        // The first matching row wins: the cell text becomes that
                                        // row's column 0 value and true is returned.
                                        trueDBGrid.Columns[colIndex].Text = dTab.Rows[i][0].ToString();
                                        return true;
                                    }
                                    else if (dTab.Columns.Contains("BUL_SPECIES_NR") && dTab.Rows[i]["BUL_SPECIES_NR"].ToString() == text)
                                    {
                                        // If the table has BUL_SPECIES_NR, a match on that column
                                        // is accepted too, checked row by row after column 2.
                                        trueDBGrid.Columns[colIndex].Text = dTab.Rows[i][0].ToString();
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds ORDER_KEY for each row of F_ARODES from its ADRESS_FOREST, issuing one UPDATE
        /// per row.
        /// </summary>
        private void RepairOrderKey()
        {
            string selectCmd = "SELECT ARODES_INT_NUM, ADRESS_FOREST FROM F_ARODES";
            int arodesIntNum;
            string adressForest;

            IDataReader iDataReader = baseManager.Connection.ExecuteReader(selectCmd);
            while (iDataReader.Read())
            {
                // pobieram numer int wydzielenia
                int ordinal = iDataReader.GetOrdinal("ARODES_INT_NUM");
                arodesIntNum = iDataReader.GetInt32(ordinal);

                // i odpowiadający mu adres leśny
                ordinal = iDataReader.GetOrdinal("ADRESS_FOREST");
                adressForest = iDataReader.GetString(ordinal);

                // The address must split on '-' into at least seven parts, and the fifth part must
                // have at least four characters; otherwise indexing or Substring throws.
                string[] splitString = adressForest.Split('-');
                // The fifth part is cut after its fourth character into two entries, so eight
                // pieces go to BuildOrderKey.
                string[] address = { splitString[0], splitString[1], splitString[2], splitString[3], splitString[4].Substring(0, 4), splitString[4].Substring(4), splitString[5], splitString[6] };

                splitString[0] = DBUtils.GetCounty(DBUtils.CountyEnum.CountyCode, splitString[0]);

                //składam klucz
                string orderKey = DBUtils.BuildOrderKey(address);

                // Single quotes in the key are doubled for the SQL literal. Each update runs while
                // the reader is still open on the same connection.
                selectCmd = "UPDATE F_ARODES SET ORDER_KEY='" + orderKey.Replace("'", "''") + "'" + "WHERE ARODES_INT_NUM=" + arodesIntNum.ToString();
                baseManager.Connection.ExecuteNonQuery(selectCmd);
            }
            // The reader is closed once every row has been read and updated.
            iDataReader.Close();
        }

        /// <summary>
        /// Po naciśnięciu Enter zastępuje wpisany numer kodem ze słownika kolumny
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trueGridArodPhenomena_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter triggers the same number-to-code conversion used in the other grids.
            if (e.KeyCode == Keys.Return)
            {
                C1TrueDBGrid control = (C1TrueDBGrid)sender;
                if (control.Columns[control.Col].DropDown != null)
                {
                    replaceNumber(control, control.Col);
                }
            }
        }
        /// <summary>
        /// The parcel participation grid handles Enter the same way.
        /// </summary>
        private void trueGridParcelParticipation_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                C1TrueDBGrid control = (C1TrueDBGrid)sender;
                if (control.Columns[control.Col].DropDown != null)
                {
                    replaceNumber(control, control.Col);
                }
            }
        }


        #region OPIS GOSPODARCZY
        /// <summary>
        /// Passes the new column of the site type grid to SetSiteTypeDescColumnDict; nothing
        /// happens in read-only mode.
        /// </summary>
        private void trueGridSiteTypeDesc_RowColChange(object sender, RowColChangeEventArgs e)
        {
            if (!readOnly)
            {
                int col = trueGridSiteTypeDesc.Col;
                SetSiteTypeDescColumnDict(col);
            }
        }

        /// <summary>
        /// A split change and a cell move both call SetArodStoreySpeciesColumnDict, passing the
        /// split index along with the column.
        /// </summary>
        private void trueGridArodStoreySpecies_SplitChange(object sender, EventArgs e)
        {
            if (!readOnly)
            {
                int col = trueGridArodStoreySpecies.Col;
                int split = trueGridArodStoreySpecies.SplitIndex;
                SetArodStoreySpeciesColumnDict(col, split);
            }
        }

        private void trueGridArodStoreySpecies_RowColChange(object sender, RowColChangeEventArgs e)
        {
            if (!readOnly)
            {
                int col = trueGridArodStoreySpecies.Col;
                int split = trueGridArodStoreySpecies.SplitIndex;
                SetArodStoreySpeciesColumnDict(col, split);
            }
        }
        #endregion

        #region POWIERZCHNIE
        private void trueGridSubareaDesc_RowColChange(object sender, RowColChangeEventArgs e)
        {
            if (!readOnly)
            {
                // Turns the display position in the current split into the index of the underlying
                // data column, so the callee gets the same index even if columns are reordered or
                // hidden in that split.
                int col = trueGridSubareaDesc.Columns.IndexOf(trueGridSubareaDesc.Splits[trueGridSubareaDesc.SplitIndex].DisplayColumns[trueGridSubareaDesc.Col].DataColumn);
                SetSubareaDescColumnDict(col);
            }
        }
        /// <summary>
        /// Sprawdza wartości na podstawie aktualnych słowników, pomijając wartości null
        /// </summary>
        /// <returns></returns>
        private bool CheckGridSubareaDesc()
        {
            // Checks columns 0 to 9 of the current row: non-empty values in columns 0, 4, 5, 6, 8
            // and 9 must exist in their dictionary tables, and the other columns are not checked
            // here.
            C1DataColumnCollection dCol = trueGridSubareaDesc.Columns;
            string msg = string.Empty;
            for (int i = 0; i < 10; i++)
            {
                // DBNull and empty strings are skipped, so a blank cell never fails.
                if (dCol[i].Value != System.DBNull.Value && dCol[i].Value.ToString().Length > 0)
                {
                    switch (i)
                    {
                        case 0:
                            msg = "Nieprawidłowy kod rodzaju powierzchni!";
                            string tableNameArea = "AREA_TYPE_DIC";
                            string refCol0 = "AREA_TYPE_CD";
                            // Only a lookup that returns no rows fails; unlike the land-use
                            // checks, several matches still pass.
                            if (SelectFromForesTaxDictTable(tableNameArea, refCol0, dCol[i].Text).Length == 0)
                            {
                                msgBoxDlg.ShowWarning(msg);
                                trueGridSubareaDesc.Select();
                                // Stops at the first invalid column after warning and focusing the
                                // grid; later columns are not checked.
                                return false;
                            }
                            break;
                        case 4:
                            msg = "Nieprawidłowy kod budowy pionowej!";
                            string tableName4 = "STAND_STRUCT_DIC";
                            string refCol4 = "STAND_STRUCT_CD";
                            if (SelectFromForesTaxDictTable(tableName4, refCol4, dCol[i].Text).Length == 0)
                            {
                                msgBoxDlg.ShowWarning(msg);
                                trueGridSubareaDesc.Select();
                                return false;
                            }
                            break;
                        case 5:
                            // stopień uszkodzenia drzewostanu
                            msg = "Nieprawidłowy kod stopnia uszkodzenia!";
                            string tableName5 = "DAMAGE_DEGR_DIC";
                            string refCol5 = "DAMAGE_DEGREE_CD";
                            if (SelectFromForesTaxDictTable(tableName5, refCol5, dCol[i].Text).Length == 0)
                            {
                                msgBoxDlg.ShowWarning(msg);
                                trueGridSubareaDesc.Select();
                                return false;
                            }
                            break;
                        case 6:
                            msg = "Nieprawidłowy kod głównej przyczyny zagrożeń!";
                            string tableName6 = "END_CAUSE_DIC";
                            string refCol6 = "CAUSE_CD";
                            if (SelectFromForesTaxDictTable(tableName6, refCol6, dCol[i].Text).Length == 0)
                            {
                                msgBoxDlg.ShowWarning(msg);
                                trueGridSubareaDesc.Select();
                                return false;
                            }
                            break;
                        case 8:
                            msg = "Nieprawidłowy kod TSL!";
                            string tableName8 = "SITE_TYPE_DIC";
                            string refCol8 = "SITE_TYPE_CD";
                            if (SelectFromForesTaxDictTable(tableName8, refCol8, dCol[i].Text).Length == 0)
                            {
                                msgBoxDlg.ShowWarning(msg);
                                trueGridSubareaDesc.Select();
                                return false;
                            }
                            break;
                        case 9:
                            msg = "Nieprawidłowy kod typu pokrywy!";
                            string tableName9 = "VEG_COVER_DIC";
                            string refCol9 = "VEG_COVER_CD";
                            if (SelectFromForesTaxDictTable(tableName9, refCol9, dCol[i].Text).Length == 0)
                            {
                                msgBoxDlg.ShowWarning(msg);
                                trueGridSubareaDesc.Select();
                                return false;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Passes the new column of the cue grid to SetArodCueColumnDict.
        /// </summary>
        private void trueGridArodCue_RowColChange(object sender, RowColChangeEventArgs e)
        {
            if (!readOnly)
            {
                int col = trueGridArodCue.Col;
                SetArodCueColumnDict(col);
            }
        }
        #endregion

        #region SEKCJA OPISU GOSPODARCZEGO

        /// <summary>
        /// Wymagamy by wpisana wartość w pierwszej kolumnie znajdowała się w słowniku
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trueGridSiteTypeArodGoal_BeforeRowColChange(object sender, CancelEventArgs e)
        {
            // A typed number is first converted to its code, so the dictionary check below sees
            // the code.
            C1TrueDBGrid currDBGrid = (C1TrueDBGrid)sender;
            replaceNumber(currDBGrid, currDBGrid.Col);
            object value = trueGridSiteTypeArodGoal.Columns[0].Value;
            if (value != System.DBNull.Value)
            {
                string str = ((string)value).Trim();
                // Find searches on the view's sort key; a non-blank value that is not found
                // cancels the move and keeps the user on the cell.
                if (str.Length > 0 && dViewSiteTypeArodGoalDict.Find(value) == -1)
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion
        #region POWIERZCHNIE

        /// <summary>
        /// On a split change, passes the current column to SetArodSpecSpareaColumnDict; the split
        /// index is not passed.
        /// </summary>
        private void trueGridArodSpecAreaSparea_SplitChange(object sender, EventArgs e)
        {
            if (!readOnly)
            {
                int col = trueGridArodSpecAreaSparea.Col;
                SetArodSpecSpareaColumnDict(col);
            }
        }

        /// <summary>
        /// Weryfikacja wpisanego kodu ze słownikiem
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trueGridSubareaArodStandPec_BeforeRowColChange(object sender, CancelEventArgs e)
        {
            C1TrueDBGrid currDBGrid = (C1TrueDBGrid)sender;
            replaceNumber(currDBGrid, currDBGrid.Col);
            object value;
            value = trueGridSubareaArodStandPec.Columns[0].Value;
            if (value != System.DBNull.Value)
            {
                string str = ((string)value).Trim();
                if (str.Length > 0)
                {
                    // Works like the goal grid: an unknown non-blank code in column 0 cancels
                    // leaving the cell, and a found code sets Cancel to false explicitly.
                    if (dViewSubareaArodStandPecDict.Find(value) == -1)
                    {
                        e.Cancel = true;
                        return;
                    }
                    e.Cancel = false;
                }
            }
        }

        /// <summary>
        /// Checks the whole current row with CheckGridSubareaDesc before the cell is written, so an
        /// invalid code in another column also blocks this update.
        /// </summary>
        private void trueGridSubareaDesc_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
        {
            // The column is saved first and restored after a failed check, so focus returns to the
            // edited cell.
            int col = trueGridSubareaDesc.Col;
            if (!CheckGridSubareaDesc())
            {
                e.Cancel = true;
                trueGridSubareaDesc.Col = col;
                trueGridSubareaDesc.Select();
            }

        }

        /// <summary>
        /// Same pattern for the site type grid, using CheckTrueGridSiteTypeDesc.
        /// </summary>
        private void trueGridSiteTypeDesc_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
        {
            int col = trueGridSiteTypeDesc.Col;
            if (!CheckTrueGridSiteTypeDesc())
            {
                e.Cancel = true;
                trueGridSiteTypeDesc.Col = col;
                trueGridSiteTypeDesc.Select();
            }
        }

        #endregion
    }
}
