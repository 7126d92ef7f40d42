/*
 * Adds three Company columns and fills every existing row with a starting value. Each column has
 * its own ContainsColumn guard, and its UPDATE sits inside that guard. As a result, the UPDATE
 * runs only in the pass that adds the column, and values set later are not reset if the migration
 * runs again.
 */
using Pohoda.Core.Util;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023062200)]
    public class AddColumnsReceivedInvoiceTextDateDueForLiabilitiesAndSymConstForLiabilitiesToTableCompany_2023062200
        : DatabaseMigrationBase
    {
        private const string CompanyTableName = "Company";
        private const string ReceivedInvoiceTextColumnName = "ReceivedInvoiceText";
        private const string DateDueForLiabilitiesColumnName = "DateDueForLiabilities";
        private const string SymConstForLiabilitiesColumnName = "SymConstForLiabilities";

        public override void Up()
        {
            if (!ContainsColumn(CompanyTableName, ReceivedInvoiceTextColumnName))
            {
                AddColumn(CompanyTableName, ReceivedInvoiceTextColumnName, "varchar");
                // Picks the literal by ApplicationLocale.IsSlovak, and the chosen text is spliced
                // into the SQL between single quotes.
                var text = ApplicationLocale.IsSlovak ? "Faktúra dodávateľa" : "Faktura dodavatele";
                Connection.Execute($"UPDATE {CompanyTableName} SET {ReceivedInvoiceTextColumnName} = '{text}'");
            }

            if (!ContainsColumn(CompanyTableName, DateDueForLiabilitiesColumnName))
            {
                AddColumn(CompanyTableName, DateDueForLiabilitiesColumnName, "integer");
                // Every existing row gets 14, because the UPDATE has no WHERE clause.
                Connection.Execute($"UPDATE {CompanyTableName} SET {DateDueForLiabilitiesColumnName} = 14");
            }

            if (!ContainsColumn(CompanyTableName, SymConstForLiabilitiesColumnName))
            {
                AddColumn(CompanyTableName, SymConstForLiabilitiesColumnName, "varchar");
                // The value is quoted, so the varchar keeps the leading zero as '0308' rather than
                // becoming the number 308.
                Connection.Execute($"UPDATE {CompanyTableName} SET {SymConstForLiabilitiesColumnName} = '0308'");
            }
        }
    }
}
