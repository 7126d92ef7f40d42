/*
 * Creates the ExpenseCashTransactionNumericalSerie table from a fixed script unless it already
 * exists; its columns match the other numerical-series tables in these migrations, with
 * NsDocumentGuid as the key.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022031600)]
   public class AddTableExpenseCashTransactionNumericalSerie_2022031600 : DatabaseMigrationBase {

      private const string tableName = "ExpenseCashTransactionNumericalSerie";
      /// <summary>
      /// The table name quoted in this script must match tableName, because the existence check
      /// uses the constant while the table itself is created from the script.
      /// </summary>
      private const string ExpenseCashTransactionNumericalSerieCreateTableScript = @"CREATE TABLE ""ExpenseCashTransactionNumericalSerie"" (
""NsDocumentGuid"" varchar(36) primary key not null , 
""DocumentNumberOrderFormat"" varchar , 
""DocumentNumberOrderLength"" integer , 
""UserOrder"" integer , 
""DeviceOrder"" integer , 
""DocumentNumberOrder"" integer , 
""MinimalDocumentNumber"" integer , 
""DocumentNumber"" varchar , 
""PrefixNumber"" varchar , 
""SuffixNumber"" varchar , 
""SuffixNumberWithoutDocumentNumberOrder"" varchar , 
""CashRegisterGuid"" varchar(36) , 
""ValidFrom"" bigint , 
""ValidTo"" bigint , 
""IsOnline"" integer , 
""IsFixed"" integer , 
""ModifiedDate"" bigint)";

      public override void Up() {
         CreateTableIfNotExists(tableName, ExpenseCashTransactionNumericalSerieCreateTableScript);
      }
   }

}
