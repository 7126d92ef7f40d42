
/*
 * Removes the IsNegativeStockQuantityAllowedByUser column from Storage through the base-class
 * DropColumns helper.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2020111600)]
	public class StorageDropIsNegativeStockQuantityAllowedByUserColumn_2020111600 : DatabaseMigrationBase
	{
		private const string TableName = "Storage";
		private const string ColumnName = "IsNegativeStockQuantityAllowedByUser";

		public override void Up()
		{
			DropColumns(TableName, ColumnName);
		}
	}
}
