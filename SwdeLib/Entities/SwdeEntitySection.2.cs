/*
 * Holds the entities of a section of type ST, kept both by code and in the order they were added.
 */
using System.Collections.Generic;

namespace SwdeLib.Entities
{
    public class SwdeEntitySection : SwdeSection
    {
        private Dictionary<string, SwdeEntity> entities;

        private List<SwdeEntity> entitiesList;

        public SwdeEntitySection(SwdeDocument document) : base(document, SwdeSectionType.ST)
        {
            entities = new Dictionary<string, SwdeEntity>(5);
            entitiesList = new List<SwdeEntity>(5);
        }

        /// <summary>
        /// Does not check for duplicates. A repeated code replaces the entity that
        /// getEntity(string) returns, while the list keeps both, so getEntitiesCount counts each
        /// addition.
        /// </summary>
        public void addEntity(SwdeEntity entity)
        {
            entities[entity.getCode()] = entity;
            entitiesList.Add(entity);
        }

        public void clear()
        {
            base.clear();
            entities.Clear();
            entitiesList.Clear();
        }

        public int getEntitiesCount()
        {
            return entitiesList.Count;
        }

        public SwdeEntity getEntity(int index)
        {
            return entitiesList[index];
        }

        /// <summary>
        /// Returns null instead of throwing when no entity has this code.
        /// </summary>
        public SwdeEntity getEntity(string key)
        {
            if (!entities.ContainsKey(key))
            {
                return null;
            }

            return entities[key];
        }
    }
}
