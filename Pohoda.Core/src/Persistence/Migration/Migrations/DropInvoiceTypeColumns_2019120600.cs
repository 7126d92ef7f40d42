/*
 * Drops the InvoiceType column from six document tables, checking each table first so that a table
 * without the column is skipped.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;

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
            // Each drop has its own ContainsColumn check. On a repeated Up, or for a table where
            // the column never existed, that table is left untouched while the remaining checks
            // still run. Invoice and CashTransaction are named by literals, the rest by nameof.
            if (ContainsColumn("Invoice", "InvoiceType"))
            {
                DropColumns("Invoice", "InvoiceType");
            }
            if (ContainsColumn(nameof(AdvanceInvoice), "InvoiceType"))
            {
                DropColumns(nameof(AdvanceInvoice), "InvoiceType");
            }
            if (ContainsColumn(nameof(IssueSlip), "InvoiceType"))
            {
                DropColumns(nameof(IssueSlip), "InvoiceType");
            }
            if (ContainsColumn(nameof(SaleVoucher), "InvoiceType"))
            {
                DropColumns(nameof(SaleVoucher), "InvoiceType");
            }
            if (ContainsColumn(nameof(ReceivedOrder), "InvoiceType"))
            {
                DropColumns(nameof(ReceivedOrder), "InvoiceType");
            }
            if (ContainsColumn("CashTransaction", "InvoiceType"))
            {
                DropColumns("CashTransaction", "InvoiceType");
            }
        }
    }
}
