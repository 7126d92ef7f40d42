/*
 * Adds an integer SaleVoucherType column to SaleVoucher and sets it to 1 in all rows present when
 * the column is created.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Sale voucher add column sale voucher type
    /// </summary>
    [DatabaseMigration(version: 2019110700)]
    public class SaleVoucherAddColumnSaleVoucherType_2019110700 : DatabaseMigrationBase
    {
        public override void Up()
        {
            if (!ContainsColumn(nameof(SaleVoucher), nameof(SaleVoucher.SaleVoucherType)))
            {
                AddColumn(nameof(SaleVoucher), nameof(SaleVoucher.SaleVoucherType), "integer");

                // Inside the ContainsColumn guard, so a repeated Up does not reset values.
                Connection.Execute($"UPDATE {nameof(SaleVoucher)} SET {nameof(SaleVoucher.SaleVoucherType)} = 1");
            }
        }
    }
}
