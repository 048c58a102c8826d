/*
 * Keeps the editor's ordered detail tables consistent when rows are inserted, shows pop-up child
 * grids under description cells, and joins those child tables back into single description cells.
 * Each Insert method reads the grid's current row and flushes any pending cell edit with
 * UpdateData. It then takes the rank of the current row, gives the new row a rank next to it,
 * raises the ranks of the rows that follow, and places the new row with InsertAt. Show methods
 * position a pop-up grid under a cell of a description grid, and the matching Refresh methods
 * write the pop-up's rows back into a cell as one space-separated string. Grid and menu handlers
 * route user actions to these methods, and the readOnly flag shared across the control blocks
 * edits.
 */
namespace TalvaVo.ForesTax.TaxDescription.Controls
{
    #region Using directives: .NET framework libraries
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    #endregion

    #region Using directives: application libraries
    using C1.Win.C1TrueDBGrid;

    using TalvaVo.ForesTax.Data;
    using TalvaVo.ForesTax.Windows.Controls;

    using TalvaVo.Windows.Components;
    using TalvaVo.ComponentOne.Windows;
    #endregion

    public partial class TaxDescriptionEditor : UserControl
	{
        #region Methods
        /// <summary>
        /// Inserts an empty cue row beside the grid's bookmarked row and keeps CUE_RANK_ORDER
        /// matching row position. Example: the bookmark is 2 and that row's rank is 3; inserting
        /// after gives the new row rank 4 at index 3, and every row from index 3 onward is raised
        /// by one first. A negative bookmark means there is no current row, and nothing is done.
        /// </summary>
        private void InsertArodCueRecord(bool insertBefore)
        {
            Int32 currIndex = trueGridArodCue.Bookmark;
            if (currIndex >= 0)
            {
                // Zapewnienie poprawności indeksu porządkowego (stała referencja)
                if (trueGridArodCue.DataChanged == true)
                {
                    // The pending edit is written to the table first, so the rank read below
                    // belongs to the row as it is shown.
                    trueGridArodCue.UpdateData();
                }

                DataRow newRow = dTabArodCue.NewRow();
                DataRowCollection tabRows = dTabArodCue.Rows;

                int indRankOrder = (int)tabRows[currIndex]["CUE_RANK_ORDER"];
                if (insertBefore == false)
                {
                    // Inserting after moves the insert point and the new rank one step past the
                    // current row.
                    ++currIndex;
                    ++indRankOrder;
                }

                newRow["CUE_RANK_ORDER"] = indRankOrder;

                // The rows are shifted before the new row is added, so the new row's own rank is
                // not raised with them.
                for (Int32 indRow = currIndex; indRow < tabRows.Count; ++indRow)
                {
                    tabRows[indRow]["CUE_RANK_ORDER"] = (int)tabRows[indRow]["CUE_RANK_ORDER"] + 1;
                }
                tabRows.InsertAt(newRow, currIndex);
            }
        }

