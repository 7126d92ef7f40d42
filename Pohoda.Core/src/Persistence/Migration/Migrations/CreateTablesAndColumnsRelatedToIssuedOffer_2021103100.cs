/*
 * Sets up storage for issued offers. It creates the IssuedOffer, IssuedOfferItem and
 * IssuedOfferNumericalSeries tables and indexes their lookup columns. It also links received order
 * items to offer items through a new ReceivedOrderItem.IssuedOfferItemGuid column. Tables are
 * created before any index on them, and the column before its index, because each index needs its
 * target to exist. Each step runs only when its target is absent, so rerunning Up on a partly
 * migrated database completes only the missing parts.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2021103100)]
   public class CreateTablesAndColumnsRelatedToIssuedOffer_2021103100 : DatabaseMigrationBase {

      /// <summary>
      /// Offer header table keyed by a varchar(36) Guid. Dates are bigint and amounts are float,
      /// with separate foreign-currency totals plus ExchangeRate and ExchangeRateQuantity. The
      /// three Normalized columns are the ones indexed in Up.
      /// </summary>
      private const string IssuedOfferCreateTableScript = @"CREATE TABLE ""IssuedOffer"" (
""DateTo"" bigint , 
""OfferStatus"" integer , 
""Text"" varchar , 
""TotalPriceWithoutRoundingInForeignCurrency"" float , 
""TotalPriceInForeignCurrency"" float , 
""RoundingAmountInForeignCurrency"" float , 
""CurrencyGuid"" varchar(36) , 
""ExchangeRate"" float , 
""ExchangeRateQuantity"" integer , 
""ReverseCharge"" integer , 
""DetailText"" varchar , 
""DetailTextInEnglish"" varchar , 
""Date"" bigint , 
""DocumentNumber"" varchar , 
""Contract"" varchar , 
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
      /// Offer line table keyed by Guid, with prices in both local and foreign currency; MasterGuid
      /// is the column indexed in Up for item lookups.
      /// </summary>
      private const string IssuedOfferItemCreateTableScript = @"CREATE TABLE ""IssuedOfferItem"" (
""Delivered"" float , 
""ItemTemplateRegistrationNumberType"" integer , 
""UnitPriceInForeignCurrency"" float , 
""PriceInForeignCurrency"" float , 
""PriceVatInForeignCurrency"" float , 
""EetItemType"" integer , 
""RegistrationNumberGuid"" varchar(36) , 
""RegistrationNumberName"" varchar , 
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
      /// Same column layout as the other numerical-series tables created by these migrations, keyed
      /// by NsDocumentGuid.
      /// </summary>
      private const string IssuedOfferNumericalSeriesCreateTableScript = @"CREATE TABLE ""IssuedOfferNumericalSeries"" (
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

      public override void Up() {
         // The first argument is the name the existence check uses, so it must equal the table
         // name quoted in the matching script.
         CreateTableIfNotExists("IssuedOffer", IssuedOfferCreateTableScript);
         CreateTableIfNotExists("IssuedOfferItem", IssuedOfferItemCreateTableScript);
         CreateTableIfNotExists("IssuedOfferNumericalSeries", IssuedOfferNumericalSeriesCreateTableScript);

         // These indexes cover the normalized search columns and SyncStatus, so queries that
         // filter on them do not need a full table scan.
         CreateIndexIfNotExists("IssuedOffer", "DocumentNumberNormalized");
         CreateIndexIfNotExists("IssuedOffer", "CompanyNameNormalized");
         CreateIndexIfNotExists("IssuedOffer", "CompanyNameOrNameNormalized");
         CreateIndexIfNotExists("IssuedOffer", "SyncStatus");

         CreateIndexIfNotExists("IssuedOfferItem", "MasterGuid");

         // Only the link column is added to ReceivedOrderItem; no UPDATE follows, so existing
         // order items hold no offer item reference from this migration.
         AddColumnIfNotExists("ReceivedOrderItem", "IssuedOfferItemGuid", "varchar(36)");
         CreateIndexIfNotExists("ReceivedOrderItem", "IssuedOfferItemGuid");
      }

   }

}
