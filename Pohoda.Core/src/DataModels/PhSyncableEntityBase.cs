/*
 * Adds a nullable export timestamp to SyncableEntityBase. Exported reports whether that timestamp
 * is set.
 */
using System;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels
{
    public abstract class PhSyncableEntityBase : SyncableEntityBase
    {
        private DateTimeOffset? phSyncDate;

        public DateTimeOffset? PhSyncDate
        {
            get => phSyncDate;
            set
            {
                // The zone is adjusted on every assignment. The only notification is for
                // IsDeletable, not PhSyncDate, and it fires even when the value is unchanged.
                phSyncDate = value.AdjustZoneForDateWithTime();
                RaisePropertyChanged("IsDeletable");
            }
        }

        public bool Exported()
        {
            return this.PhSyncDate != null;
        }
    }
}
