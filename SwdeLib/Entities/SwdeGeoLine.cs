/*
 * Represents a line geometry as a non-enclave point list; toString reports only the point count.
 */
namespace SwdeLib.Entities {
	public class SwdeGeoLine : SwdeGeoObject {
		public SwdeGeoLine() : base (SwdeGeoObjectType.Line) {
			points = new SwdeGeoPointList(false);
		}

		public SwdeGeoPointList getPoints() {
			return points;
		}

		public override string toString() {
			return string.Format("Linia(rozmiar={0})", points.getPointsCount());
		}

		private SwdeGeoPointList points;
	}
}
