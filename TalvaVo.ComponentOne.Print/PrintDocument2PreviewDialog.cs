/*
 * Wraps a C1PrintPreviewDialog in a designer component so a form can place it and configure it
 * through a few properties. The constructor builds the inner dialog in InitializeComponent, which
 * sets Polish captions, toolbar images from the resource file and export options. The public
 * properties hold no state of their own and read or write the inner dialog directly. ShowDialog
 * opens that dialog modally, and Dispose releases it.
 */
#region Using
using System;
using System.Windows.Forms;
using System.ComponentModel;
using TalvaVo.MathematicUtils;
using C1.C1Preview;
using C1.Win.C1Preview;
#endregion

namespace TalvaVo.ComponentOne.Print
{

    public class PrintDocument2PreviewDialog : Component
    {

        #region Private Fields
        /// <summary>
        /// Shared by FormTitle's DefaultValue, its null fallback and InitializeComponent, so
        /// editing it here keeps all three in step.
        /// </summary>
        private const string DefaultFormTitle = "Podgląd wydruku";
        private IContainer components;
        /// <summary>
        /// Created once in InitializeComponent and owned by this component; every public member
        /// forwards to it, so it stays non-null from construction until disposal.
        /// </summary>
        private C1PrintPreviewDialog m_printPreviewDialog;
        #endregion

        #region Constructor
        public PrintDocument2PreviewDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chaining to the parameterless constructor builds the dialog before the component is
        /// registered.
        /// </summary>
        public PrintDocument2PreviewDialog(IContainer container) : this()
        {
            // Registering with the container lets it dispose this component.
            container.Add(this);
        }
        #endregion

        #region Public Property C1PrintPreviewDialog.Document
        [DefaultValue(null)]
        public C1PrintDocument Document
        {
            // The as cast yields null when the dialog holds a document that is not a
            // C1PrintDocument, for example one assigned through PrintPreviewDialog.
            get { return m_printPreviewDialog.Document as C1PrintDocument; }
            set { m_printPreviewDialog.Document = value; }
        }
        #endregion

        #region Public Property C1PrintPreviewDialog.Text
        /// <summary>
        /// This must match the title set in InitializeComponent, or the designer serializes it
        /// needlessly.
        /// </summary>
        [DefaultValue(DefaultFormTitle)]
        public string FormTitle
        {
            // Returns whatever title the dialog holds, including one set directly through
            // PrintPreviewDialog.
            get { return this.m_printPreviewDialog.Text; }
            set
            {
                // A null title falls back to the default, so the window never opens untitled
                // through this property.
                if (value == null) { value = PrintDocument2PreviewDialog.DefaultFormTitle; }
                this.m_printPreviewDialog.Text = value;
            }
        }
        #endregion

        #region Public Property C1PrintPreviewControl.NavigationPanelVisible
        /// <summary>
        /// Kept equal to the value InitializeComponent sets on the preview control.
        /// </summary>
        [DefaultValue(false)]
        public bool NavigationPanelVisible
        {
            get { return this.m_printPreviewDialog.NavigationPanelVisible; }
            set { this.m_printPreviewDialog.NavigationPanelVisible = value; }
        }
        #endregion

        /// <summary>
        /// Hidden from the property grid; gives callers the inner dialog for settings this wrapper
        /// does not forward.
        /// </summary>
        [Browsable(false)]
        public C1PrintPreviewDialog PrintPreviewDialog
        {
            get { return this.m_printPreviewDialog; }
        }

        #region Public Method DialogResult ShowDialog(IWin32Window owner)
        /// <summary>
        /// Blocks until the preview closes; owner is the parent that the CenterParent start
        /// position uses.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            return this.m_printPreviewDialog.ShowDialog(owner);
        }
        #endregion

