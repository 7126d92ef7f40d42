/*
 * Adds five columns to BusinessPartner via AddColumnIfNotExists: Number, Message, Keys and Groups
 * as varchar, and DueDateLimit as integer. No existing row is written, so the new columns stay
 * empty until other code fills them.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018010400)]
    [ForceSyncFor("BusinessPartner")]
    public class AddressBookAddAdditionalInfoColumns_2018010400 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("BusinessPartner", "Number", "varchar");
            AddColumnIfNotExists("BusinessPartner", "DueDateLimit", "integer");
            AddColumnIfNotExists("BusinessPartner", "Message", "varchar");
            AddColumnIfNotExists("BusinessPartner", "Keys", "varchar");
            AddColumnIfNotExists("BusinessPartner", "Groups", "varchar");
        }
    }
}
