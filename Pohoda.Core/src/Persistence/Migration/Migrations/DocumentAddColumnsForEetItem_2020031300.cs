/*
 * Adds six float EET amount columns to the AdvanceInvoice, Invoice, CashTransaction and
 * SaleVoucher tables by running one helper per table. The helper puts tableName into the SQL
 * exactly as it is given.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Document add columns for eet item
    /// </summary>
    [DatabaseMigration(version: 2020031300)]
    public class DocumentAddColumnsForEetItem_2020031300 : DatabaseMigrationBase
    {
        /// <summary>
        /// Unlike the other document migrations, these four tables are not tagged with
        /// ForceSyncFor.
        /// </summary>
        public override void Up()
        {
            AddColumnsForEetItem(nameof(AdvanceInvoice));
            AddColumnsForEetItem("Invoice");
            AddColumnsForEetItem("CashTransaction");
            AddColumnsForEetItem(nameof(SaleVoucher));
        }

        /// <summary>
        /// The same six names, with the float type, appear in the AdvanceInvoiceTaxDocument CREATE
        /// script, which builds those columns in directly.
        /// </summary>
        private void AddColumnsForEetItem(string tableName)
        {
            // All six amounts start as NULL on existing documents. Each call is skipped when its
            // column already exists.
            AddColumnIfNotExists(tableName, "EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount", "float");
            AddColumnIfNotExists(tableName, "EetSubsequentDrawingOrSettlementPaymentsTotalAmount", "float");
            AddColumnIfNotExists(tableName, "EetUsedGoodsSaleWithBasicVatRateTotalAmount", "float");
            AddColumnIfNotExists(tableName, "EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount", "float");
            AddColumnIfNotExists(tableName, "EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount", "float");
            AddColumnIfNotExists(tableName, "EetTravelServiceTotalAmount", "float");
        }
    }
}
