/*
 * Hands out XLStyle objects for one C1XLBook so that cells with identical formatting share a
 * single style instead of each getting its own. getStyle first asks findStyle to scan the cached
 * list for a style matching all thirteen attributes. If none matches, it builds a new style bound
 * to the book, fills every attribute and appends it to the list. Count reports how many distinct
 * styles have been created.
 */
using System.Collections;

using TalvaVo.DBManager;

namespace TalvaVo.ComponentOne.Print
{
	public class StyleEngine
	{
		public int Count
		{
			get { return styles.Count; }
		}

		/// <summary>
		/// Every style getStyle created, in creation order; findStyle searches this list.
		/// </summary>
		ArrayList styles = new ArrayList();
		C1.C1Excel.C1XLBook xBook;


		public StyleEngine(C1.C1Excel.C1XLBook xB)
		{
			xBook = xB;
		}

		public C1.C1Excel.XLStyle getStyle(C1.C1Excel.XLLineStyleEnum borderLeft, C1.C1Excel.XLLineStyleEnum borderRight, C1.C1Excel.XLLineStyleEnum borderTop, C1.C1Excel.XLLineStyleEnum borderBottom, float fontSize, bool bold,	bool italic, C1.C1Excel.XLAlignHorzEnum xlLAlignHorzEnum,	C1.C1Excel.XLAlignVertEnum xlAlignVertEnum,	System.Drawing.Color backColor,	System.Drawing.Color foreColor,	string numberFormat, bool wordWrap = false)
		{
			C1.C1Excel.XLStyle s = findStyle(borderLeft, borderRight, borderTop, borderBottom, fontSize, bold, italic, xlLAlignHorzEnum, xlAlignVertEnum, backColor, foreColor, numberFormat, wordWrap);
			if(s != null)
				return s;

			// A style is built only when no cached one matches, so two calls with equal arguments
			// return the same object.
			s = new C1.C1Excel.XLStyle(xBook);

			s.BorderLeft = borderLeft;
			s.BorderRight = borderRight;
			s.BorderTop = borderTop;
			s.BorderBottom = borderBottom;

			// The font family is always Arial; the flags pick one of four styles, e.g. bold true
			// and italic false gives FontStyle.Bold.
			if(!bold && !italic)
				s.Font = new System.Drawing.Font("Arial", fontSize);
			else if(bold && !italic)
				s.Font = new System.Drawing.Font("Arial", fontSize, System.Drawing.FontStyle.Bold);
			else if(!bold && italic)
				s.Font = new System.Drawing.Font("Arial", fontSize, System.Drawing.FontStyle.Italic);
			else
				s.Font = new System.Drawing.Font("Arial", fontSize, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);

			s.AlignHorz = xlLAlignHorzEnum;
			s.AlignVert = xlAlignVertEnum;
			s.BackColor = backColor;
			s.ForeColor = foreColor;
			s.Format = numberFormat;
			s.WordWrap = wordWrap;
			// The style is added only after every property is set, so later lookups compare
			// complete values.
			styles.Add(s);
			return s;
		}

		C1.C1Excel.XLStyle findStyle(C1.C1Excel.XLLineStyleEnum borderLeft, C1.C1Excel.XLLineStyleEnum borderRight, C1.C1Excel.XLLineStyleEnum borderTop, C1.C1Excel.XLLineStyleEnum borderBottom, float fontSize, bool bBold,	bool bItalic, C1.C1Excel.XLAlignHorzEnum xlLAlignHorzEnum, C1.C1Excel.XLAlignVertEnum xlAlignVertEnum,	System.Drawing.Color backColor,  System.Drawing.Color foreColor,	string numberFormat, bool bWrap)
		{
			bool bFound = false;
			C1.C1Excel.XLStyle s = null;
			// A linear scan whose cost grows with Count; the first match wins.
			for(int i=0; i<styles.Count; i++)
			{
				s = (C1.C1Excel.XLStyle)styles[i];
				if(	s.BorderLeft == borderLeft && 
					s.BorderRight == borderRight &&
					s.BorderTop == borderTop &&
					s.BorderBottom == borderBottom &&
					s.Font.Size == fontSize &&
					s.Font.Bold == bBold &&
					s.Font.Italic == bItalic &&
					s.AlignHorz == xlLAlignHorzEnum &&
					s.AlignVert == xlAlignVertEnum &&
					s.BackColor == backColor &&
					s.ForeColor == foreColor &&
					s.Format == numberFormat &&
					s.WordWrap == bWrap)
					{
						bFound = true;
						break;
					}
			}

			// The flag is needed because s still holds the last style examined when nothing
			// matched, and an empty list also yields null.
			if(bFound)
				return s;
			else
				return null;
			
		}

	}
}
