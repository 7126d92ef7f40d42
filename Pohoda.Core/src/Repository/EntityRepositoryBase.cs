/*
 * Gives entities keyed by a Guid their shared SQLite data access, built on the generic record
 * repository. Reads go through the sqlite-net table query from GetQuery. Guid-list lookups are
 * split by GetInBatches into groups sized by SqlConstants.QueryParameterMaxCount, and the results
 * are joined. Single and bulk inserts and updates pass every entity through the BeforeInsert or
 * BeforeUpdate hook before writing. Every delete path, whether given entities or ids, ends in
 * deletion by Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Util;
using SQLite;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Repository
{
    /// <summary>
    /// Subclasses supply only the entity type. Every query here filters on the Guid property that
    /// the DataMemberWithGuid constraint guarantees.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class EntityRepositoryBase<TEntity> : RecordRepositoryBase<TEntity>, IEntityRepository<TEntity>
        where TEntity : DataMemberWithGuid, new()
    {
        public virtual bool Exists(Guid entityId)
        {
            // sqlite-net turns Count with a predicate into a SQL COUNT with a WHERE clause, so no
            // rows are loaded just to test existence.
            return GetQuery().Count(e => e.Guid == entityId) > 0;
        }

        public int GetAllEntityCount()
        {
            return GetQuery().Count();
        }

        public TEntity GetEntity(Guid entityId)
        {
            // Returns null when no row carries that Guid.
            return GetQuery().Where(e => e.Guid == entityId).FirstOrDefault();
        }

        public List<TEntity> GetEntityList(IEnumerable<Guid> entityIds)
        {
            // GetInBatches is lazy, so ToList is what actually runs one query per batch; results
            // come back batch by batch in input order.
            return GetInBatches(entityIds, GetEntityListAllAtOnce).ToList();
        }

        private List<TEntity> GetEntityListAllAtOnce(IEnumerable<Guid> entityIds)
        {
            // The ids are materialised once so Any and the query's Contains both read the same
            // list instead of enumerating the source twice.
            var entityIdList = entityIds.AsList();
            if (!entityIdList.Any())
            {
                // An empty batch returns at once, so no query with an empty IN list is sent.
                return Lists.Empty<TEntity>();
            }
            
            // sqlite-net translates Contains on the captured list into a SQL IN clause over the
            // Guid column.
            return CreateGetEntityListQuery()
                .Where(e => entityIdList.Contains(e.Guid))
                .ToList();
        }

        /// <summary>
        /// Hook that lets a subclass narrow or reshape the query used by GetEntityList only; other
        /// lookups still use GetQuery.
        /// </summary>
        protected virtual TableQuery<TEntity> CreateGetEntityListQuery()
        {
            return GetQuery();
        }

        protected string CreateExistingEntityIdsSqlQuery(IEnumerable<Guid> entityIds)
        {
            var mapping = GetConnection().GetMapping(typeof(TEntity));
            // For two ids this yields SELECT Guid FROM <table> WHERE Guid IN ('id1','id2'), with
            // the table name taken from the sqlite-net mapping of TEntity.
            return $"SELECT Guid FROM {mapping.TableName} WHERE Guid IN ({GetCommaSeparatedQuotedGuidListQueryString(entityIds)})";
        }
        
        protected string GetCommaSeparatedQuotedGuidListQueryString(IEnumerable<Guid> guids)
        {
            // Each Guid is wrapped in single quotes and joined with commas, so ids a and b become
            // 'a','b'.
            return guids.Select(g => $"'{g}'")
                .JoinStringsWith(",");
        }
        
        public List<Guid> GetExistingEntityIds(IEnumerable<Guid> entityIds)
        {
            return GetInBatches(entityIds, GetExistingEntityIdsAllAtOnce).ToList();
        }
        
        private List<Guid> GetExistingEntityIdsAllAtOnce(IEnumerable<Guid> entityIds)
        {
            var sql = CreateExistingEntityIdsSqlQuery(entityIds);
            // GuidHolder gives the raw query a type with a Guid column to map the single selected
            // column onto.
            return GetConnection().Query<GuidHolder>(sql)
                .Select(g => g.Guid)
                .ToList();
        }
        
        public List<Guid> GetAllExistingEntityIds()
        {
            var mapping = GetConnection().GetMapping(typeof(TEntity));
            var sql = $"SELECT Guid FROM {mapping.TableName}";

            return GetConnection().Query<GuidHolder>(sql)
                .Select(g => g.Guid)
                .ToList();
        }

        /// <summary>
        /// A lazy iterator: each group is queried only when the caller's enumeration reaches it,
        /// and its results are streamed out before the next group runs.
        /// </summary>
        protected IEnumerable<TResult> GetInBatches<TInput, TResult>(IEnumerable<TInput> inputList, Func<IEnumerable<TInput>, IEnumerable<TResult>> function)
        {
            var groupedInputs = inputList.Split(SqlConstants.QueryParameterMaxCount);
            foreach (var inputGroup in groupedInputs)
            {
                var results = function(inputGroup);
                foreach (var result in results)
                {
                    yield return result;
                }
            }
        }

        public bool ExistsInDb(Guid entityId)
        {
            return GetQuery().Count(e => e.Guid == entityId) > 0;
        }

        public override TEntity InsertOrUpdateEntity(TEntity entity)
        {
            // Testing existence first, instead of the base InsertOrReplace, ensures the
            // BeforeInsert or BeforeUpdate hook still runs, at the cost of an extra query.
            return ExistsInDb(entity.Guid) ? UpdateEntity(entity) : InsertEntity(entity);
        }

        public override TEntity InsertEntity(TEntity entity)
        {
            BeforeInsert(entity);
            GetConnection().Insert(entity);

            return entity;
        }

        public override void InsertEntities(IEnumerable<TEntity> entities)
        {
            var entityList = entities.AsList();
            //nothing to insert
            if (!entityList.Any())
            {
                return;
            }

            foreach (var entity in entityList)
            {
                BeforeInsert(entity);
            }
            
            // Passing false stops sqlite-net from wrapping the batch in its own transaction, so
            // any atomicity must come from the caller.
            GetConnection().InsertAll(entityList, false);
        }

        public void EnsureEntitiesNotExist(IEnumerable<TEntity> entities)
        {
            var entityGuids = entities.Select(e => e.Guid).ToList();
            EnsureEntitiesNotExist(entityGuids);
        }
        
        public void EnsureEntitiesNotExist(IEnumerable<Guid> entityIds)
        {
            // The check reuses the batched lookup, so long id lists are split the same way as in
            // GetEntityList.
            List<Guid> existingEntityIds = GetExistingEntityIds(entityIds);
            if (existingEntityIds.Any())
            {
                var allGuids = existingEntityIds.Select(g => g.ToString()).JoinStringsWith(", ");
                // The message names the entity type and lists every Guid that is already stored,
                // not just the first one.
                throw new Exception("Some entities already exist in DB. Type: " + typeof(TEntity).Name + ", Guids: " + allGuids);
            }
        }

        public override TEntity UpdateEntity(TEntity entity)
        {
            BeforeUpdate(entity);
            GetConnection().Update(entity);

            return entity;
        }

        public override void UpdateEntities(IEnumerable<TEntity> entities)
        {
            var entityList = entities.AsList();
            //nothing to update
            if (!entityList.Any())
            {
                return;
            }

            foreach (var entity in entityList)
            {
                BeforeUpdate(entity);
            }

            GetConnection().UpdateAll(entityList, false);
        }

        protected virtual void BeforeInsert(TEntity entity)
        {
            if (entity is ICreatedDateSupport createdDateSupportedEntity)
            {
                // A DateTimeOffset that was never set equals MinValue, so only unset dates are
                // stamped and a date given by the caller is kept.
                if (createdDateSupportedEntity.CreatedDate == DateTimeOffset.MinValue)
                {
                    createdDateSupportedEntity.CreatedDate = DateTimeOffset.UtcNow;
                }
            }
        }
        
        protected virtual void BeforeUpdate(TEntity entity)
        {
        }

        /// <summary>
        /// Sealed so both entity overloads always reduce to deletion by Guid; any other field
        /// values on the passed entity play no part.
        /// </summary>
        public sealed override void DeleteEntities(IEnumerable<TEntity> entities)
        {
            DeleteEntities(entities.Select(e => e.Guid));
        }
        
        public void DeleteEntities(IEnumerable<Guid> entityIds)
        {
            foreach (var entityId in entityIds)
            {
                // Issues one DELETE per id, with no batching and no surrounding transaction.
                DeleteEntity(entityId);
            }
        }

        public sealed override DeleteEntityResult DeleteEntity(TEntity entity)
        {
            return DeleteEntity(entity.Guid);
        }

        public DeleteEntityResult DeleteEntity(Guid entityId)
        {
            // sqlite-net deletes the row whose primary key equals the given value and returns the
            // number of rows removed, which decides the result.
            var rowsAffected = GetConnection().Delete<TEntity>(entityId);
            if (rowsAffected <= 0)
            {
                return DeleteEntityResult.WasNotDeleted();
            }

            return DeleteEntityResult.WasDeleted();
        }
        
        /// <summary>
        /// The explicit interface member lets non-generic callers fetch any entity by Guid through
        /// the IGuidSupport type.
        /// </summary>
        IGuidSupport IEntityRepository.Get(Guid entityId)
        {
            return GetEntity(entityId);
        }
    }
}
