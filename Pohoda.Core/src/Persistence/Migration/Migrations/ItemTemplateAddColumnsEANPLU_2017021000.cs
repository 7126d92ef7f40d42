/*
 * Migration 2017021000 adds EAN (varchar), PLU (integer) and PLUAsString (varchar) to
 * ItemTemplate, each unless present, then indexes EAN and PLUAsString for lookups. It is tagged
 * for an ItemTemplate entity sync.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017021000)]
    [ForceSyncFor(nameof(ItemTemplate))]
    public class ItemTemplateAddColumnsEANPLU_2017021000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(
                tableName: nameof(ItemTemplate),
                columnName: nameof(ItemTemplate.EAN),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(ItemTemplate),
                columnName: nameof(ItemTemplate.PLU),
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: nameof(ItemTemplate),
                columnName: nameof(ItemTemplate.PLUAsString),
                columnType: SqliteTypes.Varchar.ToString());

            // IF NOT EXISTS lets a rerun pass when the indexes are already there; table and column
            // names are literal here, unlike the nameof calls above.
            Connection.Execute("CREATE INDEX IF NOT EXISTS 'ItemTemplate_EAN' on 'ItemTemplate'('EAN')");
            Connection.Execute("CREATE INDEX IF NOT EXISTS 'ItemTemplate_PLUAsString' on 'ItemTemplate'('PLUAsString')");
        }
    }
}
