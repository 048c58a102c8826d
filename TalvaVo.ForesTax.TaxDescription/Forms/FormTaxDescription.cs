/*
 * Hosts a forest address list beside a stand description editor, with toolbar commands that view,
 * add, edit, save, delete and check stands. Picking a row in the list queues a deferred load
 * through BeginInvoke. That load fetches the stand's forest address, hands its community to the
 * editor and refreshes the editor. Every toolbar command goes through Run, which shows any
 * exception in a dialog and then re-derives which buttons are enabled from editor.ReadOnly and
 * IsSubareaSelected. The cached community string and the pending-show flag are shared across these
 * paths.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalvaVo.DBManager;
using TalvaVo.ForesTax.TaxDescription.Controls;
using TalvaVo.ForesTax.Windows.Components;
using TalvaVo.ForesTax.Windows.Controls;
using TalvaVo.Windows.Components;

namespace TalvaVo.ForesTax.TaxDescription.Forms
{
    /// <summary>
    /// The stand description module (ModuleStarterModuleId.TaxDescription): the list of forest addresses
    /// on the left, the description of the chosen stand on the right, and the commands that edit it.
    /// </summary>
    public class FormTaxDescription : Form
    {
        private readonly AddressFilteredList addressList;
        private readonly TaxDescriptionEditor editor;
        private readonly MessageBoxDialog msgBoxDlg;
        private readonly ToolStripButton btnAdd, btnEdit, btnSave, btnCancel, btnDelete, btnCheck;
        private readonly IDBMBaseManager baseManager;
        /// <summary>
        /// Last community given to the editor. It stays empty until one is set, and AddNewSubarea
        /// uses it to prefill the community picker.
        /// </summary>
        private string communityAdress = string.Empty;
        /// <summary>
        /// True while a deferred show is queued, so a burst of SelectedRowChanged events produces
        /// only one load.
        /// </summary>
        private bool showPending;

        public FormTaxDescription(IDBMBaseManager baseManager)
        {
            this.baseManager = baseManager;
            Text = "Opis taksacyjny";
            Size = new Size(1280, 860);
            msgBoxDlg = new MessageBoxDialog();
            msgBoxDlg.OwnerForm = this;

            ToolStrip toolStrip = new ToolStrip();
            btnAdd = new ToolStripButton("Nowe wydzielenie", null, (s, e) => Run(AddNewSubarea));
            // Edit only clears ReadOnly. Run's UpdateCommands then disables the list and the view
            // commands, and enables Save and Cancel.
            btnEdit = new ToolStripButton("Edytuj", null, (s, e) => Run(() => editor.ReadOnly = false));
            btnSave = new ToolStripButton("Zapisz", null, (s, e) => Run(Save));
            btnCancel = new ToolStripButton("Anuluj", null, (s, e) => Run(CancelEdit));
            btnDelete = new ToolStripButton("Usuń", null, (s, e) => Run(Delete));
            btnCheck = new ToolStripButton("Sprawdź", null, (s, e) => Run(Check));
            toolStrip.Items.AddRange(new ToolStripItem[] { btnAdd, btnEdit, btnSave, btnCancel, new ToolStripSeparator(), btnDelete, btnCheck });

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            // With Panel1 fixed, resizing the form changes only the editor's width.
            split.FixedPanel = FixedPanel.Panel1;
            addressList = new AddressFilteredList();
            addressList.Dock = DockStyle.Fill;
            editor = new TaxDescriptionEditor();
            editor.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(addressList);
            split.Panel2.Controls.Add(editor);
            Controls.Add(split);
            Controls.Add(toolStrip);
            split.SplitterDistance = 340;

            addressList.BaseManager = baseManager;
            editor.BaseManager = baseManager;
            editor.setGtdDict(false, true);
            // The load is deferred rather than run here (see ShowSelectedLater).
            addressList.SelectedRowChanged += (s, e) => ShowSelectedLater();
            addressList.StartModuleByArodesIntNum += (s, e) => OnStartModuleByArodesIntNum(e);
            UpdateCommands();
        }

        /// <summary>A module asked for from the list's menu; the main window opens it.</summary>
        public event ModuleStarterArodesIntNumEventHandler StartModuleByArodesIntNum;

        /// <summary>The community whose stands the list shows ("02-01-123-0001" or a forest address).</summary>
        public string CommunityAdress
        {
            set
            {
                addressList.CommunityAdress = value;
                // The editor receives only the community part of the value, and only when it
                // differs from the cached one.
                SetEditorCommunity(value);
            }
        }

        public TaxDescriptionEditor Editor
        {
            get { return editor; }
        }

        public AddressFilteredList AddressList
        {
            get { return addressList; }
        }

        /// <summary>Shows the stand with the given number (the list is filtered to it).</summary>
        public void ShowArodes(int arodesIntNum)
        {
            // The selection is moved only when the filter succeeded, but the stand is loaded into
            // the editor either way.
            if (addressList.FilterByArodesIntNum(arodesIntNum))
            {
                addressList.SelArodesIntNum = arodesIntNum;
            }
            ShowStand(arodesIntNum);
        }

        protected virtual void OnStartModuleByArodesIntNum(ModuleStarterArodesIntNumEventArgs e)
        {
            if (StartModuleByArodesIntNum != null)
            {
                StartModuleByArodesIntNum(this, e);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (MdiParent != null)
            {
                WindowState = FormWindowState.Maximized;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing during an edit asks first, and any answer but Yes keeps the form open. In
            // read-only mode it closes without a prompt.
            if (!editor.ReadOnly && MessageBox.Show(this, "Zakończyć bez zapisania zmian?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        /// <summary>The list raises SelectedRowChanged while it is still being filled, its reader open on the
        /// shared connection: the chosen stand is shown once the fill is over.</summary>
        private void ShowSelectedLater()
        {
            // Without a window handle BeginInvoke cannot be used, so the event is dropped. If a
            // show is already queued, it will read the current selection when it runs, so a second
            // one adds nothing.
            if (showPending || !IsHandleCreated)
            {
                return;
            }
            showPending = true;
            BeginInvoke((Action)(() =>
            {
                // Cleared before the show runs, so a selection change made during the load can
                // queue a fresh one.
                showPending = false;
                Run(ShowSelected);
            }));
        }

        private void ShowSelected()
        {
            // Skipped while editing, when no row is selected (negative number), or when the row's
            // type is not "WYDZIEL".
            if (editor.ReadOnly && addressList.SelArodesIntNum >= 0 && addressList.SelArodesTypCd == "WYDZIEL")
            {
                ShowStand(addressList.SelArodesIntNum);
            }
        }

        private void ShowStand(int arodesIntNum)
        {
            // A non-string result, such as null or DBNull when no row matches, leaves the editor's
            // community as it was.
            object adress = baseManager.Connection.ExecuteScalar(string.Format(TaxDescriptionSqls.SELECT_ADRESS_FOREST_BY_ARODES_INT_NUM_TEMPLATE, arodesIntNum));
            if (adress is string)
            {
                SetEditorCommunity((string)adress);
            }
            editor.ArodesIntNum = arodesIntNum;
            editor.RefreshTaxDescription();
            // Refreshed after loading, so Edit, Delete and Check follow whether the new stand is a
            // subarea.
            UpdateCommands();
        }

        /// <summary>The editor needs the community of the stand (names, parcels of the land-use list).</summary>
        private void SetEditorCommunity(string adress)
        {
            // Keeps only the community parts of the address, joined by hyphens. An unchanged
            // result skips reassigning editor.CommunityAdress.
            string community = string.Join("-", AdressForestBox.GetPartsCommunity(adress));
            if (community != communityAdress)
            {
                communityAdress = community;
                editor.CommunityAdress = community;
            }
        }

        private void AddNewSubarea()
        {
            // The new stand's address starts from a community the user picks.
            using (FormAddArodesOnly form = new FormAddArodesOnly())
            {
                // The mode first: it clears the community part, which the shown stand's community then fills.
                form.ToCommunityMode();
                if (communityAdress.Length > 0)
                {
                    form.Community = communityAdress;
                }
                // Cancelling the picker leaves the editor and its community untouched.
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The community of the address picked in the dialog becomes the editor's community
                // before the new subarea is started.
                SetEditorCommunity(form.AdressForest);
            }
            editor.AddNewSubarea();
            UpdateCommands();
        }

        private void Save()
        {
            // If validation fails, the form stays in edit mode with nothing written.
            if (!editor.CheckTaxDescription())
            {
                return;
            }
            editor.UpdateTaxDescription();
            // The number is read before the list is refreshed. ShowArodes then filters the list
            // back to the saved stand and reloads it in read-only mode.
            int arodesIntNum = editor.ArodesIntNum;
            editor.ReadOnly = true;
            addressList.RefreshAddressList();
            ShowArodes(arodesIntNum);
        }

        private void CancelEdit()
        {
            editor.ReadOnly = true;
            editor.RefreshTaxDescription();
            UpdateCommands();
        }

        private void Delete()
        {
            // Does nothing when no stand is loaded or the loaded one is not a subarea.
            if (editor.ArodesIntNum < 0 || !editor.IsSubareaSelected)
            {
                return;
            }
            if (MessageBox.Show(this, "Usunąć opis wydzielenia " + editor.AdressForest + "?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            editor.DeleteTaxDescription();
            // Setting -1 followed by a refresh empties the editor, which clears IsSubareaSelected
            // for UpdateCommands.
            editor.ArodesIntNum = -1;
            editor.RefreshTaxDescription();
            addressList.RefreshAddressList();
            UpdateCommands();
        }

        private void Check()
        {
            if (editor.ArodesIntNum < 0 || !editor.IsSubareaSelected)
            {
                return;
            }
            using (FormTaxDescCheck form = new FormTaxDescCheck(editor.ArodesIntNum))
            {
                form.BaseManager = baseManager;
                // The check runs before the dialog opens, so the dialog shows its results.
                form.CheckExecute();
                form.ShowDialog(this);
            }
        }

        private void UpdateCommands()
        {
            bool readOnly = editor.ReadOnly;
            btnAdd.Enabled = readOnly;
            // Edit, Delete and Check need read-only mode and a loaded subarea.
            btnEdit.Enabled = readOnly && editor.IsSubareaSelected;
            btnDelete.Enabled = readOnly && editor.IsSubareaSelected;
            btnCheck.Enabled = readOnly && editor.IsSubareaSelected;
            btnSave.Enabled = !readOnly;
            btnCancel.Enabled = !readOnly;
            // The list is disabled during an edit, so the selection cannot change under unsaved
            // changes.
            addressList.Enabled = readOnly;
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // The exception is shown rather than rethrown. UpdateCommands still runs
                // afterwards, so the buttons match whatever state the failed action left.
                msgBoxDlg.ShowException(ex);
            }
            UpdateCommands();
        }
    }
}
