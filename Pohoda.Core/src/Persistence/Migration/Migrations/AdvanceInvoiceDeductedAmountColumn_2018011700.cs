/*
 * Adds a float DeductedAmount to AdvanceInvoice and backfills it once. Rows with an
 * InvoiceWithDeductionGuid get their TotalPriceWithVAT, and all other rows get no value.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018011700)]
    public class AdvanceInvoiceDeductedAmountColumn_2018011700 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Returning when the column already exists keeps a rerun from overwriting amounts
            // written since the first run.
            if (ContainsColumn("AdvanceInvoice", "DeductedAmount"))
            {
                return;
            }
            AddColumn("AdvanceInvoice", "DeductedAmount", "float");
            Connection.Execute("UPDATE AdvanceInvoice SET DeductedAmount = TotalPriceWithVAT WHERE InvoiceWithDeductionGuid IS NOT NULL");
        }
    }
}
