/*
 * Invoice calculation is supported only when no item has a document and no item has a received
 * order; an invoice without items passes.
 */
using System.Linq;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class InvoiceCalculationService : DocumentCalculationServiceBase<Invoice, InvoiceItem>
    {
        protected override bool IsCalculationSupportedByDocument(Invoice document)
        {
            return !(document.Items.Any(i => i.HasDocument) || document.Items.Any(i => i.HasReceivedOrder));
        }
    }
}
