namespace TalvaVo.ForesTax.TaxDescription.Controls {
    partial class TaxDescMeasureAreaData {

        #region Windows Form Designer generated code

        /// <summary> 
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować 
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaxDescMeasureAreaData));
            C1.Win.C1TrueDBGrid.Style style1 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style2 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style3 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style4 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style5 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style6 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style7 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style8 = new C1.Win.C1TrueDBGrid.Style();
            this.trueGridArodMeasureAreaData = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.dViewArodMeasureAreaData = new System.Data.DataView();
            this.dTabArodMeasureAreaData = new System.Data.DataTable();
            this.dcArodesIntNum = new System.Data.DataColumn();
            this.dcAreaId = new System.Data.DataColumn();
            this.dcSpeciesCd = new System.Data.DataColumn();
            this.dcAreaOrderId = new System.Data.DataColumn();
            this.dcHeight = new System.Data.DataColumn();
            this.dcQty = new System.Data.DataColumn();
            this.dcVolume = new System.Data.DataColumn();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblAreaOrderNr = new System.Windows.Forms.Label();
            this.btnUsun = new System.Windows.Forms.Button();
            this.m_SpeciesDictView = new System.Data.DataView();
            this.speciesDictTrueDBDropdown = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            ((System.ComponentModel.ISupportInitialize)(this.trueGridArodMeasureAreaData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewArodMeasureAreaData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabArodMeasureAreaData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SpeciesDictView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.speciesDictTrueDBDropdown)).BeginInit();
            this.SuspendLayout();
            // 
            // trueGridArodMeasureAreaData
            // 
            this.trueGridArodMeasureAreaData.AllowAddNew = true;
            this.trueGridArodMeasureAreaData.AllowColMove = false;
            this.trueGridArodMeasureAreaData.AllowColSelect = false;
            this.trueGridArodMeasureAreaData.AllowDelete = true;
            this.trueGridArodMeasureAreaData.AllowFilter = false;
            this.trueGridArodMeasureAreaData.AllowSort = false;
            this.trueGridArodMeasureAreaData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.trueGridArodMeasureAreaData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trueGridArodMeasureAreaData.ColumnFooters = true;
            this.trueGridArodMeasureAreaData.DataSource = this.dViewArodMeasureAreaData;
            this.trueGridArodMeasureAreaData.ExtendRightColumn = true;
            this.trueGridArodMeasureAreaData.FetchRowStyles = true;
            this.trueGridArodMeasureAreaData.GroupByCaption = "Drag a column header here to group by that column";
            this.trueGridArodMeasureAreaData.Images.Add(((System.Drawing.Image)(resources.GetObject("trueGridArodMeasureAreaData.Images"))));
            this.trueGridArodMeasureAreaData.Location = new System.Drawing.Point(3, 35);
            this.trueGridArodMeasureAreaData.Name = "trueGridArodMeasureAreaData";
            this.trueGridArodMeasureAreaData.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.trueGridArodMeasureAreaData.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.trueGridArodMeasureAreaData.PreviewInfo.ZoomFactor = 75;
            this.trueGridArodMeasureAreaData.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("trueGridArodMeasureAreaData.PrintInfo.PageSettings")));
            this.trueGridArodMeasureAreaData.Size = new System.Drawing.Size(400, 122);
            this.trueGridArodMeasureAreaData.TabIndex = 1;
            this.trueGridArodMeasureAreaData.TabStop = false;
            this.trueGridArodMeasureAreaData.Text = "c1TrueDBGrid1";
            this.trueGridArodMeasureAreaData.WrapCellPointer = true;
            this.trueGridArodMeasureAreaData.AfterColEdit += new C1.Win.C1TrueDBGrid.ColEventHandler(this.trueGridArodMeasureAreaData_AfterColEdit);
            this.trueGridArodMeasureAreaData.BeforeInsert += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridArodMeasureAreaData_BeforeInsert);
            this.trueGridArodMeasureAreaData.BeforeColUpdate += new C1.Win.C1TrueDBGrid.BeforeColUpdateEventHandler(this.trueGridArodMeasureAreaData_BeforeColUpdate);
            this.trueGridArodMeasureAreaData.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridArodMeasureAreaData_BeforeUpdate);
            this.trueGridArodMeasureAreaData.AfterDelete += new System.EventHandler(this.trueGridArodMeasureAreaData_AfterDelete);
            this.trueGridArodMeasureAreaData.PropBag = resources.GetString("trueGridArodMeasureAreaData.PropBag");
            // 
            // dViewArodMeasureAreaData
            // 
            this.dViewArodMeasureAreaData.Sort = "ARODES_INT_NUM, AREA_ORDER_NR, SPECIES_CD, HEIGHT";
            this.dViewArodMeasureAreaData.Table = this.dTabArodMeasureAreaData;
            // 
            // dTabArodMeasureAreaData
            // 
            this.dTabArodMeasureAreaData.Columns.AddRange(new System.Data.DataColumn[] {
            this.dcArodesIntNum,
            this.dcAreaId,
            this.dcSpeciesCd,
            this.dcAreaOrderId,
            this.dcHeight,
            this.dcQty,
            this.dcVolume});
            this.dTabArodMeasureAreaData.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "ARODES_INT_NUM",
                        "SPECIES_CD",
                        "AREA_ID",
                        "HEIGHT"}, true)});
            this.dTabArodMeasureAreaData.PrimaryKey = new System.Data.DataColumn[] {
        this.dcArodesIntNum,
        this.dcSpeciesCd,
        this.dcAreaId,
        this.dcHeight};
            this.dTabArodMeasureAreaData.TableName = "F_AROD_MEASURE_DATA";
            // 
            // dcArodesIntNum
            // 
            this.dcArodesIntNum.AllowDBNull = false;
            this.dcArodesIntNum.ColumnName = "ARODES_INT_NUM";
            this.dcArodesIntNum.DataType = typeof(int);
            // 
            // dcAreaId
            // 
            this.dcAreaId.AllowDBNull = false;
            this.dcAreaId.ColumnName = "AREA_ID";
            this.dcAreaId.DataType = typeof(int);
            // 
            // dcSpeciesCd
            // 
            this.dcSpeciesCd.AllowDBNull = false;
            this.dcSpeciesCd.ColumnName = "SPECIES_CD";
            // 
            // dcAreaOrderId
            // 
            this.dcAreaOrderId.ColumnName = "AREA_ORDER_NR";
            this.dcAreaOrderId.DataType = typeof(int);
            // 
            // dcHeight
            // 
            this.dcHeight.AllowDBNull = false;
            this.dcHeight.ColumnName = "HEIGHT";
            this.dcHeight.DataType = typeof(double);
            // 
            // dcQty
            // 
            this.dcQty.ColumnName = "QTY";
            this.dcQty.DataType = typeof(int);
            // 
            // dcVolume
            // 
            this.dcVolume.ColumnName = "VOLUME";
            this.dcVolume.DataType = typeof(double);
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(409, 23);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "Powierzchnia próbna relaskopowa";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAreaOrderNr
            // 
            this.lblAreaOrderNr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblAreaOrderNr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblAreaOrderNr.Location = new System.Drawing.Point(3, 3);
            this.lblAreaOrderNr.Name = "lblAreaOrderNr";
            this.lblAreaOrderNr.Size = new System.Drawing.Size(37, 25);
            this.lblAreaOrderNr.TabIndex = 3;
            this.lblAreaOrderNr.Text = "1";
            this.lblAreaOrderNr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnUsun
            // 
            this.btnUsun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUsun.AutoSize = true;
            this.btnUsun.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUsun.Location = new System.Drawing.Point(341, 3);
            this.btnUsun.Name = "btnUsun";
            this.btnUsun.Size = new System.Drawing.Size(62, 25);
            this.btnUsun.TabIndex = 4;
            this.btnUsun.Text = "Wyczyść";
            this.btnUsun.UseVisualStyleBackColor = true;
            this.btnUsun.Visible = false;
            this.btnUsun.Click += new System.EventHandler(this.btnUsun_Click);
            // 
            // m_SpeciesDictView
            // 
            this.m_SpeciesDictView.AllowDelete = false;
            this.m_SpeciesDictView.AllowEdit = false;
            this.m_SpeciesDictView.AllowNew = false;
            // 
            // speciesDictTrueDBDropdown
            // 
            this.speciesDictTrueDBDropdown.AllowColMove = false;
            this.speciesDictTrueDBDropdown.AllowColSelect = false;
            this.speciesDictTrueDBDropdown.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.speciesDictTrueDBDropdown.AllowSort = false;
            this.speciesDictTrueDBDropdown.AlternatingRows = false;
            this.speciesDictTrueDBDropdown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.speciesDictTrueDBDropdown.CaptionHeight = 17;
            this.speciesDictTrueDBDropdown.CaptionStyle = style1;
            this.speciesDictTrueDBDropdown.ColumnCaptionHeight = 17;
            this.speciesDictTrueDBDropdown.ColumnFooterHeight = 17;
            this.speciesDictTrueDBDropdown.ColumnHeaders = false;
            this.speciesDictTrueDBDropdown.DataField = "FOREST_PEC_CD";
            this.speciesDictTrueDBDropdown.EvenRowStyle = style2;
            this.speciesDictTrueDBDropdown.ExtendRightColumn = true;
            this.speciesDictTrueDBDropdown.FetchRowStyles = false;
            this.speciesDictTrueDBDropdown.FooterStyle = style3;
            this.speciesDictTrueDBDropdown.HeadingStyle = style4;
            this.speciesDictTrueDBDropdown.HighLightRowStyle = style5;
            this.speciesDictTrueDBDropdown.Images.Add(((System.Drawing.Image)(resources.GetObject("speciesDictTrueDBDropdown.Images"))));
            this.speciesDictTrueDBDropdown.Location = new System.Drawing.Point(72, 53);
            this.speciesDictTrueDBDropdown.Name = "speciesDictTrueDBDropdown";
            this.speciesDictTrueDBDropdown.OddRowStyle = style6;
            this.speciesDictTrueDBDropdown.RecordSelectorStyle = style7;
            this.speciesDictTrueDBDropdown.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.speciesDictTrueDBDropdown.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.speciesDictTrueDBDropdown.RowHeight = 15;
            this.speciesDictTrueDBDropdown.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.speciesDictTrueDBDropdown.ScrollTips = true;
            this.speciesDictTrueDBDropdown.Size = new System.Drawing.Size(264, 104);
            this.speciesDictTrueDBDropdown.Style = style8;
            this.speciesDictTrueDBDropdown.TabIndex = 23;
            this.speciesDictTrueDBDropdown.TabStop = false;
            this.speciesDictTrueDBDropdown.Text = "c1TrueDBDropdown1";
            this.speciesDictTrueDBDropdown.Visible = false;
            this.speciesDictTrueDBDropdown.PropBag = resources.GetString("speciesDictTrueDBDropdown.PropBag");
            // 
            // TaxDescMeasureAreaData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.speciesDictTrueDBDropdown);
            this.Controls.Add(this.btnUsun);
            this.Controls.Add(this.lblAreaOrderNr);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.trueGridArodMeasureAreaData);
            this.Name = "TaxDescMeasureAreaData";
            this.Size = new System.Drawing.Size(409, 166);
            ((System.ComponentModel.ISupportInitialize)(this.trueGridArodMeasureAreaData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dViewArodMeasureAreaData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dTabArodMeasureAreaData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SpeciesDictView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.speciesDictTrueDBDropdown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
