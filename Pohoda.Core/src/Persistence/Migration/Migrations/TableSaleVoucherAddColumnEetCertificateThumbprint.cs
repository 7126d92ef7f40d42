/*
 * Migration 2016112200 adds a varchar EetCertificateThumbprint column to SaleVoucher unless it
 * exists, and is tagged for a SaleVoucher entity sync.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2016112200)]
    [ForceSyncFor(nameof(SaleVoucher))]
    public class TableSaleVoucherAddColumnEetCertificateThumbprint : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(
                tableName: nameof(SaleVoucher),
                columnName: "EetCertificateThumbprint",
                columnType: SqliteTypes.Varchar.ToString());
        }
    }
}
