/*
 * Adds a varchar CodeNormalized column to Storage, fills it from each row's Code passed through
 * NormalizeForSearch, and indexes it.
 */
using System.Linq;
using Pohoda.Core.DataModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2020112300)]
	public class StorageTableAddColumnCodeNormalized_2020112300 : DatabaseMigrationBase
	{
		private const string TableName = "Storage";
		private const string ColumnName = "CodeNormalized";

		public override void Up()
		{
			if (!ContainsColumn(TableName, ColumnName))
			{
				AddColumn(TableName, ColumnName, "varchar");

				// Rows are loaded through the Storage data model into a list first, then updated
				// one parameterised UPDATE per row keyed by Guid.
				foreach (var storage in Connection.Table<Storage>().ToList())
				{
					var command = Connection.CreateCommand("UPDATE Storage SET CodeNormalized = $codeNormalized WHERE Guid = $guid");

					command.Bind("$codeNormalized", storage.Code.NormalizeForSearch());
					command.Bind("$guid", storage.Guid);

					command.ExecuteNonQuery();
				}
			}
			// The index is created on every run, even when the column already existed, unlike the
			// add and backfill above.
			Connection.CreateIndex(TableName, ColumnName);
		}
	}
}
