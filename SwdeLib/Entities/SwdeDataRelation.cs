/*
 * Holds a list of referenced ids with an entity code that says how to resolve them. A non-empty
 * code means object ids of that entity; a null or empty code means record ids searched across
 * tables. Ids keep insertion order and duplicates, so result arrays built from a relation line up
 * with getId positions.
 */
using System.Collections.Generic;
using System.Text;

namespace SwdeLib.Entities {
	public class SwdeDataRelation {
		private string entityCode;
		private List<string> idList;

		public SwdeDataRelation(string entityCode) {
			this.entityCode = entityCode;
			this.idList = new List<string>();
		}

		public void addId(string id) {
			idList.Add(id);
		}

		public string getEntityCode() {
			return entityCode;
		}

		public string getId(int index) {
			return idList[index];
		}

		public int getIdsCount() {
			return idList.Count;
		}

		public bool isObjectId() {
			return !string.IsNullOrEmpty(entityCode);
		}

		public bool isRecordId() {
			return string.IsNullOrEmpty(entityCode);
		}

		public virtual string toString() {
			StringBuilder idListBuilder = new StringBuilder();
			for (int i = 0; i < idList.Count; i++) {
				if (i > 0) {
					idListBuilder.Append(',');
				}
				idListBuilder.Append(idList[i]);
			}
			// Ids are joined with commas and no spaces; for example, ids a and b give IdList=a,b.
			return string.Format("Relacja(encja={0}, IdList={1})", entityCode, idListBuilder.ToString());
		}
	}
}
