/*
 * Edits one group record in F_LAND_PROTECT: a type picked from a dictionary list, a name, an
 * optional area, and an ordered list of forest addresses kept as F_SET rows linked to the group by
 * MY_INT_NUM. The host assigns BaseManager, and the Load event then fills the type list and the
 * address drop-down. LoadData shows an existing group with its addresses, while AddData clears
 * everything and switches to insert mode. Text and grid events raise per-field change flags, which
 * the update path reads so it rewrites only edited columns. UpdateGroupData first validates
 * through CheckData, which resolves each typed address to its F_ARODES id and rejects unknown,
 * repeated or nested ones, and then writes inside one transaction.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;


using TalvaVo.Logging;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.Windows.Components;

namespace TalvaVo.ForesTax.TaxDescription.Controls
{
	/// <summary>
	/// State shared by the methods below: setIntNum names the group being edited, addNewRecord
	/// picks insert or update, and dataTableAdresses is both the grid's data and the source that
	/// CheckData and SaveAdresses read.
	/// </summary>
	public class GroupAreaEditor : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.ComboBox cboGroupAreaType;
        private System.Windows.Forms.Label lblGroupAreaType;
        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.TextBox txtGroupName;
        /// <summary>
        /// Stays null until BaseManager is set. The loading methods test for null and then do
        /// nothing.
        /// </summary>
        private IDBMBaseManager baseManager;
        private bool readOnly;
        /// <summary>
        /// Set by AddData and cleared by LoadData. UpdateGroupData uses it to choose between the
        /// INSERT path and the per-field UPDATE path.
        /// </summary>
        private bool addNewRecord;
        /// <summary>
        /// Bound to tdbgAdressList. CheckData writes resolved ids into its ARODES_INT_NUM column,
        /// and SaveAdresses turns its rows into F_SET rows.
        /// </summary>
        private DataTable dataTableAdresses;
        /// <summary>
        /// Holds every F_ARODES address and backs the drop-down that is attached to the address
        /// column in edit mode.
        /// </summary>
        private DataTable dataTableCboAdresses;
        private DataTable dataTableGroupAreaType;
        /// <summary>
        /// The INT_NUM of the group in F_LAND_PROTECT and the MY_INT_NUM of its F_SET rows. It is 0
        /// after AddData until the insert assigns max + 1.
        /// </summary>
        private int setIntNum;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private MessageBoxDialog msgBoxDlg;
        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown trueCboArodesSubareaDict;
        /// <summary>
        /// Raised by the control event handlers and cleared by LoadData. Only the edit-mode save
        /// reads them.
        /// </summary>
        private bool bGroupAreaTypeChanged, bNameChanged, bAreaChanged, bAdresesChanged;
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid tdbgAdressList;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtArea;
        private System.Windows.Forms.Label lblArea;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public GroupAreaEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
            // The editor starts read-only until AddData or the ReadOnly property enables it.
            readOnly = true;
            dataTableAdresses = new DataTable();
            dataTableGroupAreaType = new DataTable();
            dataTableCboAdresses = new DataTable();
            // The list's designed layout: the stand's id (hidden) and its forest address.
            dataTableAdresses.Columns.Add("ARODES_INT_NUM", typeof(int));
            dataTableAdresses.Columns.Add("ADRESS_FOREST", typeof(string));
            // Binding here, before any load, gives the grid the columns that SetReadOnly and the
            // hidden-column setting look up.
            tdbgAdressList.SetDataBinding(dataTableAdresses, "", true);
            tdbgAdressList.Splits[0].DisplayColumns[0].Visible = false;

		}

        /// <summary>
        /// Must be assigned before the Load event, because GroupAreaEditor_Load fills both lookup
        /// lists from it; otherwise they stay empty.
        /// </summary>
        public DBManager.IDBMBaseManager BaseManager
        {
            set { 
                if(baseManager != value)
                {
                    baseManager = value; 
                } 
            }
        }

        /// <summary>
        /// Puts the editor in edit mode for an existing group but leaves ReadOnly untouched. The
        /// area is formatted with four decimals, so 12.5 is shown as "12.5000". It returns the
        /// LoadAdresses result, so it yields false when baseManager is missing or the query fails,
        /// even though the text fields are already filled.
        /// </summary>
        public bool LoadData(int iSetIntNum, string sType, string sName, double area)
        {
            addNewRecord = false;
            txtGroupName.Text = sName;
            cboGroupAreaType.Text = sType;
            // Zero or a negative area is shown blank; if the area is then edited and left blank,
            // it is saved as NULL.
            if (area > 0) { txtArea.Text = area.ToString("0.0000"); } 
            else { txtArea.Text = ""; }
            // Stored before the addresses are loaded; UpdateGroupData later uses it as the WHERE
            // key for every statement.
            setIntNum = iSetIntNum;
            // The flags are cleared after the texts are assigned, because assigning txtGroupName
            // and txtArea raises TextChanged, which would otherwise mark them as changed.
            this.bGroupAreaTypeChanged = false;
            this.bNameChanged = false;
            this.bAreaChanged = false;
            this.bAdresesChanged = false;
            return LoadAdresses(iSetIntNum);
        }


        /// <summary>
        /// Always returns true. The editor becomes editable immediately, whatever ReadOnly was set
        /// to before.
        /// </summary>
        public bool AddData()
        {
            txtGroupName.Text = "";
            cboGroupAreaType.Text = "";
            txtArea.Text = "";
            ClearAdresses();
            // The insert path writes every field and ignores the change flags, so they are not
            // reset here.
            addNewRecord = true;
            readOnly = false;
            SetReadOnly();
            setIntNum = 0;
            return true;
        }

        private void ClearAdresses()
        {
            // Reloads the grid with the rows of set 0.
            this.LoadAdresses(0);
        }

        /// <summary>
        /// Reads the group's F_SET rows with SET_TYPE_FL 'K', joined to F_ARODES for the address
        /// text, in ORDER_KEY order. It returns true only when the query ran.
        /// </summary>
        private bool LoadAdresses(int iSetIntNum)
        {
            if (baseManager != null)
            {
                // The table is cleared first so rows from a previously loaded group do not remain
                // alongside the new ones.
                dataTableAdresses.Clear();
                string sSql = "SELECT F_ARODES.ARODES_INT_NUM, ADRESS_FOREST FROM F_SET, F_ARODES WHERE F_SET.ARODES_INT_NUM =  F_ARODES.ARODES_INT_NUM AND SET_TYPE_FL = 'K' AND F_SET.MY_INT_NUM = " + iSetIntNum.ToString() + " ORDER BY ORDER_KEY ";
                try
                {
                    baseManager.Connection.Fill(sSql, dataTableAdresses);
                    // Rebinding after the fill makes the grid show the refreshed rows.
                    this.tdbgAdressList.SetDataBinding(dataTableAdresses, "", true);
                }
                catch (Exception e)
                {
                    Logger.Error("LoadAdresses()", e);
                    msgBoxDlg.ShowError("Wystąpił błąd przy odczycie listy adresów!" + System.Environment.NewLine + e.Message);
                    return false;
                }
                return true;
            }
            // Without baseManager nothing is loaded and the grid keeps its previous contents.
            return false;
        }


        /// <summary>
        /// The setter applies the new state to the controls at once through SetReadOnly.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; } 
            set 
            { 
                readOnly = value;
                SetReadOnly();
            }
        }

        /// <summary>
        /// Enables or disables the three input controls and all grid editing together, so the grid
        /// and the fields always share one state.
        /// </summary>
        private void SetReadOnly()
        {
            txtGroupName.Enabled = !readOnly;
            txtArea.Enabled = !readOnly;
            cboGroupAreaType.Enabled = !readOnly;
            tdbgAdressList.AllowUpdate = !readOnly;
            tdbgAdressList.AllowAddNew = !readOnly;
            tdbgAdressList.AllowDelete = !readOnly;
            if (readOnly)
            {
                // Detaching the dictionary drop-down keeps the address cell from offering choices
                // while editing is off.
                tdbgAdressList.Columns["ADRESS_FOREST"].DropDown = null;
                return;
            }
            else
                tdbgAdressList.Columns["ADRESS_FOREST"].DropDown = trueCboArodesSubareaDict;
        }

        /// <summary>
        /// Doubles single quotes so text can be placed inside a quoted SQL literal; null is
        /// returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Zwraca true, jeżeli udało się dodać lub zmienić dane
        /// </summary>
        public bool UpdateGroupData()
        {
            // Pushes any cell still being edited into dataTableAdresses, so validation and saving
            // see the last typed value.
            this.tdbgAdressList.Update();
            // Rows deleted in the grid drop out of the Rows collection once changes are accepted.
            // Reading a column of a row still in the Deleted state would throw in the loops of
            // CheckData and SaveAdresses.
            this.dataTableAdresses.AcceptChanges();
            // Validation runs before the transaction is opened, so a rejected entry never leaves a
            // transaction open.
            if (! CheckData()) { return false; }
            
            // Opened only after validation succeeds. Both paths below either commit or, in the
            // catch block, roll back this same transaction.
            IDbTransaction dbTransaction = baseManager.Connection.BeginTransaction();
            try
            {
                if (!addNewRecord)
                {
                    // Each field is updated only when its own flag is set, so unchanged columns
                    // are not rewritten.
                    if (bGroupAreaTypeChanged || bNameChanged || bAdresesChanged || bAreaChanged)
                    {
                        if (bGroupAreaTypeChanged)
                        {
                            // The type text is written as it appears in the combo box, while the
                            // insert path trims it.
                            baseManager.Connection.ExecuteNonQuery("UPDATE F_LAND_PROTECT SET PROTEC_AREA_CD = '" + SqlText(cboGroupAreaType.Text) + "' WHERE INT_NUM = " + setIntNum.ToString());
                        }

                        if (bNameChanged)
                        {
                            baseManager.Connection.ExecuteNonQuery("UPDATE F_LAND_PROTECT SET LAND_PROTECT_NAME = '" + SqlText(txtGroupName.Text.Trim()) + "' WHERE INT_NUM = " + setIntNum.ToString());
                        }

                        if (bAreaChanged)
                        {
                            // Double.TryParse follows the current culture, so the decimal
                            // separator the user types must match it. A value that fails to parse
                            // is stored as NULL rather than rejected.
                            double dArea = 0;
                            // The text is parsed again here without the trimming used in
                            // CheckData.
                            if (Double.TryParse(txtArea.Text, out dArea))
                            {
                                baseManager.Connection.ExecuteNonQuery("UPDATE F_LAND_PROTECT SET LAND_PROTECT_AREA = " + baseManager.NumericToSql(dArea) + " WHERE INT_NUM = " + setIntNum.ToString());    
                            }
                            else
                            {
                                baseManager.Connection.ExecuteNonQuery("UPDATE F_LAND_PROTECT SET LAND_PROTECT_AREA = NULL WHERE INT_NUM = " + setIntNum.ToString());
                            }
                        }

                        if (bAdresesChanged)
                        {
                            // Rewrites the whole address set whenever any grid edit, insert or
                            // delete was seen.
                            SaveAdresses(setIntNum);
                        }
                        
                    }
                    // Runs on every edit-mode save, even when no flag is set and nothing else was
                    // written.
                    ForesTaxUtility.Update_AKTUALIZACJA_DANYCH_DATA(baseManager);
                    dbTransaction.Commit();
                }
                else
                {
                    // The new id is max + 1 read inside the same transaction; on an empty table
                    // GetMaxSetIntNum returns 0, so the first group gets id 1.
                    setIntNum = GetMaxSetIntNum() + 1;

                    // Name and type are trimmed before insert; the area goes through NumericToSql
                    // or becomes the literal NULL.
                    string sGroupAreaType = cboGroupAreaType.Text.Trim();
                    string sName = txtGroupName.Text.Trim();
                    double area = 0;
                    string sql_area = "NULL";
                    // An empty or unparsable area is stored as NULL.
                    if (Double.TryParse(txtArea.Text, out area))
                    {
                        sql_area = baseManager.NumericToSql(area);
                    }
                    // Every column is written here, so the change flags play no part in an insert.
                    baseManager.Connection.ExecuteNonQuery("INSERT INTO F_LAND_PROTECT(INT_NUM, PROTEC_AREA_CD, LAND_PROTECT_NAME, LAND_PROTECT_AREA) VALUES( " + setIntNum.ToString() + ", '" + SqlText(sGroupAreaType) + "', '" + SqlText(sName) + "', " + sql_area + ")");
                    
                    // Runs even when the grid is empty. The delete then matches nothing and no
                    // F_SET row is inserted.
                    this.SaveAdresses(setIntNum);

                    ForesTaxUtility.Update_AKTUALIZACJA_DANYCH_DATA(baseManager);
                    dbTransaction.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.Error("UpdateGroupData()", e);
                msgBoxDlg.ShowError("Wystąpił błąd przy zapisie danych!" + System.Environment.NewLine + e.Message);
                // Undoes whatever statements this save had already run before the failure.
                dbTransaction.Rollback();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns 0 when the address has no exact text match in F_ARODES; CheckData treats 0 as an
        /// invalid address.
        /// </summary>
        private int FindArodesIntNum(string sAdress)
        {
            // The lookup needs an exact text match, so an address that differs in spacing or case
            // from F_ARODES resolves to 0.
            object retVal = baseManager.Connection.ExecuteScalar("select arodes_int_num from f_arodes where adress_forest = '" + SqlText(sAdress) +  "'");
            if (retVal != null && retVal != DBNull.Value)
            {
                return Convert.ToInt32(retVal);
            }
            return 0;

        }


        private int GetMaxSetIntNum()
        {
            // max() over an empty table yields DBNull, which the check below maps to 0.
            object retVal = baseManager.Connection.ExecuteScalar("select max(int_num) from f_land_protect");
            if (retVal != null && retVal != DBNull.Value)
            {
                return Convert.ToInt32(retVal);
            }
            return 0;
        }

        /// <summary>
        /// The parameter shadows the setIntNum field; both callers pass that field, so the rows are
        /// tied to the group just updated or inserted. For grid rows (5, "A"), (null, null) and (7,
        /// "B"), the set is deleted and rows for ids 5 and 7 are inserted, in that order.
        /// </summary>
        private void SaveAdresses(int setIntNum)
        {
            // Replaces the whole set: all 'K' rows of this group are deleted, then one row is
            // inserted per grid row, in grid order.
            baseManager.Connection.ExecuteNonQuery("DELETE FROM F_SET WHERE MY_INT_NUM = " + setIntNum.ToString() + " AND SET_TYPE_FL = 'K'");
            for (int i = 0; i < dataTableAdresses.Rows.Count; i++)
            {
                // A row missing either value, such as a blank line added in the grid, is skipped
                // rather than cast, since casting DBNull would throw.
                if (dataTableAdresses.Rows[i]["ARODES_INT_NUM"] != DBNull.Value && dataTableAdresses.Rows[i]["ADRESS_FOREST"] != DBNull.Value)
                {
                    int iArodesIntNum = (int)dataTableAdresses.Rows[i]["ARODES_INT_NUM"];
                    string adress = (string)dataTableAdresses.Rows[i]["ADRESS_FOREST"];
                    // Rows with no id or a blank address are skipped silently and are not stored.
                    if (iArodesIntNum > 0 && adress.Trim().Length > 0)
                    {
                        baseManager.Connection.ExecuteNonQuery("INSERT INTO F_SET(ARODES_INT_NUM, SET_TYPE_FL, MY_INT_NUM) VALUES( " + iArodesIntNum.ToString() + ",'K', " + setIntNum.ToString() + ")");
                    }
                }
            }

        }

        public bool AddNewRecordMode
        {
            get { return addNewRecord; }
        }
        

        /// <summary>
        /// Fills the type combo from f_prot_area_dic. A failure is logged and shown, and the combo
        /// stays empty.
        /// </summary>
        private void FillLandProtect()
        {
            if (baseManager != null)
            {
                try
                {
                    baseManager.Connection.Fill("Select PROTEC_AREA_CD from f_prot_area_dic", dataTableGroupAreaType);
                    cboGroupAreaType.DataSource = dataTableGroupAreaType;
                    cboGroupAreaType.DisplayMember = "PROTEC_AREA_CD";
                }
                catch (Exception e)
                {
                    Logger.Error("FillLandProtect()", e);
                    msgBoxDlg.ShowError("Wystąpił błąd przy wypełnianiu listy rodzajów grup powierzchni!" + System.Environment.NewLine + e.Message);
                }
            }
        }

        /// <summary>
        /// Loads every F_ARODES address into the drop-down table and binds it. SetReadOnly attaches
        /// it to the address column only while editing is on.
        /// </summary>
        private void FillCboAdresses()
        {
            try
            {
                if (baseManager != null)
                {
                    if (dataTableCboAdresses != null)
                    {
                        baseManager.Connection.Fill("Select ADRESS_FOREST, ARODES_TYP_CD, ARODES_INT_NUM FROM F_ARODES ORDER BY ORDER_KEY ", dataTableCboAdresses);
                    }
                    this.trueCboArodesSubareaDict.SetDataBinding(dataTableCboAdresses, "", true);
                }
            }
            catch (Exception e)
            {
                Logger.Error("FillCboAdresses()", e);
                msgBoxDlg.ShowError("Wystąpił błąd przy wypełnianiu listy adresów leśnych!" + System.Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Runs once when the control loads, so baseManager must already be set for either list to
        /// fill.
        /// </summary>
        private void GroupAreaEditor_Load(object sender, EventArgs e)
        {
            FillLandProtect();
            this.FillCboAdresses();
        }

        /// <summary>
        /// Checks in a fixed order (type, name, area, each address, nesting) and stops at the first
        /// failure with a message. As a side effect it writes resolved ids into the grid table,
        /// which SaveAdresses depends on. Example: if rows 0 and 1 both hold the same address with
        /// id 5, row 0 passes, row 1 resolves 5, and FindDuplicates(5, 1) finds row 0, so row 1 is
        /// reported as repeated.
        /// </summary>
        private bool CheckData()
        {
            if (cboGroupAreaType.Text.Trim().Length == 0) 
            {
                msgBoxDlg.ShowInfo("Podaj rodzaj grupy powierzchni!"); return false;
            }

            if (txtGroupName.Text.Trim().Length == 0)
            {
                msgBoxDlg.ShowInfo("Podaj nazwę grupy powierzchni!"); return false;
            }

            double dArea;
            // The area is optional; only a non-blank value must parse as a number.
            if (txtArea.Text.Trim().Length > 0)
            {
                if (!Double.TryParse(txtArea.Text.Trim(), out dArea))
                {
                    msgBoxDlg.ShowInfo("Podaj prawidłową powierzchnię!"); return false;
                }
            }

            string sAdr;
            for (int i = 0; i < dataTableAdresses.Rows.Count; i++)
            {
                // Rows whose address is null or blank are neither checked nor resolved.
                // SaveAdresses later skips them as well.
                if (dataTableAdresses.Rows[i]["ADRESS_FOREST"] != DBNull.Value)
                {
                    sAdr = (string)dataTableAdresses.Rows[i]["ADRESS_FOREST"];
                    if (sAdr.Trim().Length > 0)
                    {
                        int iArodesIntNum = FindArodesIntNum(sAdr);
                        if (iArodesIntNum > 0) 
                        {
                            // Overwrites the row's id with the one found from the typed text, so
                            // SaveAdresses stores the id that matches the visible address.
                            this.dataTableAdresses.Rows[i]["ARODES_INT_NUM"] = iArodesIntNum;
                            if (FindDuplicates(iArodesIntNum, i))
                            {
                                msgBoxDlg.ShowInfo("Powtórzony adres leśny:\n{0} ", sAdr); return false; 
                            }
                        }
                        else
                        { 
                            msgBoxDlg.ShowInfo("Niewłaściwy adres leśny:\n{0} ", sAdr); 
                            return false; 
                        }
                    }
                }
            }

            string sTableAdress;
            // Runs only after the first loop, so two identical addresses are reported as a repeat
            // rather than as nesting.
            for (int i = 0; i < dataTableAdresses.Rows.Count; i++)
            {
                if (dataTableAdresses.Rows[i]["ADRESS_FOREST"] != DBNull.Value)
                {
                    sAdr = (string)dataTableAdresses.Rows[i]["ADRESS_FOREST"];
                    // The assignment inside the condition keeps the containing address, so the
                    // message can name both rows.
                    if (sAdr.Trim().Length > 0 && (sTableAdress = TableContainsHierarchy(sAdr, i)).Length > 0)
                    {
                        msgBoxDlg.ShowInfo("Adres leśny: {0} \nzawiera się w: {1}", sAdr, sTableAdress);
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Returns the first other row whose address contains sAdressForest, or an empty string
        /// when none does. The row itself is skipped by index, so it never matches itself.
        /// </summary>
        private string TableContainsHierarchy(string sAdressForest, int iExclude)
        {
            // Costs one pass over the other rows for each checked row, so CheckData's nesting
            // check grows with the square of the row count.
            string sTableAdress = "";
            for (int i = 0; i < dataTableAdresses.Rows.Count; i++)
            {
                if (i != iExclude)
                {
                    if (dataTableAdresses.Rows[i]["ADRESS_FOREST"] != DBNull.Value)
                    {
                        sTableAdress = (string)dataTableAdresses.Rows[i]["ADRESS_FOREST"];
                        if (sTableAdress.Trim().Length > 0 && ContainsAdress(sTableAdress, sAdressForest))
                        {
                            return sTableAdress;
                        }

                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Compares fixed-position fields of two address strings; both must be at least 25
        /// characters or Substring throws. A field left blank in sHierarchyAdress acts as a
        /// wildcard, so a shorter (higher-level) address contains every address that matches it on
        /// its filled fields.
        /// </summary>
        private bool ContainsAdress(string sHierarchyAdress, string sAdressForest)
        {
            // Fields are read at character positions 0–1, 3–4, 6, 8–9, 11–16, 18–21 and 23–24, and
            // the characters between them are not compared. Example: if the container holds "01"
            // at 0–1 and "23" at 3–4 and spaces elsewhere, an address starting "01 23" matches
            // every check and returns true, while one starting "01 24" fails at positions 3–4 and
            // returns false.
            string sTablePart_2 = sAdressForest.Substring(0, 2).Trim();
            string sTablePart_3_4 = sAdressForest.Substring(3, 2).Trim();
            string sTablePart_6 = sAdressForest.Substring(6, 1).Trim();
            string sTablePart_8_9 = sAdressForest.Substring(8, 2).Trim();
            string sTablePart_11_16 = sAdressForest.Substring(11, 6).Trim();
            string sTablePart_18_21 = sAdressForest.Substring(18, 4).Trim();
            string sTablePart_24_25 = sAdressForest.Substring(23, 2).Trim();

            string sHaTablePart_2 = sHierarchyAdress.Substring(0, 2).Trim();
            string sHaTablePart_3_4 = sHierarchyAdress.Substring(3, 2).Trim();
            string sHaTablePart_6 = sHierarchyAdress.Substring(6, 1).Trim();
            string sHaTablePart_8_9 = sHierarchyAdress.Substring(8, 2).Trim();
            string sHaTablePart_11_16 = sHierarchyAdress.Substring(11, 6).Trim();
            string sHaTablePart_18_21 = sHierarchyAdress.Substring(18, 4).Trim();
            string sHaTablePart_24_25 = sHierarchyAdress.Substring(23, 2).Trim();

            // Comparison runs from the rightmost field to the leftmost. Each field that is filled
            // in the container must equal the same field of the checked address.
            if (sHaTablePart_24_25 != string.Empty && sHaTablePart_24_25 != sTablePart_24_25) { return false; }
            if (sHaTablePart_18_21 != string.Empty && sHaTablePart_18_21 != sTablePart_18_21) { return false; }
            if (sHaTablePart_11_16 != string.Empty && sHaTablePart_11_16 != sTablePart_11_16) { return false; }
            if (sHaTablePart_11_16 != string.Empty && sHaTablePart_11_16 != sTablePart_11_16) { return false; }
            if (sHaTablePart_8_9 != string.Empty && sHaTablePart_8_9 != sTablePart_8_9) { return false; }
            if (sHaTablePart_6 != string.Empty && sHaTablePart_6 != sTablePart_6) { return false; }
            if (sHaTablePart_3_4 != string.Empty && sHaTablePart_3_4 != sTablePart_3_4) { return false; }
            if (sHaTablePart_2 != string.Empty && sHaTablePart_2 != sTablePart_2) { return false; }

            return true;
        }

        /// <summary>
        /// Checks only rows before iStopRow, so the later of two equal rows is the one reported. It
        /// relies on the first loop in CheckData having already written ARODES_INT_NUM into those
        /// earlier rows.
        /// </summary>
        private bool FindDuplicates(int iArodesIntNum, int iStopRow)
        {
            for (int i = 0; i < iStopRow; i++)
            {
                // Rows with a null id, such as blank rows that CheckData skipped, never count as
                // duplicates.
                if (dataTableAdresses.Rows[i]["ARODES_INT_NUM"] != DBNull.Value && (int)dataTableAdresses.Rows[i]["ARODES_INT_NUM"] == iArodesIntNum) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Wired to TextUpdate, DropDown and Click, so merely opening the list marks the type as
        /// changed even if the same value is kept.
        /// </summary>
        private void cboGroupAreaType_Click(object sender, EventArgs e)
        {
            this.bGroupAreaTypeChanged = true;
        }

        private void txtGroupName_TextChanged(object sender, EventArgs e)
        {
            // Also raised when LoadData or AddData assign the text. LoadData clears the flag
            // afterwards, and the insert path ignores it.
            this.bNameChanged = true;
        }

        private void tdbgAdressList_TextChanged(object sender, EventArgs e)
        {
            // Shared by the grid's TextChanged, AfterDelete, AfterUpdate and AfterInsert events,
            // so typing, row edits, insertions and deletions all mark the address set for
            // rewriting.
            this.bAdresesChanged = true;
        }

        private void txtGroupName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus to the next control; marking the key handled stops the text box
            // from processing it.
            if (e.KeyChar == 13)
            {
                // Moves forward among tab stops, including nested controls, and wraps to the first
                // control after the last one.
                this.SelectNextControl(txtGroupName, true, true, true, true);
                e.Handled = true;
            }
        }

        private void cboGroupAreaType_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same Enter handling as the name box, starting from the combo box.
            if (e.KeyChar == 13)
            {
                this.SelectNextControl(cboGroupAreaType, true, true, true, true);
                e.Handled = true;
            }
        }

        private void txtArea_TextChanged(object sender, EventArgs e)
        {
            this.bAreaChanged = true;
        }





        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container holds msgBoxDlg; the child controls are disposed by the
			// base implementation.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            C1.Win.C1TrueDBGrid.Style style1 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style2 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style3 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style4 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style5 = new C1.Win.C1TrueDBGrid.Style();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupAreaEditor));
            C1.Win.C1TrueDBGrid.Style style6 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style7 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style8 = new C1.Win.C1TrueDBGrid.Style();
            this.cboGroupAreaType = new System.Windows.Forms.ComboBox();
            this.lblGroupAreaType = new System.Windows.Forms.Label();
            this.lblGroupName = new System.Windows.Forms.Label();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.trueCboArodesSubareaDict = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            this.tdbgAdressList = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.panel2 = new System.Windows.Forms.Panel();
            this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtArea = new System.Windows.Forms.TextBox();
            this.lblArea = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trueCboArodesSubareaDict)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tdbgAdressList)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboGroupAreaType
            // 
            this.cboGroupAreaType.FormattingEnabled = true;
            this.cboGroupAreaType.Location = new System.Drawing.Point(1, 26);
            this.cboGroupAreaType.Name = "cboGroupAreaType";
            this.cboGroupAreaType.Size = new System.Drawing.Size(165, 21);
            this.cboGroupAreaType.TabIndex = 0;
            this.cboGroupAreaType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboGroupAreaType_KeyPress);
            this.cboGroupAreaType.TextUpdate += new System.EventHandler(this.cboGroupAreaType_Click);
            this.cboGroupAreaType.DropDown += new System.EventHandler(this.cboGroupAreaType_Click);
            this.cboGroupAreaType.Click += new System.EventHandler(this.cboGroupAreaType_Click);
            // 
            // lblGroupAreaType
            // 
            this.lblGroupAreaType.AutoSize = true;
            this.lblGroupAreaType.Location = new System.Drawing.Point(1, 10);
            this.lblGroupAreaType.Name = "lblGroupAreaType";
            this.lblGroupAreaType.Size = new System.Drawing.Size(131, 13);
            this.lblGroupAreaType.TabIndex = 0;
            this.lblGroupAreaType.Text = "Rodzaj grupy powierzchni:";
            // 
            // lblGroupName
            // 
            this.lblGroupName.AutoSize = true;
            this.lblGroupName.Location = new System.Drawing.Point(1, 53);
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Size = new System.Drawing.Size(43, 13);
            this.lblGroupName.TabIndex = 2;
            this.lblGroupName.Text = "Nazwa:";
            // 
            // txtGroupName
            // 
            this.txtGroupName.Location = new System.Drawing.Point(1, 69);
            this.txtGroupName.MaxLength = 30;
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(356, 20);
            this.txtGroupName.TabIndex = 1;
            this.txtGroupName.TextChanged += new System.EventHandler(this.txtGroupName_TextChanged);
            this.txtGroupName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGroupName_KeyPress);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.trueCboArodesSubareaDict);
            this.panel1.Controls.Add(this.tdbgAdressList);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(12, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 413);
            this.panel1.TabIndex = 5;
            // 
            // trueCboArodesSubareaDict
            // 
            this.trueCboArodesSubareaDict.AllowColMove = false;
            this.trueCboArodesSubareaDict.AllowColSelect = false;
            this.trueCboArodesSubareaDict.AllowFilter = false;
            this.trueCboArodesSubareaDict.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.AllRows;
            this.trueCboArodesSubareaDict.AllowSort = false;
            this.trueCboArodesSubareaDict.AlternatingRows = false;
            this.trueCboArodesSubareaDict.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trueCboArodesSubareaDict.CaptionStyle = style1;
            this.trueCboArodesSubareaDict.ColumnCaptionHeight = 17;
            this.trueCboArodesSubareaDict.ColumnFooterHeight = 17;
            this.trueCboArodesSubareaDict.ColumnHeaders = false;
            this.trueCboArodesSubareaDict.DataMember = "ADRESS_FOREST";
            this.trueCboArodesSubareaDict.EvenRowStyle = style2;
            this.trueCboArodesSubareaDict.FetchRowStyles = false;
            this.trueCboArodesSubareaDict.FooterStyle = style3;
            this.trueCboArodesSubareaDict.HeadingStyle = style4;
            this.trueCboArodesSubareaDict.HighLightRowStyle = style5;
            this.trueCboArodesSubareaDict.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboArodesSubareaDict.Images"))));
            this.trueCboArodesSubareaDict.Location = new System.Drawing.Point(6, 170);
            this.trueCboArodesSubareaDict.Name = "trueCboArodesSubareaDict";
            this.trueCboArodesSubareaDict.OddRowStyle = style6;
            this.trueCboArodesSubareaDict.RecordSelectorStyle = style7;
            this.trueCboArodesSubareaDict.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.trueCboArodesSubareaDict.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.trueCboArodesSubareaDict.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.trueCboArodesSubareaDict.ScrollTips = false;
            this.trueCboArodesSubareaDict.Size = new System.Drawing.Size(341, 240);
            this.trueCboArodesSubareaDict.Style = style8;
            this.trueCboArodesSubareaDict.TabIndex = 2;
            this.trueCboArodesSubareaDict.TabStop = false;
            this.trueCboArodesSubareaDict.Visible = false;
            this.trueCboArodesSubareaDict.PropBag = resources.GetString("trueCboArodesSubareaDict.PropBag");
            // 
            // tdbgAdressList
            // 
            this.tdbgAdressList.AllowColSelect = false;
            this.tdbgAdressList.AllowFilter = false;
            this.tdbgAdressList.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.tdbgAdressList.AllowSort = false;
            this.tdbgAdressList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tdbgAdressList.Caption = "Lista adresów: ";
            this.tdbgAdressList.ColumnHeaders = false;
            this.tdbgAdressList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tdbgAdressList.ExtendRightColumn = true;
            this.tdbgAdressList.FetchRowStyles = true;
            this.tdbgAdressList.GroupByCaption = "Drag a column header here to group by that column";
            this.tdbgAdressList.Images.Add(((System.Drawing.Image)(resources.GetObject("tdbgAdressList.Images"))));
            this.tdbgAdressList.Location = new System.Drawing.Point(0, 144);
            this.tdbgAdressList.Name = "tdbgAdressList";
            this.tdbgAdressList.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.tdbgAdressList.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.tdbgAdressList.PreviewInfo.ZoomFactor = 75;
            this.tdbgAdressList.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("tdbgAdressList.PrintInfo.PageSettings")));
            this.tdbgAdressList.RowHeight = 15;
            this.tdbgAdressList.Size = new System.Drawing.Size(360, 269);
            this.tdbgAdressList.TabAcrossSplits = true;
            this.tdbgAdressList.TabIndex = 32;
            this.tdbgAdressList.Text = "c1TrueDBGrid1";
            this.tdbgAdressList.WrapCellPointer = true;
            this.tdbgAdressList.TextChanged += new System.EventHandler(this.tdbgAdressList_TextChanged);
            this.tdbgAdressList.AfterDelete += new System.EventHandler(this.tdbgAdressList_TextChanged);
            this.tdbgAdressList.AfterUpdate += new System.EventHandler(this.tdbgAdressList_TextChanged);
            this.tdbgAdressList.AfterInsert += new System.EventHandler(this.tdbgAdressList_TextChanged);
            this.tdbgAdressList.PropBag = resources.GetString("tdbgAdressList.PropBag");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtArea);
            this.panel2.Controls.Add(this.lblArea);
            this.panel2.Controls.Add(this.txtGroupName);
            this.panel2.Controls.Add(this.cboGroupAreaType);
            this.panel2.Controls.Add(this.lblGroupAreaType);
            this.panel2.Controls.Add(this.lblGroupName);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(360, 144);
            this.panel2.TabIndex = 0;
            // 
            // msgBoxDlg
            // 
            this.msgBoxDlg.OwnerForm = null;
            this.msgBoxDlg.Title = "";
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(12, 413);
            this.panel3.TabIndex = 6;
            // 
            // txtArea
            // 
            this.txtArea.Location = new System.Drawing.Point(0, 117);
            this.txtArea.MaxLength = 30;
            this.txtArea.Name = "txtArea";
            this.txtArea.Size = new System.Drawing.Size(166, 20);
            this.txtArea.TabIndex = 3;
            this.txtArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtArea.TextChanged += new System.EventHandler(this.txtArea_TextChanged);
            // 
            // lblArea
            // 
            this.lblArea.AutoSize = true;
            this.lblArea.Location = new System.Drawing.Point(0, 101);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new System.Drawing.Size(105, 13);
            this.lblArea.TabIndex = 4;
            this.lblArea.Text = "Pow. całkowita [ha]:";
            // 
            // GroupAreaEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Name = "GroupAreaEditor";
            this.Size = new System.Drawing.Size(447, 413);
            this.Load += new System.EventHandler(this.GroupAreaEditor_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trueCboArodesSubareaDict)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tdbgAdressList)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
    }
}
