/*
 * Adds a nullable varchar PhCustomerId column to the Company table; AddColumnIfNotExists makes
 * repeated runs do nothing, and existing rows keep null in it.
 */
using Pohoda.Core.Util;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Add ph customer id column to company table
    /// </summary>
    [DatabaseMigration(version: 2019112900)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class AddPhCustomerIdColumnToCompanyTable_2019112900 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(nameof(Company), nameof(Company.PhCustomerId), "varchar");
        }
    }
}
