/*
 * Adds an integer Transferred column to AdvanceInvoiceTaxDocumentItem and marks every existing
 * item with 0.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023021500)]
    public class AddTransferredColumnToAdvanceInvoiceTaxDocumentItemTable_2023021500 : DatabaseMigrationBase
    {
        private const string advanceInvoiceTaxDocumentItemTableName = "AdvanceInvoiceTaxDocumentItem";
        private const string transferredColumnName = "Transferred";

        public override void Up()
        {
            if (!ContainsColumn(advanceInvoiceTaxDocumentItemTableName, transferredColumnName))
            {
                AddColumn(advanceInvoiceTaxDocumentItemTableName, transferredColumnName, "integer");
                // {0} is an interpolation hole holding the int 0, so the statement sent is UPDATE
                // AdvanceInvoiceTaxDocumentItem SET Transferred = '0'.
                Connection.Execute($"UPDATE {advanceInvoiceTaxDocumentItemTableName} SET {transferredColumnName} = '{0}'");
            }
        }
    }
}
