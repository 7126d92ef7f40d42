/*
 * Migration 2016111100 adds an integer EetStatus column to SaleVoucher unless present, and is
 * tagged for a SaleVoucher entity sync.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2016111100)]
    [ForceSyncFor(nameof(SaleVoucher))]
    public class TableSaleVoucherAddColumnEetStatus : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(
                tableName: nameof(SaleVoucher),
                columnName: "EetStatus",
                columnType: SqliteTypes.Integer.ToString());
        }
    }
}
