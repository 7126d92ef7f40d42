/*
 * Adds an integer IsSales column to ItemTemplate. The UpdateIsSalesInItemTemplate migration later
 * sets it to 1 for rows with a PhSyncDate.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018030900)]
    [ForceSyncFor("ItemTemplate")]
    public class ItemTemplateAddColumnIsSales_2018030900 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("ItemTemplate", "IsSales", "integer");
        }
    }
}