        #region Protected Method Component
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // The inner dialog is released only on the disposing path, not from a finalizer.
            if (disposing && m_printPreviewDialog != null)
                m_printPreviewDialog.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Private Method InitializeComponent
        /// <summary>
        /// The EndInit calls run in reverse order of the BeginInit calls, before layout resumes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintDocument2PreviewDialog));
            this.m_printPreviewDialog = new C1.Win.C1Preview.C1PrintPreviewDialog();
            ((System.ComponentModel.ISupportInitialize)(this.m_printPreviewDialog.PrintPreviewControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_printPreviewDialog.PrintPreviewControl.PreviewPane)).BeginInit();
            this.m_printPreviewDialog.PrintPreviewControl.SuspendLayout();
            this.m_printPreviewDialog.SuspendLayout();
            // 
            // m_printPreviewDialog
            // 
            this.m_printPreviewDialog.ClientSize = new System.Drawing.Size(716, 543);
            this.m_printPreviewDialog.MinimizeBox = false;
            this.m_printPreviewDialog.Name = "C1PrintPreviewDialog";
            // 
            // m_printPreviewDialog.PrintPreviewControl
            // 
            this.m_printPreviewDialog.PrintPreviewControl.NavigationPanelVisible = false;
            // 
            // m_printPreviewDialog.PrintPreviewControl.OutlineView
            // 
            this.m_printPreviewDialog.PrintPreviewControl.PreviewOutlineView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_printPreviewDialog.PrintPreviewControl.PreviewOutlineView.LineColor = System.Drawing.Color.Empty;
            this.m_printPreviewDialog.PrintPreviewControl.PreviewOutlineView.Location = new System.Drawing.Point(0, 0);
            this.m_printPreviewDialog.PrintPreviewControl.PreviewOutlineView.Name = "OutlineView";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewOutlineView.Size = new System.Drawing.Size(162, 527);
            this.m_printPreviewDialog.PrintPreviewControl.PreviewOutlineView.TabIndex = 0;
            // 
            // m_printPreviewDialog.PrintPreviewControl.PreviewPane
            // 
            this.m_printPreviewDialog.PrintPreviewControl.PreviewPane.ExportOptions.Content = new C1.Win.C1Preview.ExporterOptions[] {
        new C1.Win.C1Preview.ExporterOptions("C1dExportProvider", "", false, false, false),
        new C1.Win.C1Preview.ExporterOptions("PdfExportProvider", "C1.C1Preview.Export.PdfOptionsForm", true, false, true),
        new C1.Win.C1Preview.ExporterOptions("RtfExportProvider", "C1.C1Preview.Export.RtfOptionsForm", false, true, true),
        new C1.Win.C1Preview.ExporterOptions("EmfExportProvider", "C1.C1Preview.Export.EmfOptionsForm", false, true, true),
        new C1.Win.C1Preview.ExporterOptions("TiffExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true),
        new C1.Win.C1Preview.ExporterOptions("BmpExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true)};
            this.m_printPreviewDialog.PrintPreviewControl.PreviewPane.IntegrateExternalTools = true;
            this.m_printPreviewDialog.PrintPreviewControl.PreviewPane.TabIndex = 0;
            // 
            // m_printPreviewDialog.PrintPreviewControl.SearchEditControlPanel
            // 
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.FindWhatText = "Szukaj słowa:";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.HideButtonText = "Ukryj";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.Location = new System.Drawing.Point(516, 0);
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.MatchCaseText = "Uwz. wielkość liter";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.MatchWordText = "Uwz. całe słowa";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.MinimumSize = new System.Drawing.Size(200, 240);
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.Name = "PreviewTextSearchPanel";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.SearchButtonText = "Szukaj";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.SearchUpText = "Szukaj w górę";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.Size = new System.Drawing.Size(200, 496);
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.TabIndex = 0;
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.TextCaptionText = "Tekst";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewTextSearchPanel.Visible = false;
            // 
            // m_printPreviewDialog.PrintPreviewControl.ThumbnailView
            // 
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.HideSelection = false;
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.Location = new System.Drawing.Point(0, 0);
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.Name = "ThumbnailView";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.OwnerDraw = true;
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.PageNoFmt = "Strona {0}";
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.Size = new System.Drawing.Size(165, 464);
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.TabIndex = 0;
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.ThumbnailSize = new System.Drawing.Size(96, 96);
            this.m_printPreviewDialog.PrintPreviewControl.PreviewThumbnailView.UseImageAsThumbnail = false;
            //
            // m_printPreviewDialog.PrintPreviewControl
            //
            this.m_printPreviewDialog.PrintPreviewControl.Text = "c1PrintPreviewControl1";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Open.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Open.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Open.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Open.Name = "btnFileOpen";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Open.Size = new System.Drawing.Size(32, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Open.Tag = "C1PreviewActionEnum.FileOpen";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Open.ToolTipText = "Otwórz";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.PageSetup.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.File.PageSetup.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.PageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.PageSetup.Name = "btnPageSetup";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.PageSetup.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.PageSetup.Tag = "C1PreviewActionEnum.PageSetup";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.PageSetup.ToolTipText = "Ustawienia strony";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Print.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Print.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Print.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Print.Name = "btnPrint";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Print.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Print.Tag = "C1PreviewActionEnum.Print";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Print.ToolTipText = "Drukuj";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Reflow.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Reflow.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Reflow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Reflow.Name = "btnReflow";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Reflow.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Reflow.Tag = "C1PreviewActionEnum.Reflow";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Reflow.ToolTipText = "Odświerz";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Save.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Save.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Save.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Save.Name = "btnFileSave";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Save.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Save.Tag = "C1PreviewActionEnum.FileSave";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.File.Save.ToolTipText = "Zapisz";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoFirst.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoFirst.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoFirst.Name = "btnGoFirst";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoFirst.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoFirst.Tag = "C1PreviewActionEnum.GoFirst";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoFirst.ToolTipText = "Do pierwszej strony";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoLast.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoLast.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoLast.Name = "btnGoLast";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoLast.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoLast.Tag = "C1PreviewActionEnum.GoLast";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoLast.ToolTipText = "Do ostatniej strony";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoNext.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoNext.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoNext.Name = "btnGoNext";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoNext.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoNext.Tag = "C1PreviewActionEnum.GoNext";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoNext.ToolTipText = "To następnej strony";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoPrev.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoPrev.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoPrev.Name = "btnGoPrev";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoPrev.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoPrev.Tag = "C1PreviewActionEnum.GoPrev";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.GoPrev.ToolTipText = "Do poprzedniej strony";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryNext.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryNext.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryNext.Name = "btnHistoryNext";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryNext.Size = new System.Drawing.Size(32, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryNext.Tag = "C1PreviewActionEnum.HistoryNext";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryNext.ToolTipText = "Następny widok";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryPrev.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryPrev.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryPrev.Name = "btnHistoryPrev";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryPrev.Size = new System.Drawing.Size(32, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryPrev.Tag = "C1PreviewActionEnum.HistoryPrev";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.HistoryPrev.ToolTipText = "Poprzedni widok";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.LblOfPages.Name = "lblOfPages";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.LblOfPages.Size = new System.Drawing.Size(21, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.LblOfPages.Tag = "C1PreviewActionEnum.GoPageCount";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.LblOfPages.Text = "z 0";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.LblPage.Name = "lblPage";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.LblPage.Size = new System.Drawing.Size(39, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.LblPage.Tag = "C1PreviewActionEnum.GoPageLabel";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.LblPage.Text = "Strona";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Navigation.ToolTipPageNo = null;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Continuous.Checked = true;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Continuous.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Continuous.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Continuous.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Continuous.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Continuous.Name = "btnPageContinuous";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Continuous.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Continuous.Tag = "C1PreviewActionEnum.PageContinuous";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Continuous.ToolTipText = "Widok ciągły";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Facing.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Facing.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Facing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Facing.Name = "btnPageFacing";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Facing.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Facing.Tag = "C1PreviewActionEnum.PageFacing";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Facing.ToolTipText = "Widok wielu stron";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.FacingContinuous.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.FacingContinuous.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.FacingContinuous.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.FacingContinuous.Name = "btnPageFacingContinuous";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.FacingContinuous.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.FacingContinuous.Tag = "C1PreviewActionEnum.PageFacingContinuous";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.FacingContinuous.ToolTipText = "Widok wielu stron ciągły";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Single.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Single.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Single.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Single.Name = "btnPageSingle";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Single.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Single.Tag = "C1PreviewActionEnum.PageSingle";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Page.Single.ToolTipText = "Widok strony";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Find.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Find.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Find.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Find.Name = "btnFind";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Find.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Find.Tag = "C1PreviewActionEnum.Find";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Find.ToolTipText = "Znajdź tekst";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Hand.Checked = true;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Hand.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Hand.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Hand.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Hand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Hand.Name = "btnHandTool";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Hand.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Hand.Tag = "C1PreviewActionEnum.HandTool";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.Hand.ToolTipText = "Przesuń";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.SelectText.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.SelectText.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.SelectText.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.SelectText.Name = "btnSelectTextTool";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.SelectText.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.SelectText.Tag = "C1PreviewActionEnum.SelectTextTool";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Text.SelectText.ToolTipText = "Zaznacz tekst";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ToolTipZoomFactor = null;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomIn.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomIn.Name = "btnZoomIn";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomIn.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomIn.Tag = "C1PreviewActionEnum.ZoomIn";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomIn.ToolTipText = "Przybliżanie";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomOut.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomOut.Name = "btnZoomOut";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomOut.Size = new System.Drawing.Size(23, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomOut.Tag = "C1PreviewActionEnum.ZoomOut";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomOut.ToolTipText = "Oddalenie";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomInTool,
                this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomOutTool});
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomTool.Image = ((System.Drawing.Image)(resources.GetObject("m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomTool.Image")));
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomTool.Name = "btnZoomTool";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomTool.Size = new System.Drawing.Size(32, 22);
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomTool.Tag = "C1PreviewActionEnum.ZoomInTool";
            this.m_printPreviewDialog.PrintPreviewControl.ToolBars.Zoom.ZoomTool.ToolTipText = "Przybliż widok";
            // 
            // m_printPreviewDialog
            // 
            this.m_printPreviewDialog.ShowIcon = false;
            this.m_printPreviewDialog.ShowInTaskbar = false;
            this.m_printPreviewDialog.SizeGripStyle = SizeGripStyle.Auto;
            this.m_printPreviewDialog.StartPosition = FormStartPosition.CenterParent;
            this.m_printPreviewDialog.Text = PrintDocument2PreviewDialog.DefaultFormTitle;
            ((System.ComponentModel.ISupportInitialize)(this.m_printPreviewDialog.PrintPreviewControl.PreviewPane)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_printPreviewDialog.PrintPreviewControl)).EndInit();
            this.m_printPreviewDialog.PrintPreviewControl.ResumeLayout(false);
            this.m_printPreviewDialog.PrintPreviewControl.PerformLayout();
            this.m_printPreviewDialog.ResumeLayout(false);

        }
        #endregion
    }

}
