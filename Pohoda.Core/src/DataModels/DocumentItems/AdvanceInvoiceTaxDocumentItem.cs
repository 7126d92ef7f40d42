/*
 * Holds the foreign-currency unit price, price and VAT of an advance-invoice tax document line,
 * next to the base-currency prices it inherits, each set through SetProperty. Its Transferred
 * state feeds the deletability check, and the setter keeps that check in step by raising
 * IsDeleteable when the state changes. The foreign-currency total is not stored: it is recomputed
 * on every read by an extension method over IForeignCurrencyDocumentItem.
 */
using Pohoda.Core.DataModels.Extensions.Documents;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.DocumentItems
{
    /// <summary>
    /// Line item for an advance-invoice tax document, with prices in a foreign currency next to the
    /// inherited base-currency prices.
    /// </summary>
    public class AdvanceInvoiceTaxDocumentItem : DocumentItem, IForeignCurrencyDocumentItem
    {
        private decimal unitPriceInForeignCurrency;
        /// <summary>
        /// The bounds run from -922337203685477.5808 to 922337203685477.5807, which gives four
        /// decimal places, and they are written as text with a comma as the decimal separator.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemUnitPriceInForeignCurrency))]
        [System.ComponentModel.DataAnnotations.Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal UnitPriceInForeignCurrency
        {
            get => unitPriceInForeignCurrency;
            set => SetProperty(ref unitPriceInForeignCurrency, value);
        }

        private decimal priceInForeignCurrency;
        /// <summary>
        /// Same display and range rules as the unit price; only the resource name differs.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemPriceInForeignCurrency))]
        [System.ComponentModel.DataAnnotations.Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceInForeignCurrency
        {
            get => priceInForeignCurrency;
            set => SetProperty(ref priceInForeignCurrency, value);
        }

        private decimal priceVatInForeignCurrency;
        /// <summary>
        /// Same range as the other two foreign-currency prices, so all three validate alike.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemPriceVatInForeignCurrency))]
        [System.ComponentModel.DataAnnotations.Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceVatInForeignCurrency
        {
            get => priceVatInForeignCurrency;
            set => SetProperty(ref priceVatInForeignCurrency, value);
        }

        /// <summary>
        /// Once this is LiquidationToInvoice, IsDeleteable is false, whatever the base class
        /// allows.
        /// </summary>
        private AdvanceInvoiceTaxDocumentItemTransferTypeEnum transferred;
        /// <summary>
        /// RangeEnum rejects values that are not defined members of the transfer-type enum.
        /// </summary>
        [RangeEnum(typeof(AdvanceInvoiceTaxDocumentItemTransferTypeEnum))]
        public AdvanceInvoiceTaxDocumentItemTransferTypeEnum Transferred
        {
            get => transferred;
            set
            {
                // IsDeleteable is derived from Transferred and raises no event of its own, so it
                // is raised only when SetProperty reports a real change.
                if (SetProperty(ref transferred, value))
                {
                    RaisePropertyChanged(nameof(IsDeleteable));
                }
            }
        }

        /// <summary>
        /// Computed, so it is neither stored in SQLite nor serialized.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember, SQLite.Ignore]
        public override bool IsDeleteable => base.IsDeleteable
            && Transferred.NotIn(AdvanceInvoiceTaxDocumentItemTransferTypeEnum.LiquidationToInvoice);


        /// <summary>
        /// Like IsDeleteable, the total is kept out of the SQLite table and out of serialized data,
        /// and the getter passes this item to the extension method on each read.
        /// </summary>
        [SQLite.Ignore, System.Runtime.Serialization.IgnoreDataMember]
        public decimal TotalPriceInForeignCurrency => this.GetForeignCurrencyDocumentItemTotalPriceInForeignCurrency();
    }
}
