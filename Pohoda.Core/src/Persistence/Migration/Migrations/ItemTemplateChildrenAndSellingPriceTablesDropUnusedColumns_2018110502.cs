/*
 * Deletes rows whose SyncStatus is not 1 from three item template tables. It then drops
 * PhSyncDate, ServerModifiedDate, ModifiedDate, SyncDate and SyncStatus from those tables.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018110502)]
    class ItemTemplateChildrenAndSellingPriceTablesDropUnusedColumns_2018110502 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The deletes must run first, because once SyncStatus is dropped the rows to remove
            // can no longer be told apart.
            Connection.Execute("DELETE FROM ItemTemplateSellingPrice WHERE SyncStatus <> 1");
            Connection.Execute("DELETE FROM ItemTemplateToItemTemplateChild WHERE SyncStatus <> 1");
            Connection.Execute("DELETE FROM ItemTemplateToItemTemplateChildSellingPrice WHERE SyncStatus <> 1");
            
            DropColumns("ItemTemplateSellingPrice", new[] { "PhSyncDate", "ServerModifiedDate", "ModifiedDate", "SyncDate", "SyncStatus" });
            DropColumns("ItemTemplateToItemTemplateChild", new[] { "PhSyncDate", "ServerModifiedDate", "ModifiedDate", "SyncDate", "SyncStatus" });
            DropColumns("ItemTemplateToItemTemplateChildSellingPrice", new[] { "PhSyncDate", "ServerModifiedDate", "ModifiedDate", "SyncDate", "SyncStatus" });
        }
    }
}
