/*
 * Adds a varchar Note column to five document item tables, skipping each table that already has
 * it.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2019012900)]
    public class DocumentItemAddColumnNote_2019012900 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Each call is independent, so a column already present in one table does not stop the
            // others.
            AddColumnIfNotExists("InvoiceItem", "Note", "varchar");
            AddColumnIfNotExists("AdvanceInvoiceItem", "Note", "varchar");
            AddColumnIfNotExists("ReceivedOrderItem", "Note", "varchar");
            AddColumnIfNotExists("SaleVoucherItem", "Note", "varchar");
            AddColumnIfNotExists("CashTransactionItem", "Note", "varchar");
        }
    }
}
