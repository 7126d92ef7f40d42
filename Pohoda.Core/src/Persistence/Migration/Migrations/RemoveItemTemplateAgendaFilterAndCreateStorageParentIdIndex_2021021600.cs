


/*
 * Deletes AgendaFilter rows whose AgendaType equals ItemTemplateType and creates an index on
 * Storage.ParentId.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021021600)]
	public class RemoveItemTemplateAgendaFilterAndCreateStorageParentIdIndex_2021021600 : DatabaseMigrationBase
	{
		private const int ItemTemplateType = 7;

		public override void Up()
		{
			var deleteItemTemplateAgendaFilterScript = $"DELETE FROM AgendaFilter WHERE AgendaType = {ItemTemplateType}";

			Connection.Execute(deleteItemTemplateAgendaFilterScript);

			CreateIndex("Storage", "ParentId");
		}
	}
}
