/*
 * Adds an integer PurchaseReverseCharge column to the ItemTemplate table through the base class's
 * AddColumnIfNotExists helper.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023081100)]
    public class AddColumnPurchaseReverseChargeToTableItemTemplate_2023081100 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("ItemTemplate", "PurchaseReverseCharge", "integer");
        }
    }
}
