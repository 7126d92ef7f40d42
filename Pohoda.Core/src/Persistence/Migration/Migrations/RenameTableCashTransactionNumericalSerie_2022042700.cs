/*
 * Renames the CashTransactionNumericalSerie table to ReceiptCashTransactionNumericalSerie with a
 * single unconditional ALTER TABLE statement, so its columns and rows carry over under the new
 * name.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022042700)]
   public class RenameTableCashTransactionNumericalSerie_2022042700 : DatabaseMigrationBase {

      private const string TableNameOld = "CashTransactionNumericalSerie";
      private const string TableNameNew = "ReceiptCashTransactionNumericalSerie";

      public override void Up() {
         var renameTableSql = $"ALTER TABLE CashTransactionNumericalSerie RENAME TO ReceiptCashTransactionNumericalSerie";
         Connection.Execute(renameTableSql);
      }
   }

}
