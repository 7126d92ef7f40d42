/*
 * Adds one varchar Contract column to BusinessPartner via AddColumnIfNotExists and writes no data
 * into existing rows.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018011600)]
    [ForceSyncFor("BusinessPartner")]
    public class AddressBookAddContractColumn_2018011600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("BusinessPartner", "Contract", "varchar");
        }
    }
}
