/*
 * Creates the IssuedInvoiceCorrectiveTaxDocumentNumericalSerie table when it is absent, with the
 * same columns as the other numerical-series tables and NsDocumentGuid as the primary key.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022072600)]
   public class AddTableIssuedInvoiceCorrectiveTaxDocumentNumericalSerie_2022072600 : DatabaseMigrationBase {

      private const string tableName = "IssuedInvoiceCorrectiveTaxDocumentNumericalSerie";
      /// <summary>
      /// The quoted table name here and tableName must stay identical, or the existence check and
      /// the created table would refer to different tables. A later migration in this set adds an
      /// InvoiceType column, so this script alone does not give the table's full layout.
      /// </summary>
      private const string IssuedInvoiceCorrectiveTaxDocumentNumericalSerieCreateTableScript = @"CREATE TABLE ""IssuedInvoiceCorrectiveTaxDocumentNumericalSerie"" (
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
         CreateTableIfNotExists(tableName, IssuedInvoiceCorrectiveTaxDocumentNumericalSerieCreateTableScript);
      }
   }

}
