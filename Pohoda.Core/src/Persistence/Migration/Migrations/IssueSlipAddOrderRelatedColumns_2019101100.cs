/*
 * Adds two nullable columns to IssueSlip, a bigint DateOrder and a varchar NumberOrder, with no
 * fill; AddColumnIfNotExists makes repeated runs skip each column.
 */
using SQLite;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Add order related columns to issue slip table
    /// </summary>
    [DatabaseMigration(version: 2019101100)]
    public class IssueSlipAddOrderRelatedColumns_2019101100 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(nameof(IssueSlip), nameof(IssueSlip.DateOrder), "bigint");
            AddColumnIfNotExists(nameof(IssueSlip), nameof(IssueSlip.NumberOrder), "varchar");
        }
    }
}
