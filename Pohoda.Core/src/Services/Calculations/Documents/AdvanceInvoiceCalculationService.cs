/*
 * Plugs advance invoices and their items into the shared document calculation base, and treats
 * every advance invoice as open to calculation.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class AdvanceInvoiceCalculationService : DocumentCalculationServiceBase<AdvanceInvoice, AdvanceInvoiceItem>
    {
        protected override bool IsCalculationSupportedByDocument(AdvanceInvoice document)
        {
            return true;
        }
    }
}
