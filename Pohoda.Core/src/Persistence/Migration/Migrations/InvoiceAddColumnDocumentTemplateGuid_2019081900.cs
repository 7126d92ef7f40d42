using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Add column DocumentTemplateGuid to Invoice
    /// </summary>
    [DatabaseMigration(version: 2019081900)]
    public class InvoiceAddColumnDocumentTemplateGuid_2019081900 : DatabaseMigrationBase
    {
        //Adding column from SQLite documentation
        //ALTER TABLE IN SQLITE
        //https://www.sqlite.org/lang_altertable.html
        //There are restrictions:
        //-you can´t add(add) column(add primary key, not null, unique constraint)
        //you can add column ONLY ALLOWING NULL value
        public override void Up()
        {
            // Existing invoices get NULL here because SQLite can add only a nullable column
            // without a default. The IfNotExists form lets the migration run again without
            // failing.
            AddColumnIfNotExists("Invoice", "DocumentTemplateGuid", "varchar(36)");
        }
    }
}
