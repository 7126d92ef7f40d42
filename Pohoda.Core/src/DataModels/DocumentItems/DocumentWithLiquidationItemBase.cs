/*
 * Common base for document items with foreign-currency prices. It stores the unit price, price and
 * VAT in the foreign currency and routes the total and all four grid values to the shared
 * foreign-currency extension methods. The RaisePropertyChanged override forwards every change to
 * that extension after the base notification. Derived invoice items therefore inherit the same
 * recalculation hook without repeating it.
 */
using Pohoda.Core.DataModels.Extensions.Documents;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Pohoda.Core.DataModels.DocumentItems
{
    public class DocumentWithLiquidationItemBase : DocumentItem, IForeignCurrencyDocumentItem
    {
        /// <summary>
        /// Validated the same way as on the cash-transaction item: display names and range error
        /// messages come from SharedStrings, and SetProperty stores the value.
        /// </summary>
        private decimal unitPriceInForeignCurrency;
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemUnitPriceInForeignCurrency))]
        [System.ComponentModel.DataAnnotations.Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal UnitPriceInForeignCurrency
        {
            get => unitPriceInForeignCurrency;
            set => SetProperty(ref unitPriceInForeignCurrency, value);
        }

        private decimal priceInForeignCurrency;
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemPriceInForeignCurrency))]
        [System.ComponentModel.DataAnnotations.Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceInForeignCurrency
        {
            get => priceInForeignCurrency;
            set => SetProperty(ref priceInForeignCurrency, value);
        }

        private decimal priceVatInForeignCurrency;
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemPriceVatInForeignCurrency))]
        [System.ComponentModel.DataAnnotations.Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceVatInForeignCurrency
        {
            get => priceVatInForeignCurrency;
            set => SetProperty(ref priceVatInForeignCurrency, value);
        }


        /// <summary>
        /// Derived from the stored foreign-currency fields by the extension method and excluded
        /// from the table and from serialization.
        /// </summary>
        [SQLite.Ignore, System.Runtime.Serialization.IgnoreDataMember]
        public decimal TotalPriceInForeignCurrency => this.GetForeignCurrencyDocumentItemTotalPriceInForeignCurrency();

        [SQLite.Ignore, System.Runtime.Serialization.IgnoreDataMember]
        public override decimal GridTotalPrice => this.GetForeignCurrencyDocumentItemGridTotalPrice();

        [SQLite.Ignore, System.Runtime.Serialization.IgnoreDataMember]
        public override decimal? GridUnitPrice => this.GetForeignCurrencyDocumentItemGridUnitPrice();

        /// <summary>
        /// Also delegated to the extension; these two overrides carry no SQLite or serialization
        /// attributes of their own.
        /// </summary>
        public override decimal GridPrice => this.GetForeignCurrencyDocumentItemGridPrice();

        public override decimal GridPriceVat => this.GetForeignCurrencyDocumentItemGridPriceVat();

        /// <summary>
        /// The base handling finishes before the extension handler runs, so the extension sees each
        /// change only after the base has processed it.
        /// </summary>
        public override async Task RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            await base.RaisePropertyChanged(args);
            await this.RaiseForeignCurrencyDocumentItemPropertyChanged(args);
        }
    }
}
