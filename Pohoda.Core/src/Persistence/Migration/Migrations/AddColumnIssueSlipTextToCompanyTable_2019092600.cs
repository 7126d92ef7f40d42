/*
 * Adds a nullable varchar IssueSlipText column to the Company table; AddColumnIfNotExists makes a
 * second run do nothing.
 */
using Pohoda.Core.Util;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Add column issue slip text to company table
    /// </summary>
    [DatabaseMigration(version: 2019092600)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class AddColumnIssueSlipTextToCompanyTable_2019092600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // No fill follows, so existing company rows keep null in the new column.
            AddColumnIfNotExists(nameof(Company), nameof(Company.IssueSlipText), "varchar");
        }
    }
}
