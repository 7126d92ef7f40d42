/*
 * Adds ExpenseCashTransactionText to Company and replaces CashRegisterText with
 * ReceiptCashTransactionText, carrying the old values over.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022031100)]
   public class ModifyColumnsForCashTransactionTextsInCompanyTable_2022031100 : DatabaseMigrationBase {

      private const string tableName = "Company";
      private const string expenseCashTransactionTextColumnName = "ExpenseCashTransactionText";
      private const string receiptCashTransactionTextNewColumnName = "ReceiptCashTransactionText";
      private const string receiptCashTransactionTextOldColumnName = "CashRegisterText";

      public override void Up() {
         AddColumnIfNotExists(tableName, expenseCashTransactionTextColumnName, "varchar");

         // The copy and the drop depend only on this check, so if ReceiptCashTransactionText
         // already exists, CashRegisterText is left untouched.
         if (!ContainsColumn(tableName, receiptCashTransactionTextNewColumnName)) {
            AddColumn(tableName, receiptCashTransactionTextNewColumnName, "varchar");

            // The copy must run before DropColumns; in the other order, the old texts would be
            // gone before they could reach the new column.
            Connection.Execute("UPDATE Company  SET ReceiptCashTransactionText = CashRegisterText");

            DropColumns(tableName, new[] { receiptCashTransactionTextOldColumnName });
         }
      }
   }

}
