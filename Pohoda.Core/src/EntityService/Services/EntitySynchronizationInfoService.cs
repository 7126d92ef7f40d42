/*
 * Stores and evaluates the messages kept after an entity is synchronized with the server. Saving
 * replaces all infos stored for an entity's Guid and type key: the old rows are deleted, then the
 * new ones are inserted. The public writers run this replacement inside a transaction. The status
 * lookup folds an entity's sync date, sync flags and stored infos into a single None, Error,
 * Warning or Ok result.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository;

namespace Pohoda.Core.EntityService.Services
{
    /// <summary>
    ///     Service providing work with entity synchronization info database entities.
    /// </summary>
    public class EntitySynchronizationInfoService : EntityServiceBase<EntitySynchronizationInfo, EntitySynchronizationInfoRepository>
    {
        public Task DeleteSynchronizationInfoForEntityAsync(Guid entityGuid, string entityType, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => Repository.DeleteSynchronizationInfoForEntity(entityGuid, entityType), token);
        }

        public Task InsertEntitySynchronizationInfosAsync(IEnumerable<EntitySynchronizationInfo> entitySynchronizationInfos,
                                                          Guid entityGuid, string entityType, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() =>
            {
                ReplaceEntitySynchronizationInfos(entitySynchronizationInfos, entityGuid, entityType);
            }, token);
        }

        public Task<List<EntitySynchronizationInfo>> GetSynchronizationInfosForEntityAsync(Guid entityGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => Repository.GetEntitySynchronizationInfos(entityGuid), token);
        }

        /// <summary>
        /// Runs the replacement in one transaction, so the delete and the inserts commit together.
        /// </summary>
        public Task SaveInfosAfterSendingToApiAsync<TEntity>(ApiResponse<TEntity> serverResponse, TEntity localEntity, CancellationToken token = default)
            where TEntity : class, ISyncableEntity, new()
        {
            return ExecuteAsyncInTransaction(() =>
            {
                SaveInfosAfterSendingToApi(serverResponse, localEntity);
            }, token);
        }

        public Task<EntitySynchronizationInfoTypeEnum> GetEntitySynchronizationInfoTypeForEntityAsync<TEntity>
            (TEntity entity, CancellationToken token = default) where TEntity : SyncableEntityBase, new()
        {
            return ExecuteAsync(() => GetEntitySynchronizationInfoTypeForEntity(entity), token);
        }
        
        /// <summary>
        /// Callers that already hold the infos can pass them in, which skips the repository query.
        /// </summary>
        public EntitySynchronizationInfoTypeEnum GetEntitySynchronizationInfoTypeForEntity<TEntity>
            (TEntity entity, List<EntitySynchronizationInfo> entitySynchronizationInfos = null) where TEntity : ISyncableEntity
        {
            // An entity that was never synchronized reports None, whatever infos exist.
            if (!entity.SyncDate.HasValue)
            {
                return EntitySynchronizationInfoTypeEnum.None;
            }

            // True when SyncStatus has no bits outside SyncStatusErrorFlag. If the flag is one
            // bit, a status equal to that bit gives Error, but the same bit combined with another
            // flag falls through.
            if ((entity.SyncStatus & ItemSyncStatusFlags.SyncStatusErrorFlag) == entity.SyncStatus)
            {
                return EntitySynchronizationInfoTypeEnum.Error;
            }

            if (entitySynchronizationInfos == null)
            {
                entitySynchronizationInfos = Repository.GetEntitySynchronizationInfos(entity.Guid);
            }

            // Error outranks Warning. Infos that are neither Error nor Warning, or no infos at
            // all, give Ok.
            if (entitySynchronizationInfos.Any(x => x.Type == EntitySynchronizationInfoTypeEnum.Error))
            {
                return EntitySynchronizationInfoTypeEnum.Error;
            }

            return entitySynchronizationInfos.Any(x => x.Type == EntitySynchronizationInfoTypeEnum.Warning)
                ? EntitySynchronizationInfoTypeEnum.Warning
                : EntitySynchronizationInfoTypeEnum.Ok;

        }

        private void SaveInfosAfterSendingToApi<TEntity>(ApiResponse<TEntity> serverResponse, TEntity localEntity)
            where TEntity : class, ISyncableEntity, new()
        {
            // The server's copy is preferred when the response carries data; otherwise the local
            // entity supplies the Guid and type.
            var entity = serverResponse.Data ?? localEntity;
            if (!Mvx.IoCProvider.Resolve<ISyncableEntityRepository<TEntity>>().ExistsInDb(entity.Guid))
            {
                // downloaded from server are already saved with info
                // can't save info for deleted product -> FOREIGN KEY constraint

                return;
            }

            IEnumerable<EntitySynchronizationInfo> enumerable;
            // A success stores each additional info of the entity as a Warning. A failure stores a
            // single Error holding the server's error message.
            if (serverResponse.IsSuccess)
            {
                enumerable = entity.GetAdditionalInfos()
                                   .Select(i => EntitySynchronizationInfo.CreateForEntity(entity,
                                       i.Message, EntitySynchronizationInfoTypeEnum.Warning))
                                   .ToList();
            }
            else
            {
                enumerable = Enumerables.Create(EntitySynchronizationInfo.CreateForEntity(
                    entity, serverResponse.ErrorMessage,
                    EntitySynchronizationInfoTypeEnum.Error));
            }

            // The type key is the runtime type's full name, so the replacement only removes rows
            // stored under that exact key.
            ReplaceEntitySynchronizationInfos(enumerable, entity.Guid, entity.GetType().FullName);
        }

        /// <summary>
        /// The delete runs before the inserts, so an empty sequence clears every info for the
        /// entity. This method opens no transaction of its own.
        /// </summary>
        private void ReplaceEntitySynchronizationInfos(IEnumerable<EntitySynchronizationInfo> entitySynchronizationInfos,
                                                       Guid entityGuid, string entityType)
        {
            Repository.DeleteSynchronizationInfoForEntity(entityGuid, entityType);

            entitySynchronizationInfos.ForEach(item => { Repository.InsertEntity(item); });
        }
    }
}
