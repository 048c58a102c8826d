/*
 * A relation definition whose code doubles as its name. It carries a description and prints as its
 * code.
 */
namespace SwdeLib.Entities
{
    public class SwdeRelation : SwdeObject
    {
        private string description;

        public SwdeRelation(string code, string description) : base(code, code)
        {
            this.description = description;
        }

        public string getDescription()
        {
            return description;
        }

        public override string toString()
        {
            return string.Format("Relacja(kod={0})", getCode());
        }
    }
}
