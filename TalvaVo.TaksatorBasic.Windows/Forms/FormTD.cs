/*
 * Edits a table of environment conditions, each made of a site type, moisture and degradation code
 * plus a ranked list of tree species codes, and copies those species as goals onto subareas whose
 * codes match. The constructor loads F_ENV_CONDITION into dataTable and builds each row's species
 * text from F_FOREST_OBJECTIVE, so the main grid shows the list as one space-separated string in
 * column 1. That column is edited in a hidden popup grid holding one species per row: opening it
 * splits the cell text into rows, and closing it joins them back. Grid events raise the changed
 * flag, which SaveData reads when the save-and-close button rebuilds both tables in one
 * transaction. The two copy buttons run WriteToSub, which works from the stored tables and not
 * from unsaved grid edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Text;
using TalvaVo.DBManager;
using TalvaVo.Logging;

namespace TalvaVo.TaksatorBasic.Windows.Forms
{
    /// <summary>
    /// Dialog holding the main conditions grid, the species popup editor and four drop-downs: one
    /// for species codes and three for the condition codes.
    /// </summary>
    public class FormTD : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Main grid bound to dataTable. Its columns 0 to 4 are the condition number, species text,
        /// site type, moisture and degradation code.
        /// </summary>
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid c1TrueDBGrid1;
        private System.Windows.Forms.Panel panel;
        /// <summary>
        /// Popup species editor shown over column 1 of the main grid. It is bound to
        /// dViewSiteTypeArodGoal and holds one species code per row in column 0.
        /// </summary>
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid trueGridSiteTypeArodGoal;
        private TalvaVo.DBManager.IDBMBaseManager baseManager;
        /// <summary>
        /// Species drop-down for column 0 of the popup editor, bound to dViewSpecies.
        /// </summary>
        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown trueCboSiteTypeArodGoalDict;
        /// <summary>
        /// Drop-downs for main grid columns 2, 3 and 4. replaceNumber reads their DataView sources
        /// to turn typed numbers into codes.
        /// </summary>
        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown tddSiteType;
        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown tddMoisture;
        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown tddDegradation;
        private System.Windows.Forms.Button btnWydzOverwrite;
        private System.Windows.Forms.Button btnWydzNOverwrite;
        /// <summary>
        /// Set by the main grid's insert, update, delete and edit events and by the shared
        /// AfterColEdit handler. Nothing here clears it, so once it is set every later SaveData
        /// call rewrites the tables.
        /// </summary>
        private bool changed = false;
        private System.Windows.Forms.Button btnZamknij;
        /// <summary>
        /// Wraps the main grid and is used only to find the screen position of the column 1 cell
        /// that the popup covers.
        /// </summary>
        private TalvaVo.ComponentOne.Windows.TrueGridUtils trueGridSubareaDescUtils;
        /// <summary>
        /// Conditions loaded by the constructor and edited through the main grid. SaveData writes
        /// it back by column index.
        /// </summary>
        private DataTable dataTable;
        /// <summary>
        /// Working rows of the popup editor, with one SPECIES_CD column. They are cleared and
        /// refilled each time the popup opens.
        /// </summary>
        private DataTable dTabSiteTypeArodGoal;
        private DataView dViewSiteTypeArodGoal;
        /// <summary>
        /// Species dictionary used for the popup drop-down and for code checks through
        /// dViewSpecies.Find.
        /// </summary>
        private DataTable dTabSpecies;
        private DataView dViewSpecies;
        /// <summary>
        /// Code dictionaries behind the three drop-downs, each with code, name and number columns.
        /// </summary>
        private DataTable dTabSiteType;
        private DataView dViewSiteType;
        private DataTable dTabMoisture;
        private DataView dViewMoisture;
        private DataTable dTabDegradation;
        private DataView dViewDegradation;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTD));
            C1.Win.C1TrueDBGrid.Style style8 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style9 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style10 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style11 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style12 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style13 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style14 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style15 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style16 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style17 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style18 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style19 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style20 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style21 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style22 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style23 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style24 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style25 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style26 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style27 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style28 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style29 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style30 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style31 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style32 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style33 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style34 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style35 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style36 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style37 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style38 = new C1.Win.C1TrueDBGrid.Style();
            C1.Win.C1TrueDBGrid.Style style39 = new C1.Win.C1TrueDBGrid.Style();
            this.c1TrueDBGrid1 = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.panel = new System.Windows.Forms.Panel();
            this.btnZamknij = new System.Windows.Forms.Button();
            this.btnWydzNOverwrite = new System.Windows.Forms.Button();
            this.btnWydzOverwrite = new System.Windows.Forms.Button();
            this.trueCboSiteTypeArodGoalDict = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            this.trueGridSiteTypeArodGoal = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.tddSiteType = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            this.tddMoisture = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            this.tddDegradation = new C1.Win.C1TrueDBGrid.C1TrueDBDropdown();
            ((System.ComponentModel.ISupportInitialize)(this.c1TrueDBGrid1)).BeginInit();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trueCboSiteTypeArodGoalDict)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trueGridSiteTypeArodGoal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tddSiteType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tddMoisture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tddDegradation)).BeginInit();
            this.SuspendLayout();
            // 
            // c1TrueDBGrid1
            // 
            this.c1TrueDBGrid1.AllowAddNew = true;
            this.c1TrueDBGrid1.AllowDelete = true;
            this.c1TrueDBGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1TrueDBGrid1.ExtendRightColumn = true;
            this.c1TrueDBGrid1.GroupByCaption = "Drag a column header here to group by that column";
            this.c1TrueDBGrid1.Images.Add(((System.Drawing.Image)(resources.GetObject("c1TrueDBGrid1.Images"))));
            this.c1TrueDBGrid1.Location = new System.Drawing.Point(0, 0);
            this.c1TrueDBGrid1.MarqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightCell;
            this.c1TrueDBGrid1.Name = "c1TrueDBGrid1";
            this.c1TrueDBGrid1.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.c1TrueDBGrid1.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.c1TrueDBGrid1.PreviewInfo.ZoomFactor = 75;
            this.c1TrueDBGrid1.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("c1TrueDBGrid1.PrintInfo.PageSettings")));
            this.c1TrueDBGrid1.Size = new System.Drawing.Size(580, 283);
            this.c1TrueDBGrid1.TabIndex = 7;
            this.c1TrueDBGrid1.Text = "c1TrueDBGrid1";
            this.c1TrueDBGrid1.PropBag = resources.GetString("c1TrueDBGrid1.PropBag");
            this.c1TrueDBGrid1.AfterColEdit += new C1.Win.C1TrueDBGrid.ColEventHandler(this.c1TrueDBGrid1_AfterColEdit);
            this.c1TrueDBGrid1.Leave += new System.EventHandler(this.c1TrueDBGrid1_Leave);
            this.c1TrueDBGrid1.ButtonClick += new C1.Win.C1TrueDBGrid.ColEventHandler(this.c1TrueDBGrid1_ButtonClick);
            this.c1TrueDBGrid1.BeforeInsert += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.c1TrueDBGrid1_BeforeInsert);
            this.c1TrueDBGrid1.BeforeRowColChange += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.c1TrueDBGrid1_BeforeRowColChange);
            this.c1TrueDBGrid1.BeforeColUpdate += new C1.Win.C1TrueDBGrid.BeforeColUpdateEventHandler(this.c1TrueDBGrid1_BeforeColUpdate);
            this.c1TrueDBGrid1.BeforeUpdate += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.c1TrueDBGrid1_BeforeUpdate);
            this.c1TrueDBGrid1.BeforeDelete += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.c1TrueDBGrid1_BeforeDelete_1);
            this.c1TrueDBGrid1.AfterDelete += new EventHandler(this.c1TrueDBGrid1_AfterDelete);
            this.c1TrueDBGrid1.AfterUpdate += new EventHandler(this.c1TrueDBGrid1_AfterUpdate);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.btnZamknij);
            this.panel.Controls.Add(this.btnWydzNOverwrite);
            this.panel.Controls.Add(this.btnWydzOverwrite);
            this.panel.Controls.Add(this.trueCboSiteTypeArodGoalDict);
            this.panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel.Location = new System.Drawing.Point(0, 283);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(580, 85);
            this.panel.TabIndex = 8;
            // 
            // btnZamknij
            // 
            this.btnZamknij.Location = new System.Drawing.Point(475, 51);
            this.btnZamknij.Name = "btnZamknij";
            this.btnZamknij.Size = new System.Drawing.Size(93, 25);
            this.btnZamknij.TabIndex = 20;
            this.btnZamknij.Text = "Zapisz i zamknij";
            this.btnZamknij.UseVisualStyleBackColor = true;
            this.btnZamknij.Click += new System.EventHandler(this.btnZamknij_Click);
            // 
            // btnWydzNOverwrite
            // 
            this.btnWydzNOverwrite.Location = new System.Drawing.Point(3, 46);
            this.btnWydzNOverwrite.Name = "btnWydzNOverwrite";
            this.btnWydzNOverwrite.Size = new System.Drawing.Size(228, 25);
            this.btnWydzNOverwrite.TabIndex = 19;
            this.btnWydzNOverwrite.Text = "&Przepisz do wydzieleń (bez nadpisywania)";
            this.btnWydzNOverwrite.UseVisualStyleBackColor = true;
            this.btnWydzNOverwrite.Click += new System.EventHandler(this.btnWydzNOverwrite_Click);
            // 
            // btnWydzOverwrite
            // 
            this.btnWydzOverwrite.Location = new System.Drawing.Point(3, 15);
            this.btnWydzOverwrite.Name = "btnWydzOverwrite";
            this.btnWydzOverwrite.Size = new System.Drawing.Size(228, 25);
            this.btnWydzOverwrite.TabIndex = 18;
            this.btnWydzOverwrite.Text = "&Przepisz do wydzieleń (z nadpisywaniem)";
            this.btnWydzOverwrite.UseVisualStyleBackColor = true;
            this.btnWydzOverwrite.Click += new System.EventHandler(this.btnWydzOverwrite_Click);
            // 
            // trueCboSiteTypeArodGoalDict
            // 
            this.trueCboSiteTypeArodGoalDict.AllowColMove = false;
            this.trueCboSiteTypeArodGoalDict.AllowColSelect = false;
            this.trueCboSiteTypeArodGoalDict.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.trueCboSiteTypeArodGoalDict.AllowSort = false;
            this.trueCboSiteTypeArodGoalDict.AlternatingRows = false;
            this.trueCboSiteTypeArodGoalDict.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trueCboSiteTypeArodGoalDict.CaptionStyle = style8;
            this.trueCboSiteTypeArodGoalDict.ColumnCaptionHeight = 17;
            this.trueCboSiteTypeArodGoalDict.ColumnFooterHeight = 17;
            this.trueCboSiteTypeArodGoalDict.ColumnHeaders = false;
            this.trueCboSiteTypeArodGoalDict.DataField = "SPECIES_CD";
            this.trueCboSiteTypeArodGoalDict.EvenRowStyle = style9;
            this.trueCboSiteTypeArodGoalDict.ExtendRightColumn = true;
            this.trueCboSiteTypeArodGoalDict.FetchRowStyles = false;
            this.trueCboSiteTypeArodGoalDict.FooterStyle = style10;
            this.trueCboSiteTypeArodGoalDict.HeadingStyle = style11;
            this.trueCboSiteTypeArodGoalDict.HighLightRowStyle = style12;
            this.trueCboSiteTypeArodGoalDict.Images.Add(((System.Drawing.Image)(resources.GetObject("trueCboSiteTypeArodGoalDict.Images"))));
            this.trueCboSiteTypeArodGoalDict.Location = new System.Drawing.Point(-22, -28);
            this.trueCboSiteTypeArodGoalDict.Name = "trueCboSiteTypeArodGoalDict";
            this.trueCboSiteTypeArodGoalDict.OddRowStyle = style13;
            this.trueCboSiteTypeArodGoalDict.RecordSelectorStyle = style14;
            this.trueCboSiteTypeArodGoalDict.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.trueCboSiteTypeArodGoalDict.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.trueCboSiteTypeArodGoalDict.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.trueCboSiteTypeArodGoalDict.ScrollTips = false;
            this.trueCboSiteTypeArodGoalDict.Size = new System.Drawing.Size(264, 104);
            this.trueCboSiteTypeArodGoalDict.Style = style15;
            this.trueCboSiteTypeArodGoalDict.TabIndex = 16;
            this.trueCboSiteTypeArodGoalDict.TabStop = false;
            this.trueCboSiteTypeArodGoalDict.Text = "c1TrueDBDropdown1";
            this.trueCboSiteTypeArodGoalDict.Visible = false;
            this.trueCboSiteTypeArodGoalDict.PropBag = resources.GetString("trueCboSiteTypeArodGoalDict.PropBag");
            // 
            // trueGridSiteTypeArodGoal
            // 
            this.trueGridSiteTypeArodGoal.AllowAddNew = true;
            this.trueGridSiteTypeArodGoal.AllowColMove = false;
            this.trueGridSiteTypeArodGoal.AllowColSelect = false;
            this.trueGridSiteTypeArodGoal.AllowDelete = true;
            this.trueGridSiteTypeArodGoal.AllowFilter = false;
            this.trueGridSiteTypeArodGoal.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.trueGridSiteTypeArodGoal.AllowSort = false;
            this.trueGridSiteTypeArodGoal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trueGridSiteTypeArodGoal.ExtendRightColumn = true;
            this.trueGridSiteTypeArodGoal.GroupByCaption = "Drag a column header here to group by that column";
            this.trueGridSiteTypeArodGoal.Images.Add(((System.Drawing.Image)(resources.GetObject("trueGridSiteTypeArodGoal.Images"))));
            this.trueGridSiteTypeArodGoal.Location = new System.Drawing.Point(84, 134);
            this.trueGridSiteTypeArodGoal.Name = "trueGridSiteTypeArodGoal";
            this.trueGridSiteTypeArodGoal.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.trueGridSiteTypeArodGoal.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.trueGridSiteTypeArodGoal.PreviewInfo.ZoomFactor = 75;
            this.trueGridSiteTypeArodGoal.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("trueGridSiteTypeArodGoal.PrintInfo.PageSettings")));
            this.trueGridSiteTypeArodGoal.Size = new System.Drawing.Size(176, 93);
            this.trueGridSiteTypeArodGoal.TabIndex = 9;
            this.trueGridSiteTypeArodGoal.TabStop = false;
            this.trueGridSiteTypeArodGoal.Text = "c1TrueDBGrid1";
            this.trueGridSiteTypeArodGoal.Visible = false;
            this.trueGridSiteTypeArodGoal.WrapCellPointer = true;
            this.trueGridSiteTypeArodGoal.PropBag = resources.GetString("trueGridSiteTypeArodGoal.PropBag");
            this.trueGridSiteTypeArodGoal.AfterColEdit += new C1.Win.C1TrueDBGrid.ColEventHandler(this.c1TrueDBGrid1_AfterColEdit);
            this.trueGridSiteTypeArodGoal.Leave += new System.EventHandler(this.trueGridSiteTypeArodGoal_Leave);
            this.trueGridSiteTypeArodGoal.BeforeRowColChange += new C1.Win.C1TrueDBGrid.CancelEventHandler(this.trueGridSiteTypeArodGoal_BeforeRowColChange);
            this.trueGridSiteTypeArodGoal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trueGridSiteTypeArodGoal_KeyDown);
            this.trueGridSiteTypeArodGoal.Click += new System.EventHandler(this.trueGridSiteTypeArodGoal_Click);
            // 
            // tddSiteType
            // 
            this.tddSiteType.AllowColMove = false;
            this.tddSiteType.AllowColSelect = false;
            this.tddSiteType.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.tddSiteType.AllowSort = false;
            this.tddSiteType.AlternatingRows = false;
            this.tddSiteType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tddSiteType.CaptionStyle = style16;
            this.tddSiteType.ColumnCaptionHeight = 17;
            this.tddSiteType.ColumnFooterHeight = 17;
            this.tddSiteType.ColumnHeaders = false;
            this.tddSiteType.DataField = "SITE_TYPE_CD";
            this.tddSiteType.EvenRowStyle = style17;
            this.tddSiteType.ExtendRightColumn = true;
            this.tddSiteType.FetchRowStyles = false;
            this.tddSiteType.FooterStyle = style18;
            this.tddSiteType.HeadingStyle = style19;
            this.tddSiteType.HighLightRowStyle = style20;
            this.tddSiteType.Images.Add(((System.Drawing.Image)(resources.GetObject("tddSiteType.Images"))));
            this.tddSiteType.Location = new System.Drawing.Point(158, 84);
            this.tddSiteType.Name = "tddSiteType";
            this.tddSiteType.OddRowStyle = style21;
            this.tddSiteType.RecordSelectorStyle = style22;
            this.tddSiteType.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.tddSiteType.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.tddSiteType.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.tddSiteType.ScrollTips = false;
            this.tddSiteType.Size = new System.Drawing.Size(264, 104);
            this.tddSiteType.Style = style23;
            this.tddSiteType.TabIndex = 17;
            this.tddSiteType.TabStop = false;
            this.tddSiteType.Text = "tddSiteType";
            this.tddSiteType.Visible = false;
            this.tddSiteType.PropBag = resources.GetString("tddSiteType.PropBag");
            // 
            // tddMoisture
            // 
            this.tddMoisture.AllowColMove = false;
            this.tddMoisture.AllowColSelect = false;
            this.tddMoisture.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.tddMoisture.AllowSort = false;
            this.tddMoisture.AlternatingRows = false;
            this.tddMoisture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tddMoisture.CaptionStyle = style24;
            this.tddMoisture.ColumnCaptionHeight = 17;
            this.tddMoisture.ColumnFooterHeight = 17;
            this.tddMoisture.ColumnHeaders = false;
            this.tddMoisture.DataField = "MOISTURE_CD";
            this.tddMoisture.EvenRowStyle = style25;
            this.tddMoisture.ExtendRightColumn = true;
            this.tddMoisture.FetchRowStyles = false;
            this.tddMoisture.FooterStyle = style26;
            this.tddMoisture.HeadingStyle = style27;
            this.tddMoisture.HighLightRowStyle = style28;
            this.tddMoisture.Images.Add(((System.Drawing.Image)(resources.GetObject("tddMoisture.Images"))));
            this.tddMoisture.Location = new System.Drawing.Point(185, 99);
            this.tddMoisture.Name = "tddMoisture";
            this.tddMoisture.OddRowStyle = style29;
            this.tddMoisture.RecordSelectorStyle = style30;
            this.tddMoisture.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.tddMoisture.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.tddMoisture.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.tddMoisture.ScrollTips = false;
            this.tddMoisture.Size = new System.Drawing.Size(264, 104);
            this.tddMoisture.Style = style31;
            this.tddMoisture.TabIndex = 18;
            this.tddMoisture.TabStop = false;
            this.tddMoisture.Text = "c1TrueDBDropdown1";
            this.tddMoisture.Visible = false;
            this.tddMoisture.PropBag = resources.GetString("tddMoisture.PropBag");
            // 
            // tddDegradation
            // 
            this.tddDegradation.AllowColMove = false;
            this.tddDegradation.AllowColSelect = false;
            this.tddDegradation.AllowRowSizing = C1.Win.C1TrueDBGrid.RowSizingEnum.None;
            this.tddDegradation.AllowSort = false;
            this.tddDegradation.AlternatingRows = false;
            this.tddDegradation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tddDegradation.CaptionStyle = style32;
            this.tddDegradation.ColumnCaptionHeight = 17;
            this.tddDegradation.ColumnFooterHeight = 17;
            this.tddDegradation.ColumnHeaders = false;
            this.tddDegradation.DataField = "DEGRADATION_CD";
            this.tddDegradation.EvenRowStyle = style33;
            this.tddDegradation.ExtendRightColumn = true;
            this.tddDegradation.FetchRowStyles = false;
            this.tddDegradation.FooterStyle = style34;
            this.tddDegradation.HeadingStyle = style35;
            this.tddDegradation.HighLightRowStyle = style36;
            this.tddDegradation.Images.Add(((System.Drawing.Image)(resources.GetObject("tddDegradation.Images"))));
            this.tddDegradation.Location = new System.Drawing.Point(218, 114);
            this.tddDegradation.Name = "tddDegradation";
            this.tddDegradation.OddRowStyle = style37;
            this.tddDegradation.RecordSelectorStyle = style38;
            this.tddDegradation.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.tddDegradation.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
            this.tddDegradation.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.tddDegradation.ScrollTips = false;
            this.tddDegradation.Size = new System.Drawing.Size(264, 104);
            this.tddDegradation.Style = style39;
            this.tddDegradation.TabIndex = 19;
            this.tddDegradation.TabStop = false;
            this.tddDegradation.Text = "c1TrueDBDropdown1";
            this.tddDegradation.Visible = false;
            this.tddDegradation.PropBag = resources.GetString("tddDegradation.PropBag");
            // 
            // FormTD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 368);
            this.ControlBox = false;
            this.Controls.Add(this.tddDegradation);
            this.Controls.Add(this.tddMoisture);
            this.Controls.Add(this.tddSiteType);
            this.Controls.Add(this.trueGridSiteTypeArodGoal);
            this.Controls.Add(this.c1TrueDBGrid1);
            this.Controls.Add(this.panel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTD";
            this.Text = "Typu drzewostanu";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTD_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.c1TrueDBGrid1)).EndInit();
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trueCboSiteTypeArodGoalDict)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trueGridSiteTypeArodGoal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tddSiteType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tddMoisture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tddDegradation)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Main grid row stored when the popup opens and put back by HideSiteTypeArodGoal, so the
        /// joined species text lands on the row that was edited. It is -1 until the popup has
        /// opened once.
        /// </summary>
        private int tdRow = -1;

        /// <summary>
        /// Loads the conditions and dictionaries and wires up the grids. An exception at any step
        /// shows its message and skips the remaining steps, which leaves the later tables and
        /// bindings unset.
        /// </summary>
        public FormTD(IDBMBaseManager baseManager)
        {
            InitializeComponent();
            this.baseManager = baseManager;
            trueGridSubareaDescUtils = new TalvaVo.ComponentOne.Windows.TrueGridUtils(c1TrueDBGrid1);
            
            // Both tables are created before the try, so the main grid's table exists even when
            // the first query fails.
            dataTable = new DataTable();
            dTabSpecies = new DataTable();
            try
            {
                // TD_TEXT is a placeholder filled below. The column order is 0 CONDITION_NR, 1
                // species text, then 2-4 site type, moisture and degradation codes, and the form
                // relies on these indexes throughout.
                baseManager.Connection.Fill("SELECT CONDITION_NR, '--- ' AS TD_TEXT , SITE_TYPE_CD, MOISTURE_CD, DEGRADATION_CD FROM F_ENV_CONDITION ORDER BY CONDITION_NR", dataTable);
                // Each condition row runs one extra query through getGTD.
                for (int row = 0; row < dataTable.Rows.Count; row++)
                {
                    // The unbox requires the provider to return CONDITION_NR as Int32.
                    int conditionNr = (int)dataTable.Rows[row][0];
                    // Ranked species SO, DB, BK become "SO DB BK".
                    dataTable.Rows[row][1] = getGTD(conditionNr);
                }
                // The true argument keeps the columns laid out in the designer instead of
                // regenerating them from the table.
                c1TrueDBGrid1.SetDataBinding(dataTable, "", true);
                // The grid layout (the designer's PropBag) gave column 1 the species editor's
                // button and the code columns their drop-downs.
                c1TrueDBGrid1.Splits[0].DisplayColumns[1].Button = true;
                c1TrueDBGrid1.Columns[2].DropDown = tddSiteType;
                c1TrueDBGrid1.Columns[3].DropDown = tddMoisture;
                c1TrueDBGrid1.Columns[4].DropDown = tddDegradation;

                // Built in memory rather than queried. Its only column matches the popup grid's
                // single data field.
                dTabSiteTypeArodGoal = new DataTable();           
                dTabSiteTypeArodGoal.Columns.Add("SPECIES_CD");
                dTabSiteTypeArodGoal.Rows.Clear();
                dViewSiteTypeArodGoal = new DataView(dTabSiteTypeArodGoal);
                this.trueGridSiteTypeArodGoal.SetDataBinding(this.dViewSiteTypeArodGoal, String.Empty, true);

                //Combo
                baseManager.Connection.Fill("SELECT SPECIES_CD, SPECIES_NAME, BUL_SPECIES_NR FROM F_TREE_SPECIES WHERE BUL_SPECIES_NR IS NOT NULL ORDER BY SPECIES_CD", dTabSpecies);
                // Only species with BUL_SPECIES_NR are offered.
                dViewSpecies = new DataView(dTabSpecies);
                // The editors validate codes with DataView.Find, which searches the sort key, so
                // this sort must stay on SPECIES_CD.
                dViewSpecies.Sort = "SPECIES_CD";
                trueCboSiteTypeArodGoalDict.SetDataBinding(dViewSpecies, String.Empty, false);

                //ModalWindow
                //SITE_TYPE_CD                
                dTabSiteType = new DataTable();
                // Each dictionary is selected as code, name, number. replaceNumber depends on the
                // code being column 0 and the number column 2.
                baseManager.Connection.Fill("SELECT SITE_TYPE_CD, SITE_TYPE_NAME, SITE_TYPE_NR FROM F_SITE_TYPE_DIC ORDER BY SITE_TYPE_CD", dTabSiteType);
                // These views keep the query's code order and carry no sort. replaceNumber scans
                // their tables by index, not through Find.
                dViewSiteType = new DataView(dTabSiteType);
                this.tddSiteType.SetDataBinding(this.dViewSiteType, String.Empty, true);
                //MOISTURE_CD 
                dTabMoisture = new DataTable();
                baseManager.Connection.Fill("SELECT MOISTURE_CD, MOISTURE_NAME, MOISTURE_NR FROM F_MOISTENING_DIC ORDER BY MOISTURE_CD", dTabMoisture);
                dViewMoisture = new DataView(dTabMoisture);
                this.tddMoisture.SetDataBinding(this.dViewMoisture, String.Empty, true);
                //DEGRADATION_CD 
                dTabDegradation = new DataTable();
                baseManager.Connection.Fill("SELECT DEGRADATION_CD, DEGRADATION_NAME, DEGRADATION_NR FROM F_DEGRADATION_DIC ORDER BY DEGRADATION_CD", dTabDegradation);
                dViewDegradation = new DataView(dTabDegradation);
                this.tddDegradation.SetDataBinding(this.dViewDegradation, String.Empty, true);
            }
            catch (Exception ex)
            {
                // The constructor still returns after the message, with whatever was loaded before
                // the failure.
                MessageBox.Show(ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Joins the non-null species codes of a condition in rank order with single spaces.
        /// Returns "" when there are none or the query fails.
        /// </summary>
        private string getGTD(int conditionNr)
        {
            IDataReader dataReader = null;
            // Stays "" unless at least one non-null code is read.
            string gtd = "";
            try
            {
                // NumericToSql formats the number for the SQL text. The rows come ordered by
                // OBJ_RANK_ORDER, which sets the order of codes in the joined string.
                dataReader = baseManager.Connection.ExecuteReader(String.Format("SELECT SPECIES_CD FROM F_FOREST_OBJECTIVE WHERE CONDITION_NR = {0} ORDER BY OBJ_RANK_ORDER", baseManager.NumericToSql(conditionNr) ) );
                while (dataReader.Read())
                {
                    // Null codes are skipped and leave no empty slot between spaces: codes SO,
                    // null, DB give "SO DB".
                    if (!dataReader.IsDBNull(0))
                    {
                        // Trimming keeps padded codes from adding extra spaces to the joined text.
                        string spec = dataReader.GetString(0).Trim();
                        if (gtd.Length == 0)
                        {
                            gtd = spec;
                        }
                        else
                        {
                            gtd = gtd + " " + spec;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closed in finally, so the reader is released whether reading finished or threw.
                if (dataReader != null) dataReader.Close();
            }        
            return gtd;
        }

        /// <summary>
        /// Same query as getGTD, returned as a list in rank order.
        /// </summary>
        private List<string> getSpecList(int conditionNr)
        {
            IDataReader dataReader = null;
            // Empty when the condition has no objectives or the query fails. In the failure case
            // the error is only shown.
            List<string> retList = new List<string>();            
            try
            {
                dataReader = baseManager.Connection.ExecuteReader(String.Format("SELECT SPECIES_CD FROM F_FOREST_OBJECTIVE WHERE CONDITION_NR = {0} ORDER BY OBJ_RANK_ORDER", baseManager.NumericToSql(conditionNr)));
                while (dataReader.Read())
                {                    
                    // Each code is trimmed, as getGTD does when it builds its text.
                    string spec = dataReader.GetString(0).Trim();                    
                    retList.Add(spec);                    
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (dataReader != null) dataReader.Close();
            }
            return retList;
        }

        #region Opis powierzchni cd.

        /// <summary>
        /// Opens the species editor over column 1 of the current row, loaded from that cell's text
        /// split on spaces.
        /// </summary>
        private void ShowSiteTypeArodGoal(string sign)
        {            
            //Store selected position
            this.tdRow = c1TrueDBGrid1.Row;
            // The row stored above is restored by HideSiteTypeArodGoal once the popup closes.
            Point location = this.trueGridSubareaDescUtils.FindCellLocation(0, c1TrueDBGrid1.Row, 1);
            // FindCellLocation gives a point inside the grid. Adding Left moves it into form
            // coordinates. The grid is docked at the form's top, so only one row height is added,
            // which places the popup under the cell.
            location.X += c1TrueDBGrid1.Left;
            location.Y += c1TrueDBGrid1.RowHeight;
            // This is read before focus leaves the grid. On the add-new row the editor starts
            // empty.
            C1.Win.C1TrueDBGrid.AddNewModeEnum savedAddNewMode = c1TrueDBGrid1.AddNewMode;
            //Pop window
            this.trueGridSiteTypeArodGoal.Location = location;
            // Focus moves to the popup here. That raises Leave on the main grid, and
            // c1TrueDBGrid1_Leave commits its pending edit into dataTable.
            this.trueGridSiteTypeArodGoal.Show();
            this.trueGridSiteTypeArodGoal.Focus();
            this.trueGridSiteTypeArodGoal.Select();
            if (sign.Length > 0)
            {
                // The keystroke is sent after the popup has focus, so it starts an edit there.
                System.Windows.Forms.SendKeys.Send(sign);
            }
            // Clearing first means rows from an earlier opening never carry over.
            this.dTabSiteTypeArodGoal.Clear();
            if (savedAddNewMode != C1.Win.C1TrueDBGrid.AddNewModeEnum.AddNewCurrent)
            {
                string siteTypeArodGoal = c1TrueDBGrid1.Columns[1].Text.Trim();
                // Splitting on single spaces keeps empty tokens. "SO DB" gives two rows, and an
                // empty cell on an existing row gives one blank row.
                string[] tableItems = siteTypeArodGoal.Split(new char[] { ' ' });                
                for (int i = 0; i < tableItems.Length; i++)
                {
                    string[] t = new string[] { tableItems[i] };
                    this.dTabSiteTypeArodGoal.Rows.Add(t);
                }
            }
            // Rebinding refreshes the popup with the rows just added.
            this.trueGridSiteTypeArodGoal.Rebind(true);
            // The drop-down is attached after the rebind, so column 0 of the rebuilt layout uses
            // the species list.
            this.trueGridSiteTypeArodGoal.Columns[0].DropDown = this.trueCboSiteTypeArodGoalDict;
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            this.WriteToSub(false);
        }

        private void c1TrueDBGrid1_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
        {
            // Any committed cell change in the main grid marks the data for saving.
            this.changed = true;
        }

        private void c1TrueDBGrid1_ButtonClick(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            // Only column 1 carries a button, set in the constructor. It opens the popup with no
            // keystroke.
            if (e.ColIndex == 1 ) 
            {
                this.ShowSiteTypeArodGoal(string.Empty);
            }
        }

        /// <summary>
        /// Commits the pending cell edit into dTabSiteTypeArodGoal before its rows are joined back
        /// into column 1. If the popup is already hidden, for example when Leave follows an Enter
        /// that closed it, only the row is restored.
        /// </summary>
        private void HideSiteTypeArodGoal(bool goToSubareaDesc)
        {
            //Restore selected position
            this.c1TrueDBGrid1.Row = this.tdRow;
            // When the popup is already hidden, there is nothing to commit or rebuild.
            if (this.trueGridSiteTypeArodGoal.Visible)
            {
                if (this.trueGridSiteTypeArodGoal.DataChanged)
                {
                    // UpdateData writes the cell being edited into dTabSiteTypeArodGoal, so
                    // RefreshArodGoalDesc reads the value the user typed.
                    this.trueGridSiteTypeArodGoal.UpdateData();
                    if (this.trueGridSiteTypeArodGoal.DataChanged)
                    {
                        trueGridSiteTypeArodGoal.DataChanged = false;
                    }
                }
                // Keyboard closes pass true and return focus to column 1. The Leave path passes
                // false, because focus is already moving elsewhere.
                if (goToSubareaDesc)
                {
                    this.c1TrueDBGrid1.Select();
                    this.c1TrueDBGrid1.Col = 1;
                }
                // The popup is hidden before the text is rebuilt. RefreshArodGoalDesc writes into
                // the main grid's current row, which was restored at the top of this method.
                this.trueGridSiteTypeArodGoal.Hide();
                this.RefreshArodGoalDesc();
            }
        }

        private void RefreshArodGoalDesc()
        {
            // Deleted rows stay in Rows until accepted, and reading them throws, so this must run
            // before the loop.
            dTabSiteTypeArodGoal.AcceptChanges();
            DataRowCollection drc = dTabSiteTypeArodGoal.Rows;
            string arodGoalDesc = string.Empty;
            // Rows are joined in table order, and that order becomes the rank order SaveData
            // stores.
            for (int i = 0; i < drc.Count; i++)
            {
                if (i > 0)
                {
                    arodGoalDesc += " ";
                }
                // A null row gives "" from ToString but still adds a separator, so rows SO, null,
                // DB give "SO  DB" with two spaces.
                arodGoalDesc += drc[i][0].ToString();
            }
            // Rows SO and DB give "SO DB"; an empty list gives "".
            c1TrueDBGrid1.Columns[1].Value = arodGoalDesc;
        }

        private void trueGridSiteTypeArodGoal_Click(object sender, System.EventArgs e)
        {

        }

        private void c1TrueDBGrid1_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            // Shared by both grids, because the designer wires the popup's AfterColEdit here too.
            // The popup's only column has index 0, so for the popup only the flag is set.
            this.changed = true;
            // Columns above 1 are the code columns. A typed number becomes its code and a blank
            // becomes null.
            if (e.ColIndex > 1)
            {
                // replaceNumber runs first, so a typed number has already become a code when the
                // blank check below reads the value.
                this.replaceNumber((C1.Win.C1TrueDBGrid.C1TrueDBGrid)sender, e.ColIndex);

                object curValue = e.Column.DataColumn.Value;
                if (curValue != System.DBNull.Value)
                {
                    string s = ((string)curValue).Trim();
                    if (s.Length == 0)
                    {
                        // Storing DBNull rather than "" keeps the cell null in dataTable and in
                        // what SaveData passes to StringToSql.
                        e.Column.DataColumn.Value = System.DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces a numeric entry with column 0 of the first dropdown row whose number matches.
        /// Typing 12 puts in the code of the row whose column 2 is "12". Returns false when nothing
        /// matched or the column has no dropdown.
        /// </summary>
        private bool replaceNumber(C1.Win.C1TrueDBGrid.C1TrueDBGrid trueDBGrid, int colIndex)
        {
            // Skipped on a row that is still being added.
            if (trueDBGrid.Columns[colIndex].DropDown != null && trueDBGrid.AddNewMode != C1.Win.C1TrueDBGrid.AddNewModeEnum.AddNewCurrent)
            {
                DataTable dataTable = null;
                DataView dataView = null;
                int num = 0;
                // This text is compared exactly as typed. "12" matches a number column that reads
                // "12", but "012" parses and still matches nothing.
                string text = trueDBGrid.Columns[colIndex].Text;
                if (int.TryParse(text, out num))
                {
                    C1.Win.C1TrueDBGrid.C1TrueDBDropdown dropDown = trueDBGrid.Columns[colIndex].DropDown;
                    // Only DataView sources are searched, and every drop-down in this form is
                    // bound to a DataView.
                    if (dropDown.DataSource != null && dropDown.DataSource is System.Data.DataView)
                    {
                        dataView = (System.Data.DataView)dropDown.DataSource;
                        if (dataView.Table != null)
                        {
                            dataTable = dataView.Table;
                            // The number is expected in column 2, where each dictionary query and
                            // the species query put it.
                            if (dataTable != null && dataTable.Columns.Count >= 3)
                            {
                                int count = dataTable.Rows.Count;
                                for (int i = 0; i < count; i++)
                                {
                                    // Rows are scanned in table order and the first match wins, so
                                    // a duplicated number resolves to the earlier code.
                                    if (dataTable.Rows[i][2].ToString() == text)
                                    {
                                        // Setting Text replaces the typed number in the cell being
                                        // edited.
                                        trueDBGrid.Columns[colIndex].Text = dataTable.Rows[i][0].ToString();
                                        return true;
                                    }
                                    // Tables without a BUL_SPECIES_NR column throw on this lookup,
                                    // and the catch moves on to the next row.
                                    try
                                    {
                                        if (dataTable.Rows[i]["BUL_SPECIES_NR"].ToString() == text)
                                        {
                                            trueDBGrid.Columns[colIndex].Text = dataTable.Rows[i][0].ToString();
                                            return true;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Non-numeric text, or text with no matching row, falls through here unchanged.
            return false;
        }

        /// <summary>
        /// Blocks leaving a cell that holds a code not found in dViewSpecies. Null or blank passes.
        /// </summary>
        private void trueGridSiteTypeArodGoal_BeforeRowColChange(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
            // replaceNumber runs on the popup's current column before the check, so a typed
            // species number counts as its code.
            C1.Win.C1TrueDBGrid.C1TrueDBGrid tg = (C1.Win.C1TrueDBGrid.C1TrueDBGrid)sender;
            replaceNumber(tg, tg.Col);
            object curValue = trueGridSiteTypeArodGoal.Columns[0].Value;
            if (curValue != System.DBNull.Value)
            {
                string s = ((string)curValue).Trim();
                if (s.Length > 0)
                {
                    // Find searches the SPECIES_CD sort key and returns -1 when no row holds the
                    // code. Cancelling keeps the cursor in the cell.
                    if (dViewSpecies.Find(curValue) == -1)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }


        private void trueGridSiteTypeArodGoal_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Keys other than Escape and Enter are left to the grid.
            switch (e.KeyCode)
            {
                // The current cell is blanked before closing.
                case Keys.Escape:
                    this.trueGridSiteTypeArodGoal.Columns[0].Value = string.Empty;
                    this.HideSiteTypeArodGoal(true);
                    break;
                // Enter without modifiers validates the cell. An unknown code keeps the editor
                // open, an emptied existing row is deleted, and Enter on the blank add-new row
                // closes the editor.
                case Keys.Return:
                    // Enter with Shift, Control or Alt skips validation and closes at once through
                    // the else branch.
                    if (e.Modifiers == 0)
                    {
                        C1.Win.C1TrueDBGrid.C1TrueDBGrid tg = (C1.Win.C1TrueDBGrid.C1TrueDBGrid)sender;
                        // The same number replacement and code check as in BeforeRowColChange,
                        // except that a failure here also shows a warning.
                        replaceNumber(tg, tg.Col);
                        object curValue = trueGridSiteTypeArodGoal.Columns[0].Value;
                        if (curValue != System.DBNull.Value)
                        {
                            string s = ((string)curValue).Trim();
                            if (s.Length > 0)
                            {
                                if (dViewSpecies.Find(curValue) == -1)
                                {
                                    MessageBox.Show("Niepoprawny kod gatunku drzewa!", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    trueGridSiteTypeArodGoal.Columns[0].Value = trueGridSiteTypeArodGoal.Columns[0].Value;
                                    return;
                                }
                            }
                            else
                            {
                                // A blank string counts as null from here on.
                                curValue = System.DBNull.Value;
                            }
                        }
                        if (curValue == System.DBNull.Value)
                        {
                            // On the add-new row nothing is stored yet, so there is nothing to
                            // delete.
                            if (trueGridSiteTypeArodGoal.AddNewMode != C1.Win.C1TrueDBGrid.AddNewModeEnum.AddNewCurrent)
                            {
                                trueGridSiteTypeArodGoal.Delete();
                                // Accepting at once removes the deleted row from Rows, so the
                                // count passed below includes only live rows.
                                dTabSiteTypeArodGoal.AcceptChanges();
                            }
                        }

                        // The editor closes only when the cursor is on the blank add-new row.
                        // After two species are entered, the add-new row is Row 2 and the count is
                        // 2.
                        if (this.CheckPopTrueGridClose(this.trueGridSiteTypeArodGoal, dTabSiteTypeArodGoal.Rows.Count))
                        {
                            // Pending changes are accepted before the rows are joined back into
                            // column 1.
                            dTabSiteTypeArodGoal.AcceptChanges();
                            this.HideSiteTypeArodGoal(true);
                            this.trueGridSiteTypeArodGoal.Update();
                        }
                    }
                    else
                    {
                        this.HideSiteTypeArodGoal(true);
                    }
                    // This runs after every Enter, including the one that closed the editor.
                    trueGridSiteTypeArodGoal.Row = trueGridSiteTypeArodGoal.Row + 1;
                    break;
            }
        }

        /// <summary>
        /// True only on the add-new row, one past the last data row (Row 3 when there are three
        /// species), and only when all its cells are null or empty.
        /// </summary>
        private bool CheckPopTrueGridClose(C1.Win.C1TrueDBGrid.C1TrueDBGrid trueGrid, int count)
        {
            int row = trueGrid.Row;
            // A negative row, or any row other than the add-new one, keeps the editor open.
            if (row < 0 || row != count)
            {
                return false;
            }
            // Ending the edit first lets CellValue read what the cell now holds.
            trueGrid.EditActive = false;
            object obj;
            for (int column = 0; column < trueGrid.Columns.Count; column++)
            {
                obj = trueGrid.Columns[column].CellValue(row);
                if (obj != System.DBNull.Value)
                {
                    // A non-null value of any type other than string counts as content and keeps
                    // the editor open.
                    if (obj is string)
                    {
                        if (((string)obj).Length > 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // Reached only when every column of the add-new row is null or an empty string.
            return true;
        }

        
        /// <summary>
        /// Leaving the editor any other way clears an unknown code instead of blocking it, then
        /// closes without moving focus to column 1.
        /// </summary>
        private void trueGridSiteTypeArodGoal_Leave(object sender, System.EventArgs e)
        {
            C1.Win.C1TrueDBGrid.C1TrueDBGrid tg = (C1.Win.C1TrueDBGrid.C1TrueDBGrid)sender;
            // The same number replacement as on Enter.
            replaceNumber(tg, tg.Col);
            object curValue = trueGridSiteTypeArodGoal.Columns[0].Value;
            if (curValue != System.DBNull.Value)
            {
                string s = ((string)curValue).Trim();
                if (s.Length > 0)
                {
                    if (this.dViewSpecies.Find(curValue) == -1)
                    {
                        // The code is cleared rather than blocked, because Leave cannot keep
                        // focus. The null row then adds an empty token when the text is rebuilt.
                        trueGridSiteTypeArodGoal.Columns[0].Value = System.DBNull.Value;
                    }
                }
                else
                {
                    curValue = System.DBNull.Value;
                }
            }
            // Passes false, so focus stays wherever it is moving.
            this.HideSiteTypeArodGoal(false);
        }
        #endregion
        private void c1TrueDBGrid1_BeforeRowColChange(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
            
        }

        private void c1TrueDBGrid1_AfterUpdate(object sender, EventArgs e)
        {           
            this.changed = true;
            // Accepting here drops deleted rows from Rows, so SaveData indexes only live rows.
            this.dataTable.AcceptChanges();
        }

        private void c1TrueDBGrid1_AfterDelete(object sender, EventArgs e)
        {
            this.changed = true;
            // Same as after an update: the deleted row must leave Rows before SaveData runs.
            this.dataTable.AcceptChanges();
        }

        /// <summary>
        /// Returns true when nothing needed saving or the commit succeeded, and false after a
        /// rollback. btnZamknij closes the form only on true.
        /// </summary>
        private bool SaveData()
        {          
            // Nothing is written unless an insert, update, delete or column edit event has set the
            // flag.
            if (!changed)
            {
                return true;
            }

            // Declared outside the try so that the catch can roll back.
            IDbTransaction transaction = null;
            try
            {
                transaction = baseManager.Connection.BeginTransaction();
                // Both tables are emptied and rebuilt from the grid in one transaction. Objectives
                // are deleted before the conditions they refer to by CONDITION_NR, and any failure
                // rolls both back.
                baseManager.Connection.ExecuteNonQuery(" DELETE FROM F_FOREST_OBJECTIVE ");
                baseManager.Connection.ExecuteNonQuery(" DELETE FROM F_ENV_CONDITION ");
                
                // CONDITION_NR is renumbered to the row index, so numbers loaded in the
                // constructor are not kept. A row whose species text is null or empty is not
                // written at all, and its codes go with it.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {                    
                    // Null species text skips the row, as empty text does.
                    if (dataTable.Rows[i][1] != DBNull.Value)
                    {
                        string val = dataTable.Rows[i][1].ToString();
                        if (val.Length != 0)
                        {
                            string[] gtds = val.Split(new char[] { ' ' });
                            // The codes reach StringToSql as raw cell values, DBNull included.
                            // With three rows where row 1 has no species, conditions 0 and 2 are
                            // inserted and number 1 stays unused.
                            string sql = String.Format("INSERT INTO F_ENV_CONDITION (CONDITION_NR, SITE_TYPE_CD, MOISTURE_CD, DEGRADATION_CD) VALUES ({0},{1},{2},{3})", i, baseManager.StringToSql(dataTable.Rows[i][2]), baseManager.StringToSql(dataTable.Rows[i][3]), baseManager.StringToSql(dataTable.Rows[i][4]));                            
                            baseManager.Connection.ExecuteNonQuery(sql);
                            // OBJ_RANK_ORDER is the token's index in the split, starting at 0.
                            // Empty tokens are skipped but still use an index, so "SO  DB" (two
                            // spaces) stores SO at 0 and DB at 2.
                            for (int j = 0; j < gtds.Length; j++)
                            {
                                // Tokens are trimmed before the emptiness test and again for the
                                // insert.
                                if (gtds[j].Trim().Length > 0)
                                {
                                    string sql2 = String.Format("INSERT INTO F_FOREST_OBJECTIVE(CONDITION_NR, SPECIES_CD, OBJ_RANK_ORDER) VALUES ({0},{1},{2})", i, baseManager.StringToSql(gtds[j].Trim()), baseManager.NumericToSql(j));
                                    baseManager.Connection.ExecuteNonQuery(sql2);
                                }
                            }
                        }                                            
                    }
                }
                transaction.Commit();
                return true;
            }
            catch (Exception ex)
            {                
                if (transaction != null) transaction.Rollback();
                // The message box is shown after the rollback.
                MessageBox.Show("Błąd\n" + ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void c1TrueDBGrid1_BeforeDelete(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {      
            if (c1TrueDBGrid1.AddNewMode == C1.Win.C1TrueDBGrid.AddNewModeEnum.None)
            {
                try
                {
                    int conditionNr = (int)c1TrueDBGrid1.Columns[0].Value;
                    baseManager.Connection.ExecuteNonQuery(String.Format("DELETE FROM F_FOREST_OBJECTIVE WHERE CONDITION_NR = {0} ", conditionNr));
                    baseManager.Connection.ExecuteNonQuery(String.Format("DELETE FROM F_ENV_CONDITION WHERE CONDITION_NR = {0} ", conditionNr));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Błąd\n" + ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
            }
        }

        private void btnOverwrite_Click(object sender, EventArgs e)
        {
            WriteToSub(true);
        }

        /// <summary>
        /// Copies each stored condition's species onto matching subareas as F_AROD_GOAL rows.
        /// overWrite decides whether subareas with existing goals are replaced or skipped.
        /// </summary>
        private void WriteToSub(bool overWrite)
        {
            IDataReader dr = null;
            // Number of subarea matches processed, reported in the message at the end.
            int counter = 0;
            try
            {
                // This reads the stored conditions, not unsaved grid edits. Rows come ordered by
                // LP: 2 is site type only, 3 is site type and moisture, 4 is all three codes. A
                // condition with degradation but no moisture fits none of these and is never read.
                // They are buffered, as one connection runs one command at a time.
                DataTable conditions = new DataTable();
                baseManager.Connection.Fill("SELECT 2 AS LP, CONDITION_NR, TRIM(SITE_TYPE_CD), MOISTURE_CD, DEGRADATION_CD FROM F_ENV_CONDITION WHERE MOISTURE_CD IS NULL AND DEGRADATION_CD IS NULL "
                    + "UNION ALL "
                    + "SELECT 3 AS LP, CONDITION_NR, TRIM(SITE_TYPE_CD), TRIM(MOISTURE_CD), DEGRADATION_CD FROM F_ENV_CONDITION WHERE MOISTURE_CD IS NOT NULL AND DEGRADATION_CD IS NULL "
                    + "UNION ALL "
                    + "SELECT 4 AS LP, CONDITION_NR, TRIM(SITE_TYPE_CD), TRIM(MOISTURE_CD), TRIM(DEGRADATION_CD) FROM F_ENV_CONDITION WHERE SITE_TYPE_CD IS NOT NULL AND MOISTURE_CD IS NOT NULL AND DEGRADATION_CD IS NOT NULL "
                    + "ORDER BY 1", conditions);
                // Reading the buffered table leaves the connection free for the queries inside the
                // loop.
                dr = new DataTableReader(conditions);
                while (dr.Read())
                {
                    //Cond whether to overwrite
                    string overWriteString = "";
                    // Without overwrite, subareas that already have any goal are left out. That
                    // includes subareas given goals earlier in this same run, so the first
                    // matching LP group wins.
                    if (!overWrite)
                    {
                        overWriteString = " AND NOT EXISTS (SELECT * FROM F_AROD_GOAL WHERE F_SUBAREA.ARODES_INT_NUM = F_AROD_GOAL.ARODES_INT_NUM) ";
                    }
                    DataTable dt = new DataTable();
                    string sql = "";
                    // LP decides which codes the subarea filter uses. Ordering by LP applies the
                    // coarser conditions first.
                    int lp = dr.GetInt32(0);
                    int conditionNr = dr.GetInt32(1);
                    // When specList is empty, matched subareas get no goals, and with overwrite
                    // their old goals are still deleted.
                    List<string> specList = getSpecList(conditionNr);
                    if (lp == 1)
                    {
                        sql = String.Format("SELECT ARODES_INT_NUM FROM F_SUBAREA ", overWriteString);
                    }
                    else if (lp == 2)
                    {
                        // Only the site type is compared. A condition with site type X and no
                        // other codes matches every subarea of site type X, whatever its moisture
                        // or degradation.
                        sql = String.Format("SELECT ARODES_INT_NUM FROM F_SUBAREA WHERE SITE_TYPE_CD = {0} {1}", baseManager.StringToSql(dr.GetValue(2)), overWriteString);
                    }
                    else if (lp == 3)
                    {
                        // Site type and moisture must both match. The subarea's degradation code
                        // is not checked.
                        sql = String.Format("SELECT ARODES_INT_NUM FROM F_SUBAREA WHERE SITE_TYPE_CD = {0} AND MOISTURE_CD = {1} {2}", baseManager.StringToSql(dr.GetValue(2)), baseManager.StringToSql(dr.GetValue(3)), overWriteString);
                    }
                    else if (lp == 4)
                    {
                        // All three codes must match.
                        sql = String.Format("SELECT ARODES_INT_NUM FROM F_SUBAREA WHERE SITE_TYPE_CD = {0} AND MOISTURE_CD = {1} AND DEGRADATION_CD = {2} {3}", baseManager.StringToSql(dr.GetValue(2)), baseManager.StringToSql(dr.GetValue(3)), baseManager.StringToSql(dr.GetValue(4)), overWriteString);
                    }
                    // When present, the overwrite condition is appended after the code filter as
                    // an extra AND clause.
                    baseManager.Connection.Fill(sql, dt);
                    // The matching subareas are buffered in memory first, so no second reader is
                    // open while the deletes and inserts below run.
                    IDataReader dr2 = new DataTableReader(dt);
                    while (dr2.Read())
                    {
                        int areaNr = dr2.GetInt32(0);
                        // With overwrite, each match replaces the subarea's goals. A subarea
                        // matched at several levels therefore ends with the goals of the last,
                        // most detailed condition.
                        if (overWrite)
                        {
                            // The delete and inserts run one statement at a time with no
                            // transaction. An error part way through leaves the goals written so
                            // far in place, and the count message is not shown.
                            baseManager.Connection.ExecuteNonQuery(String.Format("DELETE FROM F_AROD_GOAL WHERE ARODES_INT_NUM = {0}", areaNr));
                        }
                        // GOAL_RANK_ORDER starts at 1, one above the 0-based OBJ_RANK_ORDER that
                        // orders specList. The species stored at rank 0 gets goal rank 1.
                        for (int j = 0; j < specList.Count; j++)
                        {
                            // Each goal row carries the literal flag 'D'. A specList of SO, DB
                            // gives SO at rank 1 and DB at rank 2.
                            baseManager.Connection.ExecuteNonQuery(String.Format("INSERT INTO F_AROD_GOAL (GOAL_TYPE_FL, ARODES_INT_NUM, SPECIES_CD, GOAL_RANK_ORDER) VALUES ('D', {0}, {1}, {2})", areaNr, baseManager.StringToSql(specList[j].Trim()), j+1));
                        }

                        // This counts matches, not distinct subareas, so a subarea matched by two
                        // conditions is counted twice.
                        ++counter;
                    }
                }
                // Shown only when the whole loop finishes.
                MessageBox.Show(String.Format("Liczba wydzieleń z zapisanym typem drzewostanu: {0}", counter), "Infromacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd\n" + ex.Message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes the outer reader on success and on error.
                if (dr != null) dr.Close();
            }            
        }

        private void c1TrueDBGrid1_Leave(object sender, EventArgs e)
        {            
            // Commits the edited cell into dataTable when focus leaves the grid, for example to
            // the popup or a button.
            c1TrueDBGrid1.UpdateData();
            // Accepting also removes deleted rows from Rows, which SaveData walks by index.
            dataTable.AcceptChanges();
        }

        private void btnWydzOverwrite_Click(object sender, System.EventArgs e)
        {
            // Replaces the goals of every matching subarea.
            this.WriteToSub(true);
        }

        private void btnWydzNOverwrite_Click(object sender, System.EventArgs e)
        {
            // Adds goals only to subareas that have none yet.
            this.WriteToSub(false);
        }

        private void c1TrueDBGrid1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            c1TrueDBGrid1.UpdateData();
            
        }

        private void FormTD_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The control box is off. This handler only commits the edit into dataTable and saves
            // nothing.
            c1TrueDBGrid1.UpdateData();
        }

        private void btnZamknij_Click(object sender, EventArgs e)
        {            
            // Commits the cell being edited so SaveData sees it. If saving fails, the dialog stays
            // open.
            c1TrueDBGrid1.UpdateData();
            // SaveData shows its own error message before returning false.
            if (!SaveData())
            {
                return;
            }
            this.Close();            
        }

        private void c1TrueDBGrid1_BeforeInsert(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
            // Inserting a row marks the data for saving. Together with BeforeUpdate and
            // BeforeDelete_1, these cover every row-level change.
            this.changed = true;
        }

        private void c1TrueDBGrid1_BeforeDelete_1(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
            // This is the handler wired to the main grid's deletes. It only sets the flag, and
            // AfterDelete removes the row from Rows.
            this.changed = true;
        }

        private void c1TrueDBGrid1_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
            // Committing a row marks the data for saving.
            this.changed = true;
        }
    }
}
