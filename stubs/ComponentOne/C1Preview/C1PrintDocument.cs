// Stand-in for ComponentOne C1.C1Preview (the newer document engine), written from the project's callers (parts
// 013, 014): a document that keeps what the code puts into it (text blocks, tables with cells, spans and styles)
// and page settings; C1.Win.C1Preview's preview shows that content as text. Nothing is laid out on pages.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;

namespace C1.C1Preview
{
    public enum UnitTypeEnum
    {
        Point,
        Mm,
        Cm,
        Inch,
        Pixel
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

    /// <summary>A length with its unit; made from a number (document's default unit) or a text like "20mm".</summary>
    public struct Unit
    {
        private readonly double m_value;
        private readonly UnitTypeEnum m_units;

        public Unit(double value, UnitTypeEnum units)
        {
            m_value = value;
            m_units = units;
        }

        public Unit(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            string t = text.Trim().ToLowerInvariant();
            string[] suffixes = { "mm", "cm", "in", "pt", "px" };
            UnitTypeEnum[] units = { UnitTypeEnum.Mm, UnitTypeEnum.Cm, UnitTypeEnum.Inch, UnitTypeEnum.Point, UnitTypeEnum.Pixel };
            m_units = UnitTypeEnum.Point;
            for (int i = 0; i < suffixes.Length; i++)
                if (t.EndsWith(suffixes[i]))
                {
                    m_units = units[i];
                    t = t.Substring(0, t.Length - suffixes[i].Length);
                    break;
                }
            m_value = double.Parse(t, CultureInfo.InvariantCulture);
        }

        public double Value
        {
            get { return m_value; }
        }

        public UnitTypeEnum Units
        {
            get { return m_units; }
        }

        public static implicit operator Unit(double value)
        {
            return new Unit(value, UnitTypeEnum.Point);
        }

        public override string ToString()
        {
            return m_value.ToString(CultureInfo.InvariantCulture) + m_units;
        }
    }

    /// <summary>A line (border): width and colour.</summary>
    public class LineDef
    {
        public static readonly LineDef Empty = new LineDef(new Unit(0, UnitTypeEnum.Point), Color.Empty);

        public LineDef(Unit width, Color color)
        {
            Width = width;
            Color = color;
        }

        public Unit Width { get; private set; }
        public Color Color { get; private set; }
    }

    public class Borders
    {
        public Borders()
        {
            Top = Bottom = Left = Right = LineDef.Empty;
        }

        public LineDef Top { get; set; }
        public LineDef Bottom { get; set; }
        public LineDef Left { get; set; }
        public LineDef Right { get; set; }

        /// <summary>Sets all four sides at once.</summary>
        public LineDef All
        {
            set { Top = Bottom = Left = Right = value; }
        }
    }

    public class Padding
    {
        /// <summary>Sets all four sides at once.</summary>
        public Unit All
        {
            set { Top = Bottom = Left = Right = value; }
        }

        public Unit Top { get; set; }
        public Unit Bottom { get; set; }
        public Unit Left { get; set; }
        public Unit Right { get; set; }
    }

    /// <summary>The look of a document object. Empty colours and a null font mean "as the parent".</summary>
    public class Style
    {
        public Style()
        {
            BackColor = Color.Empty;
            TextColor = Color.Empty;
            Borders = new Borders();
            Padding = new Padding();
        }

        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public Font Font { get; set; }
        public bool WordWrap { get; set; }
        public double TextAngle { get; set; }
        public AlignHorzEnum TextAlignHorz { get; set; }
        public AlignVertEnum TextAlignVert { get; set; }
        public Borders Borders { get; private set; }
        public Padding Padding { get; private set; }
    }

    /// <summary>Anything placed into a document.</summary>
    public class RenderObject
    {
        private readonly Style m_style = new Style();

        public Style Style
        {
            get { return m_style; }
        }

        public C1PrintDocument Document { get; internal set; }

        internal virtual void AppendText(List<string> lines, int width)
        {
        }
    }

    public class RenderText : RenderObject
    {
        public RenderText()
            : this("")
        {
        }

