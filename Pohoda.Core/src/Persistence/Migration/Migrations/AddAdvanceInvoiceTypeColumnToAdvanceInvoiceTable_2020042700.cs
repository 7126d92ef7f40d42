
/*
 * Adds an integer AdvanceInvoiceType column to AdvanceInvoice and sets it to 4 on every existing
 * row, skipping the whole step when the column is already there.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020042700)]
    public class AddAdvanceInvoiceTypeColumnToAdvanceInvoiceTable_2020042700 : DatabaseMigrationBase
    {
        private const string TableName = "AdvanceInvoice";
        private const string ColumnName = "AdvanceInvoiceType";

        public override void Up()
        {
            // Returning here also skips the backfill, so on a rerun existing values are kept.
            if (ContainsColumn(TableName, ColumnName))
            {
                return;
            }

            AddColumn(TableName, ColumnName, "integer");
            
            Connection.Execute("UPDATE AdvanceInvoice SET AdvanceInvoiceType = 4");
        }
    }
}
