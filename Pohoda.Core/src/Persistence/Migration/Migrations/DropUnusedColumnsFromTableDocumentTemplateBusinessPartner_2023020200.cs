/*
 * Drops five columns (CreatedBy, ServerModifiedDate, ModifiedDate, SyncDate and SyncStatus) from
 * DocumentTemplateBusinessPartner in one DropColumns call, leaving the table's other columns as
 * they are.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023020200)]
    public class DropUnusedColumnsFromTableDocumentTemplateBusinessPartner_2023020200 : DatabaseMigrationBase
    {
        public override void Up()
        {
            DropColumns("DocumentTemplateBusinessPartner", new[] { "CreatedBy", "ServerModifiedDate", "ModifiedDate", "SyncDate", "SyncStatus" });
        }
    }
}
