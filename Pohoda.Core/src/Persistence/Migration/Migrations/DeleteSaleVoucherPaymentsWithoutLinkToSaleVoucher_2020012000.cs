/*
 * Deletes SaleVoucherPayment rows whose SaleVoucherGuid matches no SaleVoucher Guid.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2020012000)]
    public class DeleteSaleVoucherPaymentsWithoutLinkToSaleVoucher_2020012000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // By SQL NOT IN rules, a row with a null SaleVoucherGuid is kept as long as
            // SaleVoucher has rows.
            DeleteRecords(nameof(SaleVoucherPayment), "DELETE FROM SaleVoucherPayment WHERE SaleVoucherGuid NOT IN (SELECT Guid FROM SaleVoucher)");
        }
    }
}
