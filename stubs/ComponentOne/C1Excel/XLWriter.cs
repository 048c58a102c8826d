// Stand-in for ComponentOne C1.C1Excel, written from the project's callers (parts 002, 013, 014): writes a
// C1XLBook to .xls (HSSF) or .xlsx (XSSF) through the NuGet package NPOI 2.7.2.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace C1.C1Excel
{
    internal class XLWriter
    {
        // Column widths are twips in C1Excel and 1/256 of a character in Excel; one character of the
        // default font is about 7 pixels = 105 twips.
        private const double TwipsPerChar = 105.0;

        private readonly IWorkbook m_workbook;
        private readonly bool m_xlsx;
        private readonly Dictionary<string, ICellStyle> m_styles = new Dictionary<string, ICellStyle>();
        private readonly Dictionary<string, IFont> m_fonts = new Dictionary<string, IFont>();

        private XLWriter(bool xlsx)
        {
            m_xlsx = xlsx;
            m_workbook = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
        }

        internal static void Write(C1XLBook book, string fileName)
        {
            bool xlsx = string.Equals(Path.GetExtension(fileName), ".xlsx", StringComparison.OrdinalIgnoreCase);
            XLWriter writer = new XLWriter(xlsx);
            HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < book.Sheets.Count; i++)
                writer.WriteSheet(book.Sheets[i], UniqueSheetName(book.Sheets[i].Name, i, names));
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                writer.m_workbook.Write(fs, false);
            writer.m_workbook.Close();
        }

        // Excel wants unique names of at most 31 characters without []:*?/\ .
        private static string UniqueSheetName(string name, int index, HashSet<string> names)
        {
            if (string.IsNullOrEmpty(name))
                name = "Sheet" + (index + 1);
            name = WorkbookUtil.CreateSafeSheetName(name);
            string result = name;
            for (int n = 2; names.Contains(result); n++)
            {
                string suffix = "(" + n + ")";
                result = (name.Length + suffix.Length > 31 ? name.Substring(0, 31 - suffix.Length) : name) + suffix;
            }
            names.Add(result);
            return result;
        }

        private void WriteSheet(XLSheet xs, string name)
        {
            ISheet sheet = m_workbook.CreateSheet(name);

            if (xs.DefaultRowHeight > 0)
                sheet.DefaultRowHeight = ToShort(xs.DefaultRowHeight);
            for (int c = 0; c < xs.Columns.Count; c++)
            {
                int width = xs.Columns[c].Width;
                if (width > 0)
                    sheet.SetColumnWidth(c, Math.Min(255 * 256, (int)(width / TwipsPerChar * 256)));
            }

            for (int r = 0; r < xs.Rows.Count; r++)
            {
                XLRow xr = xs.Rows[r];
                IRow row = sheet.CreateRow(r);
                if (xr.Height > 0)
                    row.Height = ToShort(xr.Height);
                if (xr.PageBreak && r > 0)
                    sheet.SetRowBreak(r - 1);
                foreach (KeyValuePair<int, XLCell> pair in xr.Cells)
                {
                    if (pair.Value.Value == null && pair.Value.Style == null)
                        continue;
                    ICell cell = row.CreateCell(pair.Key);
                    SetValue(cell, pair.Value.Value);
                    if (pair.Value.Style != null)
                        cell.CellStyle = GetStyle(pair.Value.Style);
                }
            }

            for (int i = 0; i < xs.MergedCells.Count; i++)
            {
                XLCellRange range = xs.MergedCells[i];
                if (range.RowCount * range.ColumnCount < 2)
                    continue;
                sheet.AddMergedRegionUnsafe(new CellRangeAddress(range.RowFrom, range.RowFrom + range.RowCount - 1,
                    range.ColumnFrom, range.ColumnFrom + range.ColumnCount - 1));
            }

            XLPrintSettings ps = xs.PrintSettings;
            sheet.PrintSetup.Landscape = ps.Landscape;
            sheet.PrintSetup.PaperSize = ToShort((int)ps.PaperKind);
            if (ps.FitPagesAcross > 0)
            {
                sheet.FitToPage = true;
                sheet.PrintSetup.FitWidth = ToShort(ps.FitPagesAcross);
                sheet.PrintSetup.FitHeight = 0;
            }
            sheet.SetMargin(MarginType.TopMargin, ps.MarginTop);
            sheet.SetMargin(MarginType.BottomMargin, ps.MarginBottom);
            sheet.SetMargin(MarginType.LeftMargin, ps.MarginLeft);
            sheet.SetMargin(MarginType.RightMargin, ps.MarginRight);
        }

        private static short ToShort(int value)
        {
            return (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, value));
        }

        private static void SetValue(ICell cell, object value)
        {
            if (value == null || value == DBNull.Value)
                return;
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.String:
                case TypeCode.Char:
                    cell.SetCellValue(value.ToString());
                    break;
                case TypeCode.Boolean:
                    cell.SetCellValue((bool)value);
                    break;
                case TypeCode.DateTime:
                    cell.SetCellValue((DateTime)value);
                    break;
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    cell.SetCellValue(Convert.ToDouble(value));
                    break;
                default:
                    cell.SetCellValue(value.ToString());
                    break;
            }
        }

        private ICellStyle GetStyle(XLStyle xs)
        {
            // Styles are shared by value, since Excel keeps a limited number of them.
            string key = string.Join("|", xs.BorderLeft, xs.BorderRight, xs.BorderTop, xs.BorderBottom, FontKey(xs.Font),
                xs.BackColor.ToArgb(), xs.BackColor.IsEmpty, xs.ForeColor.ToArgb(), xs.ForeColor.IsEmpty, xs.Format,
                xs.WordWrap, xs.Rotation, xs.HasAlignHorz ? xs.AlignHorz.ToString() : "", xs.HasAlignVert ? xs.AlignVert.ToString() : "");
            ICellStyle style;
            if (m_styles.TryGetValue(key, out style))
                return style;

            style = m_workbook.CreateCellStyle();
            style.BorderLeft = ToBorder(xs.BorderLeft);
            style.BorderRight = ToBorder(xs.BorderRight);
            style.BorderTop = ToBorder(xs.BorderTop);
            style.BorderBottom = ToBorder(xs.BorderBottom);
            style.WrapText = xs.WordWrap;
            if (xs.Rotation != 0)
                style.Rotation = ToShort(Math.Max(-90, Math.Min(90, xs.Rotation)));
            if (!string.IsNullOrEmpty(xs.Format))
                style.DataFormat = m_workbook.CreateDataFormat().GetFormat(xs.Format);
            if (xs.HasAlignHorz)
                style.Alignment = xs.AlignHorz == XLAlignHorzEnum.Left ? HorizontalAlignment.Left
                    : xs.AlignHorz == XLAlignHorzEnum.Center ? HorizontalAlignment.Center : HorizontalAlignment.Right;
            if (xs.HasAlignVert)
                style.VerticalAlignment = xs.AlignVert == XLAlignVertEnum.Top ? VerticalAlignment.Top
                    : xs.AlignVert == XLAlignVertEnum.Center ? VerticalAlignment.Center : VerticalAlignment.Bottom;
            if (!xs.BackColor.IsEmpty && xs.BackColor.A > 0)
            {
                style.FillPattern = FillPattern.SolidForeground;
                if (m_xlsx)
                    ((XSSFCellStyle)style).SetFillForegroundColor(new XSSFColor(new byte[] { xs.BackColor.R, xs.BackColor.G, xs.BackColor.B }));
                else
                    style.FillForegroundColor = PaletteIndex(xs.BackColor);
            }
            if (xs.Font != null || !xs.ForeColor.IsEmpty)
                style.SetFont(GetFont(xs.Font, xs.ForeColor));

            m_styles.Add(key, style);
            return style;
        }

        private static string FontKey(Font font)
        {
            return font == null ? "" : font.Name + "/" + font.SizeInPoints + "/" + (int)font.Style;
        }

        private IFont GetFont(Font font, Color color)
        {
            string key = FontKey(font) + "|" + color.ToArgb() + color.IsEmpty;
            IFont f;
            if (m_fonts.TryGetValue(key, out f))
                return f;
            f = m_workbook.CreateFont();
            if (font != null)
            {
                f.FontName = font.Name;
                f.FontHeightInPoints = font.SizeInPoints;
                f.IsBold = font.Bold;
                f.IsItalic = font.Italic;
                f.IsStrikeout = font.Strikeout;
                if (font.Underline)
                    f.Underline = FontUnderlineType.Single;
            }
            if (!color.IsEmpty)
            {
                if (m_xlsx)
                    ((XSSFFont)f).SetColor(new XSSFColor(new byte[] { color.R, color.G, color.B }));
                else
                    f.Color = PaletteIndex(color);
            }
            m_fonts.Add(key, f);
            return f;
        }

        // BIFF files carry a 56-colour palette: the nearest entry is used.
        private short PaletteIndex(Color color)
        {
            HSSFPalette palette = ((HSSFWorkbook)m_workbook).GetCustomPalette();
            NPOI.HSSF.Util.HSSFColor c = palette.FindSimilarColor(color.R, color.G, color.B);
            return c == null ? NPOI.HSSF.Util.HSSFColor.Automatic.Index : c.Indexed;
        }

        private static BorderStyle ToBorder(XLLineStyleEnum line)
        {
            switch (line)
            {
                case XLLineStyleEnum.Thin: return BorderStyle.Thin;
                case XLLineStyleEnum.Medium: return BorderStyle.Medium;
                case XLLineStyleEnum.Thick: return BorderStyle.Thick;
                case XLLineStyleEnum.Double: return BorderStyle.Double;
                case XLLineStyleEnum.Dotted: return BorderStyle.Dotted;
                default: return BorderStyle.None;
            }
        }
    }
}
