/*
 * Supplies the advance-invoice parts of the default document PDF: the title format string, the
 * amount still to pay after liquidations, and a QR-code check that runs after base validation.
 */
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Util;
using Velsara.Common.Util;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents
{
    public class AdvanceInvoiceDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<DataModels.Documents.AdvanceInvoice, AdvanceInvoiceItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<DataModels.Documents.AdvanceInvoice> report)
        {
            return SharedStrings.AdvanceInvoiceNumberOf;
        }

        /// <summary>
        /// Subtracts the amount already covered by liquidation from the document total, in the
        /// document's own currency. For example, a foreign total of 1000 with 400 liquidated in
        /// foreign currency gives 600. A home-currency document uses the VAT-inclusive total and
        /// the home-currency liquidated sum instead.
        /// </summary>
        protected override async Task<decimal> CalculateAmountToPay(
            DefaultDocumentPdfReport<DataModels.Documents.AdvanceInvoice> document)
        {
            var liquidationSums = await
                Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>()
                    .GetDocumentLiquidationSumsAsync(document.Data.Guid);

            return document.Data.IsDocumentInForeignCurrency
                ? document.Data.TotalPriceInForeignCurrency - liquidationSums.LiquidatedAmountInForeignCurrency
                : document.Data.TotalPriceWithVAT - liquidationSums.LiquidatedAmountInHomeCurrency;
        }

        protected override async Task<CommonOperationResult> Validate(PrintSet printSet)
        {
            // The QR code is checked only when base validation passes; a failed base result is
            // returned unchanged.
            CommonOperationResult validationResult = await base.Validate(printSet);

            return validationResult.IsOk ? await ValidateQrCode(printSet) : validationResult;
        }
    }
}
