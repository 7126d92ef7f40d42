/*
 * Computes EET amounts for issued invoices the same way as the base class, except that items
 * deducting an advance invoice are dropped before the items are summed.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Eet.Calculation.Services
{
    public class InvoiceEetCalculationService : DocumentEetCalculationServiceBase<IssuedInvoice, IssuedInvoiceItem>
    {
        /// <inheritdoc />
        protected override IEnumerable<IssuedInvoiceItem> FilterRelevantDocumentItems(IssuedInvoice issuedInvoice) =>
            base.FilterRelevantDocumentItems(issuedInvoice)
                .Where(i => !IsDocumentItemWithDeduction(i));

        /// <summary>
        /// An item counts as a deduction only when AdvanceInvoiceGuid is set and Transferred is one
        /// of the three listed types; a Rounding item with no advance invoice stays in the sum.
        /// </summary>
        private bool IsDocumentItemWithDeduction(IssuedInvoiceItem issuedInvoiceItem) =>
            issuedInvoiceItem.AdvanceInvoiceGuid.HasValue
            && issuedInvoiceItem.Transferred
                .In(
                    TransferTypeEnum.LiquidationFromAdvanceInvoice,
                    TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument,
                    TransferTypeEnum.Rounding);
    }
}
