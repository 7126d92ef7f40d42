/*
 * Drops the Tmp copies that the datetime-to-bigint migration leaves when it renames each table to
 * its name plus Tmp before rebuilding it.
 */
using Velsara.Common.Migration;
using Pohoda.Core.Extensions;


namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018111400)]
    public class DropOldTmpTablesCreatedDuringDateTimeColumnModification_2018111400 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The names follow that migration's table list entry for entry and in the same order.
            // A table it skipped, because it was missing or had no datetime columns, has no copy,
            // which DropTableIfExists tolerates. A table added to that list needs a matching entry
            // here for its copy to be removed.
            DropTableIfExists("GeneralPaymentTypeTmp");
            DropTableIfExists("CountryTmp");
            DropTableIfExists("VatRateItemTmp");
            DropTableIfExists("BankAccountTmp");
            DropTableIfExists("CashRegisterTmp");
            DropTableIfExists("CompanyTmp");
            DropTableIfExists("CompanyDeviceSettingsTmp");
            DropTableIfExists("BusinessPartnerTmp");
            DropTableIfExists("DeliveryAddressTmp");
            DropTableIfExists("ItemTemplateTmp");
            DropTableIfExists("InvoiceNumericalSerieTmp");
            DropTableIfExists("InvoiceTmp");
            DropTableIfExists("InvoiceLiquidationTmp");
            DropTableIfExists("AdvanceInvoiceNumericalSerieTmp");
            DropTableIfExists("AdvanceInvoiceTmp");
            DropTableIfExists("AdvanceInvoiceLiquidationTmp");
            DropTableIfExists("CashTransactionNumericalSerieTmp");
            DropTableIfExists("CashTransactionTmp");
            DropTableIfExists("SaleVoucherNumericalSerieTmp");
            DropTableIfExists("SaleVoucherTmp");
            DropTableIfExists("SellingPriceTmp");
            DropTableIfExists("ItemTemplateSellingPriceTmp");
            DropTableIfExists("EntityBackupTmp");
            DropTableIfExists("ItemTemplateToItemTemplateChildSellingPriceTmp");
            DropTableIfExists("ItemTemplateToItemTemplateChildTmp");
            DropTableIfExists("PaymentTypeTmp");
            DropTableIfExists("EntitySynchronizationInfoTmp");
        }
    }
}
