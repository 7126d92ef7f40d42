/*
 * Adds the same nine sales summary columns to Invoice, AdvanceInvoice, CashTransaction and
 * SaleVoucher. EetTaxIdentificationNumber is varchar. The eight float columns hold the sale total,
 * the tax-free base, and the base and VAT for the basic rate and the two reduced rates. Every call
 * goes through AddColumnIfNotExists and no data is written, so existing documents gain empty
 * columns. The four blocks differ only in the table name, so renaming or retyping a column means
 * changing it in each block to keep the tables alike.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018030700)]
    [ForceSyncFor("Invoice")]
    [ForceSyncFor("AdvanceInvoice")]
    [ForceSyncFor("CashTransaction")]
    [ForceSyncFor("SaleVoucher")]
    public class DocumentsAddColumnsForEetSales_2018030700 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Invoice block: the identifier column first, then the sale total and tax-free base,
            // then a base and VAT pair for each rate.
            AddColumnIfNotExists("Invoice", "EetTaxIdentificationNumber", "varchar");
            AddColumnIfNotExists("Invoice", "EetSaleTotalAmount", "float");
            AddColumnIfNotExists("Invoice", "EetTaxFreeTaxBaseTotalAmount", "float");
            AddColumnIfNotExists("Invoice", "EetBasicVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("Invoice", "EetBasicVatRateTotalVat", "float");
            AddColumnIfNotExists("Invoice", "EetFirstReducedVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("Invoice", "EetFirstReducedVatRateTotalVat", "float");
            AddColumnIfNotExists("Invoice", "EetSecondReducedVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("Invoice", "EetSecondReducedVatRateTotalVat", "float");

            // AdvanceInvoice block, with the same nine names and types as the Invoice block.
            AddColumnIfNotExists("AdvanceInvoice", "EetTaxIdentificationNumber", "varchar");
            AddColumnIfNotExists("AdvanceInvoice", "EetSaleTotalAmount", "float");
            AddColumnIfNotExists("AdvanceInvoice", "EetTaxFreeTaxBaseTotalAmount", "float");
            AddColumnIfNotExists("AdvanceInvoice", "EetBasicVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("AdvanceInvoice", "EetBasicVatRateTotalVat", "float");
            AddColumnIfNotExists("AdvanceInvoice", "EetFirstReducedVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("AdvanceInvoice", "EetFirstReducedVatRateTotalVat", "float");
            AddColumnIfNotExists("AdvanceInvoice", "EetSecondReducedVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("AdvanceInvoice", "EetSecondReducedVatRateTotalVat", "float");

            // CashTransaction block, matching the other blocks column for column.
            AddColumnIfNotExists("CashTransaction", "EetTaxIdentificationNumber", "varchar");
            AddColumnIfNotExists("CashTransaction", "EetSaleTotalAmount", "float");
            AddColumnIfNotExists("CashTransaction", "EetTaxFreeTaxBaseTotalAmount", "float");
            AddColumnIfNotExists("CashTransaction", "EetBasicVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("CashTransaction", "EetBasicVatRateTotalVat", "float");
            AddColumnIfNotExists("CashTransaction", "EetFirstReducedVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("CashTransaction", "EetFirstReducedVatRateTotalVat", "float");
            AddColumnIfNotExists("CashTransaction", "EetSecondReducedVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("CashTransaction", "EetSecondReducedVatRateTotalVat", "float");

            // SaleVoucher block. With it, all four document tables named in the ForceSyncFor
            // attributes receive the same columns.
            AddColumnIfNotExists("SaleVoucher", "EetTaxIdentificationNumber", "varchar");
            AddColumnIfNotExists("SaleVoucher", "EetSaleTotalAmount", "float");
            AddColumnIfNotExists("SaleVoucher", "EetTaxFreeTaxBaseTotalAmount", "float");
            AddColumnIfNotExists("SaleVoucher", "EetBasicVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("SaleVoucher", "EetBasicVatRateTotalVat", "float");
            AddColumnIfNotExists("SaleVoucher", "EetFirstReducedVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("SaleVoucher", "EetFirstReducedVatRateTotalVat", "float");
            AddColumnIfNotExists("SaleVoucher", "EetSecondReducedVatRateTotalTaxBase", "float");
            AddColumnIfNotExists("SaleVoucher", "EetSecondReducedVatRateTotalVat", "float");
        }
    }
}
