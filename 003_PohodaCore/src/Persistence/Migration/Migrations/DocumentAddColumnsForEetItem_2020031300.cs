using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Document add columns for eet item
    /// </summary>
    [DatabaseMigration(version: 2020031300)]
    public class DocumentAddColumnsForEetItem_2020031300 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnsForEetItem(nameof(AdvanceInvoice));
            AddColumnsForEetItem(nameof(Invoice));
            AddColumnsForEetItem(nameof(CashTransaction));
            AddColumnsForEetItem(nameof(SaleVoucher));
        }

        private void AddColumnsForEetItem(string tableName)
        {
            // All six amounts start as NULL on existing documents. Each call is skipped when its
            // column already exists.
            AddColumnIfNotExists(tableName, nameof(Document.EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount), "float");
            AddColumnIfNotExists(tableName, nameof(Document.EetSubsequentDrawingOrSettlementPaymentsTotalAmount), "float");
            AddColumnIfNotExists(tableName, nameof(Document.EetUsedGoodsSaleWithBasicVatRateTotalAmount), "float");
            AddColumnIfNotExists(tableName, nameof(Document.EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount), "float");
            AddColumnIfNotExists(tableName, nameof(Document.EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount), "float");
            AddColumnIfNotExists(tableName, nameof(Document.EetTravelServiceTotalAmount), "float");
        }
    }
}
