/*
 * Item calculations for issued invoices. An item is a liquidation item when it was transferred as
 * a liquidation from an advance invoice, and default setup also clears the item's advance invoice
 * link.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class InvoiceItemCalculationService
        : DocumentItemCalculationServiceBase<IssuedInvoice, IssuedInvoiceItem>
    {
        protected override bool IsLiquidation(IssuedInvoiceItem issuedInvoiceItem)
            => issuedInvoiceItem.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice;

        protected override void SetAdditionalDocumentItemProperties(IssuedInvoiceItem issuedInvoiceItem)
        {
            base.SetAdditionalDocumentItemProperties(issuedInvoiceItem);
            issuedInvoiceItem.AdvanceInvoiceGuid = null;
        }
    }
}