        /// <summary>
        /// Split 0 inserts a whole new group: a new AROD_SPAREA_ORDER with SP_RANK_ORDER 1, placed
        /// before the first row or after the last row of the current group. Any other split inserts
        /// a row inside the current group by raising SP_RANK_ORDER only. Rows are assumed to be
        /// stored grouped and sorted by these two orders.
        /// </summary>
        private void InsertArodSpecAreaSpareaRecord(bool insertBefore)
        {
            Int32 currIndex = trueGridArodSpecAreaSparea.Row;
            if (currIndex >= 0)
            {
                // Zapewnienie poprawności indeksu porządkowego (stała referencja)
                if (trueGridArodSpecAreaSparea.DataChanged == true)
                {
                    trueGridArodSpecAreaSparea.UpdateData();
                }

                DataRow newRow = dTabArodSpecAreaSparea.NewRow();
                DataRowCollection tabRows = dTabArodSpecAreaSparea.Rows;

                int k = (int)tabRows[currIndex]["AROD_SPAREA_ORDER"];
                newRow["AROD_SPAREA_ORDER"] = k;

                // The active split decides between a group-level insert and a row-within-group
                // insert.
                if (trueGridArodSpecAreaSparea.SplitIndex == 0)
                {
                    //PŁAT
                    newRow["SP_RANK_ORDER"] = 1;
                    if (insertBefore == true)
                    {
                        // Walks back to the first row of the current group. Example: the orders
                        // are [1,2,2,2], the current index is 3 and k is 2; currIndex ends at 1
                        // and the loop stops at index 0.
                        for (int indRow = currIndex - 1; indRow >= 0; --indRow)
                        {
                            if (k != (int)tabRows[indRow]["AROD_SPAREA_ORDER"]) break;
                            --currIndex;
                        }
                    }
                    else
                    {
                        // The new group takes k+1 and goes just past the last row of group k.
                        // Example: the orders are [1,2,2,3] and the current index is 1; the scan
                        // stops at 3, the new row gets 3 at index 3, and the old 3 becomes 4. If
                        // group k runs to the end, currIndex becomes Count and InsertAt appends
                        // the row.
                        newRow["AROD_SPAREA_ORDER"] = k + 1;
                        Int32 indRow2 = 0;
                        for (indRow2 = currIndex + 1; indRow2 < tabRows.Count; ++indRow2)
                        {
                            if (k != (int)tabRows[indRow2]["AROD_SPAREA_ORDER"]) break;
                        }
                        currIndex = indRow2;
                    }
                    // When inserting before, the current group itself is shifted to k+1 while the
                    // new row keeps k, so it sorts first.
                    for (Int32 indRow2 = currIndex; indRow2 < tabRows.Count; ++indRow2)
                    {
                        tabRows[indRow2]["AROD_SPAREA_ORDER"] = (int)tabRows[indRow2]["AROD_SPAREA_ORDER"] + 1;
                    }
                }
                else
                {
                    //GATUNEK
                    int nSpRank = (int)tabRows[currIndex]["SP_RANK_ORDER"];
                    // Columns 0 to 4 are copied by position from the current row, so the new row
                    // shares those values; this depends on the table's column order.
                    for (int i = 0; i <= 4; ++i)
                    {
                        newRow[i] = tabRows[currIndex][i];
                    }

                    if (insertBefore == true)
                    {
                        newRow["SP_RANK_ORDER"] = nSpRank;
                    }
                    else
                    {
                        newRow["SP_RANK_ORDER"] = nSpRank + 1;
                        ++currIndex;
                    }

                    // Only ranks inside group k are raised; the loop stops at the first row of
                    // another group. Example: with group ranks [1,2,3] and an insert after rank 2,
                    // the new row gets 3 and the old 3 becomes 4.
                    for (int indRow = currIndex; indRow < tabRows.Count; ++indRow)
                    {
                        if (k != (int)tabRows[indRow]["AROD_SPAREA_ORDER"]) break;
                        tabRows[indRow]["SP_RANK_ORDER"] = (int)tabRows[indRow]["SP_RANK_ORDER"] + 1;
                    }
                }

                tabRows.InsertAt(newRow, currIndex);
                // The grid is redrawn so the renumbered orders appear at once.
                this.trueGridArodSpecAreaSparea.Refresh();
            }                    
        }

        /// <summary>
        /// Follows the same scheme with STOREY_RANK_ORDER as the group order and SPECIES_RANK_ORDER
        /// inside it. insertStorey chooses a new storey group with species rank 1; otherwise a
        /// species row is added inside the current storey. Afterwards the cursor is placed on the
        /// new row.
        /// </summary>
        private void InsertArodStoreySpeciesRecord(bool insertBefore, bool insertStorey)
        {
            Int32 currIndex = trueGridArodStoreySpecies.Row;
            if (currIndex >= 0)
            {
                // Zapewnienie poprawności indeksu porządkowego (stała referencja)
                if (trueGridArodStoreySpecies.DataChanged == true)
                {
                    trueGridArodStoreySpecies.UpdateData();
                }

                DataRow newRow = dTabArodStoreySpecies.NewRow();
                DataRowCollection tabRows = dTabArodStoreySpecies.Rows;

                if (insertStorey == true)
                {
                    int iStoreyRank = (int)tabRows[currIndex]["STOREY_RANK_ORDER"];
                    newRow["SPECIES_RANK_ORDER"] = 1;
                    if (insertBefore == true)
                    {
                        newRow["STOREY_RANK_ORDER"] = iStoreyRank;
                        // Moves currIndex back to the first row of the current storey, so the new
                        // storey goes above the whole group.
                        for (int indRow = currIndex - 1; indRow >= 0; --indRow)
                        {
                            if (iStoreyRank != (int)tabRows[indRow]["STOREY_RANK_ORDER"]) break;
                            --currIndex;
                        }
                    }
                    else
                    {
                        newRow["STOREY_RANK_ORDER"] = iStoreyRank + 1;
                        Int32 indRow = 0;
                        // Finds the index just past the current storey, or Count when the storey
                        // is the last one, so the new storey is added after it.
                        for (indRow = currIndex + 1; indRow < tabRows.Count; ++indRow)
                        {
                            if (iStoreyRank != (int)tabRows[indRow]["STOREY_RANK_ORDER"]) break;
                        }
                        currIndex = indRow;
                    }

                    // Renumeracja kolejności wysokościowej
                    for (int indRow = currIndex; indRow < tabRows.Count; ++indRow)
                    {
                        tabRows[indRow]["STOREY_RANK_ORDER"] = (int)tabRows[indRow]["STOREY_RANK_ORDER"] + 1;
                    }
                }
                else
                {
                    int iStoreyRank = (int)tabRows[currIndex]["STOREY_RANK_ORDER"];
                    newRow["STOREY_RANK_ORDER"] = iStoreyRank;
                    int iSpeciesRank = (int)tabRows[currIndex]["SPECIES_RANK_ORDER"];
                    // The first four columns are copied by position, so the new species row
                    // carries the storey's values.
                    for (int i = 0; i <= 3; ++i)
                    {
                        newRow[i] = tabRows[currIndex][i];
                    }

                    if (insertBefore == true)
                    {
                        newRow["SPECIES_RANK_ORDER"] = iSpeciesRank;
                    }
                    else
                    {
                        newRow["SPECIES_RANK_ORDER"] = iSpeciesRank + 1;
                        ++currIndex;
                    }

                    // Only species ranks in the same storey are raised, from the insert point up
                    // to the first row of the next storey.
                    for (int indRow = currIndex; indRow < tabRows.Count; ++indRow)
                    {
                        if (iStoreyRank != (int)tabRows[indRow]["STOREY_RANK_ORDER"]) break;
                        tabRows[indRow]["SPECIES_RANK_ORDER"] = (int)tabRows[indRow]["SPECIES_RANK_ORDER"] + 1;
                    }
                }
                tabRows.InsertAt(newRow, currIndex);
                // Editing is ended before AcceptChanges, which marks the inserted and renumbered
                // rows as unchanged in the DataTable.
                trueGridArodStoreySpecies.EditActive = false;

                dTabArodStoreySpecies.AcceptChanges();
                this.trueGridArodStoreySpecies.Refresh();

                // Storey inserts put the cursor on split 0 column 0, and species inserts on split
                // 1 column 4. BeforeUpdate requires values in these two columns.
                this.trueGridArodStoreySpecies.Row = currIndex;
                if (insertStorey == true)
                {
                    this.trueGridArodStoreySpecies.SplitIndex = 0;
                    this.trueGridArodStoreySpecies.Col = 0;
                }
                else
                {
                    this.trueGridArodStoreySpecies.SplitIndex = 1;
                    this.trueGridArodStoreySpecies.Col = 4;
                }
            }
        }

