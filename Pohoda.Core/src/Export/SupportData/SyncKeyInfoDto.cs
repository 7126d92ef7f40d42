/*
 * Stores sync key information in a dictionary keyed by agenda name, with one entry per key. Each
 * method creates the entry on first use and otherwise updates it in place, touching only its own
 * fields. String keys and enum-name keys share one dictionary, so an enum name equal to an entity
 * type string updates the same entry.
 */
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Export.SupportData
{
    public class SyncKeyInfoDto : Dictionary<string, AgendaSyncKeyInfoDto>
    {
        /// <summary>
        /// Both dates are overwritten, so on an existing entry an omitted deleted date resets that
        /// field to null.
        /// </summary>
        public void AddEntitySyncDateInfo(string entityType, DateTimeOffset? changedEntityDownloadDate, DateTimeOffset? deletedEntityDownloadDate = null)
        {
            if (!this.ContainsKey(entityType))
            {
                this[entityType] = new AgendaSyncKeyInfoDto
                {
                    ChangedEntityDownload = changedEntityDownloadDate,
                    DeletedEntityDownload = deletedEntityDownloadDate
                };

                return;
            }

            this[entityType].ChangedEntityDownload = changedEntityDownloadDate;
            this[entityType].DeletedEntityDownload = deletedEntityDownloadDate;
        }

        public void AddEntitySyncDateInfo(CommonDataSyncTypeEnum dataSyncType, DateTimeOffset? date)
        {
            // The "G" format keys the entry by the enum member's name; only AllEntityDownload is
            // set or changed.
            if (!this.ContainsKey($"{dataSyncType:G}"))
            {
                this[$"{dataSyncType:G}"] = new AgendaSyncKeyInfoDto
                {
                    AllEntityDownload = date
                };

                return;
            }

            this[$"{dataSyncType:G}"].AllEntityDownload = date;
        }

        public void AddEntityLastRowIdInfo(string entityType, long? changedEntityDownloadLastRowId)
        {
            // Only the last row id is set, and any dates already stored for the entity type are
            // kept.
            if (!this.ContainsKey(entityType))
            {
                this[entityType] = new AgendaSyncKeyInfoDto
                {
                    ChangedEntityDownloadLastRowId = changedEntityDownloadLastRowId
                };

                return;
            }

            this[entityType].ChangedEntityDownloadLastRowId = changedEntityDownloadLastRowId;
        }
    }
}
