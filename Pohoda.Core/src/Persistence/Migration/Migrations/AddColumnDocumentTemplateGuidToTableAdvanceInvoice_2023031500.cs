/*
 * Adds a varchar(36) DocumentTemplateGuid column to AdvanceInvoice, sized like the schema's other
 * Guid columns, and writes no value into existing rows.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023031500)]
    public class AddColumnDocumentTemplateGuidToTableAdvanceInvoice_2023031500 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("AdvanceInvoice", "DocumentTemplateGuid", "varchar(36)");
        }
    }
}
