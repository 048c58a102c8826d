using System.IO;

namespace PL.ZALREVAN.BDL.ShapeLib {
    /// <summary>
    /// Open shapefile: the .shp and .shx streams, the header values and the record index that
    /// GisShapeLib.SHPOpen reads.
    /// </summary>
    public class SHPHandle
    {
        public FileStream FpSHP;
        public FileStream FpSHX;
        public int NShapeType;
        public int NFileSize;
        public int NRecords;
        public int NMaxRecords;
        /// <summary>
        /// Byte offset and size (without the 8-byte record header) of every record.
        /// </summary>
        public int[] PanRecOffset;
        public int[] PanRecSize;
        /// <summary>
        /// X, Y, Z, M bounds of the file header; SHPOpen fills them in place.
        /// </summary>
        public double[] AdBoundsMin = new double[4];
        public double[] AdBoundsMax = new double[4];
    }
}
