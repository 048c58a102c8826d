/*
 * Describes one SWDE entity type: its code, entity type, description, and the attributes and
 * relations it declares. Each attribute and relation is stored twice: in a dictionary for lookup
 * by code and in a list for lookup by position in the order added. The add methods fill both and
 * reject a repeated code, so the two collections always hold the same items.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib.Entities
{
    public class SwdeEntity : SwdeObject
    {
        private Dictionary<string, SwdeEntityAttribute> attributes;

        private List<SwdeEntityAttribute> attributesList;

        private string description;

        private SwdeEntityType entityType;

        private Dictionary<string, SwdeEntityRelation> relations;

        private List<SwdeEntityRelation> relationsList;

        /// <summary>
        /// Parses the entity type text with SwdeEntityType.parse. The name is built from the raw
        /// text, so code X with type code Y gets the name "X (Y)".
        /// </summary>
        public SwdeEntity(string code, string entityTypeCode, string description)
            : base(code, code + " (" + entityTypeCode + ")")
        {
            attributes = new Dictionary<string, SwdeEntityAttribute>(5);
            attributesList = new List<SwdeEntityAttribute>(5);
            this.description = description;
            entityType = SwdeEntityType.parse(entityTypeCode);
            relations = new Dictionary<string, SwdeEntityRelation>();
            relationsList = new List<SwdeEntityRelation>();
        }

        /// <summary>
        /// Takes an already parsed entity type. Here the name is built from that object's string
        /// form.
        /// </summary>
        public SwdeEntity(string code, SwdeEntityType entityType, string description)
            : base(code, code + " (" + entityType + ")")
        {
            attributes = new Dictionary<string, SwdeEntityAttribute>(5);
            attributesList = new List<SwdeEntityAttribute>(5);
            this.description = description;
            this.entityType = entityType;
            relations = new Dictionary<string, SwdeEntityRelation>();
            relationsList = new List<SwdeEntityRelation>();
        }

        /// <summary>
        /// A repeated code throws InvalidOperationException and leaves both collections unchanged.
        /// </summary>
        public void addAttribute(SwdeEntityAttribute attribute)
        {
            string code = attribute.getCode();
            if (attributes.ContainsKey(code))
            {
                throw new InvalidOperationException(
                    string.Format("Próba powtórnego dodania argumentu {0} do typu {1}", code, getCode()));
            }

            attributes[code] = attribute;
            attributesList.Add(attribute);
        }

        /// <summary>
        /// Applies the same duplicate rule as addAttribute to relation codes.
        /// </summary>
        public void addRelation(SwdeEntityRelation relation)
        {
            string code = relation.getCode();
            if (relations.ContainsKey(code))
            {
                throw new InvalidOperationException(
                    string.Format("Próba powtórnego dodania relacji {0} do typu {1}", code, getCode()));
            }

            relations[code] = relation;
            relationsList.Add(relation);
        }

        /// <summary>
        /// The index follows the order in which attributes were added. An index out of range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public SwdeEntityAttribute getAttribute(int index)
        {
            return attributesList[index];
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown code.
        /// </summary>
        public SwdeEntityAttribute getAttribute(string key)
        {
            return attributes[key];
        }

        public int getAttributesCount()
        {
            return attributesList.Count;
        }

        /// <summary>
        /// Returns the live dictionary key view. Its order is not guaranteed to match the positions
        /// used by getAttribute(int).
        /// </summary>
        public Dictionary<string, SwdeEntityAttribute>.KeyCollection getAttributeKeys()
        {
            return attributes.Keys;
        }

        public string getDescription()
        {
            return description;
        }

        public SwdeEntityType getEntityType()
        {
            return entityType;
        }

        public SwdeEntityRelation getRelation(int index)
        {
            return relationsList[index];
        }

        public SwdeEntityRelation getRelation(string key)
        {
            return relations[key];
        }

        public int getRelationsCount()
        {
            return relationsList.Count;
        }

        public override string toString()
        {
            return string.Format("Encja(kod={0}, typ={1})", getCode(), getEntityType());
        }
    }
}
