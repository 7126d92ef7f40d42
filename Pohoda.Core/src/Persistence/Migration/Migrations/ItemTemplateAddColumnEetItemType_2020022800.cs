/*
 * Adds an integer EetItemType column to ItemTemplate and sets it to EetItemTypeEnum.NotSet in
 * existing rows.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;
using Pohoda.Core.Eet;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Item template add column eet item type
    /// </summary>
    [DatabaseMigration(version: 2020022800)]
    public class ItemTemplateAddColumnEetItemType_2020022800 : DatabaseMigrationBase
    {
        public override void Up()
        {
            if (!ContainsColumn(nameof(ItemTemplate), "EetItemType"))
            {
                AddColumn(nameof(ItemTemplate), "EetItemType", "integer");
                
                // Runs only on the Up that created the column, so later values are not
                // overwritten.
                Connection.Execute($"UPDATE {nameof(ItemTemplate)} SET EetItemType = {(int)EetItemTypeEnum.NotSet}");
            }
        }
    }
}
