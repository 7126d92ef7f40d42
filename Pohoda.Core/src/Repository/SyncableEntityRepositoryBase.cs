/*
 * Narrows the entity repository to synced records by hiding those whose SyncStatus carries the
 * sync-deleted flag. LINQ paths such as Exists, ExistsAnyEntity and the entity list query filter
 * with WhereNotDeleted. Raw SQL paths instead append their own clause to the base IN query. Other
 * queries compare CreatedBy with the session user or count records by exact sync status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories;
using SQLite;


namespace Pohoda.Core.Repository
{
    public abstract class SyncableEntityRepositoryBase<TEntity> : EntityRepositoryBase<TEntity>, ISyncableEntityRepository<TEntity> 
        where TEntity : SyncableEntityBase, new()
    {
        public override bool Exists(Guid entityId)
        {
            // Records with the sync-deleted flag count as absent.
            return GetQuery().WhereNotDeleted().Count(e => e.Guid == entityId) > 0;
        }
        
        public override bool ExistsAnyEntity()
        {
            // Counts only records not flagged deleted, so a table holding nothing but sync-deleted
            // rows reports no entities.
            var allEntityCount = GetQuery().WhereNotDeleted().Count();
            return allEntityCount > 0;
        }

        public IEnumerable<Guid> GetNonDeletedEntityIds(IEnumerable<Guid> entityIds)
        {
            // Unlike GetExistingEntityIds, this is not split into batches, so the whole id list
            // goes into one IN list.
            var sql = CreateExistingEntityIdsSqlQuery(entityIds);
            // Keeps rows whose SyncStatus does not contain every bit of the deleted flag, i.e.
            // status AND flag differs from status.
            sql += $" AND {nameof(SyncableEntityBase.SyncStatus)} & {(int) ItemSyncStatusFlags.SyncDeletedFlag:D} <> {nameof(SyncableEntityBase.SyncStatus)}";

            return GetConnection().Query<GuidHolder>(sql)
                .Select(g => g.Guid);
        }

        protected override TableQuery<TEntity> CreateGetEntityListQuery()
        {
            // Chains onto the base query, so GetEntityList returns only records not flagged
            // deleted.
            return base.CreateGetEntityListQuery()
                .WhereNotDeleted();
        }

        public virtual List<Guid> GetIdsOfAllEntitiesNotAccessibleDueToRights()
        {
            // Records created by the current user or with an empty CreatedBy stay accessible; all
            // others are returned as hidden.
            var userGuid = App.Session.UserGuid;

            var mapping = GetConnection().GetMapping<TEntity>();
            var sql = "SELECT Guid FROM " +
                      mapping.TableName + " " +
                      $"WHERE {nameof(SyncableEntityBase.CreatedBy)} <> '{Guid.Empty}' AND {nameof(SyncableEntityBase.CreatedBy)} <> '{userGuid}'";

            return GetConnection().Query<GuidHolder>(sql)
                .Select(g => g.Guid)
                .ToList();
        }
        
        
        public int GetNewNotSynchronizedEntityCount()
        {
            // Compares whole status values as integers, so only a status exactly equal to NEW is
            // counted, and deleted records are not filtered out here.
            return GetQuery()
                .Count(x => (int)x.SyncStatus == (int)ItemSyncStatus.NEW);
        }
    }
}
