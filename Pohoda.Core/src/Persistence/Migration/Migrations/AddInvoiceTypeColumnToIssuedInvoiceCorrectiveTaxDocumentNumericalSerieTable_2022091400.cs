/*
 * Adds an integer InvoiceType column to IssuedInvoiceCorrectiveTaxDocumentNumericalSerie through
 * AddColumnIfNotExists, without backfilling any value for rows already in the table.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022091400)]
   public class AddInvoiceTypeColumnToIssuedInvoiceCorrectiveTaxDocumentNumericalSerieTable_2022091400 : DatabaseMigrationBase {

      public override void Up() {
         AddColumnIfNotExists("IssuedInvoiceCorrectiveTaxDocumentNumericalSerie", "InvoiceType", "integer");
      }
   }

}
