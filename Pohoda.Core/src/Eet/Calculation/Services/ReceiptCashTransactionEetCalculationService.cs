/*
 * Computes EET amounts for receipt cash transactions. A transaction whose items reference no
 * invoice or advance invoice goes through the base item-based sum. Otherwise the code loads the
 * liquidations and liquidated documents through IoC-resolved entity services. It computes each
 * document's item-based amounts, scales them by the share actually paid and adjusts for advance
 * deductions, then adds them field by field. The part of the transaction total not covered by its
 * items is added to the sale total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Eet.Calculation.Services;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Eet.Calculation.Services
{
    /// <summary>
    /// ComputeEetAmounts is overridden so that this class's own items are summed only when nothing
    /// on the transaction is liquidated.
    /// </summary>
    public class ReceiptCashTransactionEetCalculationService
        : DocumentEetCalculationServiceBase<ReceiptCashTransaction, Pohoda.Core.DataModels.DocumentItems.ReceiptCashTransactionItem>
    {
        public override Task<DocumentEetAmounts> ComputeEetAmounts(
            ReceiptCashTransaction receiptCashTransaction) =>
            ComputeCashTransactionEetAmounts(receiptCashTransaction);

        /// <summary>
        /// Keeps only documents implementing IEetDataSupportDocument for which one of three holds:
        /// they have no creating client id, they were created by a client other than the ClientId
        /// constant checked here, or their EET status is DoNotEnter, DoNotSend or Waiting.
        /// </summary>
        public IEnumerable<IEetDataSupportDocument> RetainLiquidatedDocumentsSentToEet(IEnumerable<IDocumentWithLiquidations> documents)
            => documents.OfType<IEetDataSupportDocument>()
                .Where(d => d.CreatedByClientId == null
                    || d.CreatedByClientId != ClientId.VelsaraPohoda
                    || d.EetStatus.In(DocumentEetStatusEnum.DoNotEnter,
                        DocumentEetStatusEnum.DoNotSend,
                        DocumentEetStatusEnum.Waiting));

        private async Task<DocumentEetAmounts> ComputeCashTransactionEetAmounts(
            ReceiptCashTransaction cashTransaction)
        {
            // These two queries only decide which path to take; the liquidation path reads
            // different id properties to load the liquidations.
            var invoiceLiquidationIds = cashTransaction.Items.Select(i => i.InvoiceGuid).WhereNotNull();
            var advanceInvoiceIds = cashTransaction.Items.Select(i => i.AdvanceInvoiceGuid).WhereNotNull();

            // When no item carries an InvoiceGuid or AdvanceInvoiceGuid, the transaction's own
            // items are summed, and zero amounts are not converted to null on this path.
            if (!invoiceLiquidationIds.Concat(advanceInvoiceIds).Any())
            {
                return ComputeCashTransactionWithNoLiquidationEetAmounts(cashTransaction);
            }

            return await ComputeCashTransactionWithLiquidationEetAmounts(
                cashTransaction);
        }

        private DocumentEetAmounts ComputeCashTransactionWithNoLiquidationEetAmounts(
            ReceiptCashTransaction cashTransaction) =>
            ComputeEetSumsFromItems(cashTransaction);

        private async Task<DocumentEetAmounts> ComputeCashTransactionWithLiquidationEetAmounts(
            ReceiptCashTransaction cashTransaction)
        {
            var invoiceLiquidationIds = cashTransaction.Items.Select(i => i.InvoiceLiquidationGuid).WhereNotNull().ToList();
            var advanceInvoiceLiquidationIds = cashTransaction.Items.Select(i => i.AdvanceInvoiceLiquidationGuid).WhereNotNull().ToList();
            // Issued-invoice and advance-invoice liquidations are loaded one after the other, each
            // by the ids found on the transaction items.
            var invoiceLiquidations = await Mvx.IoCProvider
                .Resolve<IssuedInvoiceLiquidationService>()
                .GetEntityListAsync(invoiceLiquidationIds);
            var advanceInvoiceLiquidations = await Mvx.IoCProvider
                .Resolve<AdvanceInvoiceLiquidationService>()
                .GetEntityListAsync(advanceInvoiceLiquidationIds);
            // Both lists are cast to ILiquidation and merged so that each liquidated document can
            // be matched by InvoiceGuid in a single lookup.
            var liquidations = invoiceLiquidations.Cast<ILiquidation>()
                .Concat(advanceInvoiceLiquidations).ToList();

            var liquidatedDocuments = await Mvx.IoCProvider
                .Resolve<ReceiptCashTransactionService>()
                .LoadLiquidatedDocumentsAsync(cashTransaction);

            var liquidatedDocumentsRelevantForEet = RetainLiquidatedDocumentsSentToEet(liquidatedDocuments);

            var transactionItemAmounts = liquidatedDocumentsRelevantForEet.Select(
                liquidatedDocument =>
                {
                    // Sums the Amount of every loaded liquidation whose InvoiceGuid matches this
                    // document, skipping null amounts; with no match the sum is 0.
                    var liquidationAmountSum = liquidations
                        .Where(l => l.InvoiceGuid == liquidatedDocument.Guid)
                        .Select(l => l.Amount as decimal?)
                        .WhereNotNull().Sum();

                    // The coefficient scales the document's amounts to the share that is
                    // liquidated. For example, 500 liquidated of a 1000 total gives 0.5, while a
                    // full payment leaves it at 1.
                    var coefficient = 1.0m;
                    if (liquidationAmountSum != liquidatedDocument.TotalPriceWithVAT)
                    {
                        var liquidationsCoefficient = liquidationAmountSum / liquidatedDocument.TotalPriceWithVAT;
                        coefficient *= liquidationsCoefficient;
                    }

                    // For an issued invoice with advance-deduction items, the coefficient also
                    // grows by total divided by (total minus the deduction items' Price plus
                    // PriceVAT). For example, a 800 total with deduction items summing -200 gives
                    // 800 / 1000 = 0.8.
                    if (liquidatedDocument is IssuedInvoice issuedInvoice)
                    {
                        var itemsWithDeduction = RetainItemsWithDeduction(issuedInvoice.Items).ToList();
                        if (itemsWithDeduction.Any())
                        {
                            var subsequentDrawingAmounts = liquidatedDocument.TotalPriceWithVAT
                                                           - itemsWithDeduction.Sum(i => i.Price + i.PriceVAT);
                            var subsequentDrawingCoefficient = liquidatedDocument.TotalPriceWithVAT
                                                               / subsequentDrawingAmounts;
                            coefficient *= subsequentDrawingCoefficient;
                        }
                    }

                    var liquidatedDocumentEetAmounts =
                        GetDocumentEetAmountsFromLiquidatedDocument(liquidatedDocument);

                    // After ApplyCoefficient has run, SaleTotalAmount is set afresh to the
                    // liquidated sum plus the document's subsequent-drawing amount as it stands at
                    // that point.
                    liquidatedDocumentEetAmounts.ApplyCoefficient(coefficient);
                    liquidatedDocumentEetAmounts.SaleTotalAmount = liquidationAmountSum
                                                                   + liquidatedDocumentEetAmounts
                                                                       .SubsequentDrawingOrSettlementPaymentsTotalAmount
                                                                       .GetValueOrDefault();

                    return liquidatedDocumentEetAmounts;
                }).ToList();

            // Whatever part of the transaction total its items' Price plus PriceVAT does not cover
            // counts as subsequent drawings. For example, a 1000 total with items summing 900 adds
            // 100 to SaleTotalAmount.
            var cashTransactionItemAmountsSum = cashTransaction.Items
                .Sum(item => item.Price + item.PriceVAT);
            var subsequentDrawingsTotalAmount = cashTransaction.TotalPriceWithVAT - cashTransactionItemAmountsSum;

            // Every other field is the field-by-field total of the per-document amounts.
            var eetAmounts = new DocumentEetAmounts
            {
                SaleTotalAmount = transactionItemAmounts.Select(a => a.SaleTotalAmount).Sum()
                                  + subsequentDrawingsTotalAmount,
                BasicVatRateTotalTaxBase = transactionItemAmounts.Select(a => a.BasicVatRateTotalTaxBase).Sum(),
                BasicVatRateTotalVat = transactionItemAmounts.Select(a => a.BasicVatRateTotalVat).Sum(),
                FirstReducedVatRateTotalTaxBase = transactionItemAmounts.Select(a => a.FirstReducedVatRateTotalTaxBase).Sum(),
                FirstReducedVatRateTotalVat = transactionItemAmounts.Select(a => a.FirstReducedVatRateTotalVat).Sum(),
                SecondReducedVatRateTotalTaxBase = transactionItemAmounts.Select(a => a.SecondReducedVatRateTotalTaxBase).Sum(),
                SecondReducedVatRateTotalVat = transactionItemAmounts.Select(a => a.SecondReducedVatRateTotalVat).Sum(),
                TaxFreeTaxBaseTotalAmount = transactionItemAmounts.Select(a => a.TaxFreeTaxBaseTotalAmount).Sum(),
                UsedGoodsSaleWithBasicVatRateTotalAmount = transactionItemAmounts.Select(a => a.UsedGoodsSaleWithBasicVatRateTotalAmount).Sum(),
                UsedGoodsSaleWithFirstReducedVatRateTotalAmount = transactionItemAmounts.Select(a => a.UsedGoodsSaleWithFirstReducedVatRateTotalAmount).Sum(),
                UsedGoodsSaleWithSecondReducedVatRateTotalAmount = transactionItemAmounts.Select(a => a.UsedGoodsSaleWithSecondReducedVatRateTotalAmount).Sum(),
                IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount = transactionItemAmounts.Select(a => a.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount).Sum(),
                SubsequentDrawingOrSettlementPaymentsTotalAmount = transactionItemAmounts.Select(a => a.SubsequentDrawingOrSettlementPaymentsTotalAmount).Sum(),
                TravelServiceTotalAmount = transactionItemAmounts.Select(a => a.TravelServiceTotalAmount).Sum()
            };
            // Zero partial totals are turned into null here, but SaleTotalAmount is left
            // unchanged.
            ConvertZeroEetPartialAmountsToNull(eetAmounts);

            return eetAmounts;
        }

        /// <summary>
        /// Only IssuedInvoice and AdvanceInvoice are handled, each by the calculation service
        /// registered for its type; any other document type throws NotImplementedException naming
        /// that type.
        /// </summary>
        private DocumentEetAmounts GetDocumentEetAmountsFromLiquidatedDocument(IEetDataSupportDocument document)
        {
            if (document is IssuedInvoice issuedInvoice)
            {
                return Mvx.IoCProvider
                    .Resolve<IDocumentEetCalculationService<IssuedInvoice>>()
                    .ComputeEetSumsFromItems(issuedInvoice);
            }

            if (document is AdvanceInvoice advanceInvoice)
            {
                return Mvx.IoCProvider
                    .Resolve<IDocumentEetCalculationService<AdvanceInvoice>>()
                    .ComputeEetSumsFromItems(advanceInvoice);
            }

            throw new System.NotImplementedException("Liquidated document of unknown type: " + document.GetType().FullName);
        }

        /// <summary>
        /// Must be kept in sync with logic in <see cref="InvoiceEetCalculationService.FilterRelevantDocumentItems"/>
        /// </summary>
        private IEnumerable<IssuedInvoiceItem> RetainItemsWithDeduction(
            IEnumerable<IssuedInvoiceItem> items) =>
            items.Where(i => i.AdvanceInvoiceGuid.HasValue
                             && i.Transferred
                                 .In(
                                     TransferTypeEnum.LiquidationFromAdvanceInvoice,
                                     TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument,
                                     TransferTypeEnum.Rounding));
    }
}
