/*
 * Adds the same integer DocumentVariableSymbolSource column to Company that the BusinessPartner
 * migration adds, with no backfill.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023060600)]
    public class AddColumnDocumentVariableSymbolSourceToTableCompany_2023060600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("Company", "DocumentVariableSymbolSource", "integer");
        }
    }
}
