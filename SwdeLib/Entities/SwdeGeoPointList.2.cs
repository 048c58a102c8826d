/*
 * An ordered list of points with two flags. The enclave flag is fixed by the constructor. The
 * closed flag starts false and becomes true only through close. close adds no point and does not
 * block later addPoint calls.
 */
using System.Collections.Generic;

namespace SwdeLib.Entities
{
    public class SwdeGeoPointList
    {
        private bool closed;

        private bool enclave;

        private List<SwdeGeoPointBase> points;

        public SwdeGeoPointList(bool isEnclave)
        {
            closed = false;
            enclave = isEnclave;
            points = new List<SwdeGeoPointBase>();
        }

        public void addPoint(SwdeGeoPointBase point)
        {
            points.Add(point);
        }

        public void close()
        {
            closed = true;
        }

        public SwdeGeoPointBase getPoint(int index)
        {
            return points[index];
        }

        public int getPointsCount()
        {
            return points.Count;
        }

        public bool isClosed()
        {
            return closed;
        }

        public bool isEnclave()
        {
            return enclave;
        }
    }
}
