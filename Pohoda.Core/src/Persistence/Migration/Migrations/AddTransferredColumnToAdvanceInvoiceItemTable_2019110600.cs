/*
 * Adds an integer Transferred column to AdvanceInvoiceItem, sets it to 0 in existing rows, and
 * then replaces null Transferred values in InvoiceItem with 0.
 */
using SQLite;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Add transferred column to advance invoice item table
    /// </summary>
    [DatabaseMigration(version: 2019110600)]
    [ForceSyncFor(nameof(AdvanceInvoice))]
    public class AddTransferredColumnToAdvanceInvoiceItemTable_2019110600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            if (!ContainsColumn(nameof(AdvanceInvoiceItem), nameof(AdvanceInvoiceItem.Transferred)))
            {
                AddColumn(nameof(AdvanceInvoiceItem), nameof(AdvanceInvoiceItem.Transferred), "integer");

                Connection.Execute($"UPDATE {nameof(AdvanceInvoiceItem)} SET {nameof(AdvanceInvoiceItem.Transferred)} = 0");
            }

            // This sits outside the guard, so it runs on every Up. IFNULL keeps non-null values:
            // for example, 1 stays 1 and null becomes 0.
            Connection.Execute($"UPDATE InvoiceItem SET Transferred = IFNULL(Transferred, 0)");
        }
    }
}
