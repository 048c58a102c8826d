using System.IO;

namespace PL.ZALREVAN.BDL.ShapeLib {
    /// <summary>
    /// Open attribute table (.dbf): the stream, the header and field layout read by
    /// GisShapeLib.DBFOpen, and the last record read.
    /// </summary>
    public class DBFHandle
    {
        public FileStream fp;
        public int NRecords;
        public int NRecordLength;
        public int NHeaderLength;
        public int NFields;
        public int[] PanFieldOffset;
        public int[] PanFieldSize;
        public int[] PanFieldDecimals;
        /// <summary>
        /// Type letter of each field ('C', 'N', 'F', 'D', 'L').
        /// </summary>
        public byte[] PachFieldType;
        public byte[] PszHeader;
        /// <summary>
        /// Number of the record held in PszCurrentRecord, -1 when none is read yet.
        /// </summary>
        public int NCurrentRecord;
        public byte[] PszCurrentRecord;
    }
}
