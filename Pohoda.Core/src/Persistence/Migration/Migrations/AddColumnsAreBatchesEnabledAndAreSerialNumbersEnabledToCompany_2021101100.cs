
/*
 * Adds integer AreBatchesEnabled and AreSerialNumbersEnabled columns to Company and sets each to 1
 * on all existing rows.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021101100)]
	public class AddColumnsAreBatchesEnabledAndAreSerialNumbersEnabledToCompany_2021101100 : DatabaseMigrationBase
	{
		private const string companyTableName = "Company";
		private const string areBatchesEnabledColumnName = "AreBatchesEnabled";
		private const string areSerialNumbersEnabledColumnName = "AreSerialNumbersEnabled";

		public override void Up()
		{
			// Each column is checked on its own, so a database that already has one still gets the
			// other, and only a freshly added column is backfilled.
			if (!ContainsColumn(companyTableName, areBatchesEnabledColumnName))
			{
				AddColumn(companyTableName, areBatchesEnabledColumnName, "integer");
				Connection.Execute($"UPDATE {companyTableName} SET {areBatchesEnabledColumnName} = 1");
			}

			if (!ContainsColumn(companyTableName, areSerialNumbersEnabledColumnName))
			{
				AddColumn(companyTableName, areSerialNumbersEnabledColumnName, "integer");
				Connection.Execute($"UPDATE {companyTableName} SET {areSerialNumbersEnabledColumnName} = 1");
			}
		}
	}
}