        /// <summary>
        /// Sets every grid's current cell to its first row and column, and the split grids to split
        /// 0. The two description grids only get their column reset.
        /// </summary>
        private void ParkGridCursorPosition()
        {
            this.trueGridArodLandUse.Row = 0;
            this.trueGridArodLandUse.Col = 0;

            this.trueGridSubareaDesc.Col = 0;
            this.trueGridSiteTypeDesc.Col = 0;

            this.trueGridArodStoreySpecies.SplitIndex = 0;
            this.trueGridArodStoreySpecies.Row = 0;
            this.trueGridArodStoreySpecies.Col = 0;

            this.trueGridArodCue.Row = 0;
            this.trueGridArodCue.Col = 0;

            this.trueGridArodPhenomena.Row = 0;
            this.trueGridArodPhenomena.Col = 0;

            this.trueGridArodSpecAreaSparea.SplitIndex = 0;
            this.trueGridArodSpecAreaSparea.Row = 0;
            this.trueGridArodSpecAreaSparea.Col = 0;
        }

        /// <summary>
        /// AcceptChanges runs first because rows marked deleted stay in Rows until it is called,
        /// and writing to them would throw. Column 0 is then renumbered 1..N in table order.
        /// Example: after deleting the middle of three rows, the remaining two become 1 and 2.
        /// </summary>
        private void RecalculatePhenRankOrder()
        {
            this.dTabArodPhenomena.AcceptChanges();
            for (int indRow = 0, N = this.dTabArodPhenomena.Rows.Count; indRow < N; ++indRow)
            {
                this.dTabArodPhenomena.Rows[indRow][0] = indRow + 1;
            }

            this.trueGridArodPhenomena.RefreshCol(0);
        }

        /// <summary>
        /// Acts only when exactly one subarea row is loaded. It joins column 1 of each category row
        /// with single spaces into column 2 of the subarea description grid; an empty table writes
        /// an empty string. Example: rows "A" and "B" give "A B".
        /// </summary>
        private void RefreshArodCategoryDesc()
        {
            if (dTabSubarea.Rows.Count == 1)
            {
                dTabSubareaArodCategory.AcceptChanges();
                DataRowCollection tabRows = dTabSubareaArodCategory.Rows;

                String tSativum = String.Empty;
                for (int k = 0; k < tabRows.Count; ++k)
                {
                    if (k > 0) tSativum += " ";
                    tSativum += tabRows[k][1].ToString();
                }
                this.trueGridSubareaDesc.Columns[2].Value = tSativum;
            }
        }

        /// <summary>
        /// Joins column 1 of the goal rows with spaces into column 7, the cell that
        /// ShowSiteTypeArodGoal splits on spaces, so the two round-trip.
        /// </summary>
        private void RefreshArodGoalDesc()
        {
            if (dTabSubarea.Rows.Count == 1)
            {
                dTabSiteTypeArodGoal.AcceptChanges();
                DataRowCollection tabRows = dTabSiteTypeArodGoal.Rows;

                String tSativum = String.Empty;
                for (int k = 0; k < tabRows.Count; ++k)
                {
                    if (k > 0) tSativum += " ";
                    tSativum += tabRows[k][1].ToString();
                }
                this.trueGridSubareaDesc.Columns[7].Value = tSativum;
            }
        }

