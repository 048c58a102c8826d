/*
 * Ordered list of points with an enclave flag fixed at construction and a closed flag that close
 * sets and nothing resets.
 */
using System.Collections.Generic;

namespace SwdeLib.Entities {
	public class SwdeGeoPointList {
		public SwdeGeoPointList(bool isEnclave) {
			closed = false;
			enclave = isEnclave;
			points = new List<SwdeGeoPointBase>();
		}

		/// <summary>
		/// Points can still be added after close, because the closed flag does not block addPoint.
		/// </summary>
		public void addPoint(SwdeGeoPointBase point) {
			points.Add(point);
		}

		public void close() {
			closed = true;
		}

		public SwdeGeoPointBase getPoint(int index) {
			return points[index];
		}

		public int getPointsCount() {
			return points.Count;
		}

		public bool isClosed() {
			return closed;
		}

		public bool isEnclave() {
			return enclave;
		}

		private bool closed;
		private bool enclave;
		private List<SwdeGeoPointBase> points;
	}
}
