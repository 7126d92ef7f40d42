/*
 * Adds an integer IsNegativeStockQuantityAllowed column to Company and, in the same run, sets it
 * to 1 for every row present.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018031600)]
    public class CompanyAddColumnIsNegativeStockQuantityAllowed_2018031600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Both steps sit inside the check, so a rerun never resets values changed after the
            // column was created.
            if (!ContainsColumn("Company", "IsNegativeStockQuantityAllowed"))
            {
                AddColumn("Company", "IsNegativeStockQuantityAllowed", "integer");
                Connection.Execute("UPDATE Company SET IsNegativeStockQuantityAllowed = 1");
            }
        }
    }
}
