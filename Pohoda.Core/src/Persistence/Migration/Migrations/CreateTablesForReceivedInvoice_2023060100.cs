/*
 * Creates four tables for received invoices: the invoice header, its items, a numerical series
 * table and liquidations. Each table comes from a verbatim CREATE TABLE string whose doubled
 * quotes become double-quoted SQL identifiers, and Up passes each name with its script to
 * CreateTableIfNotExists. The columns follow one scheme throughout: Guid references as
 * varchar(36), date-named columns as bigint, flags and enum-like values as integer, amounts as
 * float.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023060100)]
    public class CreateTablesForReceivedInvoice_2023060100 : DatabaseMigrationBase
    {
        /// <summary>
        /// Header row keyed by Guid. It holds partner name and address columns alongside
        /// BusinessPartnerGuid, and delivery address columns alongside DeliveryAddressGuid. Amounts
        /// are kept in both home and foreign currency, with ExchangeRate and ExchangeRateQuantity.
        /// Prices are split by low, high and third VAT rate. The table ends with the columns
        /// CreatedBy, ServerModifiedDate, ModifiedDate, SyncDate and SyncStatus.
        /// </summary>
        private const string ReceivedInvoiceCreateTableScript =
@"CREATE TABLE ""ReceivedInvoice"" (
""SupplierAccountNumber"" varchar ,
""SupplierBankCode"" varchar ,
""MessageForRecipient"" varchar ,
""SupplierDocumentNumber"" varchar ,
""InvoiceType"" integer ,
""DateTax"" bigint ,
""SymVar"" varchar ,
""SymConst"" varchar ,
""SymSpec"" varchar ,
""ReverseCharge"" integer ,
""PaymentTypeGuid"" varchar(36) ,
""DateDue"" bigint ,
""TotalPriceWithoutRoundingInForeignCurrency"" float ,
""TotalPriceInForeignCurrency"" float ,
""RoundingAmountInForeignCurrency"" float ,
""CurrencyGuid"" varchar(36) ,
""ExchangeRate"" float ,
""ExchangeRateQuantity"" integer ,
""RestToPayInForeignCurrency"" float ,
""CashRegisterGuid"" varchar(36) ,
""NumberOrder"" varchar ,
""DateOrder"" bigint ,
""Zaplacena"" integer ,
""AmountToPay"" float ,
""Date"" bigint ,
""DocumentNumber"" varchar ,
""Contract"" varchar ,
""PaymentType"" varchar ,
""DocumentNumberNormalized"" varchar ,
""Text"" varchar ,
""BusinessPartnerGuid"" varchar(36) ,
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
        /// Item rows carry MasterGuid and ParentItemGuid references with RelationType and, unlike
        /// the header, no CreatedBy or Sync columns. Quoting every identifier is what lets ORDER,
        /// an SQL keyword, serve as the "Order" column name.
        /// </summary>
        private const string ReceivedInvoiceItemCreateTableScript =
@"CREATE TABLE ""ReceivedInvoiceItem"" (
""ItemTemplateRegistrationNumberType"" integer ,
""RegistrationNumberGuid"" varchar(36) ,
""RegistrationNumberName"" varchar ,
""ExpirationDate"" bigint ,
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
        /// Keyed by NsDocumentGuid rather than Guid, and holds only ModifiedDate, none of the sync
        /// columns the other three tables have. Numbering is stored as prefix, suffix, order,
        /// length and format columns, bounded by ValidFrom and ValidTo.
        /// </summary>
        private const string ReceivedInvoiceNumericalSerieCreateTableScript =
@"CREATE TABLE ""ReceivedInvoiceNumericalSerie"" (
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

        /// <summary>
        /// Liquidation rows reference the invoice through InvoiceGuid and a cash transaction
        /// through CashTransactionGuid. They include LiquidationOrigin, PhSyncStatus and
        /// PhSyncDate, the same three columns that other migrations here give
        /// AdvanceInvoiceLiquidation and InvoiceLiquidation.
        /// </summary>
        private const string ReceivedInvoiceLiquidationCreateTableScript =
@"CREATE TABLE ""ReceivedInvoiceLiquidation"" (
""CreatedDate"" bigint ,
""CompanyGuid"" varchar(36) ,
""InvoiceGuid"" varchar(36) ,
""Date"" bigint ,
""Amount"" float ,
""AmountInForeignCurrency"" float ,
""Note"" varchar ,
""CashTransactionGuid"" varchar(36) ,
""CashTransactionDocumentNumber"" varchar ,
""LiquidationOrigin"" integer ,
""PhSyncStatus"" integer ,
""PhSyncDate"" bigint ,
""CreatedBy"" varchar(36) ,
""ServerModifiedDate"" bigint ,
""ModifiedDate"" bigint ,
""SyncDate"" bigint ,
""SyncStatus"" integer ,
""Guid"" varchar(36) primary key not null )";

        public override void Up()
        {
            // The invoice table is created first, then its dependents; none of the scripts
            // declares a foreign key, so the database does not enforce this order.
            CreateTableIfNotExists("ReceivedInvoice", ReceivedInvoiceCreateTableScript);
            CreateTableIfNotExists("ReceivedInvoiceItem", ReceivedInvoiceItemCreateTableScript);
            CreateTableIfNotExists("ReceivedInvoiceNumericalSerie", ReceivedInvoiceNumericalSerieCreateTableScript);
            CreateTableIfNotExists("ReceivedInvoiceLiquidation", ReceivedInvoiceLiquidationCreateTableScript);
        }
    }
}
