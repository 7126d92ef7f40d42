/*
 * Computes the EET amounts for a cash transaction. When no item references an invoice or an
 * advance invoice, the sums come straight from the transaction's own items. Otherwise the
 * referenced liquidations and the liquidated documents are loaded through services resolved from
 * the MvvmCross IoC container. The item sums of each retained document are scaled by the share
 * paid and by a correction for deduction items, then added up per field, and any part of the
 * transaction total not covered by its items is added to the sale total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.EntityService.Services.Documents;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Eet.Calculation.Services
{
	public class CashTransactionEetCalculationService : DocumentEetCalculationServiceBase<CashTransaction, CashTransactionItem>
	{
		public override Task<DocumentEetAmounts> ComputeEetAmounts(CashTransaction cashTransaction) => ComputeCashTransactionEetAmounts(cashTransaction);

		public IEnumerable<IEetDataSupportDocument> RetainLiquidatedDocumentsSentToEet(IEnumerable<Pohoda.Core.DataModels.IDocumentWithLiquidations> documents)
		{
			// Keeps documents whose CreatedByClientId is not ClientId.VelsaraPohoda regardless of
			// status, and the others only while their EetStatus is DoNotEnter, DoNotSend or
			// Waiting; documents not implementing IEetDataSupportDocument are dropped.
			return documents.OfType<IEetDataSupportDocument>().Where(d => d.CreatedByClientId != ClientId.VelsaraPohoda || d.EetStatus.In(DocumentEetStatusEnum.DoNotEnter, DocumentEetStatusEnum.DoNotSend, DocumentEetStatusEnum.Waiting));
		}

		private async Task<DocumentEetAmounts> ComputeCashTransactionEetAmounts(CashTransaction cashTransaction)
		{
			var invoiceGuids = cashTransaction.Items.Select(i => i.InvoiceGuid).WhereNotNull();
			var advanceInvoiceGuids = cashTransaction.Items.Select(i => i.AdvanceInvoiceGuid).WhereNotNull();

			// True when no item links to an invoice or an advance invoice, e.g. every item has
			// null InvoiceGuid and AdvanceInvoiceGuid; only then are the transaction's own items
			// summed.
			var paymentToAnotherDocument = !invoiceGuids.Concat(advanceInvoiceGuids).Any();
			if (paymentToAnotherDocument)
			{
				return ComputeCashTransactionWithNoLiquidationEetAmounts(cashTransaction);
			}

			return await ComputeCashTransactionWithLiquidationEetAmounts(cashTransaction);
		}

		private DocumentEetAmounts ComputeCashTransactionWithNoLiquidationEetAmounts(CashTransaction cashTransaction)
		{
			return ComputeEetSumsFromItems(cashTransaction);
		}

		private async Task<DocumentEetAmounts> ComputeCashTransactionWithLiquidationEetAmounts(CashTransaction cashTransaction)
		{
			var invoiceLiquidationGuids = cashTransaction.Items.Select(i => i.InvoiceLiquidationGuid).WhereNotNull().ToList();
			var advanceInvoiceLiquidationIds = cashTransaction.Items.Select(i => i.AdvanceInvoiceLiquidationGuid).WhereNotNull().ToList();

			var invoiceLiquidations = await Mvx.IoCProvider.Resolve<InvoiceLiquidationService>().GetEntityListAsync(invoiceLiquidationGuids);
			var advanceInvoiceLiquidations = await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>().GetEntityListAsync(advanceInvoiceLiquidationIds);
			// Merging both liquidation kinds into one ILiquidation list lets each liquidated
			// document collect its paid amounts by InvoiceGuid, whatever the kind.
			var liquidations = invoiceLiquidations.Cast<ILiquidation>().Concat(advanceInvoiceLiquidations).ToList();

			var liquidatedDocuments = await Mvx.IoCProvider.Resolve<CashTransactionService>().LoadLiquidatedDocumentsAsync(cashTransaction);
			var liquidatedDocumentAmounts = RetainLiquidatedDocumentsSentToEet(liquidatedDocuments)
				.Select(liquidatedDocument =>
				{
					// Sums the Amount of every liquidation pointing at this document, so several
					// partial payments within the same transaction add up here.
					var liquidatedDocumentAmount = liquidations.Where(l => l.InvoiceGuid == liquidatedDocument.Guid).Select(l => l.Amount).WhereNotNull().Sum();

					decimal coefficient = 1m;

					// Scales by the paid share: paying 500 of a 2,000 total gives a coefficient of
					// 0.25, while a full payment leaves it at 1.
					if (liquidatedDocumentAmount != liquidatedDocument.TotalPriceWithVAT)
					{
						var coefficientFromTotalPrice = liquidatedDocumentAmount / liquidatedDocument.TotalPriceWithVAT;
						coefficient *= coefficientFromTotalPrice;
					}

					if (liquidatedDocument is Invoice invoice)
					{
						var itemsWithDeduction = RetainItemsWithDeduction(invoice.Items).ToList();

						if (itemsWithDeduction.Any())
						{
							// Worked example: a total of 800 with deduction items summing to -200
							// gives 800 / (800 - -200) = 0.8, which is multiplied into the
							// paid-share coefficient.
							var totalPriceWithItemsWithoutDeduction = liquidatedDocument.TotalPriceWithVAT - itemsWithDeduction.Sum(i => i.Price + i.PriceVAT);
							var coefficientFromItems = liquidatedDocument.TotalPriceWithVAT / totalPriceWithItemsWithoutDeduction;
							coefficient *= coefficientFromItems;
						}
					}

					// The document-specific service computes the item-based sums, and
					// ApplyCoefficient then applies the combined coefficient to them.
					var documentEetAmountsFromLiquidatedDocument = GetDocumentEetAmountsFromLiquidatedDocument(liquidatedDocument);
					documentEetAmountsFromLiquidatedDocument.ApplyCoefficient(coefficient);

					// Applying coefficient can cause inexact match of total price and partial totals. Therefore, the sale total amount will be replaced with the computed value.
					documentEetAmountsFromLiquidatedDocument.SaleTotalAmount = liquidatedDocumentAmount + (documentEetAmountsFromLiquidatedDocument.SubsequentDrawingOrSettlementPaymentsTotalAmount ?? 0m);

					return documentEetAmountsFromLiquidatedDocument;
				})
				.ToList();

			// Advance invoices can be issued without VAT (with zero VAT rate).
			var cashTransactionItemsTotalPrice = cashTransaction.Items.Sum(i => i.Price + i.PriceVAT);
			// The part of the transaction total not covered by its items, e.g. a total of 1,000
			// with items summing to 950 leaves 50, which is added only to the sale total and to no
			// VAT bucket.
			var remainingPrice = cashTransaction.TotalPriceWithVAT - cashTransactionItemsTotalPrice;

			// Each partial total adds up the matching field across all retained liquidated
			// documents, so a field absent from every document sums to zero.
			var documentEetAmounts = new DocumentEetAmounts
			{
				SaleTotalAmount = liquidatedDocumentAmounts.Select(a => a.SaleTotalAmount).Sum() + remainingPrice,
				BasicVatRateTotalTaxBase = liquidatedDocumentAmounts.Select(a => a.BasicVatRateTotalTaxBase).Sum(),
				BasicVatRateTotalVat = liquidatedDocumentAmounts.Select(a => a.BasicVatRateTotalVat).Sum(),
				FirstReducedVatRateTotalTaxBase = liquidatedDocumentAmounts.Select(a => a.FirstReducedVatRateTotalTaxBase).Sum(),
				FirstReducedVatRateTotalVat = liquidatedDocumentAmounts.Select(a => a.FirstReducedVatRateTotalVat).Sum(),
				SecondReducedVatRateTotalTaxBase = liquidatedDocumentAmounts.Select(a => a.SecondReducedVatRateTotalTaxBase).Sum(),
				SecondReducedVatRateTotalVat = liquidatedDocumentAmounts.Select(a => a.SecondReducedVatRateTotalVat).Sum(),
				TaxFreeTaxBaseTotalAmount = liquidatedDocumentAmounts.Select(a => a.TaxFreeTaxBaseTotalAmount).Sum(),
				UsedGoodsSaleWithBasicVatRateTotalAmount = liquidatedDocumentAmounts.Select(a => a.UsedGoodsSaleWithBasicVatRateTotalAmount).Sum(),
				UsedGoodsSaleWithFirstReducedVatRateTotalAmount = liquidatedDocumentAmounts.Select(a => a.UsedGoodsSaleWithFirstReducedVatRateTotalAmount).Sum(),
				UsedGoodsSaleWithSecondReducedVatRateTotalAmount = liquidatedDocumentAmounts.Select(a => a.UsedGoodsSaleWithSecondReducedVatRateTotalAmount).Sum(),
				IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount = liquidatedDocumentAmounts.Select(a => a.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount).Sum(),
				SubsequentDrawingOrSettlementPaymentsTotalAmount = liquidatedDocumentAmounts.Select(a => a.SubsequentDrawingOrSettlementPaymentsTotalAmount).Sum(),
				TravelServiceTotalAmount = liquidatedDocumentAmounts.Select(a => a.TravelServiceTotalAmount).Sum(),
			};

			// Runs last, so it sees the summed partial totals rather than the amounts of each
			// document.
			ConvertZeroEetPartialAmountsToNull(documentEetAmounts);
			return documentEetAmounts;
		}

		private DocumentEetAmounts GetDocumentEetAmountsFromLiquidatedDocument(IEetDataSupportDocument document)
		{
			switch (document)
			{
				// Only invoices and advance invoices are handled; each delegates to the
				// calculation service registered for its own document type.
				case Invoice invoice:
					return Mvx.IoCProvider.Resolve<IDocumentEetCalculationService<Invoice>>().ComputeEetSumsFromItems(invoice);
				case AdvanceInvoice advanceInvoice:
					return Mvx.IoCProvider.Resolve<IDocumentEetCalculationService<AdvanceInvoice>>().ComputeEetSumsFromItems(advanceInvoice);
				default:
					throw new NotImplementedException("Liquidated document of unknown type: " + document.GetType().FullName);
			}
		}

		private IEnumerable<InvoiceItem> RetainItemsWithDeduction(IEnumerable<InvoiceItem> items)
		{
			// An invoice item counts as a deduction for the coefficient only if it references an
			// advance invoice and was transferred as an advance-invoice liquidation, an advance
			// tax-document liquidation or a rounding.
			return items.Where(i => i.AdvanceInvoiceGuid != null && i.Transferred.In(
				Pohoda.Core.DataModels.Enums.TransferTypeEnum.LiquidationFromAdvanceInvoice,
				Pohoda.Core.DataModels.Enums.TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument,
				Pohoda.Core.DataModels.Enums.TransferTypeEnum.Rounding
			));
		}
	}
}
