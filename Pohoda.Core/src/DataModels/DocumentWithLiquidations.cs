/*
 * Abstract base for accountable documents that carry a due date, a payment type, payment symbols
 * and a separate set of totals in a foreign currency. Most setters return early when the value is
 * unchanged, then store it and raise a change notification; the three symbol setters raise on
 * every assignment. The RaisePropertyChanged override fans one notification out: after the base
 * handling it adds PaymentStatus when Zaplacena or DateDue changed, then hands the same arguments
 * to the foreign-currency extension. Grid values and the foreign-currency flag are computed on
 * read by ForeignCurrencyDocumentExtensions and are kept out of storage and serialization.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Documents;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.Extensions;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Extensions;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    public abstract class DocumentWithLiquidations<TDocumentItem> : AccountableDocument<TDocumentItem>, Interfaces.IDocumentWithLiquidations, Documents.IForeignCurrencyDocument, Documents.IPaymentTypeSupport, Documents.ILegacyPaymentTypeSupport
        where TDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Backing fields for the properties below; SetExchangeRateAndExchangeRateQuantity writes
        /// exchangeRate and exchangeRateQuantity directly, bypassing their setters.
        /// </summary>
        private Guid? paymentTypeGuid;
        private DateTime _dateDue;
        private string symVar;
        private string symConst;
        private string symSpec;
        private decimal totalPriceWithoutRoundingInForeignCurrency;
        private decimal totalPriceInForeignCurrency;
        private decimal roundingAmountInForeignCurrency;
        private Guid currencyGuid;
        private decimal? exchangeRate;
        private int? exchangeRateQuantity;
        private decimal restToPayInForeignCurrency;

        /// <summary>
        /// Nullable so an unset value can be held, but Required makes null fail validation.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocPaymentType))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public Guid? PaymentTypeGuid
        {
            get => paymentTypeGuid;
            set
            {
                if (paymentTypeGuid == value)
                {
                    return;
                }
                paymentTypeGuid = value;
                RaisePropertyChanged();
            }
        }

        //Datum splatna
        [Indexed]
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocHeaderDateDue))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [DocumentWithLiquidationsDateDueValidation]
        public DateTime DateDue
        {
            get => _dateDue;
            set
            {
                if (_dateDue == value)
                {
                    return;
                }
                // The value passes through NormalizeTimeZone and then AdjustKindForDate before it
                // is stored; PaymentStatus and GridDate read this stored form.
                _dateDue = value.NormalizeTimeZone().AdjustKindForDate();
                RaisePropertyChanged();
                // GridPriceColor is notified here as well, so bindings to it refresh when the due
                // date moves; PaymentStatus is handled in the RaisePropertyChanged override
                // instead.
                RaisePropertyChanged(nameof(GridPriceColor));
            }
        }

        //Variabilni symbol
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocVS))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [StringLength(20, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SymVar
        {
            get => symVar;
            // Unlike most setters there is no equality check, so assigning the same string still
            // raises a notification. The value is Required with a 20-character limit, so a
            // 21-character value fails validation.
            set
            {
                symVar = value;
                RaisePropertyChanged();
            }
        }

        //Konstantni symbol
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocKS))]
        [StringLength(4, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SymConst
        {
            get => symConst;
            // Optional, because StringLength accepts null; only values longer than 4 characters
            // fail, e.g. "12345".
            set
            {
                symConst = value;
                RaisePropertyChanged();
            }
        }

        //Specificky symbol
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocSS))]
        [StringLength(16, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SymSpec
        {
            get => symSpec;
            // Optional with a 16-character limit; like the other symbols, it notifies on every
            // assignment.
            set
            {
                symSpec = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Computed on each read and never stored. Paid takes precedence over overdue. A document
        /// becomes overdue once the current local date is after the date part of DateDue, so it is
        /// not overdue during the due day itself.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentPaymentStatus))]
        public override DocumentPaymentStatus PaymentStatus
        {
            get
            {
                // Example: with DateDue on the 10th, a read on the 10th gives Unpaid and a read
                // from the 11th on gives Overdue, unless Zaplacena is true.
                var isOverdue = DateDue.Date < DateTime.Today;
                if (Zaplacena)
                {
                    return DocumentPaymentStatus.Paid;
                }
                return isOverdue ? DocumentPaymentStatus.Overdue : DocumentPaymentStatus.Unpaid;
            }
        }

        /// <summary>
        /// The three foreign-currency totals are independent settable values; nothing in this class
        /// derives one from the others, so whoever fills them must keep them consistent.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentPriceInForeignCurrency))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal TotalPriceWithoutRoundingInForeignCurrency
        {
            get => totalPriceWithoutRoundingInForeignCurrency;
            set
            {
                if (totalPriceWithoutRoundingInForeignCurrency == value)
                {
                    return;
                }

                totalPriceWithoutRoundingInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentTotalPriceWithVatInForeignCurrency))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal TotalPriceInForeignCurrency
        {
            get => totalPriceInForeignCurrency;
            set
            {
                if (totalPriceInForeignCurrency == value)
                {
                    return;
                }
                totalPriceInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentRoundingAmountInForeignCurrency))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal RoundingAmountInForeignCurrency
        {
            get => roundingAmountInForeignCurrency;
            set
            {
                if (roundingAmountInForeignCurrency == value)
                {
                    return;
                }
                roundingAmountInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A new instance holds Guid.Empty, since Guid is a non-nullable value type; the
        /// GuidNotNullOrEmptyValidation attribute judges that value.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentCurrencyGuid))]
        [GuidNotNullOrEmptyValidation(ErrorMessageResourceName = nameof(SharedStrings.GuidNotNullOrEmptyValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public Guid CurrencyGuid
        {
            get => currencyGuid;
            set
            {
                if (currencyGuid == value)
                {
                    return;
                }
                currencyGuid = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Paired with ExchangeRateQuantity; changing both through
        /// SetExchangeRateAndExchangeRateQuantity avoids a notification firing while its partner
        /// still holds the old value.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRate))]
        [ExchangeRateValidation(ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? ExchangeRate
        {
            get => exchangeRate;
            set
            {
                if (exchangeRate == value)
                {
                    return;
                }
                exchangeRate = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The Range bounds equal int.MinValue and int.MaxValue, so every non-null int passes, and
        /// Range treats null as valid.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRateQuantity))]
        [Range(
            typeof(int),
            "-2147483648",
            "2147483647",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public int? ExchangeRateQuantity
        {
            get => exchangeRateQuantity;
            set
            {
                if (exchangeRateQuantity == value)
                {
                    return;
                }
                exchangeRateQuantity = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set independently; nothing in this class recomputes it when the totals or the payment
        /// status change.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentRestToPayInForeignCurrency))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal RestToPayInForeignCurrency
        {
            get => restToPayInForeignCurrency;
            set
            {
                if (restToPayInForeignCurrency == value)
                {
                    return;
                }
                restToPayInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed by the extension on each read; [Ignore] keeps it out of the SQLite table and
        /// [IgnoreDataMember] keeps it out of serialization.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public bool IsDocumentInForeignCurrency => ForeignCurrencyDocumentExtensions.GetForeignCurrencyDocumentIsDocumentInForeignCurrency(this);

        /// <summary>
        /// Delegates to the extension on each read, passing this document; nothing is cached.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public override decimal GridPrice => ForeignCurrencyDocumentExtensions.GetForeignCurrencyDocumentGridPrice(this);

        /// <summary>
        /// The grid date is the due date, already normalized by the DateDue setter.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public override DateTime GridDate => DateDue;

        /// <summary>
        /// Appends one space after the localized title text.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public override string GridDateTitle => $"{SharedStrings.DateDueTitle} ";

        public override async Task RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            // Base handling runs first, so its listeners see the original property before the
            // dependent PaymentStatus notification.
            await base.RaisePropertyChanged(args);

            // PaymentStatus is computed from these two properties and has no setter, so it must be
            // announced explicitly; if that call comes back through this override, the name no
            // longer matches, so it does not repeat.
            if (args.PropertyName.In(nameof(Zaplacena), nameof(DateDue)))
            {
                await RaisePropertyChanged(nameof(PaymentStatus));
            }

            // Runs for every property name, including any PaymentStatus pass, handing the same
            // arguments to the foreign-currency extension.
            await this.RaiseForeignCurrencyDocumentPropertyChanged(args);
        }

        public void SetExchangeRateAndExchangeRateQuantity(decimal? exchangeRateToSet, int? exchangeRateQuantityToSet)
        {
            // Both fields are written before any notification, so a handler for ExchangeRate
            // already sees the new quantity; with no equality check, both notifications fire even
            // when the values are unchanged.
            exchangeRate = exchangeRateToSet;
            exchangeRateQuantity = exchangeRateQuantityToSet;
            RaisePropertyChanged(nameof(ExchangeRate));
            RaisePropertyChanged(nameof(ExchangeRateQuantity));
        }
    }
}
