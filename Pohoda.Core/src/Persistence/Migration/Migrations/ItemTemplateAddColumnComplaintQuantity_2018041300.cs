/*
 * Adds a float ComplaintQuantity column to ItemTemplate via AddColumnIfNotExists without writing
 * any value to existing rows.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018041300)]
    [ForceSyncFor("ItemTemplate")]
    public class ItemTemplateAddColumnComplaintQuantity_2018041300 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("ItemTemplate", "ComplaintQuantity", "float");
        }
    }
}
