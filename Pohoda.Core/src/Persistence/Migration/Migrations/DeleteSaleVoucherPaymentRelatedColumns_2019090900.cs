/*
 * Drops PaymentTypeGuid, PaymentTerminalStatus and BankAccountGuid from SaleVoucher; these are the
 * columns whose values CreateTableSaleVoucherPayment_2019090500 copies into SaleVoucherPayment.
 */
using SQLite;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Delete sale voucher payment related columns
    /// </summary>
    [DatabaseMigration(version: 2019090900)]
    public class DeleteSaleVoucherPaymentRelatedColumns_2019090900 : DatabaseMigrationBase
    {
        public override void Up()
        {
            DropColumns(nameof(SaleVoucher), "PaymentTypeGuid", "PaymentTerminalStatus", "BankAccountGuid");
        }
    }
}
