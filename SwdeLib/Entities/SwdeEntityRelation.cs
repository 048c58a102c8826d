/*
 * Describes a relation between entities by its code, a description and whether it is one-to-many.
 * The code is passed to SwdeObject as both code and name.
 */
namespace SwdeLib.Entities {
	public class SwdeEntityRelation : SwdeObject {
		public SwdeEntityRelation(string relationCode, string description, bool oneToMany) : base(relationCode, relationCode) {
			this.description = description;
			this.oneToMany = oneToMany;
		}

		public string getDescription() {
			return description;
		}

		public bool isOneToMany() {
			return oneToMany;
		}

		private string description;
		private bool oneToMany;
	}
}