        /// <summary>
        /// Each soil row contributes column 1, directly followed by column 2 when it is not null,
        /// and rows are separated by a space. Example: ("x", "2") and ("y", null) give "x2 y".
        /// </summary>
        private void RefreshArodSoilDesc()
        {
            if (dTabSubarea.Rows.Count == 1)
            {
                dTabSiteTypeArodSoil.AcceptChanges();
                DataRowCollection tabRows = dTabSiteTypeArodSoil.Rows;

                String tSativum = String.Empty;
                for (int k = 0; k < tabRows.Count; ++k)
                {
                    if (k > 0) tSativum += " ";
                    tSativum += tabRows[k][1].ToString();
                    if (tabRows[k][2] != DBNull.Value)
                    {
                        tSativum += tabRows[k][2].ToString();
                    }
                }

                this.trueGridSiteTypeDesc.Columns[3].Value = tSativum;
            }
        }

        /// <summary>
        /// Joins column 1 of the stand rows with spaces into column 3 of the subarea description
        /// grid, again only when there is one subarea row.
        /// </summary>
        private void RefreshArodStandPecDesc()
        {
            if (dTabSubarea.Rows.Count == 1)
            {
                dTabSubareaArodStandPec.AcceptChanges();
                DataRowCollection tabRows = dTabSubareaArodStandPec.Rows;

                String tSativum = String.Empty;
                for (int k = 0; k < tabRows.Count; ++k)
                {
                    if (k > 0) tSativum += " ";
                    tSativum += tabRows[k][1].ToString();
                }
                this.trueGridSubareaDesc.Columns[3].Value = tSativum;
            }
        }
      
        
        /// <summary>
        /// Wyszukiwarka rekordów w tablicach słownikowych.
        /// </summary>
        /// <param name="tableName">nazwa tablicy, w której ma być wyszukiwany rekord</param>
        /// <param name="keyFieldName">nazwa pola, po którym ma być wyszukiwany rekord</param>
        /// <param name="keyValue">wartość klucza wyszukiwania rekordu</param>
        /// <returns>
        /// tablica odnalezionych rekordów
        /// </returns>
        private DataRow[] SelectFromForesTaxDictTable(string tableName, string keyFieldName, string keyValue)
        {
            // An unknown tableName leaves tab null, so the Select call would throw.
            DataTable tab = this.foresTaxDictDS.DataSet.Tables[tableName];
            // Single quotes are doubled so the value can sit inside the quoted literal of the
            // DataTable.Select filter. The field name is inserted as given.
            string safeValue = (keyValue == null) ? null : keyValue.Replace("'", "''");
            return tab.Select(string.Format("{0}='{1}'", keyFieldName, safeValue));
        }             

