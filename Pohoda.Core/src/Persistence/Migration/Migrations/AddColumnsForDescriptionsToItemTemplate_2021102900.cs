

/*
 * Adds four varchar description columns, brief and detailed plus their English variants, to the
 * ItemTemplate table, skipping any column that already exists.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021102900)]
	public class AddColumnsForDescriptionsToItemTemplate_2021102900 : DatabaseMigrationBase
	{
		/// <summary>
		/// All four calls share this table name, so it is changed in one place.
		/// </summary>
		private const string itemTemplateTableName = "ItemTemplate";

		public override void Up()
		{
			// All four description columns start as NULL; each is guarded on its own.
			AddColumnIfNotExists(itemTemplateTableName, "BriefDescription", "varchar");
			AddColumnIfNotExists(itemTemplateTableName, "DetailedDescription", "varchar");
			AddColumnIfNotExists(itemTemplateTableName, "BriefDescriptionInEnglish", "varchar");
			AddColumnIfNotExists(itemTemplateTableName, "DetailedDescriptionInEnglish", "varchar");
		}
	}
}
