/*
 * Abstract data model, generic over its item and liquidation types, that adds bank account,
 * payment type, due date, currency, exchange rate and foreign-currency amounts to an accountable
 * document. Every stored property follows one pattern: the setter returns early when the value is
 * unchanged, and otherwise stores it and raises a change notification under its own name. Values
 * shown in lists, such as PaymentStatus, GridPrice, GridDate and IsDocumentInForeignCurrency, are
 * computed on each read and carry Ignore and IgnoreDataMember, so neither SQLite nor data-contract
 * serialization stores them. The RaisePropertyChanged override adds the notifications for these
 * computed values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using SQLite;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Validation.BankAccount;
using Pohoda.Core.Extensions;
using Velsara.Common.Attributes;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Enums;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Pohoda.Core.DataModels.Extensions.Documents;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Base for payable documents that carry a due date, payment type, currency, exchange rate and
    /// amounts in foreign currency.
    /// </summary>
    public abstract class DocumentWithLiquidations<TDocumentItem, TLiquidation> : AccountableDocument<TDocumentItem>, IDocumentWithLiquidations
        where TDocumentItem : DocumentItem, new()
        where TLiquidation : Liquidation, new()
    {
        private Guid? bankAccountGuid;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocBankAccount))]
        [BankAccountValidation]
        public Guid? BankAccountGuid
        {
            get { return bankAccountGuid; }
            set
            {
                // Nullable equality treats null as equal to null, so clearing a value that is
                // already empty raises nothing.
                if (bankAccountGuid == value)
                    return;
                bankAccountGuid = value;
                RaisePropertyChanged(nameof(BankAccountGuid));
            }
        }

        private Guid? paymentTypeGuid;

        /// <summary>
        /// The type is nullable so an unset payment type can be held, but Required makes a null
        /// value fail validation.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocPaymentType))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public Guid? PaymentTypeGuid
        {
            get { return paymentTypeGuid; }
            set
            {
                if (paymentTypeGuid == value)
                    return;

                paymentTypeGuid = value;
                RaisePropertyChanged(nameof(PaymentTypeGuid));
            }
        }

        private DateTime _dateDue;

        /// <summary>
        /// Indexed asks SQLite-net to create an index on this column.
        /// </summary>
        [Indexed]
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocHeaderDateDue))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation),
            ErrorMessageResourceType = typeof(SharedStrings))]
        [DocumentWithLiquidationsDateDueValidation]
        public DateTime DateDue
        {
            get
            {
                return _dateDue;
            }
            set
            {
                if (_dateDue == value)
                    return;

                // The due date is normalized to a date-only value before it is stored. The
                // equality check above compares the raw value, so a value that normalizes to the
                // stored date still raises change notifications.
                _dateDue = value.NormalizeTimeZone().AdjustKindForDate();
                RaisePropertyChanged(nameof(DateDue));
                // The grid price colour depends on the due date, so it is refreshed whenever the
                // due date changes.
                RaisePropertyChanged(nameof(GridPriceColor));
            }
        }

        /// <summary>
        /// Computed from the paid flag and the due date and never stored. Paid takes precedence
        /// over overdue.
        /// </summary>
        [Ignore, IgnoreDataMember]
        [RangeEnum(typeof(DocumentPaymentStatus))]
        public override DocumentPaymentStatus PaymentStatus
        {
            get
            {
                // Only Zaplacena and the date part of DateDue feed the result, which is why
                // RaisePropertyChanged below re-raises PaymentStatus for exactly those two names.
                if (Zaplacena)
                {
                    return DocumentPaymentStatus.Paid;
                }

                // The due date is compared with the local current date, so a document due today
                // counts as overdue only from the following day.
                if (DateDue.Date < DateTime.Today)
                {
                    return DocumentPaymentStatus.Overdue;
                }

                return DocumentPaymentStatus.Unpaid;
            }
        }

	    /// <summary>
	    /// The three foreign-currency amounts are stored separately, and none of these setters
	    /// recalculates the others.
	    /// </summary>
	    private decimal totalPriceWithoutRoundingInForeignCurrency;
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentPriceInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TotalPriceWithoutRoundingInForeignCurrency
	    {
	        get => totalPriceWithoutRoundingInForeignCurrency;
	        set
	        {
		        if (totalPriceWithoutRoundingInForeignCurrency == value)
			        return;
				
		        totalPriceWithoutRoundingInForeignCurrency = value;
                RaisePropertyChanged(nameof(TotalPriceWithoutRoundingInForeignCurrency));
	        }
	    }

        private decimal totalPriceInForeignCurrency;
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentTotalPriceWithVatInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TotalPriceInForeignCurrency
	    {
	        get => totalPriceInForeignCurrency;
	        set
	        {
		        if (totalPriceInForeignCurrency == value)
			        return;
				
		        totalPriceInForeignCurrency = value;
                RaisePropertyChanged(nameof(TotalPriceInForeignCurrency));
	        }
	    }

       private decimal roundingAmountInForeignCurrency;
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentRoundingAmountInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal RoundingAmountInForeignCurrency
	    {
	        get => roundingAmountInForeignCurrency;
	        set
	        {
		        if (roundingAmountInForeignCurrency == value)
			        return;
				
		        roundingAmountInForeignCurrency = value;
                RaisePropertyChanged(nameof(RoundingAmountInForeignCurrency));
	        }
	    }

        /// <summary>
        /// This Guid is not nullable, so a new document holds Guid.Empty here until a currency is
        /// assigned, and GuidNotNullOrEmptyValidation checks that value.
        /// </summary>
        private Guid currencyGuid;
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentCurrencyGuid))]
        [GuidNotNullOrEmptyValidation(ErrorMessageResourceName = nameof(SharedStrings.GuidNotNullOrEmptyValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public Guid CurrencyGuid
        {
            get => currencyGuid;
            set
            {
                if (currencyGuid == value)
                    return;
                
                currencyGuid = value;
                RaisePropertyChanged(nameof(CurrencyGuid));
            }
        }

        /// <summary>
        /// Null can be stored here, and the ExchangeRateValidation attribute decides whether it
        /// passes.
        /// </summary>
        private decimal? exchangeRate;
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRate))]
        [ExchangeRateValidation(ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? ExchangeRate
        {
            get => exchangeRate;
            set
            {
                if (exchangeRate == value)
                    return;
                
                exchangeRate = value;
                RaisePropertyChanged(nameof(ExchangeRate));
            }
        }

        private int? exchangeRateQuantity;
        /// <summary>
        /// This range covers every int value, so it only makes the value pass through range
        /// validation.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRateQuantity))]
        [Range(typeof(int), "-2147483648", "2147483647", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public int? ExchangeRateQuantity
        {
            get => exchangeRateQuantity;
            set
            {
                if (exchangeRateQuantity == value)
                    return;
                
                exchangeRateQuantity = value;
                RaisePropertyChanged(nameof(ExchangeRateQuantity));
            }
        }

        /// <summary>
        /// This amount is stored as set and is not derived here from the foreign-currency totals.
        /// </summary>
        private decimal restToPayInForeignCurrency;
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentRestToPayInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal RestToPayInForeignCurrency
	    {
	        get => restToPayInForeignCurrency;
	        set
	        {
		        if (restToPayInForeignCurrency == value)
			        return;
                
		        restToPayInForeignCurrency = value;
                RaisePropertyChanged(nameof(RestToPayInForeignCurrency));
	        }
	    }
        
        /// <summary>
        /// This property has no validation attribute, so both null and any Guid are accepted.
        /// </summary>
        private Guid? demandForPaymentGuid;
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DemandForPayment))]
        public Guid? DemandForPaymentGuid
        {
            get => demandForPaymentGuid;
            set
            {
                if (demandForPaymentGuid == value)
                    return;
                
                demandForPaymentGuid = value;
                RaisePropertyChanged(nameof(DemandForPaymentGuid));
            }
        }

        /// <summary>
        /// Calls GetForeignCurrencyDocumentIsDocumentInForeignCurrency on every read, so no result
        /// is cached.
        /// </summary>
        [IgnoreDataMember, Ignore]
        public bool IsDocumentInForeignCurrency => this.GetForeignCurrencyDocumentIsDocumentInForeignCurrency();

        /// <summary>
        /// Calls GetForeignCurrencyDocumentGridPrice on every read in the same way.
        /// </summary>
        [IgnoreDataMember, Ignore]
        public override decimal GridPrice => this.GetForeignCurrencyDocumentGridPrice();

        /// <summary>
        /// List rows for these documents show the due date, with GridDateTitle as its label, and
        /// the title text ends with a space.
        /// </summary>
        [IgnoreDataMember, Ignore]
        public override DateTime GridDate => DateDue;

        [IgnoreDataMember, Ignore]
        public override string GridDateTitle => $"{SharedStrings.DateDueTitle} ";
        
        public override async Task RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            // The base notification is awaited first, so listeners of the changed property hear of
            // it before any dependent notification.
            await base.RaisePropertyChanged(args);
             // PaymentStatus has no setter, so a change to either of its inputs has to raise its
             // notification here.
             if (args.PropertyName.In(new[] { nameof(Zaplacena), nameof(DateDue) }))
            {
                // This call re-enters the override with PaymentStatus as the name. That name is
                // not in the list, so the chain stops after one level, although the
                // foreign-currency step also runs for it.
                await RaisePropertyChanged(nameof(PaymentStatus));
            }

            // Runs for every property name and lets the foreign-currency extension raise its own
            // dependent notifications.
            await this.RaiseForeignCurrencyDocumentPropertyChanged(args);
        }

        /// <summary>
        /// Writes the two fields directly to skip the per-property checks, then raises both
        /// notifications only after both values are set. Listeners never see a new rate paired with
        /// the old quantity.
        /// </summary>
        public void SetExchangeRateAndExchangeRateQuantity(decimal? exchangeRateToSet, int? exchangeRateQuantityToSet)
        {
            // Because the fields are written directly, both notifications fire even when nothing
            // changed. For example, passing the current rate and quantity still raises
            // ExchangeRate and ExchangeRateQuantity.
            exchangeRate = exchangeRateToSet;
            exchangeRateQuantity = exchangeRateQuantityToSet;
            
            RaisePropertyChanged(nameof(ExchangeRate));
            RaisePropertyChanged(nameof(ExchangeRateQuantity));
        }
    }
}
