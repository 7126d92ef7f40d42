/*
 * Uses the shared EET calculation base for advance invoices and their items, adding nothing of its
 * own.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Eet.Calculation.Services
{
    public class AdvanceInvoiceEetCalculationService : DocumentEetCalculationServiceBase<AdvanceInvoice, AdvanceInvoiceItem>
    {
    }
}
