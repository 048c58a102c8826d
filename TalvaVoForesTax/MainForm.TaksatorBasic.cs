using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalvaVo.TaksatorBasic.Windows.Controls;
using TalvaVo.TaksatorBasic.Windows.Forms;

namespace TalvaVo.ForesTax
{
    /// <summary>
    /// The main window's commands for part 012 (TalvaVo.TaksatorBasic.Windows): SWDE/GML import, SWDL and SILP
    /// export, felling quotas, natural values, stand-type rules, the database dialog and the community they work on.
    /// </summary>
    public partial class MainForm
    {
        // The community the main window has chosen: county, district, municipality and community codes.
        private string[] community;
        private FormCommunityEtat formCommunityEtat;
        private FormEnvProtect formEnvProtect;

        /// <summary>
        /// The part's commands: the database dialog under "Program", the rest in the "Taksator" menu.
        /// </summary>
        private void CreateTaksatorBasicMenu()
        {
            menuToolBarCreator.AddButton("dbConnection", "Połączenie z bazą danych...");
            menuToolBarCreator.MergeIntoButton("programMenu", "dbConnection");
            menuToolBarCreator.AddButton("chooseCommunity", "Wybór obrębu...");
            menuToolBarCreator.AddButton("swdeImport", "Import danych z SWDE...");
            menuToolBarCreator.AddButton("gmlImport", "Import danych z GML...");
            menuToolBarCreator.AddButton("swdlExport", "Eksport SWDL...");
            menuToolBarCreator.AddButton("silpExport", "Eksport do SILP...");
            menuToolBarCreator.AddButton("communityEtat", "Wielkości etatów");
            menuToolBarCreator.AddButton("envProtect", "Walory przyrodnicze");
            menuToolBarCreator.AddButton("standTypes", "Typy drzewostanu...");
            menuToolBarCreator.AddButton("taksatorMenu", "Taksator", "chooseCommunity", "swdeImport", "gmlImport", "swdlExport",
                "silpExport", "communityEtat", "envProtect", "standTypes");
            menuToolBarCreator.AddIntoMainMenu("mainMenu", "taksatorMenu");
        }

        /// <summary>
        /// Lets the user pick a community of F_COMMUNITY; the list shows "county-district-municipality-community  name"
        /// as FormExportSILP does. Returns false when nothing was chosen.
        /// </summary>
        private bool ChooseCommunity()
        {
            using (Form dialog = new Form())
            {
                ComboBox comboBox = new ComboBox();
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                comboBox.SetBounds(12, 12, 360, 21);
                IDataReader reader = baseManager.Connection.ExecuteReader(
                    "SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME FROM F_COMMUNITY ORDER BY 1,2,3,4");
                try
                {
                    while (reader.Read())
                    {
                        string key = string.Format("{0}-{1}-{2}-{3}", reader.GetValue(0), reader.GetValue(1), reader.GetValue(2), reader.GetValue(3));
                        comboBox.Items.Add(key + "  " + reader.GetValue(4).ToString().Trim());
                        if (community != null && key == string.Join("-", community))
                            comboBox.SelectedIndex = comboBox.Items.Count - 1;
                    }
                }
                finally
                {
                    reader.Close();
                }
                Button okButton = new Button();
                okButton.Text = "OK";
                okButton.DialogResult = DialogResult.OK;
                okButton.SetBounds(216, 44, 75, 24);
                Button cancelButton = new Button();
                cancelButton.Text = "Anuluj";
                cancelButton.DialogResult = DialogResult.Cancel;
                cancelButton.SetBounds(297, 44, 75, 24);
                dialog.Text = "Wybór obrębu ewidencyjnego";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.MinimizeBox = false;
                dialog.MaximizeBox = false;
                dialog.ShowInTaskbar = false;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ClientSize = new Size(384, 80);
                dialog.Controls.AddRange(new Control[] { comboBox, okButton, cancelButton });
                dialog.AcceptButton = okButton;
                dialog.CancelButton = cancelButton;
                if (dialog.ShowDialog(this) != DialogResult.OK || comboBox.SelectedIndex < 0)
                    return false;
                community = ((string)comboBox.SelectedItem).Split(new char[] { ' ' }, 2)[0].Split('-');
                statusBar.Text = string.Format("Baza danych: {0} ({1}), obręb {2}", baseManager.Connection.Database,
                    baseManager.Connection.DataSource, comboBox.SelectedItem);
                if (formEnvProtect != null && !formEnvProtect.IsDisposed)
                    formEnvProtect.SetAdrAdm(community[0], community[1], community[2], community[3]);
                return true;
            }
        }

        /// <summary>SWDE or GML import, a modal dialog in which the files are picked.</summary>
        private void ShowSwdeImport(bool gmlMode)
        {
            using (FormSWDEImport form = new FormSWDEImport(baseManager, gmlMode))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>SWDL export.</summary>
        private void ShowExportSWDL()
        {
            using (FormExportSWDL form = new FormExportSWDL())
            {
                form.BaseManager = baseManager;
                form.ShowDialog(this);
            }
        }

        /// <summary>SILP export of a community (the chosen one is preselected).</summary>
        private void ShowExportSILP()
        {
            using (FormExportSILP form = new FormExportSILP())
            {
                if (community != null)
                    form.CommunityAdress = string.Join("-", community);
                form.BaseManager = baseManager;
                form.ShowDialog(this);
            }
        }

        /// <summary>Felling quotas; one window, hidden by its close button and shown again.</summary>
        private void ShowCommunityEtat()
        {
            if (formCommunityEtat == null || formCommunityEtat.IsDisposed)
            {
                formCommunityEtat = new FormCommunityEtat();
                formCommunityEtat.MdiParent = this;
            }
            formCommunityEtat.BaseManager = baseManager;
            formCommunityEtat.Show();
            formCommunityEtat.Activate();
        }

        /// <summary>Natural values of the chosen community (asked for when none is chosen yet).</summary>
        private void ShowEnvProtect()
        {
            if (community == null && !ChooseCommunity())
                return;
            if (formEnvProtect == null || formEnvProtect.IsDisposed)
            {
                formEnvProtect = new FormEnvProtect();
                formEnvProtect.MdiParent = this;
            }
            formEnvProtect.BaseManager = baseManager;
            formEnvProtect.SetAdrAdm(community[0], community[1], community[2], community[3]);
            formEnvProtect.Show();
            formEnvProtect.Activate();
        }

        /// <summary>Stand-type rules and writing them to the subareas.</summary>
        private void ShowStandTypes()
        {
            using (FormTD form = new FormTD(baseManager))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// The database dialog, DBConnectionEditor in a modal window that closes on NewBaseManagerConnected;
        /// the new connection then becomes the program's (the editor has closed the old one).
        /// </summary>
        private void ShowDBConnectionEditor()
        {
            using (Form dialog = new Form())
            {
                DBConnectionEditor editor = new DBConnectionEditor();
                dialog.Text = "Połączenie z bazą danych";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.MinimizeBox = false;
                dialog.MaximizeBox = false;
                dialog.ShowInTaskbar = false;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ClientSize = editor.Size;
                editor.Dock = DockStyle.Fill;
                dialog.Controls.Add(editor);
                if (baseManager != null)
                    editor.BaseManager = baseManager;
                editor.NewBaseManagerConnected += delegate { dialog.DialogResult = DialogResult.OK; };
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                foreach (Form child in MdiChildren)
                    child.Close();
                community = null;
                BaseManager = editor.BaseManager;
            }
        }
    }
}
