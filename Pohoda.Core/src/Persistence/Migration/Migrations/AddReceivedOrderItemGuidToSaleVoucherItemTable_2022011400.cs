/*
 * Adds a varchar(36) ReceivedOrderItemGuid column to SaleVoucherItem, the same width as the other
 * GUID columns in these migrations; existing items get no value from this migration.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022011400)]
   public class AddReceivedOrderItemGuidToSaleVoucherItemTable_2022011400 : DatabaseMigrationBase {

      private const string tableName = "SaleVoucherItem";
      private const string receivedOrderItemGuidColumnName = "ReceivedOrderItemGuid";

      public override void Up() {
         AddColumnIfNotExists(tableName, receivedOrderItemGuidColumnName, "varchar(36)");
      }
   }

}
