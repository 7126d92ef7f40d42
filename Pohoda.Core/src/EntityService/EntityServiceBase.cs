/*
 * Provides the service layer for entities keyed by a Guid. Each public Async method wraps a
 * synchronous counterpart in ExecuteAsync or ExecuteAsyncInTransaction from RecordServiceBase, and
 * that counterpart calls the repository. Single-entity update and delete paths publish
 * ItemChangedMessage notifications through the messenger, but only while an instance flag is on;
 * callers switch that flag with using blocks. Batch paths such as InsertOrUpdateEntities and
 * ReplaceAllEntities call repository batch methods directly and publish nothing.
 * SplitEntitiesBySaveAction decides between insert and update by looking up which ids already
 * exist.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Providers;
using Pohoda.Core.Repository;
using Pohoda.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// TEntity needs a parameterless constructor because delete notifications build a new entity
    /// that carries only the Guid.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class EntityServiceBase<TEntity, TRepository> : RecordServiceBase<TEntity, TRepository>, IEntityService<TEntity> where TEntity : DataMemberWithGuid, new()
                                                                                                                                   where TRepository : EntityRepositoryBase<TEntity>
    {
        public Task<bool> ExistsAsync(Guid entityId, CancellationToken token = default)
        {
            // Runs on the thread pool under the connection lock but outside any transaction, as do
            // the other ExecuteAsync wrappers in this class.
            return this.ExecuteAsync(() => this.Exists(entityId), token);
        }

        public bool Exists(Guid entityId)
        {
            return this.Repository.Exists(entityId);
        }

        public Task<int> GetAllEntityCountAsync(CancellationToken token = default)
        {
            return this.ExecuteAsync(this.GetAllEntityCount, token);
        }

        private int GetAllEntityCount()
        {
            return this.Repository.GetAllEntityCount();
        }

        public Task<TEntity> GetEntityWithChildrenAsync(Guid entityId, CancellationToken token = default)
        {
            return this.ExecuteAsync(() =>
            {
                var entity = this.GetEntityWithChildren(entityId);
                // A missing id yields null, and only a found entity is flagged. The flag is set
                // here, not in GetEntityWithChildren, so synchronous callers of that method get an
                // entity without it.
                if (entity == null)
                    return null;

                entity.IsWholeEntityLoaded = true;
                return entity;
            }, token);
        }

        /// <summary>
        /// By default this returns the same as GetEntity; subclasses override it to load children
        /// as well.
        /// </summary>
        public virtual TEntity GetEntityWithChildren(Guid entityId)
        {
            return this.Repository.GetEntity(entityId);
        }

        public Task<TEntity> GetEntityAsync(Guid entityId, CancellationToken token = default)
        {
            return this.ExecuteAsync(() => this.GetEntity(entityId), token);
        }

        public TEntity GetEntity(Guid entityId)
        {
            return this.Repository.GetEntity(entityId);
        }

        public Task<List<TEntity>> GetEntityListAsync(IEnumerable<Guid> entityIds, CancellationToken token = default)
        {
            return this.ExecuteAsync(() => this.GetEntityList(entityIds), token);
        }

        public List<TEntity> GetEntityList(IEnumerable<Guid> entityIds)
        {
            return this.Repository.GetEntityList(entityIds);
        }

        protected virtual void LoadChildEntities(TEntity entity)
        { 
            
        }

        public Task InsertOrUpdateEntitiesAsync(IEnumerable<TEntity> entities, CancellationToken token = default)
        {
            return this.ExecuteAsyncInTransaction(() => this.InsertOrUpdateEntities(entities), token);
        }

        /// <summary>
        /// Both branches use the non-virtual batch methods of RecordServiceBase, which call the
        /// repository directly, so no CHANGE messages are published and UpdateEntity overrides do
        /// not run. For example, with A, B and C where only B is stored, A and C are inserted and
        /// then B is updated.
        /// </summary>
        public void InsertOrUpdateEntities(IEnumerable<TEntity> entities)
        {
            var entitiesBySaveAction = this.SplitEntitiesBySaveAction(entities);
            this.InsertEntities(entitiesBySaveAction.NewEntities);
            this.UpdateEntities(entitiesBySaveAction.UpdatedEntities);
        }

        public Task InsertOrUpdateEntityWithChildrenAsync(TEntity entity, CancellationToken token = default)
        {
            // This goes through ExecuteAsync, not ExecuteAsyncInTransaction, so no transaction is
            // opened here around the override's writes.
            return this.ExecuteAsync(() => this.InsertOrUpdateEntityWithChildren(entity), token);
        }

        public virtual TEntity InsertOrUpdateEntityWithChildren(TEntity entity)
        {
            return this.InsertOrUpdateEntity(entity);
        }

        /// <summary>
        /// A Guid not found in the database is inserted without any message. An existing one goes
        /// through UpdateEntity, which publishes a CHANGE message when raising is enabled. The
        /// method returns the same instance it was given.
        /// </summary>
        public override TEntity InsertOrUpdateEntity(TEntity entity)
        {
            if (!this.Repository.ExistsInDb(entity.Guid))
            {
                this.InsertEntity(entity);
            } else
            {
                this.UpdateEntity(entity);
            }

            return entity;
        }

        public override TEntity UpdateEntity(TEntity entity)
        {
            // The message is sent only after the repository update returns, and it carries the
            // entity that update returned; if the update throws, nothing is published.
            entity = base.UpdateEntity(entity);
            this.NotifyEntityChanged(entity);

            return entity;
        }

        public Task DeleteEntityAsync(Guid entityId, CancellationToken token = default)
        {
            return this.ExecuteAsync(() => this.DeleteEntity(entityId), token);
        }

        /// <summary>
        /// Sealed so every entity delete is routed by Guid through the overridable
        /// DeleteEntity(Guid), which is where the DELETE message is raised.
        /// </summary>
        public sealed override void DeleteEntity(TEntity entity)
        {
            this.DeleteEntity(entity.Guid);
        }

        public virtual DeleteEntityResult DeleteEntity(Guid entityId)
        {
            var deletedEntityResult = this.Repository.DeleteEntity(entityId);

            // The message carries a new entity whose only set property is the Guid; all other
            // properties have default values.
            var entity = new TEntity { Guid = entityId };
            this.NotifyEntityDeleted(entity);

            return deletedEntityResult;
        }

        public sealed override void DeleteEntities(IEnumerable<TEntity> entities)
        {
            this.DeleteEntities(entities.Select(e => e.Guid));
        }

        public Task DeleteEntitiesAsync(IEnumerable<Guid> entityIds, CancellationToken token = default)
        {
            // The whole loop runs in one transaction, so a failure on any id rolls back the
            // earlier deletes, but messages already published for those deletes stay published.
            return this.ExecuteAsyncInTransaction(() => this.DeleteEntities(entityIds), token);
        }

        public virtual void DeleteEntities(IEnumerable<Guid> entityIds)
        {
            // Each id goes through the virtual DeleteEntity(Guid), so overrides and per-entity
            // DELETE messages apply; each DeleteEntityResult is discarded.
            foreach (var entityId in entityIds.AsList())
            {
                this.DeleteEntity(entityId);
            }
        }

        public async Task ReplaceAllEntitiesAsync(IEnumerable<TEntity> entities, CancellationToken cancellationToken = default)
        {
            await this.ExecuteAsyncInTransaction(() => this.ReplaceAllEntities(entities), cancellationToken);
        }

        protected void ReplaceAllEntities(IEnumerable<TEntity> entities)
        {
            var entityList = entities.AsList();
            var existingEntities = this.Repository.GetAllExistingEntityIds();
            // Incoming entities are matched to stored ids by Guid. The resulting new, updated and
            // removed items go to repository batch calls, bypassing the service's overridable
            // methods, so no messages are published.
            var changes = entityList.DetermineChangesFrom(existingEntities, e => e.Guid, g => g);
            this.Repository.InsertEntities(changes.NewItems);
            this.Repository.UpdateEntities(changes.UpdatedItems.Select(i => i.Current));
            this.Repository.DeleteEntities(changes.RemovedItems);
        }

        
        /// <summary>
        /// Defaults to false, so nothing is published until a caller opens
        /// DoWithEntityChangedMessageRaisingEnabled. The flag is state of this instance and is
        /// shared by every caller of it.
        /// </summary>
        protected bool IsEntityChangedMessageRaisingEnabled { get; private set; }

        public UsingBlockExecutionHandler DoWithEntityChangedMessageRaisingEnabled()
        {
            this.IsEntityChangedMessageRaisingEnabled = true;
            // The callback sets the flag to false instead of restoring the earlier value. An inner
            // enabled block that ends inside an outer one therefore turns raising off for the rest
            // of the outer block.
            return new UsingBlockExecutionHandler(() =>
            {
                this.IsEntityChangedMessageRaisingEnabled = false;
            });
        }

        protected UsingBlockExecutionHandler DoWithEntityChangedMessageRaisingSuppressed()
        {
            // The current value is remembered so the callback can restore it; a suppressed block
            // nested inside an enabled one leaves raising enabled again afterwards.
            var originalValue = this.IsEntityChangedMessageRaisingEnabled;
            this.IsEntityChangedMessageRaisingEnabled = false;

            return new UsingBlockExecutionHandler(() =>
            {
                this.IsEntityChangedMessageRaisingEnabled = originalValue;
            });
        }

        protected void NotifyEntitiesDeleted(IEnumerable<Guid> entities)
        {
            foreach (var entityId in entities)
            {
                var entity = new TEntity { Guid = entityId };
                this.NotifyEntityDeleted(entity);
            }
        }

        protected void NotifyEntityDeleted(TEntity entity)
        {
            this.NotifyEntityUpdated(entity, ItemActionEnum.DELETE);
        }

        protected void NotifyEntityChanged(TEntity entity)
        {
            this.NotifyEntityUpdated(entity, ItemActionEnum.CHANGE);
        }

        protected void NotifyEntityUpdated(TEntity entity, ItemActionEnum action)
        {
            // message raising has to be enabled
            if (!this.IsEntityChangedMessageRaisingEnabled)
                return;

            // check if there are any subscriptions
            if (!this.Messenger.HasSubscriptionsFor<ItemChangedMessage<TEntity>>())
                return;

            this.Messenger.Publish(new ItemChangedMessage<TEntity>(this, action, entity));
        }

        public Task<bool> HasRelationToOtherEntitiesAsync(TEntity entity, CancellationToken token = default)
        {
            return this.ExecuteAsync(() => this.HasRelationToOtherEntities(entity), token);
        }

        public virtual bool HasRelationToOtherEntities(TEntity entity)
        {
            // By default no relations are reported; subclasses override this when other entities
            // can refer to theirs.
            return false;
        }

        public EntitiesBySaveAction<TEntity> SplitEntitiesBySaveAction(IEnumerable<TEntity> entities)
        {
            // The input is enumerated twice, once for the id lookup and once for the split, so it
            // is taken through AsList first.
            var entityList = entities.AsList();

            var existingEntityIdSet = this.GetExistingEntityIdSet(entityList.Select(e => e.Guid));

            var newEntities = new List<TEntity>();
            var updatedEntities = new List<TEntity>();

            // Order inside each list follows the input. With A, B and C where only A and C are
            // stored, NewEntities is [B] and UpdatedEntities is [A, C]. A Guid that appears twice
            // lands in the same list twice.
            foreach (var entity in entityList)
            {
                if (existingEntityIdSet.Contains(entity.Guid))
                {
                    updatedEntities.Add(entity);
                } else
                {
                    newEntities.Add(entity);
                }
            }

            return new EntitiesBySaveAction<TEntity>(newEntities, updatedEntities);
        }

        private HashSet<Guid> GetExistingEntityIdSet(IEnumerable<Guid> entityIds)
        {
            var existingEntityIdSet = new HashSet<Guid>();

            // here we chunk parameters because SQLIte is limited in number of parameters in query
            foreach (var parameterChunk in entityIds.Split(SqlConstants.QueryParameterMaxCount))
            {
                // Results from every chunk are merged into one set, so an id found by any chunk
                // counts as existing.
                this.Repository
                    .GetExistingEntityIds(parameterChunk)
                    .ForEach(id => existingEntityIdSet.Add(id));
            }

            return existingEntityIdSet;
        }
    }
}
