/*
 * Defines combined ItemSyncStatus masks for choosing items by their synchronization state.
 * NEW_AND_DELETED appears in all three masks. The fields are public static and not readonly, so
 * any code can reassign them.
 */
using SQLite;

namespace Pohoda.Core.DataModels.Enums
{
    public static class ItemSyncStatusFlags
    {
        public static ItemSyncStatus SyncItemFlag = ItemSyncStatus.NEW |
                                                    ItemSyncStatus.CHANGED |
                                                    ItemSyncStatus.NEW_AND_DELETED;

        public static ItemSyncStatus SyncDeletedFlag = ItemSyncStatus.DELETED |
                                                       ItemSyncStatus.DELETED_TO_SEND |
                                                       ItemSyncStatus.NEW_AND_DELETED;

        /// <summary>
        /// This mask contains everything in SyncItemFlag plus DELETED_TO_SEND, but leaves out
        /// DELETED.
        /// </summary>
        public static ItemSyncStatus SyncStatusErrorFlag = ItemSyncStatus.NEW |
                                                           ItemSyncStatus.DELETED_TO_SEND |
                                                           ItemSyncStatus.CHANGED |
                                                           ItemSyncStatus.NEW_AND_DELETED;
    }
}
