/*
 * Invoice agenda filter service that adds nothing to its generic base.
 */
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.Services
{
    public class InvoiceAgendaFilterService : AgendaFilterServiceBase<InvoiceAgendaFilterModel>
    {
    }
}
