/*
 * Adds an integer IsCardPaymentSuccessful column to SaleVoucherEkasa through AddColumnIfNotExists;
 * nothing here writes a value into rows that are already in the table.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2021120700)]
   public class AddColumnIsCardPaymentSuccessfulToSaleVoucherEkasaTable_2021120700 : DatabaseMigrationBase {

      private const string SaleVoucherEkasaTableName = "SaleVoucherEkasa";
      private const string IsCardPaymentSuccessfulColumnName = "IsCardPaymentSuccessful";

      public override void Up() {
         AddColumnIfNotExists(SaleVoucherEkasaTableName, IsCardPaymentSuccessfulColumnName, "integer");
      }
   }

}
