using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using SQLite;
using System.Linq;
using System.Linq.Expressions;

namespace Pohoda.Core.Extensions
{
    /// <summary>
    /// Extensions for support synchronization.
    /// </summary>
    public static class TableQueryExtensions
    {
        /// <summary>
        /// Add where clausule that checks if given item is not deleted by user.
        /// </summary>
        /// <typeparam name="TEntity">Entity type.</typeparam>
        /// <param name="query">Asynchronous table operation.</param>
        /// <returns>Given <paramref name="query"/> with clausule.</returns>
        public static AsyncTableQuery<TEntity> WhereNotDeleted<TEntity>(this AsyncTableQuery<TEntity> query) where TEntity : class, ISyncStatusSupport, new()
        {
            // An item counts as deleted when its status has no bits outside SyncDeletedFlag, so
            // masking with the flag leaves the status unchanged. Any bit outside the flag makes
            // the masked value differ and keeps the row.
            return query.Where(x => ((ItemSyncStatus)((int)x.SyncStatus & (int)ItemSyncStatusFlags.SyncDeletedFlag) != x.SyncStatus));
        }
        /// <summary>
        /// Add where clausule that checks if given item is not deleted by user.
        /// </summary>
        /// <typeparam name="TEntity">Entity type.</typeparam>
        /// <param name="query">Synchronous table operation.</param>
        /// <returns>Given <paramref name="query"/> with clausule.</returns>
        public static TableQuery<TEntity> WhereNotDeleted<TEntity>(this TableQuery<TEntity> query) where TEntity : class, ISyncStatusSupport
        {
            // Same bit test as the asynchronous overload, so both query kinds agree on which rows
            // count as deleted.
            return query.Where(x => ((ItemSyncStatus)((int)x.SyncStatus & (int)ItemSyncStatusFlags.SyncDeletedFlag) != x.SyncStatus));
        }
        /// <summary>
        /// Adds where clausule that checks if given item is succesfully synchronized without changes.
        /// </summary>
        /// <typeparam name="TEntity">Entity type.</typeparam>
        /// <param name="query">Synchronous table operation.</param>
        /// <returns>Given <paramref name="query"/> with clausule.</returns>
        public static TableQuery<TEntity> WhereSuccessfullySynchronized<TEntity>(this TableQuery<TEntity> query) where TEntity : class, ISyncStatusSupport
        {
            // Exact equality, so a status that combines OK with any other bit is not matched.
            return query.Where(x => x.SyncStatus == ItemSyncStatus.OK);
        }
        /// <summary>
        /// Adds where clausule that checks if given item is changed and it's not synchronized.
        /// </summary>
        /// <typeparam name="TEntity">Entity type.</typeparam>
        /// <param name="query">Synchronous table operation.</param>
        /// <returns>Given <paramref name="query"/> with clausule.</returns>
        public static TableQuery<TEntity> WhereChangedAndNotSynchronized<TEntity>(this TableQuery<TEntity> query) where TEntity : class, ISyncStatusSupport
        {
            // Matches statuses whose bits all lie within SyncItemFlag. A status of zero also
            // passes, since masking zero gives zero.
            return query.Where(e => (ItemSyncStatus)((int)e.SyncStatus & (int)ItemSyncStatusFlags.SyncItemFlag) == e.SyncStatus);
        }
        /// <summary>
        /// Adds where clausule that checks if given item is deleted and it's not synchronized.
        /// </summary>
        /// <typeparam name="TEntity">Entity type.</typeparam>
        /// <param name="query">Synchronous table operation.</param>
        /// <returns>Given <paramref name="query"/> with clausule.</returns>
        public static TableQuery<TEntity> WhereDeletedAndNotSynchronized<TEntity>(this TableQuery<TEntity> query) where TEntity : class, ISyncStatusSupport
        {
            // Only the single DELETED_TO_SEND value matches. Other statuses that carry deleted
            // bits are left out, unlike the mask test in WhereNotDeleted.
            return query.Where(e => e.SyncStatus == ItemSyncStatus.DELETED_TO_SEND);
        }
    }
}
