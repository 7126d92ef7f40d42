/*
 * Describes a Slovak payment record as properties tagged with QrCodePropertyAttribute, where each
 * KeyName equals its property name and Order runs from 1 to 18 in declaration order. PaymentsCount
 * and BankAccoutCounts always return "1", StandingOrderExt and DirectDebitExt always return "0",
 * and OriginatorsReferenceInformation always returns an empty string; being getter-only, none of
 * these can be assigned. Attributes that omit ValidationType get its default, AllChars, rather
 * than the explicit None used on InvoiceId and the beneficiary fields. Only Amount normalises its
 * input; no other setter here filters or shortens text.
 */
using Velsara.QrCode.Attributes;
using Velsara.QrCode.Constants;

namespace Velsara.QrCode.DataModels
{
    /// <summary>
    /// QR kdod pro potvrde o platbe pro format xml-qr-code  pohoda\includ\branches\XmlQrCode.xsd
    /// </summary>
    public class SkPaymentQrCode : QrCodeBase
    {
        /// <summary>
        /// Backing store for Amount; it only ever holds a string returned by FormatDecimalNumber,
        /// or null until Amount is first assigned.
        /// </summary>
        private string amount;

        /// <summary>
        /// Id faktury - identifikace
        /// </summary>
        [QrCodeProperty(
            StringLength = 10,
            IsRequired = false,
            Order = 1,
            ValidationType = QrCodeValidationType.None,
            KeyName = "InvoiceId",
            KeyDescriptionResourceName = "IdDocument")]
        public string InvoiceId { get; set; }

        /// <summary>
        /// PaymentsCount - vzdy 1 pro NO/AO
        /// </summary>
        [QrCodeProperty(
           StringLength = 10,
           IsRequired = true,
           Order = 2,
           KeyName = "PaymentsCount")]
        public string PaymentsCount => 1.ToString();

        /// <summary>
        /// PaymentOptions - 1 - Bezna platba //2 - Trvaly prikaz //4 - Inkaso     
        /// </summary>
        [QrCodeProperty(
            StringLength = 1,
            IsRequired = true,
            Order = 3,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "PaymentOptions",
            KeyDescriptionResourceName = "PaymentOptions")]
        public string PaymentOptions { get; set; }

        /// <summary>
        /// Amount - ve tvaru 0.00
        /// </summary>
        [QrCodeProperty(
            StringLength = 15,
            Order = 4,
            IsRequired = false,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "Amount",
            KeyDescriptionResourceName = "Amount")]
        public string Amount
        {
            // Returns the stored formatted string unchanged; reading it before any assignment
            // gives null.
            get { return amount; }
            // Every assignment goes through decimal.Parse and two-place en-US formatting: "7" is
            // stored as "7.00", "19.5" as "19.50" and "1.234" as "1.23", always with a dot even
            // when the current culture uses a comma. Parsing itself follows the current culture,
            // and a null or unreadable value throws at assignment. The attribute's StringLength of
            // 15 is not applied by this setter.
            set { amount = FormatDecimalNumber(value); }
        }

        /// <summary>
        /// CurrencyCode -EUR, USD, …
        /// </summary>
        [QrCodeProperty(
            StringLength = 3,
            IsRequired = false,
            Order = 5,
            ValidationType = QrCodeValidationType.Letters,
            KeyName = "CurrencyCode",
            KeyDescriptionResourceName = "CurrencyCode")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// PaymentDueDate - format RRRRMMDD
        /// </summary>
        [QrCodeProperty(
            StringLength = 8,
            IsRequired = false,
            Order = 6,
            ValidationType = QrCodeValidationType.DateInSpecificFormat,
            KeyName = "PaymentDueDate",
            KeyDescriptionResourceName = "DateDue")]
        public string PaymentDueDate { get; set; }

        /// <summary>
        /// SymVar - pouze číslice 
        /// </summary>
        [QrCodeProperty(
            StringLength = 10,
            IsRequired = false,
            Order = 7,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "VariableSymbol",
            KeyDescriptionResourceName = "VariableSymbol")]
        public string VariableSymbol { get; set; }

        /// <summary>
        /// SymConst - pouze číslice 
        /// </summary>
        [QrCodeProperty(
            StringLength = 4,
            IsRequired = false,
            Order = 8,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "ConstantSymbol",
            KeyDescriptionResourceName = "ConstantSymbol")]
        public string ConstantSymbol { get; set; }

        /// <summary>
        /// SymSpec- pouze číslice 
        /// </summary>
        [QrCodeProperty(
            StringLength = 10,
            IsRequired = false,
            Order = 9,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "SpecificSymbol",
            KeyDescriptionResourceName = "SpecificSymbol")]
        public string SpecificSymbol { get; set; }

        /// <summary>
        /// OriginatorsReferenceInformation - vždy prázdné
        /// </summary>
        [QrCodeProperty(
            StringLength = 35,
            IsRequired = false,
            Order = 10,
            KeyName = "OriginatorsReferenceInformation")]
        public string OriginatorsReferenceInformation => "";

        /// <summary>
        /// PaymentNote
        /// </summary>
        [QrCodeProperty(
            StringLength = 140,
            IsRequired = false,
            Order = 11,
            KeyName = "PaymentNote",
            KeyDescriptionResourceName = "PaymentNote")]
        public string PaymentNote { get; set; }

        /// <summary>
        /// BankAccoutCounts -vzdy 1 pro NO/AO
        /// </summary>
        [QrCodeProperty(
            StringLength = 1,
            IsRequired = false,
            Order = 12,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "BankAccoutCounts")]
        public string BankAccoutCounts => 1.ToString();

        /// <summary>
        /// IBAN 
        /// </summary>
        [QrCodeProperty(
            StringLength = 34,
            IsRequired = false,
            Order = 13,
            ValidationType = QrCodeValidationType.Iban,
            KeyName = "IBAN",
            KeyDescriptionResourceName = "IBAN")]
        public string IBAN { get; set; }

        /// <summary>
        /// BIC
        /// </summary>
        [QrCodeProperty(
            StringLength = 11,
            IsRequired = false,
            Order = 14,
            ValidationType = QrCodeValidationType.Bic,
            KeyName = "BIC",
            KeyDescriptionResourceName = "BIC")]
        public string BIC { get; set; }

        /// <summary>
        /// StandingOrderExt -0 LENGHT 1
        /// </summary>
        [QrCodeProperty(
            StringLength = 1,
            IsRequired = false,
            Order = 15,
            KeyName = "StandingOrderExt")]
        public string StandingOrderExt => "0";

        /// <summary>
        /// DirectDebitExt -0 LENGHT 1
        /// </summary>
        [QrCodeProperty(
            StringLength = 1,
            IsRequired = false,
            Order = 16,
            KeyName = "DirectDebitExt")]
        public string DirectDebitExt => "0";

        /// <summary>
        /// BeneficiaryName
        /// </summary>
        [QrCodeProperty(
            StringLength = 140,
            IsRequired = false,
            Order = 17,
            ValidationType = QrCodeValidationType.None,
            KeyName = "BeneficiaryName",
            KeyDescriptionResourceName = "RecipientName")]
        public string BeneficiaryName { get; set; }

        /// <summary>
        /// BeneficiaryAddressLine1
        /// </summary>
        [QrCodeProperty(
            StringLength = 70,
            IsRequired = false,
            Order = 18,
            ValidationType = QrCodeValidationType.None,
            KeyName = "BeneficiaryAddressLine1",
            KeyDescriptionResourceName = "BeneficiaryAddress")]
        public string BeneficiaryAddressLine1 { get; set; }
   }
}
