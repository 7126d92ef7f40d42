/*
 * Adds two varchar(36) columns, ReceivedInvoiceGuid and ReceivedInvoiceLiquidationGuid, to
 * CashTransactionItem. The width of 36 fits a GUID's hyphenated text form, which is 36 characters
 * long.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023062300)]
    public class AddColumnsReceivedInvoiceGuidAndReceivedInvoiceLiquidationGuidToCashTransactionItemTable_2023062300
        : DatabaseMigrationBase
    {
        private const string cashTransactionItemTableName = "CashTransactionItem";
        
        public override void Up()
        {
            AddColumnIfNotExists(cashTransactionItemTableName, "ReceivedInvoiceGuid", "varchar(36)");
            AddColumnIfNotExists(cashTransactionItemTableName, "ReceivedInvoiceLiquidationGuid", "varchar(36)");
        }
    }
}
