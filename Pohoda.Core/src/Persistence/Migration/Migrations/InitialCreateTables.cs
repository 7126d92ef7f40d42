/*
 * Builds the full schema from the data-model classes. Each table in an array of mapped types is
 * dropped, and then every table is created afresh from its type's mapping. This is migration 0,
 * and it is the only shown migration with IsAppliedOnNewDb set. The other migrations add, rename
 * or drop columns on tables these types define. Running it removes any existing rows in these
 * tables, since every one is dropped before it is recreated.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Filters;
using Velsara.Common.Extensions;
using Velsara.Common.Migration;
using Activity = Pohoda.Core.DataModels.Activity;
using Centre = Pohoda.Core.DataModels.Centre;
using Country = Pohoda.Core.DataModels.GeneralListItems.Country;
using Currency = Pohoda.Core.DataModels.Currency;
using Establishment = Pohoda.Core.DataModels.Establishment;
using ReceivedOrder = Pohoda.Core.DataModels.Documents.ReceivedOrder;
using SaleVoucher = Pohoda.Core.DataModels.Documents.SaleVoucher;
using SaleVoucherItem = Pohoda.Core.DataModels.DocumentItems.SaleVoucherItem;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// The number 0 is lower than every dated number used by the other migrations, for example
    /// 2023062200.
    /// </summary>
    [DatabaseMigration(0, IsAppliedOnNewDb = true)]
    public class InitialCreateTables : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The array order sets the order of both passes below: all drops run in this order,
            // then all creates in the same order. The closed generic
            // CashTransaction<CashTransactionItem> is mapped like any other type. The aliases at
            // the top fix which namespace's Country, SaleVoucher and similar names are used.
            var types = new[]
            {
                typeof(GeneralPaymentType),
                typeof(Country),
                typeof(VatRateItem),
                typeof(BankAccount),
                typeof(CashRegister),
                typeof(UserInfo),
                typeof(Company),
                typeof(CompanyDeviceSettings),
                typeof(BusinessPartner),
                typeof(DeliveryAddress),
                typeof(ItemTemplate),
                typeof(IssuedInvoiceNumericalSerie),
                typeof(IssuedInvoiceDbEntity),
                typeof(IssuedInvoiceItemDbEntity),
                typeof(IssuedInvoiceLiquidation),
                typeof(AdvanceInvoiceNumericalSerie),
                typeof(AdvanceInvoice),
                typeof(AdvanceInvoiceItem),
                typeof(AdvanceInvoiceLiquidation),
                typeof(ReceiptCashTransactionNumericalSerie),
                typeof(CashTransaction<CashTransactionItem>),
                typeof(CashTransactionItem),
                typeof(SaleVoucherNumericalSerie),
                typeof(SaleVoucher),
                typeof(SaleVoucherItem),
                typeof(SellingPrice),
                typeof(ItemTemplateSellingPrice),
                typeof(EntityBackup),
                typeof(ItemTemplateToItemTemplateChildSellingPrice),
                typeof(ItemTemplateToItemTemplateChild),
                typeof(DataModels.PaymentType),
                typeof(EntitySynchronizationInfo),
                typeof(ReceivedOrder),
                typeof(ReceivedOrderItem),
                typeof(ReceivedOrderNumericalSeries),
                typeof(DataModels.Rights.UserCompanyRights),
                typeof(Activity),
                typeof(Centre),
                typeof(Establishment),
                typeof(Currency),
                typeof(CurrencyExchangeRateItem),
                typeof(ExchangeRateSet),
                typeof(DataModels.Rights.WarehouseRight),
                typeof(RegistrationNumber),
                typeof(DocumentTemplate),
                typeof(DocumentTemplateItem),
                typeof(DocumentTemplateHistory),
                typeof(DocumentTemplateBusinessPartner),
                typeof(AgendaRecordCount),
                typeof(IssueSlip),
                typeof(IssueSlipItem),
                typeof(IssueSlipNumericalSeries),
                typeof(SaleVoucherPayment),
                typeof(SaleVoucherEkasa),
                typeof(SaleVoucherItemEkasa),
                typeof(AccountingFormOfPayment),
                typeof(Storage),
                typeof(AgendaFilter),
                typeof(IssuedOffer),
                typeof(IssuedOfferItem),
                typeof(IssuedOfferNumericalSeries),
                typeof(ExpenseCashTransactionNumericalSerie),
                typeof(IssuedInvoiceCorrectiveTaxDocumentNumericalSerie),
                typeof(AdvanceInvoiceTaxDocument),
                typeof(AdvanceInvoiceTaxDocumentItem),
                typeof(AdvanceInvoiceTaxDocumentNumericalSerie),
                typeof(ReceivedInvoice),
                typeof(ReceivedInvoiceItem),
                typeof(ReceivedInvoiceLiquidation),
                typeof(ReceivedInvoiceNumericalSerie),
            };

            // sqlite-net's DropTable issues DROP TABLE IF EXISTS on the mapped table name, so this
            // pass also succeeds on a database with no tables. GetMapping supplies that table name
            // from the type's attributes.
            types.ForEach(t => Connection.DropTable(Connection.GetMapping(t)));
            // Creates run only after every drop, so each table is built from its current mapping
            // rather than merged into an older layout. CreateTable also builds the indexes that
            // the type's attributes declare.
            types.ForEach(t => Connection.CreateTable(t));
        }
    }
}
