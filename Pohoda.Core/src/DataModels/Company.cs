/*
 * Holds company-wide settings as a syncable entity: identity and contact data, default payment
 * links, document texts, print and mailing options, VAT defaults, feature flags, and logo and
 * stamp images. Most strings carry StringLength with a zero minimum, so an empty value passes
 * validation and only the maximum is enforced. RangeEnum ties each marked enum setting to its enum
 * type. DeviceSettingsId is excluded from data contract serialization. EkasaRegistrationStartDate
 * sends every assignment through AdjustKindForDate.
 */
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.TestCompanies;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    public class Company : PhSyncableEntityBase, ICompanyIdentity
    {
        /// <summary>
        /// Nullable Guids, so a company can exist with no default bank account or cash register
        /// set.
        /// </summary>
        public Guid? DefaultBankAccountGuid { get; set; }
        public Guid? DefaultCashRegisterGuid { get; set; }

        /// <summary>
        /// RangeEnum validates this value against PayerTypeEnum.
        /// </summary>
        [RangeEnum(typeof(PayerTypeEnum))]
        public PayerTypeEnum PayerType { get; set; }

        /// <summary>
        /// Plain int with no range attribute, so annotation validation accepts any integer here.
        /// </summary>
        public int AccountancyType { get; set; }
        public string PhCustomerId { get; set; }

        [StringLength(15, MinimumLength = 0)]
        public string IC { get; set; }

        /// <summary>
        /// The display name and the length error message come from SharedStrings resources, unlike
        /// the neighbouring fields, which use default messages.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ICDPH))]
        [StringLength(18, MinimumLength = 0, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string ICDPH { get; set; }

        [StringLength(18, MinimumLength = 0)]
        public string DIC { get; set; }

        [StringLength(255, MinimumLength = 0)]
        public string CompanyName { get; set; }

        [StringLength(64, MinimumLength = 0)]
        public string Street { get; set; }

        [StringLength(15, MinimumLength = 0)]
        public string ZIP { get; set; }

        [StringLength(45, MinimumLength = 0)]
        public string City { get; set; }

        /// <summary>
        /// At most two characters; an empty string is also valid.
        /// </summary>
        [StringLength(2, MinimumLength = 0)]
        public string Country { get; set; }

        [StringLength(40, MinimumLength = 0)]
        public string Phone { get; set; }

        [StringLength(24, MinimumLength = 0)]
        public string MobilePhone { get; set; }

        [StringLength(24, MinimumLength = 0)]
        public string Fax { get; set; }

        [StringLength(98, MinimumLength = 0)]
        public string Email { get; set; }

        [StringLength(98, MinimumLength = 0)]
        public string Web { get; set; }

        [StringLength(160, MinimumLength = 0)]
        public string Register { get; set; }

        [StringLength(160, MinimumLength = 0)]
        public string RegisterInEnglish { get; set; }

        [StringLength(20, MinimumLength = 0)]
        public string InvPaymentType { get; set; }

        public Guid? DefaultPaymentTypeGuid { get; set; }

        public Guid? DefaultPaymentTypeForSaleVoucherGuid { get; set; }

        /// <summary>
        /// Neither this nor DateDueForLiabilities has a range attribute, so negative values are not
        /// rejected by annotations.
        /// </summary>
        public int InvDateDue { get; set; }

        public int DateDueForLiabilities { get; set; }

        /// <summary>
        /// Both constant-symbol fields are capped at four characters.
        /// </summary>
        [StringLength(4, MinimumLength = 0)]
        public string InvSymConst { get; set; }

        [StringLength(4, MinimumLength = 0)]
        public string SymConstForLiabilities { get; set; }

        public bool IsNegativeStockQuantityAllowed { get; set; }

        public bool IsDocumentItemsGroupingAllowed { get; set; }

        [StringLength(240, MinimumLength = 0)]
        public string InvText { get; set; }

        [StringLength(240, MinimumLength = 0)]
        public string ReceivedInvoiceText { get; set; }

        [StringLength(860, MinimumLength = 0)]
        public string InvWarning { get; set; }

        [StringLength(860, MinimumLength = 0)]
        public string InvWarningInEnglish { get; set; }

        public bool InvIsAdvanceAccountedInPH { get; set; }

        public bool InvAllowPrintItemTemplateChild { get; set; }

        [StringLength(240, MinimumLength = 0)]
        public string ReceiptCashTransactionText { get; set; }

        [StringLength(240, MinimumLength = 0)]
        public string ExpenseCashTransactionText { get; set; }

        [StringLength(240, MinimumLength = 0)]
        public string SaleVoucherText { get; set; }

        [StringLength(240, MinimumLength = 0)]
        public string FooterForPrint { get; set; }

        [StringLength(240, MinimumLength = 0)]
        public string IssueSlipText { get; set; }

        [StringLength(625, MinimumLength = 0)]
        public string MailingText { get; set; }

        [StringLength(100, MinimumLength = 0)]
        public string MailingCC { get; set; }

        [StringLength(15, MinimumLength = 0)]
        public string MailingBCC { get; set; }

        /// <summary>
        /// Raw image bytes; LogoFileType is a separate, unvalidated string, and nothing here checks
        /// that it matches the bytes.
        /// </summary>
        public byte[] Logo { get; set; }

        public string LogoFileType { get; set; }

        /// <summary>
        /// Stored the same way as Logo, with StampFileType kept apart from the bytes.
        /// </summary>
        public byte[] Stamp { get; set; }

        public string StampFileType { get; set; }

        /// <summary>
        /// Issued and received documents each have their own pair of VAT rate and price VAT type
        /// settings.
        /// </summary>
        public VatSortType VatRateForIssuedDocuments { get; set; }

        public PriceVatTypeEnum PriceVatTypeForIssuedDocuments { get; set; }

        public VatSortType VatRateForReceivedDocuments { get; set; }

        public PriceVatTypeEnum PriceVatTypeForReceivedDocuments { get; set; }

        /// <summary>
        /// Whe Syncing with MAUI, we need to remove this Guid, because each device has different configuration
        /// </summary>
        [IgnoreDataMember]
        public Guid DeviceSettingsId { get; set; }

        public bool IsQrCodeGeneratingEnabledForPdf { get; set; }

        public bool IsEmailOnInvoicePrinted { get; set; }

        public bool IsItemTemplateCodePrinted { get; set; }

        public bool IsDocumentItemNotePrinted { get; set; }

        public bool IsItemTemplateDescriptionPrinted { get; set; }

        public bool IsContractUsed { get; set; }

        public bool IsCentreUsed { get; set; }

        public bool IsActivityUsed { get; set; }

        /// <summary>
        /// Synchronizace dokladu (obydnavka, faktura, prijemka, ...)
        /// </summary>
        public bool IsDocumentSynchronizationToPhEnabled { get; set; }

        /// <summary>
        /// Separate from IsDocumentSynchronizationToPhEnabled, so synchronization of issued offers
        /// is switched independently of other documents.
        /// </summary>
        public bool IsIssuedOfferSynchronizationToPhEnabled { get; set; }

        /// <summary>
        /// Uplatneni odpocitatelneho nezakladniho zpusobu uhrady.
        /// Hodnota false znaci nastaveni 'Zobrazit jen rozbor položek dle DPH'
        /// Hodnota true znaci nastaveni 'Zobrazit i položky daňového dokladu'
        /// </summary>
        public bool IsTransferOfItemsForAdvanceInvoiceTaxDocumentEnabled { get; set; }

        private DateTime? ekasaRegistrationStartDate;
        /// <summary>
        /// Like CashRegister.CancelationDate, every value assigned here passes through
        /// AdjustKindForDate before it is stored.
        /// </summary>
        public DateTime? EkasaRegistrationStartDate { get => ekasaRegistrationStartDate; set => ekasaRegistrationStartDate = value.AdjustKindForDate(); }

        /// <summary>
        /// Unlike MailingText, this string has no StringLength limit.
        /// </summary>
        public string EmailSignatureText { get; set; }

        /// <summary>
        /// RangeEnum validates this value against PohodaVariantType.
        /// </summary>
        [RangeEnum(typeof(PohodaVariantType))]
        public PohodaVariantType PohodaVariant { get; set; }

        public bool AreBatchesEnabled { get; set; }

        public bool AreSerialNumbersEnabled { get; set; }

        /// <summary>
        /// RangeEnum validates this value against DocumentVariableSymbolSourceEnum.
        /// </summary>
        [RangeEnum(typeof(DocumentVariableSymbolSourceEnum))]
        public DocumentVariableSymbolSourceEnum DocumentVariableSymbolSource { get; set; }
    }
}
