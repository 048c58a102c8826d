// Stand-in for ComponentOne C1.C1PrintDocument (the older document engine), written from the project's callers
// (parts 013 DefaultPrintDocument/PrintDocument.PrintTrueGrid, 014 DocumentTableRenderer/DataViewReportRenderer):
// a document that keeps what the code renders into it (text blocks, tables with bands, cells, spans and styles);
// C1.Win.C1Preview's preview shows that content as text. Nothing is laid out on pages.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.C1PrintDocument
{
    public enum UnitTypeEnum
    {
        Document,
        Point,
        Mm,
        Cm,
        Inch
    }

    public enum AlignHorzEnum
    {
        Left,
        Center,
        Right
    }

    public enum AlignVertEnum
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>A line (border): width in the document's unit and colour.</summary>
    public class LineDef
    {
        public LineDef(double width, Color color)
        {
            Width = width;
            Color = color;
        }

        public double Width { get; private set; }
        public Color Color { get; private set; }
    }

    public class C1DocBorders
    {
        /// <summary>True when no side has a line.</summary>
        public bool AllEmpty { get; set; }
    }

    public class C1DocPadding
    {
        /// <summary>All four sides, in the document's unit.</summary>
        public double All { get; set; }
    }

    /// <summary>The look of document objects and table cells.</summary>
    public class C1DocStyle
    {
        private readonly C1PrintDocument m_document;

        public C1DocStyle(C1PrintDocument document)
        {
            m_document = document;
            BackColor = Color.Empty;
            TextColor = Color.Empty;
            Borders = new C1DocBorders();
            Padding = new C1DocPadding();
        }

        public C1PrintDocument Document
        {
            get { return m_document; }
        }

        public Font Font { get; set; }
        public bool WordWrap { get; set; }
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public double TextAngle { get; set; }
        public AlignHorzEnum TextAlignHorz { get; set; }
        public AlignVertEnum TextAlignVert { get; set; }
        /// <summary>Horizontal lines between table rows; null = none set.</summary>
        public LineDef BorderTableHorz { get; set; }
        public C1DocBorders Borders { get; private set; }
        public C1DocPadding Padding { get; private set; }
    }

    public abstract class RenderObject
    {
        protected RenderObject(C1PrintDocument document)
        {
            Document = document;
            Style = new C1DocStyle(document);
        }

        public C1PrintDocument Document { get; private set; }
        public C1DocStyle Style { get; set; }

        internal abstract void AppendText(List<string> lines, int width);
    }

    public class RenderText : RenderObject
    {
        public RenderText(C1PrintDocument document)
            : base(document)
        {
            Text = "";
        }

        public string Text { get; set; }

        internal override void AppendText(List<string> lines, int width)
        {
            int align = Style.TextAlignHorz == AlignHorzEnum.Center ? 0 : Style.TextAlignHorz == AlignHorzEnum.Right ? 1 : -1;
            C1.C1Preview.TextLayout.AddText(lines, Text, align, width);
        }
    }

    /// <summary>The page header or footer: a height and one text; [@@PageNo@@] and [@@PageCount@@] are replaced.</summary>
    public class PageBand
    {
        private readonly RenderText m_renderText;

        internal PageBand(C1PrintDocument document)
        {
            m_renderText = new RenderText(document);
        }

        public double Height { get; set; }

        public RenderText RenderText
        {
            get { return m_renderText; }
        }
    }

    public class DocumentInfo
    {
        public string Author { get; set; }
        public string Company { get; set; }
        public string Creator { get; set; }
    }

    public class UIStrings
    {
        /// <summary>"Key:Text" pairs of the engine's own messages.</summary>
        public string[] Content { get; set; }
    }

    public class ColumnSpacingUnit
    {
        public bool DefaultType { get; set; }
        public string UnitValue { get; set; }
    }

    /// <summary>The older document: StartDoc, Render* calls that append content, EndDoc.</summary>
    public class C1PrintDocument : Component
    {
        private readonly List<RenderObject> m_blocks = new List<RenderObject>();
        private readonly PageBand m_pageHeader;
        private readonly PageBand m_pageFooter;
        private readonly C1DocStyle m_style;
        private readonly C1DocStyle m_styleTableCell;
        private readonly DocumentInfo m_documentInfo = new DocumentInfo();
        private readonly UIStrings m_uiStrings = new UIStrings();
        private readonly ColumnSpacingUnit m_columnSpacingUnit = new ColumnSpacingUnit();
        private PageSettings m_pageSettings;
        private bool m_started;

        public C1PrintDocument()
        {
            DefaultUnit = UnitTypeEnum.Document;
            m_pageHeader = new PageBand(this);
            m_pageFooter = new PageBand(this);
            m_style = new C1DocStyle(this);
            m_styleTableCell = new C1DocStyle(this);
            m_style.Font = m_styleTableCell.Font = new Font("Arial", 10);
            DocumentName = "";
        }

        public UnitTypeEnum DefaultUnit { get; set; }
        public string C1DPageSettings { get; set; }
        public string ColumnSpacingStr { get; set; }
        public string DocumentName { get; set; }

        public ColumnSpacingUnit ColumnSpacingUnit
        {
            get { return m_columnSpacingUnit; }
        }

        public DocumentInfo DocumentInfo
        {
            get { return m_documentInfo; }
        }

        public UIStrings UIStrings
        {
            get { return m_uiStrings; }
        }

        public PageBand PageHeader
        {
            get { return m_pageHeader; }
        }

        public PageBand PageFooter
        {
            get { return m_pageFooter; }
        }

        public C1DocStyle Style
        {
            get { return m_style; }
        }

        /// <summary>The style table cells take by default.</summary>
        public C1DocStyle StyleTableCell
        {
            get { return m_styleTableCell; }
        }

        public PageSettings PageSettings
        {
            get
            {
                if (m_pageSettings == null)
                    m_pageSettings = new PageSettings();
                return m_pageSettings;
            }
        }

        /// <summary>True between StartDoc and EndDoc.</summary>
        public bool IsStarted
        {
            get { return m_started; }
        }

        /// <summary>Starts a new document, dropping what an earlier one held.</summary>
        public void StartDoc()
        {
            m_blocks.Clear();
            m_started = true;
        }

        public void EndDoc()
        {
            m_started = false;
        }

        /// <summary>Throws the document's content away.</summary>
        public void KillDoc()
        {
            m_blocks.Clear();
            m_started = false;
        }

        public void RenderBlockText(string text)
        {
            RenderBlockText(text, m_style.Font);
        }

        public void RenderBlockText(string text, Font font)
        {
            RenderText rt = new RenderText(this);
            rt.Text = text ?? "";
            rt.Style.Font = font;
            m_blocks.Add(rt);
        }

        /// <summary>Appends a text or table object to the document.</summary>
        public void RenderBlock(RenderObject ro)
        {
            if (ro == null)
                throw new ArgumentNullException("ro");
            m_blocks.Add(ro);
        }

        /// <summary>The document's content as plain text lines (what the preview stand-in shows).</summary>
        internal List<string> GetTextLines()
        {
            List<string> lines = new List<string>();
            int width = 0;
            List<string> probe = new List<string>();
            foreach (RenderObject ro in m_blocks)
                if (ro is RenderTable)
                {
                    probe.Clear();
                    ro.AppendText(probe, 0);
                    foreach (string l in probe)
                        width = Math.Max(width, l.Length);
                }
            if (m_pageHeader.Height > 0 && !string.IsNullOrEmpty(m_pageHeader.RenderText.Text))
                C1.C1Preview.TextLayout.AddText(lines, PageText(m_pageHeader.RenderText.Text), -1, width);
            foreach (RenderObject ro in m_blocks)
                ro.AppendText(lines, width);
            if (m_pageFooter.Height > 0 && !string.IsNullOrEmpty(m_pageFooter.RenderText.Text))
            {
                lines.Add("");
                C1.C1Preview.TextLayout.AddText(lines, PageText(m_pageFooter.RenderText.Text), 0, width);
            }
            return lines;
        }

        // The text preview is one long page.
        private static string PageText(string text)
        {
            return text.Replace("[@@PageNo@@]", "1").Replace("[@@PageCount@@]", "1");
        }
    }
}
