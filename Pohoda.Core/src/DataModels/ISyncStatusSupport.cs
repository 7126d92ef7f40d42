/*
 * The sync status of an entity, readable and settable.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.DataModels
{
    public interface ISyncStatusSupport
    {
        ItemSyncStatus SyncStatus { get; set; }
    }
}
