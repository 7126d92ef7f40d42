/*
 * Deletes and reads synchronization-info rows keyed by an entity Guid and an entity type name.
 * Deletion first collects the Guids of the matching rows, then removes them in one call, skipping
 * the call when nothing matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Repository.Repositories
{
    public class EntitySynchronizationInfoRepository : EntityRepositoryBase<EntitySynchronizationInfo>
    {
        public void DeleteSynchronizationInfoForEntity(Guid entityGuid, string entityType)
        {
            // Filtering by both Guid and type string leaves rows of another type that share the
            // same Guid untouched.
            var synchronizationInfos = GetQuery()
                .Where(x => x.EntityGuid == entityGuid && x.EntityType == entityType);

            var synchronizationInfoGuids = synchronizationInfos
                .AsList()
                .Select(x => x.Guid)
                .ToList();

            if (synchronizationInfoGuids.Any())
            {
                DeleteEntities(synchronizationInfoGuids);
            }
        }

        public void DeleteSynchronizationInfosForEntities<TEntity>(IEnumerable<TEntity> entities) where TEntity : SyncableEntityBase, new()
        {
            // The type key is the runtime type's full name, so only rows stored under that exact
            // name are deleted.
            entities.ForEach(entity => DeleteSynchronizationInfoForEntity(entity.Guid, entity.GetType().FullName));
        }

		/// <summary>
		/// Unlike the delete path, this lookup ignores entity type and returns rows of every type
		/// for the Guid.
		/// </summary>
		public List<EntitySynchronizationInfo> GetEntitySynchronizationInfos(Guid entityGuid)
		{
			return GetQuery()
				.Where(x => x.EntityGuid == entityGuid)
				.AsList();
		}
    }
}
