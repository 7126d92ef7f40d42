
/*
 * Renames the PaymentDateFromToFilter key to DateFromToFilter inside every AgendaFilter
 * SettingsJson string.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2020101400)]
	public class RenameFilterDateFromToProperty_2020101400: DatabaseMigrationBase
	{
		private const string TableName = "AgendaFilter";
		private const string ColumnName = "SettingsJson";

		private const string OldPropertyName = "PaymentDateFromToFilter";
		private const string NewPropertyName = "DateFromToFilter";

		public override void Up()
		{
			// Matching the quoted name means a longer key that merely contains
			// PaymentDateFromToFilter is not rewritten.
			var updateCommandText = $"UPDATE AgendaFilter SET SettingsJson = REPLACE(SettingsJson, '\"PaymentDateFromToFilter\"', '\"DateFromToFilter\"')";

			Connection.Execute(updateCommandText);
		}
	}
}
