namespace PL.ZALREVAN.BDL.ShapeLib {
    /// <summary>
    /// One shape read by GisShapeLib.SHPReadObject: its type, bounds, parts and vertices.
    /// </summary>
    public class SHPObject
    {
        public int NSHPType;
        public int NShapeId;
        public int NParts;
        /// <summary>
        /// First vertex index of every part, and the part type (PartTypes) of every part.
        /// </summary>
        public int[] PanPartStart;
        public int[] PanPartType;
        public int NVertices;
        public double[] PadfX;
        public double[] PadfY;
        public double[] PadfZ;
        public double[] PadfM;
        public double DfXMin;
        public double DfYMin;
        public double DfZMin;
        public double DfMMin;
        public double DfXMax;
        public double DfYMax;
        public double DfZMax;
        public double DfMMax;
    }
}
