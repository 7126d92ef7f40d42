/*
 * Calculates issued invoice totals and recapitulation, handling advance-invoice deduction and
 * rounding items apart from regular items. The deduction price fields on the document are read
 * when totals are formed. Documents without the foreign-currency deduction flag may first have
 * those fields rebuilt from their deduction items before the recapitulation runs. Invoices with
 * items linked to an advance invoice or a received order are reported as unsupported.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Helpers;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class IssuedInvoiceCalculationService : IssuedInvoiceCalculationServiceBase<IssuedInvoice, IssuedInvoiceItem, DataModels.Liquidations.IssuedInvoiceLiquidation>
    {
        /// <summary>
        /// Regular items and deduction items (advance-invoice liquidations and rounding) are summed
        /// into separate amount groups, so deductions never mix with the regular sums.
        /// </summary>
        protected override List<Recapitulation.SumOfAmounts> GetSumOfAmountsList(IssuedInvoice document, List<IssuedInvoiceItem> itemList, List<VatRateItem> vatRateItems, Rounding.DocumentRoundingInfo roundingInfo, bool isDocumentInForeignCurrency)
        {
            // Regular items are those not transferred as an advance-invoice liquidation, a
            // tax-document liquidation or rounding.
            var items = itemList.Where(i => i.Transferred.NotIn(TransferTypeEnum.LiquidationFromAdvanceInvoice, TransferTypeEnum.Rounding, TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)).AsList();
            var itemsTotalAmount = GetSumOfAmountsFromDocumentItems(items, item => item.Price, item => item.PriceVAT);

            var sumOfAmounts = SumOfAmountsService.GetSumOfAmounts(document, vatRateItems, itemsTotalAmount, roundingInfo, isDocumentInForeignCurrency, DocumentCalculationReason);

            var deductionItems = itemList.Where(i => i.Transferred.In(TransferTypeEnum.LiquidationFromAdvanceInvoice, TransferTypeEnum.Rounding, TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)).AsList();
            if (deductionItems.Any())
            {
                var deductionItemsTotalAmount = GetSumOfAmountsFromDocumentItems(deductionItems, item => item.Price, item => item.PriceVAT);
                // Deduction sums are always built with the foreign-currency flag set to true,
                // whatever the document's own currency state. They are appended after the regular
                // sums.
                var sumOfAmountsForDeduction = SumOfAmountsService.GetSumOfAmounts(document, vatRateItems, deductionItemsTotalAmount, roundingInfo, true, DocumentCalculationReason);
                sumOfAmounts.AddRange(sumOfAmountsForDeduction);
            }

            return sumOfAmounts;
        }

        /// <summary>
        /// Returns false when any item has an advance invoice or a received order, so one such item
        /// is enough to make the whole invoice unsupported.
        /// </summary>
        protected override bool IsCalculationSupportedByDocument(IssuedInvoice document)
        {
            return !document.Items.Any(i => i.HasAdvanceInvoice) && !document.Items.Any(i => i.HasReceivedOrder);
        }

        /// <summary>
        /// Without the foreign-currency deduction flag, the base item list is used. With it,
        /// advance-invoice liquidations and rounding items are dropped. Tax-document liquidations
        /// are kept only with a non-zero VAT rate. For example, a tax-document liquidation at 21%
        /// stays and one at 0% is removed.
        /// </summary>
        public override List<IssuedInvoiceItem> GetItemList(IssuedInvoice document)
        {
            if (!document.HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency)
            {
                return base.GetItemList(document);
            }

            return document.Items.Where(i =>
                i.Transferred.NotIn(TransferTypeEnum.LiquidationFromAdvanceInvoice, TransferTypeEnum.Rounding) &&
                (i.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument || i.RateVAT != 0)).AsList();
        }

        protected override decimal GetDocumentTotalPriceWithVat(IssuedInvoice document, DocumentPrices prices)
        {
            // The tax advance deduction is subtracted from the computed total. For example, a
            // computed total of 1210 with a deduction of 605 gives 605.
            return prices.TotalPriceWithVAT - document.TaxAdvanceInvoiceDeductionPrice;
        }

        protected override decimal GetDocumentTotalPriceInForeignCurrency(IssuedInvoice document, DocumentPrices prices)
        {
            return prices.TotalPriceInForeignCurrency - document.TaxAdvanceInvoiceDeductionPriceInForeignCurrency;
        }

        public override void RecalculateDocumentRecapitulationWithAdditionalData(IssuedInvoice document)
        {
            // Deduction fields are rebuilt before the recapitulation, so the recapitulation that
            // follows reads the refreshed values.
            if (HasDocumentOldCalculationOfDeductionsAndHasAnyDeduction(document))
            {
                RecalculateAdvanceInvoiceDeductionPrices(document);
            }

            RecalculateDocumentRecapitulation(document);
        }

        /// <summary>
        /// Returns false when the foreign-currency deduction flag is set. Otherwise it returns true
        /// if at least one rounding or liquidation item exists.
        /// </summary>
        private bool HasDocumentOldCalculationOfDeductionsAndHasAnyDeduction(IssuedInvoice document)
        {
            if (document.HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency)
                return false;

            return document.Items.Any(i =>
                i.Transferred.In(TransferTypeEnum.Rounding, TransferTypeEnum.LiquidationFromAdvanceInvoice, TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument));
        }

        private void RecalculateAdvanceInvoiceDeductionPrices(IssuedInvoice document)
        {
            // All four fields are zeroed first, so repeated calls rebuild the sums instead of
            // adding to earlier ones.
            document.NonTaxAdvanceInvoiceDeductionPrice = 0;
            document.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency = 0;
            document.TaxAdvanceInvoiceDeductionPrice = 0;
            document.TaxAdvanceInvoiceDeductionPriceInForeignCurrency = 0;
            foreach (var item in document.Items.Where(i => i.Transferred.In(TransferTypeEnum.Rounding, TransferTypeEnum.LiquidationFromAdvanceInvoice, TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument)))
            {
                // Items with a zero VAT rate, rounding included, go to the non-tax fields and the
                // rest to the tax fields. Each item adds its price plus its VAT. For example, a
                // rounding item of 0.40 at 0% adds 0.40 to the non-tax deduction.
                if (item.RateVAT == 0)
                {
                    document.NonTaxAdvanceInvoiceDeductionPrice += item.Price + item.PriceVAT;
                    document.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency += item.PriceInForeignCurrency + item.PriceVatInForeignCurrency;
                }
                else
                {
                    document.TaxAdvanceInvoiceDeductionPrice += item.Price + item.PriceVAT;
                    document.TaxAdvanceInvoiceDeductionPriceInForeignCurrency += item.PriceInForeignCurrency + item.PriceVatInForeignCurrency;
                }
            }
        }
    }
}
