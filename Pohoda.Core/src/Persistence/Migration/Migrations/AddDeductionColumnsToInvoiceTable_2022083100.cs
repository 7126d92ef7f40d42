/*
 * Adds four float deduction-price columns to Invoice, covering tax and non-tax advance invoices,
 * each in local and in foreign currency.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022083100)]
   public class AddDeductionColumnsToInvoiceTable_2022083100 : DatabaseMigrationBase {

      private const string InvoiceTableName = "Invoice";
      private const string TaxAdvanceInvoiceDeductionPriceInForeignCurrencyColumnName = "TaxAdvanceInvoiceDeductionPriceInForeignCurrency";
      private const string TaxAdvanceInvoiceDeductionPriceColumnName = "TaxAdvanceInvoiceDeductionPrice";
      private const string NonTaxAdvanceInvoiceDeductionPriceColumnName = "NonTaxAdvanceInvoiceDeductionPrice";
      private const string NonTaxAdvanceInvoiceDeductionPriceInForeignCurrencyColumnName = "NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency";

      public override void Up() {

         // Each call stands on its own, so a rerun or a partly migrated table adds only the
         // missing columns; no UPDATE runs, so existing invoices receive no backfilled amounts
         // from this migration.
         AddColumnIfNotExists(InvoiceTableName, TaxAdvanceInvoiceDeductionPriceInForeignCurrencyColumnName, "float");
         AddColumnIfNotExists(InvoiceTableName, TaxAdvanceInvoiceDeductionPriceColumnName, "float");
         AddColumnIfNotExists(InvoiceTableName, NonTaxAdvanceInvoiceDeductionPriceColumnName, "float");
         AddColumnIfNotExists(InvoiceTableName, NonTaxAdvanceInvoiceDeductionPriceInForeignCurrencyColumnName, "float");
      }
   }

}
