/*
 * Pairs two lists of entities, one of new and one of updated ones, so callers can handle the two
 * groups apart. The constructor keeps the given list references as they are.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Pohoda.Core.EntityService.Helpers
{
    public class EntitiesBySaveAction<TEntity>
    {
        public EntitiesBySaveAction(List<TEntity> newEntities, List<TEntity> updatedEntities)
        {
            NewEntities = newEntities;
            UpdatedEntities = updatedEntities;
        }

        public List<TEntity> NewEntities { get; private set; }

        public List<TEntity> UpdatedEntities { get; private set; }
    }
}
