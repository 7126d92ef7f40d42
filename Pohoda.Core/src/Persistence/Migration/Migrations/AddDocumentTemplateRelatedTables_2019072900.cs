/*
 * Creates the DocumentTemplate header table and three child tables for items, history and business
 * partners, each child linked to the header through a DocumentTemplateGuid varchar(36) column.
 * Each table's CREATE TABLE script lives in a string constant, and Up passes the name and script
 * together to CreateTableIfNotExists. Up then requests an index on DocumentTemplateGuid in every
 * child table. The tables are created first because an index can only be built on a table that
 * exists.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019072900)]
	public class AddDocumentTemplateRelatedTables_2019072900 : DatabaseMigrationBase
	{
		/// <summary>
		/// Guid is the only primary key and the only NOT NULL column. The other GUID references are
		/// varchar(36), CreatedDate and DateOrder are bigint, and IsExchangeRateDaily and
		/// ReverseCharge are integer columns.
		/// </summary>
		private const string CreateDocumentTemplateTableScript =
			"CREATE TABLE \"DocumentTemplate\" (\r\n"
			+ "\"CreatedDate\" bigint ,\r\n"
			+ "\"CreatedByClientId\" varchar(36) ,\r\n"
			+ "\"DocumentTemplateName\" varchar ,\r\n"
			+ "\"DocumentTemplateNote\" varchar ,\r\n"
			+ "\"IsExchangeRateDaily\" integer ,\r\n"
			+ "\"DateDue\" integer ,\r\n"
			+ "\"PaymentTypeGuid\" varchar(36) ,\r\n"
			+ "\"BankAccountGuid\" varchar(36) ,\r\n"
			+ "\"CashRegisterGuid\" varchar(36) ,\r\n"
			+ "\"SellingPriceType\" varchar ,\r\n"
			+ "\"NumberOrder\" varchar ,\r\n"
			+ "\"DateOrder\" bigint ,\r\n"
			+ "\"Contract\" varchar ,\r\n"
			+ "\"CentreGuid\" varchar(36) ,\r\n"
			+ "\"ActivityGuid\" varchar(36) ,\r\n"
			+ "\"ReverseCharge\" integer ,\r\n"
			+ "\"Text\" varchar ,\r\n"
			+ "\"Note\" varchar ,\r\n"
			+ "\"InternalNote\" varchar ,\r\n"
			+ "\"CurrencyGuid\" varchar(36) ,\r\n"
			+ "\"ExchangeRate\" float ,\r\n"
			+ "\"ExchangeRateQuantity\" integer ,\r\n"
			+ "\"RoundingDocument\" integer ,\r\n"
			+ "\"RoundingVat\" integer ,\r\n"
			+ "\"CalculateVat\" integer ,\r\n"
			+ "\"CreatedBy\" varchar(36) ,\r\n"
			+ "\"ServerModifiedDate\" bigint ,\r\n"
			+ "\"ModifiedDate\" bigint ,\r\n"
			+ "\"SyncDate\" bigint ,\r\n"
			+ "\"SyncStatus\" integer ,\r\n"
			+ "\"Guid\" varchar(36) primary key not null )";

		/// <summary>
		/// The script declares no foreign keys, so DocumentTemplateGuid and ParentItemGuid are
		/// plain varchar(36) values with no constraint. Every identifier is double-quoted, which
		/// also lets the column named Order, an SQL keyword, be used as it is.
		/// </summary>
		private const string CreateDocumentTemplateItemTableScript =
			"CREATE TABLE \"DocumentTemplateItem\" (\r\n"
			+ "\"DocumentTemplateGuid\" varchar(36) ,\r\n"
			+ "\"ItemTemplateGuid\" varchar(36) ,\r\n"
			+ "\"ItemTemplateType\" integer ,\r\n"
			+ "\"Code\" varchar ,\r\n"
			+ "\"Text\" varchar ,\r\n"
			+ "\"Quantity\" float ,\r\n"
			+ "\"Unit\" varchar ,\r\n"
			+ "\"DiscountPercentage\" float ,\r\n"
			+ "\"UnitPrice\" float ,\r\n"
			+ "\"Price\" float ,\r\n"
			+ "\"RateVat\" integer ,\r\n"
			+ "\"PayVat\" integer ,\r\n"
			+ "\"PriceVat\" float ,\r\n"
			+ "\"Order\" integer ,\r\n"
			+ "\"ReverseCharge\" integer ,\r\n"
			+ "\"ParentItemGuid\" varchar(36) ,\r\n"
			+ "\"RelationType\" integer ,\r\n"
			+ "\"CentreGuid\" varchar(36) ,\r\n"
			+ "\"ActivityGuid\" varchar(36) ,\r\n"
			+ "\"Note\" varchar ,\r\n"
			+ "\"UnitPriceInForeignCurrency\" float ,\r\n"
			+ "\"PriceInForeignCurrency\" float ,\r\n"
			+ "\"PriceVatInForeignCurrency\" float ,\r\n"
			+ "\"ItemTemplateRegistrationNumberType\" integer ,\r\n"
			+ "\"CreatedBy\" varchar(36) ,\r\n"
			+ "\"ServerModifiedDate\" bigint ,\r\n"
			+ "\"ModifiedDate\" bigint ,\r\n"
			+ "\"SyncDate\" bigint ,\r\n"
			+ "\"SyncStatus\" integer ,\r\n"
			+ "\"Guid\" varchar(36) primary key not null )";

		/// <summary>
		/// Holds an integer EventType and a Note per template. It ends with the same trailing
		/// columns, CreatedBy, ServerModifiedDate, ModifiedDate, SyncDate, SyncStatus and Guid,
		/// that close every script in this class.
		/// </summary>
		private const string CreateDocumentTemplateHistoryTableScript =
			"CREATE TABLE \"DocumentTemplateHistory\" (\r\n"
			+ "\"DocumentTemplateGuid\" varchar(36) ,\r\n"
			+ "\"EventType\" integer ,\r\n"
			+ "\"Note\" varchar ,\r\n"
			+ "\"CreatedBy\" varchar(36) ,\r\n"
			+ "\"ServerModifiedDate\" bigint ,\r\n"
			+ "\"ModifiedDate\" bigint ,\r\n"
			+ "\"SyncDate\" bigint ,\r\n"
			+ "\"SyncStatus\" integer ,\r\n"
			+ "\"Guid\" varchar(36) primary key not null )";

		/// <summary>
		/// Pairs a template with a BusinessPartnerGuid, a BusinessPartnerDeliveryAddressGuid and an
		/// Email. Since only Guid is NOT NULL, nothing in the script forces either GUID to be set.
		/// </summary>
		private const string CreateDocumentTemplateBusinessPartnerTableScript =
			"CREATE TABLE \"DocumentTemplateBusinessPartner\" (\r\n"
			+ "\"DocumentTemplateGuid\" varchar(36) ,\r\n"
			+ "\"BusinessPartnerGuid\" varchar(36) ,\r\n"
			+ "\"BusinessPartnerDeliveryAddressGuid\" varchar(36) ,\r\n"
			+ "\"Email\" varchar ,\r\n"
			+ "\"CreatedBy\" varchar(36) ,\r\n"
			+ "\"ServerModifiedDate\" bigint ,\r\n"
			+ "\"ModifiedDate\" bigint ,\r\n"
			+ "\"SyncDate\" bigint ,\r\n"
			+ "\"SyncStatus\" integer ,\r\n"
			+ "\"Guid\" varchar(36) primary key not null )";

		public override void Up()
		{
			CreateTableIfNotExists("DocumentTemplate", CreateDocumentTemplateTableScript);
			CreateTableIfNotExists("DocumentTemplateItem", CreateDocumentTemplateItemTableScript);
			CreateTableIfNotExists("DocumentTemplateHistory", CreateDocumentTemplateHistoryTableScript);
			CreateTableIfNotExists("DocumentTemplateBusinessPartner", CreateDocumentTemplateBusinessPartnerTableScript);

			// Each child table gets an index on DocumentTemplateGuid with the flag false.
			// DocumentTemplate itself is looked up by its Guid primary key and gets no extra index
			// here.
			CreateIndexIfNotExists("DocumentTemplateItem", "DocumentTemplateGuid", false);
			CreateIndexIfNotExists("DocumentTemplateHistory", "DocumentTemplateGuid", false);
			CreateIndexIfNotExists("DocumentTemplateBusinessPartner", "DocumentTemplateGuid", false);
		}
	}
}
