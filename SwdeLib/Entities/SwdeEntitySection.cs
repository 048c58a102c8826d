/*
 * Holds the entity definitions of a document's entity section, both by code and in insertion
 * order.
 */
using System.Collections.Generic;

namespace SwdeLib.Entities {
	public class SwdeEntitySection : SwdeSection {
		public SwdeEntitySection(SwdeDocument document)
				: base (document, SwdeSectionType.ST) {
			entities = new Dictionary<string, SwdeEntity>(5);
			entitiesList = new List<SwdeEntity>(5);
		}

		/// <summary>
		/// A repeated code replaces the dictionary entry but also appends to the list. getEntity by
		/// code then returns the later entity, while getEntitiesCount counts both.
		/// </summary>
		public void addEntity(SwdeEntity entity) {
			entities[entity.getCode()] = entity;
			entitiesList.Add(entity);
		}

		public void clear() {
			base.clear();
			entities.Clear();
			entitiesList.Clear();
		}

		public int getEntitiesCount() {
			return entitiesList.Count;
		}

		public SwdeEntity getEntity(int index) {
			return entitiesList[index];
		}

		/// <summary>
		/// Returns null for an unknown code instead of throwing.
		/// </summary>
		public SwdeEntity getEntity(string key) {
			if (!entities.ContainsKey(key)) {
				return null;
			}
			return entities[key];
		}

		private Dictionary<string, SwdeEntity> entities;
		private List<SwdeEntity> entitiesList;
	}
}
