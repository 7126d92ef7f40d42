/*
 * Creates the ReceivedOrder, ReceivedOrderItem and ReceivedOrderNumericalSeries tables from fixed
 * CREATE scripts when they are absent. It then adds columns to InvoiceItem and ItemTemplate that
 * refer to received orders. Every step is guarded by an existence check, so a rerun leaves
 * everything already in place as it is.
 */
using Velsara.Common.Migration;
using System;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018081500)]
    class CreateTableReceivedOrder_2018081500 : DatabaseMigrationBase
    {
        /// <summary>
        /// Date-like columns are declared bigint, the type the datetime migration gives other
        /// tables. The key is the 36-character Guid column, and the script has no FOREIGN KEY or
        /// REFERENCES clauses.
        /// </summary>
        const string ReceivedOrderCreateTableScript =
"CREATE TABLE \"ReceivedOrder\" (\r\n\"PaymentTypeGuid\" varchar(36) ,\r\n\"DateFrom\" bigint ,\r\n\"DateTo\" bigint ,\r\n\"OrderStatus\" integer ,\r\n\"IsReserved\" integer ,\r\n\"Document\" varchar ,\r\n\"Date\" bigint ,\r\n\"DocumentNumber\" varchar ,\r\n\"Contract\" varchar ,\r\n\"PaymentType\" varchar ,\r\n\"SellingPriceType\" varchar ,\r\n\"DocumentNumberNormalized\" varchar ,\r\n\"Text\" varchar ,\r\n\"BusinessPartnerGuid\" varchar(36) ,\r\n\"InvoiceType\" integer ,\r\n\"Note\" varchar ,\r\n\"InternalNote\" varchar ,\r\n\"CompanyName\" varchar ,\r\n\"CompanyNameNormalized\" varchar ,\r\n\"CompanyNameOrNameNormalized\" varchar ,\r\n\"Division\" varchar ,\r\n\"Name\" varchar ,\r\n\"Street\" varchar ,\r\n\"ZIP\" varchar ,\r\n\"City\" varchar ,\r\n\"Country\" varchar ,\r\n\"IC\" varchar ,\r\n\"DIC\" varchar ,\r\n\"ICDPH\" varchar ,\r\n\"Email\" varchar ,\r\n\"Phone\" varchar ,\r\n\"MobilePhone\" varchar ,\r\n\"Fax\" varchar ,\r\n\"Price\" float ,\r\n\"PriceLow\" float ,\r\n\"PriceLowVAT\" float ,\r\n\"PriceHigh\" float ,\r\n\"PriceHighVAT\" float ,\r\n\"PriceThird\" float ,\r\n\"PriceThirdVAT\" float ,\r\n\"TotalPriceWithVAT\" float ,\r\n\"CreatedDate\" bigint ,\r\n\"RoundingAmount\" float ,\r\n\"RoundingDocument\" integer ,\r\n\"RoundingVAT\" integer ,\r\n\"CalculateVAT\" integer ,\r\n\"DeliveryAddressGuid\" varchar(36) ,\r\n\"DeliveryCompanyName\" varchar ,\r\n\"DeliveryName\" varchar ,\r\n\"DeliveryDivision\" varchar ,\r\n\"DeliveryStreet\" varchar ,\r\n\"DeliveryZIP\" varchar ,\r\n\"DeliveryCity\" varchar ,\r\n\"DeliveryCountry\" varchar ,\r\n\"DeliveryPhone\" varchar ,\r\n\"DeliveryEmail\" varchar ,\r\n\"CreatedByClientId\" varchar(36) ,\r\n\"PhSyncDate\" bigint ,\r\n\"ServerModifiedDate\" bigint ,\r\n\"ModifiedDate\" bigint ,\r\n\"SyncDate\" bigint ,\r\n\"SyncStatus\" integer ,\r\n\"Guid\" varchar(36) primary key not null )";

        /// <summary>
        /// Order is quoted because ORDER is an SQL keyword. MasterGuid and ParentItemGuid are plain
        /// varchar(36) columns with no constraint on them.
        /// </summary>
        const string ReceivedOrderItemCreateTableScript =
"CREATE TABLE \"ReceivedOrderItem\" (\r\n\"Delivered\" float ,\r\n\"MasterGuid\" varchar(36) ,\r\n\"ItemTemplateGuid\" varchar(36) ,\r\n\"Code\" varchar ,\r\n\"Order\" integer ,\r\n\"Text\" varchar ,\r\n\"Quantity\" float ,\r\n\"Unit\" varchar ,\r\n\"DiscountPercentage\" float ,\r\n\"UnitPrice\" float ,\r\n\"ItemTemplateType\" integer ,\r\n\"Price\" float ,\r\n\"RateVAT\" integer ,\r\n\"PayVAT\" integer ,\r\n\"PriceVAT\" float ,\r\n\"ReverseCharge\" integer ,\r\n\"QuantityOnApi\" float ,\r\n\"IsDeleted\" integer ,\r\n\"ParentItemGuid\" varchar(36) ,\r\n\"RelationType\" integer ,\r\n\"Guid\" varchar(36) primary key not null )";


        /// <summary>
        /// Unlike the other two tables, this one has no Guid column: NsDocumentGuid is the primary
        /// key, and ValidFrom, ValidTo and ModifiedDate are bigint columns.
        /// </summary>
        const string ReceivedOrderNumericalSeriesCreateTableScript =
"CREATE TABLE \"ReceivedOrderNumericalSeries\" (\r\n\"NsDocumentGuid\" varchar(36) primary key not null ,\r\n\"DocumentNumberOrderFormat\" varchar ,\r\n\"DocumentNumberOrderLength\" integer ,\r\n\"UserOrder\" integer ,\r\n\"DeviceOrder\" integer ,\r\n\"DocumentNumberOrder\" integer ,\r\n\"MinimalDocumentNumber\" integer ,\r\n\"DocumentNumber\" varchar ,\r\n\"PrefixNumber\" varchar ,\r\n\"SuffixNumber\" varchar ,\r\n\"SuffixNumberWithoutDocumentNumberOrder\" varchar ,\r\n\"CashRegisterGuid\" varchar(36) ,\r\n\"ValidFrom\" bigint ,\r\n\"ValidTo\" bigint ,\r\n\"IsOnline\" integer ,\r\n\"IsFixed\" integer ,\r\n\"ModifiedDate\" bigint )";

        public override void Up()
        {
            // The tables are created first, although the columns added below carry no constraints
            // that would require them.
            CreateTableIfNotExists("ReceivedOrder", ReceivedOrderCreateTableScript);
            CreateTableIfNotExists("ReceivedOrderItem", ReceivedOrderItemCreateTableScript);
            CreateTableIfNotExists("ReceivedOrderNumericalSeries", ReceivedOrderNumericalSeriesCreateTableScript);

            // ReceivedOrderItemGuid is varchar(36), the same width as the Guid keys in the scripts
            // above.
            AddColumnIfNotExists("InvoiceItem", "ReceivedOrderItemGuid", "varchar(36)");
            AddColumnIfNotExists("ItemTemplate", "ReceivedOrderQuantity", "float");
        }
    }
}
