
/*
 * Sets Quantity to 1 on every ItemTemplate whose RegistrationNumberType is 1 or 2, leaving other
 * templates unchanged.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021022400)]
	public class UpdateItemTemplateWithRegistrationNumberQuantity_2021022400 : DatabaseMigrationBase
	{
		public override void Up()
		{
			Connection.Execute("UPDATE ItemTemplate SET Quantity = 1 WHERE ItemTemplate.RegistrationNumberType IN (1,2)");
		}
	}
}
