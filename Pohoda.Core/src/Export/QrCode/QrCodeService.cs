/*
 * Turns a rendered PDF invoice and its additional payment data into a QrCodeInitData object for
 * building a payment QR code. The service first reads the VAT breakdown for each rate from the
 * invoice through GetPricesByRateVat out parameters. It then copies the invoice header, bank
 * details, payment symbols, party identifiers and delivery address into a single object
 * initializer. The date/time service is resolved from the MvvmCross IoC container during each
 * call, and the class keeps no fields.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using Pohoda.Core.Services;
using Pohoda.Core.Util;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using Velsara.Pdf.PDF;
using Velsara.QrCode.DataModels;

namespace Pohoda.Core.Export.QrCode
{
    /// <summary>
    /// The class has no fields, so each call depends only on its arguments and on services resolved
    /// inside the call.
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class QrCodeService
    {
        /// <summary>
        /// Builds payment QR data only for documents that carry liquidations; any other document
        /// yields null and callers must handle that.
        /// </summary>
        public QrCodeInitData CreateQrCodeInitData(PdfInvoice pdfInvoice, PdfAdditionalData additionalData, IDocument document)
        {
            // The pattern match only tests the document's type; its liquidations are never read,
            // and every value comes from pdfInvoice and additionalData.
            if (document is IDocumentWithLiquidations documentWithLiquidations)
            {
                // Only tax base and VAT are needed per rate; the third output is discarded.
                pdfInvoice.GetPricesByRateVat(VatSortTypeEnum.BaseVatRate, out string basicVatRateTaxBase, out string basicVatRateVat, out _);
                // CutVatRate supplies the values for the first reduced rate fields.
                pdfInvoice.GetPricesByRateVat(VatSortTypeEnum.CutVatRate, out string firstReducedVatRateTaxBase, out string firstReducedVatRateVat, out _);

                // The service is resolved on each call. Its Now becomes DateDue, so the QR data
                // carries the current time rather than any due date from the invoice.
                IDateTimeService dateTimeService = Mvx.IoCProvider.Resolve<IDateTimeService>();
                // These null defaults are what non-Czech locales pass on for the second reduced
                // rate.
                string secondReducedVatRateTaxBase = null;
                string secondReducedVatRateVat = null;
                // The second reduced rate is read only in the Czech locale; elsewhere its base and
                // VAT stay null in the QR data.
                if (ApplicationLocale.IsCzech)
                {
                    // The third output is discarded here, the same as in the other rate lookups.
                    pdfInvoice.GetPricesByRateVat(VatSortTypeEnum.CutVatRate2, out secondReducedVatRateTaxBase, out secondReducedVatRateVat, out var _);
                }
                // For the zero rate only the tax base is taken, since there is no VAT to report.
                pdfInvoice.GetPricesByRateVat(VatSortTypeEnum.ZeroVatRate, out string zeroReducedVatRate, out _, out _);

                // PaymentTypeCode and ReverseChargeType are cast between enum types, and the cast
                // keeps the numeric value, so both enum pairs must share their numbering.
                // AmountToPay is the only amount taken from additionalData; every other value
                // comes from the invoice.
                return new QrCodeInitData
                {
                    PaymentTypeCode = (Velsara.QrCode.Constants.PaymentType)additionalData.PaymentTypeCode,
                    IsQrCodeGeneratingEnabledForPdf = pdfInvoice.IsQrCodeGeneratingEnabledForPdf,
                    IsDocumentInForeignCurrency = pdfInvoice.IsInForeignCurrency,
                    IBAN = pdfInvoice.IBAN,
                    SWIFT = pdfInvoice.SWIFT,
                    AmountToPay = additionalData.AmountToPay,
                    ForeignCurrencyCode = pdfInvoice.ForeignCurrencyCode,
                    DateDue = dateTimeService.Now,
                    SymVar = pdfInvoice.VarSymb,
                    SymSpec = pdfInvoice.SpecificSymb,
                    SymConst = pdfInvoice.KonstSymb,
                    CompanyName = pdfInvoice.NazevFirmy,
                    CompanyFullName = pdfInvoice.CompanyFullName,
                    DocumentNumber = pdfInvoice.CisloDokladu,
                    Date = pdfInvoice.DatVystav,
                    ReverseChargeType = (Velsara.QrCode.Constants.ReverseChargeType)pdfInvoice.ReverseChargeType,
                    DocumentTypeParsed = pdfInvoice.DocumentTypeParsed,
                    IsDocumentContainsAdvanceInvoiceReference = pdfInvoice.IsDocumentContainsAdvanceInvoiceReference,
                    Text = pdfInvoice.Poznamka,
                    NumberOrder = pdfInvoice.CisloObjednavky,
                    BusinessPartnerDIC = pdfInvoice.DicOdberatel,
                    BusinessPartnerIC = pdfInvoice.IcOdberatel,
                    CompanyIC = pdfInvoice.IC,
                    CompanyDIC = pdfInvoice.DIC,
                    DateTax = pdfInvoice.DatUskutecneni,
                    BasicVatRateTaxBase = basicVatRateTaxBase,
                    BasicVatRateVat = basicVatRateVat,
                    FirstReducedVatRateTaxBase = firstReducedVatRateTaxBase,
                    FirstReducedVatRateVat = firstReducedVatRateVat,
                    SecondReducedVatRateTaxBase = secondReducedVatRateTaxBase,
                    SecondReducedVatRateVat = secondReducedVatRateVat,
                    ZeroReducedVatRate = zeroReducedVatRate,
                    ExchangeRate = pdfInvoice.ExchangeRate,
                    ExchangeRateQuantity = pdfInvoice.ExchangeRateQuantity,
                    DeliveryCompanyName = pdfInvoice.NazevKonPrij,
                    DeliveryStreet = pdfInvoice.UliceKonPrij,
                    DeliveryZIP = pdfInvoice.PscKonPrij,
                    DeliveryCity = pdfInvoice.MestoKonPrij
                };
            }

            // This is also reached when document is null, because the type pattern does not match
            // null.
            return null;
        }
    }
}
