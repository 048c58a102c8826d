/*
 * Reads shapefile geometry and its xBase attribute table. SHPOpen parses the .shp and .shx headers
 * into an SHPHandle holding a per-record offset and size index, and SHPReadObject uses that index
 * to seek to one shape record and decode it into an SHPObject. DBFOpen parses the .dbf header into
 * a DBFHandle with per-field widths, decimals and offsets, which DBFReadAttribute,
 * DBFReadIntegerAttribute and DBFGetFieldInfo then use. The instance shares state across handles:
 * one growable shape-record buffer, one string buffer, the encodings and the error settings. Every
 * public method traps exceptions and appends a message to Debug, then either throws a generic
 * Exception when ThrowErrors is set or returns a neutral value such as null, 0 or FTInvalid.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;

namespace PL.ZALREVAN.BDL.ShapeLib {
    public class GisShapeLib
    {
        /// <summary>
        /// Size in bytes of the fixed DBF file header and of each field descriptor; DBFOpen derives
        /// the field count from it.
        /// </summary>
        private const int XBASE_FLDHDR_SZ = 32;
        /// <summary>
        /// Separator searched with LastIndexOf to cut the extension off the given path before the
        /// fixed .shp, .shx or .dbf extension is appended.
        /// </summary>
        private const string kropka=".";

        /// <summary>
        /// Decoding applied to attribute bytes in DBFReadAttribute; field names in DBFGetFieldInfo
        /// use Encoding.Default instead.
        /// </summary>
        public Encoding ReadEncoding { get { return readEncoding; } set { readEncoding = value; } }
        public Encoding WriteEncoding { get { return writeEncoding; } set { writeEncoding = value; } }

        /// <summary>
        /// Set by every SHPOpen from the host byte order and read by SHPReadObject, so reads on
        /// this instance assume SHPOpen has already run.
        /// </summary>
        private bool bBigEndian;
        /// <summary>
        /// Instance-wide buffer for SHPReadObject, shared by all open shape handles; it grows to
        /// the largest record read so far plus its 8-byte header and is dropped by SHPClose.
        /// </summary>
        private byte[] pabyRec;
        /// <summary>
        /// Tracks the length of pabyRec; zero forces the next SHPReadObject to allocate.
        /// </summary>
        private int nBufSize;
        /// <summary>
        /// Tracks the length of pszStringField; DBFReadAttribute grows it and DBFClose resets it to
        /// zero.
        /// </summary>
        private int nStringFieldLen;
        private char[] pszStringField;
        private bool throwErrors;
        /// <summary>
        /// When true, failures are rethrown as a generic Exception after logging; when false,
        /// methods return null, 0 or FTInvalid instead.
        /// </summary>
        public bool ThrowErrors { get { return throwErrors; } set { throwErrors = value; } }
        private Encoding readEncoding, writeEncoding;

        public GisShapeLib() {
            // Both encodings start as the platform default and can be replaced before any DBF
            // read.
            readEncoding = writeEncoding = Encoding.Default;
        }

        /// <summary>
        /// Returns a new array of newSize holding the first min(old, new) elements of arr, so
        /// shrinking 500 bytes to 97 keeps bytes 0–96; a null arr gives a zero-filled array. On
        /// failure it logs and returns null or throws.
        /// </summary>
        private byte[] Realloc(byte[] arr, int newSize) {
            try {
                if (arr == null) {
                    arr = new byte[newSize];
                    return arr;
                }
                int oldSize = arr.Length;
                byte[] arrCopy = new byte[oldSize];
                Array.Copy(arr, 0, arrCopy, 0, oldSize);
                arr = new byte[newSize];
                Array.Copy(arrCopy, 0, arr, 0, Math.Min(oldSize, newSize));
                arrCopy = null;
                return arr;
            }
            catch {
                debug += "Realloc -> Błąd Realloc.byte\n";
                if (throwErrors) throw new Exception("Błąd Realloc");
                return null;
            }
        }

        /// <summary>
        /// Char twin of the byte Realloc with the same copy and failure rules; DBFReadAttribute
        /// uses it for pszStringField.
        /// </summary>
        private char[] Realloc(char[] arr, int newSize) {
            try {
                if (arr == null) {
                    arr = new char[newSize];
                    return arr;
                }
                int oldSize = arr.Length;
                char[] arrCopy = new char[oldSize];
                Array.Copy(arr, 0, arrCopy, 0, oldSize);
                arr = new char[newSize];
                Array.Copy(arrCopy, 0, arr, 0, Math.Min(oldSize, newSize));
                arrCopy = null;
                return arr;
            }
            catch {
                debug += "Realloc -> Błąd Realloc.char\n";
                if (throwErrors) throw new Exception("Błąd Realloc");
                return null;
            }
        }

        /// <summary>
        /// Opens the .shp/.shx pair that shares the given path's base name, reads the file length
        /// and bounds from the .shp header and the record count from the .shx header, then loads
        /// the whole .shx index into PanRecOffset and PanRecSize in bytes. A wrong .shx header or
        /// an out-of-range count returns null.
        /// </summary>
        public SHPHandle SHPOpen(string file, FileMode mode, FileAccess access) {
            try {
                // Any access other than ReadWrite, including Write, is turned into Read.
                if (access == FileAccess.ReadWrite)
                    access = FileAccess.ReadWrite;
                else
                    access = FileAccess.Read;
                // Header lengths and index entries are big-endian while bounds and record data are
                // little-endian, so the branches below decode by hand or reverse bytes depending
                // on this flag.
                if (BitConverter.IsLittleEndian) bBigEndian = false;
                else bBigEndian = true;
                #region Szukam plików
                string pszFullname;
                SHPHandle psSHP = new SHPHandle();
                byte[] bytebuff;
                int i;
                // Any dot passes this check, even one in a directory name; only the text before
                // the last dot is kept, so "roads.dbf" opens roads.shp and roads.shx.
                int lastdot = file.LastIndexOf(kropka);
                if (lastdot < 0) {
                    debug += "SHPOpen -> Wymagana pełna ścieżka pliku z rozszerzeniem\n";
                    if (throwErrors)
                        throw new Exception("SHPOpen -> Wymagana pełna ścieżka pliku z rozszerzeniem");
                    return null;
                }
                string name = file.Substring(0, lastdot);
                // Only the lower-case extension is tried here; if it cannot be opened, the catch
                // logs and the method returns null.
                pszFullname = name + ".shp";
                try {
                    psSHP.FpSHP = new FileStream(pszFullname, mode, access);
                }
                catch {
                    debug += "SHPOpen -> Błąd otwarcia pliku SHP\n";
                    if (throwErrors)
                        throw new Exception("SHPOpen -> Błąd otwarcia pliku SHP");
                    return null;
                }
                if (psSHP.FpSHP == null) {
                    pszFullname = name + ".SHP";
                    psSHP.FpSHP = new FileStream(pszFullname, mode, access);
                }
                if (psSHP.FpSHP == null)
                    return null;
                pszFullname = name + ".shx";
                try {
                    psSHP.FpSHX = new FileStream(pszFullname, mode, access);
                }
                catch {
                    debug += "SHPOpen -> Błąd otwarcia pliku SHX\n";
                    if (throwErrors)
                        throw new Exception("SHPOpen -> Błąd otwarcia pliku SHX");
                    return null;
                }
                if (psSHP.FpSHX == null) {
                    pszFullname = name + ".SHX";
                    psSHP.FpSHX = new FileStream(pszFullname, mode, access);
                }
                if (psSHP.FpSHX == null) {
                    psSHP.FpSHX.Close();
                    return null;
                }
                #endregion
                #region Odczyt nagłówka pliku SHP
                bytebuff = new byte[100];
                psSHP.FpSHP.Seek(0, SeekOrigin.Begin);
                psSHP.FpSHP.Read(bytebuff, 0, 100);
                // Bytes 24–27 hold the file length as a big-endian count of 16-bit words, so 00 00
                // 00 64 means 100 words and NFileSize becomes 200 bytes.
                psSHP.NFileSize = ((bytebuff[24] * 256 * 256 * 256) + (bytebuff[25] * 256 * 256) + (bytebuff[26] << 8) + bytebuff[27]) * 2;
                psSHP.FpSHX.Seek(0, SeekOrigin.Begin);
                psSHP.FpSHX.Read(bytebuff, 0, 100);
                // The first four bytes of the .shx header must match the expected file code, with
                // either of two values accepted in the fourth byte; on a mismatch both streams are
                // closed and null is returned without a Debug entry.
                if ((bytebuff[0] != 0x00) || (bytebuff[1] != 0x00) || (bytebuff[2] != 0x27) || ((bytebuff[3] != 0x0A) && (bytebuff[3] != 0x0D))) {
                    psSHP.FpSHP.Close();
                    psSHP.FpSHX.Close();
                    return null;
                }
                // The .shx length is also a big-endian word count; the next line removes the
                // 100-byte header and divides by 8 bytes per index entry, so 66 words give 132
                // bytes and (132 − 100) / 8 = 4 records.
                psSHP.NRecords = bytebuff[27] + (bytebuff[26] << 8) + (bytebuff[25] << 16) + (bytebuff[24] << 24);
                psSHP.NRecords = (psSHP.NRecords * 2 - 100) / 8;
                // Only the low byte of the little-endian shape type at offset 32 is taken.
                psSHP.NShapeType = bytebuff[32];
                // A negative count or one above 256,000,000 closes both files and returns null
                // before any array is sized from it.
                if (psSHP.NRecords < 0 || psSHP.NRecords > 256000000) {
                    psSHP.FpSHP.Close();
                    psSHP.FpSHX.Close();
                    psSHP = null;
                    return null;
                }
                byte[] uskladkaDouble;
                // The eight header bounds are little-endian doubles at bytes 36–99: index 0 and 1
                // come from 36/44 (min) and 52/60 (max), index 2 from 68/76 and index 3 from
                // 84/92. On a big-endian host each 8-byte slice is reversed before conversion.
                if (bBigEndian) {
                    uskladkaDouble = new byte[8];
                    Array.Copy(bytebuff, 36, uskladkaDouble, 0, 8);
                    Array.Reverse(uskladkaDouble);
                    psSHP.AdBoundsMin[0] = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(bytebuff, 44, uskladkaDouble, 0, 8);
                    Array.Reverse(uskladkaDouble);
                    psSHP.AdBoundsMin[1] = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(bytebuff, 52, uskladkaDouble, 0, 8);
                    Array.Reverse(uskladkaDouble);
                    psSHP.AdBoundsMax[0] = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(bytebuff, 60, uskladkaDouble, 0, 8);
                    Array.Reverse(uskladkaDouble);
                    psSHP.AdBoundsMax[1] = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(bytebuff, 68, uskladkaDouble, 0, 8);
                    Array.Reverse(uskladkaDouble);
                    psSHP.AdBoundsMin[2] = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(bytebuff, 76, uskladkaDouble, 0, 8);
                    Array.Reverse(uskladkaDouble);
                    psSHP.AdBoundsMax[2] = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(bytebuff, 84, uskladkaDouble, 0, 8);
                    Array.Reverse(uskladkaDouble);
                    psSHP.AdBoundsMin[3] = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(bytebuff, 92, uskladkaDouble, 0, 8);
                    Array.Reverse(uskladkaDouble);
                    psSHP.AdBoundsMax[3] = BitConverter.ToDouble(uskladkaDouble, 0);
                }
                else {
                    psSHP.AdBoundsMin[0] = BitConverter.ToDouble(bytebuff, 36);
                    psSHP.AdBoundsMin[1] = BitConverter.ToDouble(bytebuff, 44);
                    psSHP.AdBoundsMax[0] = BitConverter.ToDouble(bytebuff, 52);
                    psSHP.AdBoundsMax[1] = BitConverter.ToDouble(bytebuff, 60);
                    psSHP.AdBoundsMin[2] = BitConverter.ToDouble(bytebuff, 68);
                    psSHP.AdBoundsMax[2] = BitConverter.ToDouble(bytebuff, 76);
                    psSHP.AdBoundsMin[3] = BitConverter.ToDouble(bytebuff, 84);
                    psSHP.AdBoundsMax[3] = BitConverter.ToDouble(bytebuff, 92);
                }
                psSHP.NMaxRecords = psSHP.NRecords;
                #endregion
                // Math.Max(1, …) gives zero-record files one-element arrays and a non-empty
                // buffer.
                psSHP.PanRecOffset = new int[Math.Max(1, psSHP.NMaxRecords)];
                psSHP.PanRecSize = new int[Math.Max(1, psSHP.NMaxRecords)];
                bytebuff = new byte[Math.Max(1, 8 * psSHP.NRecords)];
                // Index entries start right after the 100-byte header; each is 8 bytes, a
                // big-endian offset followed by a big-endian length, both in 16-bit words.
                psSHP.FpSHX.Seek(100, SeekOrigin.Begin);
                try {
                    psSHP.FpSHX.Read(bytebuff, 0, 8 * psSHP.NRecords);
                }
                catch {
                    debug += "SHPOpen -> Błąd odczytu z pliku SHX\n";
                    if (throwErrors)
                        throw new Exception("SHPOpen -> Błąd odczytu z pliku SHX");
                    return null;
                }
                // Reversing the whole buffer makes every big-endian int readable by BitConverter
                // on a little-endian host, but it also reverses the record order and swaps the two
                // ints inside each entry. So the loop reads the offset at i*8+4 and the length at
                // i*8, and stores them at NRecords−1−i; with 2 records, reversed entry 0 fills
                // record 1.
                if (!bBigEndian) Array.Reverse(bytebuff);
                int nOffset, nLength;
                for (i = 0; i < psSHP.NRecords; i++) {
                    if (!bBigEndian) {
                        nOffset = BitConverter.ToInt32(bytebuff, i * 8 + 4);
                        nLength = BitConverter.ToInt32(bytebuff, i * 8);
                        // Word counts are doubled into bytes, so an offset of 50 words means byte
                        // 100, the first record after the header; sizes count only record content,
                        // without the 8-byte record header.
                        psSHP.PanRecOffset[psSHP.NRecords - 1 - i] = nOffset * 2;
                        psSHP.PanRecSize[psSHP.NRecords - 1 - i] = nLength * 2;
                    }
                    else {
                        nOffset = BitConverter.ToInt32(bytebuff, i * 8);
                        nLength = BitConverter.ToInt32(bytebuff, i * 8 + 4);
                        psSHP.PanRecOffset[i] = nOffset * 2;
                        psSHP.PanRecSize[i] = nLength * 2;
                    }
                }
                bytebuff = null;
                return psSHP;
            }
            catch {
                debug += "SHPOpen -> Błąd\n";
                if (throwErrors)
                    throw new Exception("Błąd SHPOpen");
                return null;
            }
        }

        /// <summary>
        /// Decodes shape hEntity into a new SHPObject, picking the layout from the type code stored
        /// in the record itself: multipart types (3, 5, 13, 15, 23, 25, 31), multipoint types (8,
        /// 18, 28) or point types (1, 11, 21). An index outside 0..NRecords−1, a bad index entry or
        /// counts too large for the record return null.
        /// </summary>
        public SHPObject SHPReadObject(SHPHandle psSHP, int hEntity) {
            try {
                if (hEntity < 0 || hEntity >= psSHP.NRecords)
                    return null;
                // The record plus its 8-byte header must lie inside the .shp stream; the long cast
                // keeps offset + size from wrapping around int.
                if (psSHP.PanRecOffset[hEntity] < 0 || psSHP.PanRecSize[hEntity] < 0 ||
                    (long)psSHP.PanRecOffset[hEntity] + psSHP.PanRecSize[hEntity] + 8 > psSHP.FpSHP.Length)
                    return null;
                // The shared buffer only grows; its old contents do not matter because the read
                // below overwrites them.
                if (psSHP.PanRecSize[hEntity] + 8 > nBufSize) {
                    nBufSize = psSHP.PanRecSize[hEntity] + 8;
                    pabyRec = Realloc(pabyRec, nBufSize);
                }
                /* Read the record */
                psSHP.FpSHP.Seek(psSHP.PanRecOffset[hEntity], SeekOrigin.Begin);
                // The 8-byte record header is read together with the content, so every offset
                // below counts from the start of the header: type at 8, bounding box at 12–43.
                psSHP.FpSHP.Read(pabyRec, 0, psSHP.PanRecSize[hEntity] + 8);
                SHPObject psShape = new SHPObject();
                psShape.NShapeId = hEntity;
                byte[] uskladkaInt,uskladkaDouble;
                int i, iPart, j, k, offset;
                uskladkaInt = new byte[4];
                Array.Copy(pabyRec, 8, uskladkaInt, 0, 4);
                if (bBigEndian) Array.Reverse(uskladkaInt);
                // Record values are little-endian, so they are byte-reversed only on a big-endian
                // host.
                psShape.NSHPType = BitConverter.ToInt32(uskladkaInt, 0);
                #region Multipart Msg
                // Multipart layout: bounding box at 12, part count at 44, point count at 48, then
                // one int per part start from 52.
                if (psShape.NSHPType == 5 ||
                    psShape.NSHPType == 3 ||
                    psShape.NSHPType == 15 ||
                    psShape.NSHPType == 25 ||
                    psShape.NSHPType == 13 ||
                    psShape.NSHPType == 23 ||
                    psShape.NSHPType == 31) {
                    uskladkaDouble = new byte[8];
                    Array.Copy(pabyRec, 12, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.DfXMin = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(pabyRec, 20, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.DfYMin = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(pabyRec, 28, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.DfXMax = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(pabyRec, 36, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.DfYMax = BitConverter.ToDouble(uskladkaDouble, 0);
                    uskladkaInt = new byte[4];
                    Array.Copy(pabyRec, 48, uskladkaInt, 0, 4);
                    if (bBigEndian) Array.Reverse(uskladkaInt);
                    // j is the point count read from 48 and iPart the part count from 44.
                    j = BitConverter.ToInt32(uskladkaInt, 0);
                    Array.Copy(pabyRec, 44, uskladkaInt, 0, 4);
                    if (bBigEndian) Array.Reverse(uskladkaInt);
                    iPart = BitConverter.ToInt32(uskladkaInt, 0);
                    // The fixed 52 bytes, 4 bytes per part (8 for type 31, which also stores part
                    // types) and 16 bytes per XY pair must fit in header plus content: 2 parts and
                    // 10 points of type 5 need 52 + 8 + 160 = 220 bytes, so content of at least
                    // 212 is needed.
                    if (j < 0 || iPart < 0 ||
                        52L + 4L * iPart * (psShape.NSHPType == 31 ? 2 : 1) + 16L * j > psSHP.PanRecSize[hEntity] + 8L)
                        return null;
                    psShape.NVertices = j;
                    psShape.PadfX = new double[j];
                    psShape.PadfY = new double[j];
                    psShape.PadfZ = new double[j];
                    psShape.PadfM = new double[j];
                    psShape.NParts = iPart;
                    // Every part type starts as 5; only type 31 replaces these with values from
                    // the record.
                    psShape.PanPartStart = new int[iPart];
                    psShape.PanPartType = new int[iPart];
                    for (i = 0; i < iPart; i++) {
                        psShape.PanPartType[i] = 5;
                    }
                    for (i = 0; i < iPart; i++) {
                        Array.Copy(pabyRec, 52 + 4 * i, uskladkaInt, 0, 4);
                        if (bBigEndian) Array.Reverse(uskladkaInt);
                        psShape.PanPartStart[i] = BitConverter.ToInt32(uskladkaInt, 0);
                    }
                    // Points begin right after the part starts, or after the part types when the
                    // type is 31.
                    offset = 52 + 4 * iPart;
                    if (psShape.NSHPType == 31) {
                        for (i = 0; i < iPart; i++) {
                            Array.Copy(pabyRec, offset + 4 * i, uskladkaInt, 0, 4);
                            if (bBigEndian) Array.Reverse(uskladkaInt);
                            psShape.PanPartType[i] = BitConverter.ToInt32(uskladkaInt, 0);
                        }
                        offset += 4 * iPart;
                    }
                    // X and Y are stored interleaved, 16 bytes per point.
                    uskladkaDouble = new byte[8];
                    for (i = 0; i < j; i++) {
                        Array.Copy(pabyRec, offset + i * 16, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.PadfX[i] = BitConverter.ToDouble(uskladkaDouble, 0);
                        Array.Copy(pabyRec, offset + i * 16 + 8, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.PadfY[i] = BitConverter.ToDouble(uskladkaDouble, 0);
                    }
                    offset += 16 * j;
                    // Types 13, 15 and 31 carry a Z block: Zmin, Zmax, then one Z per point, so
                    // offset advances by 16 + 8j.
                    if (psShape.NSHPType == 15 ||
                        psShape.NSHPType == 13 ||
                        psShape.NSHPType == 31) {
                        Array.Copy(pabyRec, offset, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.DfZMin = BitConverter.ToDouble(uskladkaDouble, 0);
                        Array.Copy(pabyRec, offset + 8, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.DfZMax = BitConverter.ToDouble(uskladkaDouble, 0);
                        for (i = 0; i < j; i++) {
                            Array.Copy(pabyRec, offset + 16 + i * 8, uskladkaDouble, 0, 8);
                            if (bBigEndian) Array.Reverse(uskladkaDouble);
                            psShape.PadfZ[i] = BitConverter.ToDouble(uskladkaDouble, 0);
                        }
                        offset += 16 + 8 * j;
                    }
                    // The M block is optional and read only when the record still holds Mmin, Mmax
                    // and j values; for one part with 4 points and no Z, offset is 52 + 4 + 64 =
                    // 120, so header plus content must reach 120 + 16 + 32 = 168 bytes. Otherwise
                    // PadfM stays all zero and the M range is not set here.
                    if (psSHP.PanRecSize[hEntity] + 8 >= offset + 16 + 8 * j) {
                        Array.Copy(pabyRec, offset, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.DfMMin = BitConverter.ToDouble(uskladkaDouble, 0 );
                        Array.Copy(pabyRec, offset + 8, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.DfMMax = BitConverter.ToDouble(uskladkaDouble, 0);
                        for (i = 0; i < j; i++) {
                            Array.Copy(pabyRec, offset + 16 + i * 8, uskladkaDouble, 0, 8);
                            if (bBigEndian) Array.Reverse(uskladkaDouble);
                            psShape.PadfM[i] = BitConverter.ToDouble(uskladkaDouble, 0);
                        }
                    }
                }
                #endregion
                #region MultiPoint
                else if (psShape.NSHPType == 8 ||
                        psShape.NSHPType == 28 ||
                        psShape.NSHPType == 18) {
                    // Multipoint layout: bounding box at 12, point count at 44, XY pairs from 48;
                    // the count is checked against 48 + 16k, so 3 points need 96 bytes.
                    uskladkaInt = new byte[4];
                    Array.Copy(pabyRec, 44, uskladkaInt, 0, 4);
                    if (bBigEndian) Array.Reverse(uskladkaInt);
                    k = BitConverter.ToInt32(uskladkaInt, 0);
                    if (k < 0 || 48L + 16L * k > psSHP.PanRecSize[hEntity] + 8L)
                        return null;
                    psShape.NVertices = k;
                    psShape.PadfX = new double[k];
                    psShape.PadfY = new double[k];
                    psShape.PadfZ = new double[k];
                    psShape.PadfM = new double[k];
                    uskladkaDouble = new byte[8];
                    for (i = 0; i < k; i++) {
                        Array.Copy(pabyRec, 48 + 16 * i, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.PadfX[i] = BitConverter.ToDouble(uskladkaDouble, 0);
                        Array.Copy(pabyRec, 48 + 16 * i + 8, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.PadfY[i] = BitConverter.ToDouble(uskladkaDouble, 0);
                    }
                    // Offset points just past the XY pairs; the bounding box is decoded afterwards
                    // from its fixed position.
                    offset = 48 + 16 * k;
                    Array.Copy(pabyRec, 12, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.DfXMin = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(pabyRec, 20, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.DfYMin = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(pabyRec, 28, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.DfXMax = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(pabyRec, 36, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.DfYMax = BitConverter.ToDouble(uskladkaDouble, 0);
                    // Only type 18 in this group carries Z values.
                    if (psShape.NSHPType == 18) {
                        Array.Copy(pabyRec, offset, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.DfZMin = BitConverter.ToDouble(uskladkaDouble, 0);
                        Array.Copy(pabyRec, offset + 8, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.DfZMax = BitConverter.ToDouble(uskladkaDouble, 0);
                        for (i = 0; i < k; i++) {
                            Array.Copy(pabyRec, offset + 16 + i * 8, uskladkaDouble, 0, 8);
                            if (bBigEndian) Array.Reverse(uskladkaDouble);
                            psShape.PadfZ[i] = BitConverter.ToDouble(uskladkaDouble, 0);
                        }
                        offset += 16 + 8 * k;
                    }
                    // Same optional M rule as for multipart shapes, based on k points.
                    if (psSHP.PanRecSize[hEntity] + 8 >= offset + 16 + 8 * k) {
                        Array.Copy(pabyRec, offset, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.DfMMin = BitConverter.ToDouble(uskladkaDouble, 0);
                        Array.Copy(pabyRec, offset + 8, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.DfMMax = BitConverter.ToDouble(uskladkaDouble, 0);
                        for (i = 0; i < k; i++) {
                            Array.Copy(pabyRec, offset + 16 + i * 8, uskladkaDouble, 0, 8);
                            if (bBigEndian) Array.Reverse(uskladkaDouble);
                            psShape.PadfM[i] = BitConverter.ToDouble(uskladkaDouble, 0);
                        }                        
                    }
                }
                #endregion
                #region point
                else if (psShape.NSHPType == 1 ||
                    psShape.NSHPType == 21 ||
                    psShape.NSHPType == 11) {
                    // Points hold one vertex, so each coordinate array has one element.
                    psShape.NVertices = 1;
                    psShape.PadfX = new double[1];
                    psShape.PadfY = new double[1];
                    psShape.PadfZ = new double[1];
                    psShape.PadfM = new double[1];
                    uskladkaDouble = new byte[8];
                    Array.Copy(pabyRec, 12, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.PadfX[0] = BitConverter.ToDouble(uskladkaDouble, 0);
                    Array.Copy(pabyRec, 20, uskladkaDouble, 0, 8);
                    if (bBigEndian) Array.Reverse(uskladkaDouble);
                    psShape.PadfY[0] = BitConverter.ToDouble(uskladkaDouble, 0);
                    // 28 is just past X and Y; for type 11 a Z value follows and moves the M
                    // position to 36.
                    offset = 28;
                    if (psShape.NSHPType == 11) {
                        Array.Copy(pabyRec, offset, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.PadfZ[0] = BitConverter.ToDouble(uskladkaDouble, 0);
                        offset += 8;
                    }
                    // For type 1 the content is 20 bytes, so 28 bytes are available and the M test
                    // (36) fails, leaving M at 0; type 21 has 28 content bytes, 36 available, so M
                    // is read.
                    if (psSHP.PanRecSize[hEntity] + 8 >= offset + 8) {
                        Array.Copy(pabyRec, offset, uskladkaDouble, 0, 8);
                        if (bBigEndian) Array.Reverse(uskladkaDouble);
                        psShape.PadfM[0] = BitConverter.ToDouble(uskladkaDouble, 0);
                    }
                    // A point's bounds collapse to the point itself.
                    psShape.DfXMin = psShape.DfXMax = psShape.PadfX[0];
                    psShape.DfYMin = psShape.DfYMax = psShape.PadfY[0];
                    psShape.DfZMin = psShape.DfZMax = psShape.PadfZ[0];
                    psShape.DfMMin = psShape.DfMMax = psShape.PadfM[0];
                }
                #endregion
                // Type codes outside the three groups skip all branches, so the object carries
                // only NShapeId and NSHPType.
                return psShape;
            }
            catch {
                debug += "SHPReadObject -> Błąd\n";
                if (throwErrors)
                    throw new Exception("Błąd SHPReadObject");
                return null;
            }
        }
        /// <summary>
        /// Drops the coordinate and part arrays of the given object; the caller's reference stays
        /// valid but now points at an object with null arrays.
        /// </summary>
        public void SHPDestroyObject(SHPObject psShape) {
            try {
                if (psShape == null)
                    return;
                if (psShape.PadfX != null)
                    psShape.PadfX = null;
                if (psShape.PadfY != null)
                    psShape.PadfY = null;
                if (psShape.PadfZ != null)
                    psShape.PadfZ = null;
                if (psShape.PadfM != null)
                    psShape.PadfM = null;
                if (psShape.PanPartStart != null)
                    psShape.PanPartStart = null;
                if (psShape.PanPartType != null)
                    psShape.PanPartType = null;
                psShape = null;
            }
            catch {
                debug += "SHPDestroyObject -> Błąd\n";
                if (throwErrors)
                    throw new Exception("Błąd SHPDestroyObject");
            }
        }
        /// <summary>
        /// Closes both streams and drops the index arrays, then releases the instance-wide record
        /// buffer and zeroes nBufSize, so the next SHPReadObject on any handle of this instance
        /// allocates again.
        /// </summary>
        public void SHPClose(SHPHandle psSHP) {
            try {
                psSHP.PanRecOffset = null;
                psSHP.PanRecSize = null;
                psSHP.FpSHX.Close();
                psSHP.FpSHP.Close();
                if (pabyRec != null) {
                    pabyRec = null;
                    nBufSize = 0;
                }
            }
            catch {
                debug += "SHPClose -> Błąd\n";
                if (throwErrors)
                    throw new Exception("Błąd SHPClose");
            }
        }

        /// <summary>
        /// Opens the .dbf with the given path's base name, reads the record count, header length
        /// and record length, and builds per-field size, decimals, type and offset arrays from the
        /// field descriptors. The returned handle has no record cached yet.
        /// </summary>
        public DBFHandle DBFOpen(string file, FileMode mode, FileAccess access, FileShare share) {
            try {
                if (access == FileAccess.ReadWrite)
                    access = FileAccess.ReadWrite;
                else
                    access = FileAccess.Read;
                // Sharing is always Read, so other processes may read but not write the file while
                // it is open.
                if (share != FileShare.Read)
                    share = FileShare.Read;
                DBFHandle psDBF;
                byte[] pabyBuf;
                int nFields, nHeadLen, nRecLen, iField;
                string pszFullname;
                int lastdot = file.LastIndexOf(kropka);
                // A path whose only dot is its first character is rejected here, unlike in
                // SHPOpen.
                if (lastdot <= 0) {
                    debug += "DBFOpen -> Wyamagana pełna ścieżka z rozszerzeniem\n";
                    if (throwErrors)
                        throw new Exception("DBFOpen -> Wyamagana pełna ścieżka z rozszerzeniem");
                    return null;
                }
                string name = file.Substring(0, lastdot);

                psDBF = new DBFHandle();
                pszFullname = name + ".dbf";
                try {
                    psDBF.fp = new FileStream(pszFullname, mode, access, share);
                }
                catch(IOException e) {
                    string erm = e.Message;
                    debug += "DBFOpen -> Pliku DBF używa inna aplikacja\n";
                    if (throwErrors)
                        throw new Exception("DBFOpen -> Pliku DBF używa inna aplikacja");
                    return null;
                }
                catch(Exception e) {
                    string erm = e.Message;
                    debug += "DBFOpen -> Nieokreślony błąd we/wy\n";
                    if (throwErrors)
                        throw new Exception("DBFOpen -> Nieokreślony błąd we/wy");
                    return null;
                }
                if (psDBF.fp == null) {
                    pszFullname = name + ".DBF";
                    psDBF.fp = new FileStream(pszFullname, mode, access, share);
                    try {
                        psDBF.fp = new FileStream(pszFullname, mode, access, share);
                    }
                    catch (IOException e) {
                        string erm = e.Message;
                        debug += "DBFOpen -> Pliku DBF używa inna aplikacja\n";
                        if (throwErrors)
                            throw new Exception("DBFOpen -> Pliku DBF używa inna aplikacja");
                        return null;
                    }
                    catch (Exception e) {
                        string erm = e.Message;
                        debug += "DBFOpen -> Nieokreślony błąd we/wy\n";
                        if (throwErrors)
                            throw new Exception("DBFOpen -> Nieokreślony błąd");
                        return null;
                    }
                }
                if (psDBF.fp == null) {
                    psDBF = null;
                    return null;
                }
                #region Odczyt pierwszego bloku z pliku
                // -1 marks no cached record, so the first DBFReadAttribute always reads from the
                // file.
                psDBF.NCurrentRecord = -1;
                pabyBuf = new byte[500];
                psDBF.fp.Seek(0, SeekOrigin.Begin);
                psDBF.fp.Read(pabyBuf, 0, 32);
                // The DBF header is little-endian: record count at 4–7, header length at 8–9,
                // record length at 10–11.
                psDBF.NRecords = pabyBuf[4] + pabyBuf[5] * 256 + pabyBuf[6] * 256 * 256 + pabyBuf[7] * 256 * 256 * 256;
                nHeadLen = pabyBuf[8] + pabyBuf[9] * 256;
                nRecLen = pabyBuf[10] + pabyBuf[11] * 256;
                psDBF.NHeaderLength = nHeadLen;
                // The header holds 32 fixed bytes, 32 per field and a terminator, so a header
                // length of 97 gives (97 − 32) / 32 = 2 fields.
                nFields = (nHeadLen - XBASE_FLDHDR_SZ) / XBASE_FLDHDR_SZ;
                psDBF.NFields = nFields;
                psDBF.NRecordLength = nRecLen;
                // One record-sized buffer per handle, refilled by DBFReadAttribute whenever it
                // moves to a different record.
                psDBF.PszCurrentRecord = new byte[nRecLen];
                // The buffer is resized to the header length and filled from file offset 32, so
                // PszHeader starts at the first field descriptor; DBFGetFieldInfo indexes names
                // from there.
                pabyBuf = Realloc(pabyBuf, nHeadLen);
                psDBF.PszHeader = pabyBuf;
                psDBF.fp.Seek(32, SeekOrigin.Begin);
                psDBF.fp.Read(pabyBuf, 0, nHeadLen);
                psDBF.PanFieldOffset = new int[nFields];
                psDBF.PanFieldSize = new int[nFields];
                psDBF.PanFieldDecimals = new int[nFields];
                psDBF.PachFieldType = new byte[nFields];
                byte[] pabyTemp = new byte[XBASE_FLDHDR_SZ];
                for (iField = 0; iField < nFields; iField++) {
                    Array.Copy(pabyBuf, iField * XBASE_FLDHDR_SZ, pabyTemp, 0, XBASE_FLDHDR_SZ);
                    // In each 32-byte descriptor the type is at 11 and the width at 16; N and F
                    // fields take one byte each for width and decimals, other types read a 16-bit
                    // width (up to 65535) and have 0 decimals.
                    if (pabyTemp[11] == 'N' || pabyTemp[11] == 'F') {
                        psDBF.PanFieldSize[iField] = pabyTemp[16];
                        psDBF.PanFieldDecimals[iField] = pabyTemp[17];
                    }
                    else {
                        psDBF.PanFieldSize[iField] = pabyTemp[16] + pabyTemp[17] * 256;
                        psDBF.PanFieldDecimals[iField] = 0;
                    }
                    psDBF.PachFieldType[iField] = pabyTemp[11];
                    // Byte 0 of every record is the deletion flag, so the first field starts at 1
                    // and later fields are packed after it: widths 10, 5 and 8 give offsets 1, 11
                    // and 16.
                    if (iField == 0) {
                        psDBF.PanFieldOffset[iField] = 1;
                    }
                    else {
                        psDBF.PanFieldOffset[iField] = psDBF.PanFieldOffset[iField - 1] + psDBF.PanFieldSize[iField - 1];
                    }
                }
                #endregion
                return psDBF;
            }
            catch {
                debug += "DBFOpen -> Błąd\n";
                if (throwErrors)
                    throw new Exception("Błąd DBFOpen");
                return null;
            }
        }

        /// <summary>
        /// Closes the stream and drops the handle's arrays, and also clears the instance-wide
        /// string buffer shared with every other DBF handle of this instance.
        /// </summary>
        public void DBFClose(DBFHandle psDBF) {
            try {
                psDBF.fp.Close();
                if (psDBF.PanFieldOffset != null) {
                    psDBF.PanFieldOffset = null;
                    psDBF.PanFieldSize = null;
                    psDBF.PanFieldDecimals = null;
                    psDBF.PachFieldType = null;
                }
                psDBF.PszHeader = null;
                psDBF.PszCurrentRecord = null;
                psDBF = null;
                if (pszStringField != null) {
                    pszStringField = null;
                    nStringFieldLen = 0;
                }
            }
            catch {
                debug += "DBFClose -> Błąd\n";
                if (throwErrors)
                    throw new Exception("Błąd DBFClose");
            }
        }

        /// <summary>
        /// Returns the text of one field, trimmed of surrounding whitespace, or null when the
        /// record or field index is out of range or reading fails.
        /// </summary>
        public string DBFReadAttribute(DBFHandle psDBF, int hEntity, int iField, char chReqType) {
            try {
                int nRecordOffset;
                byte[] pabyRec;
                string returnString = null;

                if (hEntity < 0 || hEntity >= psDBF.NRecords)
                    return null;
                if (iField < 0 || iField >= psDBF.NFields)
                    return null;
                /* Have we read the record? */
                if (psDBF.NCurrentRecord != hEntity) {
                    // Records follow the header at fixed length: header 97, record length 24 and
                    // record 3 give offset 97 + 72 = 169.
                    nRecordOffset = psDBF.NRecordLength * hEntity + psDBF.NHeaderLength;
                    psDBF.fp.Seek(nRecordOffset, SeekOrigin.Begin);
                    try {
                        psDBF.fp.Read(psDBF.PszCurrentRecord, 0, psDBF.NRecordLength);
                    }
                    catch {
                        debug += "DBFReadAttribute -> Błąd odczytu pliku DBF\n";
                        if (throwErrors)
                            throw new Exception("DBFReadAttribute -> Błąd odczytu pliku DBF");
                        return null;
                    }
                    // Caching the record number lets later calls for other fields of the same
                    // record skip the seek and read, so reading record by record keeps file access
                    // low.
                    psDBF.NCurrentRecord = hEntity;
                }
                pabyRec = psDBF.PszCurrentRecord;  //--> ostatni odczytany rekord DBF 
                #region Odczyt - char,char[]
                byte[] partString;
                if (psDBF.PanFieldSize[iField] + 1 > nStringFieldLen) {
                    nStringFieldLen = psDBF.PanFieldSize[iField] * 2 + 10;
                    pszStringField = Realloc(pszStringField, nStringFieldLen);
                }
                partString = new byte[psDBF.PanFieldSize[iField]];
                // Field bytes are copied out of the cached record at the field offset computed by
                // DBFOpen.
                Array.Copy(pabyRec, psDBF.PanFieldOffset[iField], partString, 0, psDBF.PanFieldSize[iField]);
                // Bytes are turned into UTF-16 using ReadEncoding and then read back as chars, so
                // a wrong ReadEncoding shows as wrong characters rather than an error.
                byte[] converted = Encoding.Convert(readEncoding, Encoding.Unicode, partString);
                UnicodeEncoding unicode = new UnicodeEncoding();
                char[] unicodeStr = unicode.GetChars(converted);
                StringBuilder sb = new StringBuilder();
                sb.Append(unicodeStr);
                // Fields are padded to their width, so Trim gives "" for an all-blank field.
                returnString = sb.ToString().Trim();
                #endregion
                return returnString;
            }
            catch {
                debug += "DBFReadAttribute -> Błąd\n";
                if (throwErrors)
                    throw new Exception("Błąd DBFReadAttribute");
                return null;
            }
        }

        /// <summary>
        /// Returns the field as an int, or 0 when the field is missing, empty or unparseable.
        /// </summary>
        public int DBFReadIntegerAttribute(DBFHandle psDBF, int iRecord, int iField) {
            try {
                string value=null;
                value = DBFReadAttribute(psDBF, iRecord, iField, 'N');
                int rv = 0;
                // A blank or unreadable field returns 0, the same as a stored zero.
                if (value == null || value == "")
                    return 0;
                StringBuilder sb = new StringBuilder();
                sb.Append(value);
                try {
                    // Parsed with the invariant culture as a double and cast, which truncates
                    // toward zero: "12.7" gives 12 and "-3.9" gives -3.
                    rv = (int)double.Parse(sb.ToString(), NumberFormatInfo.InvariantInfo);
                }
                catch {
                    debug += "DBFReadIntegerAttribute -> Błąd konwersji string->int\n";
                    rv = 0;
                    if (throwErrors)
                        throw new Exception("DBFReadIntegerAttribute -> Błąd konwersji");
                }
                return rv;
            }
            catch {
                debug += "DBFReadIntegerAttribute -> Błąd\n";
                if (throwErrors)
                    throw new Exception("Błąd DBFReadIntegerAttribute");
                return 0;
            }
        }

        /// <summary>
        /// Reports the width and decimals of field iField through the ref parameters, fills the
        /// name only on request, and maps the stored type letter to a DBFFieldType; an out-of-range
        /// index returns FTInvalid and leaves the ref values unchanged.
        /// </summary>
        public DBFFieldType DBFGetFieldInfo(DBFHandle psDBF, int iField, ref string pszFieldNameStr, ref int pnWidth, ref int pnDecimals) {
            try {
                if (iField < 0 || iField >= psDBF.NFields)
                    return DBFFieldType.FTInvalid;
                pnWidth = psDBF.PanFieldSize[iField];
                pnDecimals = psDBF.PanFieldDecimals[iField];
                // The name is filled only when the caller passes a non-null string, so passing ""
                // requests it and null skips the decoding.
                if (pszFieldNameStr != null) {
                    byte[] partString = new byte[12];
                    // The 11 name bytes go into a zeroed 12-byte buffer and are decoded with
                    // Encoding.Default regardless of ReadEncoding; trimming NULs and spaces turns
                    // "NAME" followed by NUL padding into "NAME".
                    Array.Copy(psDBF.PszHeader, iField * XBASE_FLDHDR_SZ, partString, 0, 11);
                    byte[] converted = Encoding.Convert(Encoding.Default, Encoding.Unicode, partString);
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    char[] unicodeStr = unicode.GetChars(converted);
                    StringBuilder sb = new StringBuilder();
                    sb.Append(unicodeStr);
                    pszFieldNameStr = sb.ToString().Trim('\0', ' ');
                    sb = null;
                }
                #region Typy pól
                // L maps to FTLogical; N, F and D map to FTDouble when decimals are positive and
                // FTInteger otherwise, so D fields, which DBFOpen gives 0 decimals, report
                // FTInteger; every other letter is FTString.
                if (psDBF.PachFieldType[iField] == 'L')
                    return DBFFieldType.FTLogical;
                else if (psDBF.PachFieldType[iField] == 'N' || psDBF.PachFieldType[iField] == 'F' || psDBF.PachFieldType[iField] == 'D') {
                    if (psDBF.PanFieldDecimals[iField] > 0)
                        return DBFFieldType.FTDouble;
                    else
                        return DBFFieldType.FTInteger;
                }
                else
                    return DBFFieldType.FTString;
                #endregion 
            }
            catch {
                debug += "DBFGetFieldInfo -> Błąd\n";
                if (throwErrors)
                    throw new Exception("Błąd DBFGetFieldInfo");
                return DBFFieldType.FTInvalid;
            }
        }

        /// <summary>
        /// Messages build up across all calls on this instance and are cleared only by setting this
        /// property.
        /// </summary>
        public string Debug { get { return debug; } set { debug = value; } }
        private string debug = "";
    }
}
