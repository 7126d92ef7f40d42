
/*
 * Rewrites "IsEditable":false to "IsEditable":true in all AgendaFilter SettingsJson texts; a space
 * after the colon prevents a match.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021080900)]
	public class ReplaceIsEditableValueInAgendaFilters_2021080900: DatabaseMigrationBase
	{
		public override void Up()
		{
			var updateCommandText = "UPDATE AgendaFilter SET SettingsJson = REPLACE(SettingsJson, '\"IsEditable\":false', '\"IsEditable\":true')";

			Connection.Execute(updateCommandText);
		}
	}
}
