/*
 * Adds an integer DocumentVariableSymbolSource column to BusinessPartner; no UPDATE follows, so
 * existing rows get no value written by this migration.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023051000)]
    public class AddColumnDocumentVariableSymbolSourceToTableBusinessPartner_2023051000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("BusinessPartner", "DocumentVariableSymbolSource", "integer");
        }
    }
}
