// Stand-in for ComponentOne's document engines, written from the project's callers: lays out what a document
// holds (text blocks and tables with spans) as plain text lines, which the preview stand-in shows.
using System;
using System.Collections.Generic;
using System.Text;

namespace C1.C1Preview
{
    /// <summary>A table reduced to texts: cell texts, spans and horizontal alignment (-1 left, 0 centre, 1 right).</summary>
    internal class TextGrid
    {
        internal readonly int Rows, Cols;
        internal readonly string[,] Text;
        internal readonly int[,] RowSpan, ColSpan, Align;

        internal TextGrid(int rows, int cols)
        {
            Rows = rows;
            Cols = cols;
            Text = new string[rows, cols];
            RowSpan = new int[rows, cols];
            ColSpan = new int[rows, cols];
            Align = new int[rows, cols];
        }
    }

    internal static class TextLayout
    {
        /// <summary>Centres a text block over the given width.</summary>
        internal static void AddText(List<string> lines, string text, int align, int width)
        {
            foreach (string line in (text ?? "").Replace("\r", "").Split('\n'))
                lines.Add(Pad(line, Math.Max(width, line.Length), align).TrimEnd());
        }

        /// <summary>Draws a table with | and - lines; a spanned cell's text fills the whole span.</summary>
        internal static List<string> Table(TextGrid g)
        {
            List<string> result = new List<string>();
            if (g.Rows == 0 || g.Cols == 0)
                return result;

            // owner row/col of each grid position
            int[,] ownR = new int[g.Rows, g.Cols], ownC = new int[g.Rows, g.Cols];
            for (int r = 0; r < g.Rows; r++)
                for (int c = 0; c < g.Cols; c++)
                    ownR[r, c] = -1;
            for (int r = 0; r < g.Rows; r++)
                for (int c = 0; c < g.Cols; c++)
                {
                    if (ownR[r, c] >= 0)
                        continue;
                    int rs = Math.Max(1, Math.Min(g.RowSpan[r, c], g.Rows - r));
                    int cs = Math.Max(1, Math.Min(g.ColSpan[r, c], g.Cols - c));
                    for (int i = 0; i < rs; i++)
                        for (int j = 0; j < cs; j++)
                            if (ownR[r + i, c + j] < 0)
                            {
                                ownR[r + i, c + j] = r;
                                ownC[r + i, c + j] = c;
                            }
                    g.RowSpan[r, c] = rs;
                    g.ColSpan[r, c] = cs;
                }

            // Widths are counted in characters from the longest text line of each cell, so any
            // width set on a table column has no effect, unlike the real engine, which honours set
            // widths and measures text with its font.
            int[] width = new int[g.Cols];
            for (int c = 0; c < g.Cols; c++)
                width[c] = 1;
            for (int pass = 0; pass < 2; pass++)
                for (int r = 0; r < g.Rows; r++)
                    for (int c = 0; c < g.Cols; c++)
                    {
                        if (ownR[r, c] != r || ownC[r, c] != c || (g.ColSpan[r, c] == 1) != (pass == 0))
                            continue;
                        int need = MaxLine(g.Text[r, c]);
                        int have = SpanWidth(width, c, g.ColSpan[r, c]);
                        if (need > have)
                            width[c + g.ColSpan[r, c] - 1] += need - have;
                    }

            for (int r = 0; r < g.Rows; r++)
            {
                result.Add(Separator(g, ownR, width, r));
                int height = 1;
                for (int c = 0; c < g.Cols; c++)
                    if (ownR[r, c] == r && ownC[r, c] == c)
                        height = Math.Max(height, Lines(g.Text[r, c]).Length);
                for (int l = 0; l < height; l++)
                {
                    StringBuilder sb = new StringBuilder("|");
                    for (int c = 0; c < g.Cols; )
                    {
                        int oc = ownC[r, c], or = ownR[r, c];
                        int cs = g.ColSpan[or, oc] - (c - oc);
                        string[] t = or == r ? Lines(g.Text[or, oc]) : new string[0];
                        sb.Append(' ').Append(Pad(l < t.Length ? t[l] : "", SpanWidth(width, c, cs), g.Align[or, oc])).Append(" |");
                        c += cs;
                    }
                    result.Add(sb.ToString());
                }
            }
            result.Add(Separator(g, ownR, width, g.Rows));
            return result;
        }

        private static string Separator(TextGrid g, int[,] ownR, int[] width, int r)
        {
            StringBuilder sb = new StringBuilder("+");
            for (int c = 0; c < g.Cols; c++)
            {
                bool inside = r > 0 && r < g.Rows && ownR[r, c] < r;
                sb.Append(inside ? ' ' : '-', width[c] + 2).Append('+');
            }
            return sb.ToString();
        }

        private static int SpanWidth(int[] width, int c, int span)
        {
            int w = 0;
            for (int i = c; i < c + span && i < width.Length; i++)
                w += width[i];
            return w + 3 * (span - 1);
        }

        private static string[] Lines(string text)
        {
            return string.IsNullOrEmpty(text) ? new string[0] : text.Replace("\r", "").Split('\n');
        }

        private static int MaxLine(string text)
        {
            int m = 0;
            foreach (string l in Lines(text))
                m = Math.Max(m, l.Length);
            return m;
        }

        private static string Pad(string s, int width, int align)
        {
            if (s.Length >= width)
                return s;
            if (align > 0)
                return s.PadLeft(width);
            if (align == 0)
                return s.PadLeft(s.Length + (width - s.Length) / 2).PadRight(width);
            return s.PadRight(width);
        }
    }
}
