/*
 * An entity under sync: status, in-progress flag, read-only IsNotSynced, last sync time, server
 * modified date and creator Guid. It also inherits the Guid, modified-date, additional-info and
 * deletable contracts.
 */
using System;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.DataModels
{
    public interface ISyncableEntity : ISyncStatusSupport, Interfaces.IModifiedDateSupport, IEntity, IAdditionalInfoListSupport, IDeletable
    {
        bool IsSyncing { get; set; }

        bool IsNotSynced { get; }

        DateTimeOffset? SyncDate { get; set; }

        DateTimeOffset ServerModifiedDate { get; set; }

        Guid CreatedBy { get; set; }
    }
}
