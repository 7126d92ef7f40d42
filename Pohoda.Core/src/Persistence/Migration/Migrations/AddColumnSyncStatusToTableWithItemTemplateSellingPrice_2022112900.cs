/*
 * Adds an integer SyncStatus column to ItemTemplateSellingPrice and to
 * ItemTemplateToItemTemplateChildSellingPrice, and fills existing rows with the numeric value of
 * ItemSyncStatus.OK. Each table is checked and migrated on its own, so a table that already has
 * the column does not stop the other from being migrated.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022112900)]
   public class AddColumnSyncStatusToTableWithItemTemplateSellingPrice_2022112900 : DatabaseMigrationBase {

      private const string itemTemplateSellingPriceTableName = "ItemTemplateSellingPrice";
      private const string ItemTemplateToItemTemplateChildSellingPriceTableName = "ItemTemplateToItemTemplateChildSellingPrice";
      private const string syncStatusColumnName = "SyncStatus";

      public override void Up() {
         if ( !ContainsColumn(itemTemplateSellingPriceTableName, syncStatusColumnName)) {
            AddColumn(itemTemplateSellingPriceTableName, syncStatusColumnName, "integer");
            // The enum is cast and interpolated at run time, so the number stored is whatever
            // ItemSyncStatus.OK equals in the current build.
            this.Connection.Execute($"UPDATE {itemTemplateSellingPriceTableName} SET {syncStatusColumnName} = {(int)ItemSyncStatus.OK}");
         }

         if (!ContainsColumn(ItemTemplateToItemTemplateChildSellingPriceTableName, syncStatusColumnName)) {
            AddColumn(ItemTemplateToItemTemplateChildSellingPriceTableName, syncStatusColumnName, "integer");
            this.Connection.Execute($"UPDATE {ItemTemplateToItemTemplateChildSellingPriceTableName} SET {syncStatusColumnName} = {(int)ItemSyncStatus.OK}");
         }
      }
   }

}
