/*
 * Prints the default advance invoice report by giving the shared document report base three
 * things: a title format, the amount still to pay and an extra validation step. The amount to pay
 * comes from liquidation sums looked up by the document Guid. Validation adds a QR code check once
 * the base checks pass.
 */
using System.Runtime.InteropServices;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Velsara.Common.Util;
using Velsara.Pdf.PDF;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<
        DataModels.Documents.AdvanceInvoice, AdvanceInvoiceItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<DataModels.Documents.AdvanceInvoice> report)
        {
            return SharedStrings.AdvanceInvoiceNumberOf;
        }

        protected override async Task<decimal> CalculateAmountToPay(DefaultDocumentPdfReport<DataModels.Documents.AdvanceInvoice> document)
        {
            // The liquidation service is resolved from the MvvmCross container on each call and
            // returns the sums already liquidated against this document.
            DocumentLiquidationSums sums = await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>()
                .GetDocumentLiquidationSumsAsync(document.Data.Guid);
            // Foreign-currency documents use the foreign-currency totals and the rest use
            // home-currency totals; for example, a total of 1000 with 300 liquidated gives 700 to
            // pay.
            return document.Data.IsDocumentInForeignCurrency
                ? document.Data.TotalPriceInForeignCurrency - sums.LiquidatedAmountInForeignCurrency
                : document.Data.TotalPriceWithVAT - sums.LiquidatedAmountInHomeCurrency;
        }

        protected override async Task<CommonOperationResult> Validate(PrintSet printSet)
        {
            var validationResults = await base.Validate(printSet);
            // If base validation fails, its result is returned as is and the QR code check is
            // skipped.
            if (!validationResults.IsOk)
            {
                return validationResults;
            }

            return await ValidateQrCode(printSet);
        }
    }
}
