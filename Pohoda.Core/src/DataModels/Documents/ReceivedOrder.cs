/*
 * Models a received order: payment type, order date range, status, reservation, a reference
 * document, selling price type, reverse charge, and the foreign-currency totals and exchange rate.
 * Most setters compare with the stored value and notify only on a real change. DateTo and
 * OrderStatus also notify GridPriceColor, because the grid colour is computed from both. Every
 * notification goes through the RaisePropertyChanged override, which runs the base handling first
 * and then the foreign-currency extension. Deletion depends on the base rule plus delivery and
 * relation checks.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Documents;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.DataTypes;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Validation.Common;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// The class-level attribute makes a business partner mandatory for a received order during
    /// validation.
    /// </summary>
    [BusinessPartnerRequiredValidation]
    public class ReceivedOrder : Document<ReceivedOrderItem>, IForeignCurrencyDocument, IPaymentTypeSupport, ILegacyPaymentTypeSupport, IDocumentWithReverseCharge, IBusinessPartnerRequired, ISellingPriceSupport
    {
        /// <summary>
        /// Constant for this class and excluded from serialization, so the type is never read back
        /// from stored data.
        /// </summary>
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentTypeEnum))]
        public override DocumentTypeEnum DocumentType => DocumentTypeEnum.ReceivedOrder;

        private Guid? paymentTypeGuid;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocPaymentType))]
        public Guid? PaymentTypeGuid
        {
            get => paymentTypeGuid;
            set
            {
                // Null is a valid value here and is compared and notified like any other value.
                if (paymentTypeGuid == value) { return; }
                paymentTypeGuid = value;
                RaisePropertyChanged(nameof(PaymentTypeGuid));
            }
        }

        private DateTime? dateFrom;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.OrderDateFrom))]
        [OrderDateFromValidation]
        public DateTime? DateFrom
        {
            get => dateFrom;
            set
            {
                // The value is normalized before the equality check, so the guard compares against
                // the adjusted form that is actually stored.
                value = value.AdjustKindForDate();
                if (dateFrom == value) { return; }
                dateFrom = value;
                RaisePropertyChanged(nameof(DateFrom));
            }
        }

        private DateTime? dateTo;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.OrderDateTo))]
        [OrderDateToValidation]
        public DateTime? DateTo
        {
            get => dateTo;
            set
            {
                // DateTo is normalized the same way as DateFrom before it is compared and stored.
                value = value.AdjustKindForDate();
                if (dateTo == value) { return; }
                dateTo = value;
                RaisePropertyChanged(nameof(DateTo));
                // GridPriceColor reads DateTo for unfinished orders, so the colour must be
                // refreshed whenever the end date moves.
                RaisePropertyChanged(nameof(GridPriceColor));
            }
        }

        private OrderStatusEnum orderStatus;

        [RangeEnum(typeof(OrderStatusEnum))]
        public OrderStatusEnum OrderStatus
        {
            get => orderStatus;
            set
            {
                if (orderStatus == value) { return; }
                orderStatus = value;
                RaisePropertyChanged(nameof(OrderStatus));
                // The status selects the colour branch in GridPriceColor, so a status change must
                // refresh the colour too.
                RaisePropertyChanged(nameof(GridPriceColor));
            }
        }

        private bool isReserved;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.OrderIsReserved))]
        public bool IsReserved
        {
            get => isReserved;
            set
            {
                if (isReserved == value) { return; }
                isReserved = value;
                RaisePropertyChanged(nameof(IsReserved));
            }
        }

        private string document;

        /// <summary>
        /// The reference document text is limited to 32 characters.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.OrderDocument))]
        [StringLength(32, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Document
        {
            get => document;
            set
            {
                if (document == value) { return; }
                document = value;
                RaisePropertyChanged(nameof(Document));
            }
        }

        /// <summary>
        /// Null is accepted by the required-string rule, and the 240 limit is checked by
        /// StringWithNewlineLengthValidation.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocHeaderText))]
        [StringWithNewlineLengthValidation(240, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [RequiredStringValidation(IsNullAllowed = true)]
        public override string Text
        {
            get => text;
            set
            {
                // This setter has no equality guard, so assigning the same text again still raises
                // a notification.
                text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        ///     Base/Entity propery: Cena dokladu v cizi mene bez zokrouhleni
        /// </summary>
        private decimal totalPriceWithoutRoundingInForeignCurrency;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentPriceInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TotalPriceWithoutRoundingInForeignCurrency
        {
            get => totalPriceWithoutRoundingInForeignCurrency;
            set
            {
                if (totalPriceWithoutRoundingInForeignCurrency == value) { return; }
                totalPriceWithoutRoundingInForeignCurrency = value;
                RaisePropertyChanged(nameof(TotalPriceWithoutRoundingInForeignCurrency));
            }
        }

        /// <summary>
        ///     Base/Entity propery: Cena dokladu v cizi mene
        /// </summary>
        private decimal totalPriceInForeignCurrency;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentTotalPriceWithVatInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TotalPriceInForeignCurrency
        {
            get => totalPriceInForeignCurrency;
            set
            {
                if (totalPriceInForeignCurrency == value) { return; }
                totalPriceInForeignCurrency = value;
                RaisePropertyChanged(nameof(TotalPriceInForeignCurrency));
            }
        }

        /// <summary>
        ///     Base/Entity propery: Zaokrouhleni v cizi mene
        /// </summary>
        private decimal roundingAmountInForeignCurrency;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentRoundingAmountInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal RoundingAmountInForeignCurrency
        {
            get => roundingAmountInForeignCurrency;
            set
            {
                if (roundingAmountInForeignCurrency == value) { return; }
                roundingAmountInForeignCurrency = value;
                RaisePropertyChanged(nameof(RoundingAmountInForeignCurrency));
            }
        }

        /// <summary>
        ///     Base/Entity propery: GUID nastaveni meny
        /// </summary>
        private Guid currencyGuid;

        /// <summary>
        /// The currency must be set; an empty Guid fails validation with the
        /// GuidNotNullOrEmptyValidation message.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentCurrencyGuid))]
        [GuidNotNullOrEmptyValidation(ErrorMessageResourceName = nameof(SharedStrings.GuidNotNullOrEmptyValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public Guid CurrencyGuid
        {
            get => currencyGuid;
            set
            {
                if (currencyGuid == value) { return; }
                currencyGuid = value;
                RaisePropertyChanged(nameof(CurrencyGuid));
            }
        }

        /// <summary>
        ///     Base/Entity propery: Pri pouziti cizi meny, se da zde napsat kurs pro tuto transakci
        /// </summary>
        private decimal? exchangeRate;

        /// <summary>
        /// The exchange rate is nullable, and its allowed values are decided by
        /// ExchangeRateValidation, which reports FieldRangeValidation on failure.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRate))]
        [Pohoda.Core.DataModels.Validation.ExchangeRateValidation(ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? ExchangeRate
        {
            get => exchangeRate;
            set
            {
                if (exchangeRate == value) { return; }
                exchangeRate = value;
                RaisePropertyChanged(nameof(ExchangeRate));
            }
        }

        /// <summary>
        ///     Base/Entity propery: Mnozstvi meny pro pro transakci
        /// </summary>
        private int? exchangeRateQuantity;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRateQuantity))]
        [Range(typeof(int), "-2147483648", "2147483647", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public int? ExchangeRateQuantity
        {
            get => exchangeRateQuantity;
            set
            {
                if (exchangeRateQuantity == value) { return; }
                exchangeRateQuantity = value;
                RaisePropertyChanged(nameof(ExchangeRateQuantity));
            }
        }

        /// <summary>
        /// Computed on each read by the foreign-currency extension from the document's own fields;
        /// it is neither stored nor serialized.
        /// </summary>
        [IgnoreDataMember]
        [SQLite.Ignore]
        public bool IsDocumentInForeignCurrency => this.GetForeignCurrencyDocumentIsDocumentInForeignCurrency();

        /// <summary>
        /// The grid price also comes from the foreign-currency extension rather than from the base
        /// document.
        /// </summary>
        [IgnoreDataMember]
        [SQLite.Ignore]
        public override decimal GridPrice => this.GetForeignCurrencyDocumentGridPrice();

        public override bool IsDeletable
        {
            get
            {
                // The base rule is checked first; if it forbids deletion, the order-specific
                // checks are skipped.
                if (!base.IsDeletable)
                {
                    return false;
                }

                // An order is deletable only when no item has a delivered quantity and it is not
                // linked to any invoice, issue slip or sale voucher; any one of these blocks
                // deletion.
                return HasAllItemsWithZeroDeliveredQuantity && !HasRelationToInvoice && !HasRelationToIssueSlip && !HasRelationToSaleVoucher;
            }
        }

        /// <summary>
        ///     Ucet režimu DPH
        /// </summary>
        private bool reverseCharge;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentReverseCharge))]
        public bool ReverseCharge
        {
            get => reverseCharge;
            set
            {
                if (reverseCharge == value) { return; }
                reverseCharge = value;
                RaisePropertyChanged(nameof(ReverseCharge));
            }
        }

        private string sellingPriceType;

        /// <summary>
        /// The selling price type code is limited to 10 characters.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocSellingPrice))]
        [StringLength(10, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SellingPriceType
        {
            get => sellingPriceType;
            set
            {
                if (sellingPriceType == value) { return; }
                sellingPriceType = value;
                RaisePropertyChanged(nameof(SellingPriceType));
            }
        }

        public override Color GridPriceColor
        {
            get
            {
                // The result depends only on OrderStatus and, for unfinished orders, on DateTo.
                switch (OrderStatus)
                {
                    case OrderStatusEnum.Unfinished:
                        // Only the date parts in local time are compared. For example, an
                        // unfinished order with DateTo yesterday gets UnfinishedAfterEndDate,
                        // while one with DateTo today or no DateTo gets Unfinished.
                        return DateTo.HasValue && DateTo.Value.Date < DateTime.Now.Date ? Core.Constants.Colors.DocumentPrice.ByDocumentStatus.UnfinishedAfterEndDate : Core.Constants.Colors.DocumentPrice.ByDocumentStatus.Unfinished;

                    case OrderStatusEnum.PartiallyFinished:
                        return Core.Constants.Colors.DocumentPrice.ByDocumentStatus.PartiallyFinished;

                    case OrderStatusEnum.Finished:
                        return Core.Constants.Colors.DocumentPrice.ByDocumentStatus.Finished;

                    case OrderStatusEnum.PermanentOrder:
                        return Core.Constants.Colors.DocumentPrice.ByDocumentStatus.PermanentOrder;

                    default:
                        // Statuses without a colour of their own fall back to the base document
                        // colour.
                        return base.GridPriceColor;
                }
            }
        }

        public override async Task RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            // The base handling runs before the foreign-currency extension, so the extension
            // reacts after the base has processed the change.
            await base.RaisePropertyChanged(args);
            await this.RaiseForeignCurrencyDocumentPropertyChanged(args);
        }

        /// <summary>
        /// Sets the rate and the quantity as one pair: both fields are written before either
        /// notification, so a handler for either property sees both new values. The equality guards
        /// in the public setters are bypassed, so both notifications fire even if nothing changed.
        /// </summary>
        public void SetExchangeRateAndExchangeRateQuantity(decimal? exchangeRateToSet, int? exchangeRateQuantityToSet)
        {
            exchangeRate = exchangeRateToSet;
            exchangeRateQuantity = exchangeRateQuantityToSet;

            RaisePropertyChanged(nameof(ExchangeRate));
            RaisePropertyChanged(nameof(ExchangeRateQuantity));
        }
    }
}
