/*
 * Adds four rounding columns to each of Invoice, AdvanceInvoice, CashTransaction and SaleVoucher.
 * RoundingAmount is float, while RoundingDocument, RoundingVAT and CalculateVAT are integers.
 * Every call uses AddColumnIfNotExists and no values are written.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017121100)]
    [ForceSyncFor("Invoice")]
    [ForceSyncFor("AdvanceInvoice")]
    [ForceSyncFor("CashTransaction")]
    [ForceSyncFor("SaleVoucher")]
    public class DocumentsAddColumnsForRoundingPH_2017121100 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The groups of four run table by table in the same order as the ForceSyncFor
            // attributes. The column list must stay identical in all four groups when one of them
            // is changed.
            AddColumnIfNotExists("Invoice", "RoundingAmount", "float");
            AddColumnIfNotExists("Invoice", "RoundingDocument", "integer");
            AddColumnIfNotExists("Invoice", "RoundingVAT", "integer");
            AddColumnIfNotExists("Invoice", "CalculateVAT", "integer");
            AddColumnIfNotExists("AdvanceInvoice", "RoundingAmount", "float");
            AddColumnIfNotExists("AdvanceInvoice", "RoundingDocument", "integer");
            AddColumnIfNotExists("AdvanceInvoice", "RoundingVAT", "integer");
            AddColumnIfNotExists("AdvanceInvoice", "CalculateVAT", "integer");
            AddColumnIfNotExists("CashTransaction", "RoundingAmount", "float");
            AddColumnIfNotExists("CashTransaction", "RoundingDocument", "integer");
            AddColumnIfNotExists("CashTransaction", "RoundingVAT", "integer");
            AddColumnIfNotExists("CashTransaction", "CalculateVAT", "integer");
            AddColumnIfNotExists("SaleVoucher", "RoundingAmount", "float");
            AddColumnIfNotExists("SaleVoucher", "RoundingDocument", "integer");
            AddColumnIfNotExists("SaleVoucher", "RoundingVAT", "integer");
            AddColumnIfNotExists("SaleVoucher", "CalculateVAT", "integer");
        }
    }
}
