/*
 * Moves syncable entities through their sync states. Local edits and deletes update SyncStatus and
 * ModifiedDate. A successful server round trip sets SyncDate and status OK. Entities created
 * locally keep their NEW or NEW_AND_DELETED meaning, so they are not reported as updates to
 * records the server does not have. The PUT URL for an entity is built by an API client resolved
 * from the MvvmCross IoC container.
 */
namespace Pohoda.Core.DataModels.Extensions
{
    using System;
    using Pohoda.Core.DataModels.Enums;
    using MvvmCross;
    using Pohoda.Core.Api.SyncableEntities;
    using ServiceStack;

    public static class SyncableEntityExtensions
    {
        #region  Public methods

        /// <summary>
        /// Call if entity was successfully synchronized with server
        /// </summary>
        public static void MarkAsSynchronized(this ISyncableEntity entity)
        {
            // The sync date is written before the status, and both use UTC time.
            entity.SetSyncDate(DateTimeOffset.UtcNow);
            entity.SetSyncStatusOk();
        }

        public static void SetSyncStatusOk(this ISyncStatusSupport entity)
        {
            entity.SyncStatus = ItemSyncStatus.OK;
        }

        public static void SetSyncDate(this ISyncableEntity entity, DateTimeOffset date)
        {
            entity.SyncDate = date;
        }

        public static void Changed(this ISyncableEntity entity)
        {
            // A NEW entity stays NEW after an edit, because it still has to be created on the
            // server rather than updated. Any other status becomes CHANGED.
            if (entity.SyncStatus != ItemSyncStatus.NEW)
            {
                entity.SyncStatus = ItemSyncStatus.CHANGED;
            }

            entity.ModifiedDate = DateTimeOffset.UtcNow;
        }

        public static void Deleted(this ISyncableEntity entity, bool hasLink = false)
        {
            // This is the same mask test as IsDeleted: when every bit of SyncStatus lies within
            // SyncDeletedFlag, the entity already counts as deleted. The method then returns
            // early, and ModifiedDate is left unchanged.
            if ((entity.SyncStatus & ItemSyncStatusFlags.SyncDeletedFlag) == entity.SyncStatus)
            {
                return;
            }

            // A NEW entity becomes NEW_AND_DELETED only when hasLink is true. Every other case,
            // including NEW without a link, becomes DELETED_TO_SEND.
            if (hasLink && entity.SyncStatus == ItemSyncStatus.NEW)
            {
                entity.SyncStatus = ItemSyncStatus.NEW_AND_DELETED;
            }
            else
            {
                entity.SyncStatus = ItemSyncStatus.DELETED_TO_SEND;
            }

            entity.ModifiedDate = DateTimeOffset.UtcNow;
        }

        public static string GetPutApiUrl<TEntity>(this TEntity entity)
            where TEntity : ISyncableEntity
        {

            // The client is resolved for TEntity, the static type at the call site. A client must
            // therefore be registered for exactly that type, not only for a base type or
            // interface.
            var positionSyncClient = Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<TEntity>>();

            var putDto = positionSyncClient.CreatePutEntityRequestDto(entity);

            // The put request DTO is turned into its URL through ServiceStack's ToPutUrl.
            return putDto.ToPutUrl();
        }

        public static bool IsDeleted(this ISyncableEntity entity)
        {
            // This returns true when every bit set in SyncStatus also lies within SyncDeletedFlag.
            return (entity.SyncStatus & ItemSyncStatusFlags.SyncDeletedFlag) == entity.SyncStatus;
        }
        #endregion
    }
}
