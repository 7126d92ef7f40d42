/*
 * Records one synchronization outcome for an entity, indexed by entity Guid and type name so
 * records can be looked up per entity. The factory copies these values and the sync date from any
 * syncable entity and gives each record a fresh Guid of its own.
 */
using System;
using SQLite;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Attributes;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    public class EntitySynchronizationInfo : DataMemberWithGuid
    {
        private DateTimeOffset? syncDate;

        [Indexed]
        public Guid EntityGuid { get; set; }

        [Indexed]
        public string EntityType { get; set; }

        [RangeEnum(typeof(EntitySynchronizationInfoTypeEnum))]
        public EntitySynchronizationInfoTypeEnum Type { get; set; }

        public string Message { get; set; }

        public DateTimeOffset? SyncDate
        {
            get { return syncDate; }
            set { syncDate = value.AdjustZoneForDateWithTime(); }
        }

        public static EntitySynchronizationInfo CreateForEntity(ISyncableEntity entity, string message, EntitySynchronizationInfoTypeEnum type)
        {
            return new EntitySynchronizationInfo
                       {
                           Guid = Guid.NewGuid(),
                           EntityType = entity.GetType().FullName,
                           EntityGuid = entity.Guid,
                           Message = message,
                           Type = type,
                           SyncDate = entity.SyncDate
                       };
        }
    }
}
