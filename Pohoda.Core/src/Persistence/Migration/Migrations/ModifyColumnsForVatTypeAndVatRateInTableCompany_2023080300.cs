/*
 * Reshapes Company's VAT settings in four steps. First, a new PriceVatTypeForIssuedDocuments
 * column is derived from the ReverseCharge and PayVat flags. Next, RateVat is renamed to
 * VatRateForIssuedDocuments, and finally two integer columns for received documents are added. The
 * derivation reads both flags from the existing rows and runs only in the pass that creates its
 * target column.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023080300)]
    public class ModifyColumnsForVatTypeAndVatRateInTableCompany_2023080300 : DatabaseMigrationBase
    {
        private const string TableCompanyName = "Company";
        private const string ColumnPriceVatTypeForIssuedDocumentsName = "PriceVatTypeForIssuedDocuments";
        private const string ColumnReverseChargeName = "ReverseCharge";
        private const string ColumnPayVatName = "PayVat";
        private const string ColumnVatRateForIssuedDocumentsName = "VatRateForIssuedDocuments";
        private const string ColumnRateVatName = "RateVat";
        private const string ColumnVatRateForReceivedDocumentsName = "VatRateForReceivedDocuments";
        private const string ColumnPriceVatTypeForReceivedDocuments = "PriceVatTypeForReceivedDocuments";

        public override void Up()
        {
            ReplaceColumnsPayVatAndReverseChargeWithNewColumnPriceVatTypeForIssuedDocuments();
            RenameColumnIfExists(TableCompanyName, ColumnRateVatName, ColumnVatRateForIssuedDocumentsName);
            AddColumnVatRateForReceivedDocuments();
            AddColumnPriceVatTypeForReceivedDocuments();
        }
        private void ReplaceColumnsPayVatAndReverseChargeWithNewColumnPriceVatTypeForIssuedDocuments()
        {
            // The backfill sits inside the guard, so a second run does not recompute values that
            // have changed since the column was added.
            if (!ContainsColumn(TableCompanyName, ColumnPriceVatTypeForIssuedDocumentsName))
            {
                AddColumn(TableCompanyName, ColumnPriceVatTypeForIssuedDocumentsName, "integer");
                // ReverseCharge = 1 takes precedence and gives 2; otherwise PayVat = 1 gives 1;
                // otherwise the result is 0. A row with both flags set to 1 gets 2, and a row with
                // NULL flags gets 0, because NULL = 1 is not true.
                Connection.Execute(
                    $"UPDATE {TableCompanyName} SET {ColumnPriceVatTypeForIssuedDocumentsName} = " +
                    $"CASE WHEN {ColumnReverseChargeName} = 1 THEN 2 " +
                    $"WHEN {ColumnPayVatName} = 1 THEN 1 " +
                    $"ELSE 0 END");
            }
        }

        private void AddColumnVatRateForReceivedDocuments()
        {
            // Stored as an integer, like the two other VAT columns this migration handles.
            AddColumnIfNotExists(TableCompanyName, ColumnVatRateForReceivedDocumentsName, "integer");
        }
        
        private void AddColumnPriceVatTypeForReceivedDocuments()
        {
            AddColumnIfNotExists(TableCompanyName, ColumnPriceVatTypeForReceivedDocuments, "integer");
        }
    }
}
