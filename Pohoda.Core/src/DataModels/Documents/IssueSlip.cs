/*
 * Models an issued dispatch voucher whose items are IssueSlipItem, holding a status,
 * foreign-currency totals, exchange rate and quantity, payment type, reverse-charge flag, order
 * date and number, and selling price type. Each settable property writes its backing field only
 * when the new value differs, then raises a change notification by name, so assigning an unchanged
 * value stays silent. The grid price and the foreign-currency flag are not stored but computed by
 * ForeignCurrencyDocumentExtensions from this instance's current values. The notification override
 * awaits the base handling first and then the foreign-currency extension's handling, so every
 * change routed through it reaches both in that order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Runtime.Serialization;
using System.Threading.Tasks;

using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Extensions.Documents;
using Pohoda.Core.DataModels.Validation;

using SQLite;

using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.Common;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using static Pohoda.Core.Constants.Colors.DocumentPrice;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// Class represents XML element: Issued dispatch voucher.
    /// </summary>
    public class IssueSlip : Document<IssueSlipItem>, IForeignCurrencyDocument, IDocumentWithReverseCharge, IOrderDateOrderNumberSupport, ISellingPriceSupport
    {
        #region Class variables.

        /// <summary>
        /// Document status.
        /// </summary>
        private IssueSlipStatusEnum issueSlipStatus;

        /// <summary>
        /// Document total price without rounding in foreign currency.
        /// XML: totalWithoutRounding
        /// </summary>
        private decimal totalPriceWithoutRoundingInForeignCurrency;

        /// <summary>
        /// Document total price in foreign currency.
        /// XML: totalWithVAT
        /// </summary>
        private decimal totalPriceInForeignCurrency;

        /// <summary>
        /// Document rounding amount in foreign currency.
        /// XML: rounding
        /// </summary>
        private decimal roundingAmountInForeignCurrency;

        /// <summary>
        /// Document currency guid.
        /// XML: foreignCurrency
        /// </summary>
        private Guid currencyGuid;

        /// <summary>
        /// Document exchange rate.
        /// </summary>
        private decimal? exchangeRate;

        /// <summary>
        /// Document exchange rate quantity.
        /// </summary>
        private int? exchangeRateQuantity;

        /// <summary>
        /// Document payment type.
        /// </summary>
        private Guid? paymentTypeGuid;

        /// <summary>
        /// Document is only for reverse charge.
        /// </summary>
        private bool reverseCharge;

        /// <summary>
        /// Document order date.
        /// </summary>
        private DateTime? dateOrder;

        /// <summary>
        /// Document order number.
        /// </summary>
        private string numberOder;

        /// <summary>
        /// Document: selling price type.
        /// </summary>
        private string sellingPriceType;

        #endregion

        #region Notifying properties.

        /// <inheritdoc />
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentTypeEnum))]
        public override DocumentTypeEnum DocumentType => DocumentTypeEnum.IssueSlip;

        /// <summary>
        /// Document status.
        /// XML: xIssueStatus
        /// </summary>
        [RangeEnum(typeof(IssueSlipStatusEnum))]
        public IssueSlipStatusEnum IssueSlipStatus
        {
            get => issueSlipStatus;
            set
            {
                // Equality guard: assigning the current status raises nothing, so neither this
                // property nor the grid color is re-announced.
                if (issueSlipStatus != value)
                {
                    issueSlipStatus = value;
                    RaisePropertyChanged(nameof(IssueSlipStatus));
                    // GridPriceColor is derived from the status in its getter, so it is announced
                    // here too; without this, a bound grid would keep showing the color of the
                    // previous status.
                    RaisePropertyChanged(nameof(this.GridPriceColor));
                }
            }
        }

        /// <inheritdoc />
        [IgnoreDataMember, Ignore]
        public override bool IsDeletable
        {
            get
            {
                // Base deletion rules are checked first; the slip-specific conditions below can
                // only narrow the result, never turn a base refusal into true.
                if (!base.IsDeletable)
                {
                    return false;
                }

                // Both conditions must hold: HasAllItemsWithZeroDeliveredQuantity must be true and
                // HasRelationToInvoice false. For example, a slip with no invoice relation still
                // returns false when HasAllItemsWithZeroDeliveredQuantity is false.
                return this.HasAllItemsWithZeroDeliveredQuantity && !this.HasRelationToInvoice;
            }
        }

        /// <inheritdoc />
        [IgnoreDataMember, Ignore]
        public override Color GridPriceColor
        {
            get
            {
                // Each of the three known statuses maps to its own color from
                // DocumentPrice.ByDocumentStatus; for instance PartiallyFinished yields
                // ByDocumentStatus.PartiallyFinished.
                switch (IssueSlipStatus)
                {
                    case IssueSlipStatusEnum.Unfinished:
                        return ByDocumentStatus.Unfinished;
                    case IssueSlipStatusEnum.PartiallyFinished:
                        return ByDocumentStatus.PartiallyFinished;
                    case IssueSlipStatusEnum.Finished:
                        return ByDocumentStatus.Finished;
                    default:
                        // Any status value outside the three handled cases falls back to the base
                        // class color rather than failing.
                        return base.GridPriceColor;
                }
            }
        }

        /// <inheritdoc />
        [IgnoreDataMember, Ignore]
        public override decimal GridPrice => ForeignCurrencyDocumentExtensions.GetForeignCurrencyDocumentGridPrice(this);

        /// <inheritdoc cref="IForeignCurrencyDocument" />
        /// <remarks>XML: totalWithoutRounding</remarks>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentPriceInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TotalPriceWithoutRoundingInForeignCurrency
        {
            get => totalPriceWithoutRoundingInForeignCurrency;
            set
            {
                // The decimal comparison is by numeric value, so assigning 1.0m over a stored
                // 1.00m counts as equal and neither stores the new value nor notifies.
                if (totalPriceWithoutRoundingInForeignCurrency != value)
                {
                    totalPriceWithoutRoundingInForeignCurrency = value;
                    RaisePropertyChanged(nameof(this.TotalPriceWithoutRoundingInForeignCurrency));
                }
            }
        }

        /// <inheritdoc cref="IForeignCurrencyDocument" />
        /// <remarks>XML: totalWithVAT</remarks>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentTotalPriceWithVatInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TotalPriceInForeignCurrency
        {
            get => totalPriceInForeignCurrency;
            set
            {
                // Same equality guard as the other totals: an equal amount is neither stored nor
                // announced.
                if (totalPriceInForeignCurrency != value)
                {
                    totalPriceInForeignCurrency = value;
                    RaisePropertyChanged(nameof(this.TotalPriceInForeignCurrency));
                }
            }
        }

        /// <inheritdoc cref="IForeignCurrencyDocument" />
        /// <remarks>XML: rounding</remarks>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentRoundingAmountInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal RoundingAmountInForeignCurrency
        {
            get => roundingAmountInForeignCurrency;
            set
            {
                // Rounding amount follows the same store-only-on-change rule as the totals.
                if (roundingAmountInForeignCurrency != value)
                {
                    roundingAmountInForeignCurrency = value;
                    RaisePropertyChanged(nameof(this.RoundingAmountInForeignCurrency));
                }
            }
        }

        /// <inheritdoc cref="IForeignCurrencyDocument" />
        /// <remarks>XML: foreignCurrency</remarks>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentCurrencyGuid))]
        [GuidNotNullOrEmptyValidation(ErrorMessageResourceName = nameof(SharedStrings.GuidNotNullOrEmptyValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public Guid CurrencyGuid
        {
            get => currencyGuid;
            set
            {
                // The setter accepts Guid.Empty; rejecting it is left to the
                // GuidNotNullOrEmptyValidation attribute when the model is validated.
                if (currencyGuid != value)
                {
                    currencyGuid = value;
                    RaisePropertyChanged(nameof(this.CurrencyGuid));
                }
            }
        }

        /// <inheritdoc cref="IForeignCurrencyDocument" />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRate))]
        [ExchangeRateValidation(ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? ExchangeRate
        {
            get => exchangeRate;
            set
            {
                // Lifted nullable comparison: null to null counts as unchanged, while moving
                // between null and a number (for example 25.3 to null) counts as a change and
                // notifies.
                if (exchangeRate != value)
                {
                    exchangeRate = value;
                    RaisePropertyChanged(nameof(this.ExchangeRate));
                }
            }
        }

        /// <inheritdoc cref="IForeignCurrencyDocument" />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRateQuantity))]
        [Range(typeof(int), "-2147483648", "2147483647", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public int? ExchangeRateQuantity
        {
            get => exchangeRateQuantity;
            set
            {
                // Same nullable rule as the exchange rate: null versus a value is a change, and
                // null versus null is not.
                if (exchangeRateQuantity != value)
                {
                    exchangeRateQuantity = value;
                    RaisePropertyChanged(nameof(this.ExchangeRateQuantity));
                }
            }
        }

        /// <inheritdoc cref="IForeignCurrencyDocument" />
        [IgnoreDataMember, Ignore]
        public bool IsDocumentInForeignCurrency => ForeignCurrencyDocumentExtensions.GetForeignCurrencyDocumentIsDocumentInForeignCurrency(this);

        /// <inheritdoc />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocPaymentType))]
        public Guid? PaymentTypeGuid
        {
            get => paymentTypeGuid;
            set
            {
                // Clearing the payment type to null from a set Guid is a change and raises a
                // notification.
                if (paymentTypeGuid != value)
                {
                    paymentTypeGuid = value;
                    RaisePropertyChanged(nameof(this.PaymentTypeGuid));
                }
            }
        }

        /// <inheritdoc cref="IDocumentWithReverseCharge" />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentReverseCharge))]
        public bool ReverseCharge
        {
            get => reverseCharge;
            set
            {
                // Reverse-charge flag follows the same change-only notification pattern.
                if (reverseCharge != value)
                {
                    reverseCharge = value;
                    RaisePropertyChanged(nameof(this.ReverseCharge));
                }
            }
        }

        /// <inheritdoc />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocHeaderText))]
        [StringWithNewlineLengthValidation(240, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [RequiredStringValidation(IsNullAllowed = true, ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public override string Text
        {
            // Overrides the base Text only to attach its own validation: at most 240 characters as
            // counted by StringWithNewlineLengthValidation, and null is allowed by
            // RequiredStringValidation; storage still uses the inherited text field.
            get => text;
            set
            {
                if (text != value)
                {
                    text = value;
                    RaisePropertyChanged(nameof(this.Text));
                }
            }
        }

        /// <inheritdoc cref="IOrderDateOrderNumberSupport" />
        /// <remarks>XML: dateOrder</remarks>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocOrderDate))]
        [DocumentOrderDateValidation]
        public DateTime? DateOrder
        {
            get => dateOrder;
            set
            {
                // The guard compares the incoming value, but what is stored is the result of
                // AdjustKindForDate; DateTime equality compares ticks and ignores Kind, so a
                // same-instant value with a different Kind is not stored again.
                if (dateOrder != value)
                {
                    // The value passes through AdjustKindForDate before it is stored, so the
                    // getter returns that adjusted value rather than exactly what was assigned.
                    dateOrder = value.AdjustKindForDate();
                    RaisePropertyChanged(nameof(this.DateOrder));
                }
            }
        }

        /// <inheritdoc cref="IOrderDateOrderNumberSupport" />
        /// <remarks>XML: numberOder</remarks>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocOrderNumber))]
        [StringLength(32, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string NumberOrder
        {
            get => numberOder;
            set
            {
                // The order number is stored in the numberOder field and limited to 32 characters
                // by StringLength; the setter does not trim or reject longer input itself.
                if (numberOder != value)
                {
                    numberOder = value;
                    RaisePropertyChanged(nameof(this.NumberOrder));
                }
            }
        }

        /// <inheritdoc cref="ISellingPriceSupport" />
        /// <remarks>XML: sellingPriceType</remarks>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocSellingPrice))]
        [StringLength(10, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SellingPriceType
        {
            get => sellingPriceType;
            set
            {
                // Selling price type is limited to 10 characters by validation only; the setter
                // stores any string, including null.
                if (sellingPriceType != value)
                {
                    sellingPriceType = value;
                    RaisePropertyChanged(nameof(this.SellingPriceType));
                }
            }
        }


        /// <inheritdoc />
        public override async Task RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Base handling runs and completes first, so whatever it does is finished before the
            // foreign-currency handling below sees the same change.
            await base.RaisePropertyChanged(args);
            // Foreign-currency extension gets every change passed through this override, letting
            // it react to changes such as the exchange rate or currency.
            await this.RaiseForeignCurrencyDocumentPropertyChanged(args);
        }
        #endregion

        #region Public methods.

        /// <summary>
        /// Sets exchange rate and exchange rate quantity.
        /// </summary>
        /// <param name="exchangeRateToSet">Exchange rate to set.</param>
        /// <param name="exchangeRateQuantityToSet">Exchange rate quantity to set.</param>
        public void SetExchangeRateAndExchangeRateQuantity(decimal? exchangeRateToSet, int? exchangeRateQuantityToSet)
        {
            // Writes the backing fields directly, bypassing the property setters, so there is no
            // equality guard here and both notifications are raised even when the values do not
            // change.
            this.exchangeRate = exchangeRateToSet;
            this.exchangeRateQuantity = exchangeRateQuantityToSet;

            // Notifications are raised only after both fields are set, so a listener reacting to
            // ExchangeRate already sees the matching ExchangeRateQuantity rather than a
            // half-updated pair.
            RaisePropertyChanged(nameof(ExchangeRate));
            RaisePropertyChanged(nameof(ExchangeRateQuantity));
        }

        #endregion
    }
}