        /// <summary>
        /// Acts only on a real change of the flag. When switching to editable while tab page 2 is
        /// selected, the first page is selected instead.
        /// </summary>
        private void SetReadOnly(bool read)
        {
            if (readOnly != read)
            {
                readOnly = read;
                ApplyReadOnly();
                if (readOnly == false)
                {
                    if (tabCtlPages.SelectedIndex == 2) tabCtlPages.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Rebinds the single shared soil drop-down to the species dictionary for column 0 or the
        /// level dictionary for column 1. Other indexes change nothing. The combo shows code,
        /// number and name, and returns the _CD field.
        /// </summary>
        private void SetSiteTypeArodSoilColumnDict(int colIndex)
        {
            DataTable tTab = null;
            string key_field = string.Empty;
            string keynum_field = string.Empty;
            string name_field = string.Empty;

            if (colIndex == 0)
            {
                tTab = this.foresTaxDictDS.DataSet.Tables["SOIL_SPECIES_DIC"];
                key_field = "SOIL_SPECIES_NR";
                keynum_field = "SOIL_SPECIES_CD";
                name_field = "SOIL_SPECIES_NAME";
            }
            else if (colIndex == 1)
            {
                tTab = this.foresTaxDictDS.DataSet.Tables["SOIL_LEVEL_DIC"];
                key_field = "SOIL_LEVEL_NR";
                keynum_field = "SOIL_LEVEL_CD";
                name_field = "SOIL_LEVEL_NAME";
            }

            if (tTab != null)
            {
                this.dViewSiteTypeArodSoilDict.Table = tTab;
                this.dViewSiteTypeArodSoilDict.Sort = keynum_field;

                this.trueCboSiteTypeArodSoilDict.Columns[0].DataField = keynum_field;
                this.trueCboSiteTypeArodSoilDict.Columns[1].DataField = key_field;
                this.trueCboSiteTypeArodSoilDict.Columns[2].DataField = name_field;
                this.trueCboSiteTypeArodSoilDict.DataField = keynum_field;

                this.trueCboSiteTypeArodSoilDict.SetDataBinding(this.dViewSiteTypeArodSoilDict, String.Empty, true);
                
                // An empty dictionary removes the drop-down from the column instead of attaching
                // an empty list.
                if (this.dViewSiteTypeArodSoilDict.Count == 0)
                {
                    this.trueGridSiteTypeArodSoil.Columns[colIndex].DropDown = null;
                }
                else
                {
                    this.trueGridSiteTypeArodSoil.Columns[colIndex].DropDown = this.trueCboSiteTypeArodSoilDict;
                }
            }
        }

        /// <summary>
        /// Rebinds the shared phenomena drop-down to the given table for one grid column. The
        /// stored row filter applies only when the key field is PHENOMENA_CD, and the comparison
        /// ignores case. The count is checked after filtering, so a filter matching nothing removes
        /// the drop-down.
        /// </summary>
        private void SetArodPhenomenaColumnDictionary(int colIndex, DataTable table, string numField, string keyField, string nameField)
        {
            this.dViewArodPhenomenaDict.Table = table;
            this.dViewArodPhenomenaDict.Sort = keyField;

            if (keyField.ToUpper() == "PHENOMENA_CD")
            {
                this.dViewArodPhenomenaDict.RowFilter = dViewArodPhenomenaDictRowFilter;
            }
            else
            {
                this.dViewArodPhenomenaDict.RowFilter = string.Empty;
            }

            if (this.dViewArodPhenomenaDict.Count > 0)
            {
                this.trueCboArodPhenomenaDict.Columns[0].DataField = keyField;
                this.trueCboArodPhenomenaDict.Columns[1].DataField = numField;
                this.trueCboArodPhenomenaDict.Columns[2].DataField = nameField;
                this.trueCboArodPhenomenaDict.DataField = keyField;


                this.trueCboArodPhenomenaDict.SetDataBinding(this.dViewArodPhenomenaDict, String.Empty, true);
                this.trueGridArodPhenomena.Columns[colIndex].DropDown = this.trueCboArodPhenomenaDict;
            }
            else
            {
                this.trueGridArodPhenomena.Columns[colIndex].DropDown = null;
            }
        }

        private void ShowSiteTypeArodGoal()
        {
            ShowSiteTypeArodGoal(String.Empty);
        }

        /// <summary>
        /// When isGtdDict is set, no pop-up is shown; a warning appears only if that dictionary is
        /// empty, and the method returns either way. Otherwise the goal grid opens under column 7,
        /// its table is rebuilt from the cell text, and the typed character is forwarded.
        /// </summary>
        private void ShowSiteTypeArodGoal(String sign)
        {
            if (this.isGtdDict)
            {
                if (this.gtdDictTab.Rows.Count == 0)
                {
                    MessageBox.Show("Zdefiniuj wartości w słowniku typów drzewostanu",
                        "Bra pozycji w słowniku", MessageBoxButtons.OK);
                }
                return;
            }
            // The cell's X is shifted by the grid's and panel's left offsets, and Y is set just
            // below the grid's bottom edge, so the pop-up sits under the cell in this control's
            // coordinates.
            Point location = trueGridSubareaDescUtils.FindCellLocation(0, 0, 7);

            location.X = location.X + this.trueGridSubareaDesc.Left + this.pnlSubareaDescription.Left;
            location.Y = this.trueGridSubareaDesc.Top + this.trueGridSubareaDesc.Height + this.pnlSubareaDescription.Top;
            this.trueGridSiteTypeArodGoal.Location = location;
            this.trueGridSiteTypeArodGoal.Show();
            this.trueGridSiteTypeArodGoal.Focus();
            this.trueGridSiteTypeArodGoal.Select();

            // The goal table is emptied and refilled from the cell text split on single spaces,
            // each row holding index, token and "D". An empty cell still yields one row with an
            // empty token, and double spaces yield empty tokens.
            this.dTabSiteTypeArodGoal.Clear();

            String tGoal = this.trueGridSubareaDesc.Columns[7].Text.Trim();
            String[] tGoals = tGoal.Split(' ');
            for (int k = 0; k < tGoals.Length; ++k)
            {
                object[] tt = new object[3];
                tt[0] = k;
                tt[1] = tGoals[k];
                tt[2] = "D";

                dTabSiteTypeArodGoal.Rows.Add(tt);
            }

            this.trueGridSiteTypeArodGoal.Rebind(true);

            if (sign.Length > 0)
            {
                // SendKeys types the character that started the edit into the now focused pop-up,
                // so the keystroke is not lost.
                SendKeys.Send(sign);
            }
        }

        private void ShowSiteTypeArodSoil()
        {
            ShowSiteTypeArodSoil(String.Empty);
        }

        /// <summary>
        /// Unlike the goal pop-up, this one only shows and focuses the soil grid; it does not
        /// reload its rows.
        /// </summary>
        private void ShowSiteTypeArodSoil(String sign)
        {
            Point location = trueGridSiteTypeDescUtils.FindCellLocation(0, 0, 3);

            location.X = location.X + this.trueGridSiteTypeDesc.Left + this.pnlSiteTypeDesc.Left;
            location.Y = this.trueGridSiteTypeDesc.Top + this.trueGridSiteTypeDesc.Height + this.pnlSiteTypeDesc.Top;
            this.trueGridSiteTypeArodSoil.Location = location;
            this.trueGridSiteTypeArodSoil.Show();
            this.trueGridSiteTypeArodSoil.Focus();
            this.trueGridSiteTypeArodSoil.Select();

            if (sign.Length > 0)
            {
                SendKeys.Send(sign);
            }
        }

        private void ShowSubareaArodCategory()
        {
            ShowSubareaArodCategory(String.Empty);
        }

        private void ShowSubareaArodCategory(String sign)
        {
            Point location = trueGridSubareaDescUtils.FindCellLocation(0, 0, 1);

            location.X = location.X + this.trueGridSubareaDesc.Left + this.pnlSubareaDescription.Left;
            location.Y = this.trueGridSubareaDesc.Top + this.trueGridSubareaDesc.Height + this.pnlSubareaDescription.Top;
            this.trueGridSubareaArodCategory.Location = location;
            this.trueGridSubareaArodCategory.Show();
            this.trueGridSubareaArodCategory.Focus();
            this.trueGridSubareaArodCategory.Select();
            // Visible is set again after Show; setting it a second time has no further effect.
            this.trueGridSubareaArodCategory.Visible = true;

            if (sign.Length > 0)
            {
                SendKeys.Send(sign);
            }
        }

        private void ShowSubareaArodStandPec()
        {
            ShowSubareaArodStandPec(String.Empty);
        }

        private void ShowSubareaArodStandPec(String sign)
        {
            Point location = trueGridSubareaDescUtils.FindCellLocation(0, 0, 2);

            location.X = location.X + this.trueGridSubareaDesc.Left + this.pnlSubareaDescription.Left;
            location.Y = this.trueGridSubareaDesc.Top + this.trueGridSubareaDesc.Height + this.pnlSubareaDescription.Top;
            this.trueGridSubareaArodStandPec.Location = location;
            this.trueGridSubareaArodStandPec.Show();
            this.trueGridSubareaArodStandPec.Focus();
            this.trueGridSubareaArodStandPec.Select();
            this.trueGridSubareaArodStandPec.Visible = true;

            if (sign.Length > 0)
            {
                SendKeys.Send(sign);
            }
        }
        #endregion

        #region Events
        private void adrBoxAdressForest_AdressForestPartsChanged(object sender, EventArgs ea)
        {
            // The cached forest address is re-read each time one of its parts changes.
            this.adressForest = adrBoxAdressForest.GetAdressForest();
        }

        private void miArodCueDelete_Click(object sender, EventArgs e)
        {
            DeleteArodCueRecord();
        }

        private void miArodCueInsertItem_Click(object sender, EventArgs e)
        {
            // Both insert menu items share this handler, and the sender picks before or after.
            InsertArodCueRecord(sender == this.miArodCueInsertBefore);
        }

        private void miArodStoreySpeciesDelete_Click(object sender, EventArgs e)
        {
            DeleteArodStoreySpeciesRecord();
        }

        private void miArodStoreySpeciesInsertItem_Click(object sender, EventArgs ea)
        {
            // The plain Before and After items insert storeys, and the G items insert species. Any
            // other sender counts as an insert of a species after the current row.
            bool insertBefore = (sender == miArodStoreySpeciesInsertBefore) || (sender == miArodStoreySpeciesInsertGBefore);
            bool insertStorey = (sender == miArodStoreySpeciesInsertBefore) || (sender == miArodStoreySpeciesInsertAfter);

            InsertArodStoreySpeciesRecord(insertBefore, insertStorey);
        }

        /// <summary>
        /// Shared by several grids: Delete removes the current row only when that grid allows
        /// deletion.
        /// </summary>
        private void trueGridItem_KeyDown(object sender, KeyEventArgs ea)
        {
            C1TrueDBGrid dataGrid = (C1TrueDBGrid)sender;
            if ((dataGrid.AllowDelete == true) && (ea.KeyCode == Keys.Delete))
            {
                dataGrid.Delete();
            }
        }
        #endregion

        #region Events C1TrueDBGrid
        /// <summary>
        /// Ignored in read-only mode. A value entered in column 0 of a new row sets column 6 to 100
        /// and copies the subarea text into column 2. An edit of column 2 is read as a whole-number
        /// percentage and turned into an area.
        /// </summary>
        private void trueGridArodCue_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            if (readOnly == false)
            {
                if (e.ColIndex == 0)
                {
                    if (trueGridArodCue.AddNewMode != AddNewModeEnum.NoAddNew)
                    {
                        object o = e.Column.DataColumn.Value;
                        if (o != DBNull.Value)
                        {
                            trueGridArodCue.Columns[6].Value = 100;

                            trueGridArodCue.Columns[2].Text = this.txtSubArea.Text;
                        }
                    }
                }
                else if (e.ColIndex == 2)
                {
                    object o = e.Column.DataColumn.Value;
                    if (o != DBNull.Value)
                    {
                        int spPart = (int)o;
                        if (spPart == 100)
                        {
                            trueGridArodCue.Columns[2].Text = this.txtSubArea.Text;
                        }
                        else
                        {
                            double subArea;
                            if (double.TryParse(this.txtSubArea.Text, out subArea) == true)
                            {
                                // Example: 40 with subarea 2.5 gives 40/100.0*2.5 = 1.0. An
                                // unparsable subarea text clears the cell to DBNull.
                                trueGridArodCue.Columns[2].Value = spPart / 100.0 * subArea;
                            }
                            else
                            {
                                trueGridArodCue.Columns[2].Value = DBNull.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Column 3 cannot be edited while column 6 holds any value.
        /// </summary>
        private void trueGridArodCue_BeforeColEdit(object sender, C1.Win.C1TrueDBGrid.BeforeColEditEventArgs e)
        {
            if (e.ColIndex == 3)
            {
                object o = trueGridArodCue.Columns[6].Value;
                if (o != DBNull.Value)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Columns 0 to 3 are locked on any row whose column 0 equals the previous row's value.
        /// Only the first row of a storey can change storey-level data, and row 0 is never locked.
        /// </summary>
        private void trueGridArodStoreySpecies_BeforeColEdit(object sender, C1.Win.C1TrueDBGrid.BeforeColEditEventArgs ea)
        {
            if (ea.ColIndex <= 3)
            {
                Int32 currIndex = trueGridArodStoreySpecies.Row;
                if (currIndex > 0)
                {
                    Int32 prevIndex = currIndex - 1;
                    C1.Win.C1TrueDBGrid.C1DataColumn dColumn = trueGridArodStoreySpecies.Columns[0];
                    Object currVal = dColumn.CellValue(currIndex);
                    Object prevVal = dColumn.CellValue(prevIndex);
                    if ((currVal != DBNull.Value) && (prevVal != DBNull.Value))
                    {
                        ea.Cancel = ((String)currVal == (String)prevVal);
                    }
                }
            }
        }

        /// <summary>
        /// Deleted rows are committed and the grid redrawn, so FetchRowStyle recomputes which
        /// repeated cells are hidden.
        /// </summary>
        private void trueGridArodStoreySpecies_AfterDelete(object sender, EventArgs e)
        {
            dTabArodStoreySpecies.AcceptChanges();
            this.trueGridArodStoreySpecies.Refresh();
        }

        private void trueGridArodStoreySpecies_AfterUpdate(object sender, EventArgs e)
        {
            this.trueGridArodStoreySpecies.Refresh();
        }

        private void trueGridArodStoreySpecies_FetchRowStyle(object sender, FetchRowStyleEventArgs ea)
        {
            if ((ea.Split == 0) && (this.dViewArodStoreySpecies.Count > 0))
            {
                Int32 prevIndex = ea.Row - 1;
                if (prevIndex >= 0)
                {
                    C1.Win.C1TrueDBGrid.C1DataColumn dColumn = trueGridArodStoreySpecies.Columns[0];
                    Object currVal = dColumn.CellValue(ea.Row);
                    Object prevVal = dColumn.CellValue(prevIndex);
                    if ((currVal != DBNull.Value) && (prevVal != DBNull.Value) && ((String)currVal == (String)prevVal))
                    {
                        ea.CellStyle.BackColor = System.Drawing.SystemColors.Window;
                        ea.CellStyle.ForeColor = System.Drawing.SystemColors.Window;
                    }
                }
            }
        }

        
        /// <summary>
        /// A typed character on column 1, 2 or 7 cancels in-cell editing and opens the matching
        /// pop-up with that character. Edits started without a character (KeyChar '\0') proceed
        /// normally.
        /// </summary>
        private void trueGridSubareaDesc_BeforeColEdit(object sender, C1.Win.C1TrueDBGrid.BeforeColEditEventArgs e)
        {
            String sign = e.KeyChar.ToString();
            if ((readOnly == false) && (sign != "\0"))
            {
                switch (e.ColIndex)
                {
                    case 1:
                        e.Cancel = true;
                        ShowSubareaArodCategory(sign);
                        break;
                    case 2:
                        e.Cancel = true;
                        ShowSubareaArodStandPec(sign);
                        break;
                    case 7:
                        e.Cancel = true;
                        ShowSiteTypeArodGoal(sign);
                        break;
                }
            }
        }



        /// <summary>
        /// Cancels every update in read-only mode. For a new row, storey and species ranks are
        /// derived from the view's second-to-last row, which is taken to be the row just before the
        /// new one. Columns 0 and 4 are then required.
        /// </summary>
        private void trueGridArodStoreySpecies_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
            if (readOnly == true)
            {
                e.Cancel = true;
                return;
            }

            C1DataColumnCollection dColumns = this.trueGridArodStoreySpecies.Columns;
            if (trueGridArodStoreySpecies.AddNewMode != AddNewModeEnum.NoAddNew)
            {
                Boolean filled = false;
                for (int k = 0; k < 3; ++k)
                {
                    if (dColumns[k].Value != DBNull.Value)
                    {
                        filled = true;
                        break;
                    }
                }

                if (dViewArodStoreySpecies.Count > 1)
                {
                    DataRowView tView = dViewArodStoreySpecies[dViewArodStoreySpecies.Count - 2];
                    // With columns 0 to 2 all empty, the row continues the previous storey: it
                    // copies those columns (and column 3 if empty) and takes the next species
                    // rank. Example: previous storey 2, species 3 gives 2 and 4. A filled row
                    // starts storey 3 with species 1.
                    if (filled == false)
                    {
                        for (int k = 0; k < 3; ++k)
                        {
                            dColumns[k].Value = tView[k];
                        }

                        if (dColumns[3].Value == DBNull.Value)
                        {
                            dColumns[3].Value = tView[3];
                        }

                        dColumns["STOREY_RANK_ORDER"].Value = tView["STOREY_RANK_ORDER"];
                        dColumns["SPECIES_RANK_ORDER"].Value = (int)tView["SPECIES_RANK_ORDER"] + 1;
                    }
                    else
                    {
                        dColumns["STOREY_RANK_ORDER"].Value = (int)tView["STOREY_RANK_ORDER"] + 1;
                        dColumns["SPECIES_RANK_ORDER"].Value = 1;
                    }
                }
                else
                {
                    // When the view holds only the new row, it becomes the first storey and the
                    // first species.
                    dColumns["STOREY_RANK_ORDER"].Value = 1;
                    dColumns["SPECIES_RANK_ORDER"].Value = 1;
                }
            }

            if (dColumns[0].Value == DBNull.Value)
            {
                e.Cancel = true;
                this.msgBoxDlg.ShowWarning("Brak wprowadzonego kodu warstwy!");
                this.trueGridArodStoreySpecies.Col = 0;
            }
            else if (dColumns[4].Value == DBNull.Value)
            {
                e.Cancel = true;
                this.msgBoxDlg.ShowWarning("Brak wprowadzonego kodu gatunku!");
                this.trueGridArodStoreySpecies.Col = 4;
            }

            // After a cancel, focus returns to the grid, and Col already points at the missing
            // column.
            if (e.Cancel)
            {
                trueGridArodStoreySpecies.Select();
            }
        }

        /// <summary>
        /// trueGridArodStoreySpecies_KeyDown jest to handler obsługi zdarzeń klawiatury, 
        /// </summary>
        /// <param name="sender">C1.Win.C1TrueDBGrid.C1TrueDBGrid - siatka typu C1TrueDBGrid</param>
        /// <param name="e">KeyEventArgs - e</param>
        private void trueGridArodStoreySpecies_KeyDown(object sender, KeyEventArgs e)
        {
            // Return first runs replaceNumber on a column that has a drop-down. In split 1, Return
            // on column 4, when both IsEmpty checks pass, commits and jumps to the next row's
            // split 0 column 0. On column 10 it moves to the next row's column 4. Tab commits and
            // moves to the cue grid, and Shift+Tab moves back to whichever description grid is
            // visible.
            if (readOnly == false)
            {
                if (e.KeyCode == Keys.Return)
                {
                    C1.Win.C1TrueDBGrid.C1TrueDBGrid grid = (C1.Win.C1TrueDBGrid.C1TrueDBGrid)sender;
                    if (grid.Columns[grid.Col].DropDown != null)
                    {
                        replaceNumber(grid, grid.Col);
                    }

                    if (this.trueGridArodStoreySpecies.SplitIndex == 1)
                    {
                        if (this.trueGridArodStoreySpecies.Col == 4)
                        {
                            if (IsEmpty(trueGridArodStoreySpecies, 0, 0) && IsEmpty(trueGridArodStoreySpecies, 1, 4))
                            {
                                trueGridArodStoreySpecies.UpdateData();
                                trueGridArodStoreySpecies.SplitIndex = 0;
                                trueGridArodStoreySpecies.Col = 0;
                                trueGridArodStoreySpecies.Row = this.trueGridArodStoreySpecies.Row + 1;
                                e.Handled = true;
                            }
                        }
                        else if (this.trueGridArodStoreySpecies.Col == 10)
                        {
                            trueGridArodStoreySpecies.UpdateData();
                            trueGridArodStoreySpecies.SplitIndex = 1;
                            trueGridArodStoreySpecies.Row = this.trueGridArodStoreySpecies.Row + 1;
                            trueGridArodStoreySpecies.Col = 4;
                            e.Handled = true;
                        }
                    }
                }
                else if (e.KeyCode == Keys.Tab)
                {
                    trueGridArodStoreySpecies.UpdateData();

                    if (e.Shift == false)
                    {
                        trueGridArodCue.Col = 0;
                        trueGridArodCue.Row = 0;

                        this.trueGridArodCue.Select();
                    }
                    else
                    {
                        if (this.trueGridSiteTypeDesc.Visible == true)
                        {
                            this.trueGridSiteTypeDesc.Select();
                            this.trueGridSiteTypeDesc.Col = 0;
                        }
                        else
                        {
                            this.trueGridSubareaDesc.Select();
                            this.trueGridSubareaDesc.Col = 0;
                        }
                    }
                    // Marking Tab handled stops the grid's own cell navigation from running after
                    // the focus change.
                    e.Handled = true;
                }
            }
        }
        #endregion

    }
}
