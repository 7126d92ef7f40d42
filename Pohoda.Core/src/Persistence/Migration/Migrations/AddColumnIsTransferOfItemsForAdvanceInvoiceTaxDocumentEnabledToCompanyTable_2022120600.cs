/*
 * Adds an integer flag IsTransferOfItemsForAdvanceInvoiceTaxDocumentEnabled to Company and sets it
 * to 1 on every existing company row.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2022120600)]
    public class AddColumnIsTransferOfItemsForAdvanceInvoiceTaxDocumentEnabledToCompanyTable_2022120600 : DatabaseMigrationBase
    {
        private const string companyTableName = "Company";
        private const string isTransferOfItemsForAdvanceInvoiceTaxDocumentEnabledColumnName = "IsTransferOfItemsForAdvanceInvoiceTaxDocumentEnabled";

        public override void Up()
        {
            // The UPDATE sits inside the column check, so it runs only on the pass that adds the
            // column; a later run that finds the column leaves stored values untouched.
            if (!ContainsColumn(companyTableName, isTransferOfItemsForAdvanceInvoiceTaxDocumentEnabledColumnName))
            {
                AddColumn(companyTableName, isTransferOfItemsForAdvanceInvoiceTaxDocumentEnabledColumnName, "integer");
                Connection.Execute("UPDATE Company SET IsTransferOfItemsForAdvanceInvoiceTaxDocumentEnabled = 1");
            }
        }
    }
}