        public RenderText(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        /// <summary>
        /// Only the horizontal alignment is used here; the font, colours, borders, padding, word
        /// wrap and text angle in Style, which the real engine draws, have no effect on the lines
        /// produced.
        /// </summary>
        internal override void AppendText(List<string> lines, int width)
        {
            int align = Style.TextAlignHorz == AlignHorzEnum.Center ? 0 : Style.TextAlignHorz == AlignHorzEnum.Right ? 1 : -1;
            TextLayout.AddText(lines, Text, align, width);
        }
    }

    /// <summary>A container object; the document's body is one.</summary>
    public class RenderArea : RenderObject
    {
        private readonly RenderObjectCollection m_children;

        public RenderArea()
        {
            m_children = new RenderObjectCollection(this);
        }

        public RenderObjectCollection Children
        {
            get { return m_children; }
        }

        internal override void AppendText(List<string> lines, int width)
        {
            // Texts are centred over the widest table of the area.
            int w = width;
            List<string> probe = new List<string>();
            foreach (RenderObject ro in m_children)
                if (ro is RenderTable)
                {
                    probe.Clear();
                    ro.AppendText(probe, 0);
                    foreach (string l in probe)
                        w = Math.Max(w, l.Length);
                }
            foreach (RenderObject ro in m_children)
                ro.AppendText(lines, w);
        }
    }

    public class RenderObjectCollection : List<RenderObject>
    {
        private readonly RenderArea m_owner;

        internal RenderObjectCollection(RenderArea owner)
        {
            m_owner = owner;
        }

        public new void Add(RenderObject item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (item.Document == null)
                item.Document = m_owner.Document;
            base.Add(item);
        }
    }

    public class C1PageSettings
    {
        public C1PageSettings()
            : this(false, PaperKind.A4, false, "25.4mm", "25.4mm", "25.4mm", "25.4mm")
        {
        }

        public C1PageSettings(bool color, PaperKind paperKind, bool landscape, string leftMargin, string topMargin,
            string rightMargin, string bottomMargin)
        {
            Color = color;
            PaperKind = paperKind;
            Landscape = landscape;
            LeftMargin = new Unit(leftMargin);
            TopMargin = new Unit(topMargin);
            RightMargin = new Unit(rightMargin);
            BottomMargin = new Unit(bottomMargin);
        }

        public bool Color { get; set; }
        public PaperKind PaperKind { get; set; }
        public bool Landscape { get; set; }
        public Unit LeftMargin { get; set; }
        public Unit TopMargin { get; set; }
        public Unit RightMargin { get; set; }
        public Unit BottomMargin { get; set; }
    }

    public class PageLayout
    {
        public PageLayout()
        {
            PageSettings = new C1PageSettings();
        }

        public C1PageSettings PageSettings { get; set; }
    }

    public class PageLayouts
    {
        public PageLayouts()
        {
            Default = new PageLayout();
        }

        public PageLayout Default { get; set; }
    }

    /// <summary>The document: page layout, default unit and style, and the body that holds the content.</summary>
    public class C1PrintDocument : Component
    {
        private readonly RenderArea m_body;
        private readonly PageLayouts m_pageLayouts = new PageLayouts();

        public C1PrintDocument()
        {
            DefaultUnit = UnitTypeEnum.Point;
            m_body = new RenderArea();
            m_body.Document = this;
        }

        public UnitTypeEnum DefaultUnit { get; set; }

        public PageLayouts PageLayouts
        {
            get { return m_pageLayouts; }
        }

        public Style Style
        {
            get { return m_body.Style; }
        }

        public RenderArea Body
        {
            get { return m_body; }
        }

        /// <summary>The document's content as plain text lines (what the preview stand-in shows).</summary>
        internal List<string> GetTextLines()
        {
            // All content comes out as one run of text lines; the page layouts, paper kind,
            // orientation and margins are never consulted, whereas the real engine splits the body
            // into pages from them.
            List<string> lines = new List<string>();
            m_body.AppendText(lines, 0);
            return lines;
        }
    }
}
