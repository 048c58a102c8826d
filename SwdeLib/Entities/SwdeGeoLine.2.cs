/*
 * A line geometry holding an ordered point list that starts open and is not an enclave. Points are
 * added through getPoints, and toString reports their count.
 */
namespace SwdeLib.Entities
{
    public class SwdeGeoLine : SwdeGeoObject
    {
        private SwdeGeoPointList points;

        public SwdeGeoLine()
            : base(SwdeGeoObjectType.Line)
        {
            points = new SwdeGeoPointList(false);
        }

        public SwdeGeoPointList getPoints()
        {
            return points;
        }

        public override string toString()
        {
            return string.Format("Linia(rozmiar={0})", points.getPointsCount());
        }
    }
}
