/*
 * Describes a relation declared by an entity type. Its code also serves as its name, and it
 * carries a description and a one-to-many flag, all fixed at construction.
 */
namespace SwdeLib.Entities
{
    public class SwdeEntityRelation : SwdeObject
    {
        private string description;

        private bool oneToMany;

        public SwdeEntityRelation(string relationCode, string description, bool oneToMany)
            : base(relationCode, relationCode)
        {
            this.description = description;
            this.oneToMany = oneToMany;
        }

        public string getDescription()
        {
            return description;
        }

        public bool isOneToMany()
        {
            return oneToMany;
        }
    }
}
