
/*
 * Adds an integer PohodaVariant column to Company, leaving the table untouched when the column is
 * already present.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021030200)]
	public class AddColumnPohodaVariantToCompanyTable_2021030200 : DatabaseMigrationBase
	{
		public override void Up()
		{
			AddColumnIfNotExists("Company", "PohodaVariant", "integer");
		}
	}
}
