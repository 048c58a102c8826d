/*
 * Keeps table cell formatting in a private C1Preview Style and copies it onto other styles through
 * AssignStyleTo. The constructor sets font, alignment, word wrap and background, and the
 * properties read and write the same Style. ContentAlignment is stored split into a vertical and a
 * horizontal part and recombined when read. The border is kept apart and copied only when one is
 * given.
 */
using System.Drawing;
using C1.C1Preview;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    #region Klasa Document2CellStyle

    /// <summary>
    /// Wraps a C1Preview Style so ICellStyle settings can be applied to the cells and rows of a RenderTable.
    /// </summary>
    public class Document2CellStyle : ICellStyle {
        #region Pola prywatne

        private Style m_style;
        private LineDef m_border;

        #endregion

        #region Konstruktory

        /// <summary>
        /// A null border leaves the borders of the styled cells as they are; otherwise all four sides get it.
        /// </summary>
        internal Document2CellStyle(Font font, ContentAlignment textAlignment, bool wordWrap, Color backColor, LineDef border) {
            m_style = new Style();
            m_style.Font = font;
            SetTextAlignment(textAlignment);
            m_style.WordWrap = wordWrap;
            m_style.BackColor = backColor;
            m_border = border;
        }

        #endregion

        #region Metody publiczne

        /// <summary>
        /// Copies font, alignment, word wrap, colours, angle and (when set) the border to the target style.
        /// </summary>
        public void AssignStyleTo(Style target) {
            // TextColor and TextAngle are not set by the constructor, so they pass on whatever
            // m_style holds by default unless changed through the properties.
            target.Font = m_style.Font;
            target.TextAlignHorz = m_style.TextAlignHorz;
            target.TextAlignVert = m_style.TextAlignVert;
            target.WordWrap = m_style.WordWrap;
            target.BackColor = m_style.BackColor;
            target.TextColor = m_style.TextColor;
            target.TextAngle = m_style.TextAngle;
            // A null border skips this step, so the target keeps its own borders; the header, body
            // and footer styles built in Document2TableReport all pass null.
            if(m_border != null)
                target.Borders.All = m_border;
        }

        #endregion

        #region Metody prywatne

        /// <summary>
        /// Each of the nine single values sets both parts, e.g. MiddleRight gives Center and Right;
        /// a value outside these nine, such as two flags combined, matches no branch and leaves
        /// both parts as they were.
        /// </summary>
        private void SetTextAlignment(ContentAlignment alignment) {
            if(alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.TopRight)
                m_style.TextAlignVert = AlignVertEnum.Top;
            else if(alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.MiddleRight)
                m_style.TextAlignVert = AlignVertEnum.Center;
            else if(alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.BottomRight)
                m_style.TextAlignVert = AlignVertEnum.Bottom;

            if(alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.BottomLeft)
                m_style.TextAlignHorz = AlignHorzEnum.Left;
            else if(alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.BottomCenter)
                m_style.TextAlignHorz = AlignHorzEnum.Center;
            else if(alignment == ContentAlignment.TopRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.BottomRight)
                m_style.TextAlignHorz = AlignHorzEnum.Right;
        }

        #endregion

        #region Właściwości publiczne

        public Color BackColor {
            get { return m_style.BackColor; }
            set { m_style.BackColor = value; }
        }

        public Font Font {
            get { return m_style.Font; }
            set { m_style.Font = value; }
        }

        /// <summary>
        /// Combines the two alignment parts back into a ContentAlignment.
        /// </summary>
        public ContentAlignment TextAlignment {
            get {
                // Top, Center and Bottom map to 0, 1 and 2, and Left, Center and Right to 0, 1 and
                // 2; each vertical step moves four bits. For example, Bottom and Center give v = 2
                // and h = 1, and 1 << 9 = 512, which is BottomCenter.
                int v = m_style.TextAlignVert == AlignVertEnum.Top ? 0 : m_style.TextAlignVert == AlignVertEnum.Center ? 1 : 2;
                int h = m_style.TextAlignHorz == AlignHorzEnum.Left ? 0 : m_style.TextAlignHorz == AlignHorzEnum.Center ? 1 : 2;
                // ContentAlignment: Top* = 1,2,4; Middle* = 16,32,64; Bottom* = 256,512,1024.
                return (ContentAlignment)(1 << (v * 4 + h));
            }
            set { SetTextAlignment(value); }
        }

        public int TextAngle {
            // The stored angle is a double; the cast drops any fraction, so 45.7 reads back as 45,
            // and the setter stores whole numbers only.
            get { return (int)m_style.TextAngle; }
            set { m_style.TextAngle = (double)value; }
        }

        public Color TextColor {
            get { return m_style.TextColor; }
            set { m_style.TextColor = value; }
        }

        public bool WordWrap {
            get { return m_style.WordWrap; }
            set { m_style.WordWrap = value; }
        }

        #endregion
    }

    #endregion
}
