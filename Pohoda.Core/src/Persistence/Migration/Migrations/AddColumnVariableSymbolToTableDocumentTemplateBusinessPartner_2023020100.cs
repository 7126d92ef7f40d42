/*
 * Adds a varchar VariableSymbol column to DocumentTemplateBusinessPartner and writes no value into
 * existing rows.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023020100)]
    public class AddColumnVariableSymbolToTableDocumentTemplateBusinessPartner_2023020100 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("DocumentTemplateBusinessPartner", "VariableSymbol", "varchar");
        }
    }
}
