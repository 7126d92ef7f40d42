/*
 * Adds a float PhReservedQuantity column to ItemTemplate via AddColumnIfNotExists and writes no
 * value into existing rows.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017112400)]
    [ForceSyncFor("ItemTemplate")]
    public class AddReservation_2017112400 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("ItemTemplate", "PhReservedQuantity", "float");
        }
    }
}
