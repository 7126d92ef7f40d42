/*
 * Creates the IssueSlip, IssueSlipItem and IssueSlipNumericalSeries tables, then adds indexes and
 * a link column. Tables are created before their indexes because an index needs its table to
 * exist. Every helper used here is an IfNotExists variant, so a repeated Up skips work already
 * done. Besides the new tables, it indexes InvoiceItem.ReceivedOrderItemGuid and adds a nullable
 * varchar(36) IssueSlipItemGuid column to InvoiceItem.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Create tables related to Issue slip
    /// </summary>
    [DatabaseMigration(version: 2019090300)]
    public class CreateTablesAndColumnsRelatedToIssueSlip_2019090300 : DatabaseMigrationBase
    {
        /// <summary>
        /// Guid is the primary key and the only non-nullable column. The columns ending in Guid are
        /// varchar(36), and every column ending in Date is bigint. The three columns ending in
        /// Normalized are indexed in Up.
        /// </summary>
        private const string CreateIssueSlipTableScript = @"CREATE TABLE ""IssueSlip"" (
""IssueSlipStatus"" integer ,
""TotalPriceWithoutRoundingInForeignCurrency"" float ,
""TotalPriceInForeignCurrency"" float ,
""RoundingAmountInForeignCurrency"" float ,
""CurrencyGuid"" varchar(36) ,
""ExchangeRate"" float ,
""ExchangeRateQuantity"" integer ,
""PaymentTypeGuid"" varchar(36) ,
""ReverseCharge"" integer ,
""Date"" bigint ,
""DocumentNumber"" varchar ,
""Contract"" varchar ,
""PaymentType"" varchar ,
""SellingPriceType"" varchar ,
""DocumentNumberNormalized"" varchar ,
""Text"" varchar ,
""BusinessPartnerGuid"" varchar(36) ,
""InvoiceType"" integer ,
""Note"" varchar ,
""InternalNote"" varchar ,
""CompanyName"" varchar ,
""CompanyNameNormalized"" varchar ,
""CompanyNameOrNameNormalized"" varchar ,
""Division"" varchar ,
""Name"" varchar ,
""Street"" varchar ,
""ZIP"" varchar ,
""City"" varchar ,
""Country"" varchar ,
""IC"" varchar ,
""DIC"" varchar ,
""ICDPH"" varchar ,
""Email"" varchar ,
""Phone"" varchar ,
""MobilePhone"" varchar ,
""Fax"" varchar ,
""VatCalculationMethod"" integer ,
""Price"" float ,
""PriceLow"" float ,
""PriceLowVAT"" float ,
""PriceHigh"" float ,
""PriceHighVAT"" float ,
""PriceThird"" float ,
""PriceThirdVAT"" float ,
""TotalPriceWithVAT"" float ,
""CreatedDate"" bigint ,
""RoundingAmount"" float ,
""RoundingDocument"" integer ,
""RoundingVAT"" integer ,
""CalculateVAT"" integer ,
""DeliveryAddressGuid"" varchar(36) ,
""DeliveryCompanyName"" varchar ,
""DeliveryName"" varchar ,
""DeliveryDivision"" varchar ,
""DeliveryStreet"" varchar ,
""DeliveryZIP"" varchar ,
""DeliveryCity"" varchar ,
""DeliveryCountry"" varchar ,
""DeliveryPhone"" varchar ,
""DeliveryEmail"" varchar ,
""CreatedByClientId"" varchar(36) ,
""CentreGuid"" varchar(36) ,
""ActivityGuid"" varchar(36) ,
""IsDocumentSynchronizationToPhEnabled"" integer ,
""PhSyncDate"" bigint ,
""CreatedBy"" varchar(36) ,
""ServerModifiedDate"" bigint ,
""ModifiedDate"" bigint ,
""SyncDate"" bigint ,
""SyncStatus"" integer ,
""Guid"" varchar(36) primary key not null )";

        /// <summary>
        /// Guid is again the primary key. MasterGuid and ReceivedOrderItemGuid get indexes in Up,
        /// and Order is quoted because it is an SQL keyword.
        /// </summary>
        private const string CreateIssueSlipItemTableScript = @"CREATE TABLE ""IssueSlipItem"" (
""TransferredQuantity"" float ,
""ReceivedOrderItemGuid"" varchar(36) ,
""ItemTemplateRegistrationNumberType"" integer ,
""UnitPriceInForeignCurrency"" float ,
""PriceInForeignCurrency"" float ,
""PriceVatInForeignCurrency"" float ,
""MasterGuid"" varchar(36) ,
""ItemTemplateGuid"" varchar(36) ,
""Code"" varchar ,
""Order"" integer ,
""Text"" varchar ,
""Quantity"" float ,
""Unit"" varchar ,
""DiscountPercentage"" float ,
""UnitPrice"" float ,
""ItemTemplateType"" integer ,
""Price"" float ,
""RateVAT"" integer ,
""PayVAT"" integer ,
""PriceVAT"" float ,
""ReverseCharge"" integer ,
""QuantityOnApi"" float ,
""IsDeleted"" integer ,
""ParentItemGuid"" varchar(36) ,
""RelationType"" integer ,
""CentreGuid"" varchar(36) ,
""ActivityGuid"" varchar(36) ,
""Note"" varchar ,
""Guid"" varchar(36) primary key not null )";
        
        /// <summary>
        /// Unlike the other two tables, the primary key here is NsDocumentGuid and there is no Guid
        /// column; ValidFrom, ValidTo and ModifiedDate are bigint.
        /// </summary>
        private const string CreateIssueSlipNumericalSeriesTableScript = @"CREATE TABLE ""IssueSlipNumericalSeries"" (
""NsDocumentGuid"" varchar(36) primary key not null ,
""DocumentNumberOrderFormat"" varchar ,
""DocumentNumberOrderLength"" integer ,
""UserOrder"" integer ,
""DeviceOrder"" integer ,
""DocumentNumberOrder"" integer ,
""MinimalDocumentNumber"" integer ,
""DocumentNumber"" varchar ,
""PrefixNumber"" varchar ,
""SuffixNumber"" varchar ,
""SuffixNumberWithoutDocumentNumberOrder"" varchar ,
""CashRegisterGuid"" varchar(36) ,
""ValidFrom"" bigint ,
""ValidTo"" bigint ,
""IsOnline"" integer ,
""IsFixed"" integer ,
""ModifiedDate"" bigint )";

        public override void Up()
        {
            CreateTableIfNotExists("IssueSlip", CreateIssueSlipTableScript);
            CreateTableIfNotExists("IssueSlipItem", CreateIssueSlipItemTableScript);
            CreateTableIfNotExists("IssueSlipNumericalSeries", CreateIssueSlipNumericalSeriesTableScript);

            // Each index covers one column, so lookups by DocumentNumberNormalized,
            // CompanyNameNormalized or CompanyNameOrNameNormalized can use them.
            CreateIndexIfNotExists("IssueSlip", "DocumentNumberNormalized");
            CreateIndexIfNotExists("IssueSlip", "CompanyNameNormalized");
            CreateIndexIfNotExists("IssueSlip", "CompanyNameOrNameNormalized");
            
            CreateIndexIfNotExists("IssueSlipItem", "MasterGuid");
            CreateIndexIfNotExists("IssueSlipItem", "ReceivedOrderItemGuid");
            
            // InvoiceItem is an existing table, so this index and the column below change that
            // table rather than one created here.
            CreateIndexIfNotExists("InvoiceItem", "ReceivedOrderItemGuid");
            
            // Added without a fill, so existing invoice items keep null in this column.
            AddColumnIfNotExists("InvoiceItem", "IssueSlipItemGuid", "varchar(36)");
        }
    }
}
