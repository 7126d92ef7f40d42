/*
 * Adds a varchar StoragePath column to ItemTemplate via AddColumnIfNotExists; existing rows get no
 * value from this migration.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018041000)]
    [ForceSyncFor("ItemTemplate")]
    public class ItemTemplateAddColumnStoragePath_2018041000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("ItemTemplate", "StoragePath", "varchar");
        }
    }
}
