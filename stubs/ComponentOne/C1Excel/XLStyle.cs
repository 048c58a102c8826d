// Stand-in for ComponentOne C1.C1Excel, written from the project's callers (parts 002, 013, 014): the cell style
// (font, alignment, borders, colours, number format, word wrap, rotation) and its enums.
using System;
using System.Drawing;

namespace C1.C1Excel
{
    public enum XLLineStyleEnum
    {
        None = 0,
        Thin,
        Medium,
        Thick,
        Double,
        Dotted
    }

    public enum XLAlignHorzEnum
    {
        Left,
        Center,
        Right
    }

    public enum XLAlignVertEnum
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>A cell style. Unset alignment stays "general" in the written file; Color.Empty means no colour.</summary>
    public class XLStyle : ICloneable
    {
        private readonly C1XLBook m_book;
        private XLAlignHorzEnum? m_alignHorz;
        private XLAlignVertEnum? m_alignVert;

        public XLStyle(C1XLBook book)
        {
            m_book = book;
            BackColor = Color.Empty;
            ForeColor = Color.Empty;
        }

        public C1XLBook Book
        {
            get { return m_book; }
        }

        public XLLineStyleEnum BorderLeft { get; set; }
        public XLLineStyleEnum BorderRight { get; set; }
        public XLLineStyleEnum BorderTop { get; set; }
        public XLLineStyleEnum BorderBottom { get; set; }
        public Font Font { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        /// <summary>Excel number format ("@" = text); null or empty = General.</summary>
        public string Format { get; set; }
        public bool WordWrap { get; set; }
        /// <summary>Text angle in degrees (90 = bottom to top).</summary>
        public int Rotation { get; set; }

        public XLAlignHorzEnum AlignHorz
        {
            get { return m_alignHorz ?? XLAlignHorzEnum.Left; }
            set { m_alignHorz = value; }
        }

        public XLAlignVertEnum AlignVert
        {
            get { return m_alignVert ?? XLAlignVertEnum.Bottom; }
            set { m_alignVert = value; }
        }

        internal bool HasAlignHorz
        {
            get { return m_alignHorz.HasValue; }
        }

        internal bool HasAlignVert
        {
            get { return m_alignVert.HasValue; }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
