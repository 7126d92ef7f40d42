
/*
 * Adds a bigint ExpirationDate and a float ServicedQuantity column to RegistrationNumber, each
 * only if missing, without filling existing rows.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2020100500)]
	public class AddColumnsServicedQuantityAndExpirationDateToRegistrationNumberTable_2020100500 : DatabaseMigrationBase
	{
		public override void Up()
		{
			AddColumnIfNotExists("RegistrationNumber", "ExpirationDate", "bigint");
			AddColumnIfNotExists("RegistrationNumber", "ServicedQuantity", "float");
		}
	}
}
