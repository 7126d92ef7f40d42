/*
 * Sets IsSales to 1 on ItemTemplate rows that have a PhSyncDate and no IsSales value yet, leaving
 * explicit values, including 0, untouched.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018041600)]
    public class UpdateIsSalesInItemTemplate_2018041600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            Connection.Execute($"UPDATE ItemTemplate SET IsSales = 1 WHERE PhSyncDate IS NOT NULL AND IsSales IS NULL");
        }
    }
}
