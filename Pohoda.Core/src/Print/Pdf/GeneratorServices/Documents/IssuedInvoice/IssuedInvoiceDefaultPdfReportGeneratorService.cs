/*
 * Prints default reports for issued invoices and, through a generic base, for other issued-invoice
 * document types. Both classes compute the amount to pay from liquidation sums fetched by the
 * document Guid, choosing foreign or home currency totals by the document's currency flag. The
 * concrete invoice class also adds the advance invoice deductions to that amount, and it runs a QR
 * code check after base validation succeeds.
 */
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
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedInvoice
{
    public class IssuedInvoiceDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<
        DataModels.Documents.IssuedInvoice, IssuedInvoiceItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<DataModels.Documents.IssuedInvoice> report)
        {
            return SharedStrings.InvoiceNumberOf;
        }

        protected override async Task<CommonOperationResult> Validate(PrintSet printSet)
        {
            var validationResults = await base.Validate(printSet);
            // A failed base validation is returned unchanged, so the QR code check runs only on a
            // print set that passed the base checks.
            if (!validationResults.IsOk)
            {
                return validationResults;
            }

            return await ValidateQrCode(printSet);
        }

        protected override async Task<decimal> CalculateAmountToPay(DefaultDocumentPdfReport<DataModels.Documents.IssuedInvoice> document)
        {
            DocumentLiquidationSums sums = await Mvx.IoCProvider.Resolve<IssuedInvoiceLiquidationService>()
                .GetDocumentLiquidationSumsAsync(document.Data.Guid);

            // The advance invoice deduction prices are added after the liquidations are
            // subtracted; for example, a total of 1000 with 200 liquidated, a tax deduction of 100
            // and a non-tax deduction of 50 gives 950.
            return document.Data.IsDocumentInForeignCurrency
                ? document.Data.TotalPriceInForeignCurrency - sums.LiquidatedAmountInForeignCurrency +
                  document.Data.TaxAdvanceInvoiceDeductionPriceInForeignCurrency +
                  document.Data.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency
                : document.Data.TotalPriceWithVAT - sums.LiquidatedAmountInHomeCurrency +
                  document.Data.TaxAdvanceInvoiceDeductionPrice +
                  document.Data.NonTaxAdvanceInvoiceDeductionPrice;
        }
    }


    /// <summary>
    /// Generic base for issued-invoice document types whose liquidations are of type TLiquidation;
    /// the liquidation service is chosen by that type parameter.
    /// </summary>
    public abstract class
        IssuedInvoiceDefaultPdfReportGeneratorServiceBase<TDocument, TDocumentItem, TLiquidation> :
            DocumentDefaultPdfReportGeneratorServiceBase<TDocument, TDocumentItem>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        protected override async Task<decimal> CalculateAmountToPay(DefaultDocumentPdfReport<TDocument> document)
        {
            // The service is resolved from the MvvmCross container as IDocumentLiquidationService
            // of TLiquidation, so each liquidation type used needs a registration there.
            DocumentLiquidationSums sums = await Mvx.IoCProvider
                .Resolve<IDocumentLiquidationService<TLiquidation>>()
                .GetDocumentLiquidationSumsAsync(document.Data.Guid);

            // No advance deductions are added here: a total of 1000 with 400 liquidated gives 600.
            return document.Data.IsDocumentInForeignCurrency
                ? document.Data.TotalPriceInForeignCurrency - sums.LiquidatedAmountInForeignCurrency
                : document.Data.TotalPriceWithVAT - sums.LiquidatedAmountInHomeCurrency;
        }
    }
}
