/*
 * Received invoices use the shared document calculation, always reported as supported, with one
 * change to the item list. When the foreign-currency deduction flag is set, advance-invoice
 * liquidations and rounding items are excluded. Tax-document liquidations are also excluded when
 * their VAT rate is zero.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class ReceivedInvoiceCalculationService : DocumentCalculationServiceBase<ReceivedInvoice, ReceivedInvoiceItem>
    {
        protected override bool IsCalculationSupportedByDocument(ReceivedInvoice document)
        {
            return true;
        }

        public override List<ReceivedInvoiceItem> GetItemList(ReceivedInvoice document)
        {
            if (!document.HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency)
            {
                return base.GetItemList(document);
            }

            // A tax-document liquidation at 15% is kept, while the same item at 0% is dropped,
            // like plain advance liquidations and rounding.
            return document.Items.Where(i =>
                i.Transferred.NotIn(TransferTypeEnum.LiquidationFromAdvanceInvoice, TransferTypeEnum.Rounding) &&
                (i.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument || i.RateVAT != 0)).AsList();
        }
    }
}
