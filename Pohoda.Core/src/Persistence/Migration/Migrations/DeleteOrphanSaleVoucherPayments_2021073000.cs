
/*
 * Deletes every SaleVoucherPayment row whose SaleVoucherGuid matches no SaleVoucher Guid,
 * including rows where SaleVoucherGuid is null.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2021073000)]
    public class DeleteOrphanSaleVoucherPayments_2021073000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            Connection.Execute(
                "DELETE FROM SaleVoucherPayment AS svp WHERE (SELECT COUNT(*) FROM SaleVoucher AS s WHERE svp.SaleVoucherGuid = s.Guid) = 0");
        }
    }
}
