/*
 * A point given by reference rather than by coordinates, as an entity code and an id. A non-empty
 * entity code marks the id as an object id; a null or empty code marks it as a record id. Exactly
 * one of isObjectId and isRecordId is therefore true.
 */
namespace SwdeLib.Entities
{
    public class SwdeGeoPointRef : SwdeGeoPointBase
    {
        private readonly string entityCode;

        private readonly string id;

        public SwdeGeoPointRef(string entityCode, string id) : base(SwdeGeoObjectType.PointRef)
        {
            this.entityCode = entityCode;
            this.id = id;
        }

        public string getEntityCode()
        {
            return entityCode;
        }

        public string getId()
        {
            return id;
        }

        public bool isObjectId()
        {
            return !string.IsNullOrEmpty(entityCode);
        }

        public bool isRecordId()
        {
            return string.IsNullOrEmpty(entityCode);
        }

        public override string toString()
        {
            return string.Format("Punkt(Encja={0},Id={1})", entityCode, id);
        }
    }
}
