using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Drop invoice type columns
    /// </summary>
    [DatabaseMigration(version: 2019120600)]
    public class DropInvoiceTypeColumns_2019120600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Each drop is guarded, so a table that never had the column, or already lost it on an
            // earlier run, does not fail the migration. The tables are independent of each other,
            // so their order does not matter.
            if (ContainsColumn(nameof(Invoice), nameof(Invoice.InvoiceType)))
            {
                DropColumns(nameof(Invoice), nameof(Invoice.InvoiceType));
            }
            if (ContainsColumn(nameof(AdvanceInvoice), nameof(AdvanceInvoice.InvoiceType)))
            {
                DropColumns(nameof(AdvanceInvoice), nameof(AdvanceInvoice.InvoiceType));
            }
            if (ContainsColumn(nameof(IssueSlip), nameof(IssueSlip.InvoiceType)))
            {
                DropColumns(nameof(IssueSlip), nameof(IssueSlip.InvoiceType));
            }
            if (ContainsColumn(nameof(SaleVoucher), nameof(SaleVoucher.InvoiceType)))
            {
                DropColumns(nameof(SaleVoucher), nameof(SaleVoucher.InvoiceType));
            }
            if (ContainsColumn(nameof(ReceivedOrder), nameof(ReceivedOrder.InvoiceType)))
            {
                DropColumns(nameof(ReceivedOrder), nameof(ReceivedOrder.InvoiceType));
            }
            if (ContainsColumn(nameof(CashTransaction), nameof(CashTransaction.InvoiceType)))
            {
                DropColumns(nameof(CashTransaction), nameof(CashTransaction.InvoiceType));
            }
        }
    }
}
