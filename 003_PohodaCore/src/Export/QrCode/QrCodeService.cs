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
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class QrCodeService
    {
        /// <summary>
        /// Builds payment QR data only for documents that carry liquidations; any other document
        /// yields null and callers must handle that.
        /// </summary>
        public QrCodeInitData CreateQrCodeInitData(PdfInvoice pdfInovice, PdfAdditionalData additionalData, IDocument document)
        {
            if (document is IDocumentWithLiquidations documentWithLiquidations)
            {
                // Only tax base and VAT are needed per rate; the third output is discarded.
                pdfInovice.GetPricesByRateVat(VatSortTypeEnum.BaseVatRate, out string basicVatRateTaxBase, out string basicVatRateVat, out _);
                pdfInovice.GetPricesByRateVat(VatSortTypeEnum.CutVatRate, out string firstReducedVatRateTaxBase, out string firstReducedVatRateVat, out _);

                IDateTimeService dateTimeService = Mvx.IoCProvider.Resolve<IDateTimeService>();
                string secondReducedVatRateTaxBase = null;
                string secondReducedVatRateVat = null;
                // The second reduced rate is read only in the Czech locale; elsewhere its base and
                // VAT stay null in the QR data.
                if (ApplicationLocale.IsCzech)
                {
                    pdfInovice.GetPricesByRateVat(VatSortTypeEnum.CutVatRate2, out secondReducedVatRateTaxBase, out secondReducedVatRateVat, out var _);
                }
                // For the zero rate only the tax base is taken, since there is no VAT to report.
                pdfInovice.GetPricesByRateVat(VatSortTypeEnum.ZeroVatRate, out string zeroReducedVatRate, out _, out _);

                return new QrCodeInitData
                {
                    PaymentTypeCode = (Velsara.QrCode.Constants.PaymentType)additionalData.PaymentTypeCode,
                    IsQrCodeGeneratingEnabledForPdf = pdfInovice.IsQrCodeGeneratingEnabledForPdf,
                    IsDocumentInForeignCurrency = pdfInovice.IsInForeignCurrency,
                    IBAN = pdfInovice.IBAN,
                    SWIFT = pdfInovice.SWIFT,
                    AmountToPay = additionalData.AmountToPay,
                    ForeignCurrencyCode = pdfInovice.ForeignCurrencyCode,
                    DateDue = dateTimeService.Now,
                    SymVar = pdfInovice.VarSymb,
                    SymSpec = pdfInovice.SpecificSymb,
                    SymConst = pdfInovice.KonstSymb,
                    CompanyName = pdfInovice.NazevFirmy,
                    CompanyFullName = pdfInovice.CompanyFullName,
                    DocumentNumber = pdfInovice.CisloDokladu,
                    Date = pdfInovice.DatVystav,
                    ReverseChargeType = (Velsara.QrCode.Constants.ReverseChargeType)pdfInovice.ReverseChargeType,
                    DocumentTypeParsed = pdfInovice.DocumentTypeParsed,
                    IsDocumentContainsAdvanceInvoiceReference = pdfInovice.IsDocumentContainsAdvanceInvoiceReference,
                    Text = pdfInovice.Poznamka,
                    NumberOrder = pdfInovice.CisloObjednavky,
                    BussinesPartnerDIC = pdfInovice.DicOdberatel,
                    BussinesPartnerIC = pdfInovice.IcOdberatel,
                    CompanyIC = pdfInovice.IC,
                    CompanyDIC = pdfInovice.DIC,
                    DateTax = pdfInovice.DatUskutecneni,
                    BasicVatRateTaxBase = basicVatRateTaxBase,
                    BasicVatRateVat = basicVatRateVat,
                    FirstReducedVatRateTaxBase = firstReducedVatRateTaxBase,
                    FirstReducedVatRateVat = firstReducedVatRateVat,
                    SecondReducedVatRateTaxBase = secondReducedVatRateTaxBase,
                    SecondReducedVatRateVat = secondReducedVatRateVat,
                    ZeroReducedVatRate = zeroReducedVatRate,
                    ExchangeRate = pdfInovice.ExchangeRate,
                    ExchangeRateQuantity = pdfInovice.ExchangeRateQuantity,
                    DeliveryCompanyName = pdfInovice.NazevKonPrij,
                    DeliveryStreet = pdfInovice.UliceKonPrij,
                    DeliveryZIP = pdfInovice.PscKonPrij,
                    DeliveryCity = pdfInovice.MestoKonPrij
                };
            }

            return null;
        }
    }
}
