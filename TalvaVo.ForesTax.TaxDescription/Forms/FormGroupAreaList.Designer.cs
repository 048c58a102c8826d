namespace TalvaVo.ForesTax.TaxDescription.Forms
{
    partial class FormGroupAreaList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGroupAreaList));
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.tdbgGroupAreaList = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.miEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlLeftBottom = new System.Windows.Forms.Panel();
            this.chBoxEditor = new System.Windows.Forms.CheckBox();
            this.chBoxViewer = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.msgBoxDlg = new TalvaVo.Windows.Components.MessageBoxDialog(this.components);
            this.panelDetail = new System.Windows.Forms.Panel();
            this.groupAreaEditor = new TalvaVo.ForesTax.TaxDescription.Controls.GroupAreaEditor();
            this.splAdrFilteredList = new System.Windows.Forms.Splitter();
            this.pnlLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tdbgGroupAreaList)).BeginInit();
            this.mainMenu.SuspendLayout();
            this.pnlLeftBottom.SuspendLayout();
            this.panelDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.tdbgGroupAreaList);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(232, 383);
            this.pnlLeft.TabIndex = 5;
            // 
            // tdbgGroupAreaList
            // 
            this.tdbgGroupAreaList.AllowUpdate = false;
            this.tdbgGroupAreaList.CaptionHeight = 17;
            this.tdbgGroupAreaList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tdbgGroupAreaList.ExtendRightColumn = true;
            this.tdbgGroupAreaList.GroupByCaption = "Drag a column header here to group by that column";
            this.tdbgGroupAreaList.Images.Add(((System.Drawing.Image)(resources.GetObject("tdbgGroupAreaList.Images"))));
            this.tdbgGroupAreaList.Location = new System.Drawing.Point(0, 0);
            this.tdbgGroupAreaList.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightRow;
            this.tdbgGroupAreaList.Name = "tdbgGroupAreaList";
            this.tdbgGroupAreaList.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.tdbgGroupAreaList.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.tdbgGroupAreaList.PreviewInfo.ZoomFactor = 75D;
            this.tdbgGroupAreaList.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("tdbgGroupAreaList.PrintInfo.PageSettings")));
            this.tdbgGroupAreaList.RowHeight = 15;
            this.tdbgGroupAreaList.Size = new System.Drawing.Size(232, 383);
            this.tdbgGroupAreaList.TabIndex = 0;
            this.tdbgGroupAreaList.DoubleClick += new System.EventHandler(this.tdbgGroupAreaList_DoubleClick);
            this.tdbgGroupAreaList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tdbgGroupAreaList_KeyPress);
            this.tdbgGroupAreaList.RowColChange += new C1.Win.C1TrueDBGrid.RowColChangeEventHandler(this.tdbgGroupAreaList_RowColChange);
            this.tdbgGroupAreaList.PropBag = resources.GetString("tdbgGroupAreaList.PropBag");
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEdit});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(232, 24);
            this.mainMenu.TabIndex = 1;
            this.mainMenu.Text = "menuStrip1";
            // 
            // miEdit
            // 
            this.miEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditAdd,
            this.miEditEdit,
            this.miEditUpdate,
            this.miEditCancel,
            this.toolStripMenuItem1,
            this.miEditDelete});
            this.miEdit.Name = "miEdit";
            this.miEdit.Size = new System.Drawing.Size(51, 20);
            this.miEdit.Text = "&Edycja";
            // 
            // miEditAdd
            // 
            this.miEditAdd.Name = "miEditAdd";
            this.miEditAdd.Size = new System.Drawing.Size(116, 22);
            this.miEditAdd.Text = "&Dodaj";
            this.miEditAdd.Click += new System.EventHandler(this.miEditAdd_Click);
            // 
            // miEditEdit
            // 
            this.miEditEdit.Name = "miEditEdit";
            this.miEditEdit.Size = new System.Drawing.Size(116, 22);
            this.miEditEdit.Text = "&Edytuj";
            this.miEditEdit.Click += new System.EventHandler(this.miEditEdit_Click);
            // 
            // miEditUpdate
            // 
            this.miEditUpdate.Name = "miEditUpdate";
            this.miEditUpdate.Size = new System.Drawing.Size(116, 22);
            this.miEditUpdate.Text = "&Zapisz";
            this.miEditUpdate.Visible = false;
            this.miEditUpdate.Click += new System.EventHandler(this.miEditUpdate_Click);
            // 
            // miEditCancel
            // 
            this.miEditCancel.Name = "miEditCancel";
            this.miEditCancel.Size = new System.Drawing.Size(116, 22);
            this.miEditCancel.Text = "&Anuluj";
            this.miEditCancel.Visible = false;
            this.miEditCancel.Click += new System.EventHandler(this.miEditCancel_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(113, 6);
            // 
            // miEditDelete
            // 
            this.miEditDelete.Name = "miEditDelete";
            this.miEditDelete.Size = new System.Drawing.Size(116, 22);
            this.miEditDelete.Text = "&Usuń";
            this.miEditDelete.Click += new System.EventHandler(this.miEditDelete_Click);
            // 
            // pnlLeftBottom
            // 
            this.pnlLeftBottom.Controls.Add(this.chBoxEditor);
            this.pnlLeftBottom.Controls.Add(this.chBoxViewer);
            this.pnlLeftBottom.Controls.Add(this.btnCancel);
            this.pnlLeftBottom.Controls.Add(this.btnUpdate);
            this.pnlLeftBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlLeftBottom.Location = new System.Drawing.Point(0, 383);
            this.pnlLeftBottom.Name = "pnlLeftBottom";
            this.pnlLeftBottom.Size = new System.Drawing.Size(632, 36);
            this.pnlLeftBottom.TabIndex = 6;
            // 
            // chBoxEditor
            // 
            this.chBoxEditor.Appearance = System.Windows.Forms.Appearance.Button;
            this.chBoxEditor.Location = new System.Drawing.Point(88, 4);
            this.chBoxEditor.Name = "chBoxEditor";
            this.chBoxEditor.Size = new System.Drawing.Size(72, 24);
            this.chBoxEditor.TabIndex = 5;
            this.chBoxEditor.Text = "Edycja";
            this.chBoxEditor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chBoxEditor.Visible = false;
            this.chBoxEditor.Click += new System.EventHandler(this.chBoxItem_Click);
            // 
            // chBoxViewer
            // 
            this.chBoxViewer.Appearance = System.Windows.Forms.Appearance.Button;
            this.chBoxViewer.Location = new System.Drawing.Point(8, 4);
            this.chBoxViewer.Name = "chBoxViewer";
            this.chBoxViewer.Size = new System.Drawing.Size(72, 24);
            this.chBoxViewer.TabIndex = 4;
            this.chBoxViewer.Text = "Podgląd";
            this.chBoxViewer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chBoxViewer.Visible = false;
            this.chBoxViewer.Click += new System.EventHandler(this.chBoxItem_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(544, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Anuluj";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.Location = new System.Drawing.Point(456, 4);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(80, 24);
            this.btnUpdate.TabIndex = 7;
            this.btnUpdate.Text = "Zapisz";
            this.btnUpdate.Visible = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // msgBoxDlg
            // 
            this.msgBoxDlg.OwnerForm = null;
            this.msgBoxDlg.Title = "";
            // 
            // panelDetail
            // 
            this.panelDetail.Controls.Add(this.groupAreaEditor);
            this.panelDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDetail.Location = new System.Drawing.Point(232, 0);
            this.panelDetail.Name = "panelDetail";
            this.panelDetail.Size = new System.Drawing.Size(400, 383);
            this.panelDetail.TabIndex = 9;
            // 
            // groupAreaEditor
            // 
            this.groupAreaEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupAreaEditor.Location = new System.Drawing.Point(0, 0);
            this.groupAreaEditor.Name = "groupAreaEditor";
            this.groupAreaEditor.ReadOnly = true;
            this.groupAreaEditor.Size = new System.Drawing.Size(400, 383);
            this.groupAreaEditor.TabIndex = 8;
            // 
            // splAdrFilteredList
            // 
            this.splAdrFilteredList.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splAdrFilteredList.Location = new System.Drawing.Point(232, 0);
            this.splAdrFilteredList.MinSize = 220;
            this.splAdrFilteredList.Name = "splAdrFilteredList";
            this.splAdrFilteredList.Size = new System.Drawing.Size(4, 383);
            this.splAdrFilteredList.TabIndex = 12;
            this.splAdrFilteredList.TabStop = false;
            // 
            // FormGroupAreaList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 419);
            this.Controls.Add(this.splAdrFilteredList);
            this.Controls.Add(this.panelDetail);
            this.Controls.Add(this.pnlLeft);
            this.Controls.Add(this.pnlLeftBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormGroupAreaList";
            this.ShowIcon = false;
            this.Text = "Grupy powierzchni";
            this.Load += new System.EventHandler(this.GroupAreaList_Load);
            this.pnlLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tdbgGroupAreaList)).EndInit();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.pnlLeftBottom.ResumeLayout(false);
            this.panelDetail.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Panel pnlLeftBottom;
        private System.Windows.Forms.CheckBox chBoxEditor;
        private System.Windows.Forms.CheckBox chBoxViewer;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnUpdate;
        private TalvaVo.Windows.Components.MessageBoxDialog msgBoxDlg;
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid tdbgGroupAreaList;
        private TalvaVo.ForesTax.TaxDescription.Controls.GroupAreaEditor groupAreaEditor;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem miEdit;
        private System.Windows.Forms.ToolStripMenuItem miEditAdd;
        private System.Windows.Forms.ToolStripMenuItem miEditDelete;
        private System.Windows.Forms.ToolStripMenuItem miEditEdit;
        private System.Windows.Forms.ToolStripMenuItem miEditUpdate;
        private System.Windows.Forms.ToolStripMenuItem miEditCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.Panel panelDetail;
        private System.Windows.Forms.Splitter splAdrFilteredList;
    }
}
