/*
 * Provides the C1Excel form of ICellStyle: one XLStyle built for a given workbook.
 * ContentAlignment is split into the workbook's vertical and horizontal alignment and read back
 * the same way. The constructor fixes the text number format and the border lines. The other
 * ICellStyle properties read and write the XLStyle directly, and ExcelStyle exposes it for
 * assigning to cells.
 */
using System.Drawing;
using C1.C1Excel;

namespace TalvaVo.ComponentOne.ReportsEngine
{
    #region Klasa ExcelCellStyle

    public class ExcelCellStyle : ICellStyle {
        #region Pola prywatne

        private XLStyle m_style;

        #endregion

        #region Konstruktory

        /// <summary>
        /// A null backColor keeps the XLStyle's initial background. The horizontal line style goes
        /// to the top and bottom borders, and the vertical one to the left and right.
        /// </summary>
        internal ExcelCellStyle(C1XLBook excelBook, Font font, ContentAlignment textAlignment, bool wordWrap, Color? backColor, 
            XLLineStyleEnum horizontalLineStyle, XLLineStyleEnum verticalLineStyle) {
            m_style = new XLStyle(excelBook);
            // "@" is Excel's text number format, so values in cells with this style are treated as
            // text rather than as numbers or dates.
            m_style.Format = "@";
            m_style.Font = font;
            SetTextAlignment(textAlignment);
            m_style.WordWrap = wordWrap;
            if(backColor.HasValue)
                m_style.BackColor = backColor.Value;
            m_style.BorderBottom = horizontalLineStyle;
            m_style.BorderTop = horizontalLineStyle;
            m_style.BorderLeft = verticalLineStyle;
            m_style.BorderRight = verticalLineStyle;
        }

        #endregion

        #region Metody prywatne

        /// <summary>
        /// Same mapping as DocumentCellStyle: the first word of the ContentAlignment name picks
        /// Top, Center or Bottom, and the second picks Left, Center or Right. Values outside the
        /// nine leave the style unchanged.
        /// </summary>
        private void SetTextAlignment(ContentAlignment alignment) {
            if(alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.TopRight)
                m_style.AlignVert = XLAlignVertEnum.Top;
            else if(alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.MiddleRight)
                m_style.AlignVert = XLAlignVertEnum.Center;
            else if(alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.BottomRight)
                m_style.AlignVert = XLAlignVertEnum.Bottom;

            if(alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.BottomLeft)
                m_style.AlignHorz = XLAlignHorzEnum.Left;
            else if(alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.BottomCenter)
                m_style.AlignHorz = XLAlignHorzEnum.Center;
            else if(alignment == ContentAlignment.TopRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.BottomRight)
                m_style.AlignHorz = XLAlignHorzEnum.Right;
        }

        #endregion

        #region Właściwości publiczne

        public Color BackColor {
            get { return m_style.BackColor; }
            set { m_style.BackColor = value; }
        }

        public XLStyle ExcelStyle {
            get { return m_style; }
        }

        public Font Font {
            get { return m_style.Font; }
            set { m_style.Font = value; }
        }

        /// <summary>
        /// Reverse of SetTextAlignment. Any XL alignment combination not covered, such as a
        /// horizontal value other than Left, Center or Right, makes the getter return MiddleCenter.
        /// </summary>
        public ContentAlignment TextAlignment {
            get {
                if(m_style.AlignVert == XLAlignVertEnum.Top) {
                    if(m_style.AlignHorz == XLAlignHorzEnum.Left)
                        return ContentAlignment.TopLeft;
                    else if(m_style.AlignHorz == XLAlignHorzEnum.Right)
                        return ContentAlignment.TopRight;
                    else if(m_style.AlignHorz == XLAlignHorzEnum.Center)
                        return ContentAlignment.TopCenter;
                } else if(m_style.AlignVert == XLAlignVertEnum.Center) {
                    if(m_style.AlignHorz == XLAlignHorzEnum.Left)
                        return ContentAlignment.MiddleLeft;
                    else if(m_style.AlignHorz == XLAlignHorzEnum.Right)
                        return ContentAlignment.MiddleRight;
                    else if(m_style.AlignHorz == XLAlignHorzEnum.Center)
                        return ContentAlignment.MiddleCenter;
                } else if(m_style.AlignVert == XLAlignVertEnum.Bottom) {
                    if(m_style.AlignHorz == XLAlignHorzEnum.Left)
                        return ContentAlignment.BottomLeft;
                    else if(m_style.AlignHorz == XLAlignHorzEnum.Right)
                        return ContentAlignment.BottomRight;
                    else if(m_style.AlignHorz == XLAlignHorzEnum.Center)
                        return ContentAlignment.BottomCenter;
                }
                return ContentAlignment.MiddleCenter;
            }
            set { SetTextAlignment(value); }
        }

        /// <summary>
        /// Passed straight to Rotation as an int, whereas the document style converts through
        /// double.
        /// </summary>
        public int TextAngle {
            get { return m_style.Rotation; }
            set { m_style.Rotation = value; }
        }

        /// <summary>
        /// The interface's TextColor maps to the XLStyle's ForeColor.
        /// </summary>
        public Color TextColor {
            get { return m_style.ForeColor; }
            set { m_style.ForeColor = value; }
        }

        public bool WordWrap {
            get { return m_style.WordWrap; }
            set { m_style.WordWrap = value; }
        }

        #endregion
    }

    #endregion
}
