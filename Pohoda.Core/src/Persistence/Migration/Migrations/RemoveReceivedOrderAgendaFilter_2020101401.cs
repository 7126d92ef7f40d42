
/*
 * Deletes all AgendaFilter rows whose AgendaType is ReceivedOrderType; the SQL is built by
 * interpolating constants, so no parameters are bound.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2020101401)]
	public class RemoveReceivedOrderAgendaFilter_2020101401: DatabaseMigrationBase
	{
		private const string TableName = "AgendaFilter";
		private const string ColumnName = "AgendaType";
		private const int ReceivedOrderType = 5;

		public override void Up()
		{
			var deleteScript = $"DELETE FROM {TableName} WHERE {ColumnName} = {ReceivedOrderType}";

			Connection.Execute(deleteScript);
		}
	}
}
