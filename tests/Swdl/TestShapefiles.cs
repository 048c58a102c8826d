/*
 * Builds shapefiles byte by byte in a folder unique to each instance, and Dispose deletes the
 * folder. WritePolygons and WritePoints encode the record contents in memory and pass them to
 * WriteShp, which writes the .shp and the matching .shx index. WriteDbf writes the .dbf attribute
 * table under the same base name, so the three files form one shapefile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PL.ZALREVAN.BDL.ShapeLib;

namespace TalvaVo.Tests.Swdl
{
    /// <summary>
    /// Writes small shapefiles (.shp/.shx/.dbf, ESRI layout) for the SWDL tests into a temp folder.
    /// </summary>
    internal sealed class TestShapefiles : IDisposable
    {
        /// <summary>
        /// The folder name carries a GUID, so instances never share a folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "swdl-" + Guid.NewGuid().ToString("N"));

        public TestShapefiles() { Directory.CreateDirectory(Folder); }

        /// <summary>
        /// Deletion errors are swallowed so a file still held open does not turn cleanup into a
        /// test failure.
        /// </summary>
        public void Dispose() { try { Directory.Delete(Folder, true); } catch { } }

        /// <summary>A ring as x0,y0,x1,y1,... (closed: last point equals the first).</summary>
        public static double[] Square(double x, double y, double size, bool clockwise)
        {
            // The shapefile format takes clockwise rings as outer boundaries and counter-clockwise
            // ones as holes. Square(0,0,10,true) runs (0,0),(0,10),(10,10),(10,0),(0,0).
            return clockwise
                ? new[] { x, y, x, y + size, x + size, y + size, x + size, y, x, y }
                : new[] { x, y, x + size, y, x + size, y + size, x, y + size, x, y };
        }

        /// <summary>Polygon shapefile: one record per entry, each a list of rings.</summary>
        public string WritePolygons(string name, List<double[][]> shapes)
        {
            var records = new List<byte[]>();
            foreach (double[][] rings in shapes)
            {
                var b = new BinaryWriter(new MemoryStream());
                // Rings are flat x,y arrays, so the point count is half their length. Two closed
                // squares give 5 + 5 = 10.
                int points = 0; foreach (var r in rings) points += r.Length / 2;
                // A polygon record holds the shape type, the bounding box, the part count and the
                // point count, in that order.
                b.Write((int)ShapeTypes.Polygon); WriteBox(b, rings); b.Write(rings.Length); b.Write(points);
                // Each part's start is the running point total, so two 5-point rings give starts 0
                // and 5.
                int start = 0; foreach (var r in rings) { b.Write(start); start += r.Length / 2; }
                foreach (var r in rings) foreach (double v in r) b.Write(v);
                records.Add(((MemoryStream)b.BaseStream).ToArray());
            }
            return WriteShp(name, (int)ShapeTypes.Polygon, records);
        }

        /// <summary>Point shapefile: x,y per record.</summary>
        public string WritePoints(string name, double[][] points)
        {
            var records = new List<byte[]>();
            foreach (double[] p in points)
            {
                var b = new BinaryWriter(new MemoryStream());
                // A point record is 20 bytes: a 4-byte type followed by two doubles.
                b.Write((int)ShapeTypes.Point); b.Write(p[0]); b.Write(p[1]);
                records.Add(((MemoryStream)b.BaseStream).ToArray());
            }
            return WriteShp(name, (int)ShapeTypes.Point, records);
        }

        /// <summary>DBF with fields "NAME:C:20" or "NAME:N:10"; one row of texts per record.</summary>
        public void WriteDbf(string name, string[] fields, string[][] rows)
        {
            // The record length starts at 1 for the deletion-flag byte. "A:N:10" and "B:C:25" give
            // 36.
            int recLen = 1; foreach (string f in fields) recLen += int.Parse(f.Split(':')[2]);
            var b = new BinaryWriter(File.Create(Path.Combine(Folder, name + ".dbf")));
            // The dBase header opens with version byte 3, three bytes of last-update date and the
            // record count.
            b.Write((byte)3); b.Write(new byte[] { 126, 1, 1 }); b.Write(rows.Length);
            // The header length is 32 bytes plus 32 per field descriptor plus the terminator byte;
            // two fields give 97.
            b.Write((short)(32 + 32 * fields.Length + 1)); b.Write((short)recLen); b.Write(new byte[20]);
            foreach (string f in fields)
            {
                string[] p = f.Split(':');
                var d = new byte[32];
                // The field name fills the start of the zero-filled 32-byte descriptor.
                Encoding.ASCII.GetBytes(p[0]).CopyTo(d, 0);
                // The type letter sits at offset 11 and the width at offset 16 of the descriptor.
                d[11] = (byte)p[1][0]; d[16] = byte.Parse(p[2]);
                b.Write(d);
            }
            b.Write((byte)0x0D);
            foreach (string[] row in rows)
            {
                // A space as deletion flag marks the record as active.
                b.Write((byte)' ');
                for (int i = 0; i < fields.Length; i++)
                {
                    string[] p = fields[i].Split(':');
                    int w = int.Parse(p[2]);
                    // Numeric fields are right-justified, character fields left-justified, each
                    // padded to the field width.
                    b.Write(Encoding.ASCII.GetBytes(p[1] == "N" ? row[i].PadLeft(w) : row[i].PadRight(w)));
                }
            }
            // 0x1A is the dBase end-of-file marker.
            b.Write((byte)0x1A);
            b.Close();
        }

        private static void WriteBox(BinaryWriter b, double[][] rings)
        {
            // Starting from the extreme doubles, the loop reduces the bounds over every point of
            // every ring.
            double x0 = double.MaxValue, y0 = double.MaxValue, x1 = double.MinValue, y1 = double.MinValue;
            foreach (var r in rings)
                for (int i = 0; i < r.Length; i += 2)
                { x0 = Math.Min(x0, r[i]); x1 = Math.Max(x1, r[i]); y0 = Math.Min(y0, r[i + 1]); y1 = Math.Max(y1, r[i + 1]); }
            // The box is written in the order Xmin, Ymin, Xmax, Ymax.
            b.Write(x0); b.Write(y0); b.Write(x1); b.Write(y1);
        }

        private string WriteShp(string name, int type, List<byte[]> records)
        {
            string path = Path.Combine(Folder, name + ".shp");
            // The .shp length is the 100-byte header plus an 8-byte header and the content of each
            // record. Two point records give 100 + 2 × 28 = 156.
            int shpLen = 100; foreach (var r in records) shpLen += 8 + r.Length;
            var shp = new BinaryWriter(File.Create(path));
            var shx = new BinaryWriter(File.Create(Path.Combine(Folder, name + ".shx")));
            WriteHeader(shp, type, shpLen);
            // The .shx holds the 100-byte header plus 8 bytes per record.
            WriteHeader(shx, type, 100 + 8 * records.Count);
            int offset = 100;
            for (int i = 0; i < records.Count; i++)
            {
                // Records are numbered from 1, and the content length is counted in 16-bit words,
                // in big-endian order.
                BigEndian(shp, i + 1); BigEndian(shp, records[i].Length / 2); shp.Write(records[i]);
                // The index entry gives the record's offset in the .shp, also in 16-bit words.
                BigEndian(shx, offset / 2); BigEndian(shx, records[i].Length / 2);
                // The next offset skips this record's 8-byte header and its content.
                offset += 8 + records[i].Length;
            }
            shp.Close(); shx.Close();
            return path;
        }

        private static void WriteHeader(BinaryWriter b, int type, int lengthBytes)
        {
            // The file code 9994, the unused bytes and the length in words are big-endian. The
            // version 1000 and the shape type follow little-endian, as BinaryWriter writes them.
            BigEndian(b, 9994); b.Write(new byte[20]); BigEndian(b, lengthBytes / 2);
            b.Write(1000); b.Write(type);
            // The 64 bytes of the header's bounding box are left as zeros.
            b.Write(new byte[64]);
        }

        private static void BigEndian(BinaryWriter b, int v)
        {
            // BitConverter uses the machine's byte order; on a little-endian host the reversal
            // yields big-endian.
            byte[] a = BitConverter.GetBytes(v); Array.Reverse(a); b.Write(a);
        }
    }
}
