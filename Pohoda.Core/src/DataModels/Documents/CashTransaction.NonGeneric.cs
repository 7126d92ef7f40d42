/*
 * Data model for a cash-register transaction, which is either a receipt or an expense, with an
 * optional bank account, tax and payment dates, a document number, foreign-currency totals and an
 * exchange rate. Most setters store the value and notify only when it differs. The two date
 * setters instead normalize the value with AdjustKindForDate and notify every time. The
 * RaisePropertyChanged override passes each change to the foreign-currency handling after the base
 * handling. DocumentType is derived from TransactionType, and cloning is allowed only while no
 * item links to an invoice or an advance invoice.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Documents;
using Pohoda.Core.DataModels.Validation.Common;
using SQLite;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.BankAccount;
using Xamarin.Essentials;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.Eet;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// Foreign-currency state such as IsDocumentInForeignCurrency and GridPrice is computed by
    /// extension methods on this instance rather than stored in fields.
    /// </summary>
    public class CashTransaction : AccountableDocument<CashTransactionItem>, IForeignCurrencyDocument, IDateTaxSupport, IDatePaymentSupport, IDocumentWithReverseCharge
    {
        [Display(ResourceType = typeof(SharedStrings), Name = "DocBankAccount")]
        [BankAccountValidation]
        public Guid? BankAccountGuid
        {
            get
            {
                return bankAccountGuid;
            }
            set
            {
                // An equal value returns early, so no notification is raised; the other simple
                // setters below use the same guard.
                if (bankAccountGuid == value) return;
                bankAccountGuid = value;
                RaisePropertyChanged(nameof(BankAccountGuid));
            }
        }
        private Guid? bankAccountGuid;

        [Display(ResourceType = typeof(SharedStrings), Name = "DocDateTax")]
        public DateTime? DateTax
        {
            get
            {
                return _dateTax;
            }

            set
            {
                // Unlike the guarded setters, this one raises DateTax even when the value is
                // unchanged. The stored value is what AdjustKindForDate returns, not the raw
                // input.
                _dateTax = value.AdjustKindForDate();
                RaisePropertyChanged(nameof(DateTax));
            }
        }
        private DateTime? _dateTax;

        [Display(ResourceType = typeof(SharedStrings), Name = "DocDatePayment")]
        public DateTime? DatePayment
        {
            get
            {
                return _datePayment;
            }

            set
            {
                // Same pattern as DateTax: there is no equality check, and the value is stored
                // after AdjustKindForDate.
                _datePayment = value.AdjustKindForDate();
                RaisePropertyChanged(nameof(DatePayment));
            }
        }
        private DateTime? _datePayment;

        /// <summary>
        /// The 32-character limit is checked by validation, not by the setter, so a longer string
        /// is stored until validation runs.
        /// </summary>
        [StringLength(32, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation))]
        public string Document
        {
            get
            {
                return document;
            }
            set
            {
                if (document == value) return;
                document = value;
                RaisePropertyChanged(nameof(Document));
            }
        }
        private string document;

        [RangeEnum(typeof(DataModels.Enums.TransactionTypeEnum))]
        public DataModels.Enums.TransactionTypeEnum TransactionType { get; set; }

        /// <summary>
        /// Both computed members are excluded from SQLite storage and serialization and are
        /// recomputed on every read.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public bool IsDocumentInForeignCurrency => this.GetForeignCurrencyDocumentIsDocumentInForeignCurrency();

        [IgnoreDataMember]
        [Ignore]
        public override decimal GridPrice => this.GetForeignCurrencyDocumentGridPrice();

        public override bool IsCloneable
        {
            // A null Items list gives null, and null == false is false, so such a transaction is
            // not cloneable. An empty list gives Any false, so it is cloneable. An item with
            // InvoiceGuid set makes Any true and the result false.
            get { return Items?.Any(x => x.AdvanceInvoiceGuid != null || x.InvoiceGuid != null) == false; } //v Hohod pokladně nesmí existovat položka na proforma fakturu.
        }

        /// <summary>
        /// Foreign-currency totals start at 0 and use the guarded setter pattern.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentPriceInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation))]
        public decimal TotalPriceWithoutRoundingInForeignCurrency
        {
            get => totalPriceWithoutRoundingInForeignCurrency;
            set
            {
                if (totalPriceWithoutRoundingInForeignCurrency == value) return;
                totalPriceWithoutRoundingInForeignCurrency = value;
                RaisePropertyChanged(nameof(TotalPriceWithoutRoundingInForeignCurrency));
            }
        }
        private decimal totalPriceWithoutRoundingInForeignCurrency = 0;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentTotalPriceWithVatInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation))]
        public decimal TotalPriceInForeignCurrency
        {
            get => totalPriceInForeignCurrency;
            set
            {
                if (totalPriceInForeignCurrency == value) return;
                totalPriceInForeignCurrency = value;
                RaisePropertyChanged(nameof(TotalPriceInForeignCurrency));
            }
        }
        private decimal totalPriceInForeignCurrency = 0;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentRoundingAmountInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation))]
        public decimal RoundingAmountInForeignCurrency
        {
            get => roundingAmountInForeignCurrency;
            set
            {
                if (roundingAmountInForeignCurrency == value) return;
                roundingAmountInForeignCurrency = value;
                RaisePropertyChanged(nameof(RoundingAmountInForeignCurrency));
            }
        }
        private decimal roundingAmountInForeignCurrency = 0;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentCurrencyGuid))]
        [GuidNotNullOrEmptyValidation(ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.GuidNotNullOrEmptyValidation))]
        public Guid CurrencyGuid
        {
            get => currencyGuid;
            set
            {
                if (currencyGuid == value) return;
                currencyGuid = value;
                RaisePropertyChanged(nameof(CurrencyGuid));
            }
        }
        private Guid currencyGuid;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRate))]
        [ExchangeRateValidation(ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation))]
        public decimal? ExchangeRate
        {
            get => exchangeRate;
            set
            {
                if (exchangeRate == value) return;
                exchangeRate = value;
                RaisePropertyChanged(nameof(ExchangeRate));
            }
        }
        private decimal? exchangeRate;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRateQuantity))]
        [Range(typeof(int), "-2147483648", "2147483647", ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation))]
        public int? ExchangeRateQuantity
        {
            get => exchangeRateQuantity;
            set
            {
                if (exchangeRateQuantity == value) return;
                exchangeRateQuantity = value;
                RaisePropertyChanged(nameof(ExchangeRateQuantity));
            }
        }
        private int? exchangeRateQuantity;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentReverseCharge))]
        public bool ReverseCharge
        {
            get => reverseCharge;
            set
            {
                if (reverseCharge == value) return;
                reverseCharge = value;
                RaisePropertyChanged(nameof(ReverseCharge));
            }
        }
        private bool reverseCharge;

        public CashTransaction()
        {
            // A new transaction defaults to a receipt paid in cash. The factory's
            // SetPaymentTypeInfo sets PaymentType to "cash" again.
            this.TransactionType = TransactionTypeEnum.Receipt;
            this.PaymentType = "cash";
        }

        #region --- methods ---

        public override async Task RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // The base notification finishes before the foreign-currency handling receives the
            // same change.
            await base.RaisePropertyChanged(args);
            await this.RaiseForeignCurrencyDocumentPropertyChanged(args);
        }

        public void SetExchangeRateAndExchangeRateQuantity(decimal? exchangeRateToSet, int? exchangeRateQuantityToSet)
        {
            // Writes the backing fields directly, bypassing the setters, so both values are in
            // place before either notification fires and a handler never sees a new rate with the
            // old quantity. Both notifications are raised even when neither value changed.
            this.exchangeRate = exchangeRateToSet;
            this.exchangeRateQuantity = exchangeRateQuantityToSet;

            RaisePropertyChanged(nameof(ExchangeRate));
            RaisePropertyChanged(nameof(ExchangeRateQuantity));
        }

        #endregion

        #region --- overrides ---

        [IgnoreDataMember]
        public override Velsara.Common.Constants.Enums.DocumentTypeEnum DocumentType
        {
            get
            {
                // Issue maps to an expense document; Receipt or any other value maps to a receipt
                // document.
                return TransactionType == TransactionTypeEnum.Issue ? Velsara.Common.Constants.Enums.DocumentTypeEnum.ExpenseCashTransaction : Velsara.Common.Constants.Enums.DocumentTypeEnum.ReceiptCashTransaction;
            }
        }

        #endregion
    }
}
