/*
 * Saves the subarea tax description being edited to the database and sets which parts of the
 * editor are shown. UpdateTaxDescription checks the connection and permissions, commits pending
 * grid edits into the bound tables, and validates the forest address and area. It then writes the
 * main subarea row and all child table rows under one internal number, creates missing parent
 * address levels and recomputes derived values. The insert path overwrites arodesIntNum with a
 * newly allocated value, so every later statement in the same call refers to the new record.
 * SetDataRange toggles grid columns and panels and records its flags in the m_show fields; Dispose
 * unbinds six grids and releases the dictionary combos.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.Windows.Controls;
using TalvaVo.Logging;
using TalvaVo.ComponentOne.Windows.Components;
using C1.Win.C1TrueDBGrid;


namespace TalvaVo.ForesTax.TaxDescription.Controls
{
	public partial class TaxDescriptionEditor : System.Windows.Forms.UserControl
	{
        #region Aktualizacja danych

        /// <summary>
		/// Zapis danych do bazy sprawdza poprawność danych
		/// </summary>
        public void UpdateTaxDescription()
        {
            // A missing manager, or a connection in any state other than Open, stops the save
            // before anything is touched. The null check must come first because the second test
            // reads baseManager.Connection.
            if (baseManager == null || baseManager.Connection.State != ConnectionState.Open)
                throw new System.Exception("Brak aktywnego połączenia z bazą danych!");

            // addNewRecord selects which permission applies: a new record needs the add right and
            // an existing one the edit right. Both checks throw before any grid state changes.
            if (addNewRecord && (HasAddNewPermission == false))
                throw new System.Exception("Brak uprawnień do dodawania opisu taksacyjnego!");

            if (!addNewRecord && (HasEditPermission == false))
                throw new System.Exception("Brak uprawnień do edycji opisu taksacyjnego!");

            #region Zakończenie edycji

            HideSiteTypeArodGoal(false);
            HideSiteTypeArodSoil(false);
            HideSubareaArodCategory(false);
            HideSubareaArodStandPec(false);

            // UpdateData pushes the cell being edited in each grid into its bound table.
            // AcceptChanges then turns Added and Modified rows into Unchanged and removes rows
            // marked Deleted. Because of this, the later loops over the land use, cue, phenomena
            // and storey species tables need no RowState test. The category, stand feature, soil
            // and goal tables are not accepted here and still hold deleted rows.
            this.trueGridArodLandUse.UpdateData();
            this.dTabArodLandUse.AcceptChanges();

            this.trueGridArodCue.UpdateData();
            this.dTabArodCue.AcceptChanges();

            this.trueGridArodPhenomena.UpdateData();
            this.dTabArodPhenomena.AcceptChanges();

            this.trueGridArodSpecAreaSparea.UpdateData();
            this.dTabArodSpecAreaSparea.AcceptChanges();

            this.trueGridArodStoreySpecies.UpdateData();
            this.dTabArodStoreySpecies.AcceptChanges();

            // For this pair only dTabSubarea is accepted. The site type grid is committed, but no
            // table is accepted for it at this point.
            this.trueGridSiteTypeDesc.UpdateData();
            this.trueGridSubareaDesc.UpdateData();
            this.dTabSubarea.AcceptChanges();
            #endregion

            // When the record is neither new nor has a non-negative internal number, the whole
            // save block is skipped. The method then returns without error and without database
            // writes, apart from the grid commits above.
            if (addNewRecord || arodesIntNum >= 0)
            {
                #region Podział zmienne

                IDBMConnection connection;
                string query;

                // The address is read once and reused for validation, the duplicate check and the
                // ARODES write. The field of the same name is compared with it below to detect a
                // changed address.
                string adressForest = adrBoxAdressForest.GetAdressForest();

                this.Select();  // Usunięcie zawartość edytowanej komórki

                // Without a subarea row the save stops, because the later code reads cell values
                // from row 0 of the subarea grid.
                if (this.dTabSubarea.Rows.Count == 0)
                    throw new System.Exception(string.Format("Brak wydzielenia o numerze wewnętrznym: {0} !", arodesIntNum));

                // CheckAdress returns an empty string for a valid address. Otherwise it returns a
                // text describing the incorrect part, which is appended to the error message.
                string incorrectPart = this.CheckAdress(adressForest);
                if (incorrectPart.Length > 0)
                    throw new System.Exception(string.Format("Niepoprawny adres leśny! {0}", incorrectPart));

                // The uniqueness query only runs for new records or when the address differs from
                // the loaded one, so saving an unchanged existing record does not collide with
                // itself. Any non-null scalar result means a row with this address already exists.
                if (this.addNewRecord || adressForest != this.adressForest)
                {
                    if (baseManager.Connection.ExecuteScalar(string.Format(TaxDescriptionSqls.SELECT_ADRESS_FOREST_FROM_ARODES_TEMPLATE, adressForest)) != null)
                        throw new System.Exception(string.Format("Wydzielenie o adresie leśnym '{0}' już istnieje! Nie można dodać drugiego o tym samym adresie.", adressForest));
                }

                // Powierzchnia
                double area = 0;
                // An empty area box leaves the area at 0. Otherwise double.Parse uses the current
                // culture's number format, so "1,25" parses as 1.25 under a culture with a comma
                // decimal separator.
                if (txtSubArea.Text.Length > 0)
                {
                    try { area = double.Parse(txtSubArea.Text); }
                    catch (Exception)
                    {
                        // On a parse failure the area box is focused and its text selected, so the
                        // user lands on the bad value when the error is shown.
                        txtSubArea.Select(); txtSubArea.SelectAll();
                        throw new Exception("Niepoprawny format liczby dla powierzchni!");
                    }
                }
                #endregion

                connection = baseManager.Connection;
                // All statements from here run one by one on the single connection taken above.
                // For an existing record, DeleteSubareaRelated is called first with its number and
                // false, because the child tables below are written only with INSERT statements in
                // both modes.
                try
                {
                    // Usunięcie rekordów z tabel opisów wydzielenia
                    if (!addNewRecord)
                        DeleteSubareaRelated(connection, arodesIntNum, false);

                    // The ordering key is built from the address parts held by the address box,
                    // not from the formatted address string. It is stored in the same ARODES row
                    // as the address.
                    string keyWords = DBUtils.BuildOrderKey(this.adrBoxAdressForest.AdressForestParts);

                    #region INSERT/UPDATE ARODES, F_AROD_CATEGORY, F_AROD_SP_PEC

                    // Edit mode updates the existing ARODES row in place and keeps its number.
                    if (!addNewRecord)
                    {
                        query = string.Format(
                            TaxDescriptionSqls.UPDATE_ARODES_TEMPLATE,
                            arodesIntNum,
                            baseManager.ValueToSql(adressForest),
                            baseManager.ValueToSql(keyWords));
                        connection.ExecuteNonQuery(query);
                    }
                    else
                    {
                        // A new number is the current maximum plus one, or 1 when the query
                        // returns null or DBNull; with a maximum of 41 the new record gets 42. The
                        // field arodesIntNum is overwritten here, so all following inserts and the
                        // recalculations at the end use the new number.
                        object maxNum = connection.ExecuteScalar(TaxDescriptionSqls.SELECT_MAX_ARODES_INT_NUM_FROM_ARODES);
                        if ((maxNum != null) && (maxNum != DBNull.Value))
                            arodesIntNum = (int)maxNum + 1;
                        else
                            arodesIntNum = 1;

                        query = string.Format(
                            TaxDescriptionSqls.INSERT_SUBAREA_INTO_ARODES_TEMPLATE,
                            arodesIntNum,
                            baseManager.ValueToSql(adressForest),
                            baseManager.ValueToSql(keyWords));

                        connection.ExecuteNonQuery(query);
                    }

                    C1.Win.C1TrueDBGrid.C1DataColumnCollection gridSubareaColumns = this.trueGridSubareaDesc.Columns;
                    C1.Win.C1TrueDBGrid.C1DataColumnCollection gridSiteTypeColumns = this.trueGridSiteTypeDesc.Columns;

                    // The info text is passed on as null when empty and cut to its first 255
                    // characters when longer, so a 300-character note keeps characters 0 to 254.
                    string subareaInfo = this.txtSubareaInfo.Text;
                    if (subareaInfo.Length == 0)
                        subareaInfo = null;
                    else if (subareaInfo.Length > 255)
                        subareaInfo = subareaInfo.Substring(0, 255);

                    // Both templates receive the same arguments in the same order. These are the
                    // number and the area, then fixed cells from row 0 of the subarea grid
                    // (columns 0, 4, 5, 6, 8, 9, and 11 placed last) and of the site type grid
                    // (columns 0 to 2 and 4 to 9). Changing a grid's column order or either
                    // template's placeholders means changing both branches together.
                    if (!addNewRecord)
                        query = string.Format(
                            TaxDescriptionSqls.UPDATE_SUBAREA_TEMPLATE,
                             arodesIntNum,
                             baseManager.ValueToSql(area),
                             baseManager.ValueToSql(gridSubareaColumns[0].CellValue(0)),
                             baseManager.ValueToSql(gridSubareaColumns[4].CellValue(0)),
                             baseManager.ValueToSql(gridSubareaColumns[5].CellValue(0)),
                             baseManager.ValueToSql(gridSubareaColumns[6].CellValue(0)),
                             baseManager.ValueToSql(gridSubareaColumns[8].CellValue(0)),
                             baseManager.ValueToSql(gridSubareaColumns[9].CellValue(0)),
                             baseManager.ValueToSql(gridSiteTypeColumns[0].CellValue(0)),
                             baseManager.ValueToSql(gridSiteTypeColumns[1].CellValue(0)),
                             baseManager.ValueToSql(gridSiteTypeColumns[2].CellValue(0)),
                             baseManager.ValueToSql(gridSiteTypeColumns[4].CellValue(0)),
                             baseManager.ValueToSql(gridSiteTypeColumns[5].CellValue(0)),
                             baseManager.ValueToSql(gridSiteTypeColumns[6].CellValue(0)),
                             baseManager.ValueToSql(gridSiteTypeColumns[7].CellValue(0)),
                             baseManager.ValueToSql(gridSiteTypeColumns[8].CellValue(0)),
                             baseManager.ValueToSql(gridSiteTypeColumns[9].CellValue(0)),
                             baseManager.ValueToSql(subareaInfo),
                             baseManager.ValueToSql(gridSubareaColumns[11].CellValue(0))
                                );
                    else
                        query = string.Format(
                            TaxDescriptionSqls.INSERT_INTO_SUBAREA_TEMPLATE,
                            arodesIntNum,
                            baseManager.ValueToSql(area),
                            baseManager.ValueToSql(gridSubareaColumns[0].CellValue(0)),
                            baseManager.ValueToSql(gridSubareaColumns[4].CellValue(0)),
                            baseManager.ValueToSql(gridSubareaColumns[5].CellValue(0)),
                            baseManager.ValueToSql(gridSubareaColumns[6].CellValue(0)),
                            baseManager.ValueToSql(gridSubareaColumns[8].CellValue(0)),
                            baseManager.ValueToSql(gridSubareaColumns[9].CellValue(0)),
                            baseManager.ValueToSql(gridSiteTypeColumns[0].CellValue(0)),
                            baseManager.ValueToSql(gridSiteTypeColumns[1].CellValue(0)),
                            baseManager.ValueToSql(gridSiteTypeColumns[2].CellValue(0)),
                            baseManager.ValueToSql(gridSiteTypeColumns[4].CellValue(0)),
                            baseManager.ValueToSql(gridSiteTypeColumns[5].CellValue(0)),
                            baseManager.ValueToSql(gridSiteTypeColumns[6].CellValue(0)),
                            baseManager.ValueToSql(gridSiteTypeColumns[7].CellValue(0)),
                            baseManager.ValueToSql(gridSiteTypeColumns[8].CellValue(0)),
                            baseManager.ValueToSql(gridSiteTypeColumns[9].CellValue(0)),
                            baseManager.ValueToSql(subareaInfo),
                            baseManager.ValueToSql(gridSubareaColumns[11].CellValue(0))
                            );

                    // The main subarea row is written before any child rows, all of which carry
                    // the same number.
                    connection.ExecuteNonQuery(query);
                    #endregion

                    #region INSERT INTO F_AROD_CATEGORY, F_AROD_SP_PEC
                    int row = 0;
                    DataRowCollection dataRows;

                    // F_AROD_CATEGORY
                    dataRows = this.dTabSubareaArodCategory.Rows;
                    // Category and stand feature rows take their order from the row index plus
                    // one, counted over all rows including deleted ones, so the order can have
                    // gaps. With row 0 deleted and row 1 live, the single inserted row gets order
                    // 2.
                    for (row = 0; row < dataRows.Count; row++)
                    {
                        if (dataRows[row].RowState != DataRowState.Deleted)
                        {
                            try
                            {
                                query = string.Format(
                                    TaxDescriptionSqls.INSERT_INTO_AROD_CATEGORY_TEMPLATE,
                                    arodesIntNum,
                                    (row + 1),
                                    baseManager.ValueToSql(dataRows[row][1]));

                                connection.ExecuteNonQuery(query);
                            }
                            catch (System.Exception ex)
                            {
                                // A failed insert is logged, the subarea grid is focused on column
                                // 2, and the error is rethrown with a prefix naming the section.
                                // The outer handler logs it a second time.
                                Logger.Error("UpdateTaxDescription()", ex);
                                this.trueGridSubareaDesc.Select();
                                this.trueGridSubareaDesc.Col = 2;
                                throw new System.Exception("Kategorie ochronności: " + ex.Message, ex);
                            }
                        }
                    }

                    //F_AROD_SP_PEC
                    dataRows = this.dTabSubareaArodStandPec.Rows;
                    for (row = 0; row < dataRows.Count; row++)
                    {
                        if (dataRows[row].RowState != DataRowState.Deleted)
                        {
                            try
                            {
                                // Null, DBNull or whitespace-only feature codes are skipped
                                // without an insert. They still use up an order number, because
                                // the order is the row index plus one.
                                if ((dataRows[row][1] != null) && (dataRows[row][1] != DBNull.Value) && (dataRows[row][1].ToString().Trim().Length > 0))
                                {
                                    query = string.Format(
                                        TaxDescriptionSqls.INSERT_INTO_AROD_STAND_PEC_TEMPLATE,
                                        arodesIntNum, //SET ARODES_INT_NUM
                                        (row + 1),//SET STAND_PEC_ORDER
                                        baseManager.ValueToSql(dataRows[row][1]));//STAND_PEC_CD

                                    connection.ExecuteNonQuery(query);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Handled like category errors, except that the subarea grid is
                                // focused on column 1.
                                Logger.Error("UpdateTaxDescription()", ex);
                                this.trueGridSubareaDesc.Select();
                                this.trueGridSubareaDesc.Col = 1;
                                throw new System.Exception("Cechy drzewostanu: " + ex.Message, ex);
                            }
                        }
                    }
                    #endregion

                    #region INSERT INTO F_AROD_SOIL_SPEC, F_AROD_GOAL

                    //Warstwa gleby
                    dataRows = this.dTabSiteTypeArodSoil.Rows;
                    // Soil rows have no blank check. Every non-deleted row is inserted with its
                    // code and thickness from columns 1 and 2, and the order is again the row
                    // index plus one.
                    for (row = 0; row < dataRows.Count; row++)
                    {
                        if (dataRows[row].RowState != DataRowState.Deleted)
                        {
                            try
                            {
                                query = string.Format(
                                    TaxDescriptionSqls.INSERT_INTO_AROD_SOIL_SPEC_TEMPLATE,
                                    arodesIntNum,	// ARODES_INT_NUM
                                    (row + 1),		// **LP**
                                    baseManager.ValueToSql(dataRows[row][1]),	//SOIL_SPEC_CD
                                    baseManager.ValueToSql(dataRows[row][2]));	//THICKNESS
                                connection.ExecuteNonQuery(query);
                            }
                            catch (System.Exception ex)
                            {
                                // Errors here move the user to column 4 of the site type grid.
                                Logger.Error("UpdateTaxDescription()", ex);
                                this.trueGridSiteTypeDesc.Select();
                                this.trueGridSiteTypeDesc.Col = 4;
                                throw new System.Exception("Gatunek gleby: " + ex.Message, ex);
                            }
                        }
                    }

                    //Cele gospodarki lesnej
                    dataRows = this.dTabSiteTypeArodGoal.Rows;
                    // Unlike the loops above, goal order uses a separate counter that advances
                    // only after a successful insert. Inserted goals are therefore numbered 1, 2,
                    // 3 without gaps, even when blank or deleted rows sit between them. The
                    // description is always passed as DBNull.
                    int order = 1;
                    for (row = 0; row < dataRows.Count; row++)
                    {
                        if (dataRows[row].RowState != DataRowState.Deleted)
                        {
                            try
                            {
                                if ((dataRows[row][1] != null) && (dataRows[row][1] != DBNull.Value) && (dataRows[row][1].ToString().Trim().Length > 0))
                                {
                                    query = string.Format(TaxDescriptionSqls.INSERT_INTO_AROD_GOAL_TEMPLATE,
                                        arodesIntNum,	// ARODES_INT_NUM
                                        order,		// **LP**
                                        baseManager.ValueToSql(dataRows[row][1]),	//GOAL_CD
                                        baseManager.ValueToSql(System.DBNull.Value)); //DESCRIPTION
                                    connection.ExecuteNonQuery(query);
                                    order++;
                                }
                            }
                            catch (System.Exception ex)
                            {
                                Logger.Error("UpdateTaxDescription()", ex);
                                this.trueGridSiteTypeDesc.Select();
                                this.trueGridSiteTypeDesc.Col = 10;
                                throw new System.Exception("GTD: " + ex.Message, ex);
                            }
                        }
                    }
                    #endregion

                    #region INSERT INTO F_AROD_STOREY, F_STOREY_SPECIES

                    // The storey species table was accepted above, so it holds no deleted rows and
                    // is read without a RowState check.
                    dataRows = this.dTabArodStoreySpecies.Rows;

                    // storeyKey starts as null, so the first row always opens a storey.
                    // storeyOrder and speciesOrder are pre-incremented, so both start at 1.
                    string storeyKey = null;
                    int storeyOrder = 0;
                    int speciesOrder = 0;
                    for (row = 0; row < dataRows.Count; row++)
                    {
                        // A row with no storey code stops the save. The grid is first moved to
                        // that row and column 0, and the row number in the message is the
                        // zero-based index.
                        if (dataRows[row][0] == DBNull.Value)
                        {
                            this.trueGridArodStoreySpecies.Col = 0;
                            this.trueGridArodStoreySpecies.Bookmark = row;
                            throw new System.Exception(string.Format("Brak kodu warstwy w {0} wierszu tabeli 'Opisu drzewostanu'!", row));
                        }
                        string tmpKey = (string)dataRows[row][0];


                        // Rows are grouped by consecutive storey code. A storey row is inserted
                        // whenever the code differs from the previous row's, using that first
                        // row's columns 1, 2, 3, 14, 15 and 16, and each row then adds one species
                        // under it. For codes A, A, B this gives storey A (order 1, species 1 and
                        // 2) and storey B (order 2, species 1). A code that reappears after a
                        // different code opens a second storey with the same code.
                        if (storeyKey != tmpKey)
                        {
                            storeyKey = tmpKey;
                            // F_AROD_STOREY
                            object height = null;
                            // The average height comes from column 3, rounded to one decimal, so
                            // 12.34 becomes 12.3. A value that fails to convert is ignored and
                            // leaves f at 0, and any result of 0 or less is passed as a null
                            // height.
                            double f = 0;
                            try
                            {
                                if (dataRows[row][3] != null && dataRows[row][3] != DBNull.Value)
                                {
                                    f = Convert.ToDouble(dataRows[row][3]);
                                    f = Math.Round(f, 1);
                                }
                                else height = null;
                            }
                            catch { }
                            if (f > 0)
                                height = f;
                            else
                                height = null;

                            connection.ExecuteNonQuery(string.Format(
                                TaxDescriptionSqls.INSERT_INTO_AROD_STOREY_TEMPLATE,
                                arodesIntNum,// ARODES_INT_NUM
                                ++storeyOrder,// STOREY_ORDER
                                baseManager.ValueToSql(storeyKey),//STOREY_CD
                                baseManager.ValueToSql(dataRows[row][1]),//STOREY_COMP_CD
                                baseManager.ValueToSql(dataRows[row][2]),//COMP_SCALE_CD
                                baseManager.ValueToSql(height),//AV_HEIGHT
                                baseManager.ValueToSql(dataRows[row][14]),//TREE_STOCK_CD
                                baseManager.ValueToSql(dataRows[row][15]),//SILVICULTURAL_QUALITY_CD
                                baseManager.ValueToSql(dataRows[row][16])));//DISTRIBUTION_CD
                            // Species order restarts for each new storey, so the next species
                            // insert gets 1. Species values come from columns 4 to 10 and 17 of
                            // the current row.
                            speciesOrder = 0;
                        }
                        // F_STOREY_SPECIES

                        connection.ExecuteNonQuery(string.Format(
                            TaxDescriptionSqls.INSERT_INTO_STOREY_SPECIES_TEMPLATE,
                            arodesIntNum,//ARODES_INT_NUM
                            baseManager.ValueToSql(storeyKey),//STOREY_CD
                            ++speciesOrder,//SPECIES_ORDER
                            baseManager.ValueToSql(dataRows[row][4]),//SP_COMP_CD
                            baseManager.ValueToSql(dataRows[row][5]),//AV_AGE
                            baseManager.ValueToSql(dataRows[row][6]),//AV_DIAMETER
                            baseManager.ValueToSql(dataRows[row][7]),//AV_HEIGHT
                            baseManager.ValueToSql(dataRows[row][8]),//STATE_CLASSPECGR_CD
                            baseManager.ValueToSql(dataRows[row][9]),//QUALITY_CLASS_CD
                            baseManager.ValueToSql(dataRows[row][10]),//YIELD_CLASS_INT
                            baseManager.ValueToSql(dataRows[row][17])));//PERCENTAGE				
                    }
                    #endregion

                    #region INSERT INTO F_AROD_PHENOMENA

                    // Phenomena rows are numbered consecutively from 1 in table order.
                    int pnOrder = 1;
                    dataRows = this.dTabArodPhenomena.Rows;
                    for (row = 0; row < dataRows.Count; row++)
                    {
                        // Column 1 must hold a string, because it is cast and trimmed directly.
                        string tmpPhenomenaCd = (string)dataRows[row][1];
                        tmpPhenomenaCd = tmpPhenomenaCd.Trim();

                        // Gatunki drzew i zarośli
                        object speciesCode = System.DBNull.Value, plantCode = System.DBNull.Value;
                        // Only the tree species phenomenon carries a species code (column 2), and
                        // only the plant phenomenon carries a plant code (column 3). For every
                        // other code both stay DBNull.
                        if (tmpPhenomenaCd == PHENOMENA_CD_TREE_SPECIES)
                            speciesCode = dataRows[row][2];
                        // Rośliny runa
                        else if (tmpPhenomenaCd == PHENOMENA_CD_PLANT_DIC)
                            plantCode = dataRows[row][3];

                        // IS_WIND_DAMAGE
                        object isWindDamage = dataRows[row][9];
                        // A boolean wind damage flag becomes "T" for true and "N" for false, while
                        // DBNull is passed through unchanged.
                        if (isWindDamage != DBNull.Value)
                        {
                            if ((bool)isWindDamage)
                                isWindDamage = "T";
                            else
                                isWindDamage = "N";
                        }

                        query = string.Format(
                            TaxDescriptionSqls.INSERT_INTO_AROD_PHENOMENA_TEMPLATE,
                            arodesIntNum,// ARODES_INT_NUM
                            pnOrder++,  //PHENOMENA_ORDER            
                            baseManager.ValueToSql(tmpPhenomenaCd),// PHENOMENA_CD
                            baseManager.ValueToSql(speciesCode),// SPECIES_CD
                            baseManager.ValueToSql(plantCode),// SPECIES_CD
                            baseManager.ValueToSql(isWindDamage),// IS_WIND_DAMAGE
                            baseManager.ValueToSql(dataRows[row][5]),//OCCURENCE_CD
                            baseManager.ValueToSql(dataRows[row][6]),//INTENSITY_CD
                            baseManager.ValueToSql(dataRows[row][7])// DESCRIPTION
                            );

                        connection.ExecuteNonQuery(query);
                    }
                    #endregion

                    #region INSERT INTO F_AROD_SPEC_AREA & F_SPECIES_SPAREA
                    int areaOrder = -1;
                    int speciesAreaOrder = 0;
                    // This loop walks the DataView, so row order follows the view rather than the
                    // underlying table. Rows are grouped by the area order in column 0, and
                    // because areaOrder starts at -1 the first row always inserts an area.
                    for (row = 0; row < dViewArodSpecAreaSparea.Count; row++)
                    {
                        DataRowView drView = dViewArodSpecAreaSparea[row];

                        int newAreaOrder = (int)drView[0];
                        if (areaOrder != newAreaOrder)
                        {
                            // The area order written is taken from the data, not counted. The
                            // species counter restarts at 0 for each new area.
                            areaOrder = newAreaOrder;
                            // INSERT INTO F_AROD_SPEC_AREA 
                            connection.ExecuteNonQuery(string.Format(
                                TaxDescriptionSqls.INSERT_INTO_AROD_SPEC_AREA_TEMPLATE,
                                arodesIntNum,			// ARODES_INT_NUM
                                areaOrder,				// AREA_ORDER
                                baseManager.ValueToSql(drView[1]),		// START_SPECIES_WEIGHT
                                baseManager.ValueToSql(drView[2]),		// STOP_SPECIES_WEIGHT
                                baseManager.ValueToSql(drView[3]),		// AREA_PERCENTAGE
                                baseManager.ValueToSql(drView[4])		// IS_MANUFACTURED
                                ));
                            speciesAreaOrder = 0;
                        }

                        // INSERT INTO F_SPECIES_SPAREA
                        if (drView[6] != DBNull.Value)
                        {
                            // Only rows with a species code in column 6 add a species entry,
                            // numbered from 1 within their area. A row without a code still opens
                            // its area when its area order is new.
                            connection.ExecuteNonQuery(string.Format(
                                TaxDescriptionSqls.INSERT_INTO_SPECIES_SPAREA_TEMPLATE,
                                arodesIntNum,			// ARODES_INT_NUM
                                areaOrder,				// AREA_ORDER
                                ++speciesAreaOrder,		// SPECIES_ORDER
                                baseManager.ValueToSql(drView[6]),		// SPECIES_CD
                                baseManager.ValueToSql(drView[7])		// PERCENTAGE
                                ));
                        }
                    }
                    #endregion
                    #region INSERT/UPDATE F_AROD_CUE
                    // A cue is marked "T" only when column 6 holds true; null, DBNull and false
                    // all give "N". Cue order is the row index plus one.
                    dataRows = this.dTabArodCue.Rows;
                    for (row = 0; row < dataRows.Count; row++)
                    {
                        {
                            string requiredMeasure = "N";
                            if (dataRows[row][6] != null && dataRows[row][6] != DBNull.Value && ((bool)dataRows[row][6]) == true)
                                requiredMeasure = "T";

                            connection.ExecuteNonQuery(string.Format(TaxDescriptionSqls.INSERT_INTO_AROD_CUE_TEMPLATE,
                                arodesIntNum,									// ARODES_INT_NUM
                                row + 1,					// **CUE_ORDER**
                                baseManager.ValueToSql(dataRows[row][0]),		// FOREST_CUE_CD
                                baseManager.ValueToSql(requiredMeasure),		// REQUIRED_MEASURE
                                baseManager.ValueToSql(dataRows[row][2]),		// DESCRIPTION
                                baseManager.ValueToSql(dataRows[row][3]),		// FROM_DATE
                                baseManager.ValueToSql(dataRows[row][5])		// TO_DATE
                                ));
                        }

                    }
                    #endregion
                    #region INSERT/UPDATE  F_AROD_LAND_USE
                    dataRows = this.dTabArodLandUse.Rows;
                    for (row = 0; row < dataRows.Count; row++)
                    {
                        // Land use rows pass the decision number from column 0, the new land use
                        // code from column 6, the internal number and column 5, in the order the
                        // template's placeholders expect.
                        object newDecisionNo = baseManager.ValueToSql(dataRows[row][0]);
                        object newDecision = baseManager.ValueToSql(dataRows[row][6]);
                        
                        query = string.Format(
                                    TaxDescriptionSqls.INSERT_INTO_AROD_LAND_USE_TEMPLATE,
                                    newDecisionNo,// LAND_USE_DECISION_NUM 
                                    newDecision, //NEW_LAND_USE_CD
                                    arodesIntNum, // ARODES_INT_NUM
                                    baseManager.ValueToSql(dataRows[row][5])
                                    );
                        connection.ExecuteNonQuery(query);
                    }
                    #endregion
                    #region Update F_FOREST
                    // Each placeholder is left-aligned and padded with spaces to at least its
                    // width: 1, 2, 3 and 4, then 2 and 4, 4 and 2 between the dashes. Longer parts
                    // are not cut. Blank parts therefore become runs of spaces, so an address cut
                    // at any level keeps the same layout as long as each part fits its width.
                    string regex = @"{0,-1}{1,-2}{2,-3}{3,-4}-{4,-2}{5,-4}-{6,-4}-{7,-2}";
                    string[] frstParts = this.adrBoxAdressForest.AdressForestParts;
                    // The format below reads indices 0 to 7, so the address box must supply at
                    // least eight parts.
                    string[] frstAdrPart = new string[frstParts.GetLength(0)];

                    // For levels 2, 3 and 5 (level 4 is skipped), the address is kept up to that
                    // part and the rest is blanked, giving the record's parent addresses. For
                    // level 2, parts 0 to 2 are kept and parts 3 onward become empty strings
                    // before formatting.
                    for (int partIndex = 2; partIndex < 6; partIndex++)
                    {
                        for (int partIterator = 0; partIterator < partIndex + 1; partIterator++)
                            frstAdrPart[partIterator] = frstParts[partIterator];

                        for (int partIterator = partIndex + 1; partIterator < frstParts.GetLength(0); partIterator++)
                            frstAdrPart[partIterator] = string.Empty;

                        if (partIndex != 4)
                        {
                            string CheckLevel = string.Format(regex, frstAdrPart[0], frstAdrPart[1], frstAdrPart[2], frstAdrPart[3], frstAdrPart[4], frstAdrPart[5], frstAdrPart[6], frstAdrPart[7]);
                            // A level is created only when no ARODES row already has exactly that
                            // formatted address; existing levels are left as they are.
                            if (baseManager.Connection.ExecuteScalar(String.Format(TaxDescriptionSqls.SELECT_ADRESS_FOREST_FROM_ARODES_TEMPLATE, CheckLevel))==null)
                            {
                                // Each missing level gets its number from the current maximum.
                                // That maximum already includes the record written above and any
                                // level inserted in an earlier pass, so each inserted level gets
                                // the next free number.
                                object intId=connection.ExecuteScalar(TaxDescriptionSqls.SELECT_MAX_ARODES_INT_NUM_FROM_ARODES);
                                if ((intId == null) || (intId == DBNull.Value))
                                {
                                    intId = 0;
                                }
                                intId = (int)intId+1;
                            
                                string key = DBUtils.BuildOrderKey(frstAdrPart);
                                string buildingQuery;
                                // Level 2 uses the district template, level 3 the range template
                                // and level 5 the compartment template. Each receives the new
                                // number, the formatted address and that address's ordering key.
                                if (partIndex == 2)
                                    buildingQuery = TaxDescriptionSqls.INSERT_FOREST_DISTRICT_INTO_ARODES_TEMPLATE;
                                else if (partIndex == 3)
                                    buildingQuery = TaxDescriptionSqls.INSERT_FOREST_RANGE_INTO_ARODES_TEMPLATE;
                                else
                                    buildingQuery = TaxDescriptionSqls.INSERT_COMPARTMENT_INTO_ARODES_TEMPLATE;
                                query = String.Format(buildingQuery, 
                                    intId,//ARODES_INT_NUM
                                    baseManager.ValueToSql(CheckLevel),//ADRESS_FOREST
                                    baseManager.ValueToSql(key));//KEYWORDS
                                baseManager.Connection.ExecuteNonQuery(query);
                             }
                        }
                    }
                    #endregion
                    #region przyrostBiezacy
                    //Obliczanie wartości przyrostu bieżącego dla opisu wydzielenia.
                    TaxDescriptionUtils.przyrostBiezacy(baseManager, arodesIntNum, area);
                    #endregion
                    #region przeliczanie pomiarow
                    // The cue rows are loaded into a DataTable first and then read through a
                    // DataTableReader, so no reader is open on the connection while the UPDATE
                    // statements run.
                    DataTable dt = new DataTable();

                    query = String.Format("SELECT ARODES_INT_NUM, CUE_RANK_ORDER, LARGE_TIMBER_PERC, CUTTING_AREA, MEASURE_CD FROM F_AROD_CUE WHERE ARODES_INT_NUM = {0}", arodesIntNum);
                    baseManager.Connection.Fill(query, dt);

                    using (IDataReader m_reader = new DataTableReader(dt))
                    {
                        while (m_reader.Read())
                        {
                            // The Null2 helpers read each column by name. CUE_RANK_ORDER
                            // identifies the row that the UPDATE below targets.
                            int CUE_RANK_ORDER = TaxDescriptionUtils.Null2Int(m_reader, "CUE_RANK_ORDER");
                            int LARGE_TIMBER_PERC = TaxDescriptionUtils.Null2Int(m_reader, "LARGE_TIMBER_PERC");
                            double CUTTING_AREA = TaxDescriptionUtils.Null2Dbl(m_reader, "CUTTING_AREA");
                            string MEASURE_CD = TaxDescriptionUtils.Null2String(m_reader, "MEASURE_CD");

                            // listZasobnosci is called for every cue row with the same connection
                            // and number.
                            Dictionary<int, int> listaZasobnosci = TaxDescriptionUtils.listZasobnosci(connection, arodesIntNum);

                            int LARGE_TIMBER_VALUE = 0;
                            // Only the measure code "PRZEST" passes true as the last argument;
                            // every other code, including an empty one, passes false.
                            if (MEASURE_CD == "PRZEST")
                                LARGE_TIMBER_VALUE = TaxDescriptionUtils.getLARGETIMBERVALUE(listaZasobnosci, CUTTING_AREA, LARGE_TIMBER_PERC, true);
                            else
                                LARGE_TIMBER_VALUE = TaxDescriptionUtils.getLARGETIMBERVALUE(listaZasobnosci, CUTTING_AREA, LARGE_TIMBER_PERC, false);

                            // A computed value of 0 is written as NULL; any other value goes
                            // through ValueToSql.
                            connection.ExecuteNonQuery(String.Format("UPDATE F_AROD_CUE SET LARGE_TIMBER_VALUE = {2} WHERE ARODES_INT_NUM = {0} AND CUE_RANK_ORDER = {1}", arodesIntNum, CUE_RANK_ORDER, LARGE_TIMBER_VALUE == 0 ? "NULL" : baseManager.ValueToSql(LARGE_TIMBER_VALUE)));
                        }
                    }
                    #endregion
                    // These two calls run last, after all rows and the recalculations above have
                    // been written.
                    taxDescMeasureData1.UpdateData();

                    ForesTaxUtility.Update_AKTUALIZACJA_DANYCH_DATA(baseManager);
                }
                catch (System.Exception ex)
                {
                    // Errors from any step are logged here and rethrown with a bare throw, so the
                    // caller keeps the original stack trace. This includes errors already logged
                    // and wrapped inside the loops.
                    Logger.Error("UpdateTaxDescription()", ex);
                    throw;
                }
            }
        }

        #endregion
        /// <summary>
        /// Method allow to set range of possible fields in TaxDescriptionEditor
        /// </summary>
        public void SetDataRange(bool showArodCategory, bool showDamageDesc, bool showHabitatDesc, bool showTerrainDesc, bool showDeadWood, bool showLocal, bool showSilvQuality, bool showTreeStock)
        {
            // Subarea
            // arod category
            trueGridSubareaDesc.Splits[0].DisplayColumns[1].Visible = showArodCategory;

            //damage
            trueGridSubareaDesc.Splits[0].DisplayColumns[4].Visible = showDamageDesc;
            // Columns 4 and 5 both follow the single damage flag.
            trueGridSubareaDesc.Splits[0].DisplayColumns[5].Visible = showDamageDesc;

            //Siedlisko
            pnlSiteTypeDesc.Visible = (showHabitatDesc || showTerrainDesc);
            // The site type panel is shown when either habitat or terrain columns are wanted. Its
            // column visibility is changed only in that case, so hiding the panel leaves its
            // columns as they were.
            if (showHabitatDesc || showTerrainDesc)
            {
                // Habitat
                // siedlisko
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[0].Visible = showHabitatDesc;
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[1].Visible = showHabitatDesc;
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[2].Visible = showHabitatDesc;
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[3].Visible = showHabitatDesc;
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[4].Visible = showHabitatDesc;
                // Column 9 of the site type grid belongs to the habitat group, while columns 5 to
                // 8 follow the terrain flag.
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[9].Visible = showHabitatDesc;

                // Terrain
                // warun
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[5].Visible = showTerrainDesc;
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[6].Visible = showTerrainDesc;
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[7].Visible = showTerrainDesc;
                trueGridSiteTypeDesc.Splits[0].DisplayColumns[8].Visible = showTerrainDesc;
                
                //Location
                pnlArodStoreySpecies.Top = pnlSiteTypeDesc.Top + pnlSiteTypeDesc.Height + 3;
            }
            else
            {
                // Without the site type panel, the storey panel moves up directly under the
                // subarea panel. In both branches the panels are stacked with a 3-pixel gap.
                pnlArodStoreySpecies.Top = pnlSubareaDescription.Top + pnlSubareaDescription.Height + 3;
            }
            // The experiment area panel and the info panel are both placed at the same position
            // under the storey panel.
            pnlArodExperArea.Top = pnlArodStoreySpecies.Top + pnlArodStoreySpecies.Height + 3;
            pnlSubareaInfo.Top = pnlArodStoreySpecies.Top + pnlArodStoreySpecies.Height + 3;
            // Column 9 of the subarea grid follows showDeadWood. Its row 0 cell is one of the
            // values the save writes.
            trueGridSubareaDesc.Splits[0].DisplayColumns[9].Visible = showDeadWood;
            //stratum
            //Count number of rows in grid
            int rows = 4;
            // The storey split height in rows starts at 4 and grows by one for each optional
            // column shown. With all three options on it is 7; with none it stays 4.
            if (showTreeStock)
                rows++;
            if (showSilvQuality)
                rows++;
            if (showLocal)
                rows++;

            trueGridArodStoreySpecies.Splits[0].SplitSize = rows;
            trueGridArodStoreySpecies.Splits[0].DisplayColumns[13].Visible = showTreeStock;
            trueGridArodStoreySpecies.Splits[0].DisplayColumns[14].Visible = showSilvQuality;
            trueGridArodStoreySpecies.Splits[0].DisplayColumns[15].Visible = showLocal;


            // The m_show fields keep the last settings applied here, stored after the layout has
            // been changed.
            m_showDamageDesc = showDamageDesc;
            m_showHabitatDesc = showHabitatDesc;
            m_showTerrainDesc = showTerrainDesc;
            m_showArodCategory = showArodCategory;
            m_showDeadWood = showDeadWood;
            m_showLocal = showLocal;
            m_showSilvQuality = showSilvQuality;
            m_showTreeStock = showTreeStock;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup runs only when disposing is true, while base.Dispose runs in both
			// cases and comes last.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}

				//Because of memory leak problems 
				if (trueGridArodCue.DataSource != null)
					trueGridArodCue.SetDataBinding(null, string.Empty);
				if (trueGridArodPhenomena.DataSource != null)
					trueGridArodPhenomena.SetDataBinding(null, string.Empty);
				if (trueGridArodSpecAreaSparea.DataSource != null)
					trueGridArodSpecAreaSparea.SetDataBinding(null, string.Empty);
				if (trueGridArodStoreySpecies.DataSource != null)
					trueGridArodStoreySpecies.SetDataBinding(null, string.Empty);
				if (trueGridSiteTypeDesc.DataSource != null)
					trueGridSiteTypeDesc.SetDataBinding(null, string.Empty);
				if (trueGridSubareaDesc.DataSource != null)
					trueGridSubareaDesc.SetDataBinding(null, string.Empty);
				// Each dictionary combo is disposed and its field set to null, so a repeated
				// Dispose call skips it.
				if (dictCboArodCue != null)
				{
					dictCboArodCue.Dispose();
					dictCboArodCue = null;
				}
				if (dictCboArodStoreySpecies != null)
				{
					dictCboArodStoreySpecies.Dispose();
					dictCboArodStoreySpecies = null;
				}
				if (dictCboSiteTypeDesc != null)
				{
					dictCboSiteTypeDesc.Dispose();
					dictCboSiteTypeDesc = null;
				}
				if (dictCboSubareaDesc != null)
				{
					dictCboSubareaDesc.Dispose();
					dictCboSubareaDesc = null;
				}
			}
			base.Dispose(disposing);
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The owner form is looked up on load rather than earlier, because FindForm returns
            // null until the control sits on a form.
            msgBoxDlg.OwnerForm = this.FindForm();
        }
	}
}
