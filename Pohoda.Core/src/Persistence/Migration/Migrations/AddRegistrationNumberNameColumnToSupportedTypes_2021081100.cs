
/*
 * Adds a varchar RegistrationNumberName column to each of the listed item tables.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021081100)]
	public class AddRegistrationNumberNameColumnToSupportedTypes_2021081100 : DatabaseMigrationBase
	{
		private const string RegistrationNumberNameColumnName = "RegistrationNumberName";

		/// <summary>
		/// All six item tables get the same varchar column, guarded per table.
		/// </summary>
		private static readonly string[] supportedRegistrationNumberTypeTableNames = new[]
		{
			"CashTransactionItem",
			"InvoiceItem",
			"IssueSlipItem",
			"ReceivedOrderItem",
			"SaleVoucherItem",
			"DocumentTemplateItem",
		};

		public override void Up()
		{
			// Each table is checked on its own, so a table that already has the column is skipped
			// while the rest still get it. Adding a name to the array extends the migration to
			// that table.
			foreach (var tableName in supportedRegistrationNumberTypeTableNames)
			{
				AddColumnIfNotExists(tableName, RegistrationNumberNameColumnName, "varchar");
			}
		}
	}
}
