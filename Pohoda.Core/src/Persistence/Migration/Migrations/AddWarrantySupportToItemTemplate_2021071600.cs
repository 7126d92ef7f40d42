
/*
 * Adds integer WarrantyLength and WarrantyUnit columns to ItemTemplate and sets WarrantyUnit to 0
 * on existing rows.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021071600)]
	public class AddWarrantySupportToItemTemplate_2021071600 : DatabaseMigrationBase
	{
		private const string ItemTemplateTableName = "ItemTemplate";
		private const string WarrantyLengthColumnName = "WarrantyLength";
		private const string WarrantyUnitColumnName = "WarrantyUnit";

		public override void Up()
		{
			AddColumnIfNotExists(ItemTemplateTableName, WarrantyLengthColumnName, "integer");

			// WarrantyLength is added before this check, so it is still created when WarrantyUnit
			// exists; the backfill runs only when WarrantyUnit is new.
			if (ContainsColumn(ItemTemplateTableName, WarrantyUnitColumnName))
			{
				return;
			}

			AddColumn(ItemTemplateTableName, WarrantyUnitColumnName, "integer");

			Connection.Execute("UPDATE ItemTemplate SET WarrantyUnit = 0");
		}
	}
}
