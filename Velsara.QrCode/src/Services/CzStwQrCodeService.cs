/*
 * Produces the Czech invoice QR code, which can be preceded by a payment order. Initialize lets
 * the base read the switches, then copies the document data into a PaymentQrCode (only for bank
 * transfer) and an InvoiceQrCode. GenerateDataKey and ValidateQrCode later hand these stored codes
 * to the two generators, so Initialize must run first. With payment enabled, the payment key comes
 * first and the invoice key follows in integration form, and the caption under the image says that
 * payment is included.
 */
using System;
using System.Collections.Generic;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.QrCode.DataModels;
using Velsara.QrCode.Generators;
using Velsara.Common.Drawing;
using Velsara.DependencyInjection;
using Velsara.QrCode.Resources;

namespace Velsara.QrCode.Services
{
    /// <summary>
    /// Registered as transient for the Czech environments, so each resolution gets its own generator
    /// state and initialized codes.
    /// </summary>
    [StwDi.Transient(StwApplicationEnvironmentEnum.Czech)]
    public class CzStwQrCodeService : StwQrCodeServiceBase
    {
        /// <summary>
        /// Assigned only when generation and payment are both enabled, so it stays null on a fresh
        /// instance otherwise.
        /// </summary>
        private PaymentQrCode PaymentQrCodeCode { get; set; }
        private CzPaymentQrCodeGenerator<PaymentQrCode> CzPaymentQrCodeGenerator { get; }
        
        /// <summary>
        /// Assigned whenever generation is enabled, and read by GenerateDataKey in every case.
        /// </summary>
        private InvoiceQrCode InvoiceQrCodeCode { get; set; }
        private CzInvoiceQrCodeGenerator<InvoiceQrCode> CzInvoiceQrCodeGenerator { get; }

        public CzStwQrCodeService(IDrawingService drawingService) : base(drawingService)
        {
            CzPaymentQrCodeGenerator = new CzPaymentQrCodeGenerator<PaymentQrCode>();
            CzInvoiceQrCodeGenerator = new CzInvoiceQrCodeGenerator<InvoiceQrCode>();
        }

        protected override byte[] DecorateQrCodeAndConvertToPng(byte[] qrCode)
        {
            string text = IsQrCodePaymentGeneratingEnabled ? QrStrings.QrCodeInvoiceWithPayment : QrStrings.QrCodeInvoice;
            // The third argument is WidthAndHeight / 20, which is 400 / 20 = 20.
            return DrawingService.DrawWithBottomTextToPng(qrCode, text, WidthAndHeight / 20);
        }

        protected override void Initialize(QrCodeInitData initData)
        {
            base.Initialize(initData);

            // Set before the enabled check, so the generator's mode always follows the latest
            // input even when no code is built.
            CzInvoiceQrCodeGenerator.IsInvoiceIntegration = IsQrCodePaymentGeneratingEnabled;

            // Returning here leaves both codes as they were before, which is null on a fresh
            // instance.
            if (!IsQrCodeGeneratingEnabled())
            {
                return;
            }
            
            InitializePaymentQrCode(initData);
            
            InitializeInvoiceQrCode(initData);
        }

        private void InitializePaymentQrCode(QrCodeInitData initData)
        {
            string accountNumber = string.Empty;
            // The account number is the IBAN, followed by '+' and the SWIFT code when one is
            // given. For example, IBAN "CZ123" and SWIFT "ABCD" give "CZ123+ABCD", and an empty
            // IBAN with SWIFT "ABCD" gives "+ABCD".
            if (!string.IsNullOrEmpty(initData.IBAN))
            {
                accountNumber = initData.IBAN?.RemoveWhiteSpaces();
            }

            if (!string.IsNullOrEmpty(initData.SWIFT))
            {
                string language = accountNumber + '+';
                string swift = initData.SWIFT?.RemoveWhiteSpaces();
                accountNumber = language + swift;
            }

            // The account number is computed before this check but is used only when payment is
            // enabled.
            if (!IsQrCodePaymentGeneratingEnabled)
            {
                return;
            }
            
            PaymentQrCodeCode = new PaymentQrCode()
            {
                AccountNumber = accountNumber,
                Amount = initData.AmountToPay.ToString(),
                Currency = initData.ForeignCurrencyCode,
                DateDue = initData.DateDue == null ? string.Empty : initData.DateDue.Value.ToString("yyyyMMdd"),
                VariableSymbol = initData.SymVar,
                IsInvoiceIntegration = IsQrCodePaymentGeneratingEnabled,
                SpecificSymbol = initData.SymSpec,
                ConstantSymbol = initData.SymConst
            };

            // CompanyName is preferred and CompanyFullName is the fallback. If both are empty,
            // RecipientName is left unset.
            var recipientName = !string.IsNullOrEmpty(initData.CompanyName) ? initData.CompanyName : initData.CompanyFullName;
            if (!string.IsNullOrEmpty(recipientName))
            {
                PaymentQrCodeCode.RecipientName = recipientName;
            }
        }

