/*
 * Adds two integer print flags to Company, IsItemTemplateCodePrinted and
 * IsDocumentItemNotePrinted, and sets each to 1 on existing rows.
 */
using Pohoda.Core.Persistence.Migration.Migrations;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2019013100)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class CompanyAddColumnsIsItemTemplateCodePrintedAndIsDocumentItemNotePrinted_2019013100 : DatabaseMigrationBase
    {
        public override void Up()
        {
            if (!ContainsColumn("Company", "IsItemTemplateCodePrinted"))
            {
                AddColumn("Company", "IsItemTemplateCodePrinted", "integer");
                Connection.Execute("UPDATE Company SET IsItemTemplateCodePrinted = 1");
            }

            // Checked separately from the first column, so a database that already has one of the
            // two still gets the other.
            if (!ContainsColumn("Company", "IsDocumentItemNotePrinted"))
            {
                AddColumn("Company", "IsDocumentItemNotePrinted", "integer");
                Connection.Execute("UPDATE Company SET IsDocumentItemNotePrinted = 1");
            }
        }
    }
}
