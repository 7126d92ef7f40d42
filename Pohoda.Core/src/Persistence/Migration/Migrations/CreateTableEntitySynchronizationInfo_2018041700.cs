/*
 * Creates the EntitySynchronizationInfo table if it is missing, with a varchar GUID primary key
 * and columns for the entity reference, type, message and sync date. It then indexes EntityGuid
 * and EntityType.
 */
using Velsara.Common.Migration;
using System;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018041700)]
    public class CreateTableEntitySynchronizationInfo_2018041700 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Column names come from nameof, so renaming a property of EntitySynchronizationInfo
            // changes the name written here. nameof(Guid) resolves to the System.Guid type and
            // yields the text Guid.
            CreateTableIfNotExists(nameof(EntitySynchronizationInfo),
                $"CREATE TABLE {nameof(EntitySynchronizationInfo)}("+
                $"{nameof(Guid)} varchar(36) PRIMARY KEY NOT NULL, " +
                $"{nameof(EntitySynchronizationInfo.EntityGuid)} varchar(36), " +
                $"{nameof(EntitySynchronizationInfo.EntityType)} varchar, " +
                $"{nameof(EntitySynchronizationInfo.Type)} integer, " +
                $"{nameof(EntitySynchronizationInfo.Message)} varchar, " +
                $"{nameof(EntitySynchronizationInfo.SyncDate)} datetime);");
            Connection.CreateIndex(nameof(EntitySynchronizationInfo), nameof(EntitySynchronizationInfo.EntityGuid));
            Connection.CreateIndex(nameof(EntitySynchronizationInfo), nameof(EntitySynchronizationInfo.EntityType));
        }
    }
}
