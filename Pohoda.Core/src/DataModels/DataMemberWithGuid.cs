/*
 * Base for Guid-keyed entities: Guid is the SQLite primary key, and IsWholeEntityLoaded is neither
 * stored nor serialized.
 */
using System;
using System.Runtime.Serialization;
using SQLite;

namespace Pohoda.Core.DataModels
{
    public abstract class DataMemberWithGuid : RecordBase, IEntity, IGuidSupport
    {
        [PrimaryKey]
        [AutoIncrement]
        public Guid Guid { get; set; }

        [Ignore]
        [IgnoreDataMember]
        public bool IsWholeEntityLoaded { get; set; }
    }
}
