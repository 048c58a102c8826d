/*
 * Collects the inputs for an SWDL document export, checks them, and builds the document on a
 * background thread. The user fills text boxes for the forest address, the institution and the
 * responsible person, and picks a save path. The user may also pick up to three .shp files
 * (subareas, trial plots, PNSW); each is loaded through GetGeometryPath, which checks its
 * companion files and fills that set's field-name combo boxes. Generuj runs RunWorker: CheckParam
 * validates, SetWorkState locks the form, a DocumentData is filled with the texts and open shp/dbf
 * handles, and the worker runs Generate. Progress reaches the bar through PercentDone, and
 * RunWorkerCompleted reports the outcome and unlocks the form. BaseManager must be set before
 * generating, and each DocumentData, with its handles, serves a single run.
 */
namespace TalvaVo.TaksatorBasic.Windows.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using PL.ZALREVAN.BDL.ShapeLib;
    using PL.ZALREVAN.BDL.SwdlExport;
    using TalvaVo.ApplicationProduct;
    using TalvaVo.DBManager;

    public class FormExportSWDL : Form
    {
        private delegate void OnReportProgress();

        private IContainer components = null;
        private Label lblStatus;
        private Button btnCancel;
        private TextBox txtExportDirectory;
        private Button btnExportDirectory;
        private Button btnOK;
        private GroupBox grpExportDirectory;
        private TextBox txtWykPrUrz;
        private Label lblWykPrUrz;
        private TextBox txtMailOsOdp;
        private Label lblMailOsOdp;
        private TextBox txtTelOsOdp;
        private Label lblTelOsOdp;
        private Button btnGeneruj;
        private TextBox txtStanowiskoOsOdp;
        private Label lblStanowiskoOsOdp;
        private Label lblGeometryPathShp;
        private GroupBox grbZakres;
        private TextBox txtAddressForest;
        private Label lblAdressForest;
        private GroupBox grbDocInfo;
        private TextBox txtInstitAdress;
        private Label lblInstitAdress;
        private TextBox txtInstitName;
        private Label lblInstitName;
        /// <summary>
        /// Hidden until SetWorkState(true) shows it for a run. Its Value is written only by
        /// PercentDone during a run and is reset to 0 by SetWorkState(false).
        /// </summary>
        private ProgressBar progressBar;
        private SplitContainer splitContainer;
        private GroupBox grbPathSave;
        private Button btnPathSave;
        private TextBox txtPathSave;
        private Label lblPathSave;
        private GroupBox grbGeometria;
        private GroupBox grbGeomPNSW;
        private Label lblGeomPnswNrId;
        private ComboBox cboGeomPnswId;
        private ComboBox cboGeomPnswEpsg;
        private Label lblGeomPnswEpsg;
        private Label lblGeomPnswAddr;
        private ComboBox cboGeomPnswAddr;
        private Label lblGeomPnswPath;
        private Button btnGeomPnswPath;
        private TextBox txtGeomPnswPath;
        private GroupBox grbGeomPow;
        private ComboBox cboGeomPowEPSG;
        private Label lblGeomPowEPSG;
        private Label lblGeomPowNrObr;
        private ComboBox cboGeomPowNrObr;
        private Label lblGeomPowNrPowId;
        private ComboBox cboGeomPowNrPowId;
        private Label lblGeomPowPath;
        private Button btnGeomPowPath;
        private TextBox txtGeomPowPath;
        private GroupBox grbGeomWydz;
        private Label lblIdArodesIntNum;
        private ComboBox cboGeomWydzEpsg;
        private Label lblGeomWydzEpsg;
        private Button btnGeometryPathShp;
        private TextBox txtGeometryPathShp;
        private ComboBox cboIdArodesIntNum;
        private Button btnClose;
        /// <summary>
        /// Runs Generate off the UI thread. FormMainFormClosing reads its IsBusy to keep the form
        /// open during a run, and its completion event unlocks the inputs.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        public FormExportSWDL()
        {
            // PrepareDict must come after InitializeComponent, because it binds data to EPSG combo
            // boxes that InitializeComponent creates.
            InitializeComponent();
            PrepareDict();
        }

        /// <summary>
        /// Must be set by the caller before Generuj is clicked. RunWorker reads
        /// Connection.ConnectionString from it to find the database path, so a null manager throws
        /// there.
        /// </summary>
        public IDBMBaseManager BaseManager { get; set; }
        public string CommunityAdress { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the Click handlers of the Generuj, Zakończ and three
        /// geometry and save-path browse buttons, plus the worker and FormClosing events. Every
        /// geometry combo box starts disabled and is enabled only after a file's fields load. The
        /// path boxes are read-only, so only the file dialogs fill them. The buttons sit in Panel2
        /// of the split container, which is fixed in size so they stay visible while Panel1
        /// scrolls.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.btnCancel = new Button();
            this.txtExportDirectory = new TextBox();
            this.btnExportDirectory = new Button();
            this.btnOK = new Button();
            this.grpExportDirectory = new GroupBox();
            this.txtWykPrUrz = new TextBox();
            this.lblWykPrUrz = new Label();
            this.txtMailOsOdp = new TextBox();
            this.lblMailOsOdp = new Label();
            this.txtTelOsOdp = new TextBox();
            this.lblTelOsOdp = new Label();
            this.btnGeneruj = new Button();
            this.txtStanowiskoOsOdp = new TextBox();
            this.lblStanowiskoOsOdp = new Label();
            this.lblGeometryPathShp = new Label();
            this.grbZakres = new GroupBox();
            this.txtAddressForest = new TextBox();
            this.lblAdressForest = new Label();
            this.grbDocInfo = new GroupBox();
            this.txtInstitAdress = new TextBox();
            this.lblInstitAdress = new Label();
            this.txtInstitName = new TextBox();
            this.lblInstitName = new Label();
            this.progressBar = new ProgressBar();
            this.splitContainer = new SplitContainer();
            this.grbPathSave = new GroupBox();
            this.btnPathSave = new Button();
            this.txtPathSave = new TextBox();
            this.lblPathSave = new Label();
            this.grbGeometria = new GroupBox();
            this.grbGeomPNSW = new GroupBox();
            this.lblGeomPnswNrId = new Label();
            this.cboGeomPnswId = new ComboBox();
            this.cboGeomPnswEpsg = new ComboBox();
            this.lblGeomPnswEpsg = new Label();
            this.lblGeomPnswAddr = new Label();
            this.cboGeomPnswAddr = new ComboBox();
            this.lblGeomPnswPath = new Label();
            this.btnGeomPnswPath = new Button();
            this.txtGeomPnswPath = new TextBox();
            this.grbGeomPow = new GroupBox();
            this.cboGeomPowEPSG = new ComboBox();
            this.lblGeomPowEPSG = new Label();
            this.lblGeomPowNrObr = new Label();
            this.cboGeomPowNrObr = new ComboBox();
            this.lblGeomPowNrPowId = new Label();
            this.cboGeomPowNrPowId = new ComboBox();
            this.lblGeomPowPath = new Label();
            this.btnGeomPowPath = new Button();
            this.txtGeomPowPath = new TextBox();
            this.grbGeomWydz = new GroupBox();
            this.lblIdArodesIntNum = new Label();
            this.cboGeomWydzEpsg = new ComboBox();
            this.lblGeomWydzEpsg = new Label();
            this.btnGeometryPathShp = new Button();
            this.txtGeometryPathShp = new TextBox();
            this.cboIdArodesIntNum = new ComboBox();
            this.btnClose = new Button();
            this.backgroundWorker = new BackgroundWorker();
            this.grpExportDirectory.SuspendLayout();
            this.grbZakres.SuspendLayout();
            this.grbDocInfo.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.grbPathSave.SuspendLayout();
            this.grbGeometria.SuspendLayout();
            this.grbGeomPNSW.SuspendLayout();
            this.grbGeomPow.SuspendLayout();
            this.grbGeomWydz.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(15, 142);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(0, 13);
            this.lblStatus.TabIndex = 12;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(508, 506);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(69, 24);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Anuluj";
            // 
            // txtExportDirectory
            // 
            this.txtExportDirectory.Location = new Point(6, 19);
            this.txtExportDirectory.Name = "txtExportDirectory";
            this.txtExportDirectory.Size = new Size(319, 20);
            this.txtExportDirectory.TabIndex = 1;
            // 
            // btnExportDirectory
            // 
            this.btnExportDirectory.Location = new Point(331, 19);
            this.btnExportDirectory.Name = "btnExportDirectory";
            this.btnExportDirectory.Size = new Size(34, 20);
            this.btnExportDirectory.TabIndex = 0;
            this.btnExportDirectory.Text = "...";
            this.btnExportDirectory.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.Location = new Point(433, 506);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(69, 24);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // grpExportDirectory
            // 
            this.grpExportDirectory.Controls.Add(this.txtExportDirectory);
            this.grpExportDirectory.Controls.Add(this.btnExportDirectory);
            this.grpExportDirectory.Location = new Point(9, 12);
            this.grpExportDirectory.Name = "grpExportDirectory";
            this.grpExportDirectory.Size = new Size(375, 54);
            this.grpExportDirectory.TabIndex = 9;
            this.grpExportDirectory.TabStop = false;
            this.grpExportDirectory.Text = "Katalog docelowy";
            // 
            // txtWykPrUrz
            // 
            this.txtWykPrUrz.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtWykPrUrz.Location = new Point(205, 155);
            this.txtWykPrUrz.Name = "txtWykPrUrz";
            this.txtWykPrUrz.Size = new Size(372, 20);
            this.txtWykPrUrz.TabIndex = 11;
            // 
            // lblWykPrUrz
            // 
            this.lblWykPrUrz.AutoSize = true;
            this.lblWykPrUrz.Location = new Point(15, 162);
            this.lblWykPrUrz.Name = "lblWykPrUrz";
            this.lblWykPrUrz.Size = new Size(173, 13);
            this.lblWykPrUrz.TabIndex = 10;
            this.lblWykPrUrz.Text = "Wykonawca prac urządzeniowych:";
            // 
            // txtMailOsOdp
            // 
            this.txtMailOsOdp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtMailOsOdp.Location = new Point(205, 128);
            this.txtMailOsOdp.Name = "txtMailOsOdp";
            this.txtMailOsOdp.Size = new Size(372, 20);
            this.txtMailOsOdp.TabIndex = 9;
            // 
            // lblMailOsOdp
            // 
            this.lblMailOsOdp.AutoSize = true;
            this.lblMailOsOdp.Location = new Point(15, 135);
            this.lblMailOsOdp.Name = "lblMailOsOdp";
            this.lblMailOsOdp.Size = new Size(147, 13);
            this.lblMailOsOdp.TabIndex = 8;
            this.lblMailOsOdp.Text = "E-mail osoby odpowiedzialnej:";
            // 
            // txtTelOsOdp
            // 
            this.txtTelOsOdp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtTelOsOdp.Location = new Point(205, 102);
            this.txtTelOsOdp.Name = "txtTelOsOdp";
            this.txtTelOsOdp.Size = new Size(372, 20);
            this.txtTelOsOdp.TabIndex = 7;
            // 
            // lblTelOsOdp
            // 
            this.lblTelOsOdp.AutoSize = true;
            this.lblTelOsOdp.Location = new Point(15, 109);
            this.lblTelOsOdp.Name = "lblTelOsOdp";
            this.lblTelOsOdp.Size = new Size(155, 13);
            this.lblTelOsOdp.TabIndex = 6;
            this.lblTelOsOdp.Text = "Telefon osoby odpowiedzialnej:";
            // 
            // btnGeneruj
            // 
            this.btnGeneruj.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnGeneruj.Location = new Point(442, 25);
            this.btnGeneruj.Name = "btnGeneruj";
            this.btnGeneruj.Size = new Size(75, 23);
            this.btnGeneruj.TabIndex = 0;
            this.btnGeneruj.Text = "Generuj";
            this.btnGeneruj.UseVisualStyleBackColor = true;
            this.btnGeneruj.Click += new EventHandler(this.btnGenerujClick);
            // 
            // txtStanowiskoOsOdp
            // 
            this.txtStanowiskoOsOdp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtStanowiskoOsOdp.Location = new Point(205, 75);
            this.txtStanowiskoOsOdp.Name = "txtStanowiskoOsOdp";
            this.txtStanowiskoOsOdp.Size = new Size(372, 20);
            this.txtStanowiskoOsOdp.TabIndex = 5;
            // 
            // lblStanowiskoOsOdp
            // 
            this.lblStanowiskoOsOdp.AutoSize = true;
            this.lblStanowiskoOsOdp.Location = new Point(12, 82);
            this.lblStanowiskoOsOdp.Name = "lblStanowiskoOsOdp";
            this.lblStanowiskoOsOdp.Size = new Size(176, 13);
            this.lblStanowiskoOsOdp.TabIndex = 4;
            this.lblStanowiskoOsOdp.Text = "Stanowisko osoby odpowiedzialneji:";
            // 
            // lblGeometryPathShp
            // 
            this.lblGeometryPathShp.AutoSize = true;
            this.lblGeometryPathShp.Location = new Point(9, 23);
            this.lblGeometryPathShp.Name = "lblGeometryPathShp";
            this.lblGeometryPathShp.Size = new Size(88, 13);
            this.lblGeometryPathShp.TabIndex = 0;
            this.lblGeometryPathShp.Text = "Ścieżka do pliku:";
            // 
            // grbZakres
            // 
            this.grbZakres.Controls.Add(this.txtAddressForest);
            this.grbZakres.Controls.Add(this.lblAdressForest);
            this.grbZakres.Dock = DockStyle.Top;
            this.grbZakres.Location = new Point(0, 0);
            this.grbZakres.Name = "grbZakres";
            this.grbZakres.Size = new Size(585, 53);
            this.grbZakres.TabIndex = 2;
            this.grbZakres.TabStop = false;
            this.grbZakres.Text = "Zakres danych";
            // 
            // txtAddressForest
            // 
            this.txtAddressForest.Location = new Point(102, 22);
            this.txtAddressForest.Name = "txtAddressForest";
            this.txtAddressForest.Size = new Size(475, 20);
            this.txtAddressForest.TabIndex = 3;
            // 
            // lblAdressForest
            // 
            this.lblAdressForest.AutoSize = true;
            this.lblAdressForest.Location = new Point(12, 25);
            this.lblAdressForest.Name = "lblAdressForest";
            this.lblAdressForest.Size = new Size(64, 13);
            this.lblAdressForest.TabIndex = 2;
            this.lblAdressForest.Text = "Adres leśny:";
            // 
            // grbDocInfo
            // 
            this.grbDocInfo.Controls.Add(this.txtWykPrUrz);
            this.grbDocInfo.Controls.Add(this.lblWykPrUrz);
            this.grbDocInfo.Controls.Add(this.txtMailOsOdp);
            this.grbDocInfo.Controls.Add(this.lblMailOsOdp);
            this.grbDocInfo.Controls.Add(this.txtTelOsOdp);
            this.grbDocInfo.Controls.Add(this.lblTelOsOdp);
            this.grbDocInfo.Controls.Add(this.txtStanowiskoOsOdp);
            this.grbDocInfo.Controls.Add(this.lblStanowiskoOsOdp);
            this.grbDocInfo.Controls.Add(this.txtInstitAdress);
            this.grbDocInfo.Controls.Add(this.lblInstitAdress);
            this.grbDocInfo.Controls.Add(this.txtInstitName);
            this.grbDocInfo.Controls.Add(this.lblInstitName);
            this.grbDocInfo.Dock = DockStyle.Bottom;
            this.grbDocInfo.Location = new Point(0, 121);
            this.grbDocInfo.Name = "grbDocInfo";
            this.grbDocInfo.Size = new Size(585, 186);
            this.grbDocInfo.TabIndex = 4;
            this.grbDocInfo.TabStop = false;
            this.grbDocInfo.Text = "Informacje o dokumencie";
            // 
            // txtInstitAdress
            // 
            this.txtInstitAdress.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtInstitAdress.Location = new Point(205, 49);
            this.txtInstitAdress.Name = "txtInstitAdress";
            this.txtInstitAdress.Size = new Size(372, 20);
            this.txtInstitAdress.TabIndex = 3;
            // 
            // lblInstitAdress
            // 
            this.lblInstitAdress.AutoSize = true;
            this.lblInstitAdress.Location = new Point(15, 56);
            this.lblInstitAdress.Name = "lblInstitAdress";
            this.lblInstitAdress.Size = new Size(80, 13);
            this.lblInstitAdress.TabIndex = 2;
            this.lblInstitAdress.Text = "Adres instytucji:";
            // 
            // txtInstitName
            // 
            this.txtInstitName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtInstitName.Location = new Point(205, 24);
            this.txtInstitName.Name = "txtInstitName";
            this.txtInstitName.Size = new Size(372, 20);
            this.txtInstitName.TabIndex = 1;
            // 
            // lblInstitName
            // 
            this.lblInstitName.AutoSize = true;
            this.lblInstitName.Location = new Point(15, 26);
            this.lblInstitName.Name = "lblInstitName";
            this.lblInstitName.Size = new Size(86, 13);
            this.lblInstitName.TabIndex = 0;
            this.lblInstitName.Text = "Nazwa instytucji:";
            // 
            // progressBar
            // 
            this.progressBar.Dock = DockStyle.Top;
            this.progressBar.Location = new Point(0, 0);
            this.progressBar.MarqueeAnimationSpeed = 20;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(601, 23);
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 8;
            this.progressBar.Visible = false;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = FixedPanel.Panel2;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.AutoScroll = true;
            this.splitContainer.Panel1.Controls.Add(this.grbPathSave);
            this.splitContainer.Panel1.Controls.Add(this.grbDocInfo);
            this.splitContainer.Panel1.Controls.Add(this.grbZakres);
            this.splitContainer.Panel1.Controls.Add(this.grbGeometria);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.progressBar);
            this.splitContainer.Panel2.Controls.Add(this.btnClose);
            this.splitContainer.Panel2.Controls.Add(this.btnGeneruj);
            this.splitContainer.Size = new Size(601, 542);
            this.splitContainer.SplitterDistance = 486;
            this.splitContainer.TabIndex = 13;
            // 
            // grbPathSave
            // 
            this.grbPathSave.Controls.Add(this.btnPathSave);
            this.grbPathSave.Controls.Add(this.txtPathSave);
            this.grbPathSave.Controls.Add(this.lblPathSave);
            this.grbPathSave.Dock = DockStyle.Top;
            this.grbPathSave.Location = new Point(0, 53);
            this.grbPathSave.Name = "grbPathSave";
            this.grbPathSave.Size = new Size(585, 68);
            this.grbPathSave.TabIndex = 7;
            this.grbPathSave.TabStop = false;
            this.grbPathSave.Text = "Ścieżka zapisu dokumentu:";
            // 
            // btnPathSave
            // 
            this.btnPathSave.Anchor = AnchorStyles.Right;
            this.btnPathSave.Location = new Point(541, 24);
            this.btnPathSave.Name = "btnPathSave";
            this.btnPathSave.Size = new Size(26, 21);
            this.btnPathSave.TabIndex = 5;
            this.btnPathSave.Text = "...";
            this.btnPathSave.UseVisualStyleBackColor = true;
            this.btnPathSave.Click += new EventHandler(this.btnPathSaveClick);
            // 
            // txtPathSave
            // 
            this.txtPathSave.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtPathSave.Location = new Point(102, 25);
            this.txtPathSave.Name = "txtPathSave";
            this.txtPathSave.ReadOnly = true;
            this.txtPathSave.Size = new Size(415, 20);
            this.txtPathSave.TabIndex = 4;
            // 
            // lblPathSave
            // 
            this.lblPathSave.AutoSize = true;
            this.lblPathSave.Location = new Point(12, 29);
            this.lblPathSave.Name = "lblPathSave";
            this.lblPathSave.Size = new Size(88, 13);
            this.lblPathSave.TabIndex = 3;
            this.lblPathSave.Text = "Ścieżka do pliku:";
            // 
            // grbGeometria
            // 
            this.grbGeometria.Controls.Add(this.grbGeomPNSW);
            this.grbGeometria.Controls.Add(this.grbGeomPow);
            this.grbGeometria.Controls.Add(this.grbGeomWydz);
            this.grbGeometria.Dock = DockStyle.Bottom;
            this.grbGeometria.Location = new Point(0, 307);
            this.grbGeometria.Name = "grbGeometria";
            this.grbGeometria.Size = new Size(585, 393);
            this.grbGeometria.TabIndex = 1;
            this.grbGeometria.TabStop = false;
            this.grbGeometria.Text = "Geometria:";
            // 
            // grbGeomPNSW
            // 
            this.grbGeomPNSW.Controls.Add(this.lblGeomPnswNrId);
            this.grbGeomPNSW.Controls.Add(this.cboGeomPnswId);
            this.grbGeomPNSW.Controls.Add(this.cboGeomPnswEpsg);
            this.grbGeomPNSW.Controls.Add(this.lblGeomPnswEpsg);
            this.grbGeomPNSW.Controls.Add(this.lblGeomPnswAddr);
            this.grbGeomPNSW.Controls.Add(this.cboGeomPnswAddr);
            this.grbGeomPNSW.Controls.Add(this.lblGeomPnswPath);
            this.grbGeomPNSW.Controls.Add(this.btnGeomPnswPath);
            this.grbGeomPNSW.Controls.Add(this.txtGeomPnswPath);
            this.grbGeomPNSW.Dock = DockStyle.Top;
            this.grbGeomPNSW.Location = new Point(3, 253);
            this.grbGeomPNSW.Name = "grbGeomPNSW";
            this.grbGeomPNSW.Size = new Size(579, 131);
            this.grbGeomPNSW.TabIndex = 9;
            this.grbGeomPNSW.TabStop = false;
            this.grbGeomPNSW.Text = "PNSW";
            // 
            // lblGeomPnswNrId
            // 
            this.lblGeomPnswNrId.AutoSize = true;
            this.lblGeomPnswNrId.Location = new Point(9, 80);
            this.lblGeomPnswNrId.Name = "lblGeomPnswNrId";
            this.lblGeomPnswNrId.Size = new Size(164, 13);
            this.lblGeomPnswNrId.TabIndex = 22;
            this.lblGeomPnswNrId.Text = "Identyfikator pnsw w wydzieleniu:";
            // 
            // cboGeomPnswId
            // 
            this.cboGeomPnswId.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboGeomPnswId.Enabled = false;
            this.cboGeomPnswId.FormattingEnabled = true;
            this.cboGeomPnswId.Location = new Point(188, 76);
            this.cboGeomPnswId.Name = "cboGeomPnswId";
            this.cboGeomPnswId.Size = new Size(315, 21);
            this.cboGeomPnswId.TabIndex = 23;
            // 
            // cboGeomPnswEpsg
            // 
            this.cboGeomPnswEpsg.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboGeomPnswEpsg.Enabled = false;
            this.cboGeomPnswEpsg.FormattingEnabled = true;
            this.cboGeomPnswEpsg.Location = new Point(188, 104);
            this.cboGeomPnswEpsg.Name = "cboGeomPnswEpsg";
            this.cboGeomPnswEpsg.Size = new Size(315, 21);
            this.cboGeomPnswEpsg.TabIndex = 21;
            // 
            // lblGeomPnswEpsg
            // 
            this.lblGeomPnswEpsg.AutoSize = true;
            this.lblGeomPnswEpsg.Location = new Point(9, 108);
            this.lblGeomPnswEpsg.Name = "lblGeomPnswEpsg";
            this.lblGeomPnswEpsg.Size = new Size(130, 13);
            this.lblGeomPnswEpsg.TabIndex = 20;
            this.lblGeomPnswEpsg.Text = "Ukł współrz. -  kod EPSG";
            // 
            // lblGeomPnswAddr
            // 
            this.lblGeomPnswAddr.AutoSize = true;
            this.lblGeomPnswAddr.Location = new Point(9, 51);
            this.lblGeomPnswAddr.Name = "lblGeomPnswAddr";
            this.lblGeomPnswAddr.Size = new Size(166, 13);
            this.lblGeomPnswAddr.TabIndex = 18;
            this.lblGeomPnswAddr.Text = "Identyfikator pola adresu leśnego:";
            // 
            // cboGeomPnswAddr
            // 
            this.cboGeomPnswAddr.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboGeomPnswAddr.Enabled = false;
            this.cboGeomPnswAddr.FormattingEnabled = true;
            this.cboGeomPnswAddr.Location = new Point(188, 47);
            this.cboGeomPnswAddr.Name = "cboGeomPnswAddr";
            this.cboGeomPnswAddr.Size = new Size(315, 21);
            this.cboGeomPnswAddr.TabIndex = 19;
            // 
            // lblGeomPnswPath
            // 
            this.lblGeomPnswPath.AutoSize = true;
            this.lblGeomPnswPath.Location = new Point(9, 23);
            this.lblGeomPnswPath.Name = "lblGeomPnswPath";
            this.lblGeomPnswPath.Size = new Size(88, 13);
            this.lblGeomPnswPath.TabIndex = 14;
            this.lblGeomPnswPath.Text = "Ścieżka do pliku:";
            // 
            // btnGeomPnswPath
            // 
            this.btnGeomPnswPath.Anchor = AnchorStyles.Right;
            this.btnGeomPnswPath.Location = new Point(538, 20);
            this.btnGeomPnswPath.Name = "btnGeomPnswPath";
            this.btnGeomPnswPath.Size = new Size(26, 21);
            this.btnGeomPnswPath.TabIndex = 16;
            this.btnGeomPnswPath.Text = "...";
            this.btnGeomPnswPath.UseVisualStyleBackColor = true;
            this.btnGeomPnswPath.Click += new EventHandler(this.btnGeomPnswPathClick);
            // 
            // txtGeomPnswPath
            // 
            this.txtGeomPnswPath.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtGeomPnswPath.Location = new Point(104, 20);
            this.txtGeomPnswPath.Name = "txtGeomPnswPath";
            this.txtGeomPnswPath.ReadOnly = true;
            this.txtGeomPnswPath.Size = new Size(410, 20);
            this.txtGeomPnswPath.TabIndex = 15;
            // 
            // grbGeomPow
            // 
            this.grbGeomPow.Controls.Add(this.cboGeomPowEPSG);
            this.grbGeomPow.Controls.Add(this.lblGeomPowEPSG);
            this.grbGeomPow.Controls.Add(this.lblGeomPowNrObr);
            this.grbGeomPow.Controls.Add(this.cboGeomPowNrObr);
            this.grbGeomPow.Controls.Add(this.lblGeomPowNrPowId);
            this.grbGeomPow.Controls.Add(this.cboGeomPowNrPowId);
            this.grbGeomPow.Controls.Add(this.lblGeomPowPath);
            this.grbGeomPow.Controls.Add(this.btnGeomPowPath);
            this.grbGeomPow.Controls.Add(this.txtGeomPowPath);
            this.grbGeomPow.Dock = DockStyle.Top;
            this.grbGeomPow.Location = new Point(3, 117);
            this.grbGeomPow.Name = "grbGeomPow";
            this.grbGeomPow.Size = new Size(579, 136);
            this.grbGeomPow.TabIndex = 8;
            this.grbGeomPow.TabStop = false;
            this.grbGeomPow.Text = "Powierzchni próbnych";
            // 
            // cboGeomPowEPSG
            // 
            this.cboGeomPowEPSG.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboGeomPowEPSG.Enabled = false;
            this.cboGeomPowEPSG.FormattingEnabled = true;
            this.cboGeomPowEPSG.Location = new Point(188, 101);
            this.cboGeomPowEPSG.Name = "cboGeomPowEPSG";
            this.cboGeomPowEPSG.Size = new Size(315, 21);
            this.cboGeomPowEPSG.TabIndex = 19;
            // 
            // lblGeomPowEPSG
            // 
            this.lblGeomPowEPSG.AutoSize = true;
            this.lblGeomPowEPSG.Location = new Point(9, 105);
            this.lblGeomPowEPSG.Name = "lblGeomPowEPSG";
            this.lblGeomPowEPSG.Size = new Size(133, 13);
            this.lblGeomPowEPSG.TabIndex = 18;
            this.lblGeomPowEPSG.Text = "Ukł współrz. -  kod EPSG:";
            // 
            // lblGeomPowNrObr
            // 
            this.lblGeomPowNrObr.AutoSize = true;
            this.lblGeomPowNrObr.Location = new Point(9, 78);
            this.lblGeomPowNrObr.Name = "lblGeomPowNrObr";
            this.lblGeomPowNrObr.Size = new Size(142, 13);
            this.lblGeomPowNrObr.TabIndex = 16;
            this.lblGeomPowNrObr.Text = "Identyfikator pola nr. obrębu:";
            // 
            // cboGeomPowNrObr
            // 
            this.cboGeomPowNrObr.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboGeomPowNrObr.Enabled = false;
            this.cboGeomPowNrObr.FormattingEnabled = true;
            this.cboGeomPowNrObr.Location = new Point(188, 74);
            this.cboGeomPowNrObr.Name = "cboGeomPowNrObr";
            this.cboGeomPowNrObr.Size = new Size(315, 21);
            this.cboGeomPowNrObr.TabIndex = 17;
            // 
            // lblGeomPowNrPowId
            // 
            this.lblGeomPowNrPowId.AutoSize = true;
            this.lblGeomPowNrPowId.Location = new Point(9, 51);
            this.lblGeomPowNrPowId.Name = "lblGeomPowNrPowId";
            this.lblGeomPowNrPowId.Size = new Size(165, 13);
            this.lblGeomPowNrPowId.TabIndex = 14;
            this.lblGeomPowNrPowId.Text = "Identyfikator pola nr. powierzchni:";
            // 
            // cboGeomPowNrPowId
            // 
            this.cboGeomPowNrPowId.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboGeomPowNrPowId.Enabled = false;
            this.cboGeomPowNrPowId.FormattingEnabled = true;
            this.cboGeomPowNrPowId.Location = new Point(188, 47);
            this.cboGeomPowNrPowId.Name = "cboGeomPowNrPowId";
            this.cboGeomPowNrPowId.Size = new Size(315, 21);
            this.cboGeomPowNrPowId.TabIndex = 15;
            // 
            // lblGeomPowPath
            // 
            this.lblGeomPowPath.AutoSize = true;
            this.lblGeomPowPath.Location = new Point(9, 23);
            this.lblGeomPowPath.Name = "lblGeomPowPath";
            this.lblGeomPowPath.Size = new Size(88, 13);
            this.lblGeomPowPath.TabIndex = 10;
            this.lblGeomPowPath.Text = "Ścieżka do pliku:";
            // 
            // btnGeomPowPath
            // 
            this.btnGeomPowPath.Anchor = AnchorStyles.Right;
            this.btnGeomPowPath.Location = new Point(538, 19);
            this.btnGeomPowPath.Name = "btnGeomPowPath";
            this.btnGeomPowPath.Size = new Size(26, 21);
            this.btnGeomPowPath.TabIndex = 12;
            this.btnGeomPowPath.Text = "...";
            this.btnGeomPowPath.UseVisualStyleBackColor = true;
            this.btnGeomPowPath.Click += new EventHandler(this.btnGeomPowPathClick);
            // 
            // txtGeomPowPath
            // 
            this.txtGeomPowPath.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtGeomPowPath.Location = new Point(104, 21);
            this.txtGeomPowPath.Name = "txtGeomPowPath";
            this.txtGeomPowPath.ReadOnly = true;
            this.txtGeomPowPath.Size = new Size(410, 20);
            this.txtGeomPowPath.TabIndex = 11;
            // 
            // grbGeomWydz
            // 
            this.grbGeomWydz.Controls.Add(this.lblGeometryPathShp);
            this.grbGeomWydz.Controls.Add(this.lblIdArodesIntNum);
            this.grbGeomWydz.Controls.Add(this.cboGeomWydzEpsg);
            this.grbGeomWydz.Controls.Add(this.lblGeomWydzEpsg);
            this.grbGeomWydz.Controls.Add(this.btnGeometryPathShp);
            this.grbGeomWydz.Controls.Add(this.txtGeometryPathShp);
            this.grbGeomWydz.Controls.Add(this.cboIdArodesIntNum);
            this.grbGeomWydz.Dock = DockStyle.Top;
            this.grbGeomWydz.Location = new Point(3, 16);
            this.grbGeomWydz.Name = "grbGeomWydz";
            this.grbGeomWydz.Size = new Size(579, 101);
            this.grbGeomWydz.TabIndex = 7;
            this.grbGeomWydz.TabStop = false;
            this.grbGeomWydz.Text = "Wydzielenia";
            // 
            // lblIdArodesIntNum
            // 
            this.lblIdArodesIntNum.AutoSize = true;
            this.lblIdArodesIntNum.Location = new Point(9, 50);
            this.lblIdArodesIntNum.Name = "lblIdArodesIntNum";
            this.lblIdArodesIntNum.Size = new Size(166, 13);
            this.lblIdArodesIntNum.TabIndex = 5;
            this.lblIdArodesIntNum.Text = "Identyfikator pola adresu leśnego:";
            // 
            // cboGeomWydzEpsg
            // 
            this.cboGeomWydzEpsg.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboGeomWydzEpsg.Enabled = false;
            this.cboGeomWydzEpsg.FormattingEnabled = true;
            this.cboGeomWydzEpsg.Location = new Point(188, 69);
            this.cboGeomWydzEpsg.Name = "cboGeomWydzEpsg";
            this.cboGeomWydzEpsg.Size = new Size(315, 21);
            this.cboGeomWydzEpsg.TabIndex = 8;
            // 
            // lblGeomWydzEpsg
            // 
            this.lblGeomWydzEpsg.AutoSize = true;
            this.lblGeomWydzEpsg.Location = new Point(9, 73);
            this.lblGeomWydzEpsg.Name = "lblGeomWydzEpsg";
            this.lblGeomWydzEpsg.Size = new Size(133, 13);
            this.lblGeomWydzEpsg.TabIndex = 7;
            this.lblGeomWydzEpsg.Text = "Ukł współrz. -  kod EPSG:";
            // 
            // btnGeometryPathShp
            // 
            this.btnGeometryPathShp.Anchor = AnchorStyles.Right;
            this.btnGeometryPathShp.Location = new Point(538, 19);
            this.btnGeometryPathShp.Name = "btnGeometryPathShp";
            this.btnGeometryPathShp.Size = new Size(26, 21);
            this.btnGeometryPathShp.TabIndex = 4;
            this.btnGeometryPathShp.Text = "...";
            this.btnGeometryPathShp.UseVisualStyleBackColor = true;
            this.btnGeometryPathShp.Click += new EventHandler(this.btnGeometryPathClick);
            // 
            // txtGeometryPathShp
            // 
            this.txtGeometryPathShp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtGeometryPathShp.Location = new Point(104, 21);
            this.txtGeometryPathShp.Name = "txtGeometryPathShp";
            this.txtGeometryPathShp.ReadOnly = true;
            this.txtGeometryPathShp.Size = new Size(413, 20);
            this.txtGeometryPathShp.TabIndex = 3;
            // 
            // cboIdArodesIntNum
            // 
            this.cboIdArodesIntNum.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboIdArodesIntNum.Enabled = false;
            this.cboIdArodesIntNum.FormattingEnabled = true;
            this.cboIdArodesIntNum.Location = new Point(188, 46);
            this.cboIdArodesIntNum.Name = "cboIdArodesIntNum";
            this.cboIdArodesIntNum.Size = new Size(315, 21);
            this.cboIdArodesIntNum.TabIndex = 6;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.Location = new Point(523, 25);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Zakończ";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnCloseClick);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorkerDoWork);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // FormExportSWDL
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(601, 542);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpExportDirectory);
            this.Name = "FormExportSWDL";
            this.Text = "Export SWDL";
            this.FormClosing += new FormClosingEventHandler(this.FormMainFormClosing);
            this.grpExportDirectory.ResumeLayout(false);
            this.grpExportDirectory.PerformLayout();
            this.grbZakres.ResumeLayout(false);
            this.grbZakres.PerformLayout();
            this.grbDocInfo.ResumeLayout(false);
            this.grbDocInfo.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.grbPathSave.ResumeLayout(false);
            this.grbPathSave.PerformLayout();
            this.grbGeometria.ResumeLayout(false);
            this.grbGeomPNSW.ResumeLayout(false);
            this.grbGeomPNSW.PerformLayout();
            this.grbGeomPow.ResumeLayout(false);
            this.grbGeomPow.PerformLayout();
            this.grbGeomWydz.ResumeLayout(false);
            this.grbGeomWydz.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the three EPSG combo boxes from one table of codes. The second and third boxes get
        /// copies of the table, so their selections are independent; a shared DataSource would
        /// share one currency position. SelectedIndex = -1 leaves all three with no choice, which
        /// CheckParam treats as missing.
        /// </summary>
        private void PrepareDict()
        {

            var dtbl = new DataTable();
            // EPSG_VALUE is typed int, so SelectedValue on each box is the bare code that
            // RunWorker formats as "EPSG:code".
            dtbl.Columns.Add(new DataColumn("EPSG_VALUE", typeof(int)));
            dtbl.Columns.Add(new DataColumn("EPSG_TEXT", typeof(string)));

            // Each key becomes one row, so the five codes give five selectable entries in every
            // EPSG box.
            var dictEpsg = new Dictionary<int, string>(5);
            dictEpsg.Add(2180, "[2180] - ETRF 1989 Poland 1992");
            dictEpsg.Add(4135, "[4135] - Old Hawaiian");
            dictEpsg.Add(4267, "[4267] - NAD 1927");
            dictEpsg.Add(4269, "[4269] - NAD 1983");
            dictEpsg.Add(4326, "[4326] - WGS 84");

            DataRow row;
            foreach (var item in dictEpsg)
            {
                row = dtbl.NewRow();
                row["EPSG_VALUE"] = item.Key;
                row["EPSG_TEXT"] = item.Value;

                dtbl.Rows.Add(row);
            }

            cboGeomWydzEpsg.DataSource = dtbl;
            cboGeomWydzEpsg.ValueMember = "EPSG_VALUE";
            cboGeomWydzEpsg.DisplayMember = "EPSG_TEXT";
            // Binding a DataSource selects its first row, so the index is reset afterwards to
            // start the box with no choice.
            cboGeomWydzEpsg.SelectedIndex = -1;

            cboGeomPowEPSG.DataSource = dtbl.Copy();
            cboGeomPowEPSG.ValueMember = "EPSG_VALUE";
            cboGeomPowEPSG.DisplayMember = "EPSG_TEXT";
            cboGeomPowEPSG.SelectedIndex = -1;

            cboGeomPnswEpsg.DataSource = dtbl.Copy();
            cboGeomPnswEpsg.ValueMember = "EPSG_VALUE";
            cboGeomPnswEpsg.DisplayMember = "EPSG_TEXT";
            cboGeomPnswEpsg.SelectedIndex = -1;

            dictEpsg.Clear();
            dictEpsg = null;
        }

        private void btnGenerujClick(object sender, EventArgs e)
        {
            RunWorker();
        }

        /// <summary>
        /// Does nothing but show CheckParam's message when validation fails. Otherwise it locks the
        /// form, opens every geometry set whose path is filled, and hands the result to the worker.
        /// Each early return after locking must undo the lock itself, because RunWorkerCompleted,
        /// which normally unlocks, only fires once the worker has started.
        /// </summary>
        private void RunWorker()
        {
            if (CheckParam())
            {
                // The form is locked before any file is opened, so the inputs cannot change while
                // the data is being gathered.
                SetWorkState(true);

                // DocumentData takes ownership of the shp and dbf handles stored on it; it is
                // disposed either here on a load failure or in Generate after the run.
                var docData = new DocumentData();
                // Takes the value after the first '=' in the second ';'-separated part of the
                // connection string. For "Provider=X;Data Source=C:\db.mdb" that is "C:\db.mdb". A
                // string whose second part has no '=' throws here on the UI thread, after
                // SetWorkState(true) has already locked the form.
                docData.DataBasePath = this.BaseManager.Connection.ConnectionString.Split(';')[1].Split('=')[1];
                // The text fields are copied as typed. Optional ones that CheckParam skipped when
                // empty, such as phone and e-mail, are passed as empty strings.
                docData.AdressForest = txtAddressForest.Text;
                docData.UnitName = txtInstitName.Text;
                docData.UnitAdress = txtInstitAdress.Text;
                docData.Position = txtStanowiskoOsOdp.Text;
                docData.PhoneNumber = txtTelOsOdp.Text;
                docData.Email = txtMailOsOdp.Text;
                docData.SavePath = txtPathSave.Text;
                docData.InventExecutor = txtWykPrUrz.Text;
                // Set to true for every document built from this form.
                docData.IsTaksatorPuDataBase = true;

                // Each geometry set is optional and is only attached when its path box is filled.
                // CheckParam has already checked the companion files and the field and EPSG
                // choices for each filled path.
                if (!string.IsNullOrEmpty(txtGeometryPathShp.Text))
                {
                    docData.ShpSubareaHandle = GetShpHandler(txtGeometryPathShp.Text);
                    docData.DbfSubareaHandle = GetDbfHandler(txtGeometryPathShp.Text);
                    docData.DbfSubareaArodesIntNumFieldName = cboIdArodesIntNum.Text;
                    // SelectedValue is the int EPSG_VALUE column, so code 2180 becomes
                    // "EPSG:2180".
                    docData.EpsgSubarea = string.Format("EPSG:{0}", cboGeomWydzEpsg.SelectedValue);

                    // GetShpHandler and GetDbfHandler return null on failure instead of throwing.
                    // The form has to be unlocked again before returning, because the worker never
                    // starts on this path.
                    if (docData.ShpSubareaHandle == null || docData.DbfSubareaHandle == null)
                    {
                        FormUtils.ShowError("Wystąpił błąd podczas wczytywania plików geometrii wydzieleń!");
                        docData.Dispose();
                        SetWorkState(false);
                        return;

                    }
                }

                // Trial-plot set. The plot-number and district field names come from the two combo
                // boxes filled by SetDBFieldsDictionary from the same .dbf.
                if (!string.IsNullOrEmpty(txtGeomPowPath.Text))
                {
                    docData.ShpTrialAreaHandle = GetShpHandler(txtGeomPowPath.Text);
                    docData.DbfTrialAreaHandle = GetDbfHandler(txtGeomPowPath.Text);
                    docData.EpsgTrialArea = string.Format("EPSG:{0}", cboGeomPowEPSG.SelectedValue);
                    docData.DbfTrialAreaNumberFieldName = cboGeomPowNrPowId.Text;
                    docData.DbfTrialAreaForestDistrictFieldName = cboGeomPowNrObr.Text;

                    // If this set fails after the subarea set has loaded, docData.Dispose also
                    // releases the subarea handles already stored on it.
                    if (docData.ShpTrialAreaHandle == null || docData.DbfTrialAreaHandle == null)
                    {
                        FormUtils.ShowError("Wystąpił błąd podczas wczytywania plików geometrii powierzchni próbnych!");
                        docData.Dispose();
                        SetWorkState(false);
                        return;
                    }
                }

                // PNSW set, with its own EPSG code, forest-address field and PNSW-id field, read
                // from that set's .dbf.
                if (!string.IsNullOrEmpty(txtGeomPnswPath.Text))
                {
                    docData.ShpPnswHandle = GetShpHandler(txtGeomPnswPath.Text);
                    docData.DbfPnswHandle = GetDbfHandler(txtGeomPnswPath.Text);
                    docData.EpsgPnsw = string.Format("EPSG:{0}", cboGeomPnswEpsg.SelectedValue);
                    docData.DbfPnswArodesIntNumFieldName = cboGeomPnswAddr.Text;
                    docData.DbfPnswNumberFieldName = cboGeomPnswId.Text;

                    if (docData.ShpPnswHandle == null || docData.DbfPnswHandle == null)
                    {
                        FormUtils.ShowError("Wystąpił błąd podczas wczytywania plików geometrii PNSW!");
                        docData.Dispose();
                        SetWorkState(false);
                        return;
                    }
                }

                // The document data is wrapped in an object array because Generate reads param[0].
                var args = new object[] { docData };

                // RunWorkerAsync throws if the worker is already busy. That cannot happen through
                // the UI, because SetWorkState(true) has disabled Generuj before this call.
                this.backgroundWorker.RunWorkerAsync(args);
            }

        }

        /// <summary>
        /// Returns null when opening fails, after showing an error. The caller owns the returned
        /// handle.
        /// </summary>
        private SHPHandle GetShpHandler(string fullPathToShpFile)
        {
            GisShapeLib shapeLib = null;
            SHPHandle fileHandle = null;

            try
            {
                // A new GisShapeLib is created per open, and the returned handle is the only thing
                // kept.
                shapeLib = new GisShapeLib();
                fileHandle = shapeLib.SHPOpen(fullPathToShpFile, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                FormUtils.ShowError("Wystąpił błąd podczas próby otwarcia pliku geometrii .shp!");

                if (shapeLib != null && fileHandle != null)
                {
                    shapeLib.SHPClose(fileHandle);
                    fileHandle = null;
                    shapeLib = null;
                }
            }

            return fileHandle;
        }

        /// <summary>
        /// The .dbf path is built from the .shp path with the extension swapped: "C:\a\plots.shp"
        /// gives "C:\a\plots.dbf". The file is opened with FileShare.None, so a second open of the
        /// same .dbf fails while this handle stays open.
        /// </summary>
        private DBFHandle GetDbfHandler(string fullPathToShpFile)
        {
            GisShapeLib shapeLib = null;
            DBFHandle fileHandle = null;

            try
            {
                shapeLib = new GisShapeLib();
                var pathToDbfFile = Path.Combine(Path.GetDirectoryName(fullPathToShpFile), string.Format("{0}.dbf", Path.GetFileNameWithoutExtension(fullPathToShpFile)));
                fileHandle = shapeLib.DBFOpen(pathToDbfFile, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch
            {
                FormUtils.ShowError("Wystąpił błąd podczas próby otwarcia pliku geometrii .dbf!");

                if (shapeLib != null && fileHandle != null)
                {
                    shapeLib.DBFClose(fileHandle);
                    fileHandle = null;
                    shapeLib = null;
                }
            }

            return fileHandle;
        }

        /// <summary>
        /// Refills the field-name combo boxes for the geometry set whose button is the sender,
        /// using the column names of the matching .dbf. It returns false on any failure, and the
        /// caller then clears that set. The handle is closed in finally because only the field
        /// names are kept.
        /// </summary>
        private bool SetDBFieldsDictionary(string fullPathToShpFile, object sender)
        {
            bool result;

            GisShapeLib shapeLib = null;
            DBFHandle fileHandle = null;

            try
            {
                shapeLib = new GisShapeLib();

                // The matching lists are cleared before reading, so picking another file replaces
                // the previous file's field names instead of appending to them.
                if (sender == btnGeometryPathShp)
                {
                    cboIdArodesIntNum.Items.Clear();
                }
                else if (sender == btnGeomPowPath)
                {
                    cboGeomPowNrPowId.Items.Clear();
                    cboGeomPowNrObr.Items.Clear();
                }
                else if (sender == btnGeomPnswPath)
                {
                    cboGeomPnswAddr.Items.Clear();
                    cboGeomPnswId.Items.Clear();
                }

                // GetDbfHandler shows its own error when the open fails, so a failed load shows
                // that message before the caller clears the set.
                fileHandle = GetDbfHandler(fullPathToShpFile);

                var fieldName = string.Empty;
                var fieldType = 0;
                var fieldDecimals = 0;

                // If GetDbfHandler returned null, reading NFields throws and the method returns
                // false.
                for (Int32 i = 0; i < fileHandle.NFields; i++)
                {
                    // fieldName is overwritten through ref on each pass. Only the name is added to
                    // the lists; the type and decimal count are not kept.
                    shapeLib.DBFGetFieldInfo(fileHandle, i, ref fieldName, ref fieldType, ref fieldDecimals);

                    if (sender == btnGeometryPathShp)
                    {
                        cboIdArodesIntNum.Items.Add(fieldName);
                    }
                    else if (sender == btnGeomPowPath)
                    {
                        // Both the plot number and the district field choose from the same list of
                        // .dbf columns.
                        cboGeomPowNrPowId.Items.Add(fieldName);
                        cboGeomPowNrObr.Items.Add(fieldName);
                    }
                    else if (sender == btnGeomPnswPath)
                    {
                        cboGeomPnswAddr.Items.Add(fieldName);
                        cboGeomPnswId.Items.Add(fieldName);
                    }
                }

                result = true;
            }
            catch
            {
                result = false;
            }
            finally
            {
                // Closing here releases the FileShare.None lock at once, so RunWorker can later
                // open the same .dbf again for generation.
                if (shapeLib != null && fileHandle != null)
                {
                    shapeLib.DBFClose(fileHandle);
                }
            }

            return result;
        }

        private void backgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread. An exception from Generate is not caught here;
            // BackgroundWorker passes it to RunWorkerCompleted as e.Error.
            Generate(e.Argument as object[]);
        }

        /// <summary>
        /// Checks the inputs in order and stops at the first failure, showing its message and
        /// returning false. Empty optional fields, such as e-mail and phone, are skipped. A
        /// geometry path, once given, requires its companion files plus every field and EPSG choice
        /// for that set.
        /// </summary>
        private bool CheckParam()
        {
            var result = true;

            try
            {
                // The forest address is the only text box that is always required.
                if (string.IsNullOrEmpty(txtAddressForest.Text))
                {
                    txtAddressForest.Focus();
                    throw new ArgumentException("Brak adresu leśnego!");
                }

                if (!string.IsNullOrEmpty(txtMailOsOdp.Text))
                {
                    var name = txtMailOsOdp.Text;
                    var emailRegex = new System.Text.RegularExpressions.Regex(@"^[_a-z0-9-]+(\.[_a-z0-9-]+)*@[a-z0-9-]+(\.[a-z0-9-]+)*(\.[a-z]{2,4})$");

                    if (!emailRegex.IsMatch(name))
                    {
                        txtMailOsOdp.SelectAll();
                        txtMailOsOdp.Focus();
                        throw new ArgumentException(string.Format("Nieprawidłowy format adresu email ('{0}')!", name));
                    }
                }

                if (!string.IsNullOrEmpty(txtTelOsOdp.Text))
                {
                    var tel = txtTelOsOdp.Text;
                    // Accepts 7 to 11 digits: an optional leading digit 1-9 followed by 7 to 10
                    // digits. "12345678" passes; "+48 123" fails.
                    var telRegex = new Regex(@"^[1-9]?[0-9]{7,10}$");

                    if (!telRegex.IsMatch(tel))
                    {
                        txtTelOsOdp.SelectAll();
                        txtTelOsOdp.Focus();
                        throw new ArgumentException(string.Format("Nieprawidłowy format numeru telefonu ('{0}')!{1}Numer telefonu powinien zawierać się w przedziale od 7 do 11 cyfr.", tel, Environment.NewLine));
                    }
                }

                // No focus is moved here because the save path box is read-only; the user has to
                // use the browse button.
                if (string.IsNullOrEmpty(txtPathSave.Text))
                {
                    throw new ArgumentException("Nie wskazano ścieżki zapisu generowanego pliku!");
                }

                if (!string.IsNullOrEmpty(txtGeometryPathShp.Text))
                {
                    //Sprawdzić czy pliki geometrii istotnie istnieją i są dostępne
                    CheckGeometryFiles(txtGeometryPathShp.Text);

                    // The field boxes are drop-down lists, so Text stays empty until an item is
                    // picked.
                    if (string.IsNullOrEmpty(cboIdArodesIntNum.Text))
                    {
                        throw new ArgumentException("Nie wybrano identyfikatora dla pola adresu leśnego geometrii wydzieleń!");
                    }

                    // With SelectedIndex = -1, which PrepareDict and GetGeometryPath set, Text is
                    // empty and this check fails until the user picks a code.
                    if (string.IsNullOrEmpty(cboGeomWydzEpsg.Text))
                    {
                        throw new ArgumentException("Nie wybrano EPSG dla geometrii wydzieleń!");
                    }
                }

                if (!string.IsNullOrEmpty(txtGeomPowPath.Text))
                {
                    //Sprawdzić czy pliki geometrii istotnie istnieją i są dostępne
                    CheckGeometryFiles(txtGeomPowPath.Text);

                    if (string.IsNullOrEmpty(cboGeomPowNrPowId.Text))
                    {
                        throw new ArgumentException("Nie wybrano identyfikatora dla pola numeru powierzchni geometrii powierzchni próbnych!");
                    }

                    if (string.IsNullOrEmpty(cboGeomPowNrObr.Text))
                    {
                        throw new ArgumentException("Nie wybrano identyfikatora dla pola obrębu leśnego geometrii powierzchni próbnych!");
                    }

                    if (string.IsNullOrEmpty(cboGeomPowEPSG.Text))
                    {
                        throw new ArgumentException("Nie wybrano EPSG dla geometri powierzchni próbnych!");
                    }
                }

                if (!string.IsNullOrEmpty(txtGeomPnswPath.Text))
                {
                    //Sprawdzić czy pliki geometrii istotnie istnieją i są dostępne
                    CheckGeometryFiles(txtGeomPnswPath.Text);

                    if (string.IsNullOrEmpty(cboGeomPnswAddr.Text))
                    {
                        throw new ArgumentException("Nie wybrano identyfikatora dla pola adresu leśnego geometrii PNSW!");
                    }

                    if (string.IsNullOrEmpty(cboGeomPnswId.Text))
                    {
                        throw new ArgumentException("Nie wybrano identyfikatora dla pola pnsw w wydzieleniu geometrii PNSW!");
                    }

                    if (string.IsNullOrEmpty(cboGeomPnswEpsg.Text))
                    {
                        throw new ArgumentException("Nie wybrano EPSG dla geometrii PNSW!");
                    }
                }

            }
            catch (Exception ex)
            {
                result = false;
                FormUtils.ShowError(ex.Message);
            }

            return result;
        }


        /// <summary>
        /// Runs on the worker thread with the array built in RunWorker, whose first element is the
        /// DocumentData. It holds the progress subscription only for the length of one
        /// CreateDocument call.
        /// </summary>
        private void Generate(object[] param)
        {
            TaksatorDocument doc = null;
            DocumentData docData = null;

            try
            {
                // If the element is not a DocumentData, "as" yields null and that null is passed
                // to CreateDocument.
                docData = param[0] as DocumentData;

                doc = new TaksatorDocument();
                // Subscribing before CreateDocument lets every percentage raised during creation
                // reach the progress bar.
                doc.PercentDone += this.PercentDone;

                doc.CreateDocument(docData);
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace. RunWorkerCompleted shows only
                // e.Error.Message.
                throw ex;
            }
            finally
            {
                // The handler is unsubscribed even when creation fails, so a later run never
                // reports progress twice through one document.
                if (doc != null)
                {
                    doc.PercentDone -= this.PercentDone;
                }

                // DocumentData is disposed here on the worker thread after generation, successful
                // or not. It owns the shp and dbf handles opened in RunWorker, so a DocumentData
                // must never be reused for a second run.
                if (docData != null)
                {
                    docData.Dispose();
                }
            }

        }

        /// <summary>
        /// Progress handler raised by TaksatorDocument, usually from the worker thread. Invoke
        /// marshals the call to the UI thread and blocks until it runs, because the ProgressBar may
        /// only be touched on the thread that owns it. A value outside the bar's Minimum..Maximum
        /// (0..100 by default) throws.
        /// </summary>
        private void PercentDone(int percentDone)
        {
            if (this.InvokeRequired)
            {
                // The delegate is built from the same method, so after marshalling the call
                // re-enters PercentDone on the UI thread and takes the else branch.
                var d = new TaksatorDocument.ReportProgressHandler(PercentDone);
                this.Invoke(d, new object[] { percentDone });
            }
            else
            {
                this.progressBar.Value = percentDone;
            }
        }



        /// <summary>
        /// Shared by the three geometry browse buttons, with sender choosing the set. On OK it
        /// shows the path, checks the companion files, and loads the .dbf column names. Success
        /// enables and resets that set's combo boxes; a failed field load clears the whole set back
        /// to empty and disabled. Any exception is shown as a message.
        /// </summary>
        private void GetGeometryPath(object sender)
        {
            try
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    // Only .shp files are offered; the .shx and .dbf are found from the chosen
                    // name.
                    dialog.Filter = "plik shp|*.shp";

                    // Cancelling the dialog leaves the set exactly as it was, including any
                    // earlier file.
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        if (sender == btnGeometryPathShp)
                        {
                            txtGeometryPathShp.Text = dialog.FileName;
                        }
                        else if (sender == btnGeomPowPath)
                        {
                            txtGeomPowPath.Text = dialog.FileName;
                        }
                        else if (sender == btnGeomPnswPath)
                        {
                            txtGeomPnswPath.Text = dialog.FileName;
                        }

                        // Throws when the .shx or .dbf file is missing. The catch below shows the
                        // message, but the path text set above stays in the box.
                        CheckGeometryFiles(dialog.FileName);

                        // The field names are read before the combo boxes are enabled, so the user
                        // never sees an enabled box with a list from an earlier file.
                        if (this.SetDBFieldsDictionary(dialog.FileName, sender))
                        {
                            if (sender == btnGeometryPathShp)
                            {
                                cboIdArodesIntNum.Enabled = true;
                                cboGeomWydzEpsg.Enabled = true;
                                // A newly loaded file resets the EPSG choice so a code picked for
                                // an earlier file is not carried over.
                                cboGeomWydzEpsg.SelectedIndex = -1;
                            }
                            else if (sender == btnGeomPowPath)
                            {
                                cboGeomPowEPSG.Enabled = true;
                                cboGeomPowEPSG.SelectedIndex = -1;
                                cboGeomPowNrPowId.Enabled = true;
                                cboGeomPowNrPowId.SelectedIndex = -1;
                                cboGeomPowNrObr.Enabled = true;
                                cboGeomPowNrObr.SelectedIndex = -1;
                            }
                            else if (sender == btnGeomPnswPath)
                            {
                                cboGeomPnswAddr.Enabled = true;
                                cboGeomPnswId.Enabled = true;
                                cboGeomPnswEpsg.Enabled = true;
                                cboGeomPnswAddr.SelectedIndex = -1;
                                cboGeomPnswId.SelectedIndex = -1;
                            }
                        }
                        else
                        {
                            // Clearing the set also empties its path box, so CheckParam then
                            // treats the set as not given rather than as given without fields.
                            if (sender == btnGeometryPathShp)
                            {
                                ClearGeomWydz();
                            }
                            else if (sender == btnGeomPowPath)
                            {
                                ClearGeomPowPr();
                            }
                            else if (sender == btnGeomPnswPath)
                            {
                                ClearGeomPNSW();
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                FormUtils.ShowError(err.Message);
            }

        }

        /// <summary>
        /// Throws when either companion file (.shx, .dbf) with the same base name is missing next
        /// to the .shp. Only existence is checked, not whether the file can be opened.
        /// </summary>
        private void CheckGeometryFiles(string path)
        {
            // The order is fixed: a missing .shx is reported before the .dbf is looked at.
            string[] exts = new string[] { "shx", "dbf" };

            try
            {
                var dir = Path.GetDirectoryName(path);
                var fileName = Path.GetFileNameWithoutExtension(path);

                foreach (var ext in exts)
                {
                    // For "C:\a\plots.shp" this checks "C:\a\plots.shx", then "C:\a\plots.dbf".
                    var prt = string.Format("{0}.{1}", Path.Combine(dir, fileName), ext);
                    var isFind = File.Exists(prt);

                    if (!isFind)
                    {
                        throw new Exception(string.Format("Nie odnaleziono pliku {0}!", prt));
                    }
                }
            }
            finally
            {
                Array.Clear(exts, 0, exts.Length);
                exts = null;

            }

        }

        /// <summary>
        /// The save path box is read-only, so this dialog is the only way to set it. Cancelling
        /// keeps the previous path.
        /// </summary>
        private void SetSavePath()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // The filter offers two types, .swdl and .xml; the chosen name is stored as given
                // in the dialog.
                dialog.Filter = "swdl|*.swdl|xml|*.xml";

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    txtPathSave.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It always unlocks the form, whether the run failed or succeeded.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var error = false;

            if (e.Error != null)
            {
                error = true;
                // The message has a blank line between the fixed text and the error text, made by
                // the two Environment.NewLine insertions.
                FormUtils.ShowError(string.Format("Wystąpił błąd podczas generowania dokumentu!{0}{0}{1}", Environment.NewLine, e.Error.Message));
            }

            if (!error)
            {
                FormUtils.ShowMessage("Generowanie dokumentu zakończone powodzeniem!");
            }

            SetWorkState(false);
        }

        /// <summary>
        /// Locks the inputs while generation runs and unlocks them afterwards. The field combo
        /// boxes are only touched when their path is filled, so sets without a file stay disabled
        /// after unlocking. The bar is reset to 0 only when unlocking.
        /// </summary>
        private void SetWorkState(bool isWorking)
        {
            if (!isWorking)
            {
                // The value is reset before the bar is hidden, so the next run starts its bar from
                // 0.
                progressBar.Value = 0;
            }

            progressBar.Visible = isWorking;
            btnGeneruj.Enabled = !isWorking;
            btnClose.Enabled = !isWorking;
            btnPathSave.Enabled = !isWorking;
            txtInstitAdress.Enabled = !isWorking;
            txtInstitName.Enabled = !isWorking;
            txtMailOsOdp.Enabled = !isWorking;
            txtPathSave.Enabled = !isWorking;
            txtStanowiskoOsOdp.Enabled = !isWorking;
            txtTelOsOdp.Enabled = !isWorking;
            txtWykPrUrz.Enabled = !isWorking;
            txtAddressForest.Enabled = !isWorking;

            //wydzielenia
            btnGeometryPathShp.Enabled = !isWorking;
            // The read-only path boxes are disabled too, so they look inactive during a run.
            txtGeometryPathShp.Enabled = !isWorking;

            // A set with no file keeps its combo boxes disabled, because enabling them would offer
            // empty lists.
            if (!string.IsNullOrEmpty(txtGeometryPathShp.Text))
            {
                cboIdArodesIntNum.Enabled = !isWorking;
                cboGeomWydzEpsg.Enabled = !isWorking;
            }

            //pow prób
            btnGeomPowPath.Enabled = !isWorking;
            txtGeomPowPath.Enabled = !isWorking;

            if (!string.IsNullOrEmpty(txtGeomPowPath.Text))
            {
                cboGeomPowNrPowId.Enabled = !isWorking;
                cboGeomPowNrObr.Enabled = !isWorking;
                cboGeomPowEPSG.Enabled = !isWorking;
            }

            btnGeomPnswPath.Enabled = !isWorking;
            txtGeomPnswPath.Enabled = !isWorking;

            if (!string.IsNullOrEmpty(txtGeomPnswPath.Text))
            {
                cboGeomPnswAddr.Enabled = !isWorking;
                cboGeomPnswId.Enabled = !isWorking;
                cboGeomPnswEpsg.Enabled = !isWorking;
            }
        }

        /// <summary>
        /// Returns the subarea geometry set to its empty, disabled state after a file whose fields
        /// could not be read.
        /// </summary>
        private void ClearGeomWydz()
        {
            if (cboGeomWydzEpsg.SelectedIndex != -1)
            {
                cboGeomWydzEpsg.SelectedIndex = -1;
            }

            if (cboIdArodesIntNum.Items != null)
            {
                cboIdArodesIntNum.Items.Clear();
            }

            txtGeometryPathShp.Text = string.Empty;
            cboGeomWydzEpsg.Enabled = false;
            cboIdArodesIntNum.Enabled = false;


        }

        /// <summary>
        /// Trial-plot counterpart of ClearGeomWydz. It resets the EPSG choice, empties both field
        /// lists, clears the path and disables the three combo boxes.
        /// </summary>
        private void ClearGeomPowPr()
        {
            if (cboGeomPowEPSG.SelectedIndex != -1)
            {
                cboGeomPowEPSG.SelectedIndex = -1;
            }

            if (cboGeomPowNrPowId.Items != null)
            {
                cboGeomPowNrPowId.Items.Clear();
            }

            if (cboGeomPowNrObr.Items != null)
            {
                cboGeomPowNrObr.Items.Clear();
            }

            txtGeomPowPath.Text = string.Empty;

            cboGeomPowEPSG.Enabled = false;
            cboGeomPowNrPowId.Enabled = false;
            cboGeomPowNrObr.Enabled = false;
        }

        /// <summary>
        /// PNSW counterpart of ClearGeomWydz. It resets the EPSG choice, empties the address and id
        /// field lists, clears the path and disables the three combo boxes.
        /// </summary>
        private void ClearGeomPNSW()
        {
            if (cboGeomPnswEpsg.SelectedIndex != -1)
            {
                cboGeomPnswEpsg.SelectedIndex = -1;
            }

            if (cboGeomPnswAddr.Items != null)
            {
                cboGeomPnswAddr.Items.Clear();
            }

            if (cboGeomPnswId.Items != null)
            {
                cboGeomPnswId.Items.Clear();
            }

            txtGeomPnswPath.Text = string.Empty;

            cboGeomPnswEpsg.Enabled = false;
            cboGeomPnswAddr.Enabled = false;
            cboGeomPnswId.Enabled = false;
        }

        /// <summary>
        /// Passes the button as sender, which GetGeometryPath and SetDBFieldsDictionary compare
        /// against to pick the subarea set.
        /// </summary>
        private void btnGeometryPathClick(object sender, EventArgs e)
        {
            GetGeometryPath(sender);
        }

        private void btnPathSaveClick(object sender, EventArgs e)
        {
            SetSavePath();
        }

        private void btnCloseClick(object sender, EventArgs e)
        {
            // Close raises FormClosing, so this too is refused while the worker is busy.
            Close();
        }







        /// <summary>
        /// Same as the subarea handler; the button identity selects the trial-plot set.
        /// </summary>
        private void btnGeomPowPathClick(object sender, EventArgs e)
        {
            GetGeometryPath(sender);
        }

        /// <summary>
        /// Same pattern; the button identity selects the PNSW set.
        /// </summary>
        private void btnGeomPnswPathClick(object sender, EventArgs e)
        {
            GetGeometryPath(sender);
        }

        /// <summary>
        /// Refuses to close while a generation runs, since the worker would later touch controls of
        /// a disposed form.
        /// </summary>
        private void FormMainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                FormUtils.ShowMessage("Nie można zakończyć programu podczas trwającego procesu!");
                // Cancelling keeps the form open; closing works again once RunWorkerCompleted has
                // run and IsBusy is false.
                e.Cancel = true;
            }
        }
    }
}
