/*
 * Czech rounding info provider for invoices, taking all behavior from the generic Czech base.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    public class InvoiceCzechDocumentRoundingInfoByDocumentProvider : CzechDocumentRoundingInfoByDocumentProviderBase<Invoice, InvoiceItem>
    {
    }
}
