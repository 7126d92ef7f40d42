/*
 * Builds the invoice-specific parts of an ISDOC document from an Invoice by overriding hooks of
 * AccountableIsdocService. LoadAdditionalData fetches the linked received orders, advance invoices
 * and invoice liquidations into instance fields, and the fill methods then read them. Order
 * references and per-line order links come from the received orders, non-taxed deposits from the
 * advance invoices, and the payable amount from the liquidations. Items transferred as
 * advance-invoice liquidations are kept out of the invoice lines and the base totals. They feed
 * the already-claimed and paid-deposit amounts instead. For foreign-currency invoices each amount
 * is also given in the document currency, with its Specified flag set.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using SQLite;
using Velsara.Calculations.Constants;
using Velsara.Common.Extensions;
using Velsara.Isdoc.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Isdoc
{
    public class InvoiceIsdocService : AccountableIsdocService<Invoice, InvoiceItem>
    {
        #region Private fields

        /// <summary>
        /// Objednávky
        /// </summary>
        private List<ReceivedOrder> receivedOrders;
        /// <summary>
        /// Zálohové faktury
        /// </summary>
        private List<AdvanceInvoice> advanceInvoices;
        /// <summary>
        /// Úhrady faktur (vyúčtování záloh)
        /// </summary>
        private List<InvoiceLiquidation> invoiceLiquidations;

        #endregion

        /// <summary>
        /// Fills the three private lists that FillOrderReferences, FillNonTaxedDeposits,
        /// FillLegalMonetaryTotal, GetInvoiceLineType and GetPaidAmount read, so it must finish
        /// before any of them runs for the same invoice. The base data is awaited first, then each
        /// loader in turn.
        /// </summary>
        protected async override Task LoadAdditionalData(Invoice invoice)
        {
            await base.LoadAdditionalData(invoice);
            await LoadReceivedOrders(invoice);
            await LoadAdvanceInvoices(invoice);
            await LoadLiquidations(invoice);
        }

        /// <summary>
        /// TaxPointDate is set only when the invoice has a tax date. Otherwise
        /// TaxPointDateSpecified stays unset, and under the XmlSerializer Specified convention the
        /// element is then left out of the output.
        /// </summary>
        protected override void FillHeader(Invoice invoice, IsdocInvoice isdocInvoice)
        {
            base.FillHeader(invoice, isdocInvoice);

            if (invoice.DateTax.HasValue)
            {
                isdocInvoice.TaxPointDate = invoice.DateTax.Value;
                isdocInvoice.TaxPointDateSpecified = true;
            }
        }

        /// <summary>
        /// With no item linked to a received order, only the header order number is used, with id
        /// 1, and nothing is written when that is empty. Otherwise each loaded received order gets
        /// ids 1..n and the header number, if any, gets n+1. For example, two orders plus a header
        /// number give ids "1", "2" and "3".
        /// </summary>
        protected override void FillOrderReferences(Invoice invoice, IsdocInvoice isdocInvoice)
        {
            if (!invoice.Items.Where(x => x.ReceivedOrderItemGuid.HasValue).Any())
            {
                if (invoice.NumberOrder.IsNullOrEmpty())
                {
                    return;
                }
                // použijeme číslo objednávky z hlavičky dokumentu
                var orderReferenceType = GetOrderReferenceTypeFromDocumentHeader(invoice, 1);
                isdocInvoice.OrderReferences = new OrderReferenceType[] { orderReferenceType };
                return;
            }

            int orderReferenceId = 1;
            var orderReferences = new List<OrderReferenceType>();

            // The receivedOrders list is filled by LoadReceivedOrders under the same condition
            // checked above, namely at least one item with a ReceivedOrderItemGuid.
            foreach (var receivedOrder in receivedOrders)
            {
                orderReferences.Add(GetOrderReferenceType(receivedOrder.DocumentNumber, receivedOrder.Date, orderReferenceId));
                orderReferenceId++;
            }

            if (!invoice.NumberOrder.IsNullOrEmpty())
            {
                orderReferences.Add(GetOrderReferenceTypeFromDocumentHeader(invoice, orderReferenceId));
            }

            isdocInvoice.OrderReferences = orderReferences.ToArray();
        }

        /// <summary>
        /// Deposits are written only when some item references an advance invoice, which is the
        /// same condition under which LoadAdvanceInvoices filled advanceInvoices. Each loaded
        /// advance invoice becomes one deposit whose amount is its total including VAT.
        /// </summary>
        protected override void FillNonTaxedDeposits(Invoice invoice, IsdocInvoice isdocInvoice)
        {
            if (!invoice.Items.Where(x => x.AdvanceInvoiceGuid.HasValue).Any())
            {
                // není to vyúčtování zálohové faktury 
                // nenastavujeme NonTaxedDeposits
                return;
            }

            isdocInvoice.NonTaxedDeposits = advanceInvoices
                .Select(ai => GetNonTaxedDepositType(ai.DocumentNumber, ai.SymVar, ai.TotalPriceWithVAT))
                .ToArray();
        }

        /// <summary>
        /// Ordinary items give the base totals, while tax-document advance liquidation items give
        /// the already-claimed amounts, taken as absolute values because those item prices may
        /// carry either sign. Difference is base minus claimed. For example, an item of 1000 + 210
        /// VAT and a tax-document liquidation of -500 - 105 give 1000/500/500 without VAT and
        /// 1210/605/605 with VAT.
        /// </summary>
        protected override void FillLegalMonetaryTotal(Invoice invoice, IsdocInvoice isdocInvoice)
        {
            var legalMonetaryTotalType = new LegalMonetaryTotalType();

            legalMonetaryTotalType.TaxExclusiveAmount = invoice.Items
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price);
            legalMonetaryTotalType.TaxInclusiveAmount = invoice.Items
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price + x.PriceVAT);

            legalMonetaryTotalType.AlreadyClaimedTaxExclusiveAmount = Math.Abs(invoice.Items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)
                .Sum(x => x.Price));
            legalMonetaryTotalType.AlreadyClaimedTaxInclusiveAmount = Math.Abs(invoice.Items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)
                .Sum(x => x.Price + x.PriceVAT));

            legalMonetaryTotalType.DifferenceTaxExclusiveAmount = legalMonetaryTotalType.TaxExclusiveAmount - legalMonetaryTotalType.AlreadyClaimedTaxExclusiveAmount;
            legalMonetaryTotalType.DifferenceTaxInclusiveAmount = legalMonetaryTotalType.TaxInclusiveAmount - legalMonetaryTotalType.AlreadyClaimedTaxInclusiveAmount;

            // A missing rounding amount is reported as zero, and the flag is always set, so the
            // rounding element is present on every invoice.
            legalMonetaryTotalType.PayableRoundingAmount = invoice.RoundingAmount.HasValue ? invoice.RoundingAmount.Value : decimal.Zero;
            legalMonetaryTotalType.PayableRoundingAmountSpecified = true;

            // Liquidations of plain advance invoices, which are not tax documents, are reported as
            // paid deposits rather than as claimed tax. GetDeductionAmount returns the same sum with its sign kept.
            legalMonetaryTotalType.PaidDepositsAmount = Math.Abs(invoice.Items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price));

            // Subtracts every liquidation amount loaded for this invoice from its total with VAT,
            // the same formula GetPaidAmount uses. For example, a total of 1210 with liquidations
            // of 500 and 200 gives 510.
            legalMonetaryTotalType.PayableAmount = invoice.TotalPriceWithVAT - invoiceLiquidations.Sum(x => x.Amount);

            // zahraniční měna
            if (invoice.IsDocumentInForeignCurrency)
            {
                // Mirrors the home-currency block field by field using the foreign-currency
                // prices, applying the same filters on Transferred.
                legalMonetaryTotalType.TaxExclusiveAmountCurr = invoice.Items
                   .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                               x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                   .Sum(x => x.PriceInForeignCurrency);
                legalMonetaryTotalType.TaxExclusiveAmountCurrSpecified = true;
                legalMonetaryTotalType.TaxInclusiveAmountCurr = invoice.Items
                    .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                                x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency + x.PriceVatInForeignCurrency);
                legalMonetaryTotalType.TaxInclusiveAmountCurrSpecified = true;

                legalMonetaryTotalType.AlreadyClaimedTaxExclusiveAmountCurr = Math.Abs(invoice.Items
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)
                    .Sum(x => x.PriceInForeignCurrency));
                legalMonetaryTotalType.AlreadyClaimedTaxExclusiveAmountCurrSpecified = true;
                legalMonetaryTotalType.AlreadyClaimedTaxInclusiveAmountCurr = Math.Abs(invoice.Items
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)
                    .Sum(x => x.PriceInForeignCurrency + x.PriceVatInForeignCurrency));
                legalMonetaryTotalType.AlreadyClaimedTaxInclusiveAmountCurrSpecified = true;

                legalMonetaryTotalType.DifferenceTaxExclusiveAmountCurr = legalMonetaryTotalType.TaxExclusiveAmountCurr - legalMonetaryTotalType.AlreadyClaimedTaxExclusiveAmountCurr;
                legalMonetaryTotalType.DifferenceTaxExclusiveAmountCurrSpecified = true;
                legalMonetaryTotalType.DifferenceTaxInclusiveAmountCurr = legalMonetaryTotalType.TaxInclusiveAmountCurr - legalMonetaryTotalType.AlreadyClaimedTaxInclusiveAmountCurr;
                legalMonetaryTotalType.DifferenceTaxInclusiveAmountCurrSpecified = true;

                // Unlike the home-currency rounding, RoundingAmountInForeignCurrency is copied as
                // is, with no null check.
                legalMonetaryTotalType.PayableRoundingAmountCurr = invoice.RoundingAmountInForeignCurrency;
                legalMonetaryTotalType.PayableRoundingAmountCurrSpecified = true;
                legalMonetaryTotalType.PaidDepositsAmountCurr = Math.Abs(invoice.Items
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency));
                legalMonetaryTotalType.PaidDepositsAmountCurrSpecified = true;
                // Uses AmountInForeignCurrency from the same liquidation records that gave
                // PayableAmount above.
                legalMonetaryTotalType.PayableAmountCurr = invoice.TotalPriceInForeignCurrency - invoiceLiquidations.Sum(x => x.AmountInForeignCurrency);
                legalMonetaryTotalType.PayableAmountCurrSpecified = true;
            }

            isdocInvoice.LegalMonetaryTotal = legalMonetaryTotalType;
        }

        /// <summary>
        /// Starts from the base line and adds an order line reference only when the whole chain
        /// resolves: item guid to received order item, then its MasterGuid to the parent order,
        /// then the order's document number to an OrderReference id. If any step finds nothing, the
        /// base line is returned unchanged.
        /// </summary>
        protected override InvoiceLineType GetInvoiceLineType(InvoiceItem invoiceItem, Invoice invoice, IsdocInvoice isdocInvoice)
        {
            var invoiceLineType = base.GetInvoiceLineType(invoiceItem, invoice, isdocInvoice);

            if (receivedOrders is null || !receivedOrders.Any())
            {
                return invoiceLineType;
            }

            if (!invoiceItem.ReceivedOrderItemGuid.HasValue)
            {
                return invoiceLineType;
            }

            // Searches the items of every loaded order, because the invoice item stores only the
            // order item guid and not the order it belongs to.
            var receivedOrderItems = receivedOrders
                .SelectMany(x => x.Items);
            var receivedOrderItem = receivedOrderItems
                .FirstOrDefault(x => x.Guid == invoiceItem.ReceivedOrderItemGuid.Value);
            if (receivedOrderItem is null)
            {
                return invoiceLineType;
            }

            var receivedOrder = receivedOrders
                .FirstOrDefault(x => x.Guid == receivedOrderItem.MasterGuid);
            if (receivedOrder is null)
            {
                return invoiceLineType;
            }

            // Relies on OrderReferences having been filled by FillOrderReferences, where each
            // received order got its id. When no reference carries this document number, the id
            // falls back to "1".
            var orderReferenceId = isdocInvoice.OrderReferences.FirstOrDefault(x => x.SalesOrderID == receivedOrder.DocumentNumber)?.id ?? "1";
            invoiceLineType.OrderReference = GetOrderLineReferenceType(orderReferenceId, receivedOrderItem.Order);

            return invoiceLineType;
        }

        /// <summary>
        /// Returns the same enum member for every invoice, whatever its content.
        /// </summary>
        protected override DocumentTypeType GetDocumentType()
        {
            return DocumentTypeType.Item1;
        }

        /// <summary>
        /// A signed sum of the prices of plain advance-invoice liquidation items. Tax-document
        /// liquidations are not included.
        /// </summary>
        protected override decimal GetDeductionAmount(Invoice invoice)
        {
            return invoice.Items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(s => s.Price);
        }

        /// <summary>
        /// Picks home or foreign currency by the invoice flag and returns the total minus the
        /// loaded liquidation amounts.
        /// </summary>
        protected override decimal GetPaidAmount(Invoice invoice)
        {
            if (!invoice.IsDocumentInForeignCurrency)
            {
                return invoice.TotalPriceWithVAT - invoiceLiquidations.Sum(x => x.Amount);
            }
            return invoice.TotalPriceInForeignCurrency - invoiceLiquidations.Sum(x => x.AmountInForeignCurrency);
        }

        /// <summary>
        /// Both kinds of advance liquidation items are kept out of the invoice lines. They appear
        /// only through the monetary and tax totals.
        /// </summary>
        protected override bool CanAddDocumentItem(InvoiceItem invoiceItem)
        {
            return invoiceItem.Transferred.NotIn(TransferTypeEnum.LiquidationFromAdvanceInvoice, TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument);
        }

        /// <summary>
        /// The id is the running number assigned in FillOrderReferences. The time of day is dropped
        /// from the issue date, and IssueDateSpecified is set only when a date exists.
        /// </summary>
        private OrderReferenceType GetOrderReferenceType(string documentNumber, DateTime? issueDate, int orderReceivedOrder)
        {
            var orderReferenceType = new OrderReferenceType();

            orderReferenceType.id = orderReceivedOrder.ToString();
            orderReferenceType.SalesOrderID = documentNumber;
            if (issueDate.HasValue)
            {
                orderReferenceType.IssueDate = issueDate.Value.Date;
                orderReferenceType.IssueDateSpecified = true;
            }
            return orderReferenceType;
        }

        private OrderLineReferenceType GetOrderLineReferenceType(string orderReferenceId, int order)
        {
            return new OrderLineReferenceType()
            {
                @ref = orderReferenceId,
                LineID = order.ToString(),
            };
        }

        /// <summary>
        /// Maps an advance invoice to a deposit entry using its document number, variable symbol
        /// and amount with VAT.
        /// </summary>
        private NonTaxedDepositType GetNonTaxedDepositType(string documentNumber, string variableSymbol, decimal depositAmount)
        {
            return new NonTaxedDepositType()
            {
                ID = documentNumber,
                VariableSymbol = variableSymbol,
                DepositAmount = depositAmount,
            };
        }

        /// <summary>
        /// Builds one subtotal per VAT rate from the items whose RateVAT equals the enum's integer
        /// value, and adds nothing when no item has that rate. Unlike FillLegalMonetaryTotal, both
        /// kinds of advance liquidation count as already claimed here. For example, 1000 + 210 VAT
        /// plus a plain liquidation of -200 - 42 gives taxable 1000, claimed 200, difference 800.
        /// </summary>
        protected override void AddTaxSubTotalType(List<TaxSubTotalType> taxSubTotalTypes, Invoice invoice, IsdocInvoice isdocInvoice, VatRateTypeEnum vatRateType)
        {
            // find invoice items by vatRateType
            var invoiceItems = invoice.Items.Where(x => x.RateVAT == (int)vatRateType).ToList();
            if (invoiceItems is null || !invoiceItems.Any())
            {
                return;
            }
            // create new TaxSubTotalType
            var taxSubTotalType = new TaxSubTotalType();
            // get VatRateItem by vatRateType
            var vatRateItem = App.Session.VatRateItems.First(x => x.VatRateType == vatRateType);

            // A failure of the First lookup above throws InvalidOperationException when the
            // session holds no VatRateItem for this rate type.
            taxSubTotalType.TaxableAmount = invoiceItems
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price);
            taxSubTotalType.TaxAmount = invoiceItems
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.PriceVAT);
            taxSubTotalType.TaxInclusiveAmount = invoiceItems
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price + x.PriceVAT);

            taxSubTotalType.AlreadyClaimedTaxableAmount = Math.Abs(invoiceItems
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument || x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price));
            taxSubTotalType.AlreadyClaimedTaxAmount = Math.Abs(invoiceItems
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument || x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.PriceVAT));
            taxSubTotalType.AlreadyClaimedTaxInclusiveAmount = Math.Abs(invoiceItems
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument || x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price + x.PriceVAT));

            taxSubTotalType.DifferenceTaxableAmount = taxSubTotalType.TaxableAmount - taxSubTotalType.AlreadyClaimedTaxableAmount;
            taxSubTotalType.DifferenceTaxAmount = taxSubTotalType.TaxAmount - taxSubTotalType.AlreadyClaimedTaxAmount;
            taxSubTotalType.DifferenceTaxInclusiveAmount = taxSubTotalType.TaxInclusiveAmount - taxSubTotalType.AlreadyClaimedTaxInclusiveAmount;

            // The percent comes from the session rate item, while VAT applicability is derived
            // from this invoice's items of the same rate.
            taxSubTotalType.TaxCategory = GetTaxCategoryType(vatRateItem.VatTariff, vatRateItem.VatRateType, invoice);

            // zahraniční měna
            if (invoice.IsDocumentInForeignCurrency)
            {
                // Repeats the subtotal figures in the document currency with the same item
                // filters, setting each Specified flag so the values are serialized.
                taxSubTotalType.TaxableAmountCurr = invoiceItems
                   .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                               x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                   .Sum(x => x.PriceInForeignCurrency);
                taxSubTotalType.TaxableAmountCurrSpecified = true;

                taxSubTotalType.TaxAmountCurr = invoiceItems
                   .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                               x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                   .Sum(x => x.PriceVatInForeignCurrency);
                taxSubTotalType.TaxAmountCurrSpecified = true;

                taxSubTotalType.TaxInclusiveAmountCurr = invoiceItems
                    .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                                x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency + x.PriceVatInForeignCurrency);
                taxSubTotalType.TaxInclusiveAmountCurrSpecified = true;

                taxSubTotalType.AlreadyClaimedTaxableAmountCurr = Math.Abs(invoiceItems
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument || x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency));
                taxSubTotalType.AlreadyClaimedTaxableAmountCurrSpecified = true;

                taxSubTotalType.AlreadyClaimedTaxAmountCurr = Math.Abs(invoiceItems
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument || x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceVatInForeignCurrency));
                taxSubTotalType.AlreadyClaimedTaxAmountCurrSpecified = true;

                taxSubTotalType.AlreadyClaimedTaxInclusiveAmountCurr = Math.Abs(invoiceItems
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument || x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency + x.PriceVatInForeignCurrency));
                taxSubTotalType.AlreadyClaimedTaxInclusiveAmountCurrSpecified = true;

                taxSubTotalType.DifferenceTaxableAmountCurr = taxSubTotalType.TaxableAmountCurr - taxSubTotalType.AlreadyClaimedTaxableAmountCurr;
                taxSubTotalType.DifferenceTaxableAmountCurrSpecified = true;
                taxSubTotalType.DifferenceTaxAmountCurr = taxSubTotalType.TaxAmountCurr - taxSubTotalType.AlreadyClaimedTaxAmountCurr;
                taxSubTotalType.DifferenceTaxAmountCurrSpecified = true;
                taxSubTotalType.DifferenceTaxInclusiveAmountCurr = taxSubTotalType.TaxInclusiveAmountCurr - taxSubTotalType.AlreadyClaimedTaxInclusiveAmountCurr;
                taxSubTotalType.DifferenceTaxInclusiveAmountCurrSpecified = true;
            }


            taxSubTotalTypes.Add(taxSubTotalType);
        }

        /// <summary>
        /// Sums VAT over all items, including liquidation items, so their VAT lowers the total. For
        /// example, 210 of VAT and a liquidation item with -105 of VAT give 105.
        /// </summary>
        protected override void SetTaxAmount(Invoice invoice, TaxTotalType taxTotalType)
        {
            taxTotalType.TaxAmount = invoice.Items.Sum(x => x.PriceVAT);

            if (invoice.IsDocumentInForeignCurrency)
            {
                taxTotalType.TaxAmountCurr = invoice.Items.Sum(x => x.PriceVatInForeignCurrency);
                taxTotalType.TaxAmountCurrSpecified = true;
            }
        }

        /// <summary>
        /// VATApplicable is true when at least one item of the given rate passes
        /// GetVATApplicableForDocumentItem for its rate and reverse-charge flag.
        /// </summary>
        private TaxCategoryType GetTaxCategoryType(decimal vatTariff, VatRateTypeEnum vatRateType, Invoice invoice)
        {
            var vatApplicable = invoice.Items.Where(x => x.RateVAT == (int)vatRateType).Any(x => GetVATApplicableForDocumentItem(x.RateVAT, x.ReverseCharge));

            return new TaxCategoryType()
            {
                Percent = vatTariff,
                VATApplicable = vatApplicable,
                VATApplicableSpecified = true,
            };
        }

        /// <summary>
        /// Collects the distinct received order item guids from the invoice items and loads their
        /// orders together with their items. GetInvoiceLineType later needs those items to map
        /// invoice lines to order lines. When no item is linked, the field is not assigned.
        /// </summary>
        private async Task LoadReceivedOrders(Invoice invoice)
        {
            var invoiceItems = invoice.Items.Where(x => x.ReceivedOrderItemGuid.HasValue).ToList();
            if (!invoiceItems.Any())
            {
                return;
            }
            var itemGuids = invoiceItems
                .Select(x => x.ReceivedOrderItemGuid.Value)
                .Distinct();
            this.receivedOrders = await Mvx.IoCProvider.Resolve<ReceivedOrderService>().GetDocumentsWithItemsByDocumentItemGuidsAsync(itemGuids);
        }

        /// <summary>
        /// Loads, with their items, the advance invoices referenced by invoice items. When no item
        /// references one, the field is not assigned.
        /// </summary>
        private async Task LoadAdvanceInvoices(Invoice invoice)
        {
            var invoiceItems = invoice.Items.Where(x => x.AdvanceInvoiceGuid.HasValue).ToList();
            if (!invoiceItems.Any())
            {
                return;
            }
            this.advanceInvoices = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentsWithItemsAsync(invoiceItems.Select(x => x.AdvanceInvoiceGuid.Value));
        }

        /// <summary>
        /// Loaded for every invoice regardless of its items, because the payable amount and
        /// GetPaidAmount always sum this list.
        /// </summary>
        private async Task LoadLiquidations(Invoice invoice)
        {
            this.invoiceLiquidations = await Mvx.IoCProvider.Resolve<InvoiceLiquidationService>().GetLiquidationsByInvoiceGuidAsync(invoice.Guid);
        }
    }
}
