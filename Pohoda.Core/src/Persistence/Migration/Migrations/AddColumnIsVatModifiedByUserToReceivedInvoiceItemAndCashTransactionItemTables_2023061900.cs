/*
 * Adds an integer IsVatModifiedByUser column to ReceivedInvoiceItem and CashTransactionItem and
 * sets it to 0 on all existing rows of each. The two tables are checked separately, so one that
 * already has the column is skipped while the other is still added and backfilled.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023061900)]
    public class AddColumnIsVatModifiedByUserToReceivedInvoiceItemAndCashTransactionItemTables_2023061900 : DatabaseMigrationBase
    {
        private const string receivedInvoiceItemTableName = "ReceivedInvoiceItem";
        private const string cashTransactionItemTableName = "CashTransactionItem";
        private const string isVatModifiedByUserColumnName = "IsVatModifiedByUser";

        public override void Up()
        {
            // The backfill runs only right after a fresh add, so values already stored in an
            // existing column are kept.
            if (!ContainsColumn(receivedInvoiceItemTableName, isVatModifiedByUserColumnName))
            {
                AddColumn(receivedInvoiceItemTableName, isVatModifiedByUserColumnName, "integer");
                Connection.Execute("UPDATE ReceivedInvoiceItem SET IsVatModifiedByUser = 0");
            }

            if (!ContainsColumn(cashTransactionItemTableName, isVatModifiedByUserColumnName))
            {
                AddColumn(cashTransactionItemTableName, isVatModifiedByUserColumnName, "integer");
                Connection.Execute("UPDATE CashTransactionItem SET IsVatModifiedByUser = 0");
            }
        }
    }
}
