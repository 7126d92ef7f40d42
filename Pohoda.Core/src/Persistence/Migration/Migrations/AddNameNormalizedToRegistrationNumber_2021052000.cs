/*
 * Adds a varchar NameNormalized column to RegistrationNumber, fills it row by row with Name passed
 * through NormalizeForSearch, then indexes it; nothing runs when the column already exists.
 */
using System;
using Velsara.Common.Extensions;
using System.Linq;
using SQLite;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021052000)]
	public class AddNameNormalizedToRegistrationNumber_2021052000 : DatabaseMigrationBase
	{
		public override void Up()
		{
			if (ContainsColumn("RegistrationNumber", "NameNormalized"))
			{
				return;
			}

			AddColumn("RegistrationNumber", "NameNormalized", "varchar");

			// ToList reads all rows before the first UPDATE, so the table is not modified while it
			// is still being enumerated.
			foreach (var registrationNumber in Connection.Table<RegistrationNumberSearch>().ToList())
			{
				var command = Connection.CreateCommand("UPDATE RegistrationNumber SET NameNormalized = $nameNormalized WHERE Guid = $guid");

				command.Bind("$nameNormalized", registrationNumber.Name.NormalizeForSearch());
				command.Bind("$guid", registrationNumber.Guid);

				command.ExecuteNonQuery();
			}

			// The index is built after the backfill and, because of the early return, only on the
			// run that adds the column.
			CreateIndex("RegistrationNumber", "NameNormalized");
		}

		/// <summary>
		/// Maps only the Guid and Name columns of RegistrationNumber, so the read does not go
		/// through any other model class.
		/// </summary>
		[Table("RegistrationNumber")]
		private class RegistrationNumberSearch
		{
			public Guid Guid { get; set; }

			public string Name { get; set; }
		}
	}
}
