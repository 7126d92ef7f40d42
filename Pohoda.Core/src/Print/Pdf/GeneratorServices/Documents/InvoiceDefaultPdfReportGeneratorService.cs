/*
 * Supplies the invoice parts of the default document PDF: the title format string, a QR-code check
 * after base validation, and the amount still to pay.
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
    public class InvoiceDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<Invoice, InvoiceItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<Invoice> report)
        {
            return SharedStrings.InvoiceNumberOf;
        }

        protected override async Task<CommonOperationResult> Validate(PrintSet printSet)
        {
            // The QR code is validated only after base validation succeeds; otherwise the base
            // failure is returned.
            CommonOperationResult validationResult = await base.Validate(printSet);

            return validationResult.IsOk ? await ValidateQrCode(printSet) : validationResult;
        }

        /// <summary>
        /// Computes the document total minus the liquidated sum in the matching currency. For
        /// example, a home-currency total with VAT of 1210 with 210 liquidated gives 1000 to pay.
        /// </summary>
        protected override async Task<decimal> CalculateAmountToPay(DefaultDocumentPdfReport<Invoice> document)
        {
            var liquidationSums = await
                Mvx.IoCProvider.Resolve<InvoiceLiquidationService>()
                    .GetDocumentLiquidationSumsAsync(document.Data.Guid);

            return document.Data.IsDocumentInForeignCurrency
                ? document.Data.TotalPriceInForeignCurrency - liquidationSums.LiquidatedAmountInForeignCurrency
                : document.Data.TotalPriceWithVAT - liquidationSums.LiquidatedAmountInHomeCurrency;
        }
    }
}
