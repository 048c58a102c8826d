// Stand-in for ComponentOne C1.Win.C1Preview, written from the project's callers (part 013
// PrintDocument2PreviewDialog, part 014 PrintDocumentPreviewForm): a preview control and dialog that show the
// content of a C1.C1Preview or C1.C1PrintDocument document as plain text, so a person can read what would have
// been printed. The designer-set parts (outline, thumbnails, search panel, tool bar items) only keep their settings.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Preview
{
    public class ExporterOptions
    {
        public ExporterOptions(string exportProvider, string optionsFormTypeName, bool canExportOptions,
            bool showOptions, bool enabled)
        {
            ExportProvider = exportProvider;
            OptionsFormTypeName = optionsFormTypeName;
            CanExportOptions = canExportOptions;
            ShowOptions = showOptions;
            Enabled = enabled;
        }

        public string ExportProvider { get; private set; }
        public string OptionsFormTypeName { get; private set; }
        public bool CanExportOptions { get; private set; }
        public bool ShowOptions { get; private set; }
        public bool Enabled { get; private set; }
    }

    public class ExportOptionsHolder
    {
        public ExporterOptions[] Content { get; set; }
    }

    /// <summary>The page view: a read-only text box with the document's text.</summary>
    public class PreviewPane : Control, ISupportInitialize
    {
        private readonly TextBox m_text;
        private readonly ExportOptionsHolder m_exportOptions = new ExportOptionsHolder();
        private object m_document;

        public PreviewPane()
        {
            m_text = new TextBox();
            m_text.Multiline = true;
            m_text.ReadOnly = true;
            m_text.WordWrap = false;
            m_text.ScrollBars = ScrollBars.Both;
            m_text.BackColor = Color.White;
            m_text.Font = new Font(FontFamily.GenericMonospace, 9f);
            m_text.Dock = DockStyle.Fill;
            Controls.Add(m_text);
        }

        /// <summary>
        /// The options are only kept: nothing in this stub exports, whereas the real pane offers
        /// export of the previewed document to the formats it lists.
        /// </summary>
        public ExportOptionsHolder ExportOptions
        {
            get { return m_exportOptions; }
        }

        public bool IntegrateExternalTools { get; set; }

        public object Document
        {
            get { return m_document; }
            set
            {
                m_document = value;
                m_text.Text = string.Join(Environment.NewLine, DocumentText(value).ToArray());
            }
        }

        /// <summary>The text shown, one line per element.</summary>
        public string[] TextLines
        {
            get { return m_text.Lines; }
        }

        /// <summary>
        /// Any other object, such as a System.Drawing.Printing.PrintDocument, which the real pane
        /// can also preview, gives no lines here, so the pane shows empty.
        /// </summary>
        internal static List<string> DocumentText(object document)
        {
            if (document is C1.C1Preview.C1PrintDocument)
                return ((C1.C1Preview.C1PrintDocument)document).GetTextLines();
            if (document is C1.C1PrintDocument.C1PrintDocument)
                return ((C1.C1PrintDocument.C1PrintDocument)document).GetTextLines();
            return new List<string>();
        }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(false);
        }
    }

    public class PreviewOutlineView : TreeView
    {
    }

    public class PreviewThumbnailView : ListView
    {
        public string PageNoFmt { get; set; }
        public Size ThumbnailSize { get; set; }
        public bool UseImageAsThumbnail { get; set; }
    }

    public class PreviewTextSearchPanel : UserControl
    {
        public string FindWhatText { get; set; }
        public string HideButtonText { get; set; }
        public string MatchCaseText { get; set; }
        public string MatchWordText { get; set; }
        public string SearchButtonText { get; set; }
        public string SearchUpText { get; set; }
        public string TextCaptionText { get; set; }
    }

    public class FileToolBar
    {
        public readonly ToolStripButton Open = new ToolStripButton(), PageSetup = new ToolStripButton(),
            Print = new ToolStripButton(), Reflow = new ToolStripButton(), Save = new ToolStripButton();
    }

    public class NavigationToolBar
    {
        public readonly ToolStripButton GoFirst = new ToolStripButton(), GoLast = new ToolStripButton(),
            GoNext = new ToolStripButton(), GoPrev = new ToolStripButton(), HistoryNext = new ToolStripButton(),
            HistoryPrev = new ToolStripButton();
        public readonly ToolStripLabel LblOfPages = new ToolStripLabel(), LblPage = new ToolStripLabel();
        public string ToolTipPageNo { get; set; }
    }

    public class PageToolBar
    {
        public readonly ToolStripButton Continuous = new ToolStripButton(), Facing = new ToolStripButton(),
            FacingContinuous = new ToolStripButton(), Single = new ToolStripButton();
    }

    public class TextToolBar
    {
        public readonly ToolStripButton Find = new ToolStripButton(), Hand = new ToolStripButton(),
            SelectText = new ToolStripButton();
    }

    public class ZoomToolBar
    {
        public readonly ToolStripButton ZoomIn = new ToolStripButton(), ZoomOut = new ToolStripButton();
        public readonly ToolStripSplitButton ZoomTool = new ToolStripSplitButton();
        public readonly ToolStripItem ZoomInTool = new ToolStripMenuItem(), ZoomOutTool = new ToolStripMenuItem();
        public string ToolTipZoomFactor { get; set; }
    }

    public class PreviewToolBars
    {
        public readonly FileToolBar File = new FileToolBar();
        public readonly NavigationToolBar Navigation = new NavigationToolBar();
        public readonly PageToolBar Page = new PageToolBar();
        public readonly TextToolBar Text = new TextToolBar();
        public readonly ZoomToolBar Zoom = new ZoomToolBar();
    }

    /// <summary>The preview control: its pane shows the document as text.</summary>
    public class C1PrintPreviewControl : UserControl, ISupportInitialize
    {
        private readonly PreviewPane m_previewPane = new PreviewPane();
        private readonly PreviewOutlineView m_outlineView = new PreviewOutlineView();
        private readonly PreviewThumbnailView m_thumbnailView = new PreviewThumbnailView();
        private readonly PreviewTextSearchPanel m_searchPanel = new PreviewTextSearchPanel();
        private readonly PreviewToolBars m_toolBars = new PreviewToolBars();

        public C1PrintPreviewControl()
        {
            m_previewPane.Dock = DockStyle.Fill;
            Controls.Add(m_previewPane);
        }

        public object Document
        {
            get { return m_previewPane.Document; }
            set { m_previewPane.Document = value; }
        }

        /// <summary>
        /// Only stored: no navigation panel is added here either way, whereas the real control
        /// shows or hides its outline and thumbnail panel with this setting.
        /// </summary>
        public bool NavigationPanelVisible { get; set; }

        public PreviewPane PreviewPane
        {
            get { return m_previewPane; }
        }

        public PreviewOutlineView PreviewOutlineView
        {
            get { return m_outlineView; }
        }

        public PreviewThumbnailView PreviewThumbnailView
        {
            get { return m_thumbnailView; }
        }

        public PreviewTextSearchPanel PreviewTextSearchPanel
        {
            get { return m_searchPanel; }
        }

        public PreviewToolBars ToolBars
        {
            get { return m_toolBars; }
        }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(false);
        }
    }

    /// <summary>A window holding a preview control.</summary>
    public class C1PrintPreviewDialog : Form
    {
        private readonly C1PrintPreviewControl m_previewControl = new C1PrintPreviewControl();

        public C1PrintPreviewDialog()
        {
            Size = new Size(800, 600);
            m_previewControl.Dock = DockStyle.Fill;
            Controls.Add(m_previewControl);
        }

        public C1PrintPreviewControl PrintPreviewControl
        {
            get { return m_previewControl; }
        }

        public object Document
        {
            get { return m_previewControl.Document; }
            set { m_previewControl.Document = value; }
        }

        public bool NavigationPanelVisible
        {
            get { return m_previewControl.NavigationPanelVisible; }
            set { m_previewControl.NavigationPanelVisible = value; }
        }
    }
}
