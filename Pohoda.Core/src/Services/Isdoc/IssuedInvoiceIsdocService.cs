/*
 * Builds the ISDOC representation of an issued invoice by overriding steps of the
 * AccountableIsdocService export pipeline. LoadAdditionalData first fetches the received orders,
 * advance invoices and liquidations linked to the invoice into instance fields. The header, order
 * references, non-taxed deposits, monetary totals, VAT breakdown and invoice lines are then filled
 * from the invoice plus those fields, so loading must finish before any Fill or Get step runs.
 * Items transferred as advance-invoice liquidations are kept off the invoice lines and reported as
 * already-claimed or paid-deposit amounts instead.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Isdoc.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Isdoc
{
    /// <summary>
    /// Keeps state per exported invoice in three fields, so one instance should export one invoice
    /// at a time; a second LoadAdditionalData call replaces the liquidations but leaves orders or
    /// advance invoices from an earlier invoice in place when the new one has no linked items.
    /// </summary>
    public class IssuedInvoiceIsdocService : AccountableIsdocService<DataModels.Documents.IssuedInvoice, IssuedInvoiceItem>
    {
        /// <summary>
        /// Received orders whose items are referenced by invoice items; stays null when no item has
        /// a ReceivedOrderItemGuid, which is why GetInvoiceLineType checks for null before using
        /// it.
        /// </summary>
        private List<DataModels.Documents.ReceivedOrder> receivedOrders;
        /// <summary>
        /// Advance invoices referenced by invoice items; set only when at least one item has an
        /// AdvanceInvoiceGuid, the same condition FillNonTaxedDeposits checks before reading it.
        /// </summary>
        private List<DataModels.Documents.AdvanceInvoice> advanceInvoices;
        /// <summary>
        /// Liquidations recorded against this invoice; always loaded, and subtracted from the total
        /// in FillLegalMonetaryTotal and GetPaidAmount.
        /// </summary>
        private List<IssuedInvoiceLiquidation> invoiceLiquidations;

        protected override async Task LoadAdditionalData(DataModels.Documents.IssuedInvoice issuedInvoice)
        {
            // The base data is loaded before this type's own lookups, and the three loads run one
            // after another, each awaited.
            await base.LoadAdditionalData(issuedInvoice);
            await LoadReceivedOrders(issuedInvoice);
            await LoadAdvanceInvoices(issuedInvoice);
            await LoadLiquidations(issuedInvoice);
        }

        protected override void FillHeader(DataModels.Documents.IssuedInvoice issuedInvoice, IsdocInvoice isdocInvoice)
        {
            base.FillHeader(issuedInvoice, isdocInvoice);

            // The tax point date is optional in the output, so the Specified flag is raised only
            // when the invoice carries one.
            if (issuedInvoice.DateTax != null)
            {
                isdocInvoice.TaxPointDate = issuedInvoice.DateTax.Value;
                isdocInvoice.TaxPointDateSpecified = true;
            }
        }

        protected override void FillOrderReferences(DataModels.Documents.IssuedInvoice issuedInvoice, IsdocInvoice isdocInvoice)
        {
            // Without any item linked to a received order, the only possible reference is the
            // customer's order number typed in the header.
            if (!issuedInvoice.Items.Where(x => x.ReceivedOrderItemGuid != null).Any())
            {
                if (issuedInvoice.NumberOrder.IsNullOrEmpty())
                    return;

                // The header reference gets id 1 here because it is the only entry.
                var orderReferenceTypeFromDocumentHeader = GetOrderReferenceTypeFromDocumentHeader(issuedInvoice, 1);
                isdocInvoice.OrderReferences = new OrderReferenceType[] { orderReferenceTypeFromDocumentHeader };
                return;
            }

            // Ids are assigned 1, 2, 3… in the order the loaded received orders come back; invoice
            // lines later point to these ids through SalesOrderID matching.
            var orderIndex = 1;
            var orderReferences = new List<OrderReferenceType>();

            // Linked items mean LoadReceivedOrders ran with a non-empty GUID set, so
            // receivedOrders is set at this point.
            foreach (var receivedOrder in receivedOrders)
            {
                var orderReferenceType = GetOrderReferenceType(receivedOrder.DocumentNumber,
                    receivedOrder.Date,
                    orderIndex);

                orderReferences.Add(orderReferenceType);
                orderIndex++;
            }

            // The header order number is appended after the received orders, taking the next id:
            // with two received orders they get "1" and "2" and the header number gets "3".
            if (!issuedInvoice.NumberOrder.IsNullOrEmpty())
            {
                var orderReferenceTypeFromDocumentHeader = GetOrderReferenceTypeFromDocumentHeader(issuedInvoice, orderIndex);
                orderReferences.Add(orderReferenceTypeFromDocumentHeader);
            }

            isdocInvoice.OrderReferences = orderReferences.ToArray();
        }

        /// <summary>
        /// Lists each loaded advance invoice as a non-taxed deposit carrying its document number,
        /// variable symbol and total with VAT.
        /// </summary>
        protected override void FillNonTaxedDeposits(DataModels.Documents.IssuedInvoice issuedInvoice, IsdocInvoice isdocInvoice)
        {
            // When no item refers to an advance invoice, NonTaxedDeposits is left as it was and
            // advanceInvoices may be null.
            if (!issuedInvoice.Items.Where(x => x.AdvanceInvoiceGuid != null).Any())
                return;

            isdocInvoice.NonTaxedDeposits = advanceInvoices
                .Select(ai => GetNonTaxedDepositType(ai.DocumentNumber, ai.SymVar, ai.TotalPriceWithVAT))
                .ToArray();
        }

        protected override void FillLegalMonetaryTotal(DataModels.Documents.IssuedInvoice issuedInvoice, IsdocInvoice isdocInvoice)
        {
            var invoiceLegalMonetaryTotal = new LegalMonetaryTotalType();

            // Ordinary items exclude both liquidation kinds, so the invoice total covers only the
            // goods and services actually sold.
            invoiceLegalMonetaryTotal.TaxExclusiveAmount = issuedInvoice.Items
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price);

            invoiceLegalMonetaryTotal.TaxInclusiveAmount = issuedInvoice.Items
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price + x.PriceVAT);

            // Only liquidations from advance tax documents count as already claimed here;
            // liquidations of plain advance invoices go to PaidDepositsAmount below. Example: a
            // sold item of 1000 + 210 VAT and a tax-document liquidation of −500 − 105 give
            // TaxExclusiveAmount 1000, AlreadyClaimed 500 and a Difference of 500.
            invoiceLegalMonetaryTotal.AlreadyClaimedTaxExclusiveAmount = Math.Abs(issuedInvoice.Items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)
                .Sum(x => x.Price));

            invoiceLegalMonetaryTotal.AlreadyClaimedTaxInclusiveAmount = Math.Abs(issuedInvoice.Items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)
                .Sum(x => x.Price + x.PriceVAT));

            // Differences are computed from the already-filled totals, so these lines must stay
            // after the four sums above.
            invoiceLegalMonetaryTotal.DifferenceTaxExclusiveAmount = invoiceLegalMonetaryTotal.TaxExclusiveAmount - invoiceLegalMonetaryTotal.AlreadyClaimedTaxExclusiveAmount;
            invoiceLegalMonetaryTotal.DifferenceTaxInclusiveAmount = invoiceLegalMonetaryTotal.TaxInclusiveAmount - invoiceLegalMonetaryTotal.AlreadyClaimedTaxInclusiveAmount;

            // A missing rounding amount is written as 0 with the Specified flag still set, so the
            // element is always present.
            invoiceLegalMonetaryTotal.PayableRoundingAmount = issuedInvoice.RoundingAmount != null ? issuedInvoice.RoundingAmount.Value : 0;
            invoiceLegalMonetaryTotal.PayableRoundingAmountSpecified = true;

            // This value is passed through Math.Abs, like PaidDepositsAmountCurr further
            // down, so it is positive whatever sign the item prices carry.
            invoiceLegalMonetaryTotal.PaidDepositsAmount = Math.Abs(issuedInvoice.Items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price));

            // Payable amount is the document total with VAT minus every recorded liquidation plus
            // the two header deduction prices, added with whatever sign they carry. Example: total
            // 1210, liquidations 200, deductions 0 gives 1010.
            invoiceLegalMonetaryTotal.PayableAmount = issuedInvoice.TotalPriceWithVAT - invoiceLiquidations.Sum(x => x.Amount) + issuedInvoice.NonTaxAdvanceInvoiceDeductionPrice + issuedInvoice.TaxAdvanceInvoiceDeductionPrice;

            // Currency amounts repeat the same formulas on the foreign-currency fields and are
            // marked Specified only for foreign-currency invoices, so domestic invoices omit them.
            if (issuedInvoice.IsDocumentInForeignCurrency)
            {
                invoiceLegalMonetaryTotal.TaxExclusiveAmountCurr = issuedInvoice.Items
                    .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                                x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency);
                invoiceLegalMonetaryTotal.TaxExclusiveAmountCurrSpecified = true;

                invoiceLegalMonetaryTotal.TaxInclusiveAmountCurr = issuedInvoice.Items
                    .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                                x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency + x.PriceVatInForeignCurrency);
                invoiceLegalMonetaryTotal.TaxInclusiveAmountCurrSpecified = true;

                invoiceLegalMonetaryTotal.AlreadyClaimedTaxExclusiveAmountCurr = Math.Abs(issuedInvoice.Items
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)
                    .Sum(x => x.PriceInForeignCurrency));
                invoiceLegalMonetaryTotal.AlreadyClaimedTaxExclusiveAmountCurrSpecified = true;

                invoiceLegalMonetaryTotal.AlreadyClaimedTaxInclusiveAmountCurr = Math.Abs(issuedInvoice.Items
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)
                    .Sum(x => x.PriceInForeignCurrency + x.PriceVatInForeignCurrency));
                invoiceLegalMonetaryTotal.AlreadyClaimedTaxInclusiveAmountCurrSpecified = true;

                invoiceLegalMonetaryTotal.DifferenceTaxExclusiveAmountCurr = invoiceLegalMonetaryTotal.TaxExclusiveAmountCurr - invoiceLegalMonetaryTotal.AlreadyClaimedTaxExclusiveAmountCurr;
                invoiceLegalMonetaryTotal.DifferenceTaxExclusiveAmountCurrSpecified = true;

                invoiceLegalMonetaryTotal.DifferenceTaxInclusiveAmountCurr = invoiceLegalMonetaryTotal.TaxInclusiveAmountCurr - invoiceLegalMonetaryTotal.AlreadyClaimedTaxInclusiveAmountCurr;
                invoiceLegalMonetaryTotal.DifferenceTaxInclusiveAmountCurrSpecified = true;

                // The foreign-currency rounding is copied directly, without the null fallback used
                // for the domestic rounding amount above.
                invoiceLegalMonetaryTotal.PayableRoundingAmountCurr = issuedInvoice.RoundingAmountInForeignCurrency;
                invoiceLegalMonetaryTotal.PayableRoundingAmountCurrSpecified = true;

                invoiceLegalMonetaryTotal.PaidDepositsAmountCurr = Math.Abs(issuedInvoice.Items
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency));
                invoiceLegalMonetaryTotal.PaidDepositsAmountCurrSpecified = true;

                // Mirrors PayableAmount using the liquidations' foreign-currency amounts and the
                // foreign-currency deduction prices.
                invoiceLegalMonetaryTotal.PayableAmountCurr = issuedInvoice.TotalPriceInForeignCurrency - invoiceLiquidations.Sum(x => x.AmountInForeignCurrency) + issuedInvoice.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency + issuedInvoice.TaxAdvanceInvoiceDeductionPriceInForeignCurrency;
                invoiceLegalMonetaryTotal.PayableAmountCurrSpecified = true;
            }

            isdocInvoice.LegalMonetaryTotal = invoiceLegalMonetaryTotal;
        }

        /// <summary>
        /// Extends the base line with serial or batch data and, for items taken over from a
        /// received order, a reference to that order's line.
        /// </summary>
        protected override InvoiceLineType GetInvoiceLineType(IssuedInvoiceItem issuedInvoiceItem,
            DataModels.Documents.IssuedInvoice issuedInvoice, IsdocInvoice isdocInvoice)
        {
            var invoiceLineType = base.GetInvoiceLineType(issuedInvoiceItem, issuedInvoice, isdocInvoice);

            // Registration data is set before the early returns below, so it is written even for
            // lines with no order link.
            SetRegistrationNumber(issuedInvoiceItem, invoiceLineType.Item);

            // Lines are left without an order reference when no orders were loaded or this item
            // did not come from a received order.
            if (receivedOrders == null || !receivedOrders.Any() || issuedInvoiceItem.ReceivedOrderItemGuid is null)
                return invoiceLineType;

            // Order items from every loaded order are searched together because the item stores
            // only the order item GUID, not the order's.
            var receivedOrderItems = receivedOrders.SelectMany(x => x.Items);
            var receivedOrderItem = receivedOrderItems.FirstOrDefault(x => x.Guid == issuedInvoiceItem.ReceivedOrderItemGuid.Value);

            if (receivedOrderItem == null)
                return invoiceLineType;

            // The parent order is found through the order item's MasterGuid; if it is not among
            // the loaded orders no reference is written.
            var receivedOrder = receivedOrders.FirstOrDefault(x => x.Guid == receivedOrderItem.MasterGuid);

            if (receivedOrder == null)
                return invoiceLineType;

            // Matches on document number because FillOrderReferences stored the order number as
            // SalesOrderID; this relies on OrderReferences having been filled before the lines are
            // built.
            var orderReference = isdocInvoice.OrderReferences.FirstOrDefault(x => x.SalesOrderID == receivedOrder.DocumentNumber);

            // With no matching reference the line points to id "1", the id the first reference
            // always receives.
            var orderReferenceId = orderReference?.id ?? "1";

            // LineID is the order item's Order value as text, linking this invoice line to that
            // line of the referenced order.
            invoiceLineType.OrderReference = GetOrderLineReferenceType(orderReferenceId, receivedOrderItem.Order);

            return invoiceLineType;
        }

        /// <summary>
        /// Adds a store batch only when the item template uses registration numbers and the item
        /// actually has one assigned; otherwise StoreBatches is left untouched.
        /// </summary>
        private void SetRegistrationNumber(IssuedInvoiceItem issuedInvoiceItem, ItemType isDocItemType)
        {
            if (issuedInvoiceItem.ItemTemplateRegistrationNumberType.HasRegistrationNumber())
            {
                if (issuedInvoiceItem.RegistrationNumberGuid != null)
                {
                    isDocItemType.StoreBatches = new StoreBatchType[]
                        {
                            GetStoreBatchType(issuedInvoiceItem)
                        };
                }
            }
        }

        /// <summary>
        /// Builds one store batch entry describing the item's registration number, expiration date
        /// and quantity.
        /// </summary>
        protected StoreBatchType GetStoreBatchType(IssuedInvoiceItem documentItem)
        {
            var storeBatchType = new StoreBatchType();

            if (documentItem.ExpirationDate != null)
            {
                storeBatchType.ExpirationDate = documentItem.ExpirationDate.Value;
                storeBatchType.ExpirationDateSpecified = true;
            }

            storeBatchType.Name = documentItem.RegistrationNumberName;

            // Serial numbers and batches map to their ISDOC counterparts; any other registration
            // type keeps the value the new StoreBatchType already holds.
            storeBatchType.BatchOrSerialNumber = documentItem.ItemTemplateRegistrationNumberType switch
            {
                RegistrationNumberType.SerialNumber => BatchOrSerialNumberType.SerialNumber,
                RegistrationNumberType.Batch => BatchOrSerialNumberType.Batch,
                _ => storeBatchType.BatchOrSerialNumber,
            };

            // A missing item quantity is written as 0 rather than leaving Quantity unset.
            if (documentItem.Quantity != null)
            {
                storeBatchType.Quantity = new QuantityType
                {
                    Value = documentItem.Quantity.Value
                };
            }
            else
            {
                storeBatchType.Quantity = new QuantityType
                {
                    Value = 0
                };
            }

            return storeBatchType;
        }

        /// <summary>
        /// Issued invoices are always exported with the tax-document type.
        /// </summary>
        protected override DocumentTypeType GetDocumentType()
        {
            return DocumentTypeType.TaxDocument;
        }

        /// <summary>
        /// Returns the summed Price of plain advance-invoice liquidation items with its sign kept,
        /// unlike PaidDepositsAmount, which takes the absolute value.
        /// </summary>
        protected override decimal GetDeductionAmount(DataModels.Documents.IssuedInvoice issuedInvoice)
        {
            return issuedInvoice.Items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(s => s.Price);
        }

        /// <summary>
        /// Picks domestic or foreign-currency figures by the invoice currency: the total less all
        /// liquidations in the matching currency, e.g. 1210 − 200 = 1010.
        /// </summary>
        protected override decimal GetPaidAmount(DataModels.Documents.IssuedInvoice issuedInvoice)
        {
            if (!issuedInvoice.IsDocumentInForeignCurrency)
                return issuedInvoice.TotalPriceWithVAT - invoiceLiquidations.Sum(x => x.Amount);
            else
                return issuedInvoice.TotalPriceInForeignCurrency - invoiceLiquidations.Sum(x => x.AmountInForeignCurrency);
        }

        /// <summary>
        /// Both liquidation kinds are kept off the invoice lines; their amounts appear instead in
        /// the already-claimed and paid-deposit totals.
        /// </summary>
        protected override bool CanAddDocumentItem(IssuedInvoiceItem issuedInvoiceItem)
        {
            return issuedInvoiceItem.Transferred.NotIn(TransferTypeEnum.LiquidationFromAdvanceInvoice,
                TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument);
        }

        /// <summary>
        /// The id is the running position passed by FillOrderReferences; only the date part of the
        /// issue date is kept, and a missing date leaves IssueDate unspecified.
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
                LineID = order.ToString()
            };
        }

        /// <summary>
        /// Maps an advance invoice onto a deposit entry; DepositAmount is the advance invoice's
        /// total with VAT as passed in.
        /// </summary>
        private NonTaxedDepositType GetNonTaxedDepositType(string documentNumber, string variableSymbol, decimal depositAmount)
        {
            return new NonTaxedDepositType
            {
                ID = documentNumber,
                VariableSymbol = variableSymbol,
                DepositAmount = depositAmount
            };
        }

        /// <summary>
        /// Adds one VAT breakdown entry for a single rate, covering the items whose RateVAT equals
        /// the rate's numeric enum value.
        /// </summary>
        protected override void AddTaxSubTotalType(List<TaxSubTotalType> taxSubTotalTypes,
            DataModels.Documents.IssuedInvoice issuedInvoice,
            IsdocInvoice isdocInvoice,
            VatRateTypeEnum vatRateType)
        {
            // The items list drives every sum below; liquidation items of this rate are included
            // here and separated by the filters that follow.
            var items = issuedInvoice.Items
                 .Where(x => x.RateVAT == (int)vatRateType)
                 .ToList();

            // A rate with no items adds no entry, so the breakdown lists only rates that occur on
            // the invoice.
            if (items == null || !items.Any())
                return;

            var taxSubTotalType = new TaxSubTotalType();
            // First requires the session's VAT table to contain this rate type and throws
            // InvalidOperationException if it does not.
            var vatRateItem = App.Session.VatRateItems.First(x => x.VatRateType == vatRateType);
            // Taxable, tax and inclusive amounts count only ordinary items, matching the
            // document-level totals in FillLegalMonetaryTotal.
            taxSubTotalType.TaxableAmount = items
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price);

            taxSubTotalType.TaxAmount = items
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.PriceVAT);
            taxSubTotalType.TaxInclusiveAmount = items
                .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                            x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price + x.PriceVAT);

            // Unlike the document-level totals, the per-rate already-claimed amounts include both
            // liquidation kinds. Example: 1000 sold and −300 liquidated at one rate give Taxable
            // 1000, AlreadyClaimed 300 and Difference 700.
            taxSubTotalType.AlreadyClaimedTaxableAmount = Math.Abs(items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument ||
                            x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price));
            taxSubTotalType.AlreadyClaimedTaxAmount = Math.Abs(items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument ||
                            x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.PriceVAT));
            taxSubTotalType.AlreadyClaimedTaxInclusiveAmount = Math.Abs(items
                .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument ||
                            x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                .Sum(x => x.Price + x.PriceVAT));

            // Differences depend on the sums above and must be computed after them.
            taxSubTotalType.DifferenceTaxableAmount = taxSubTotalType.TaxableAmount - taxSubTotalType.AlreadyClaimedTaxableAmount;
            taxSubTotalType.DifferenceTaxAmount = taxSubTotalType.TaxAmount - taxSubTotalType.AlreadyClaimedTaxAmount;
            taxSubTotalType.DifferenceTaxInclusiveAmount = taxSubTotalType.TaxInclusiveAmount - taxSubTotalType.AlreadyClaimedTaxInclusiveAmount;

            // The rate's tariff becomes the category percent; VAT applicability is derived from
            // this rate's items.
            taxSubTotalType.TaxCategory = GetTaxCategoryType(vatRateItem.VatTariff, vatRateItem.VatRateType, issuedInvoice);

            // Foreign-currency counterparts follow the same filters and are flagged Specified only
            // for foreign-currency invoices.
            if (issuedInvoice.IsDocumentInForeignCurrency)
            {
                taxSubTotalType.TaxableAmountCurr = items
                    .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                                x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency);
                taxSubTotalType.TaxableAmountCurrSpecified = true;

                taxSubTotalType.TaxAmountCurr = items
                    .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                                x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceVatInForeignCurrency);
                taxSubTotalType.TaxAmountCurrSpecified = true;

                taxSubTotalType.TaxInclusiveAmountCurr = items
                    .Where(x => x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument &&
                                x.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency + x.PriceVatInForeignCurrency);
                taxSubTotalType.TaxInclusiveAmountCurrSpecified = true;

                taxSubTotalType.AlreadyClaimedTaxableAmountCurr = Math.Abs(items
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument ||
                                x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceInForeignCurrency));
                taxSubTotalType.AlreadyClaimedTaxableAmountCurrSpecified = true;

                taxSubTotalType.AlreadyClaimedTaxAmountCurr = Math.Abs(items
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument ||
                                x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    .Sum(x => x.PriceVatInForeignCurrency));
                taxSubTotalType.AlreadyClaimedTaxAmountCurrSpecified = true;

                taxSubTotalType.AlreadyClaimedTaxInclusiveAmountCurr = Math.Abs(items
                    .Where(x => x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument ||
                                x.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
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
        /// Sets the document-wide VAT total from all items.
        /// </summary>
        protected override void SetTaxAmount(DataModels.Documents.IssuedInvoice issuedInvoice, TaxTotalType taxTotalType)
        {
            // Liquidation items are not filtered out here, so their VAT is added with its own
            // sign, unlike the per-rate TaxAmount, which counts only ordinary items.
            taxTotalType.TaxAmount = issuedInvoice.Items.Sum(x => x.PriceVAT);

            // The currency tax amount is written and flagged only for foreign-currency invoices.
            if (issuedInvoice.IsDocumentInForeignCurrency)
            {
                taxTotalType.TaxAmountCurr = issuedInvoice.Items.Sum(x => x.PriceVatInForeignCurrency);
                taxTotalType.TaxAmountCurrSpecified = true;
            }
        }

        /// <summary>
        /// The category is marked VAT applicable if any item at this rate is, as judged by
        /// GetVATApplicableForDocumentItem from its rate and reverse-charge flag.
        /// </summary>
        private TaxCategoryType GetTaxCategoryType(decimal vatTariff, VatRateTypeEnum vatRateType, DataModels.Documents.IssuedInvoice issuedInvoice)
        {
            // Any stops at the first applicable item; with no items at the rate the result is
            // false.
            var vatApplicable = issuedInvoice.Items
                .Where(x => x.RateVAT == (int)vatRateType)
                .Any(x => GetVATApplicableForDocumentItem(x.RateVAT, x.ReverseCharge));

            return new TaxCategoryType
            {
                Percent = vatTariff,
                VATApplicable = vatApplicable,
                VATApplicableSpecified = true
            };
        }

        /// <summary>
        /// Leaves receivedOrders unassigned when no invoice item came from a received order.
        /// </summary>
        private async Task LoadReceivedOrders(DataModels.Documents.IssuedInvoice issuedInvoice)
        {
            var receivedOrderItems = issuedInvoice.Items
                .Where(x => x.ReceivedOrderItemGuid != null)
                .ToList();

            if (!receivedOrderItems.Any())
                return;

            // Several invoice items can come from the same order item, so GUIDs are de-duplicated
            // before the lookup.
            var receivedOrderItemGuids = receivedOrderItems
                .Select(x => x.ReceivedOrderItemGuid.Value)
                .Distinct();

            // The service is taken from the MvvmCross container at call time rather than injected
            // into this class.
            var receivedOrderService = MvvmCross.Mvx.IoCProvider.Resolve<ReceivedOrderService>();
            this.receivedOrders = await receivedOrderService.GetDocumentsWithItemsByDocumentItemGuidsAsync(receivedOrderItemGuids);
        }

        /// <summary>
        /// Loads the advance invoices referenced by items; advanceInvoices stays unassigned when no
        /// item has an AdvanceInvoiceGuid.
        /// </summary>
        private async Task LoadAdvanceInvoices(DataModels.Documents.IssuedInvoice issuedInvoice)
        {
            var advanceInvoiceItems = issuedInvoice.Items
                .Where(x => x.AdvanceInvoiceGuid != null)
                .ToList();

            if (!advanceInvoiceItems.Any())
                return;

            // The query is built lazily and is enumerated when the service reads it.
            var advanceInvoiceGuids = advanceInvoiceItems.Select(x => x.AdvanceInvoiceGuid.Value);
            var advanceInvoiceService = MvvmCross.Mvx.IoCProvider.Resolve<AdvanceInvoiceService>();

            this.advanceInvoices = await advanceInvoiceService.GetDocumentsWithItemsAsync(advanceInvoiceGuids);
        }

        /// <summary>
        /// Liquidations are looked up by the invoice's own GUID and are loaded for every invoice,
        /// whatever its items.
        /// </summary>
        private async Task LoadLiquidations(DataModels.Documents.IssuedInvoice issuedInvoice)
        {
            var issuedInvoiceLiquidationService = MvvmCross.Mvx.IoCProvider.Resolve<IssuedInvoiceLiquidationService>();

            // Both the domestic and foreign-currency payable calculations sum this list, so it
            // must be loaded before those run.
            this.invoiceLiquidations = await issuedInvoiceLiquidationService.GetLiquidationsByInvoiceGuidAsync(issuedInvoice.Guid);
        }
    }
}
