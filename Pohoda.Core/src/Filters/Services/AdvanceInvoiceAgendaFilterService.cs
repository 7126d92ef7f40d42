/*
 * Binds the generic JSON-backed agenda filter service to its filter model type.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Filters.Services
{
    public class AdvanceInvoiceAgendaFilterService : AgendaFilterServiceBase<AdvanceInvoiceAgendaFilterModel>
    { }
}
