/*
 * Migration 2017042500 creates the EntityBackup table unless it exists, with the entity's type,
 * Guid, JSON data, action, description and creation date, keyed by its own non-null Guid; Guid
 * columns are varchar(36), the length of a hyphenated GUID string.
 */
using Velsara.Common.Migration;
using System;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017042500)]
    public class CreateTableEntityBackup_2017042500 : DatabaseMigrationBase
    {
        public override void Up()
        {
            CreateTableIfNotExists(nameof(EntityBackup),
                $"CREATE TABLE {nameof(EntityBackup)} ( {nameof(EntityBackup.EntityType)} varchar, {nameof(EntityBackup.EntityGuid)} varchar(36), {nameof(EntityBackup.EntityJsonData)} varchar, {nameof(EntityBackup.Action)} varchar, {nameof(EntityBackup.Description)} varchar, {nameof(EntityBackup.DateCreated)} datetime, {nameof(EntityBackup.Guid)} varchar(36) primary key not null )"
                );
        }
    }
}
