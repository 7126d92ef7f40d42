/*
 * Adds four float deduction-price columns to ReceivedInvoice and an integer Transferred column to
 * ReceivedInvoiceItem. The four float columns form two pairs, one for tax and one for non-tax
 * advance invoices, each with a domestic and a foreign-currency column. Each of the five columns
 * goes through AddColumnIfNotExists in its own call, so each addition stands on its own.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023081600)]
    public class AddDeductionColumnsToReceivedInvoiceTable_2023081600 : DatabaseMigrationBase
    {
        private const string ReceivedInvoiceTableName = "ReceivedInvoice";
        private const string ReceivedInvoiceItemTableName = "ReceivedInvoiceItem";
        private const string TaxAdvanceInvoiceDeductionPriceInForeignCurrencyColumnName = "TaxAdvanceInvoiceDeductionPriceInForeignCurrency";
        private const string TaxAdvanceInvoiceDeductionPriceColumnName = "TaxAdvanceInvoiceDeductionPrice";
        private const string NonTaxAdvanceInvoiceDeductionPriceColumnName = "NonTaxAdvanceInvoiceDeductionPrice";
        private const string NonTaxAdvanceInvoiceDeductionPriceInForeignCurrencyColumnName = "NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency";
        private const string TransferredColumnName = "Transferred";

        public override void Up()
        {
            AddColumnIfNotExists(ReceivedInvoiceTableName, TaxAdvanceInvoiceDeductionPriceInForeignCurrencyColumnName, "float");
            AddColumnIfNotExists(ReceivedInvoiceTableName, TaxAdvanceInvoiceDeductionPriceColumnName, "float");
            AddColumnIfNotExists(ReceivedInvoiceTableName, NonTaxAdvanceInvoiceDeductionPriceColumnName, "float");
            AddColumnIfNotExists(ReceivedInvoiceTableName, NonTaxAdvanceInvoiceDeductionPriceInForeignCurrencyColumnName, "float");
            // This is the only column here on the item table and the only integer column; the
            // other four are float.
            AddColumnIfNotExists(ReceivedInvoiceItemTableName, TransferredColumnName, "integer");
        }
    }
}
