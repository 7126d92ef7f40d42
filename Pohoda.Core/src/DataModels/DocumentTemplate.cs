/*
 * Holds a reusable document template: header defaults such as name, due-day count, payment type,
 * currency and exchange rate, rounding and VAT choices, texts and notes, plus lists of item and
 * business-partner rows and the target document type. Each property keeps a backing field whose
 * setter returns early when the value is unchanged and otherwise stores it and raises a change
 * notification, so bindings refresh only on real changes. Data-annotation attributes supply
 * display names, length and range limits and custom checks used when the model is validated.
 * SQLite attributes choose which members are stored or indexed, and IgnoreDataMember keeps derived
 * members out of serialized data.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Validation;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Beyond the persisted header fields, a template carries two in-memory child lists, a derived
    /// foreign-currency flag and a combined exchange-rate setter, and it reports itself as never
    /// deletable.
    /// </summary>
    public class DocumentTemplate : SyncableEntityBase, IPaymentTypeSupport, INoteModel, ICreatedDateSupport
    {
        private DateTimeOffset createdDate;
        /// <summary>
        /// Datum vytvoření
        /// </summary>
        public DateTimeOffset CreatedDate
        {
            get { return createdDate; }
            set
            {
                // Early return on equal values means assigning the same date again raises no
                // notification, which stops write-back loops from bindings that echo the value
                // they just read.
                if (createdDate == value) return;
                createdDate = value;
                RaisePropertyChanged(() => CreatedDate);
            }
        }

        private Guid? createdByClientId;
        /// <summary>
        /// Klientská  aplikace, kterou byl dokument vytvořen
        /// </summary>
        public Guid? CreatedByClientId
        {
            get { return createdByClientId; }
            set
            {
                // For Guid? the == operator is lifted, so null equals null and assigning null over
                // null is also a no-op.
                if (createdByClientId == value) return;
                createdByClientId = value;
                RaisePropertyChanged(() => CreatedByClientId);
            }
        }

        /// <summary>
        /// Required and limited to 32 characters by validation; the setter itself accepts any
        /// string.
        /// </summary>
        private string documentTemplateName;
        /// <summary>
        /// Název šablony dokladuz
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentTemplateName")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [StringLength(32, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string DocumentTemplateName
        {
            get { return documentTemplateName; }
            set
            {
                if (documentTemplateName == value) return;
                documentTemplateName = value;
                // The normalized copy is refreshed before the notification, so listeners reacting
                // to the name change already see a matching search key; writing
                // DocumentTemplateNameNormalized directly bypasses this sync.
                DocumentTemplateNameNormalized = documentTemplateName.NormalizeForSearch();
                RaisePropertyChanged(() => DocumentTemplateName);
            }
        }

        /// <summary>
        /// Stored as an indexed SQLite column for searching but skipped in serialization, and its
        /// plain auto-property raises no change notification.
        /// </summary>
        [Indexed]
        [IgnoreDataMember]
        public string DocumentTemplateNameNormalized { get; set; }

        /// <summary>
        /// Limited by the newline-aware length check to 65535; no Required attribute, so an empty
        /// or null note passes.
        /// </summary>
        private string documentTemplateNote;
        /// <summary>
        /// Poznámka šablony
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentTemplateNote")]
        [StringWithNewlineLengthValidation(65535, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string DocumentTemplateNote
        {
            get { return documentTemplateNote; }
            set
            {
                if (documentTemplateNote == value) return;
                documentTemplateNote = value;
                RaisePropertyChanged(() => DocumentTemplateNote);
            }
        }

        private bool isExchangeRateDaily;
        /// <summary>
        /// True = denní kurz, false = aktuální kurz
        /// </summary>
        public bool IsExchangeRateDaily
        {
            get { return isExchangeRateDaily; }
            set
            {
                if (isExchangeRateDaily == value) return;
                isExchangeRateDaily = value;
                RaisePropertyChanged(() => IsExchangeRateDaily);
            }
        }

        /// <summary>
        /// A count of days, for example 14 for a fourteen-day term; the 0 to 2000 range is enforced
        /// only when validated, so the setter accepts negatives or larger values.
        /// </summary>
        private int dateDue;
        /// <summary>
        /// Zesplatnění dokladu. Počet dní.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocHeaderDateDue")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(0, 2000, ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public int DateDue
        {
            get { return dateDue; }
            set
            {
                if (dateDue == value) return;
                dateDue = value;
                RaisePropertyChanged(() => DateDue);
            }
        }

        /// <summary>
        /// Nullable so a template can exist before a payment type is picked, but Required makes a
        /// null value fail validation.
        /// </summary>
        private Guid? paymentTypeGuid;
        /// <summary>
        /// Typ platby
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocPaymentType")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public Guid? PaymentTypeGuid
        {
            get { return paymentTypeGuid; }
            set
            {
                if (paymentTypeGuid == value) return;
                paymentTypeGuid = value;
                RaisePropertyChanged(() => PaymentTypeGuid);
            }
        }

        /// <summary>
        /// Optional, unlike PaymentTypeGuid: no Required attribute, so null passes validation; the
        /// same holds for CashRegisterGuid.
        /// </summary>
        private Guid? bankAccountGuid;
        /// <summary>
        /// Vybraný bankovní účet
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocBankAccount")]
        public Guid? BankAccountGuid
        {
            get { return bankAccountGuid; }
            set
            {
                if (bankAccountGuid == value) return;
                bankAccountGuid = value;
                RaisePropertyChanged(() => BankAccountGuid);
            }
        }

        private Guid? cashRegisterGuid;
        /// <summary>
        /// Vybraná pokladna
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocCashRegister")]
        public Guid? CashRegisterGuid
        {
            get { return cashRegisterGuid; }
            set
            {
                if (cashRegisterGuid == value) return;
                cashRegisterGuid = value;
                RaisePropertyChanged(() => CashRegisterGuid);
            }
        }

        private string sellingPriceType;
        /// <summary>
        /// Typ prodejní ceny
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocSellingPrice")]
        [StringLength(10, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string SellingPriceType
        {
            get { return sellingPriceType; }
            set
            {
                if (sellingPriceType == value) return;
                sellingPriceType = value;
                RaisePropertyChanged(() => SellingPriceType);
            }
        }

        /// <summary>
        /// Capped at 32 characters by StringLength; null or empty passes, since StringLength does
        /// not reject null.
        /// </summary>
        private string numberOrder;
        /// <summary>
        /// Stručný popis - "Vaše číslo objednávky" 
        /// xsd:simpleType name="stringMax32"
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocOrderNumber")]
        [StringLength(32, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string NumberOrder
        {
            get { return numberOrder; }
            set
            {
                if (numberOrder == value) return;
                numberOrder = value;
                RaisePropertyChanged(() => NumberOrder);
            }
        }

        /// <summary>
        /// Nullable, and checked by the custom order-date validation rather than by a range
        /// attribute.
        /// </summary>
        private DateTime? dateOrder;
        /// <summary>
        /// Datum objednávky
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocOrderDate")]
        [DocumentOrderDateValidation()]
        public DateTime? DateOrder
        {
            get { return dateOrder; }
            set
            {
                if (dateOrder == value) return;
                dateOrder = value;
                RaisePropertyChanged(() => DateOrder);
            }
        }

        private string contract;
        /// <summary>
        /// číslo smlouvy 
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocContractNumber")]
        [StringLength(12, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Contract
        {
            get { return contract; }
            set
            {
                if (contract == value) return;
                contract = value;
                RaisePropertyChanged(() => Contract);
            }
        }

        private Guid? centreGuid;
        /// <summary>
        /// Středisko
        /// </summary>
        public Guid? CentreGuid
        {
            get { return centreGuid; }
            set
            {
                if (centreGuid == value) return;
                centreGuid = value;
                RaisePropertyChanged(() => CentreGuid);
            }
        }

        private Guid? activityGuid;
        /// <summary>
        /// Referenced ActivityGuid
        /// </summary>
        public Guid? ActivityGuid
        {
            get { return activityGuid; }
            set
            {
                if (activityGuid == value) return;
                activityGuid = value;
                RaisePropertyChanged(() => ActivityGuid);
            }
        }

        private bool reverseCharge;
        /// <summary>
        /// Reverse Charge
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentReverseCharge")]
        public bool ReverseCharge
        {
            get { return reverseCharge; }
            set
            {
                if (reverseCharge == value) return;
                reverseCharge = value;
                RaisePropertyChanged(() => ReverseCharge);
            }
        }

        /// <summary>
        /// Must be non-null under RequiredStringValidation with IsNullAllowed false, and at most
        /// 240 long by the newline-aware length check.
        /// </summary>
        private string text;
        /// <summary>
        /// Text dokladu.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocHeaderText")]
        [StringWithNewlineLengthValidation(240, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [RequiredStringValidation(IsNullAllowed = false, ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Text
        {
            get { return text; }
            set
            {
                if (text == value) return;
                text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        private string note;
        /// <summary>
        /// Veřejná poznámka.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "Note")]
        [StringWithNewlineLengthValidation(65535, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Note
        {
            get { return note; }
            set
            {
                if (note == value) return;
                note = value;
                RaisePropertyChanged(() => Note);
            }
        }

        private string internalNote;
        /// <summary>
        /// Soukromá poznámka.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "InternalNote")]
        [StringWithNewlineLengthValidation(65535, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string InternalNote
        {
            get { return internalNote; }
            set
            {
                if (internalNote == value) return;
                internalNote = value;
                RaisePropertyChanged(() => InternalNote);
            }
        }

        /// <summary>
        /// Non-nullable Guid whose default is Guid.Empty, which the GuidNotNullOrEmpty check
        /// rejects, so a currency must be assigned before the template validates.
        /// </summary>
        private Guid currencyGuid;
        /// <summary>
        /// Cizí měna
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentCurrencyGuid")]
        [GuidNotNullOrEmptyValidation(ErrorMessageResourceName = "GuidNotNullOrEmptyValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public Guid CurrencyGuid
        {
            get { return currencyGuid; }
            set
            {
                if (currencyGuid == value) return;
                currencyGuid = value;
                RaisePropertyChanged(() => CurrencyGuid);
            }
        }

        /// <summary>
        /// Together with ExchangeRateQuantity this decides IsInForeignCurrency: both must have a
        /// value for the template to count as foreign-currency.
        /// </summary>
        private decimal? exchangeRate;
        /// <summary>
        /// Kurz
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentExchangeRate")]
        [ExchangeRateValidation(ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? ExchangeRate
        {
            get { return exchangeRate; }
            set
            {
                if (exchangeRate == value) return;
                exchangeRate = value;
                RaisePropertyChanged(() => ExchangeRate);
            }
        }

        /// <summary>
        /// The range spans the whole int type, so any non-null value passes, and RangeAttribute
        /// treats null as valid.
        /// </summary>
        private int? exchangeRateQuantity;
        /// <summary>
        /// Množství pro kurz
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentExchangeRateQuantity")]
        [Range(typeof(int), "-2147483648", "2147483647", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public int? ExchangeRateQuantity
        {
            get { return exchangeRateQuantity; }
            set
            {
                if (exchangeRateQuantity == value) return;
                exchangeRateQuantity = value;
                RaisePropertyChanged(() => ExchangeRateQuantity);
            }
        }

        private int? roundingDocument;
        /// <summary>
        /// Zaokrouhlení dokladu
        /// </summary>
        public int? RoundingDocument
        {
            get { return roundingDocument; }
            set
            {
                if (roundingDocument == value) return;
                roundingDocument = value;
                RaisePropertyChanged(() => RoundingDocument);
            }
        }

        private int? roundingVat;
        /// <summary>
        /// Zaokrouhlení DPH
        /// </summary>
        public int? RoundingVat
        {
            get { return roundingVat; }
            set
            {
                if (roundingVat == value) return;
                roundingVat = value;
                RaisePropertyChanged(() => RoundingVat);
            }
        }

        private bool? calculateVat;
        /// <summary>
        /// Způsob výpočtu DPH.
        /// </summary>
        public bool? CalculateVat
        {
            get { return calculateVat; }
            set
            {
                if (calculateVat == value) return;
                calculateVat = value;
                RaisePropertyChanged(() => CalculateVat);
            }
        }

        /// <summary>
        /// Ignore keeps the list out of the template's SQLite row; the setter compares list
        /// references, so adding or removing items in the same list raises no notification, and
        /// only assigning a different list does.
        /// </summary>
        private List<DocumentTemplateItem> items;
        /// <summary>
        /// At least one item is required when validated.
        /// </summary>
        [Ignore]
        [AtLeastOneDocumentItemValidation()]
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumenItems")]
        public List<DocumentTemplateItem> Items
        {
            get { return items; }
            set
            {
                if (items == value) return;
                items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        private List<DocumentTemplateBusinessPartner> businessPartners;
        /// <summary>
        /// Validated by the same at-least-one attribute as Items, and likewise not a column; each
        /// row links back through its DocumentTemplateGuid, and in-place edits to the list raise no
        /// notification.
        /// </summary>
        [Ignore]
        [AtLeastOneDocumentItemValidation()]
        [Display(ResourceType = typeof(SharedStrings), Name = "DocHeaderBP")]
        public List<DocumentTemplateBusinessPartner> BusinessPartners
        {
            get { return businessPartners; }
            set
            {
                if (businessPartners == value) return;
                businessPartners = value;
                RaisePropertyChanged(() => BusinessPartners);
            }
        }

        private string currencySymbol;
        /// <summary>
        /// Symbol měny
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public string CurrencySymbol
        {
            // On first read of a null value the home-currency shortcut from shared strings is
            // cached without a notification; setting null later makes the next read fall back to
            // it again.
            get { return currencySymbol ?? (currencySymbol = SharedStrings.HomeCurrencyShortcut); }
            set
            {
                if (currencySymbol == value) return;
                currencySymbol = value;
                RaisePropertyChanged(() => CurrencySymbol);
            }
        }


        /// <summary>
        /// Zjišťuje, zda je dokument pomocí cizí měny
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public bool IsInForeignCurrency { get { return ExchangeRateQuantity.HasValue && ExchangeRate.HasValue; } }

        /// <summary>
        /// Up to 40 characters, optional, since StringLength accepts null.
        /// </summary>
        private string taxDateDefinition;
        /// <summary>
        /// Typ datumu zdanitelného plnění pro uchování definice
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "TaxDateDefinition")]
        [StringLength(40, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string TaxDateDefinition
        {
            get { return taxDateDefinition; }
            set
            {
                if (taxDateDefinition == value) return;
                taxDateDefinition = value;
                RaisePropertyChanged(() => TaxDateDefinition);
            }
        }

        /// <summary>
        /// Backing storage for DestinationDocumentType; the property is checked by RangeEnum
        /// against DocumentTemplateDocumentTypeEnum.
        /// </summary>
        public DocumentTemplateDocumentTypeEnum destinationDocumentType;
        /// <summary>
        /// Typ cílového dokumentu
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentTemplateDocumentType")]
        [RangeEnum(typeof(DocumentTemplateDocumentTypeEnum))]
        public DocumentTemplateDocumentTypeEnum DestinationDocumentType
        {
            get { return destinationDocumentType; }
            set
            {
                if (destinationDocumentType == value) return;
                destinationDocumentType = value;
                RaisePropertyChanged(() => DestinationDocumentType);
            }
        }

        /// <summary>
        /// Up to 4 characters, and null passes because there is no Required attribute.
        /// </summary>
        private string symConst;
        /// <summary>
        /// konstantní symbol - pro platby
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "SymConst")]
        [StringLength(4, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string SymConst
        {
            get { return symConst; }
            set
            {
                if (symConst == value) return;
                symConst = value;
                RaisePropertyChanged(() => SymConst);
            }
        }

        /// <summary>
        /// Every template reports itself as not deletable, whatever its state.
        /// </summary>
        [Ignore]
        public override bool IsDeletable { get { return false; } }
        /// <summary>
        /// Updates rate and quantity as one step; IsInForeignCurrency needs both values, so setting
        /// them through the two properties would fire the first notification while the other value
        /// was still stale.
        /// </summary>
        public void SetExchangeRateAndExchangeRateQuantity(decimal? rate, int? quantity)
        {
            // Writing fields directly skips the equality guards, so both notifications fire even
            // when nothing changed; for example rate 25.5 with quantity 1 makes
            // IsInForeignCurrency true once listeners hear of it, while rate 25.5 with null
            // quantity leaves it false.
            exchangeRate = rate;
            exchangeRateQuantity = quantity;
            RaisePropertyChanged(() => ExchangeRate);
            RaisePropertyChanged(() => ExchangeRateQuantity);
        }
    }
}
