/*
 * Holds a tax document for an advance invoice, linked to it by AdvanceInvoiceGuid and able to
 * carry foreign-currency amounts and an exchange rate. IsDocumentInForeignCurrency and GridPrice
 * are delegated to foreign-currency document extension methods rather than stored. The args-based
 * notification override first runs the base notification and then the foreign-currency extension,
 * so dependent properties are re-notified. SetExchangeRateAndExchangeRateQuantity writes both rate
 * fields before raising either notification, so listeners never see one new value paired with one
 * old one. HasRelationToAdvanceInvoice is fixed to true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Extensions.Documents;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.DataTypes;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.Common;
namespace Pohoda.Core.DataModels.Documents
{
    public class AdvanceInvoiceTaxDocument : AccountableDocument<AdvanceInvoiceTaxDocumentItem>, IAdvanceInvoiceTaxDocument, IDateTaxSupport, IForeignCurrencyDocument
    {
        public AdvanceInvoiceTaxDocument()
        {
        }

        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentTypeEnum))]
        public override DocumentTypeEnum DocumentType => DocumentTypeEnum.AdvanceInvoiceTaxDocument;

        private Guid advanceInvoiceGuid;
        public Guid AdvanceInvoiceGuid
        {
            get => advanceInvoiceGuid;
            set
            {
                // The equality check suppresses notifications when the same guid is assigned
                // again.
                if (advanceInvoiceGuid == value) return;

                advanceInvoiceGuid = value;
                RaisePropertyChanged(nameof(AdvanceInvoiceGuid));
            }
        }

        private DateTime? dateTax;
        [Display(ResourceType = typeof(SharedStrings), Name = "DocDateTax")]
        public DateTime? DateTax
        {
            get => dateTax;
            set
            {
                // Unlike DateAccounting, this date is stored exactly as given, with no kind
                // adjustment and no equality check.
                dateTax = value;
                RaisePropertyChanged(nameof(DateTax));
            }
        }

        private Guid currencyGuid;
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentCurrencyGuid")]
        [GuidNotNullOrEmptyValidation(ErrorMessageResourceName = "GuidNotNullOrEmptyValidation", ErrorMessageResourceType = typeof(SharedStrings))]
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

        [AdvanceInvoiceTaxDocumentTotalPriceValidation]
        public override decimal TotalPriceWithVAT
        {
            get => _totalPriceWithVAT;
            set
            {
                // GridPrice is notified alongside the total, even though this class computes
                // GridPrice through the foreign-currency extension.
                if (_totalPriceWithVAT == value) return;
                _totalPriceWithVAT = value;
                RaisePropertyChanged(nameof(TotalPriceWithVAT));
                RaisePropertyChanged(nameof(GridPrice));
            }
        }

        private decimal totalPriceWithoutRoundingInForeignCurrency;
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentPriceInForeignCurrency")]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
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

        private decimal totalPriceInForeignCurrency;
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentTotalPriceWithVatInForeignCurrency")]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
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

        private decimal roundingAmountInForeignCurrency;
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentRoundingAmountInForeignCurrency")]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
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

        private decimal? exchangeRate;
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentExchangeRate")]
        [ExchangeRateValidation(ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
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

        private int? exchangeRateQuantity;
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentExchangeRateQuantity")]
        [Range(typeof(int), "-2147483648", "2147483647", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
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

        [IgnoreDataMember]
        [Ignore]
        public bool IsDocumentInForeignCurrency => this.GetForeignCurrencyDocumentIsDocumentInForeignCurrency();

        [IgnoreDataMember]
        [Ignore]
        public override decimal GridPrice => this.GetForeignCurrencyDocumentGridPrice();

        /// <summary>
        /// The override always reports false for this document type.
        /// </summary>
        public override bool IsDateVisible => false;

        [IgnoreDataMember]
        [Ignore]
        public override bool HasRelationToAdvanceInvoice
        {
            // Always true. The empty setter discards any assignment, so setting false changes
            // nothing and raises no notification.
            get => true; 
            set { }
        }

        public override async Task RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // The order matters: the base notification is awaited first, and only then does the
            // foreign-currency extension react to the same args.
            await base.RaisePropertyChanged(args);
            await this.RaiseForeignCurrencyDocumentPropertyChanged(args);
        }

        public void SetExchangeRateAndExchangeRateQuantity(decimal? exchangeRateToSet, int? exchangeRateQuantityToSet)
        {
            // Writing the backing fields directly skips the per-property equality checks. As a
            // result, both notifications fire even when the values are unchanged, and both fire
            // only after both fields hold their new values.
            exchangeRate = exchangeRateToSet;
            exchangeRateQuantity = exchangeRateQuantityToSet;
            RaisePropertyChanged(nameof(ExchangeRate));
            RaisePropertyChanged(nameof(ExchangeRateQuantity));
        }

        private string sellingPriceType;
        [Display(ResourceType = typeof(SharedStrings), Name = "DocSellingPrice")]
        [StringLength(10, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string SellingPriceType
        {
            get => sellingPriceType;
            set
            {
                if (sellingPriceType == value)
                {
                    return;
                }

                sellingPriceType = value;
                RaisePropertyChanged(nameof(SellingPriceType));
            }
        }

        private string _number;

        public string Number
        {
            get => _number;
            set
            {
                _number = value;
                RaisePropertyChanged(nameof(Number));
            }
        }

        private DateTime? _dateAccounting;

        public DateTime? DateAccounting
        {
            get => _dateAccounting;
            set
            {
                // Same as the other DateAccounting setter: the stored value is the result of
                // AdjustKindForDate and may differ from the value assigned.
                _dateAccounting = value.AdjustKindForDate();
                RaisePropertyChanged(nameof(DateAccounting));
            }
        }
    }
}
