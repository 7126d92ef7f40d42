/*
 * Adds the integer column IsEmailOnInvoicePrinted to Company when it is missing and sets it to 0
 * on the existing rows.
 */
using Pohoda.Core.Persistence.Migration.Migrations;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2019012100)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class CompanyAddColumnIsEmailOnInvoicePrinted_2019012100 : DatabaseMigrationBase
    {
        public override void Up()
        {
            if (!ContainsColumn("Company", "IsEmailOnInvoicePrinted"))
            {
                AddColumn("Company", "IsEmailOnInvoicePrinted", "integer");
                // Runs only right after the column is added, so a rerun keeps the values already
                // stored.
                Connection.Execute("UPDATE Company SET IsEmailOnInvoicePrinted = 0");
            }
        }
    }
}
