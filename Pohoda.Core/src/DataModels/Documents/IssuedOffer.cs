/*
 * Holds the header data of an issued offer, such as its validity end date, status,
 * foreign-currency totals, exchange rate, reverse charge, detail texts and selling price type.
 * Each property setter writes its backing field and raises a change notification, and most of them
 * skip the write when the value is equal. Notifications go through the RaisePropertyChanged
 * override, which runs the base handling and then the foreign-currency extension. GridPriceColor
 * is derived from OfferStatus and DateTo, so both setters also announce it.
 * IsDocumentInForeignCurrency and GridPrice are computed by extension methods and are not kept in
 * fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Documents;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.Common;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// The whole object is validated for a required business partner, not a single property.
    /// </summary>
    [BusinessPartnerRequiredValidation]
    public class IssuedOffer : Document<IssuedOfferItem>, IForeignCurrencyDocument, IDocumentWithReverseCharge, IBusinessPartnerRequired, ISellingPriceSupport
    {
        /// <summary>
        /// Each field backs exactly one public property below. The setters compare against these
        /// fields to decide whether a notification is needed, and
        /// SetExchangeRateAndExchangeRateQuantity writes two of them directly.
        /// </summary>
        private DateTime? dateTo;
        private OfferStatusEnum offerStatus;
        private string paymentType;
        private decimal totalPriceWithoutRoundingInForeignCurrency;
        private decimal totalPriceInForeignCurrency;
        private decimal roundingAmountInForeignCurrency;
        private Guid currencyGuid;
        private decimal? exchangeRate;
        private int? exchangeRateQuantity;
        private bool reverseCharge;
        private string detailText;
        private string detailTextInEnglish;
        private string sellingPriceType;

        /// <summary>
        /// The document type is fixed for this class rather than stored per instance, and it is
        /// left out of data-contract serialization.
        /// </summary>
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentTypeEnum))]
        public override DocumentTypeEnum DocumentType => DocumentTypeEnum.IssuedOffer;

        /// <summary>
        /// A null DateTo means the offer has no end date, and GridPriceColor then never picks the
        /// after-end-date colour.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.OfferDateTo))]
        [OfferDateToValidation]
        public DateTime? DateTo
        {
            get => dateTo;
            set
            {
                // The kind is adjusted before the equality check, so two values that differ only
                // in DateTimeKind count as the same and raise no event.
                value = value.AdjustKindForDate();
                // Nullable comparison treats two nulls as equal, so clearing an already empty date
                // raises nothing, while null against any date counts as a change.
                if (dateTo == value)
                {
                    return;
                }

                dateTo = value;
                RaisePropertyChanged(nameof(DateTo));
                // GridPriceColor depends on DateTo, so bindings to the colour must be told to
                // refresh too.
                RaisePropertyChanged(nameof(GridPriceColor));
            }
        }

        [RangeEnum(typeof(OfferStatusEnum))]
        public OfferStatusEnum OfferStatus
        {
            get => offerStatus;
            set
            {
                // Enum values compare by their underlying number, so assigning the current status
                // again skips both notifications, including the GridPriceColor refresh.
                if (offerStatus == value)
                {
                    return;
                }

                offerStatus = value;
                RaisePropertyChanged(nameof(OfferStatus));
                // GridPriceColor depends on OfferStatus, so this refresh keeps the list colour in
                // step with the status.
                RaisePropertyChanged(nameof(GridPriceColor));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocHeaderText))]
        [StringWithNewlineLengthValidation(240,
            ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [RequiredStringValidation(IsNullAllowed = true)]
        public override string Text
        {
            // Reads the base class field, so this override and the base share storage and only the
            // attributes and setter behaviour differ.
            get => text;
            set
            {
                // No equality check here, so PropertyChanged fires even when the same text is
                // assigned again.
                text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// Not stored in the database and not serialized, so this value lives only in memory.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocPaymentType))]
        [StringLength(20, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [Obsolete("Use PaymentTypeGuid instead.")]
        public override string PaymentType
        {
            get => paymentType;
            set
            {
                // Strings compare by content here, so a different instance with the same
                // characters does not count as a change.
                if (paymentType == value)
                {
                    return;
                }

                paymentType = value;
                RaisePropertyChanged(nameof(PaymentType));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentPriceInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TotalPriceWithoutRoundingInForeignCurrency
        {
            get => totalPriceWithoutRoundingInForeignCurrency;
            set
            {
                // Decimal equality compares numeric value and ignores scale, so setting 10.00m
                // over a stored 10.0m returns here, keeps the old scale and raises no event.
                if (totalPriceWithoutRoundingInForeignCurrency == value)
                {
                    return;
                }

                totalPriceWithoutRoundingInForeignCurrency = value;
                RaisePropertyChanged(nameof(TotalPriceWithoutRoundingInForeignCurrency));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentTotalPriceWithVatInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TotalPriceInForeignCurrency
        {
            get => totalPriceInForeignCurrency;
            set
            {
                // Same rule as the other totals: an equal value with a different scale leaves the
                // stored value and its scale unchanged.
                if (totalPriceInForeignCurrency == value)
                {
                    return;
                }

                totalPriceInForeignCurrency = value;
                RaisePropertyChanged(nameof(TotalPriceInForeignCurrency));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentRoundingAmountInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal RoundingAmountInForeignCurrency
        {
            get => roundingAmountInForeignCurrency;
            set
            {
                // The rounding amount follows the same equality rule. These three foreign-currency
                // totals are set independently, and nothing in this class keeps them consistent
                // with each other.
                if (roundingAmountInForeignCurrency == value)
                {
                    return;
                }

                roundingAmountInForeignCurrency = value;
                RaisePropertyChanged(nameof(RoundingAmountInForeignCurrency));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentCurrencyGuid))]
        [GuidNotNullOrEmptyValidation(ErrorMessageResourceName = nameof(SharedStrings.GuidNotNullOrEmptyValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public Guid CurrencyGuid
        {
            // A new offer starts with the default Guid here, because the field has no initializer.
            get => currencyGuid;
            set
            {
                if (currencyGuid == value)
                {
                    return;
                }

                currencyGuid = value;
                RaisePropertyChanged(nameof(CurrencyGuid));
            }
        }

        /// <summary>
        /// Null is allowed. ExchangeRateValidation decides which values are accepted.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRate))]
        [ExchangeRateValidation(ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? ExchangeRate
        {
            get => exchangeRate;
            set
            {
                // Null and zero are different values here, so changing a null rate to 0 raises
                // ExchangeRate even though the number looks empty.
                if (exchangeRate == value)
                {
                    return;
                }

                exchangeRate = value;
                RaisePropertyChanged(nameof(ExchangeRate));
            }
        }

        /// <summary>
        /// The range covers every int, so this attribute rejects no non-null value.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRateQuantity))]
        [Range(typeof(int), "-2147483648", "2147483647", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings))]
        public int? ExchangeRateQuantity
        {
            get => exchangeRateQuantity;
            set
            {
                // As with ExchangeRate, null and 0 compare unequal, so either transition between
                // them is a change.
                if (exchangeRateQuantity == value)
                {
                    return;
                }

                exchangeRateQuantity = value;
                RaisePropertyChanged(nameof(ExchangeRateQuantity));
            }
        }

        /// <inheritdoc />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentReverseCharge))]
        public bool ReverseCharge
        {
            get => reverseCharge;
            set
            {
                // The reverse-charge flag only stores and notifies. Any effect it has on amounts
                // belongs to code outside this class.
                if (reverseCharge == value)
                {
                    return;
                }

                reverseCharge = value;
                RaisePropertyChanged(nameof(ReverseCharge));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Text))]
        [StringWithNewlineLengthValidation(65535,
            ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string DetailText
        {
            get => detailText;
            set
            {
                // Same as Text: it raises PropertyChanged on every assignment, with no equality
                // check.
                detailText = value;
                RaisePropertyChanged(nameof(DetailText));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.TextInEnglish))]
        [StringWithNewlineLengthValidation(65535,
            ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string DetailTextInEnglish
        {
            // Shares DetailText's 65535 limit and setter pattern, so repeated assignments of the
            // same English text still notify listeners.
            get => detailTextInEnglish;
            set
            {
                detailTextInEnglish = value;
                RaisePropertyChanged(nameof(DetailTextInEnglish));
            }
        }

        /// <summary>
        /// Computed from the currency fields and never stored. It refreshes through
        /// RaiseForeignCurrencyDocumentPropertyChanged.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public bool IsDocumentInForeignCurrency => this.GetForeignCurrencyDocumentIsDocumentInForeignCurrency();

        /// <summary>
        /// GridPrice is recomputed by the extension on every read, is not stored in the table and
        /// is not serialized. Its refresh depends on notifications raised elsewhere, not on a field
        /// here.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public override decimal GridPrice => this.GetForeignCurrencyDocumentGridPrice();

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocSellingPrice))]
        [StringLength(10, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SellingPriceType
        {
            get => sellingPriceType;
            set
            {
                // A null and an empty selling price type count as different values, so switching
                // between them raises a notification.
                if (sellingPriceType == value)
                {
                    return;
                }

                sellingPriceType = value;
                RaisePropertyChanged(nameof(SellingPriceType));
            }
        }

        /// <inheritdoc />
        public override Color GridPriceColor
        {
            get
            {
                // Status cases are checked in order, and only Unfinished has a guarded variant.
                // Every status other than Unfinished maps to one fixed colour whatever DateTo
                // holds.
                switch (OfferStatus)
                {
                    // Case order matters: this guarded Unfinished case must come before the plain
                    // Unfinished case. It compares calendar dates against local now, so an offer
                    // valid to today is not yet late. For example, DateTo = 1 May with today = 2
                    // May takes this branch; with today = 1 May it does not.
                    case OfferStatusEnum.Unfinished when DateTo != null && DateTo.Value.Date < DateTime.Now.Date:
                        return Colors.DocumentPrice.ByDocumentStatus.UnfinishedAfterEndDate;

                    case OfferStatusEnum.Unfinished:
                        // This branch covers an Unfinished offer whose DateTo is null, today or
                        // later. For example, DateTo = 5 May read on 5 May lands here.
                        return Colors.DocumentPrice.ByDocumentStatus.Unfinished;

                    case OfferStatusEnum.PartiallyFinished:
                        return Colors.DocumentPrice.ByDocumentStatus.PartiallyFinished;

                    case OfferStatusEnum.Finished:
                        return Colors.DocumentPrice.ByDocumentStatus.Finished;

                    // A permanent offer uses the PermanentOrder colour.
                    case OfferStatusEnum.PermanentDocument:
                        // For example, an offer with status PermanentDocument and a DateTo in the
                        // past still gets this colour, because only the Unfinished case looks at
                        // the date.
                        return Colors.DocumentPrice.ByDocumentStatus.PermanentOrder;

                    case OfferStatusEnum.Rejected:
                        return Colors.DocumentPrice.ByDocumentStatus.Rejected;

                    case OfferStatusEnum.SentForApproval:
                        return Colors.DocumentPrice.ByDocumentStatus.SentForApproval;

                    // Any status not listed here, including values added to the enum later, falls
                    // back to the base colour.
                    default:
                        return base.GridPriceColor;
                }
            }
        }

        /// <inheritdoc />
        public override async Task RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // The base raise runs first, then the foreign-currency extension reacts to the same
            // args, so a change to the currency fields can trigger follow-up notifications for
            // derived properties.
            await base.RaisePropertyChanged(args);

            // Runs only after the base raise has completed, so listeners attached through the base
            // see the change before any follow-up notifications from the extension.
            await this.RaiseForeignCurrencyDocumentPropertyChanged(args);
        }

        /// <inheritdoc />
        public void SetExchangeRateAndExchangeRateQuantity(decimal? exchangeRateToSet, int? exchangeRateQuantityToSet)
        {
            // Both fields are written directly, which skips the setters' equality checks and
            // raises both notifications even when neither value changed. Both values are stored
            // before either event fires, so a handler reacting to ExchangeRate already sees the
            // new quantity.
            exchangeRate = exchangeRateToSet;
            exchangeRateQuantity = exchangeRateQuantityToSet;

            // ExchangeRate is announced before ExchangeRateQuantity, so a listener that handles
            // only the first event still reads a consistent pair.
            RaisePropertyChanged(nameof(ExchangeRate));
            RaisePropertyChanged(nameof(ExchangeRateQuantity));
        }
    }
}
