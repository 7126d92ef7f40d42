/*
 * Carries user, company and device identity plus the overall sync date and per-agenda sync key and
 * date details, for export.
 */
using System;

namespace Pohoda.Core.Export.SupportData
{
    public class ApplicationSettingsExportDto
    {
        public Guid UserId { get; set; }

        public Guid CompanyId { get; set; }

        public string CompanyName { get; set; }

        public bool IsUsingLegacyDeviceId { get; set; }
        
        public string UniqueDeviceId { get; set; }
        
        public DateTimeOffset? OverallSyncDate { get; set; }

        public SyncKeyInfoDto EntitySyncKeyInfo { get; set; }

        public SyncDateInfoDto EntitySyncDateInfo { get; set; }
    }
}
