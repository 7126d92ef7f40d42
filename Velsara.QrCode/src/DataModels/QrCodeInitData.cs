/*
 * Carries the inputs for one document as independent settable properties; nothing here derives,
 * defaults or validates a value.
 */
using System;
using Velsara.Common.Constants.Enums;
using Velsara.QrCode.Constants;

namespace Velsara.QrCode.DataModels
{
    /// <summary>
    /// Plain data holder with no checks. DateDue, DateTax, ExchangeRate and ExchangeRateQuantity
    /// can be null. VAT amounts are strings, while AmountToPay and ExchangeRate are decimals.
    /// </summary>
    public class QrCodeInitData
    {
        /// <summary>
        /// Defaults to false when never set.
        /// </summary>
        public bool IsQrCodeGeneratingEnabledForPdf { get; set; }
        public DocumentTypeEnum DocumentTypeParsed { get; set; }
        /// <summary>
        /// Not nullable, so an unset amount reads as 0 rather than as missing.
        /// </summary>
        public decimal AmountToPay { get; set; }
        /// <summary>
        /// May hold the negative codes Ticket and ForeignCurrency as well as the positive ones.
        /// </summary>
        public PaymentType PaymentTypeCode { get; set; }
        public string IBAN { get; set; }
        public string SWIFT { get; set; }
        public string ForeignCurrencyCode { get; set; }
        public DateTime? DateDue { get; set; }
        public string SymVar { get; set; }
        public string SymSpec { get; set; }
        public string SymConst { get; set; }
        public string CompanyName { get; set; }
        public string CompanyFullName { get; set; }
        public string DocumentNumber { get; set; }
        /// <summary>
        /// Unlike DateDue and DateTax this is not nullable, so an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime Date { get; set; }
        public ReverseChargeType ReverseChargeType { get; set; }
        public bool IsDocumentContainsAdvanceInvoiceReference { get; set; }
        public string Text { get; set; }
        public string NumberOrder { get; set; }
        public string CompanyDIC { get; set; }
        public string CompanyIC { get; set; }
        public string BusinessPartnerDIC { get; set; }
        public string BusinessPartnerIC { get; set; }
        public DateTime? DateTax { get; set; }
        /// <summary>
        /// InvoiceQrCode's VAT setters parse text with the current culture and throw on null or
        /// non-numeric input, so a string copied there must be numeric in that culture.
        /// </summary>
        public string BasicVatRateTaxBase { get; set; }
        public string BasicVatRateVat { get; set; }
        public string FirstReducedVatRateTaxBase { get; set; }
        public string FirstReducedVatRateVat { get; set; }
        public string SecondReducedVatRateTaxBase { get; set; }
        public string SecondReducedVatRateVat { get; set; }
        public string ZeroReducedVatRate { get; set; }
        public bool IsDocumentInForeignCurrency { get; set; }
        /// <summary>
        /// Nullable together with ExchangeRateQuantity, so both can stay unset; nothing here ties
        /// them to IsDocumentInForeignCurrency.
        /// </summary>
        public decimal? ExchangeRate { get; set; }
        public int? ExchangeRateQuantity { get; set; }
        /// <summary>
        /// The delivery fields are free strings, and no length or format limit is applied to them
        /// here.
        /// </summary>
        public string DeliveryCompanyName { get; set; }
        public string DeliveryStreet { get; set; }
        public string DeliveryZIP { get; set; }
        public string DeliveryCity { get; set; }
    }
}
