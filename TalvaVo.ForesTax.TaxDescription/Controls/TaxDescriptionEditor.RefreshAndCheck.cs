/*
 * Loads one stand's tax description into the editor's DataTables and checks the edited data before
 * it is saved. RefreshTaxDescription clears each table and, for an existing record, fills it
 * through baseManager.Connection with queries keyed by arodesIntNum. It then derives display
 * columns and calls the per-table Refresh...Desc helpers; for a new record the tables stay empty
 * except for one blank subarea row. CheckTaxDescription rebuilds the goal table from the subarea
 * grid, requires an open connection and the matching add or edit permission, and commits pending
 * grid edits into the tables. It then runs duplicate-key checks and shows every failure in one
 * dialog, returning false.
 */
#region Using

using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.Win.C1TrueDBGrid;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Windows.Controls;
using TalvaVo.ForesTax.Data;
using C1.Win.C1Preview;

#endregion

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
    public partial class TaxDescriptionEditor : UserControl
    {
        #region Public

        /// <summary>
        /// With a null baseManager only the subarea table is cleared and isSubareaSelected reset;
        /// every other table and text box keeps its previous content.
        /// </summary>
        public void RefreshTaxDescription()
        {
            // Cleared before the baseManager check, so the subarea grid is empty even when nothing
            // can be loaded.
            dTabSubarea.Rows.Clear();

            isSubareaSelected = false;

            if (baseManager != null)
            {
                DataRowCollection subareaRows = dTabSubarea.Rows;

                //odświeżenie danych dla opisu taksacyjnego
                if (addNewRecord == false)
                {
                    //odświeżenie gridów dla wszystkich powierzchni
                    Object adressForestObject = baseManager.Connection.ExecuteScalar(string.Format(TaxDescriptionSqls.SELECT_ADRESS_FOREST_BY_ARODES_INT_NUM_TEMPLATE,arodesIntNum));
                    // ExecuteScalar yields null when no row matches and DBNull when the column is
                    // null; both become an empty string so SetAdressForest always receives a
                    // string.
                    if (adressForestObject == null || adressForestObject == DBNull.Value)
                    {
                        adressForest = String.Empty;
                    }
                    else
                    {
                        adressForest = (string)adressForestObject;
                    }
                    // All four address levels are made read-only before the address is applied.
                    adrBoxAdressForest.ReadOnlyCounty = true;
                    adrBoxAdressForest.ReadOnlyDistrict = true;
                    adrBoxAdressForest.ReadOnlyMunicipality = true;
                    adrBoxAdressForest.ReadOnlyCommunity = true;
                    adrBoxAdressForest.SetAdressForest(adressForest);  
                    txtMunicipality.Text = m_strMunicipalityName;
                    txtCommunity.Text = m_strCommunityName;

                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_RECORD_FROM_SUBAREA_TEMPLATE, arodesIntNum), dTabSubarea);
                   
                }
                else //new record
                {
                    //nowy pusty wiersz w grid'SŻ
                    DataRow subareaRow = dTabSubarea.NewRow();
                    // A new record gets one row with only column 0 set to 0, so the grid has a row
                    // to edit while the other columns stay null.
                    subareaRow[0] = 0;
                    dTabSubarea.Rows.Add(subareaRow);
                }

                //zaznaczenie wiersza grid'SŻ
                isSubareaSelected = subareaRows.Count >= 1;
                // The text boxes are filled only when an existing record has exactly one subarea
                // row; with two rows isSubareaSelected is still true but both boxes are blanked.
                if (addNewRecord == false && subareaRows.Count == 1) //edycja
                {
                    // A null SUB_AREA becomes 0, and the value is formatted to four decimals in
                    // the current culture, e.g. 1.5 gives "1.5000" with a period separator.
                    txtSubArea.Text = DBMFunctions.GetDoubleValue(subareaRows[0]["SUB_AREA"], 0).ToString("0.0000");                     
                    txtSubareaInfo.Text = DBMFunctions.GetStringValue(subareaRows[0]["SUBAREA_INFO"], String.Empty);                    
                }
                else
                { 
                    txtSubArea.Text = string.Empty;                
                    txtSubareaInfo.Text = string.Empty;
                }

                
                // Each child table follows the same order: clear, fill only for an existing
                // record, then run its Refresh...Desc helper, which also runs on the empty table
                // for a new record.
                dTabSubareaArodCategory.Rows.Clear();
                if (addNewRecord == false)
                {
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_AROD_CATEGORY_TEMPLATE,arodesIntNum), dTabSubareaArodCategory);                   
                }
                RefreshArodCategoryDesc();


                dTabSubareaArodStandPec.Rows.Clear();
                if (addNewRecord == false)
                {
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_AROD_STAND_PEC_TEMPLATE, arodesIntNum), dTabSubareaArodStandPec);                    
                }
                RefreshArodStandPecDesc();


                dTabSiteTypeArodSoil.Rows.Clear();
                if (addNewRecord == false)
                {
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_SITE_TYPE_SOIL_SPEC_TEMPLATE, arodesIntNum), dTabSiteTypeArodSoil);                    
                }
                RefreshArodSoilDesc();

                dTabSiteTypeArodGoal.Rows.Clear();
                if (addNewRecord == false)
                {
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_AROD_GOAL_TEMPLATE, arodesIntNum), dTabSiteTypeArodGoal);                    
                }
                RefreshArodGoalDesc();

                // Storey species are loaded without a matching refresh helper call here.
                dTabArodStoreySpecies.Rows.Clear();

                if (addNewRecord == false)
                {
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_AROD_STOREY_SPECIES_TEMPLATE, arodesIntNum), dTabArodStoreySpecies);                   
                }


                // The collection reference is live, so the Count used in the loop below includes
                // the rows added by Fill.
                DataRowCollection arodPhenomenaRows = dTabArodPhenomena.Rows;
                arodPhenomenaRows.Clear();

                if (addNewRecord == false)
                {
                    // The template's second argument is an extra filter that drops rows with
                    // phenomena code RUNO.
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_AROD_PHENOMENA_TEMPLATE, arodesIntNum," AND PHENOMENA_CD<>'RUNO'"), dTabArodPhenomena);

                    for (int i = 0; i < arodPhenomenaRows.Count; i++)
                    {
                        // Column 9 becomes true only when column 4 is exactly "T", and false for
                        // any other string; a null column 4 leaves column 9 as loaded.
                        if (arodPhenomenaRows[i].IsNull(4) == false) //sum_existing_prefer
                        {
                            arodPhenomenaRows[i][9] = ((string) arodPhenomenaRows[i][4] == "T"); //odnawianie
                        }

                        if (arodPhenomenaRows[i][1] != DBNull.Value) //phenomena_cd
                        {
                            string phenomenaCD = (string)arodPhenomenaRows[i][1]; //phenomena_cd
                            // The code is upper-cased before the case-sensitive Equals comparisons
                            // with the two constants.
                            phenomenaCD = phenomenaCD.ToUpper();

                            if (phenomenaCD.Equals(PHENOMENA_CD_TREE_SPECIES)) //calc_stand_volume_m3_1000: stand_total_volume
                            {
                                // Column 8 copies column 2 for the tree species code and column 3
                                // for the other constant; any other code leaves column 8
                                // unchanged.
                                arodPhenomenaRows[i][8] = arodPhenomenaRows[i][2]; //temporary_volume
                            }
                            else if (phenomenaCD.Equals(PHENOMENA_CD_PLANT_DIC))
                            {
                                arodPhenomenaRows[i][8] = arodPhenomenaRows[i][3]; //temporary_volume
                            }
                        }
                    }
                }

                dTabArodSpecAreaSparea.Rows.Clear();

                if (addNewRecord == false)
                {
                    String tabNameParent = "F_AROD_SPEC_AREA";

                    String[] tabNameChild = { "F_SPECIES_SPAREA" };

                    String[] subjoin = { "(F_AROD_SPEC_AREA.ARODES_INT_NUM=F_SPECIES_SPAREA.ARODES_INT_NUM AND F_AROD_SPEC_AREA.AROD_SPAREA_ORDER=F_SPECIES_SPAREA.AROD_SPAREA_ORDER)" };

                    // The result's first element goes into the template as the join and, when a
                    // second element exists, it is appended after " AND "; a one-element result
                    // passes an empty string instead.
                    String[] test = baseManager.OuterJoinExpression(tabNameParent, tabNameChild, subjoin, 0);

                    string subJoin = String.Empty;
                    if (test.Length > 1)
                    {
                        subJoin = " AND " + test[1];
                    }
                 
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_AROD_SPEC_AREA_SPAREA_TEMPLATE,test[0],subJoin,arodesIntNum), dTabArodSpecAreaSparea);                                              
                }
                //grid [Wskazówki gospodarcze]

                DataRowCollection arodCueRows = dTabArodCue.Rows;
                arodCueRows.Clear();
                if (addNewRecord == false)
                {
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_AROD_CUE_TEMPLATE, arodesIntNum), dTabArodCue);                   
                    for (int i = 0; i < arodCueRows.Count; i++)
                    {
                        // Same "T" flag mapping as the phenomena table, here from column 1 into
                        // column 6.
                        if (arodCueRows[i].IsNull(1) == false)
                        {
                            arodCueRows[i][6] = ((string)arodCueRows[i][1] == "T");
                        }
                    }
                }               
                dTabArodLandUse.Rows.Clear();
                if (addNewRecord == false)
                {
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_AROD_LAND_USE_TEMPLATE, arodesIntNum), dTabArodLandUse);                                      

                }

             
                
                DataRowCollection vParcelParticipationRows = dTabVParcelParticipation.Rows;
                vParcelParticipationRows.Clear();

                if (addNewRecord == false)
                {
                    baseManager.Connection.Fill(string.Format(TaxDescriptionSqls.SELECT_PARCEL_PARTICIPATION_TEMPLATE, arodesIntNum), dTabVParcelParticipation);

                    for (int index = 0; index < vParcelParticipationRows.Count; index++)
                    {
                        DataRow rowVParcelParticipation = dTabVParcelParticipation.Rows[index];
                        // Column 1 joins trimmed columns 2 and 3 with a space, e.g. "12 " and " a"
                        // give "12 a"; two empty values give a single space.
                        rowVParcelParticipation[1] = string.Format("{0} {1}", rowVParcelParticipation[2].ToString().Trim(), rowVParcelParticipation[3].ToString().Trim());
                        // Column 6 is not trimmed before joining, but the whole result is trimmed,
                        // so only its outer spaces are removed.
                        rowVParcelParticipation[7] = string.Format("{0} {1}", rowVParcelParticipation[5].ToString().Trim(), rowVParcelParticipation[6]).ToString().Trim();
                        // Column 10 shows the share as columns 8 and 9 separated by a slash, e.g.
                        // 1 and 4 give "1/4"; null values format as empty text, leaving just "/".
                        string strAreaSharePart = string.Format("{0}/{1}", rowVParcelParticipation[8], rowVParcelParticipation[9]);
                        rowVParcelParticipation[10] = strAreaSharePart;
                    }
                }

                // The measure-data control is pointed at the same stand and reloaded after all
                // tables, including for a new record.
                taxDescMeasureData1.Arodes_int_num = ArodesIntNum;
                taxDescMeasureData1.ReloadData();

            }
        }

        /// <summary>
        /// Returns false after showing a message when duplicates are found; missing connection or
        /// permission raises an Exception instead, so callers must handle both outcomes.
        /// </summary>
        public bool CheckTaxDescription()
        {
            //wskazówki gospodarcze
            dTabSiteTypeArodGoal.Clear();
            // The goal codes come from the text of column 7 split on single spaces, e.g. "A B"
            // gives rows (0,"A","D") and (1,"B","D"); double spaces produce empty codes, and blank
            // text gives one row with an empty code.
            string goals = trueGridSubareaDesc.Columns[7].Text.Trim();
            string[] tabGoals = goals.Split(' ');
            // The table is replaced before the connection and permission checks, so it is rebuilt
            // even when an exception follows.
            for (int i = 0; i < tabGoals.Length; i++)
            {
                object[] row = new object[3];
                row[0] = i; //GOAL_ORD
                row[1] = tabGoals[i];//GOAL_CD
                row[2] = "D"; //OWNER_CD
                dTabSiteTypeArodGoal.Rows.Add(row);                
            }

            if (baseManager == null || baseManager.Connection.State != ConnectionState.Open)
            {
                throw new Exception("Brak aktywnego połączenia z bazą danych!");
            }                      
            // New records need the add permission and existing ones the edit permission.
            if (addNewRecord == true && HasAddNewPermission== false)
            {
                throw new Exception("Brak uprawnień do dodawania opisu taksacyjnego!");               
            }
            if (addNewRecord == false && HasEditPermission == false)
            {
                throw new Exception("Brak uprawnień do edycji opisu taksacyjnego!");                                 
            }
           
            HideSiteTypeArodGoal(false);
            HideSiteTypeArodSoil(false);
            HideSubareaArodCategory(false);
            HideSubareaArodStandPec(false);
            
            // UpdateData pushes each grid's pending cell edit into its bound row, and
            // AcceptChanges then marks the rows Unchanged, so later code reading RowState sees no
            // pending changes.
            trueGridArodLandUse.UpdateData();
            dTabArodLandUse.AcceptChanges();
            trueGridArodCue.UpdateData();
            dTabArodCue.AcceptChanges();
            trueGridArodPhenomena.UpdateData();
            dTabArodPhenomena.AcceptChanges();
            trueGridArodSpecAreaSparea.UpdateData();
            dTabArodSpecAreaSparea.AcceptChanges();
            trueGridArodStoreySpecies.UpdateData();
            dTabArodStoreySpecies.AcceptChanges();
            trueGridSiteTypeDesc.UpdateData();
            trueGridSubareaDesc.UpdateData();
            dTabSubarea.AcceptChanges();

            //powtórzone kody błędy/ostrzeżenia
            String error = String.Empty;

            // Each check passes a row collection plus the column indices that form the key being
            // tested.
            DataRowCollection dRowCollection = dTabSubareaArodCategory.Rows;                //POW_WŁ_KAT
            if (IsUnique(dRowCollection, 1) == false)
            {
                error += "Powtarzające się kody kategorii ochronności."+System.Environment.NewLine;
            }
            dRowCollection = dTabSubareaArodStandPec.Rows;                                  //POW_WŁ_CECHY
            if (IsUnique(dRowCollection, 1) == false)
            {
                error += "Powtarzające się kody cechy drzewostanu."+ System.Environment.NewLine;
            }
            dRowCollection = dTabSiteTypeArodSoil.Rows;                                     //POW_WŁ_GLEBA_SPEC
            if (IsUnique(dRowCollection, 1, 2) == false)
            {
                error += "Powtarzające się kody gatunku i poziomu gleby."+ System.Environment.NewLine;
            }
            dRowCollection = dTabSiteTypeArodGoal.Rows;                                     //POW_WŁ_CELE
            if (IsUnique(dRowCollection, 1) == false)
            {
                error += "Powtarzające się kody gatunków GTD." + System.Environment.NewLine;
            }
            dRowCollection = dTabArodStoreySpecies.Rows;                                    //ST_ZESP
            // Storey species are checked twice: the layer code alone through IsUniqueAS, then
            // layer, species and age together.
            if (IsUniqueAS(dRowCollection, 0) == false)
            {
                error += "Powtarzające się kody warstwy." + System.Environment.NewLine;
            }            
            if (IsUnique(dRowCollection, 0, 4, 6) == false)
            {
                error += "Powtarzające się kody gatunku i wieku w warstwie." + System.Environment.NewLine;
            }            
            dRowCollection = dTabArodCue.Rows;                                              //WSK_GOSP
            if (IsUnique(dRowCollection, 0) == false)
            {
                error += "Powtarzające się kody wskazówek gospodarczych." + System.Environment.NewLine;
            }
            dRowCollection = dTabArodSpecAreaSparea.Rows;                                   //gatunki najwyższe GAT_NAJWZ
            if (IsUnique(dRowCollection, 0, 6, 7) == false)
            {
                error += "Powtarzające się kody gatunku i wieku w powierzchni niestanowiącej wydzielenia." + System.Environment.NewLine;
            }
            dRowCollection = dTabArodLandUse.Rows;                                          // UŻYTKOWANIE
            if (IsUnique(dRowCollection, 0, 6) == false)
            {
                error += "Powtarzające się nr działki i użytku." + System.Environment.NewLine;
            }

            // Failing checks accumulate, so one message box lists each problem on its own line.
            if (error.Length > 0)
            {
                MessageBox.Show(error, "Błąd");
                return false;
            }
            return true;
        }

        #endregion
    }
}
