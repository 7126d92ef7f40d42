/*
 * Adds RegisterInEnglish and InvWarningInEnglish text columns to Company, then adds FooterForPrint
 * and fills every existing row with a fixed sentence: the Slovak one when
 * ApplicationLocale.IsSlovak is true, the Czech one otherwise.
 */
using Pohoda.Core.Util;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023020700)]
    public class AddColumnsRegisterInEnglishInvWarningInEnglishAndFooterForPrintToTableCompany_2023020700 : DatabaseMigrationBase
    {
        private const string companyTableName = "Company";
        private const string footerForPrintColumnName = "FooterForPrint";

        public override void Up()
        {
            AddColumnIfNotExists(companyTableName, "RegisterInEnglish", "varchar");
            AddColumnIfNotExists(companyTableName, "InvWarningInEnglish", "varchar");

            if (!ContainsColumn(companyTableName, footerForPrintColumnName))
            {
                AddColumn(companyTableName, footerForPrintColumnName, "varchar");

                // The locale is read when the migration runs, so each database gets the footer for
                // the locale active on the pass that first adds the column.
                var footerForPrintValue = ApplicationLocale.IsSlovak ? "Ďakujeme Vám za Vašu návštevu." : "Děkujeme Vám za Vaši návštěvu.";
                Connection.Execute($"UPDATE Company SET FooterForPrint = '{footerForPrintValue}'");
            }
        }
    }
}
