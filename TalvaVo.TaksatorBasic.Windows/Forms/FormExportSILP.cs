/*
 * A dialog that picks a precinct and a target folder, then runs the SILP export for that precinct.
 * The caller sets CommunityAdress and then BaseManager; the BaseManager setter fills the combo
 * from F_COMMUNITY and preselects the matching key. On OK, the selected entry's text is cut at
 * fixed offsets into four codes. After checking the folder and the configuration file, the handler
 * passes the codes to ExportSILP together with the status label. A true result closes the dialog
 * with OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using TalvaVo.DBManager;

namespace TalvaVo.TaksatorBasic.Windows.Forms
{
    public class FormExportSILP : System.Windows.Forms.Form
    {
        /// <summary>
        /// Dash-joined key of the precinct to preselect; compared against each combo key in
        /// PopulateCombo.
        /// </summary>
        private string m_communityAdress;
        /// <summary>
        /// Assigned only through the BaseManager setter; PopulateCombo reads from it and
        /// btnOK_Click hands it to the exporter.
        /// </summary>
        private IDBMBaseManager m_baseManager;

        #region Konstruktor

        public FormExportSILP()
        {
            //
            // Required by the Windows Form Designer
            //
            InitializeComponent();

            // Every key PopulateCombo builds contains three dashes, so this empty value matches
            // none of them until CommunityAdress is assigned.
            m_communityAdress = "";            
        }

        #endregion

        #region Properties

        /// <summary>
        /// Expected in the same "county-district-municipality-community" form that PopulateCombo
        /// builds, without the name suffix, or nothing is preselected.
        /// </summary>
        public string CommunityAdress
        {
            set { m_communityAdress = value; }
        }
        public IDBMBaseManager BaseManager
        {
            set
            {
                m_baseManager = value;
                // Assigning the manager fills the combo at once, so CommunityAdress must be set
                // before BaseManager for the matching entry to be preselected.
                PopulateCombo();
            }
        }
        #endregion
        
        #region Obsługa zdarzeń EventHandlerów
        /// <summary>
        /// Checks run in this order: precinct text length, non-blank folder, existing folder, then
        /// existing configuration file. Each failure shows its own message and leaves the dialog
        /// open.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            string county;
            string district;
            string municipality;
            string community;

            string filter;

            // The combo is a DropDownList, so Text is the selected entry's text, or empty when
            // nothing is selected.
            filter = communityComboBox.Text;            
            // An entry is at least 14 characters: a 2-char county, 2-char district, 3-char
            // municipality and 4-char community joined by three dashes, as PopulateCombo builds
            // it. A shorter or empty text means no valid precinct is chosen.
            if (filter.Length < 14)
            {
                MessageBox.Show("Wybierz właściwy obręb ewidencyjny!", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Fixed offsets skip the dashes, e.g. "02-15-011-0003  Name" gives "02", "15", "011",
            // "0003"; they hold only while the codes keep these widths.
            county = filter.Substring(0, 2);
            district = filter.Substring(3, 2);
            municipality = filter.Substring(6, 3);
            community = filter.Substring(10, 4);

            string exportDirectory;
            string exportConfigFile;

            exportDirectory = txtExportDirectory.Text;
            // The column-mapping file is read from the application folder, not from the chosen
            // export folder.
            exportConfigFile = Application.StartupPath;
            // Joined with "/" after StartupPath, so the file must sit directly in the application
            // folder.
            exportConfigFile += "/ExportSILP.conf";

            if (exportDirectory.Trim().Length > 0)
            {
                if (Directory.Exists(exportDirectory))
                {
                    if (File.Exists(exportConfigFile))
                    {
                        ExportSILP exportSilp;

                        // The status label is passed so the exporter can show which file is being
                        // written while the dialog stays open.
                        exportSilp = new ExportSILP(m_baseManager, lblStatus);
                        try
                        {
                            // Only a true result closes the dialog; an exception keeps it open
                            // with the message, so the user can retry.
                            if (exportSilp.ExportTables(exportDirectory, exportConfigFile, county, district, municipality, community) == true)
                                this.DialogResult = DialogResult.OK;
                            else
                                MessageBox.Show("Błąd podczas eksportu tabel!", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch(Exception ex)
                        {
                            // The exception text follows a blank line under the general error
                            // message; the dialog result is not set, so the form stays open.
                            MessageBox.Show("Błąd podczas eksportu tabel!\n\n" + ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Brak pliku konfiguracyjnego!", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Nieprawidłowa ścieżka do katalogu!", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else
                MessageBox.Show("Nie wybrano katalogu docelowego!", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        /// <summary>
        /// The button also carries DialogResult.Cancel from the designer, so the dialog closes as
        /// Cancel either way.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        private void btnExportDirectory_Click(object sender, System.EventArgs e)
        {
            string selectedPath;

            selectedPath = txtExportDirectory.Text;
            // Disposed in the finally block below even if ShowDialog throws.
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            try
            {
                // Start the browser at the current path only when it still exists.
                if ((selectedPath.Length > 0) && (Directory.Exists(selectedPath)))
                {
                    folderDialog.SelectedPath = selectedPath;
                }

                if (folderDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // A cancelled browse leaves the previous text, valid or not, in place.
                    txtExportDirectory.Text = folderDialog.SelectedPath;
                }
            }
            finally
            {
                folderDialog.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Each entry is the dash-joined key, optionally followed by two spaces and the trimmed
        /// name; the key is compared before the name is appended.
        /// </summary>
        private void PopulateCombo()
        {
            IDataReader rd;
            int selectedIndex;
            int i;
            string desc;

            // ORDER BY 1,2,3,4 sorts by the four code columns, so entries appear in code order and
            // i below follows that order.
            rd = m_baseManager.Connection.ExecuteReader("SELECT COUNTY_CD, DISTRICT_CD, MUNICIPALITY_CD, COMMUNITY_CD, COMMUNITY_NAME FROM F_COMMUNITY ORDER BY 1,2,3,4");

            selectedIndex = -1;
            i = 0;
            while (rd.Read())
            {
                // Each code is written as stored, with no padding. The fixed offsets in
                // btnOK_Click therefore depend on the stored codes being 2, 2, 3 and 4 characters
                // wide.
                desc = rd.GetValue(0).ToString() + "-" +
                       rd.GetValue(1).ToString() + "-" +
                       rd.GetValue(2).ToString() + "-" +
                       rd.GetValue(3).ToString();
                // Index i counts every row added, so it matches the combo position of that row.
                if (desc == m_communityAdress)
                    selectedIndex = i;
                i++;

                // A null name leaves the bare key. For example, "02-15-011-0003" is exactly 14
                // characters and still passes the length check in btnOK_Click.
                if (rd.GetValue(4) != System.DBNull.Value)
                    desc = desc + "  " + rd.GetValue(4).ToString().Trim();

                // Items are appended to whatever the combo already holds, so a second BaseManager
                // assignment lists every row again.
                this.communityComboBox.Items.Add(desc);
            }
            // The reader is closed only after a normal loop; an exception while reading leaves it
            // open.
            rd.Close();

            // With no match the combo stays unselected, and OK reports a missing precinct until
            // the user picks one.
            if (selectedIndex >= 0)
                communityComboBox.SelectedIndex = selectedIndex;
        }

        #region Windows Form Designer
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpExportDirectory;
        private System.Windows.Forms.TextBox txtExportDirectory;
        private System.Windows.Forms.Button btnExportDirectory;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.GroupBox filterGroupBox;
        private System.Windows.Forms.RadioButton optPrintDocument;
        private System.Windows.Forms.RadioButton optExcelDocument;
        private System.Windows.Forms.Label communityLabel;
        private System.Windows.Forms.ComboBox communityComboBox;

        /// <summary>
        /// Releases the designer's component container when disposing, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// lblStatus is AutoSize with zero width, so it grows to fit the "Kopiowanie: ..." text the
        /// exporter writes into it.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpExportDirectory = new System.Windows.Forms.GroupBox();
            this.txtExportDirectory = new System.Windows.Forms.TextBox();
            this.btnExportDirectory = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            filterGroupBox = new System.Windows.Forms.GroupBox();
            optPrintDocument = new System.Windows.Forms.RadioButton();
            optExcelDocument = new System.Windows.Forms.RadioButton();
            communityLabel = new System.Windows.Forms.Label();
            communityComboBox = new System.Windows.Forms.ComboBox();
            grpExportDirectory.SuspendLayout();
            filterGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpExportDirectory
            // 
            this.grpExportDirectory.Controls.Add(this.txtExportDirectory);
            this.grpExportDirectory.Controls.Add(this.btnExportDirectory);
            this.grpExportDirectory.Location = new System.Drawing.Point(5, 62);
            this.grpExportDirectory.Name = "grpExportDirectory";
            this.grpExportDirectory.Size = new System.Drawing.Size(375, 54);
            this.grpExportDirectory.TabIndex = 0;
            this.grpExportDirectory.TabStop = false;
            this.grpExportDirectory.Text = "Katalog docelowy";
            // 
            // txtExportDirectory
            // 
            this.txtExportDirectory.Location = new System.Drawing.Point(6, 19);
            this.txtExportDirectory.Name = "txtExportDirectory";
            this.txtExportDirectory.Size = new System.Drawing.Size(319, 20);
            this.txtExportDirectory.TabIndex = 1;
            // 
            // btnExportDirectory
            // 
            this.btnExportDirectory.Location = new System.Drawing.Point(331, 19);
            this.btnExportDirectory.Name = "btnExportDirectory";
            this.btnExportDirectory.Size = new System.Drawing.Size(34, 20);
            this.btnExportDirectory.TabIndex = 0;
            this.btnExportDirectory.Text = "...";
            this.btnExportDirectory.UseVisualStyleBackColor = true;
            this.btnExportDirectory.Click += new System.EventHandler(this.btnExportDirectory_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(229, 132);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(69, 24);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(304, 132);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(69, 24);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Anuluj";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(11, 138);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 7;
            // 
            // filterGroupBox
            // 
            filterGroupBox.Controls.Add(optPrintDocument);
            filterGroupBox.Controls.Add(optExcelDocument);
            filterGroupBox.Controls.Add(communityLabel);
            filterGroupBox.Controls.Add(communityComboBox);
            filterGroupBox.Location = new System.Drawing.Point(2, 2);
            filterGroupBox.Name = "filterGroupBox";
            filterGroupBox.Size = new System.Drawing.Size(378, 54);
            filterGroupBox.TabIndex = 8;
            filterGroupBox.TabStop = false;
            filterGroupBox.Text = "Filtr";
            // 
            // optPrintDocument
            // 
            optPrintDocument.AutoSize = true;
            optPrintDocument.Location = new System.Drawing.Point(259, 71);
            optPrintDocument.Name = "optPrintDocument";
            optPrintDocument.Size = new System.Drawing.Size(98, 17);
            optPrintDocument.TabIndex = 12;
            optPrintDocument.Text = "Wydruk raportu";
            optPrintDocument.UseVisualStyleBackColor = true;
            // 
            // optExcelDocument
            // 
            optExcelDocument.AutoSize = true;
            optExcelDocument.Checked = true;
            optExcelDocument.Location = new System.Drawing.Point(96, 71);
            optExcelDocument.Name = "optExcelDocument";
            optExcelDocument.Size = new System.Drawing.Size(120, 17);
            optExcelDocument.TabIndex = 11;
            optExcelDocument.TabStop = true;
            optExcelDocument.Text = "Zapis do pliku Excel";
            optExcelDocument.UseVisualStyleBackColor = true;
            // 
            // communityLabel
            // 
            communityLabel.Location = new System.Drawing.Point(11, 16);
            communityLabel.Name = "communityLabel";
            communityLabel.Size = new System.Drawing.Size(79, 20);
            communityLabel.TabIndex = 0;
            communityLabel.Text = "Obręb ewiden.";
            communityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // communityComboBox
            // 
            communityComboBox.DisplayMember = "desc";
            communityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            communityComboBox.Location = new System.Drawing.Point(96, 19);
            communityComboBox.Name = "communityComboBox";
            communityComboBox.Size = new System.Drawing.Size(272, 21);
            communityComboBox.TabIndex = 2;
            communityComboBox.ValueMember = "desc";
            // 
            // FormExportSILP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 172);
            this.Controls.Add(filterGroupBox);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpExportDirectory);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExportSILP";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Eksport do SILP";
            this.grpExportDirectory.ResumeLayout(false);
            this.grpExportDirectory.PerformLayout();
            filterGroupBox.ResumeLayout(false);
            filterGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
