/*
 * Adds a varchar column AdditionalText to ItemTemplate unless the table already has it.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2019013000)]
    public class ItemTemplateAddColumnAdditionalText_2019013000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("ItemTemplate", "AdditionalText", "varchar");
        }
    }
}
