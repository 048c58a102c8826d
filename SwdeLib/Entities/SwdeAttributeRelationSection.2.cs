/*
 * Keeps the attributes and relations declared in a section of type SP, each keyed by its code.
 * Adding an item whose code is already present replaces the earlier one. The key and count getters
 * therefore see one entry per code.
 */
using System.Collections.Generic;

namespace SwdeLib.Entities
{
    public class SwdeAttributeRelationSection : SwdeSection
    {
        private Dictionary<string, SwdeAttribute> attributes;

        private Dictionary<string, SwdeRelation> relations;

        public SwdeAttributeRelationSection(SwdeDocument document)
            : base(document, SwdeSectionType.SP)
        {
            attributes = new Dictionary<string, SwdeAttribute>();
            relations = new Dictionary<string, SwdeRelation>();
        }

        public void addAttribute(SwdeAttribute attribute)
        {
            attributes[attribute.getCode()] = attribute;
        }

        public void addRelation(SwdeRelation relation)
        {
            relations[relation.getCode()] = relation;
        }

        public void clear()
        {
            base.clear();
            attributes.Clear();
            relations.Clear();
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException when no attribute has this code.
        /// getRelation behaves the same way for relations.
        /// </summary>
        public SwdeAttribute getAttribute(string key)
        {
            return attributes[key];
        }

        /// <summary>
        /// Returns the live key view, so it reflects later additions and clear. Changing the
        /// section while enumerating the view throws InvalidOperationException.
        /// </summary>
        public Dictionary<string, SwdeAttribute>.KeyCollection getAttributeKeys()
        {
            return attributes.Keys;
        }

        public int getAttributesCount()
        {
            return attributes.Count;
        }

        public SwdeRelation getRelation(string key)
        {
            return relations[key];
        }

        public Dictionary<string, SwdeRelation>.KeyCollection getRelationKeys()
        {
            return relations.Keys;
        }

        public int getRelationsCount()
        {
            return relations.Count;
        }
    }
}
