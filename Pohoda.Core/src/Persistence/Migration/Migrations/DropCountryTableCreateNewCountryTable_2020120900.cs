
/*
 * Replaces the Country table with a new, empty one holding Code, Name, EnglishName, NumericCode,
 * ModifiedDate and a Guid key, and marks Country for a forced sync.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2020120900)]
	[ForceSyncFor("Country")]
	public class DropCountryTableCreateNewCountryTable_2020120900 : DatabaseMigrationBase
	{
		private const string CountryTableName = "Country";

		private const string CreateCountryTableScript = "CREATE TABLE \"Country\" (\r\n\"Code\" varchar ,\r\n\"Name\" varchar ,\r\n\"EnglishName\" varchar ,\r\n\"NumericCode\" integer ,\r\n\"ModifiedDate\" bigint ,\r\n\"Guid\" varchar(36) primary key not null )";

		public override void Up()
		{
			// Dropping first means the create always runs, so all existing country rows are
			// discarded.
			DropTableIfExists(CountryTableName);
			CreateTableIfNotExists(CountryTableName, CreateCountryTableScript);
		}
	}
}
