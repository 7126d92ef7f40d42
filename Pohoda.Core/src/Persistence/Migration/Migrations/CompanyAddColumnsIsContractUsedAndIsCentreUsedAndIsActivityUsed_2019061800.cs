/*
 * Adds IsContractUsed, IsActivityUsed and IsCentreUsed integer columns to Company, each under its
 * own ContainsColumn guard. Each new column is set to 0 on all rows only in the run that added it,
 * so a rerun leaves existing values alone.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019061800)]
	[ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
	public class CompanyAddColumnsIsContractUsedAndIsCentreUsedAndIsActivityUsed_2019061800 : DatabaseMigrationBase
	{
		public override void Up()
		{
			if (!ContainsColumn("Company", "IsContractUsed"))
			{
				AddColumn("Company", "IsContractUsed", "integer");

				Connection.Execute("UPDATE Company SET IsContractUsed = 0");
			}

			if (!ContainsColumn("Company", "IsActivityUsed"))
			{
				AddColumn("Company", "IsActivityUsed", "integer");

				Connection.Execute("UPDATE Company SET IsActivityUsed = 0");
			}

			if (!ContainsColumn("Company", "IsCentreUsed"))
			{
				AddColumn("Company", "IsCentreUsed", "integer");

				Connection.Execute("UPDATE Company SET IsCentreUsed = 0");
			}
		}
	}
}
