/*
 * Adds a varchar(36) CardPaymentTransactionId column to SaleVoucherEkasa through
 * AddColumnIfNotExists, with no default or backfill for rows that already exist.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022042000)]
   public class AddColumnCardPaymentTransactionIdToSaleVoucherEkasa_2022042000 : DatabaseMigrationBase {

      public override void Up() {
         AddColumnIfNotExists(@"SaleVoucherEkasa", "CardPaymentTransactionId", "varchar(36)");
      }
   }

}
