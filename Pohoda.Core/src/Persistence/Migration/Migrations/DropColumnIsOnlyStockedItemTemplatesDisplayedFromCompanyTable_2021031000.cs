
/*
 * Drops IsOnlyStockedItemTemplatesDisplayed from Company through DropColumns. The table and column
 * names are held as constants and passed as a pair.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021031000)]
	public class DropColumnIsOnlyStockedItemTemplatesDisplayedFromCompanyTable_2021031000 : DatabaseMigrationBase
	{
		private const string TableName = "Company";
		private const string ColumnName = "IsOnlyStockedItemTemplatesDisplayed";

		public override void Up()
		{
			// Any data in the dropped column is lost.
			DropColumns(TableName, ColumnName);
		}
	}
}