        private void InitializeInvoiceQrCode(QrCodeInitData initData)
        {
            InvoiceQrCodeCode = new InvoiceQrCode()
            {
                Amount = initData.AmountToPay.ToString(), //Castka k uhrade
                Currency = initData.ForeignCurrencyCode,
                DateDue = initData.DateDue == null ? null : initData.DateDue.Value.ToString("yyyyMMdd"), // Datum splatnosti
                VariableSymbol = initData.SymVar, //Variabilni symbol
                IdDocument = initData.DocumentNumber ?? string.Empty, //Cislo dokladu
                DateOfIssue = initData.Date.ToString("yyyyMMdd"), //Datum vystaveni
                TaxPaymentType = ((int)initData.ReverseChargeType).ToString(),
                IsInvoiceIntegration = IsQrCodePaymentGeneratingEnabled
            };

            // Only these document types have a code. Any other type throws, so Initialize fails
            // for it.
            switch (initData.DocumentTypeParsed)
            {
                case DocumentTypeEnum.ProformaInvoice:
                    InvoiceQrCodeCode.DocumentType = "0";
                    break;
                case DocumentTypeEnum.AdvanceInvoice:
                    InvoiceQrCodeCode.DocumentType = "0";
                    break;
                case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                    InvoiceQrCodeCode.DocumentType = "1";
                    break;
                case DocumentTypeEnum.IssuedInvoice:
                    InvoiceQrCodeCode.DocumentType = "9";
                    break;
                // These four cases are the same types as SupportedDocumentTypes in the base.
                // Generation is enabled only for those types, so this branch is reached only if
                // the two lists stop matching.
                default:
                    throw new NotImplementedException();
            }

            // Set to "1" only when the document references an advance invoice and is not a
            // proforma. A proforma with such a reference still gets "0".
            InvoiceQrCodeCode.ContainsAdvance = initData.IsDocumentContainsAdvanceInvoiceReference && initData.DocumentTypeParsed != DocumentTypeEnum.ProformaInvoice ? "1" : "0";
            InvoiceQrCodeCode.Message = initData.Text;
            InvoiceQrCodeCode.OrderNumber = initData.NumberOrder;
            InvoiceQrCodeCode.IssuerTaxIdentificationNumber = initData.CompanyDIC;
            InvoiceQrCodeCode.IssuerCompanyRegistrationNumber = initData.CompanyIC;
            InvoiceQrCodeCode.RecipientTaxIdentificationNumber = initData.BusinessPartnerDIC; //DIC prijemce
            InvoiceQrCodeCode.RecipientCompanyRegistrationNumber = initData.BusinessPartnerIC; //IC prijemce
            // Both this field and DateDutyTax come from DateTax as yyyyMMdd, and both are null
            // when DateTax is absent.
            InvoiceQrCodeCode.TaxableSupplyDate = initData.DateTax == null ? null : initData.DateTax.Value.ToString("yyyyMMdd"); // Datum zdanitelneho plneni
            InvoiceQrCodeCode.DateDutyTax = initData.DateTax == null ? null : initData.DateTax.Value.ToString("yyyyMMdd");

            //Dane + zaklad DPH
            InvoiceQrCodeCode.BasicVatRateTaxBase = initData.BasicVatRateTaxBase;
            InvoiceQrCodeCode.BasicVatRateVat = initData.BasicVatRateVat;
            InvoiceQrCodeCode.FirstReducedVatRateTaxBase = initData.FirstReducedVatRateTaxBase;
            InvoiceQrCodeCode.FirstReducedVatRateVat = initData.FirstReducedVatRateVat;
            InvoiceQrCodeCode.SecondReducedVatRateTaxBase = initData.SecondReducedVatRateTaxBase;
            InvoiceQrCodeCode.SecondReducedVatRateVat = initData.SecondReducedVatRateVat;
            InvoiceQrCodeCode.ZeroReducedVatRate = initData.ZeroReducedVatRate;

            // The exchange rate and its unit count are filled only for foreign-currency documents
            // and stay unset otherwise.
            if (initData.IsDocumentInForeignCurrency)
            {
                InvoiceQrCodeCode.ExchangeCourse = initData.ExchangeRate.ToString();
                InvoiceQrCodeCode.UnitCountOfExchangeCourse = initData.ExchangeRateQuantity.ToString();
            }
        }

        protected override string GenerateDataKey()
        {
            string dataKey = string.Empty;

            if (IsQrCodePaymentGeneratingEnabled)
            {
                // The payment key comes first, and the invoice key is appended directly after it
                // with no separator added here. In this mode the invoice generator wraps its own
                // key under IntegrationKey.
                dataKey = CzPaymentQrCodeGenerator.GenerateDataKey(PaymentQrCodeCode);
            }
            dataKey += CzInvoiceQrCodeGenerator.GenerateDataKey(InvoiceQrCodeCode);
            return dataKey;
        }
        
        public override List<QrCodeValidationError> ValidateQrCode()
        {
            var errors = new List<QrCodeValidationError>();

            if (!IsQrCodeGeneratingEnabled())
            {
                return errors;
            }
            
            // Invoice errors are added before payment errors, and both go into the same list.
            CzInvoiceQrCodeGenerator.ValidateQrCode(InvoiceQrCodeCode, errors);
            
            if (IsQrCodePaymentGeneratingEnabled)
            {
                CzPaymentQrCodeGenerator.ValidateQrCode(PaymentQrCodeCode, errors);
            }

            return errors;
        }
    }
}
