/*
 * Creates three tables for advance-invoice tax documents: the document rows, their items and a
 * numerical series table. The SQL is fixed text with every identifier in double quotes. Each
 * script is passed to CreateTableIfNotExists together with the name of the table it creates. None
 * of the scripts declares a foreign key, so the tables can be created in any order, and the
 * database itself does not link them; they relate only through matching Guid columns.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Creates the advance-invoice tax document tables. Each CREATE runs only when its table is
    /// missing, so a partly migrated database can rerun this migration safely.
    /// </summary>
    [DatabaseMigration(2023010500)]
    public class CreateTableForAdvanceInvoiceTaxDocumentAndItems_2023010500 : DatabaseMigrationBase
    {
        /// <summary>
        /// Column layout follows the SQLite-net mapping: Guid is the primary key, dates are stored
        /// as bigint ticks, and booleans and enums are stored as integer.
        /// </summary>
        private const string AdvanceInvoiceTaxDocumentCreateTableScript =
@"CREATE TABLE ""AdvanceInvoiceTaxDocument"" (
""AdvanceInvoiceGuid"" varchar(36) ,
""DateTax"" bigint ,
""CurrencyGuid"" varchar(36) ,
""TotalPriceWithoutRoundingInForeignCurrency"" float ,
""TotalPriceInForeignCurrency"" float ,
""RoundingAmountInForeignCurrency"" float ,
""ExchangeRate"" float ,
""ExchangeRateQuantity"" integer ,
""Text"" varchar ,
""Type"" integer ,
""CashRegisterGuid"" varchar(36) ,
""DateAccounting"" bigint ,
""NumberOrder"" varchar ,
""Number"" varchar ,
""DateOrder"" bigint ,
""EetCertificateAlias"" varchar ,
""EetBusinessPremisesId"" integer ,
""EetCashRegisterId"" varchar ,
""EetTaxPayerSignatureCode"" varchar ,
""EetTaxPayerSecurityCode"" varchar ,
""EetFiscalIdentificationCode"" varchar ,
""EetIsVerificationSendingMode"" integer ,
""EetSaleMode"" integer ,
""EetSaleDate"" bigint ,
""EetSendingDate"" bigint ,
""EetReceivedDate"" bigint ,
""EetErrorCode"" integer ,
""EetResponseDetailsData"" varchar ,
""EetStatus"" integer ,
""EetRequestXml"" varchar ,
""EetResponseXml"" varchar ,
""EetCertificateThumbprint"" varchar ,
""EetTaxIdentificationNumber"" varchar ,
""EetSaleTotalAmount"" float ,
""EetTaxFreeTaxBaseTotalAmount"" float ,
""EetBasicVatRateTotalTaxBase"" float ,
""EetBasicVatRateTotalVat"" float ,
""EetFirstReducedVatRateTotalTaxBase"" float ,
""EetFirstReducedVatRateTotalVat"" float ,
""EetSecondReducedVatRateTotalTaxBase"" float ,
""EetSecondReducedVatRateTotalVat"" float ,
""EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount"" float ,
""EetSubsequentDrawingOrSettlementPaymentsTotalAmount"" float ,
""EetUsedGoodsSaleWithBasicVatRateTotalAmount"" float ,
""EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount"" float ,
""EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount"" float ,
""EetTravelServiceTotalAmount"" float ,
""Zaplacena"" integer ,
""AmountToPay"" float ,
""Date"" bigint ,
""DocumentNumber"" varchar ,
""Contract"" varchar ,
""PaymentType"" varchar ,
""SellingPriceType"" varchar ,
""DocumentNumberNormalized"" varchar ,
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
        /// Item rows point to their document through MasterGuid. No foreign key is declared, so
        /// deleting a document leaves its items unless the code removes them too.
        /// </summary>
        private const string AdvanceInvoiceTaxDocumentItemScript =
@"
CREATE TABLE ""AdvanceInvoiceTaxDocumentItem"" (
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
""Guid"" varchar(36) primary key not null )
";

        /// <summary>
        /// The script creates AdvanceInvoiceTaxDocumentNumericalSerie, keyed by NsDocumentGuid, so
        /// there is at most one series row per numbering document.
        /// </summary>
        private const string AdvanceInvoiceTaxDocumentNumericalSeriesCreateTableScript =
@"
CREATE TABLE ""AdvanceInvoiceTaxDocumentNumericalSerie"" (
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
""ModifiedDate"" bigint )
";

        /// <summary>
        /// The three calls are independent, so one table already existing does not stop the others
        /// from being created. Only Guid, and NsDocumentGuid in the series table, is NOT NULL;
        /// every other column accepts NULL. The series table has no Guid or sync columns, and
        /// ModifiedDate is its only tracking field.
        /// </summary>
        public override void Up()
        {
            // The document table keeps a full copy of the partner and delivery address fields next
            // to BusinessPartnerGuid and DeliveryAddressGuid. Amounts appear both plainly and with
            // the InForeignCurrency suffix, alongside ExchangeRate and ExchangeRateQuantity. The
            // Eet columns hold the request and response XML, status and per-rate totals, and
            // include the same six Eet amount columns that the EET item migration adds to the
            // other document tables. Sync bookkeeping uses SyncStatus plus the SyncDate,
            // ModifiedDate, ServerModifiedDate and PhSyncDate ticks.
            CreateTableIfNotExists("AdvanceInvoiceTaxDocument", AdvanceInvoiceTaxDocumentCreateTableScript);
            // The item script quotes Order because ORDER is a reserved SQL word, so those quotes
            // must stay if the script is edited. Items carry ParentItemGuid and RelationType for
            // links between items, CentreGuid and ActivityGuid, and an IsDeleted integer flag, but
            // no sync columns of their own.
            CreateTableIfNotExists("AdvanceInvoiceTaxDocumentItem", AdvanceInvoiceTaxDocumentItemScript);
            // The existence check uses the table name the script creates.
            CreateTableIfNotExists("AdvanceInvoiceTaxDocumentNumericalSerie", AdvanceInvoiceTaxDocumentNumericalSeriesCreateTableScript);
        }
    }
}
