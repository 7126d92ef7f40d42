/*
 * Adds PhSyncDate (bigint) and PhSyncStatus (integer) to both AdvanceInvoiceLiquidation and
 * InvoiceLiquidation. Each of the four columns has its own existence check, so a table that
 * already has one of them still gets the other, and nothing is backfilled.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023042500)]
    public class AddPhSyncColumnsToLiquidationTables_2023042500 : DatabaseMigrationBase
    {
        private const string advanceInvoiceLiquidationTableName = "AdvanceInvoiceLiquidation";
        private const string invoiceLiquidationTableName = "InvoiceLiquidation";
        private const string phSyncDateColumnName = "PhSyncDate";
        private const string phSyncStatusColumnName = "PhSyncStatus";

        public override void Up()
        {
            // The bigint type matches the other date-named columns in this schema, such as
            // PhSyncDate in the ReceivedInvoiceLiquidation script.
            if (!ContainsColumn(advanceInvoiceLiquidationTableName, phSyncDateColumnName))
            {
                AddColumn(advanceInvoiceLiquidationTableName, phSyncDateColumnName, "bigint");
            }

            if (!ContainsColumn(advanceInvoiceLiquidationTableName, phSyncStatusColumnName))
            {
                AddColumn(advanceInvoiceLiquidationTableName, phSyncStatusColumnName, "integer");
            }

            if (!ContainsColumn(invoiceLiquidationTableName, phSyncDateColumnName))
            {
                AddColumn(invoiceLiquidationTableName, phSyncDateColumnName, "bigint");
            }

            if (!ContainsColumn(invoiceLiquidationTableName, phSyncStatusColumnName))
            {
                AddColumn(invoiceLiquidationTableName, phSyncStatusColumnName, "integer");
            }
        }
    }
}
