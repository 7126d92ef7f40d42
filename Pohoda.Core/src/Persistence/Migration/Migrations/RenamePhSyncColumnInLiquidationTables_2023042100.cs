/*
 * Replaces PhSync with LiquidationOrigin in AdvanceInvoiceLiquidation and InvoiceLiquidation: a
 * helper adds the new integer column, copies PhSync into it, then drops PhSync, and Up runs that
 * helper once per table.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023042100)]
    public class RenamePhSyncColumnInLiquidationTables_2023042100 : DatabaseMigrationBase
    {
        private const string advanceInvoiceLiquidationTableName = "AdvanceInvoiceLiquidation";
        private const string invoiceLiquidationTableName = "InvoiceLiquidation";
        private const string phSyncColumnName = "PhSync";
        private const string liquidationOriginColumnName = "LiquidationOrigin";

        public override void Up()
        {
            RenamePhSyncColumn(advanceInvoiceLiquidationTableName);
            RenamePhSyncColumn(invoiceLiquidationTableName);
        }

        private void RenamePhSyncColumn(string tableName)
        {
            // The copy has to run before the drop, because the UPDATE reads PhSync; when
            // LiquidationOrigin already exists, the copy is skipped and its values are not
            // overwritten.
            if (!ContainsColumn(tableName, liquidationOriginColumnName))
            {
                AddColumn(tableName, liquidationOriginColumnName, "integer");
                Connection.Execute($"UPDATE {tableName} SET LiquidationOrigin = PhSync");
            }

            // The drop has its own check, so a table whose PhSync column is already gone is left
            // alone.
            if (ContainsColumn(tableName, phSyncColumnName))
            {
                DropColumns(tableName, new[] { phSyncColumnName });
            }
        }
    }
}
