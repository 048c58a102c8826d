/*
 * Shows the rows of F_LAND_PROTECT in a grid beside a GroupAreaEditor and lets the user view, add,
 * edit, save and delete them. On load, RefreshList fills dataTableGroupArea through baseManager
 * and binds it to the grid. Each row change copies the current row's cells into the editor through
 * LoadCurrentDataItem. Edit or Add sets editorMode, which makes the editor writable and hides the
 * list. Save hands off to the editor's own UpdateGroupData, and Cancel throws the changes away;
 * after either one the form leaves edit mode, reloads the list and reloads the editor. BaseManager
 * has to be assigned before the form loads, because RefreshList and DeleteGroupArea use its
 * Connection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using C1.Win.C1TrueDBGrid;

using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.ForesTax.TaxDescription.Controls;
using TalvaVo.Logging;
using TalvaVo.Windows.Components;

namespace TalvaVo.ForesTax.TaxDescription.Forms
{
    public partial class FormGroupAreaList : Form
    {
        /// <summary>
        /// Connection provider that RefreshList and DeleteGroupArea use; the BaseManager setter
        /// also passes it to the editor.
        /// </summary>
        private IDBMBaseManager baseManager;
        /// <summary>
        /// True while the editor is open for an edit or a new record; it decides which buttons,
        /// menu items and panels are visible.
        /// </summary>
        private bool editorMode;
        /// <summary>
        /// Created once in the constructor, then cleared and refilled on each refresh, so the grid
        /// is always rebound to the same table instance.
        /// </summary>
        private DataTable dataTableGroupArea;
        private bool isPositionSelected;
        private string communityAdress;

        public FormGroupAreaList()
        {
            InitializeComponent();
            dataTableGroupArea = new DataTable();
            IsPositionSelected = false;
        }

        /// <summary>
        /// Assigning the same instance again does nothing; a new value turns Add on only when it is
        /// non-null and is passed on to the editor.
        /// </summary>
        public IDBMBaseManager BaseManager
        {
            set
            {
                if (baseManager != value)
                {
                    baseManager = value;
                    miEditAdd.Enabled = (baseManager != null);

                    groupAreaEditor.BaseManager = baseManager;
                }
            }
        }

        public ToolStripMenuItem EditMenu
        {
            get { return miEdit; }
        }

        public string CommunityAdress
        {
            set
            {
                if (communityAdress != value)
                {
                    communityAdress = value;
                }
            }
        }

        /// <summary>
        /// Edit and Delete are switched together with this flag; SetEditorMode also sets them, so
        /// whichever of the two runs last decides their final state.
        /// </summary>
        private bool IsPositionSelected
        {
            get { return isPositionSelected; }
            set
            {
                isPositionSelected = value;
                miEditDelete.Enabled = value;
                miEditEdit.Enabled = value;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing happens unless the form is in edit mode and the user answers Yes; answering
            // No keeps the current edit.
            if (editorMode && msgBoxDlg.ShowYesNoQuestion("Czy chcesz anulować zmiany dokonane podczas edycji?") == DialogResult.Yes)
            {
                CancelGroupEdition();
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            UpdateGroupData();
        }

        private void chBoxItem_Click(object sender, EventArgs e)
        {
            // Both toggle buttons share this handler, and the sender tells which mode was asked
            // for; asking for the editor when it is already writable is ignored.
            var toEditorMode = (sender == chBoxEditor);
            if ((toEditorMode && !groupAreaEditor.ReadOnly)) return;
            ChangeEditorViewerMode(toEditorMode);
            UpdateEditorViewerMode();
        }

        /// <summary>
        /// Order matters: first restore the read-only editor and menus, then reload the data from
        /// the database so unsaved changes are dropped, then refill the editor from the grid's
        /// current row.
        /// </summary>
        private void CancelGroupEdition()
        {
            SetEditorMode(false);
            RefreshList();
            LoadCurrentDataItem();
        }

        private void LoadCurrentDataItem()
        {
            // These defaults (0, empty names, area 0) are what the editor receives when no row is
            // selected.
            var positionNumber = 0;
            var protecAreaCd = "";
            var landProtectName = "";
            double landProtectedArea = 0;
            if (IsPositionSelected)
            {
                try
                {
                    // If the INT_NUM text does not parse as an integer, the exception is swallowed
                    // and positionNumber stays 0.
                    positionNumber = Int32.Parse(tdbgGroupAreaList.Columns["INT_NUM"].Text);
                }
                catch
                {
                }
                protecAreaCd = tdbgGroupAreaList.Columns["PROTEC_AREA_CD"].Text;
                landProtectName = tdbgGroupAreaList.Columns["LAND_PROTECT_NAME"].Text;
                // The area is read only when the cell is not null, not DBNull and has non-empty
                // text; the cast unboxes the value, so the cell must hold a double.
                if (tdbgGroupAreaList.Columns["LAND_PROTECT_AREA"].Value != null
                    && tdbgGroupAreaList.Columns["LAND_PROTECT_AREA"].Value != DBNull.Value
                    && tdbgGroupAreaList.Columns["LAND_PROTECT_AREA"].Value.ToString().Length > 0)
                {
                    landProtectedArea = (double)tdbgGroupAreaList.Columns["LAND_PROTECT_AREA"].Value;
                }
            }
            groupAreaEditor.LoadData(positionNumber, protecAreaCd, landProtectName, landProtectedArea);
        }

        private void UpdateGroupData()
        {
            // Saving is possible in add mode (the editor's flag) or in edit mode; in any other
            // state only a warning is shown.
            if (groupAreaEditor.AddNewRecordMode || editorMode)
            {
                try
                {
                    // When the editor returns false, the form stays in edit mode so the user can
                    // correct the input; only on true does it leave edit mode and reload.
                    if (groupAreaEditor.UpdateGroupData())
                    {
                        SetEditorMode(false);
                        RefreshList();
                        LoadCurrentDataItem();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("UpdateGroupData()", ex);
                    msgBoxDlg.ShowError("Wystąpił błąd przy aktualizacji danych o grupie powierzchni!" + Environment.NewLine + ex.Message);
                }
            }
            else
            {
                msgBoxDlg.ShowWarning("Brak wybranej pozycji do aktualizacji!");
            }
        }

        private void RefreshList()
        {
            // Clearing first prevents the new rows from being appended after the rows of the
            // previous load.
            dataTableGroupArea.Clear();
            try
            {
                string sql = "SELECT INT_NUM, PROTEC_AREA_CD, LAND_PROTECT_NAME, LAND_PROTECT_AREA " +
                    "FROM F_LAND_PROTECT ORDER BY INT_NUM ";
                baseManager.Connection.Fill(sql, dataTableGroupArea);
                tdbgGroupAreaList.SetDataBinding(dataTableGroupArea, "", true);
                // Hides the fourth display column (index 3) of the first split after every rebind.
                tdbgGroupAreaList.Splits[0].DisplayColumns[3].Visible = false;
                // Having any rows counts as having a selection; an empty result turns off Edit and
                // Delete through IsPositionSelected.
                if (dataTableGroupArea.Rows.Count == 0)
                {
                    IsPositionSelected = false;
                }
                else
                {
                    IsPositionSelected = true;
                }

            }
            catch (Exception ex)
            {
                Logger.Error("RefreshList()", ex);
                msgBoxDlg.ShowError("Wystąpił błąd przy pobieraniu danych!" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Entering edit mode goes straight to SetEditorMode. Leaving it asks whether to save: Yes
        /// saves and No discards, and both return because they reset the mode themselves. Any other
        /// answer keeps editorMode true and only reapplies panel visibility.
        /// </summary>
        private void ChangeEditorViewerMode(bool toEditorMode)
        {
            if (editorMode != toEditorMode)
            {
                if (editorMode && !toEditorMode)
                {
                    switch (msgBoxDlg.ShowQuestion("Czy chcesz zapisać dokonane zmiany?"))
                    {
                        case DialogResult.Yes:
                            UpdateGroupData();
                            return;
                        case DialogResult.No:
                            CancelGroupEdition();
                            return;
                    }
                }
                else
                {
                    SetEditorMode(toEditorMode);
                }
                UpdateEditorViewerMode();
            }
        }

        private void UpdateEditorViewerMode()
        {
            // While editing, the list and splitter are hidden, so the editor fills the form and no
            // other row can be picked.
            pnlLeft.Visible = !editorMode;
            splAdrFilteredList.Visible = !editorMode;
        }

        /// <summary>
        /// The mode itself changes only when the value differs, but the button and menu lines below
        /// always run, so calling with the current value still brings those controls back in line.
        /// </summary>
        private void SetEditorMode(bool toEditorMode)
        {
            if (editorMode != toEditorMode)
            {
                editorMode = toEditorMode;

                groupAreaEditor.ReadOnly = !editorMode;

                UpdateEditorViewerMode();
                if (editorMode)
                {
                    // Focus goes to the editor when editing starts and back to the grid when it
                    // ends.
                    groupAreaEditor.Focus();
                }
                else
                {
                    tdbgGroupAreaList.Select();
                }
            }
            btnCancel.Visible = editorMode;
            btnUpdate.Visible = editorMode;
            miEditAdd.Enabled = !editorMode;
            miEditEdit.Enabled = !editorMode;
            miEditDelete.Enabled = !editorMode;
            miEditUpdate.Visible = editorMode;
            miEditCancel.Visible = editorMode;
        }

        private void tdbgGroupAreaList_DoubleClick(object sender, EventArgs e)
        {
            // Edit is disabled during edit mode, so double-clicking only starts an edit from
            // viewing mode with a row selected.
            if (IsPositionSelected && miEditEdit.Enabled)
            {
                ChangeEditorViewerMode(true);
            }
        }

        private void tdbgGroupAreaList_RowColChange(object sender, RowColChangeEventArgs e)
        {
            // An empty table or Row below 0 means nothing is selected; the editor is reloaded in
            // every case and gets the defaults when nothing is selected.
            if (dataTableGroupArea.Rows.Count > 0)
            {
                if (tdbgGroupAreaList.Row >= 0)
                {
                    IsPositionSelected = true;
                }
                else
                {
                    IsPositionSelected = false;
                }
            }
            else
            {
                IsPositionSelected = false;
            }

            LoadCurrentDataItem();
        }

        private void GroupAreaList_Load(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void AddNewGroupArea()
        {
            // If an edit is already open, the user must agree to discard it first; answering No
            // cancels the add.
            if (editorMode)
            {
                if (msgBoxDlg.ShowYesNoQuestion("Czy chcesz anulować wprowadzone zmiany i rozpocząć edycję nowej grupy powierzchni?") == DialogResult.Yes)
                {
                    CancelGroupEdition();
                }
                else
                {
                    return;
                }
            }
            try
            {
                // When AddData throws, editorMode and the controls are left as they were and only
                // a warning is shown.
                groupAreaEditor.AddData();
                // The field is set directly instead of through SetEditorMode, so this form does
                // not touch groupAreaEditor.ReadOnly here; the lines below repeat SetEditorMode's
                // control updates.
                editorMode = true;

                btnCancel.Visible = editorMode;
                btnUpdate.Visible = editorMode;
                miEditAdd.Enabled = !editorMode;
                miEditEdit.Enabled = !editorMode;
                miEditDelete.Enabled = !editorMode;
                miEditUpdate.Visible = editorMode;
                miEditCancel.Visible = editorMode;

                UpdateEditorViewerMode();
                groupAreaEditor.Select();
            }
            catch (Exception ex)
            {
                msgBoxDlg.ShowWarning("Błąd przy próbie dodania nowej pozycji: " + ex.Message);
            }
        }

        private void dodajToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void miEditAdd_Click(object sender, EventArgs e)
        {
            AddNewGroupArea();
        }

        private void miEditEdit_Click(object sender, EventArgs e)
        {
            // Edit is ignored while the form is already in edit mode.
            if (!editorMode)
            {
                ChangeEditorViewerMode(true);
            }
        }

        private void miEditUpdate_Click(object sender, EventArgs e)
        {
            UpdateGroupData();
        }

        private void miEditCancel_Click(object sender, EventArgs e)
        {
            if (editorMode && msgBoxDlg.ShowYesNoQuestion("Czy chcesz anulować zmiany dokonane podczas edycji?") == DialogResult.Yes)
            {
                CancelGroupEdition();
            }
        }

        private void miEditDelete_Click(object sender, EventArgs e)
        {
            DeleteGroupArea();
        }

        private void DeleteGroupArea()
        {
            if (!IsPositionSelected)
            {
                msgBoxDlg.ShowInfo("Wybierz pozycję do usunięcia");
                return;
            }
            if (msgBoxDlg.ShowYesNoQuestion("Czy na pewno chcesz usunąć pozycję?") == DialogResult.Yes)
            {
                try
                {
                    // The two deletes and the timestamp update run between BeginTransaction and
                    // Commit; an exception in any of them leads to Rollback.
                    IDbTransaction transaction = baseManager.Connection.BeginTransaction();
                    try
                    {
                        string sql;
                        // The current row's INT_NUM identifies the group. F_SET rows with
                        // SET_TYPE_FL 'K' and a matching MY_INT_NUM are deleted first, then the
                        // F_LAND_PROTECT row.
                        int groupConstructionNumber = Int32.Parse(tdbgGroupAreaList.Columns["INT_NUM"].Text);

                        sql = "DELETE FROM F_SET WHERE SET_TYPE_FL = 'K' AND MY_INT_NUM = " + groupConstructionNumber.ToString();
                        baseManager.Connection.ExecuteNonQuery(sql);

                        sql = "DELETE FROM F_LAND_PROTECT WHERE INT_NUM = " + groupConstructionNumber.ToString();
                        baseManager.Connection.ExecuteNonQuery(sql);

                        ForesTaxUtility.Update_AKTUALIZACJA_DANYCH_DATA(baseManager);

                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("DeleteGroupArea()", ex);
                        msgBoxDlg.ShowError("Wystąpił błąd podczas usuwania grupy powierzchni!" + Environment.NewLine + ex.Message);

                        transaction.Rollback();
                    }
                }
                catch (Exception ex)
                {
                    // This outer handler catches exceptions from BeginTransaction itself and from
                    // Rollback.
                    Logger.Error("DeleteGroupArea()", ex);
                    msgBoxDlg.ShowError("Wystąpił błąd podczas usuwania grupy powierzchni!" + Environment.NewLine + ex.Message);
                }
                // The list is reloaded whether the delete succeeded or failed, so the grid shows
                // what is actually in the database.
                RefreshList();
                LoadCurrentDataItem();
            }
        }

        private void tdbgGroupAreaList_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing Enter ('\r') in the grid works like a double-click and opens the selected
            // row for editing.
            if (e.KeyChar == '\r')
            {
                if (IsPositionSelected && miEditEdit.Enabled)
                {
                    ChangeEditorViewerMode(true);
                }
            }
        }
    }
}
