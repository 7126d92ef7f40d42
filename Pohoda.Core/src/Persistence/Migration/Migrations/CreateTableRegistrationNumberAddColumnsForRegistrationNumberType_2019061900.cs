/*
 * Creates the RegistrationNumber table with an index on ItemTemplateGuid. It also adds an integer
 * registration-number-type column to ItemTemplate and five document item tables, filling it with 0
 * for existing rows. The helper takes the column name as a parameter because ItemTemplate uses
 * RegistrationNumberType while the item tables use ItemTemplateRegistrationNumberType.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019061900)]
	[ForceSyncFor("ItemTemplate", EntitySyncTypeEnum.DownloadChangedEntities)]
	public class CreateTableRegistrationNumberAddColumnsForRegistrationNumberType_2019061900 : DatabaseMigrationBase
	{
		/// <summary>
		/// Quantity and ComplaintQuantity are float columns, and only Guid is constrained, as
		/// primary key and NOT NULL.
		/// </summary>
		private const string RegistrationNumberCreateTableScript =
			"CREATE TABLE \"RegistrationNumber\" (\r\n"
			+ "\"Name\" varchar ,\r\n"
			+ "\"Quantity\" float ,\r\n"
			+ "\"ComplaintQuantity\" float ,\r\n"
			+ "\"ItemTemplateGuid\" varchar(36) ,\r\n"
			+ "\"PhSyncDate\" bigint ,\r\n"
			+ "\"CreatedBy\" varchar(36) ,\r\n"
			+ "\"ServerModifiedDate\" bigint ,\r\n"
			+ "\"ModifiedDate\" bigint ,\r\n"
			+ "\"SyncDate\" bigint ,\r\n"
			+ "\"SyncStatus\" integer ,\r\n"
			+ "\"Guid\" varchar(36) primary key not null )";

		public override void Up()
		{
			CreateTableIfNotExists("RegistrationNumber", RegistrationNumberCreateTableScript);

			AddRegistrationNumberTypeColumnIfNotExistsAndSetDefaultValue("ItemTemplate", "RegistrationNumberType");
			AddRegistrationNumberTypeColumnIfNotExistsAndSetDefaultValue("InvoiceItem", "ItemTemplateRegistrationNumberType");
			AddRegistrationNumberTypeColumnIfNotExistsAndSetDefaultValue("CashTransactionItem", "ItemTemplateRegistrationNumberType");
			AddRegistrationNumberTypeColumnIfNotExistsAndSetDefaultValue("SaleVoucherItem", "ItemTemplateRegistrationNumberType");
			AddRegistrationNumberTypeColumnIfNotExistsAndSetDefaultValue("ReceivedOrderItem", "ItemTemplateRegistrationNumberType");
			AddRegistrationNumberTypeColumnIfNotExistsAndSetDefaultValue("AdvanceInvoiceItem", "ItemTemplateRegistrationNumberType");

			CreateIndexIfNotExists("RegistrationNumber", "ItemTemplateGuid", false);
		}

		/// <summary>
		/// Skips a table whose column already exists, so the 0 backfill happens only in the run
		/// that adds the column. The table and column names are spliced straight into the SQL text.
		/// </summary>
		private void AddRegistrationNumberTypeColumnIfNotExistsAndSetDefaultValue(string tableName, string columnName)
		{
			if (ContainsColumn(tableName, columnName))
			{
				return;
			}

			AddColumn(tableName, columnName, "integer");

			Connection.Execute($"UPDATE {tableName} SET {columnName} = 0");
		}
	}
}
