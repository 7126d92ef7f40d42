/*
 * Holds per-agenda download timestamps for synchronisation in a dictionary keyed by entity type
 * name. Both add methods assign through the indexer, so adding a key again replaces its earlier
 * entry instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Export.SupportData
{
    public class AgendaSyncDateInfoDto
    {
        public DateTimeOffset? ChangedEntityDownload { get; set; }

        public DateTimeOffset? DeletedEntityDownload { get; set; }

        public DateTimeOffset? AllEntityDownload { get; set; }
    }

    public class SyncDateInfoDto : Dictionary<string, AgendaSyncDateInfoDto>
    {
        public void AddEntitySyncDateInfo(string entityType, DateTimeOffset? changedEntityDownloadDate, DateTimeOffset? deletedEntityDownloadDate = null)
        {
            this[entityType] = new AgendaSyncDateInfoDto() { ChangedEntityDownload = changedEntityDownloadDate, DeletedEntityDownload = deletedEntityDownloadDate };
        }

        public void AddEntitySyncDateInfo(CommonDataSyncTypeEnum dataSyncType, DateTimeOffset? date)
        {
            // The "G" format turns the enum value into its name for the key. Only
            // AllEntityDownload is set, so the changed and deleted dates stay null.
            this[string.Format("{0:G}", dataSyncType)] = new AgendaSyncDateInfoDto() { AllEntityDownload = date };
        }
    }
}
