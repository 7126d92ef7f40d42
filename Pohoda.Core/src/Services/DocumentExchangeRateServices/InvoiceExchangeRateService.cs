/*
 * Exchange rate service for invoices, using the base behavior unchanged.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.DocumentExchangeRateServices
{
    public class InvoiceExchangeRateService : DocumentExchangeRateServiceBase<Invoice>
    {
    }
}
