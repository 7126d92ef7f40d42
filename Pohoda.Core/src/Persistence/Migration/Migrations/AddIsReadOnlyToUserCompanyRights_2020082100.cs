
/*
 * Adds an integer IsReadOnly column to UserCompanyRights unless it exists; existing rows get no
 * explicit value.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020082100)]
    public class AddIsReadOnlyToUserCompanyRights_2020082100 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("UserCompanyRights", "IsReadOnly","integer");
        }
    }
}
