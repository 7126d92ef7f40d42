/*
 * Extends the entity service base with the local side of server synchronization for entities that
 * carry a sync status and a sync date. Outgoing, it loads changed or deleted records not yet
 * synchronized and, after a send, stamps the sync date with the modified date. Incoming, it marks
 * downloaded records as synchronized, stores them, and removes their pending synchronization
 * infos. InsertEntity increments the agenda's current record count through
 * AgendaRecordCountService, and the synchronization delete and soft-delete methods decrement it.
 * Each synchronous method has an async wrapper, most of them run in a transaction.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository;
using Pohoda.Core.Repository.Repositories;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.EntityService
{
    public abstract class SyncableEntityServiceBase<TEntity, TRepository>
        : EntityServiceBase<TEntity, TRepository>, ISyncableEntityService<TEntity>
        where TEntity : SyncableEntityBase, new()
        where TRepository : SyncableEntityRepositoryBase<TEntity>
    {
        private AgendaRecordCountService agendaRecordCountService;
        /// <summary>
        /// Resolved from the container on first use and cached for this service instance.
        /// </summary>
        protected AgendaRecordCountService AgendaRecordCountService => agendaRecordCountService ?? (agendaRecordCountService = Mvx.IoCProvider.Resolve<AgendaRecordCountService>());

        #region ISyncableEntityService

        #region Synchronizing to server

        public Task<List<TEntity>> LoadChangedEntitiesToSynchronizeAsync(CancellationToken token)
        {
            return ExecuteAsync(LoadChangedEntitiesToSynchronize, token);
        }

        public List<TEntity> LoadChangedEntitiesToSynchronize()
        {
            // Children are loaded for each entity after the query, so every returned entity
            // carries its child data, not just the root row.
            var changedEntities = Repository.GetQuery().WhereChangedAndNotSynchronized().ToList();

            foreach (var changedEntity in changedEntities)
            {
                LoadChildEntities(changedEntity);
            }

            return changedEntities;
        }

        public Task<List<TEntity>> LoadDeletedEntitiesToSynchronizeAsync(CancellationToken token)
        {
            return ExecuteAsync(LoadDeletedEntitiesToSynchronize, token);
        }

        public virtual List<TEntity> LoadDeletedEntitiesToSynchronize()
        {
            // Unlike the changed-entity load, this does not load children; subclasses can override
            // it.
            return Repository.GetQuery().WhereDeletedAndNotSynchronized().ToList();
        }

        public Task<TEntity> InsertOrUpdateEntityAfterSendingToApiAsync(TEntity entity, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => InsertOrUpdateEntityAfterSendingToApi(entity), token);
        }

        public virtual TEntity InsertOrUpdateEntityAfterSendingToApi(TEntity entity)
        {
            // Uses the entity's ModifiedDate rather than the current time.
            // UpdateSyncDateWhenFailedSendingToApi uses UtcNow instead.
            entity.SetSyncDate(entity.ModifiedDate);
            return InsertOrUpdateEntityWithChildren(entity);
        }

        #endregion

        #region Synchronizing from server

        public Task InsertOrUpdateEntityDownloadedFromApiAsync(TEntity entity, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => InsertOrUpdateEntityDownloadedFromApi(entity), token);
        }

        public void InsertOrUpdateEntityDownloadedFromApi(TEntity entity)
        {
            // Wraps the single entity in a sequence, so single and bulk downloads follow the same
            // path, including the synchronization info cleanup.
            InsertOrUpdateEntitiesDownloadedFromApi(Enumerables.Create(entity));
        }

        public Task InsertOrUpdateEntitiesDownloadedFromApiAsync(IEnumerable<TEntity> entities)
        {
            return ExecuteAsyncInTransaction(() => InsertOrUpdateEntitiesDownloadedFromApi(entities));
        }

        protected virtual void InsertOrUpdateEntitiesDownloadedFromApi(IEnumerable<TEntity> entities)
        {
            // Materialized once, so the loop and the cleanup call below see the same entities and
            // a lazy sequence is not enumerated twice.
            var entityList = entities.AsList();
            foreach (var entity in entityList)
            {
                // The entity is marked before InsertOrUpdateEntity, so the stored copy already
                // carries the synchronized state.
                entity.MarkAsSynchronized();
                InsertOrUpdateEntity(entity);
                NotifyEntityChanged(entity);
            }

            // Pending synchronization infos for the whole batch are removed only after every
            // entity has been stored.
            Mvx.IoCProvider.Resolve<EntitySynchronizationInfoRepository>().DeleteSynchronizationInfosForEntities<TEntity>(entityList);
        }

        public override void InsertEntity(TEntity entity)
        {
            // After the base insert completes, the agenda's current count goes up by one.
            base.InsertEntity(entity);
            IncrementAgendaCurrentRecordCount();
        }

        public Task ReplaceAllEntitiesWhenDownloadedFromApiAsync(IEnumerable<TEntity> entities, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => ReplaceAllEntitiesWhenDownloadedFromApi(entities), token);
        }

        private void ReplaceAllEntitiesWhenDownloadedFromApi(IEnumerable<TEntity> entities)
        {
            var entityList = entities.AsList();
            foreach (var entity in entityList)
            {
                // Sets SyncStatus to OK directly, rather than calling MarkAsSynchronized as the
                // incremental download path does.
                entity.SyncStatus = ItemSyncStatus.OK;
            }

            ReplaceAllEntities(entityList);
            Mvx.IoCProvider.Resolve<EntitySynchronizationInfoRepository>().DeleteSynchronizationInfosForEntities<TEntity>(entityList);
        }

        public Task DeleteEntitiesBySynchronizationFromApiAsync(IEnumerable<Guid> entityIds, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => DeleteEntitiesBySynchronizationFromApi(entityIds), token);
        }

        public void DeleteEntitiesBySynchronizationFromApi(IEnumerable<Guid> entityIds)
        {
            foreach (var entityId in entityIds)
            {
                DeleteEntityBySynchronizationFromApi(entityId);
            }
        }

        public Task DeleteEntityBySynchronizationFromApiAsync(Guid entityId, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => DeleteEntityBySynchronizationFromApi(entityId), token);
        }

        public virtual void DeleteEntityBySynchronizationFromApi(Guid entityId)
        {
            // Decrements only when the base reports that a row was actually removed, so ids
            // unknown locally leave the count unchanged.
            var deleteResult = DeleteEntity(entityId);
            if (deleteResult.WasEntityDeleted)
            {
                DecrementAgendaCurrentRecordCount();
            }
        }

        #endregion

        #region Deleting after synchronization

        public Task DeleteEntityAfterSynchronizationToApiAsync(TEntity entity, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => DeleteEntityAfterSynchronizationToApi(entity), token);
        }

        public virtual void DeleteEntityAfterSynchronizationToApi(TEntity entity)
        {
            DeleteEntity(entity.Guid);
            DecrementAgendaCurrentRecordCount();
        }

        public Task MarkEntityAsDeletedToSynchronizeToApiAsync(TEntity entity)
        {
            return ExecuteAsyncInTransaction(() => MarkEntityAsDeletedToSynchronizeToApi(entity));
        }

        public virtual void MarkEntityAsDeletedToSynchronizeToApi(TEntity entity)
        {
            // Soft delete: the entity is flagged and updated rather than removed, so the row stays
            // in the store until DeleteEntityAfterSynchronizationToApi deletes it. The count drops
            // immediately, and listeners are notified after the update.
            entity.Deleted(false);
            DecrementAgendaCurrentRecordCount();
            UpdateEntity(entity);
            NotifyEntityDeleted(entity);
        }

        #endregion

        #region Agenda count

        protected void IncrementAgendaCurrentRecordCount()
        {
            AgendaRecordCountService.IncrementAgendaCurrentRecordCount<TEntity>();
        }

        protected void DecrementAgendaCurrentRecordCount()
        {
            AgendaRecordCountService.DecrementAgendaCurrentRecordCount<TEntity>();
        }

        #endregion

        public Task DeleteAllEntitiesNotAccessibleDueToRightsAsync(CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(DeleteAllEntitiesNotAccessibleDueToRights, token);
        }

        public virtual void DeleteAllEntitiesNotAccessibleDueToRights()
        {
            // Removes, in one bulk delete, every entity the repository reports as inaccessible
            // under the current rights.
            var ids = Repository.GetIdsOfAllEntitiesNotAccessibleDueToRights();
            DeleteEntities(ids);
        }

        public Task<TEntity> UpdateSyncDateWhenFailedSendingToApiAsync(Guid entityId)
        {
            return ExecuteAsyncInTransaction(() => UpdateSyncDateWhenFailedSendingToApi(entityId));
        }

        public TEntity UpdateSyncDateWhenFailedSendingToApi(Guid entityId)
        {
            var entity = Repository.GetEntity(entityId);
            if (entity == null)
            {
                // A missing entity yields null, since TEntity is a class, and nothing is written.
                return default;
            }

            // Stamps the attempt time in UTC and saves it through UpdateEntity, which supplies the
            // returned entity.
            entity.SetSyncDate(DateTimeOffset.UtcNow);

            return UpdateEntity(entity);
        }

        #endregion
    }
}
