/*
 * Stores a serialized snapshot of an entity, identified by its type name and Guid, with an action
 * and description. The creation timestamp is zone-adjusted whenever it is set.
 */
using System;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels
{
    public class EntityBackup : DataMemberWithGuid
    {
        private DateTimeOffset dateCreated;

        public string EntityType { get; set; }

        public Guid EntityGuid { get; set; }

        public string EntityJsonData { get; set; }

        public string Action { get; set; }

        public string Description { get; set; }

        public DateTimeOffset DateCreated
        {
            get { return dateCreated; }
            set { dateCreated = value.AdjustZoneForDateWithTime(); }
        }
    }
}
